/*
 * Tests the friends tab against the local social API, as member mario.rossi unless a test says
 * otherwise. FriendsTab logs in, runs MyCommand to show the tab, and returns the page's ListViews:
 * index 0 holds the friends and index 1 the suggestions. It returns only once the suggestion count
 * and the first button's text match what the test expects. After each action in the app, Server
 * reads a social route with the session token, so the check happens on the server side too. Model
 * fetches the FriendsViewModel from the factory on every access, so it follows whatever instance
 * the navigation model holds.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace Beltabex.Tests
{
	public class FriendsTests
	{
		static FriendsViewModel Model => ViewModelFactory.Instance.NavigationModel.FriendsModel;

		// Logs in, opens the Friends tab and waits for its lists and requests button; returns the friends and suggestions lists.
		static async Task<List<ListView>> FriendsTab (string requests, string user = "mario.rossi", string password = "mario123", int suggestions = 2)
		{
			await TestApp.LogIn (user, password);
			ViewModelFactory.Instance.NavigationModel.MyCommand.Execute (null);
			var page = TestApp.All<MyFriendsPage> (TestApp.Shown).Single ();
			await TestApp.Until (() => Model.Couldknows.Count == suggestions && TestApp.All<Button> (page).First ().Text == requests);
			return TestApp.All<ListView> (page).ToList ();
		}

		/// <summary>
		/// As with the classes API, the route brings its own query string and the token is joined
		/// with "&amp;".
		/// </summary>
		static async Task<string> Server (string route) =>
			await new HttpClient ().GetStringAsync ("http://localhost/api/social/" + route + "&token=" + BeltabexService.Instance.AuthenticationToken);

		[Fact]
		public async Task TheDotsRow_OpensTheFullList ()
		{
			// paolo.romano has four suggestions and no pending request.
			var lists = await FriendsTab (AppResources.no_friendship_request, "paolo.romano", "paolo123", 4);
			Assert.Equal (4, ((List<Customer>)lists [1].ItemsSource).Count);
			// Tapping row 3 of the tab's suggestions opens the full list page, where the same four
			// people appear.
			TestApp.Tap (lists [1], 3);
			await TestApp.Until (() => TestApp.Shown is CouldKnowsListPage);
			var full = TestApp.All<ListView> (TestApp.Shown).Single ();
			Assert.Equal (4, ((List<Customer>)full.ItemsSource).Count);
			// Row 3 of the full list is Sara Esposito. With no picture of her own, her profile
			// shows happy.png.
			TestApp.Tap (full, 3);
			await TestApp.Until (() => TestApp.Shown is FriendProfilePage);
			Assert.Equal ("Sara Esposito", TestApp.Shown.Title);
			Assert.Equal ("happy.png", ((FriendProfileViewModel)TestApp.Shown.BindingContext).Image);
		}

		[Fact]
		public async Task DeleteFriend_FromTheirProfile_LeavesTheListsAndTheServer ()
		{
			var lists = await FriendsTab (AppResources._1_friendship_request);
			var web = new HttpClient ();
			// Takes club-1's cover from the server and stores it through the portal's saveImage as
			// profile c2's picture. This gives the friend an image for the app to download.
			var photo = new ByteArrayContent (await web.GetByteArrayAsync ("http://localhost/images/cover-club-1.png"));
			await web.PostAsync ("http://localhost/portal?method=saveImage", new MultipartFormDataContent {
				{ new StringContent ("acc-1"), "idaccount" }, { new StringContent ("c2"), "profilecode" }, { photo, "stream" } });
			// Running the tab's command again reloads it. The wait lasts until the first friend's
			// ImageBig file exists locally.
			ViewModelFactory.Instance.NavigationModel.MyCommand.Execute (null);
			await TestApp.Until (() => File.Exists (Model.Friends [0].ImageBig));
			TestApp.Tap (lists [0], 0);
			await TestApp.Until (() => TestApp.Shown is FriendProfilePage);
			var profile = (FriendProfileViewModel)TestApp.Shown.BindingContext;
			Assert.Equal ("Giulia Bianchi", profile.Name);
			// The profile shows that same downloaded file.
			Assert.Equal (Model.Friends [0].ImageBig, profile.Image);
			TestApp.Click ("Elimina");
			// After "Elimina", the friend count falls from two to one and the app is back on the
			// main page.
			await TestApp.Until (() => Model.Friends.Count == 1);
			Assert.IsType<MainNavigationPage> (TestApp.Shown);
			// The server's friend list for c1 no longer contains the quoted id "c2".
			Assert.DoesNotContain ("\"c2\"", await Server ("getFriends?customerid=c1"));
		}

		[Fact]
		public async Task AddSuggestion_SendsAFriendshipRequest ()
		{
			var lists = await FriendsTab (AppResources._1_friendship_request);
			// Suggestion row 1 is Paolo Romano, customer c5.
			TestApp.Tap (lists [1], 1);
			await TestApp.Until (() => TestApp.Shown is FriendProfilePage);
			Assert.Equal ("Paolo Romano", TestApp.Shown.Title);
			TestApp.Click ("Aggiungi");
			await TestApp.Until (() => TestApp.Shown is MainNavigationPage);
			Assert.Contains ("Richiesta inviata", TestApp.Dialogs);
			// The server now lists c1 among c5's pending requests.
			Assert.Contains ("\"c1\"", await Server ("getFriendshipRequests?customerid=c5"));

			// A second request to him is refused by the server, and the member is told so.
			TestApp.Tap (lists [1], 1);
			await TestApp.Until (() => TestApp.Shown is FriendProfilePage);
			TestApp.Click ("Aggiungi");
			await TestApp.Until (() => TestApp.Dialogs.Contains ("Errore nell'invio richiesta"));
			// Splitting the dialogs text on the success message and skipping the first piece
			// leaves one piece per occurrence. Single therefore proves that the refused second
			// attempt added no second success message.
			Assert.Single (TestApp.Dialogs.Split ("Richiesta inviata").Skip (1));
		}

		[Fact]
		public async Task Requests_AcceptedSenderJoinsTheFriends_RefusedOneIsGone ()
		{
			await FriendsTab (AppResources._1_friendship_request);
			// A request from c5 to c1 is posted straight to the server. Running the tab's command
			// then reloads it, so it shows two requests.
			await new HttpClient ().PostAsync ("http://localhost/api/social/requestFriendship?customerid=c5&recipientid=c1&token=" + BeltabexService.Instance.AuthenticationToken, null);
			ViewModelFactory.Instance.NavigationModel.MyCommand.Execute (null);
			await TestApp.Until (() => Model.RequestsText == string.Format (AppResources.n_friendship_requests, 2));
			TestApp.Click (Model.RequestsText);
			await TestApp.Until (() => TestApp.Shown is MyFriendsRequests);
			var list = TestApp.All<ListView> (TestApp.Shown).Single ();
			var requests = (List<Friendship>)list.ItemsSource;
			// The request already pending comes first, and the one just posted comes after it.
			Assert.Equal (new [] { "Sara Esposito", "Paolo Romano" }, requests.Select (f => f.Nome_Cognome));

			// Accepting Sara Esposito (c4) gives three friends and leaves one request. ItemsSource
			// is read again on each check rather than through requests, so the waits see the list
			// the view holds now.
			requests [0].AcceptCommand.Execute (null);
			await TestApp.Until (() => Model.Friends.Count == 3 && ((List<Friendship>)list.ItemsSource).Count == 1);
			Assert.Contains (Model.Friends, c => c.Id == "c4");
			((List<Friendship>)list.ItemsSource) [0].RefuseCommand.Execute (null);
			await TestApp.Until (() => ((List<Friendship>)list.ItemsSource).Count == 0);
			Assert.Equal (AppResources.no_friendship_request, Model.RequestsText);
			// On the server, c1 has no pending requests left, c4 is a friend and the refused c5 is
			// not.
			Assert.Equal ("[]", await Server ("getFriendshipRequests?customerid=c1"));
			Assert.Contains ("\"c4\"", await Server ("getFriends?customerid=c1"));
			Assert.DoesNotContain ("\"c5\"", await Server ("getFriends?customerid=c1"));
		}
	}
}
