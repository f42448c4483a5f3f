/*
 * Downloads suggested friends for the signed-in customer, fetches each one's photo, and then hands
 * the list to the friends view model and stores it. HTTPService builds the request from getURI and
 * parses the reply with deserialize. load, save and cancel read, write and delete the
 * PersistanceManager entry under dbKey.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net;
using Beltabex.Services;

namespace Beltabex
{
	public class CouldKnowsList : ApiCall<Customer>
	{
		List<Customer> _list = new List<Customer>();

		public CouldKnowsList (string dbKey)
		{
			this.dbKey = dbKey;
		}

		public async override Task update ()
		{
			var list = await HTTPService.Instance.download<Customer> (this);
			if (list != null) {
				// Each photo is awaited before the next one starts, and all of them are handled
				// before the list is published.
				foreach (var item in list) 
					await ViewModelFactory.Instance.NavigationModel.FriendsModel.fetchOrDownloadUserPhoto (item);
				_list = list;
				ViewModelFactory.Instance.NavigationModel.FriendsModel.Couldknows = list;
				// Saving after each successful download means a later load returns the newest
				// suggestions, while a null download changes neither the view model nor storage.
				save ();
			}
		}

		public override List<Customer> getList ()
		{
			return _list;
		}

		public override void setList (List<Customer> list)
		{
			_list = list;
		}

		public async override Task cancel ()
		{
			PersistanceManager.Instance.RemoveObject (this.dbKey);
		}

		public async override Task load ()
		{
			this._list = await PersistanceManager.Instance.GetObject<List<Customer>> (this.dbKey);
			if (_list == null)
				_list = new List<Customer> ();
		}

		public async override Task save ()
		{
			PersistanceManager.Instance.InsertObject (this.dbKey, this._list);
		}

		public override List<Customer> deserialize (string jsonText)
		{
			return JsonConvert.DeserializeObject<List<Customer>> (jsonText);
		}

		public override string getURI ()
		{
				return string.Format (Keys.ApiEndpoint + 
					"social/findFriends?token={0}&customerid={1}", 
					WebUtility.UrlEncode(BeltabexService.Instance.AuthenticationToken),
					WebUtility.UrlEncode(BeltabexService.Instance.User.Id));
		}
	}
}
