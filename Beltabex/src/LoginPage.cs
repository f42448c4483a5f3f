/*
 * Binds email and password fields to the shared login model and offers two buttons: one runs the
 * login command, the other enters as a guest.
 */
using Xamarin.Forms;

namespace Beltabex
{
	public class LoginPage : ContentPage
	{
		public LoginPage ()
		{
			BindingContext = App.LoginModel;
			var username = new Entry { Placeholder = "Email", Keyboard = Keyboard.Email };
			username.SetBinding (Entry.TextProperty, "Username");
			var password = new Entry { Placeholder = "Password", IsPassword = true };
			password.SetBinding (Entry.TextProperty, "Password");
			Content = new StackLayout {
				Padding = 30,
				VerticalOptions = LayoutOptions.Center,
				Children = { username, password, Bound.Button ("Accedi", "LoginCommand"), Bound.Button ("Entra come ospite", "GuestCommand") }
			};
		}
	}
}
