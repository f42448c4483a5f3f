/*
 * Covers three ways into and out of the app: signing in, entering as a guest, and signing out.
 * Each test starts from TestApp.Start or TestApp.LogIn and acts through clicks on visible texts.
 * It then checks the page shown, the navigation model's flags and the dialogs text.
 * TestApp.Restart checks what survives a restart. A member's session is kept, but after signing
 * out the app starts again on LoginPage.
 */
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace Beltabex.Tests
{
	public class LoginTests
	{
		[Fact]
		public async Task LogIn_ShowsTheNewsTab_AndARestartKeepsTheSession ()
		{
			await TestApp.LogIn ();

			Assert.IsType<MainNavigationPage> (TestApp.Shown);
			Assert.True (ViewModelFactory.Instance.NavigationModel.IsNewsVisible);
			Assert.Equal ("News", ViewModelFactory.Instance.NavigationModel.CurrentView);
			Assert.Equal ("c1", BeltabexService.Instance.Customer.Id);
			// Restart returns the page the app opens with. A kept session goes straight to
			// MainNavigationPage.
			Assert.IsType<MainNavigationPage> (TestApp.Restart ());
		}

		[Fact]
		public async Task LogIn_WithAWrongPasswordAnEmptyFieldOrNoServer_StaysOnTheLoginPageWithItsMessage ()
		{
			await TestApp.Start ();
			var entries = TestApp.All<Entry> (TestApp.Shown).ToList ();

			// Only the user name is filled in. The app answers with wrong_credentials and never
			// starts signing in, so the SigningIn message never appears.
			entries [0].Text = "mario.rossi";
			TestApp.Click ("Accedi");
			await TestApp.Until (() => TestApp.Dialogs.Contains (AppResources.wrong_credentials));
			Assert.DoesNotContain (Strings.SigningIn, TestApp.Dialogs);

			// With a wrong password, the server's refusal shows as InvalidCredentials.
			entries [1].Text = "sbagliata";
			TestApp.Click ("Accedi");
			await TestApp.Until (() => TestApp.Dialogs.Contains (Strings.InvalidCredentials));

			// The same attempt with the server stopped reports there is no connection, and the app
			// stays on LoginPage.
			await TestApp.StopServer ();
			TestApp.Click ("Accedi");
			await TestApp.Until (() => TestApp.Dialogs.Contains (Strings.NoInternetConnection));
			Assert.IsType<LoginPage> (TestApp.Shown);
		}

		[Fact]
		public async Task Guest_SeesTheWall_AndTheOtherTabsAreRestricted ()
		{
			await TestApp.Start ();
			TestApp.Click ("Entra come ospite");
			var navigation = ViewModelFactory.Instance.NavigationModel;

			Assert.IsType<MainNavigationPage> (TestApp.Shown);
			Assert.True (navigation.IsWallVisible);
			// A guest's side menu holds a single item, where a member's has three.
			Assert.Single (navigation.SimpleMenu);
			// Each of the other three tabs, when run, turns on IsRestricted and shows none of the
			// News, MyCal or My views.
			foreach (var tab in new [] { navigation.NewsCommand, navigation.MyCalCommand, navigation.MyCommand }) {
				tab.Execute (null);
				Assert.True (navigation.IsRestricted);
				Assert.False (navigation.IsNewsVisible || navigation.IsMyCalVisible || navigation.IsMyVisible);
			}
			// The classes route needs a member's session: a guest's clubs keep an empty list.
			await TestApp.Until (() => App.Initialized);
			Assert.All (BeltabexService.Instance.Clubs, c => Assert.Empty (c.Classes));
		}

		[Fact]
		public async Task SignOut_FromTheProfileOrTheRestrictedView_ShowsTheLoginPageAgain ()
		{
			await TestApp.LogIn ();
			Commands.OpenMyProfile.Execute (null);
			await TestApp.Until (() => TestApp.Shown is MyProfilePage);
			TestApp.Click ("Il mio club");
			await TestApp.Until (() => TestApp.Shown is MyClub);
			// Mario picks club index 1 before signing out.
			TestApp.All<BindablePicker> (TestApp.Shown).Single ().SelectedIndex = 1;
			await App.NavigationService.PopAsync ();
			TestApp.Click ("Esci");
			await TestApp.Until (() => TestApp.Shown is LoginPage);
			Assert.False (BeltabexService.Instance.IsLoggedIn);

			// Giulia then sees her own names and her own club, not the club Mario picked.
			await TestApp.SignIn ("giulia.bianchi", "giulia123");
			Commands.OpenMyProfile.Execute (null);
			await TestApp.Until (() => TestApp.Shown is MyProfilePage);
			var names = TestApp.All<Label> (TestApp.Shown).Select (l => l.Text).ToList ();
			Assert.Contains ("Giulia", names);
			Assert.Contains ("Bianchi", names);
			TestApp.Click ("Il mio club");
			await TestApp.Until (() => TestApp.Shown is MyClub);
			Assert.Equal ("Centro Sportivo Aurora", TestApp.All<BindablePicker> (TestApp.Shown).Single ().SelectedItem.ToString ());
			await App.NavigationService.PopAsync ();
			TestApp.Click ("Esci");
			await TestApp.Until (() => TestApp.Shown is LoginPage);
			// After signing out, a restart opens LoginPage, so no session was kept.
			Assert.IsType<LoginPage> (TestApp.Restart ());

			TestApp.Click ("Entra come ospite");
			ViewModelFactory.Instance.NavigationModel.NewsCommand.Execute (null);
			// A guest on the restricted News view can reach LoginPage through its "Accedi" button.
			TestApp.Click ("Accedi", TestApp.All<RestrictedView> (TestApp.Shown).Single ());
			await TestApp.Until (() => TestApp.Shown is LoginPage);
		}
	}
}
