/*
 * Builds a social wall for the current club from four sources: its own API posts, club promos, the
 * club's Facebook feed and its Instagram posts. GetWallInformations gathers the sources, merges
 * them, sorts newest first and caches the result under dbKey through PersistanceManager. load
 * reads that cache back, cancel clears it, and update refreshes from the network. After each of
 * these, WallModel's UpdateNewInfosCommand is executed so the view can refresh. Each external
 * source falls back to an empty list when it fails, but a failed download of own posts ends the
 * update and keeps the stored wall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Beltabex.Services;
using System.Net;

namespace Beltabex {
	public class WallList : ApiCall<WallResponseObject> {
		/// <summary>
		/// Stays null until load, setList, cancel or a completed update assigns it.
		/// </summary>
		List<WallResponseObject> _wallList;

		static bool toggle = false;

		/// <summary>
		/// The inherited dbKey is the persistence key used by load, save and cancel.
		/// </summary>
		public WallList(string dbKey) {
			this.dbKey = dbKey;
		}

		/// <summary>
		/// Funzione per ordinare la lista in modo decrescente
		/// </summary>
		void sortDescending() {
			// Assigns a new sorted list rather than sorting in place. If sorting throws, for
			// example when _wallList is null, the list is left as it was.
			try {
				_wallList = this._wallList.OrderByDescending(x => x.DateTime).ToList();
			} catch(Exception e) {

			}
		}

		/// <summary>
		/// The command runs even when GetWallInformations returned early, so the view still
		/// refreshes after a failed download.
		/// </summary>
		public async override Task update() {
			await GetWallInformations();

			ViewModelFactory.Instance.NavigationModel.WallModel.UpdateNewInfosCommand.Execute(null);
		}

		public override List<WallResponseObject> getList() {
			return _wallList;
		}

		public override void setList(List<WallResponseObject> list) {
			this._wallList = list;
		}

		/// <summary>
		/// Funzione di cancellazione datli in cache
		/// </summary>
		public async override Task cancel() {
			// Resets to an empty list rather than null, so getList returns an empty wall after
			// clearing.
			PersistanceManager.Instance.RemoveObject(this.dbKey);
			_wallList = new List<WallResponseObject>();

			ViewModelFactory.Instance.NavigationModel.WallModel.UpdateNewInfosCommand.Execute(null);
		}

		/// <summary>
		/// Funzione per caricare da dati da cache
		/// </summary>
		public async override Task load() {
			// A missing cache entry comes back as null and is replaced with an empty list, so the
			// sort and the view always get a list.
			_wallList = await PersistanceManager.Instance.GetObject<List<WallResponseObject>>(this.dbKey);
			if(_wallList == null) {
				_wallList = new List<WallResponseObject>();
			}
			sortDescending();

			ViewModelFactory.Instance.NavigationModel.WallModel.OnPropertyChanged("WallInformations");
			ViewModelFactory.Instance.NavigationModel.WallModel.OnPropertyChanged("WallModel.WallInformations");

			ViewModelFactory.Instance.NavigationModel.WallModel.UpdateNewInfosCommand.Execute(null);
		}

		/// <summary>
		/// Funzione per caricare dati su cache
		/// </summary>
		public async override Task save() {
			// Stores the list in whatever order it currently has. GetWallInformations calls this
			// only after sorting.
			PersistanceManager.Instance.InsertObject<List<WallResponseObject>>(this.dbKey, this._wallList);
		}

		/// <summary>
		/// funzione per deserializzare i dati
		/// </summary>
		public override List<WallResponseObject> deserialize(string jsonText) {
			return JsonConvert.DeserializeObject<List<WallResponseObject>>(jsonText);
		}

		/// <summary>
		/// Funzione per ricostruire l'uri
		/// </summary>
		public override string getURI() {
			// The API key is URL-encoded before it is put into the query string.
			return String.Format(Keys.ApiEndpoint + "social/getWall?appiKey={0}", WebUtility.UrlEncode(Keys.ApiKey));
		}

		private async Task GetWallInformations() {
			List<WallResponseObject> wallList;
			if (BeltabexService.Instance.IsLoggedIn) {
				// Own posts are fetched only for a logged-in user and capped at 25. If they cannot
				// be downloaded, the stored wall is kept as it is.
				try {

					//scarico news
					wallList = (await HTTPService.Instance.download<WallResponseObject>(this)).Take(25).ToList();


				} catch (Exception e) {
					return;

				}
			} else {
				// When not logged in, own posts are empty, but the other three sources are still
				// fetched.
				wallList = new List<WallResponseObject>();
			}

			List<WallResponseObject> fbList;
			// Each source has its own fallback, so one failing source does not drop the others
			// from the wall.
			try {
				fbList = await LoadFacebookFeed();
			} catch (Exception e) {
				fbList = new List<WallResponseObject>();
			}

			List<WallResponseObject> promoList;
			try {
				promoList = await LoadPromo();
			} catch (Exception e) {
				promoList = new List<WallResponseObject>();
			}

			List<WallResponseObject> instaList;
			try {
				instaList = await LoadInstagramPost();
			} catch (Exception e) {
				instaList = new List<WallResponseObject>();
			}

			// Union concatenates the lists and drops items that compare equal under
			// WallResponseObject's equality. With full sources this gives at most 25 own, 10
			// Facebook, 25 promo and 10 Instagram items, 70 in all.
			wallList = wallList.Union(fbList).Union(promoList).Union(instaList).ToList();

			if (wallList != null) {
				// Replaces the stored list, sorts it newest first and then persists it.
				this._wallList = wallList;
				sortDescending();
				await save();
			}
		}

		private async Task<List<WallResponseObject>> LoadPromo() {

			// When offline, an empty list is returned without making any request.
			if(await ConnectivityService.IsConnected()) {
				string elencoLocationUrl = "";
				HttpClient httpClient;


				try {
					httpClient = new HttpClient();
					// The club id goes straight into the query. A missing CurrentClub throws
					// inside the try and yields an empty list.
					elencoLocationUrl = Keys.S1ApiServicePoint + "?method=getNewsList&clubid=" + BeltabexService.Instance.CurrentClub.Id;
					List<InfoPromozioni> descList;
					using (httpClient)
					using (HttpResponseMessage response = await httpClient.GetAsync(elencoLocationUrl))
						descList = JsonConvert.DeserializeObject<List<InfoPromozioni>>(response.Content.ReadAsStringAsync().Result);

					var wallResponseObjectList = new List<WallResponseObject>();
					// The promo Id is used for both Id and ObjectID, and ObjectType "promos" marks
					// where the item came from.
					for(int i = 0; i < descList.Count; i++) {
						var responseObject = new WallResponseObject();
						responseObject.Id = descList[i].Id;
						responseObject.ObjectID = descList[i].Id;
						responseObject.Description = descList[i].Content;
						responseObject.ObjectType = "promos";
						responseObject.DateTime = descList[i].CreatedTime;

						wallResponseObjectList.Add(responseObject);
					}

					// Keeps only the 25 newest promos.
					return wallResponseObjectList.OrderByDescending(o => o.DateTime).Take(25).ToList();
				} catch(Exception e) {
					return new List<WallResponseObject>();
				}

			} else {
				return new List<WallResponseObject>();
			}

		}

		private string GetUserFromFacebookPage(string facebookurl) {
			try {
				string user = facebookurl;
				user = user.Replace("https://www.facebook.com/", "");
				if(user.IndexOf("?") > -1) {
					user = user.Remove(user.IndexOf("?"));
				}

				if(user.IndexOf("-") > -1) {
					foreach(string item in user.Split('-')) {
						user = item;
					}
				}

				return user;
			} catch(Exception e) {
				return null;
			}
		}

		/// <summary>
		/// Has no try block of its own. Its exceptions pass through LoadFacebookFeed, which calls
		/// it outside that method's try, and are then caught in GetWallInformations, which uses an
		/// empty Facebook list.
		/// </summary>
		private async Task<string> getFacebookId() {
			var fbPage = BeltabexService.Instance.CurrentClub.AdditionalInfo.FacebookPage;

			var user = GetUserFromFacebookPage(fbPage);

			if (user == null || user.Equals("")) {
				return "";
			}

			HttpClient httpClient = new HttpClient();
			var fidUrl = "https://graph.facebook.com/" + user + "?access_token=" + Strings.facebook_access_token;

			JObject page;
			using (httpClient)
			using (var response = await httpClient.GetAsync(fidUrl))
				page = JObject.Parse(response.Content.ReadAsStringAsync().Result);

			// A JObject returns null for a missing "id", and null + "" gives "". LoadFacebookFeed
			// treats that as no channel.
			return page["id"] + "";

		}

		private async Task<List<WallResponseObject>> LoadFacebookFeed() {
			if(await ConnectivityService.IsConnected()) {
				string elencoLocationUrl = "";
				HttpClient httpClient;

				// A club without a Facebook page skips both the page lookup and the feed request.
				if(BeltabexService.Instance.CurrentClub.AdditionalInfo.FacebookPage == null || BeltabexService.Instance.CurrentClub.AdditionalInfo.FacebookPage.Equals("")) {
					return new List<WallResponseObject>();
				}

				string channelId = await getFacebookId();
				if(channelId == null || channelId.Equals("")) {
					return new List<WallResponseObject>();
				}

				try {
					httpClient = new HttpClient();

					elencoLocationUrl = "https://graph.facebook.com/" + channelId + "/feed?access_token=" + Strings.facebook_access_token + "&fields=id,picture,full_picture,message,link,created_time";
					JObject resultFeedJO;
					using (httpClient)
					using (HttpResponseMessage response = await httpClient.GetAsync(elencoLocationUrl))
						resultFeedJO = JObject.Parse(response.Content.ReadAsStringAsync().Result);

					// The "data" array is turned back into JSON text and then deserialized as a
					// list of FacebookMessage.
					var feed = JsonConvert.DeserializeObject<List<FacebookMessage>>(resultFeedJO["data"] + "");
					var responseObjectList = new List<WallResponseObject>();
					for(int i = 0; i < feed.Count; i++) {
						var responseObject = new WallResponseObject();
						responseObject.Id = feed[i].Id;
						responseObject.ObjectID = feed[i].Id;
						responseObject.Description = feed[i].Message;
						responseObject.ObjectType = "facebook";
						responseObject.DateTime = feed[i].Created_Time;

						responseObject.ImageThumb = feed[i].Image;
						responseObject.ImageBig = feed[i].ImageBig;
						responseObject.Link = feed[i].Link;

						responseObjectList.Add(responseObject);
					}

					// Keeps only the 10 newest Facebook posts.
					return responseObjectList.OrderByDescending(o => o.DateTime).Take(10).ToList();
				} catch(Exception e) {
					return new List<WallResponseObject>();
				}

			} else {
				return new List<WallResponseObject>();
			}

		}

		/// <summary>
		/// Searches by username and takes the Id of the first match. It returns null when offline,
		/// when there is no match or on any exception.
		/// </summary>
		private async Task<string> getUserId(string username) {
			if(await ConnectivityService.IsConnected()) {
				HttpClient httpClient;

				try {
					httpClient = new HttpClient();

					string elencoLocationUrl = "https://api.instagram.com/v1/users/search?access_token=INSTAGRAM_ACCESS_TOKEN&q=" + username;
					InstagramMessageLogin users;
					using (httpClient)
					using (HttpResponseMessage response = await httpClient.GetAsync(elencoLocationUrl))
						users = JsonConvert.DeserializeObject<InstagramMessageLogin>(response.Content.ReadAsStringAsync().Result);

					if(users.Data.Count > 0) {
						return users.Data[0].Id;
					} else {
						return null;
					}

				} catch(Exception e) {
					return null;
				}

			} else {
				return null;
			}
		}

		private string getInstagramUsername(string instagrampage) {
			try {
				return instagrampage.Replace("https://www.instagram.com/", "").Replace("/", "");
			} catch(Exception e) {
				return null;
			}
		}

		/// <summary>
		/// Cuts at the first occurrence only when it is past index 0. For example, "abc?x" with "?"
		/// gives "abc", while a match at index 0 or no match returns the input unchanged.
		/// </summary>
		private string removeFromChar(string input, string substring) {
			int index = input.IndexOf(substring);
			if(index > 0)
				return input.Substring(0, index);

			return input;
		}

		public static DateTime UnixTimeStampToDateTime(double unixTimeStamp) {
			// Unix timestamp is seconds past epoch
			System.DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
			// Adds the seconds to the UTC epoch and then converts to local time, so 86400 is one
			// day past the epoch, shown in local time.
			dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
			return dtDateTime;
		}

		private async Task<List<WallResponseObject>> LoadInstagramPost() {

			if(await ConnectivityService.IsConnected()) {
				if(BeltabexService.Instance.CurrentClub.AdditionalInfo.InstagramPage == null || BeltabexService.Instance.CurrentClub.AdditionalInfo.InstagramPage.Equals("")) {
					return new List<WallResponseObject>();
				}

				var username = getInstagramUsername(BeltabexService.Instance.CurrentClub.AdditionalInfo.InstagramPage);

				string instagramUserId = await getUserId(username);
				// A null id, whether from an offline check, a failed search or no match, ends here
				// with an empty list.
				if(instagramUserId == null) {
					return new List<WallResponseObject>();
				}

				HttpClient httpClient;

				try {
					httpClient = new HttpClient();

					string elencoLocationUrl = "https://api.instagram.com/v1/users/" + instagramUserId + "/media/recent?access_token=INSTAGRAM_ACCESS_TOKEN";
					InstagramPosts instagramposts;
					using (httpClient)
					using (HttpResponseMessage response = await httpClient.GetAsync(elencoLocationUrl))
						instagramposts = JsonConvert.DeserializeObject<InstagramPosts>(response.Content.ReadAsStringAsync().Result);

					var instagramPostResponseList = new List<WallResponseObject>();
					for(int i = 0; i < instagramposts.Data.Count; i++) {
						var responseObject = new WallResponseObject();
						// Id, text and time all come from the post's caption object. Any exception
						// in this loop returns an empty list for all Instagram posts.
						responseObject.Id = instagramposts.Data[i].Caption.Id;
						responseObject.ObjectID = instagramposts.Data[i].Caption.Id;
						responseObject.Description = instagramposts.Data[i].Caption.text;
						responseObject.ObjectType = "instagram";

						responseObject.DateTime = WallList.UnixTimeStampToDateTime(instagramposts.Data[i].Caption.created_time);
						// The thumbnail image becomes ImageThumb and the low-resolution image
						// becomes ImageBig.
						responseObject.ImageThumb = instagramposts.Data[i].Images.Thumbnail.Url;
						responseObject.ImageBig = instagramposts.Data[i].Images.LowResolution.Url;

						instagramPostResponseList.Add(responseObject);
					}

					// Keeps only the 10 newest Instagram posts.
					return instagramPostResponseList.OrderByDescending(o => o.DateTime).Take(10).ToList();
				} catch(Exception e) {
					return new List<WallResponseObject>();
				}

			} else {
				return new List<WallResponseObject>();
			}

		}
	}
}
