// Stand-in for Akavache: BlobCache.LocalMachine and BlobCache.Secure keep each key as a JSON file under the device folder's cache/
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using System.Text;
using Newtonsoft.Json;

namespace Akavache
{
	public interface IBlobCache
	{
		IObservable<Unit> Insert(string key, byte[] data);
		IObservable<byte[]> Get(string key);
		IObservable<Unit> Invalidate(string key);
	}

	public static class BlobCache
	{
		public static IBlobCache LocalMachine { get; } = new FileBlobCache("localmachine");
		/// <summary>
		/// Akavache's Secure cache encrypts what it stores. This one writes the bytes as plain JSON
		/// files, the same way LocalMachine does.
		/// </summary>
		public static IBlobCache Secure { get; } = new FileBlobCache("secure");

		class FileBlobCache : IBlobCache
		{
			static readonly object gate = new object();
			readonly string name;
			public FileBlobCache(string name) { this.name = name; }

			string FileOf(string key)
			{
				var dir = Path.Combine(Stubs.DeviceFolder.Path, "cache", name);
				Directory.CreateDirectory(dir);
				return Path.Combine(dir, Uri.EscapeDataString(key) + ".json");
			}

			public IObservable<Unit> Insert(string key, byte[] data)
			{
				lock (gate) File.WriteAllBytes(FileOf(key), data);
				return Observable.Return(Unit.Default);
			}

			public IObservable<byte[]> Get(string key)
			{
				lock (gate)
				{
					var file = FileOf(key);
					return File.Exists(file) ? Observable.Return(File.ReadAllBytes(file))
						: Observable.Throw<byte[]>(new KeyNotFoundException("The given key '" + key + "' was not present in the cache."));
				}
			}

			public IObservable<Unit> Invalidate(string key)
			{
				lock (gate) File.Delete(FileOf(key));
				return Observable.Return(Unit.Default);
			}
		}
	}

	public static class JsonSerializationMixin
	{
		public static IObservable<Unit> InsertObject<T>(this IBlobCache cache, string key, T value) =>
			cache.Insert(key, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)));

		public static IObservable<T> GetObject<T>(this IBlobCache cache, string key)
		{
			try { return Observable.Return(JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(cache.Get(key).Wait()))); }
			catch (Exception e) { return Observable.Throw<T>(e); }
		}

		public static IObservable<T> GetOrCreateObject<T>(this IBlobCache cache, string key, Func<T> fetchFunc)
		{
			try { return Observable.Return(cache.GetObject<T>(key).Wait()); }
			catch (KeyNotFoundException)
			{
				var value = fetchFunc();
				cache.InsertObject(key, value);
				return Observable.Return(value);
			}
		}
	}

	public static class LoginExtensions
	{
		public static IObservable<Unit> SaveLogin(this IBlobCache cache, string user, string password, string host = "default") =>
			cache.InsertObject("login:" + host, new Tuple<string, string>(user, password));
	}
}

namespace Akavache.Sqlite3
{
	/// <summary>
	/// This class is empty in the stub. In Akavache it is a full blob cache backed by an SQLite
	/// database file.
	/// </summary>
	public class SQLitePersistentBlobCache { }
}
