/*
 * Gathers app-wide static read-only values: messages and privacy labels read from AppResources,
 * menu and page labels that are partly fixed literals, single-character icon strings, cache key
 * names, an API name and a Facebook token field. These are static readonly rather than const, so
 * each AppResources value is read once when the class first initializes, and later
 * resource-culture changes do not show up in these fields. Callers read the fields directly; there
 * are no methods here.
 */
namespace Beltabex {

	public static class Strings
    {

		/// <summary>
		/// Static readonly rather than const, so code in other assemblies reads 100 at run time
		/// instead of having it fixed at compile time.
		/// </summary>
		public static readonly int MAXDAYS = 100;

		//various
		public static readonly string SigningIn = AppResources.connecting;
		/// <summary>
		/// Initializers run in declaration order during type initialization; if any AppResources
		/// lookup throws, the first use of any Strings member fails with
		/// TypeInitializationException.
		/// </summary>
		public static readonly string SigningOut = AppResources.disconnecting; 
		public static readonly string InvalidCredentials =  AppResources.wrong_password;
		public static readonly string NoInternetConnection = AppResources.no_internet_connection;
        public static readonly string Searching = AppResources.finding;
		public static readonly string NoClasses = AppResources.no_classes_found; 
		public static readonly string NoAvailability = AppResources.no_available_seats; 
		public static readonly string ConfirmReservation = AppResources.confirm_booking; 
		public static readonly string CancelReservation = AppResources.remove_booking; 
		public static readonly string NoClub =  AppResources.no_club_found; 
		public static readonly string ReloadClub =  AppResources.reload_club; 
		public static readonly string NoReloadClub =  AppResources.no_reload_club; 
		public static readonly string CommunicationError = AppResources.server_error; 
		public static readonly string BookingOk = AppResources.success_booking; 
		public static readonly string Error = AppResources.error; 

		/// <summary>
		/// The friendship confirmations work the same way: each field copies one AppResources
		/// string and keeps it after initialization.
		/// </summary>
		public static readonly string AddFriendship = AppResources.added_friendship; 
		public static readonly string RefuseFriendship = AppResources.refuse_friendship; 
		public static readonly string DeleteFriend = AppResources.friend_deletion_confirm; 
		public static readonly string AddFriend =  AppResources.friend_insertion_confirm; 
		public static readonly string AddRequest = AppResources.friendship_accept_confirm; 
		public static readonly string DeleteRequest = AppResources.friendship_refuse_confirm; 
		
		//menu items

		public static readonly string menu_category_generals = "Generali";
		public static readonly string menu_item_myprofile = AppResources.my_profile;
		public static readonly string menu_item_myclub = AppResources.my_club;
		/// <summary>
		/// Unlike the AppResources-backed items, this label and the remaining menu labels are fixed
		/// literals and do not change with the culture.
		/// </summary>
		public static readonly string menu_item_news = "Wall";
		public static readonly string menu_item_activities = "Attività";

		public static readonly string menu_category_social = "Social";
		public static readonly string menu_item_notifies = "Notifiche";
		public static readonly string menu_item_friends = "Amici";
		public static readonly string menu_item_events = "Eventi";
		public static readonly string menu_item_rating ="Vota attività";

        public static readonly string menu_category_ecommerce = "Ecommerce";
        public static readonly string menu_item_renewals = "Rinnovi";
        public static readonly string menu_item_ecommerce = "Community";

		//privacy items
		public static readonly string privacy_socialvisibility =  AppResources.social_visibility;
		/// <summary>
		/// Every privacy label is resource-backed, unlike the literal page titles that follow.
		/// </summary>
		public static readonly string privacy_calendarvisibility = AppResources.calendar_visibility;
		public static readonly string privacy_accessesvisibility = AppResources.access_visibility;
		public static readonly string privacy_centernotifies = AppResources.club_notifies;

