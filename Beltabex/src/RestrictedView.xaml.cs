/*
 * Content view whose login action signs the user out and returns navigation to the root page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Beltabex
{
	public partial class RestrictedView : ContentView
	{
		public RestrictedView ()
		{
			InitializeComponent ();
		}
		/// <summary>
		/// Sign-out runs first so the root page is reached with no session. The pop is not awaited.
		/// </summary>
		async void GoToLogin(object sender, EventArgs e)
		{
			App.LoginModel.SignOutUserCommand.Execute(sender);
			this.Navigation.PopToRootAsync();
		}
	}
}
