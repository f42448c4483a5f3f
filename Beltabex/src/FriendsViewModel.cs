/*
 * Holds the user's friends, the people they could know and pending friendship requests, raising
 * change events for each list and the values derived from it. update fetches new data through the
 * friends service and copies the shared service's requests into a fresh list, so bindings see a
 * new reference. setFriendshipStatus asks for confirmation, posts the answer to the server, then
 * removes the request from the shared list, saves it and refreshes. fetchOrDownloadUserPhoto swaps
 * a web photo address for a local file path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json.Linq;
using Beltabex.WebServices;

namespace Beltabex
{
	public class FriendsViewModel : BaseViewModel
	{
		List<Customer> _friends = new List<Customer> ();
		List<Customer> _couldknows = new List<Customer> ();
		List<Friendship> _friendshipRequests = new List<Friendship> ();

		public List<Customer> Friends
		{
			get { return _friends; }
			set {
				_friends = value;
				OnPropertyChanged ("Friends");
				// The preview is built from the list, so its bindings are told too.
				OnPropertyChanged ("FriendsPreview");
			}
		}

		public List<Customer> Couldknows
		{
			get { return _couldknows; }
			set {
				_couldknows = value;
				OnPropertyChanged ("Couldknows");
				OnPropertyChanged ("CouldknowsPreview");
			}
		}

		public List<Friendship> FriendshipRequests
		{
			get { return _friendshipRequests; }
			set {
				_friendshipRequests = value;
				OnPropertyChanged ("FriendshipRequests");
				// RequestsText counts the requests, so it changes with them.
				OnPropertyChanged ("RequestsText");
			}
		}

		public List<Customer> FriendsPreview
		{
			get { return preview (Friends); }
		}

		public List<Customer> CouldknowsPreview
		{
			get { return preview (Couldknows); }
		}

		/// <summary>
		/// The first people of a list; a "...." row after them opens the whole list.
		/// </summary>
		static List<Customer> preview (List<Customer> list)
		{
			var result = list.Take (3).ToList ();
			// Five people give the first three plus the "...." row, four rows in all; exactly
			// three give three rows with no extra.
			if (list.Count > 3)
				result.Add (new Customer { FirstName = "....", LastName = "" });
			return result;
		}

		public string RequestsText
		{
			get {
				// Zero and one have their own phrases; two or more put the count into the plural
				// text.
				if (FriendshipRequests.Count == 0)
					return AppResources.no_friendship_request;
				if (FriendshipRequests.Count == 1)
					return AppResources._1_friendship_request;
				return string.Format (AppResources.n_friendship_requests, FriendshipRequests.Count);
			}
		}

		public async Task update ()
		{
			await new FriendsService ().GetUpdates ();
			// A new list, not the shared one, so the setter's change events reach bindings with a
			// fresh reference.
			FriendshipRequests = new List<Friendship> (BeltabexService.Instance.FriendshipRequests);
		}

		/// <summary>
		/// Points the customer's photo at the copy kept on the device, downloading it the first time.
		/// </summary>
		public async Task fetchOrDownloadUserPhoto (Customer customer)
		{
			// Anything not starting with http, such as a path set by an earlier call, is left as
			// is.
			if (string.IsNullOrEmpty (customer.ImageBig) || !customer.ImageBig.StartsWith ("http"))
				return;
			// The file is named by customer id, so each customer has one stored photo.
			var name = customer.Id + "Photo";
			var path = await ImageResizerService.Instance.IsImageOnDb (name)
				? await ImageResizerService.Instance.GetImagePath (name)
				: await ImageResizerService.Instance.downloadImage (customer.ImageBig, name, 200, 200);
			// An empty path leaves the web address in place.
			if (path != "")
				customer.ImageBig = path;
		}

		public async Task setFriendshipStatus (bool accept, Friendship friendship)
		{
			// Declining the dialog ends here with no request sent.
			if (!await UserDialogs.Instance.ConfirmAsync (accept ? Strings.AddRequest : Strings.DeleteRequest, friendship.Nome_Cognome, accept ? AppResources.accept : AppResources.refuse, AppResources.abort))
				return;
			DialogService.ShowLoading ();
			try {
				// Token and id are URL-encoded because they go into the query string.
				var url = string.Format (Keys.ApiEndpoint + "social/updateFriendship?token={0}&friendshipid={1}&status={2}",
					WebUtility.UrlEncode (BeltabexService.Instance.AuthenticationToken), WebUtility.UrlEncode (friendship.Id), accept ? "accepted" : "refused");
				var response = await new HttpClient ().PostAsync (url, null);
				var json = JObject.Parse (await response.Content.ReadAsStringAsync ());
				// The loading box closes before any message, whether the server accepted or
				// refused.
				DialogService.HideLoading ();
				// The server reports failure in its status field and its reason in msg.
				if (json ["status"].Value<string> () != "success") {
					DialogService.ShowError (json ["msg"].Value<string> ());
					return;
				}
				// The local list loses the request only after the server accepted the change, and
				// it is saved so the removal is kept.
				BeltabexService.Instance.FriendshipRequests.Remove (friendship);
				BeltabexService.Instance.FriendshipsList.save ();
				DialogService.ShowSuccess (accept ? Strings.AddFriendship : Strings.RefuseFriendship);
				// update resets FriendshipRequests, which also refreshes RequestsText.
				await update ();
			} catch (Exception) {
				DialogService.HideLoading ();
				DialogService.ShowError (Strings.CommunicationError);
			}
		}
	}
}
