/*
 * Shows one list of customers from the shared friends model, read from the property path the
 * caller names, with each row showing the full name; a tap pushes that customer's profile page.
 * The two subclasses fix the title and path, and their could-know flag tells the profile page
 * which button to show.
 */
using Xamarin.Forms;

namespace Beltabex
{
	/// <summary>
	/// A full list of the friends model's customers; a tap opens the customer's profile.
	/// </summary>
	public class CustomerListPage : ContentPage
	{
		public CustomerListPage (string title, string itemsPath, bool couldKnow)
		{
			Title = title;
			BindingContext = ViewModelFactory.Instance.NavigationModel.FriendsModel;
			var list = new ListView { ItemTemplate = new DataTemplate (typeof (TextCell)) };
			list.ItemTemplate.SetBinding (TextCell.TextProperty, "FullName");
			list.SetBinding (ListView.ItemsSourceProperty, itemsPath);
			list.ItemTapped += (s, e) => {
				list.SelectedItem = null;
				App.NavigationService.PushAsync (new FriendProfilePage ((Customer)e.Item, couldKnow));
			};
			Content = list;
		}
	}

	public class FriendListPage : CustomerListPage
	{
		public FriendListPage () : base (Strings.page_MyFriends_title, "Friends", false) { }
	}

	public class CouldKnowsListPage : CustomerListPage
	{
		public CouldKnowsListPage () : base (AppResources.should_know_people, "Couldknows", true) { }
	}
}
