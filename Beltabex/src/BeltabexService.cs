/*
 * Keeps one shared service object that holds the signed-in session, the current club and several
 * lists, each built with an id from Strings, and copies their contents into view models from
 * ViewModelFactory. The constructor restores the token, user and customer from settings. init then
 * loads the current club, friends, the wall or news, and the lessons behind a loading dialog.
 * Login writes the token and profile to settings and blob caches, and SignOut removes them,
 * cancels the lists and destroys the view models. Booking and login post to the HTTP API directly.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Net;
using Plugin.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Reactive.Linq;
using Akavache;

namespace Beltabex
{
	public class BeltabexService
	{
		/// <summary>
		/// Private and exposed read-only through Clubs; the current club is always picked from this
		/// list after it has been refreshed or loaded.
		/// </summary>
		ClubList _clubList = new ClubList(Strings.clubs_cache_id);
		public WallList WallList = new WallList(Strings.wall_cache_id);
		public NewsList NewsList = new NewsList(Strings.news_cache_id);
		public LessonsList LessonsList = new LessonsList(Strings.lessons_cache_id);
		public BookableList BookableList = new BookableList("");
		public FriendsList FriendsList = new FriendsList(Strings.friends_cache_id);
		public FriendshipsList FriendshipsList = new FriendshipsList(Strings.friendrequests_cache_id);
		public CouldKnowsList CouldKnowsList = new CouldKnowsList(Strings.couldknows_cache_id);

		private Customer _customer;
		private Club _currentClub = new Club();

		/// <summary>
		/// Updates the club list and makes its first entry the current club; an empty list only
		/// shows an error and leaves the current club as it was.
		/// </summary>
		async public Task reloadClubs()
		{
			await _clubList.update ();
			if (_clubList.getList ().Count > 0) 
			{
				ViewModelFactory.Instance.MyClubModel.Clubs = _clubList.getList ();
				_currentClub = _clubList.getList () [0];
				// Assigning the property rather than the field is what persists the club under
				// "currentclub", stores its FacebookId and raises the profile notifications.
				CurrentClub = _currentClub;
				ViewModelFactory.Instance.MyClubModel.SelectedClub = CurrentClub;
			} 
			else
			{
				DialogService.ShowError ("lista club vuota");
			}
		}

		public List<Friendship> FriendshipRequests 
		{
			get {
				return FriendshipsList.getList ();
			}
		}

		public List<Customer> Friends 
		{
			get {
				return FriendsList.getList ();
			}
		}

		public List<Customer> CouldKnows 
		{
			get {
				return CouldKnowsList.getList ();
			}
		}

		public List<WallResponseObject> WallInformations
		{
			get {
				return this.WallList.getList ();
			}
		}

		public List<WhatsNewResponse> NewsInformations
		{
			get {
				return this.NewsList.getList();
			}
		}

		public List<Club> Clubs
		{
			get {
				return this._clubList.getList ();
			}
		}

		public List<Lesson> Lessons
		{
			get {
				return this.LessonsList.getList ();
			}
		}

		/// <summary>
		/// Created lazily by Instance on first access and reused after that.
		/// </summary>
		static BeltabexService instance;

		public static BeltabexService Instance
		{
			get {
				if (instance == null) {
					instance = new BeltabexService ();
				}	
				return instance;
			}
		}

		/// <summary>
		/// Private, so instances come only from Instance; restoring the stored session here makes
		/// IsLoggedIn usable right after first access.
		/// </summary>
		private BeltabexService()
		{
			FetchAuthenticationToken ();
		}

		public string AuthenticationToken { get; set; }

		public Account Account { get; set; }


		public User User { get; set; }

		/// <summary>
		/// A non-null customer also copies its first and last name into the profile model; null
		/// only clears the field.
		/// </summary>
		public Customer Customer { 
			get { return _customer; }
			set { 
				_customer = value; 
				if (_customer != null) {
					ViewModelFactory.Instance.MyProfileModel.FirstName = _customer.FirstName;
					ViewModelFactory.Instance.MyProfileModel.LastName = _customer.LastName;
				}
			}
		}

		public Club CurrentClub {
			get { 
				return _currentClub;
			}
			// Null is ignored and the previous club stays current. AdditionalInfo must be
			// non-null, because its FacebookId is read here.
			set {
				if (value != null) {
					_currentClub = value;
					BlobCache.LocalMachine.InsertObject<Club> ("currentclub", value);
					CrossSettings.Current.AddOrUpdateValue ("facebookid", _currentClub.AdditionalInfo.FacebookId);

					ViewModelFactory.Instance.MyProfileModel.OnPropertyChanged ("SelectedClub");
					ViewModelFactory.Instance.MyProfileModel.OnPropertyChanged ("AdditionalInfo");
				}
			}
		}

		/// <summary>
		/// True for any non-empty token; SignOut sets the token to "", so this turns false at once.
		/// </summary>
		public bool IsLoggedIn {
			get{ return !string.IsNullOrEmpty (AuthenticationToken);}
		}

		/// <summary>
		/// Steps run in order: club, friends, wall or news, then lessons. An exception hides the
		/// dialog and shows the stack trace, then execution falls through, so HideLoading runs
		/// again and App.Initialized is still set.
		/// </summary>
		async public Task init()
		{
			DialogService.ShowLoading("Caricamento Dati");
			try
			{
				await LoadClubNew();
				await FriendsList.load ();
				// With a token the news model is updated and the wall is loaded; without one the
				// wall model is updated and the news is loaded.
				if (!string.IsNullOrEmpty(AuthenticationToken)) {
					await ViewModelFactory.Instance.NavigationModel.NewsModel.update ();
					await WallList.load ();
				} else {
					await ViewModelFactory.Instance.NavigationModel.WallModel.update ();
					await NewsList.load ();
				}
				await LoadClubsLessons();
			} catch (Exception ex) {
				DialogService.HideLoading ();
				DialogService.ShowError (ex.StackTrace);
			}

			DialogService.HideLoading();
			App.Initialized = true;
		}

		/// <summary>
		/// Returns true when no club is cached (Name null) or any compared AdditionalInfo field
		/// differs. A cached null Image, FacebookPage or InstagramPage counts as changed, while a
		/// null Phone is skipped.
		/// </summary>
		bool IsClubInfoChanged(Club club)
		{
			if (_currentClub.Name == null)
				return true;

			if (!_currentClub.AdditionalInfo.FacebookId.Equals (club.AdditionalInfo.FacebookId))
					return true;
			if (_currentClub.AdditionalInfo.Phone != null)
				if (!_currentClub.AdditionalInfo.Phone.Equals (club.AdditionalInfo.Phone))
					return true;
			if (!_currentClub.AdditionalInfo.Note.Equals (club.AdditionalInfo.Note))
				return true;
			if (!_currentClub.AdditionalInfo.Web.Equals (club.AdditionalInfo.Web))
				return true;
			if (_currentClub.AdditionalInfo.Image == null || !_currentClub.AdditionalInfo.Image.Equals (club.AdditionalInfo.Image))
				return true;
			if (_currentClub.AdditionalInfo.FacebookPage == null || !_currentClub.AdditionalInfo.FacebookPage.Equals (club.AdditionalInfo.FacebookPage))
				return true;
			if (_currentClub.AdditionalInfo.InstagramPage == null || !_currentClub.AdditionalInfo.InstagramPage.Equals (club.AdditionalInfo.InstagramPage))
				return true;
			
			return false;
		}

		/// <summary>
		/// Reads the cached club, or a new empty Club when none is stored. An empty or null Name
		/// means nothing was cached, so reloadClubs picks the first club. Otherwise the list is
		/// loaded and the cached club is re-applied through the setter.
		/// </summary>
		async Task LoadClubNew()
		{
			_currentClub = await BlobCache.LocalMachine.GetOrCreateObject<Club>("currentclub", ()=> new Club());

			if(_currentClub.Name == null || _currentClub.Name.Equals(""))
			{
				await reloadClubs();
			}
			else
			{
				await _clubList.load(); // questo serve per poter scaricare tutti i club se cambio in impostazioni tra disponibili "tutti"
				ViewModelFactory.Instance.MyClubModel.Clubs = _clubList.getList();
				CurrentClub = _currentClub;
				ViewModelFactory.Instance.MyClubModel.SelectedClub = CurrentClub;
				// Started on the thread pool and not awaited, so init continues at once.
				Task.Run(()=>UpdateClubsInBackground());
			}	
		}

		/// <summary>
		/// Loads the list, reads the cached club, updates the list and compares its first entry;
		/// when it differs, that club becomes current and its cover image is downloaded at 800 by
		/// 400. Any exception, including indexing an empty list, only shows an error.
		/// </summary>
		async Task LoadClub()
		{	
			await _clubList.load ();

			_currentClub = await BlobCache.LocalMachine.GetOrCreateObject<Club>("currentclub", ()=> new Club());

			await _clubList.update ();

			try {
				if (IsClubInfoChanged (_clubList.getList () [0])) {

					CurrentClub = _clubList.getList () [0];

					ViewModelFactory.Instance.MyClubModel.SelectedClub = CurrentClub;

					CrossSettings.Current.AddOrUpdateValue ("facebookid", _currentClub.AdditionalInfo.FacebookId);
					ClubInfo club = CurrentClub.AdditionalInfo;
					string imgPath = await ImageResizerService.Instance.downloadImage (_currentClub.AdditionalInfo.Image, "Copertina", 800, 400);
					// club is the same object as _currentClub, so the local image path replaces
					// the remote address on the current club.
					club.Image = imgPath;
				}

				// Re-assigning stores the club again in the blob cache, now holding the downloaded
				// image path.
				if (_currentClub.Name != null)
					CurrentClub = _currentClub;

			} catch (Exception) {
				DialogService.ShowError ("errore nel download del club");
			}
		}

		/// <summary>
		/// Loads the stored lessons, then updates a window from 30 days before now to 30 days
		/// after. A failure only shows an error, so init carries on.
		/// </summary>
		async Task LoadClubsLessons()
		{
			try {
				await LessonsList.load ();
				await LessonsList.update (DateTime.Now.AddDays (-30), DateTime.Now.AddDays (30));
			} catch (Exception) {
				DialogService.ShowError ("errore nel download delle lezioni");
			}
		}


		/// <summary>
		/// Reads the keys Login writes: the token under "authenticationKey", and user and customer
		/// as JSON under "user" and "customer". A missing value leaves the matching property
		/// untouched.
		/// </summary>
		async void FetchAuthenticationToken()
		{
			AuthenticationToken = CrossSettings.Current.GetValueOrDefault<string>("authenticationKey");

			var userJson =	CrossSettings.Current.GetValueOrDefault<string>("user");
			if (!string.IsNullOrEmpty(userJson))
				User =  JsonConvert.DeserializeObject<User>(userJson);

			var customerJson =	CrossSettings.Current.GetValueOrDefault<string>("customer");
			if (!string.IsNullOrEmpty(customerJson))
				Customer =  JsonConvert.DeserializeObject<Customer>(customerJson);
		}

		public void SaveData(){
			LessonsList.save ();
		}

		/// <summary>
		/// Returns null on success. A status other than "success" returns the server's "msg", a
		/// non-200 reply or any exception returns CommunicationError, and being offline returns
		/// NoInternetConnection.
		/// </summary>
		public async Task<string> InsertBooking(string appointmentId)
		{
			if (await ConnectivityService.IsConnected ()) {
				try {
					using (var client = new HttpClient ()) {

						// All three values are URL-encoded into the query string; the POST has no
						// body.
						var url = string.Format (Keys.ApiEndpoint + "classes/ecomm_insert_booking?token={0}&appointmentid={1}&customerid={2}", WebUtility.UrlEncode (AuthenticationToken), 
							WebUtility.UrlEncode (appointmentId), WebUtility.UrlEncode (User.Id));

						var response = await client.PostAsync (url, null);

						if (response.StatusCode != HttpStatusCode.OK) {
							return Strings.CommunicationError;
						}

						var content = await response.Content.ReadAsStringAsync ();

						var j = Newtonsoft.Json.Linq.JObject.Parse(content);

						if (j["status"].Value<string>().CompareTo("success")!=0) {
							return j["msg"].Value<string>();
						}

						return null;
					}
				} catch { }
				return Strings.CommunicationError;

			} else {
				return Strings.NoInternetConnection;
			}


		}

		/// <summary>
		/// True only when online, the request succeeds and the status is "loggedin". Account is set
		/// before the request, so it stays set even when login fails.
		/// </summary>
		public async Task<bool> Login (Account account)
		{
			if (await ConnectivityService.IsConnected ()) {
				try {
					Account = account;

					var login = new FormUrlEncodedContent (new Dictionary<string, string> { { "apiKey", Keys.ApiKey }, { "username", account.Username }, { "password", account.Password } });
					string response;
					// EnsureSuccessStatusCode throws on a non-success reply; the catch below turns
					// that into false.
					using (var client = new HttpClient ())
					using (var reply = await client.PostAsync (Keys.ApiEndpoint + "user/login", login))
						response = await reply.EnsureSuccessStatusCode ().Content.ReadAsStringAsync ();

					var loginResponse = JsonConvert.DeserializeObject<LoginResponse>(response);
					if (loginResponse.Status != "loggedin")
						return false;
					// Needs at least one customer entry; an empty array throws and so returns
					// false.
					User = new User
					{
						Name = loginResponse.Customer[0].FirstName + " " + loginResponse.Customer[0].LastName,
						Id = loginResponse.Customer[0].Id
					};
					Customer = loginResponse.Customer [0];
					ViewModelFactory.Instance.MyProfileModel.DownloadImageCommand.Execute (null);

					// The token is kept in the property, the LocalMachine cache and the settings
					// key that FetchAuthenticationToken reads at the next start.
					AuthenticationToken = loginResponse.Token;
					await BlobCache.Secure.SaveLogin (account.Username, account.Password);
					await BlobCache.LocalMachine.InsertObject ("authenticationToken", AuthenticationToken);
					CrossSettings.Current.AddOrUpdateValue("authenticationKey", AuthenticationToken);
					CrossSettings.Current.AddOrUpdateValue("user", JsonConvert.SerializeObject(User));
					CrossSettings.Current.AddOrUpdateValue ("customer", JsonConvert.SerializeObject (Customer));
				} catch (Exception) {
					return false;
				}
				return true;
			} else {
				return false;
			}
		}


		/// <summary>
		/// Clears the token first, then removes the stored session keys, the saved login and the
		/// cached token, cancels the lists, drops the cached club, destroys the view models and
		/// resets App.Initialized. Returns true in every case.
		/// </summary>
		public async Task<bool> SignOut()
		{
			AuthenticationToken = "";

			CrossSettings.Current.Remove("authenticationKey");
			CrossSettings.Current.Remove("tokenExpiration");
			CrossSettings.Current.Remove("user");
			CrossSettings.Current.Remove("MyPhoto");
			CrossSettings.Current.Remove("customer");
			CrossSettings.Current.Remove ("galleryImages");
			CrossSettings.Current.Remove ("privacy");

			// Akavache's SaveLogin stores under the host "default" unless given another, so this
			// removes the credentials saved by Login.
			await BlobCache.Secure.Invalidate ("default");
			await BlobCache.LocalMachine.Invalidate ("authenticationToken");

			_clubList.cancel ();
			WallList.cancel ();
			NewsList.cancel ();
			LessonsList.cancel ();
			FriendsList.cancel ();
			FriendshipsList.cancel ();
			BlobCache.LocalMachine.Invalidate ("currentclub");
			ViewModelFactory.Instance.Destroy ();
			App.Initialized = false;

			return true;
		}

		/// <summary>
		/// The update call is not awaited, so this task can complete before the refresh finishes.
		/// </summary>
		async Task UpdateClubsInBackground()
		{
			_clubList.update();
		}
	}
}
