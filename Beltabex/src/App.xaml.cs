/*
 * Builds the first page at startup. It creates the shared navigation service and login model, then
 * shows the main navigation UI when BeltabexService reports a logged-in session and the login page
 * otherwise. Static accessors expose both shared objects to other code.
 */
using System;
using System.Globalization;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Beltabex {
	public partial class App : Application {
		public static Boolean Initialized { get; set; }
		public static CultureInfo ItCulture = new CultureInfo ("it-IT");

		static LoginViewModel _loginModel = null;
		 static INavigation navigation = null;
		 static NavigationService navi = null;

		public static LoginViewModel LoginModel { get { return _loginModel; } }
		public static NavigationService NavigationService { get { return navi; } }

		public App ()
		{
			Initialized = false;
			InitializeComponent ();

			// This is created before any page so that FetchMainUI can attach a navigation stack to
			// it.
			navi = new NavigationService ();

			MenuDefinitions.init ();


			_loginModel = new LoginViewModel ();

			if ( BeltabexService.Instance.IsLoggedIn ) {
                ViewModelFactory.Instance.NavigationModel.reset(true);
                MainPage = FetchMainUI ();

			} else {
				MainPage = new LoginPage ();
			}
		}

		public static bool isDebug {
			get {
				return false;
			}
		}


		public static Page FetchMainUI () {
            
			var navPage = new NavigationPage (new MainNavigationPage ());
			// Hands the new NavigationPage's stack to the shared service; each later call replaces
			// it.
			navi.Navigation = navPage.Navigation;
			return navPage;

		}

		public static Page FetchLoginUI () {
			_loginModel = new LoginViewModel ();
			return new LoginPage ();
		}
	
		protected override void OnStart () {
			

		}

		protected override void OnSleep ()
		{
		}

		protected override void OnResume ()
		{
		}
	}
}
