/*
 * The groups and invites pages work like the events page: each binds to its own model on the
 * shared navigation model and forwards taps to ListItemClick. The friends view handles taps
 * itself. It reads the tapped Customer, clears the selection and pushes a page chosen by that
 * customer's FirstName.
 */
using System;
using Xamarin.Forms;

namespace Beltabex
{
	public partial class MyGroupsPage : ContentPage
	{
		public MyGroupsPage ()
		{
			InitializeComponent ();
			Title = Strings.page_MyGroups_title;
			BindingContext = ViewModelFactory.Instance.NavigationModel.GroupsModel;
		}
		public void itemClick (object sender, EventArgs e) {
			App.NavigationService.ListItemClick (sender, e);
		}
	}

  public partial class MyInvitesPage : ContentPage
	{
		public MyInvitesPage ()
		{
			InitializeComponent ();
			Title = Strings.page_MyInvites_title;
			BindingContext = ViewModelFactory.Instance.NavigationModel.InvitationsModel;
		}
		public void itemClick (object sender, EventArgs e) {
			App.NavigationService.ListItemClick (sender, e);
		}
	}

	public partial class MyFriendsPage : ContentView
	{
		public MyFriendsPage ()
		{
			InitializeComponent ();
		}

		public void FriendsClick (object sender, EventArgs e) {
			// Requires wiring to a ListView's ItemTapped event; any other sender or event args
			// type throws InvalidCastException.
			var customer = (Customer)((Xamarin.Forms.ItemTappedEventArgs)e).Item;
			((ListView)sender).SelectedItem = null;

			// A FirstName of exactly four dots opens the full friend list; anyone else opens their
			// profile with false.
			if (customer.FirstName.Equals("....")) {
				App.NavigationService.PushAsync(new FriendListPage());
			} else {
				App.NavigationService.PushAsync(new FriendProfilePage(customer, false));
			}

		}

		public void CouldKnowsClick (object sender, EventArgs e) {

			var customer = (Customer)((Xamarin.Forms.ItemTappedEventArgs)e).Item;
			((ListView)sender).SelectedItem = null;

			// Same four-dot check, but the profile gets true here.
			if (customer.FirstName.Equals("....")) {
				App.NavigationService.PushAsync(new CouldKnowsListPage());
			} else {
				App.NavigationService.PushAsync(new FriendProfilePage(customer, true));
			}
		}

		public void OpenRequests (object sender, EventArgs e) {
			App.NavigationService.PushAsync(new MyFriendsRequests ());
		}
	}
}
