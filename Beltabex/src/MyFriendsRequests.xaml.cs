using System;
using Xamarin.Forms;

namespace Beltabex
{
    public partial class MyFriendsRequests : ContentPage
    {
        public MyFriendsRequests()
        {
            InitializeComponent();
            Title = Strings.page_MyFriends_title;
            // Binds to the shared FriendsModel, so status changes made below show here and
            // wherever else that model is used.
            this.BindingContext = ViewModelFactory.Instance.NavigationModel.FriendsModel;
        }

        private async void ItemTapped(object sender, EventArgs e)
        {
            // nasty hack to deselect a selected item in the list view
            ((ListView)sender).SelectedItem = null;
        }

        private async void OnAppearing(object sender, EventArgs e) {

        }

        private async void AcceptRequest(object sender, EventArgs e) {
            // Only works when wired to a ListView's ItemTapped event; any other sender or event
            // args throws InvalidCastException.
            Friendship f = (Friendship)((ItemTappedEventArgs)e).Item;
            // nasty hack to deselect a selected item in the list view
            ((ListView)sender).SelectedItem = null;
            // true accepts; RefuseRequest passes false.
            ViewModelFactory.Instance.NavigationModel.FriendsModel.setFriendshipStatus(true , f);
        }

        private async void RefuseRequest(object sender, EventArgs e) {
            Friendship f = (Friendship)((ItemTappedEventArgs)e).Item;
            // nasty hack to deselect a selected item in the list view
            ((ListView)sender).SelectedItem = null;
            ViewModelFactory.Instance.NavigationModel.FriendsModel.setFriendshipStatus(false, f);
        }
    }
}