		//page titles
		public static readonly string page_MyGroups_title = "Gruppi";
		/// <summary>
		/// Some titles repeat menu labels by value, e.g. page_MyFriends_title and menu_item_friends
		/// are both "Amici"; changing one does not change the other.
		/// </summary>
		public static readonly string page_MyInvites_title = "Inviti";
		public static readonly string page_MyFriends_title = "Amici";
		public static readonly string page_MyEvents_title = "Eventi";
		public static readonly string page_MyProfile_title = "Profilo Personale";
		public static readonly string page_Account_title = "Account";
		public static readonly string page_Privacy_title = "Privacy";

		/// <summary>
		/// The literals are ordered none, only friends, everyone and are not localized; reading an
		/// index other than 0, 1 or 2 throws IndexOutOfRangeException.
		/// </summary>
		public static readonly string[] privacy_OptionList = {"none", "only friends", "everyone"};

	

		public static readonly string page_Wall_title = "Wall";
		public static readonly string page_News_title = "Notifiche";

        /// <summary>
        /// Reads the same resource as menu_item_myclub, so the page title and the menu label always
        /// match.
        /// </summary>
        public static readonly string page_MyClub_title = AppResources.my_club;
      
		/// <summary>
		/// Each icon is one character: a \x escape takes up to four hex digits, so "\xf1ea" is the
		/// single char U+F1EA.
		/// </summary>
		public static readonly string icon_navigator_Wall = "\xf1ea";
		public static readonly string icon_navigator_News = "\xf0a2";
		public static readonly string icon_navigator_MyCal = "\xf073";
		public static readonly string icon_navigator_My = "\xf007";
		public static readonly string icon_navigator_hamburger = "\xf142";

		public static readonly string icon_menu_Friends = "\xf0c0";
		public static readonly string icon_menu_Events = "\xf06a";
		public static readonly string icon_menu_Rating = "\xf087";
		public static readonly string icon_menu_MyClub = "\xf041";
		public static readonly string icon_menu_MyProfile = "\xf013";
        /// <summary>
        /// Same character as icon_menu_MyProfile, and icon_menu_Ecommerce below repeats
        /// icon_menu_Friends, so each of those pairs holds equal strings.
        /// </summary>
        public static readonly string icon_menu_Renewals = "\xf013";
        public static readonly string icon_menu_Ecommerce = "\xf0c0";

		public static readonly string icon_menu_Event = "\xf073";
		public static readonly string icon_menu_Friend = "\xf007";
		public static readonly string icon_menu_Group = "\xf0c0";
		public static readonly string icon_menu_Invitation= "\xf145";

		public static readonly string icon_remove= "\xf00d";
		public static readonly string icon_modify= "\xf030";
		public static readonly string icon_map_marker= "\xf041";
		public static readonly string icon_object_Wall_Lesson = "\xf073";
		public static readonly string icon_object_Wall_Activity = "\xf133";
		public static readonly string icon_object_News_SocialEvent = "\xf094";
		public static readonly string icon_object_News_ExpiryDate = "\xf1e2";
		public static readonly string icon_object_News_Birthday = "\xf1fd";
		public static readonly string icon_object_News_Lesson = "\xf0e7";
		public static readonly string icon_object_News_Friends="\xf118";
		public static readonly string icon_object_facebook_Lesson = "\xf082";
		public static readonly string icon_object_instagram_Lesson = "\xf16d";
		public static readonly string icon_object_promotions = "\xf0a1";

       
		/// <summary>
		/// Each key string is distinct; giving two of these the same value would make them name the
		/// same entry wherever they are used as keys.
		/// </summary>
		public static readonly string wall_cache_id = "wall";
		public static readonly string clubs_cache_id = "clubs";
		public static readonly string news_cache_id = "news";
		public static readonly string lessons_cache_id = "lessons";
		public static readonly string friends_cache_id = "friends";
		public static readonly string friendrequests_cache_id = "friendrequests";
		public static readonly string couldknows_cache_id = "couldknows";

		/// <summary>
		/// The api_ value is a plain literal, so unlike the resource-backed texts it is identical
		/// under every culture.
		/// </summary>
		public static readonly string api_club_info = "getClubInfo";

		//facebook
		public static readonly string facebook_access_token="YOUR_FACEBOOK_ACCESS_TOKEN";

	}
}
