/*
 * Logs in, opens the friends view through the navigation model's command, then checks the groups,
 * invites and events sections in turn. For each section it clicks the section's button, waits for
 * that page's title, expects a list of two items with the given first title, taps row 0, and
 * checks the detail page's title and one of its labels. Two pops after each section bring the
 * friends view back on top before the next button is clicked.
 */
using System.Linq;
using System.Threading.Tasks;
using Beltabex.Models;
using Xamarin.Forms;
using Xunit;

namespace Beltabex.Tests
{
	public class SocialPagesTests
	{
		[Fact]
		public async Task GroupsInvitesAndEvents_FromTheFriendsView_ListTheShippedItems_AndATapOpensItsDetail ()
		{
			await TestApp.LogIn ();
			ViewModelFactory.Instance.NavigationModel.MyCommand.Execute (null);
			var friendsView = TestApp.All<MyFriendsPage> (TestApp.Shown).Single ();
			// Button is the text on the friends view; Title is the list page's expected title;
			// First and Content are the first item's title and a label text on its detail page.
			var pages = new (string Button, string Title, string First, string Content) [] {
				("Gruppi", Strings.page_MyGroups_title, "Runner del mattino", "Corsa di gruppo ogni martedì e giovedì alle 7:00."),
				("Inviti", Strings.page_MyInvites_title, "Torneo di padel", "Sei invitato al torneo di padel di sabato."),
				("Eventi", Strings.page_MyEvents_title, "Open day", "Porte aperte con lezioni di prova gratuite.") };
			foreach (var expected in pages) {
				TestApp.Click (expected.Button, friendsView);
				await TestApp.Until (() => TestApp.Shown.Title == expected.Title);
				var list = TestApp.All<ListView> (TestApp.Shown).Single ();
				var items = list.ItemsSource.Cast<IActionableContent> ().ToList ();
				Assert.Equal (2, items.Count);
				Assert.Equal (expected.First, items [0].Title);

				// Tapping row 0 must open the detail for the item checked just above.
				TestApp.Tap (list, 0);
				await TestApp.Until (() => TestApp.Shown is DetailPage);
				Assert.Equal (expected.First, TestApp.Shown.Title);
				Assert.Contains (TestApp.All<Label> (TestApp.Shown), l => l.Text == expected.Content);
				// The first pop removes the detail page and the second removes the list page, so
				// the next section's title check runs against a freshly pushed page.
				await App.NavigationService.PopAsync ();
				await App.NavigationService.PopAsync ();
			}
		}
	}
}
