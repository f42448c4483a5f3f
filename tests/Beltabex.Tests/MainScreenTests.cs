/*
 * Checks the main screen after log-in. It covers what the service loads from the server, the wall
 * and news tabs, tab switching for a member and for a guest, and the side menu. Server fetches a
 * JSON array from any path on the local server and takes one string field from each item. The
 * app's lists can then be compared, in order, with the server's own answers. Navigation reads the
 * navigation view model from the factory on each access, so it follows the model in use after
 * Start or Restart.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Beltabex.Tests
{
	public class MainScreenTests
	{
		/// <summary>
		/// The caller puts any token in path. For example,
		/// Server("s1?method=getClubsAccount&amp;id=acc-1", "name") gives the club names in the
		/// server's order. An item without the field gives null.
		/// </summary>
		static async Task<string []> Server (string path, string field)
		{
			var json = JArray.Parse (await new HttpClient ().GetStringAsync ("http://localhost/" + path));
			return json.Select (item => (string)item [field]).ToArray ();
		}

		static NavigationViewModel Navigation => ViewModelFactory.Instance.NavigationModel;

		[Fact]
		public async Task LogIn_LoadsClubsClassesAndLessonsFromTheServer_AndKeepsTheChosenClub ()
		{
			await TestApp.LogIn ();
			var service = BeltabexService.Instance;
			var token = service.AuthenticationToken;

			// The service keeps the server's club order.
			Assert.Equal (await Server ("s1?method=getClubsAccount&id=acc-1", "name"), service.Clubs.Select (c => c.Name));
			foreach (var club in service.Clubs) {
				// Each club's classes come from the activity API, queried with the token and that
				// club's id.
				Assert.Equal (await Server ("api/activity/ecomm_get_free_booking?token=" + token + "&branchid=" + club.Id, "name"), club.Classes.Select (c => c.Name));
				// Single requires getClubInfo to return exactly one item per club.
				Assert.Equal ((await Server ("s1?method=getClubInfo&clubid=" + club.Id, "phone")).Single (), club.AdditionalInfo.Phone);
				// Each club's image was downloaded to a non-empty local file.
				Assert.True (new FileInfo (club.AdditionalInfo.Image).Length > 0);
			}
			// Mario's bookings of day -3 (b2) and day +5 (b1), within the ±30 days.
			Assert.Equal (new [] { "b2", "b1" }, service.Lessons.Select (l => l.Id));
			// With no choice made yet, the first club is current.
			Assert.Same (service.Clubs [0], service.CurrentClub);

			// A club chosen through MyClubModel survives a restart. It is read only after
			// App.Initialized, once the service has loaded again.
			ViewModelFactory.Instance.MyClubModel.SelectedClub = service.Clubs [1];
			TestApp.Restart ();
			await TestApp.Until (() => App.Initialized);
			Assert.Equal ("club-2", BeltabexService.Instance.CurrentClub.Id);
		}

		[Fact]
		public async Task AClubWithNoExtraInfo_IsListedWithTheOthers ()
		{
			// Before start, the server data gains a club-4 with only an id and a name. The club is
			// still listed, last, and does not become the current club.
			await TestApp.Start (change: d => d.Clubs.Add (new BeltabexApi.Club { Id = "club-4", Name = "Palestra Nuova" }));
			await TestApp.SignIn ("mario.rossi", "mario123");
			Assert.Equal ("Palestra Nuova", BeltabexService.Instance.Clubs.Last ().Name);
			Assert.Same (BeltabexService.Instance.Clubs [0], BeltabexService.Instance.CurrentClub);
		}

		[Fact]
		public async Task WallTab_MergesPostsAndPromosNewestFirst_AndATapOpensTheDetail ()
		{
			await TestApp.LogIn ();
			TestApp.Click (Strings.icon_navigator_Wall);
			await TestApp.Until (() => Navigation.WallModel.WallInformations.Count > 0);

			// Server posts w1-w3 and club-1's promos p1-p2, newest first.
			Assert.Equal (new [] { "w3", "w2", "w1", "p2", "p1" }, Navigation.WallModel.WallInformations.Select (w => w.Id));

			// The WallView's content is its ListView. Row 0, the newest post w3, opens a
			// DetailPage whose labels show the post's text and its time.
			TestApp.Tap ((ListView)TestApp.All<WallView> (TestApp.Shown).Single ().Content, 0);
			var detail = Assert.IsType<DetailPage> (TestApp.Shown);
			Assert.Equal ("Lesson", detail.Title);
			Assert.Equal (new [] { "Crossfit: arriva il livello avanzato", "25/09/2025 17:30" }, TestApp.All<Label> (detail).Select (l => l.Text));
			await App.NavigationService.PopAsync ();
			Assert.IsType<MainNavigationPage> (TestApp.Shown);
			// Splitting on the loading message and skipping the first piece leaves one piece per
			// occurrence. The message therefore appeared exactly once across the tab, the detail
			// and the way back.
			Assert.Single (TestApp.Dialogs.Split ("Caricamento Dati").Skip (1));

			// Offline, the tab keeps the wall it had.
			await TestApp.StopServer ();
			TestApp.Click (Strings.icon_navigator_Wall);
			// A fixed delay is used rather than a wait, because the expected outcome is that
			// nothing changes: all five items remain.
			await Task.Delay (500);
			Assert.Equal (5, Navigation.WallModel.WallInformations.Count);
		}

		[Fact]
		public async Task NewsTab_MergesWhatsNewIntoTheCachedList_WithEachTypesIcon ()
		{
			await TestApp.LogIn ();
			// The tab runs once with the server and once without it. The order n1, n3, n2 must
			// hold both times, so the offline run shows the cached list.
			foreach (var stop in new [] { false, true }) {
				if (stop)
					await TestApp.StopServer ();
				TestApp.Click (Strings.icon_navigator_News);
				await Task.Delay (500);
				Assert.Equal (new [] { "n1", "n3", "n2" }, Navigation.NewsModel.NewsInformations.Select (n => n.Id));
			}
			Assert.Equal (new [] { Strings.icon_object_News_ExpiryDate, Strings.icon_object_News_SocialEvent, Strings.icon_object_News_Friends }, Navigation.NewsModel.NewsInformations.Select (n => n.Icon));
			// Row 1 is n3, whose detail page is titled "Aperitivo dei soci".
			TestApp.Tap ((ListView)TestApp.All<NewsView> (TestApp.Shown).Single ().Content, 1);
			Assert.Equal ("Aperitivo dei soci", Assert.IsType<DetailPage> (TestApp.Shown).Title);
		}

		[Fact]
		public async Task TabButtons_SwitchTheViews_ForAMemberAndForAGuest ()
		{
			await TestApp.LogIn ();
			var page = TestApp.Shown;
			var views = new View [] { TestApp.All<WallView> (page).Single (), TestApp.All<NewsView> (page).Single (), TestApp.All<MyCalView> (page).Single (), TestApp.All<MyFriendsPage> (page).Single () };
			var tabs = new [] { Strings.icon_navigator_Wall, Strings.icon_navigator_News, Strings.icon_navigator_MyCal, Strings.icon_navigator_My };
			var names = new [] { "Wall", "News", "MyCal", "Friends" };
			// The loop goes from the last tab to the first. Each click makes only the matching
			// view visible and sets the page's first label to that tab's name. For i = 2, the
			// MyCal click leaves visibility false, false, true, false.
			for (var i = 3; i >= 0; i--) {
				TestApp.Click (tabs [i]);
				Assert.Equal (names [i], TestApp.All<Label> (page).First ().Text);
				Assert.Equal (Enumerable.Range (0, 4).Select (v => v == i), views.Select (v => v.IsVisible));
			}
			// Waits for the friends list to load its two entries before the app is started again.
			await TestApp.Until (() => Navigation.FriendsModel.Friends?.Count == 2);

			await TestApp.Start ();
			TestApp.Click ("Entra come ospite");
			page = TestApp.Shown;
			TestApp.Click (tabs [2]);
			Assert.Equal ("MyCal", TestApp.All<Label> (page).First ().Text);
			// For a guest, MyCal shows the RestrictedView in place of MyCalView. The Wall tab
			// hides the RestrictedView again.
			Assert.True (TestApp.All<RestrictedView> (page).Single ().IsVisible && !TestApp.All<MyCalView> (page).Single ().IsVisible);
			TestApp.Click (tabs [0]);
			Assert.True (TestApp.All<WallView> (page).Single ().IsVisible && !TestApp.All<RestrictedView> (page).Single ().IsVisible);
			// A guest's wall holds only club-1's promos p2 and p1, without the posts w1 to w3.
			await TestApp.Until (() => Navigation.WallModel.WallInformations?.Select (w => w.Id).SequenceEqual (new [] { "p2", "p1" }) == true);
		}

		[Fact]
		public async Task MenuButton_TogglesThePanel_AndItsItemsRunTheirCommands_AfterAGuestLogsIn ()
		{
			await TestApp.Start ();
			TestApp.Click ("Entra come ospite");
			Navigation.NewsCommand.Execute (null);
			// Sign-in starts as a guest, from the restricted News view, and the member then logs
			// in there.
			TestApp.Click ("Accedi", TestApp.All<RestrictedView> (TestApp.Shown).Single ());
			await TestApp.Until (() => TestApp.Shown is LoginPage);
			TestApp.All<Entry> (TestApp.Shown).First ().Text = "mario.rossi";
			TestApp.All<Entry> (TestApp.Shown).Last ().Text = "mario123";
			TestApp.Click ("Accedi");
			await TestApp.Until (() => App.Initialized && TestApp.Shown is MainNavigationPage);
			var page = (ContentPage)TestApp.Shown;
			var menu = TestApp.All<CommonViews.LateralMenuView> (page).Single ();
			var shadow = TestApp.All<ShadowPanel> (page).Single ();

			// Each hamburger click toggles the panel. Open, the menu sits at the content width
			// minus its own width: with a content width of 400 and a menu width of 300, X is 100.
			// The shadow is then at 0 with opacity 0.8. Closed, both sit at the content width and
			// the shadow's opacity is 0.
			foreach (var open in new [] { true, false }) {
				TestApp.Click (Strings.icon_navigator_hamburger);
				Assert.Equal (open, Navigation.PanelShowing);
				Assert.Equal (page.Content.Width - (open ? menu.Width : 0), menu.X);
				Assert.Equal (open ? 0 : page.Content.Width, shadow.X);
				Assert.Equal (open ? 0.8 : 0, shadow.Opacity);
			}

			var items = (ListView)menu.Content;
			Assert.Equal (new [] { "Il mio profilo", "Il mio club", "Community" }, Navigation.SimpleMenu.Select (m => m.Text));
			// Item 2, Community, shows a dialog text made of a shop login address with the session
			// token appended.
			TestApp.Tap (items, 2);
			Assert.Contains ("https://shop.example/login-token?token=" + BeltabexService.Instance.AuthenticationToken, TestApp.Dialogs);
			// Item 1 opens MyClub. After popping back, item 0 opens MyProfilePage.
			TestApp.Tap (items, 1);
			Assert.IsType<MyClub> (TestApp.Shown);
			await App.NavigationService.PopAsync ();
			TestApp.Tap (items, 0);
			Assert.IsType<MyProfilePage> (TestApp.Shown);
		}
	}
}
