/*
 * Binds a privacy editing screen to the user's social profile. loadPrivacy first fills the
 * bindable properties from JSON cached under the "privacy" setting. It then starts downloadPrivacy
 * in the background to fetch the server copy. Both paths go through updateProfile, which sets the
 * properties on the main thread and rewrites that cache. savePrivacy posts the current values with
 * the customer id and, when the server reports success, caches them and pops the page, with
 * IsRunning and the loading dialog showing progress meanwhile.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net;
using System.Text;

using PCLStorage;

using Plugin.Media;

using Acr.UserDialogs;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings;

namespace Beltabex
{
	/// <summary>
	/// Request body for setProfile; Json.NET serializes these public fields under their own names,
	/// customerid and profile.
	/// </summary>
	public class PostPacket{
		public string customerid;
		public SocialProfile profile;
	}

	public class PrivacyViewModel : BaseViewModel
	{

		SocialProfile _privacyProfile;
		string _about;
		bool _notificationApproval;
		bool _socialsearchesVisibility;
		string _calendarVisibility;
		string _entriesVisibility;


		bool _isRunning;


		public string About {
			get {
				return _about;
			}
			set {
				_about = value;
				OnPropertyChanged ("About");
			}
		}

		public bool NotificationApproval{
			get {
				return _notificationApproval;
			}
			set {
				_notificationApproval = value;
				OnPropertyChanged ("NotificationApproval");
			}
		}

		public bool SocialsearchesVisibility{
			get {
				return _socialsearchesVisibility;
			}
			set {
				_socialsearchesVisibility = value;
				OnPropertyChanged ("SocialsearchesVisibility");
			}
		}

		public string CalendarVisibility{
			get {
				return _calendarVisibility;
			}
			set {
				_calendarVisibility = value;
				OnPropertyChanged ("CalendarVisibility");
			}
		}

		public string EntriesVisibility{
			get {
				return _entriesVisibility;
			}
			set {
				_entriesVisibility = value;
				OnPropertyChanged ("EntriesVisibility");
			}
		}

		public bool IsRunning{
			get{
				return _isRunning;
			}
			set{
				_isRunning = value;
				OnPropertyChanged ("IsRunning");
			}
		}

		private Command _savePrivacy;

		public Command SavePrivacy{
			// Created on first get and then reused, so bindings share one Command; the async
			// lambda lets Execute return before savePrivacy finishes.
			get{ return _savePrivacy ?? (_savePrivacy = new Command (async () => await savePrivacy ())); }
		}

		private Command _loadPrivacy;

		public Command LoadPrivacy{
			get{ return _loadPrivacy ?? (_loadPrivacy = new Command (async () => await loadPrivacy ())); }
		}


		public string[] AccessOptionList {
			get{
				return Strings.privacy_OptionList;
			}
		}



		/// <summary>
		/// The request runs only when connected; IsRunning is set for the duration and reset at the
		/// end, including when offline.
		/// </summary>
		private async Task savePrivacy(){
			// controllare connettività
			IsRunning = true;
			if(await ConnectivityService.IsConnected()){
				// salvataggio
				DialogService.ShowLoading ("Salvataggio privacy");
				var saved = false;
				try{	
					HttpClient client = new HttpClient ();
					PostPacket pp = new PostPacket ();
					pp.customerid = BeltabexService.Instance.Customer.Id;
					pp.profile = new SocialProfile ();
					pp.profile.About = this.About;
					pp.profile.CalendarVisibility = this.CalendarVisibility;
					pp.profile.EntriesVisibility = this.EntriesVisibility;
					pp.profile.NotificationApproval = this.NotificationApproval;
					pp.profile.SocialsearchesVisibility = this.SocialsearchesVisibility;
					// The body is the PostPacket JSON in UTF-8, and the token travels URL-encoded
					// in the query string.
					var content = new StringContent (JsonConvert.SerializeObject (pp), System.Text.Encoding.UTF8, "application/json");

					string result;
					using (client)
					using (var postResponse = await client.PostAsync (string.Format (Keys.ApiEndpoint + "social/setProfile?token={0}", WebUtility.UrlEncode (BeltabexService.Instance.AuthenticationToken)), content))
						result = await postResponse.Content.ReadAsStringAsync ();
					// The reply must be a JSON object with a status field; any other status shows
					// the server's msg text, and a network or parse failure lands in the catch
					// with the generic communication error.
					var jObject = JObject.Parse (result);
					if (jObject ["status"].Value<string> ().CompareTo ("success") == 0) {
						// Only the profile, not the customer id, is cached, under the key
						// loadPrivacy reads, so the next load shows these values before the
						// download completes.
						string privacy = JsonConvert.SerializeObject (pp.profile);
						CrossSettings.Current.AddOrUpdateValue ("privacy", privacy);
						DialogService.ShowSuccess ("Impostazioni salvate");
						saved = true;
					} else {
						DialogService.ShowError (jObject ["msg"].Value<string> ());
					}
				}catch(Exception ex){
					DialogService.ShowError (Strings.CommunicationError);
				}
				// The loading dialog is always hidden; the page is popped only once the server saved the settings.
				DialogService.HideLoading ();
				if (saved) {
					DialogService.ShowSuccess ("Salvato correttamente");
					await App.NavigationService.PopAsync();
				}
			}
			IsRunning = false;

		}




		private void updateProfile(SocialProfile profile){
			// Posted to the main thread because downloadPrivacy runs on a pool thread and the
			// setters raise change events for bindings. A null profile, as from an empty cache or
			// a failed parse, leaves every property and the cache untouched.
			Device.BeginInvokeOnMainThread (async () => {
				if (profile != null) {
					this.About = profile.About;
					this.CalendarVisibility = profile.CalendarVisibility;
					this.EntriesVisibility = profile.EntriesVisibility;
					this.NotificationApproval = profile.NotificationApproval;
					this.SocialsearchesVisibility = profile.SocialsearchesVisibility;
					CrossSettings.Current.AddOrUpdateValue("privacy", JsonConvert.SerializeObject(profile));
				}
			});
		}


		/// <summary>
		/// Fetches the current customer's profile; any failure is swallowed so the cached values
		/// stay shown, and the loading dialog is hidden either way.
		/// </summary>
		private async Task downloadPrivacy(){
			if(await ConnectivityService.IsConnected()) {
				DialogService.ShowLoading ("Caricamento privacy");
				try{
					HttpClient svcClient = new HttpClient ();
					var endPoint = string.Format (Keys.ApiEndpoint + "social/getProfile?token={0}&customerid={1}",
						WebUtility.UrlEncode (BeltabexService.Instance.AuthenticationToken),
						BeltabexService.Instance.Customer.Id);
					SocialProfile profile;
					using (svcClient)
					using (var svcResult = await svcClient.GetAsync (endPoint))
						profile = JsonConvert.DeserializeObject<SocialProfile>(svcResult.Content.ReadAsStringAsync().Result);
					updateProfile(profile);
				}catch(Exception ex){}
				DialogService.HideLoading ();
			}
		}
		/// <summary>
		/// Returns once the cached profile is applied; the download is started with Task.Run and
		/// not awaited, so callers cannot wait for the server copy.
		/// </summary>
		public async Task loadPrivacy(){
			SocialProfile profile = null;
			try{
				profile = JsonConvert.DeserializeObject<SocialProfile>(CrossSettings.Current.GetValueOrDefault("privacy", ""));
			}catch(Exception ex){
			}
			updateProfile (profile);
			Task.Run (async() => await downloadPrivacy());
		}



		#region translations

		public string SocialVisibilityLabel{
			get { return Strings.privacy_socialvisibility; }
		}

		public string AccessesVisibilityLabel{
			get { return Strings.privacy_accessesvisibility; }
		}

		public string CalendarVisibilityLabel{
			get { return Strings.privacy_calendarvisibility; }
		}

		public string CenterNotifiesLabel{
			get { return Strings.privacy_centernotifies; }
		}

		#endregion

	}


}
