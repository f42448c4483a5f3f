using System;
using System.Linq;
using Akavache;
using Plugin.Media;
using Xamarin.Forms;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json.Converters;
using Plugin.Media.Abstractions;
using System.Reactive.Linq;

namespace Beltabex
{
	/// <summary>
	/// Api call.
	/// </summary>
	public abstract class ApiCall<T> 
	{
		
		/// <summary>
		/// Key the subclass uses for its cached copy of the list.
		/// </summary>
		protected string dbKey;

		/// <summary>
		/// Update this list.
		/// </summary>
		/// <returns>The update.</returns>
		public abstract Task update ();

		/// <summary>
		/// Gets the list.
		/// </summary>
		/// <returns>The list.</returns>
		public abstract List<T> getList ();

		/// <summary>
		/// Sets the list.
		/// </summary>
		/// <param name="list">List.</param>
		public abstract void setList (List<T> list);

		/// <summary>
		/// Deserialize the specified json Text.
		/// </summary>
		/// <param name="jsonText">Json text.</param>
		public abstract List<T> deserialize (string jsonText);

		/// <summary>
		/// Gets the URI.
		/// </summary>
		/// <returns>The URI.</returns>
		public abstract string getURI();

		/// <summary>
		/// Save this list.
		/// </summary>
		public abstract Task save ();

		/// <summary>
		/// Load this list.
		/// </summary>
		public abstract Task load ();

		/// <summary>
		/// Cancel this list.
		/// </summary>
		public abstract Task cancel();


		/// <summary>
		/// Merge the specified list.
		/// </summary>
		/// <param name="list">List.</param>
		public void merge (List<T> list) {
			// Any exception from the get, union or set is swallowed, leaving the list as it was
			// before the merge.
			try{
				// With no list yet, the downloaded records become the list as they are. Otherwise
				// Union drops duplicates by T's equality, so records only collapse if T compares
				// by value.
				if (getList() == null)
					setList (list);
				else
					setList (getList ().Union (list).ToList ());
			}
			catch(Exception){
			}
		}
	}
}
