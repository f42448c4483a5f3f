using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;

namespace Beltabex.Services
{
	/// <summary>
	/// The lists' cache on the device.
	/// </summary>
	public class PersistanceManager
	{
		static PersistanceManager instance;

		public static PersistanceManager Instance
		{
			get { return instance ?? (instance = new PersistanceManager ()); }
		}

		/// <summary>
		/// Null when nothing is stored under the key.
		/// </summary>
		public async Task<T> GetObject<T> (string key)
		{
			try {
				return await BlobCache.LocalMachine.GetObject<T> (key);
			} catch (KeyNotFoundException) {
				return default(T);
			}
		}

		public async Task InsertObject<T> (string key, T value)
		{
			await BlobCache.LocalMachine.InsertObject (key, value);
		}

		public async Task RemoveObject (string key)
		{
			await BlobCache.LocalMachine.Invalidate (key);
		}
	}
}
