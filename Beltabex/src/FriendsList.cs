/*
 * Downloads the signed-in customer's friends from the social API, handles each friend's photo
 * through the friends view model, then swaps the result in as the current list, hands it to that
 * view model and persists it under dbKey. load restores the persisted list, and cancel deletes the
 * stored copy and clears the list in memory.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Beltabex.Services;
using System.Net;

namespace Beltabex
{
		public class FriendsList : ApiCall<Customer>
		{
				private List<Customer> _list = new List<Customer> ();

				public FriendsList (string dbKey)
				{
						this.dbKey = dbKey;
				}

				public override async Task update ()
				{
						List<Customer> result = await HTTPService.Instance.download<Customer>(this);
						// A null download leaves the current list, the view model and the stored
						// copy unchanged.
						if(result != null)
						{
								// Each photo call is awaited in turn, so the view model gets the
								// new list only after every photo call has finished.
								foreach(Customer c in result)
									await ViewModelFactory.Instance.NavigationModel.FriendsModel.fetchOrDownloadUserPhoto(c);

								this._list = result;
								ViewModelFactory.Instance.NavigationModel.FriendsModel.Friends = result;
								save ();
						}
				}

				public override List<Customer> getList ()
				{
						return this._list;
				}

				public override void setList (List<Customer> list)
				{
						this._list = list;
				}


				public override async Task cancel ()
				{
						PersistanceManager.Instance.RemoveObject (this.dbKey);
						this._list = new List<Customer> ();
				}


				public override async Task load ()
				{
						this._list = await PersistanceManager.Instance.GetObject<List<Customer>> (this.dbKey);

						// When nothing is stored under dbKey the list falls back to empty, so
						// getList does not return null after load.
						if (this._list == null)
								this._list = new List<Customer> ();
				}


				public override async Task save ()
				{
						PersistanceManager.Instance.InsertObject<List<Customer>> (this.dbKey, this._list);
				}

				override public List<Customer> deserialize (string jsonText)
				{
						return JsonConvert.DeserializeObject<List<Customer>> (jsonText);
				}

				override public string getURI ()
				{
						return string.Format (Keys.ApiEndpoint + "social/getFriends?token={0}&customerid={1}", WebUtility.UrlEncode(
								BeltabexService.Instance.AuthenticationToken), WebUtility.UrlEncode(BeltabexService.Instance.User.Id));
				}
		}
}
