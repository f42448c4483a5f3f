/*
 * Holds the credentials that the login page binds, and three commands built once on first read.
 * Login checks both fields, then connectivity, then the server, before building the main
 * interface; guest entry builds it without a login; sign-out returns to the login page.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Beltabex
{
	public class LoginViewModel : BaseViewModel
	{
		string _username;
		string _password;
		Command _loginCommand;
		Command _guestCommand;
		Command _signOutUserCommand;

		public string Username
		{
			get { return _username; }
			set { SetProperty (ref _username, value, "Username"); }
		}

		public string Password
		{
			get { return _password; }
			set { SetProperty (ref _password, value, "Password"); }
		}

		public Command LoginCommand
		{
			get { return _loginCommand ?? (_loginCommand = new Command (async () => await login ())); }
		}

		public Command GuestCommand
		{
			get { return _guestCommand ?? (_guestCommand = new Command (() => showMainUI (false))); }
		}

		public Command SignOutUserCommand
		{
			get { return _signOutUserCommand ?? (_signOutUserCommand = new Command (async () => await signOut ())); }
		}

		async Task login ()
		{
			// Empty fields fail before any network call or loading box.
			if (string.IsNullOrEmpty (Username) || string.IsNullOrEmpty (Password)) {
				DialogService.ShowError (AppResources.wrong_credentials);
				return;
			}
			IsBusy = true;
			DialogService.ShowLoading (Strings.SigningIn);
			// Each branch hides the loading box before its message or the page change.
			if (!await ConnectivityService.IsConnected ()) {
				DialogService.HideLoading ();
				DialogService.ShowError (Strings.NoInternetConnection);
			} else if (await BeltabexService.Instance.Login (new Account { Username = Username, Password = Password })) {
				DialogService.HideLoading ();
				showMainUI (true);
			} else {
				DialogService.HideLoading ();
				DialogService.ShowError (Strings.InvalidCredentials);
			}
			IsBusy = false;
		}

		void showMainUI (bool loggedin)
		{
			// The navigation model is reset for the signed-in or guest state before the main page
			// is built from it.
			ViewModelFactory.Instance.NavigationModel.reset (loggedin);
			Application.Current.MainPage = App.FetchMainUI ();
		}

		async Task signOut ()
		{
			DialogService.ShowLoading (Strings.SigningOut);
			await BeltabexService.Instance.SignOut ();
			DialogService.HideLoading ();
			Application.Current.MainPage = App.FetchLoginUI ();
		}
	}
}
