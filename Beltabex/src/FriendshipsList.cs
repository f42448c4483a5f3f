/*
 * Downloads pending friendship requests for the signed-in customer, passes them to merge instead
 * of replacing the list, and then persists the list under dbKey. Unlike the friends list, it hands
 * nothing to a view model. load, cancel and the URI building follow the same pattern as the
 * friends list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Beltabex.Services;
using System.Net;

namespace Beltabex
{
		public class FriendshipsList : ApiCall<Friendship>
		{
				private List<Friendship> _list = new List<Friendship> ();

				public FriendshipsList (string dbKey)
				{
						this.dbKey = dbKey;
				}

				public override async Task update ()
				{
						List<Friendship> result = await HTTPService.Instance.download<Friendship> (this);

						// A null download skips both the merge and the save, so the stored copy
						// stays as it was.
						if (result != null) {
								merge (result);
								save ();
						}
				}

				public override List<Friendship> getList ()
				{
						return this._list;
				}

				public override void setList (List<Friendship> list)
				{
						this._list = list;
				}


				public override async Task cancel ()
				{
						PersistanceManager.Instance.RemoveObject (this.dbKey);
						this._list = new List<Friendship> ();
				}


				public override async Task load ()
				{
						this._list = await PersistanceManager.Instance.GetObject<List<Friendship>> (this.dbKey);

						// A missing stored entry gives null, which is replaced by an empty list
						// that merge and getList can work with.
						if (this._list == null)
								this._list = new List<Friendship> ();
				}


				public override async Task save ()
				{
						PersistanceManager.Instance.InsertObject<List<Friendship>> (this.dbKey, this._list);
				}

				override public List<Friendship> deserialize (string jsonText)
				{
						return JsonConvert.DeserializeObject<List<Friendship>> (jsonText);
				}

				override public string getURI ()
				{
						// The token and the customer id are URL-encoded, so characters such as &
						// or = in them cannot split or change the query string.
						return string.Format (Keys.ApiEndpoint + "social/getFriendshipRequests?token={0}&customerid={1}", WebUtility.UrlEncode(
								BeltabexService.Instance.AuthenticationToken), WebUtility.UrlEncode(BeltabexService.Instance.User.Id));
				}
		}
}
