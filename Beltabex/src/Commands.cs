/*
 * Exposes lazily created Xamarin.Forms Command objects that menu, tab and panel views bind to.
 * Each command hands off to a private handler. Some handlers push a page through
 * App.NavigationService. The tab handlers instead switch visibility flags on the shared navigation
 * model from ViewModelFactory.Instance. The four tab commands all go through ExecuteTabCommand,
 * which clears every view flag before setting one and then runs the panel command if the panel is
 * showing. The profile and club pages are cached in static fields and reused. PopAll needs
 * Navigation to be assigned first, then sends the user back to a new login page.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Beltabex
{
    public static class Commands
    {
        public static INavigation Navigation { get; set; }

        /// <summary>
        /// The getter creates the Command on first read and stores it in the backing field, so
        /// every later read and every binding gets the same instance. The same pattern is repeated
        /// by the command properties below.
        /// </summary>
        public static Command GroupsCommand
        {
            get { return _groupsCommand ?? (_groupsCommand = new Command(async () => await ExecuteGroupsCommand())); }
        }
        public static Command InvitesCommand
        {
            get { return _invitesCommand ?? (_invitesCommand = new Command(async () => await ExecuteInvitesCommand())); }
        }
        public static Command FriendsCommand
        {
            get { return null; }
        }
        public static Command EventsCommand
        {
            get { return _eventsCommand ?? (_eventsCommand = new Command(async () => await ExecuteEventsCommand())); }
        }
        public static Command MyClubCommand
        {
            get { return _myClubCommand ?? (_myClubCommand = new Command(async () => await ExecuteMyClubCommand())); }
        }
        public static Command AccountCommand
        {
            get { return _accountCommand ?? (_accountCommand = new Command(async () => await ExecuteMyAccountCommand())); }
        }
        public static Command PrivacyCommand
        {
            get { return _privacyCommand ?? (_privacyCommand = new Command(async () => await ExecutePrivacyCommand())); }
        }
        public static Command SwipeLeftCommand
        {
            get { return _swipeLeftCommand ?? (_swipeLeftCommand = new Command(async () => { })); }
        }
        public static Command SwipeRightCommand
        {
            get { return _swipeRightCommand ?? (_swipeRightCommand = new Command(async () => { })); }
        }
        public static Command WallCommand
        {
            get { return _wallCommand ?? (_wallCommand = new Command(async () => await ExecuteWallCommand())); }
        }
        public static Command NewsCommand
        {
            get { return _newsCommand ?? (_newsCommand = new Command(async () => await ExecuteNewsCommand())); }
        }
        public static Command MyCalCommand
        {
            get { return _myCalCommand ?? (_myCalCommand = new Command(async () => await ExecuteMyCalCommand())); }
        }
        public static Command MyCommand
        {
            get { return _myCommand ?? (_myCommand = new Command(async () => await ExecuteMyCommand())); }
        }
        /// <summary>
        /// The command parameter is passed straight to the handler, which treats it as the ListView
        /// whose row was chosen. The handler's task is started but not waited on, so Execute
        /// returns before the push finishes.
        /// </summary>
        public static Command ItemNavigateTo
        {
            get { return _item_navigateTo ?? (_item_navigateTo = new Command(async (o) => { ExecuteMenuNavigationCommand(o); })); }
        }
        /// <summary>
        /// The command parameter is ignored, because the profile page always comes from the shared
        /// model.
        /// </summary>
        public static Command OpenMyProfile
        {
            get { return _openMyProfile ?? (_openMyProfile = new Command(async (o) => { ExecuteOpenMyProfile(); })); }
        }
        public static Command Logout
        {
            get { return _item_logout ?? (_item_logout = new Command(async (o) => { ExecuteLogoutCommand(o); })); }
        }
        public static Command OpenEcommerce
        {
            get { return _item_openEcommerce ?? (_item_openEcommerce = new Command(async () => await ExecuteOpenEcommerceCommand())); }
        }
        static INavigation _navigation;
        /// <summary>
        /// Backing fields for the command properties. Each field stays null until its property is
        /// first read.
        /// </summary>
        static Command _wallCommand;
        static Command _newsCommand;
        static Command _myCalCommand;
        static Command _myCommand;
        static Command _item_navigateTo;
        static Command _item_logout;
        static Command _swipeLeftCommand;
        static Command _swipeRightCommand;
        static Command _myClubCommand;
        static Command _accountCommand;
        static Command _privacyCommand;
        static Command _groupsCommand;
        static Command _invitesCommand;
        static Command _friendsCommand;
        static Command _eventsCommand;
        static Command _item_openEcommerce;
        static Command _openMyProfile;

        static async Task ExecuteOpenMyProfile()
        {
            // The profile page is created once and reused, so its state persists between openings;
            // it is built again when sign-out has replaced the model it shows.
            if(profile == null || profile.BindingContext != ViewModelFactory.Instance.MyProfileModel)
            {
                profile = new MyProfilePage();
            }

            try
            {
                // The push is started and the side panel is removed right after, without waiting
                // for the push to complete. Any exception raised by either call ends the method
                // with no further effect.
                App.NavigationService.PushAsync(profile);
                ViewModelFactory.Instance.NavigationModel.RemovePanel();
            }
            catch (Exception)
            {
            }
        }

        static async Task ExecuteOpenEcommerceCommand()
        {
            // The current authentication token is URL-encoded before it goes into the query
            // string, so characters such as +, / or = keep their meaning. The system then opens
            // the resulting address outside the app.
            Device.OpenUri(new Uri(string.Format("https://shop.example/login-token?token={0}", WebUtility.UrlEncode(BeltabexService.Instance.AuthenticationToken))));
        }

        static async Task ExecuteLogoutCommand(object sender)
        {
        }

        /// <summary>
        /// Static page caches shared by ExecuteMyClubCommand and ExecuteOpenMyProfile. They live as
        /// long as the class does.
        /// </summary>
        static MyClub club;
        static MyProfilePage profile;

        static async Task ExecuteMenuNavigationCommand(object sender)
        {
            // The sender must be a ListView whose SelectedItem is an ItemMenu, or the casts throw.
            // Clearing the selection afterwards lets the same row be chosen again later.
            Page page = ((ItemMenu)((ListView)sender).SelectedItem).Page;
            ((ListView)sender).SelectedItem = null;
            // Menu items with no page are only deselected, and nothing is pushed.
            if(page != null)
            {
                await App.NavigationService.PushAsync(page);
            }
        }

        /// <summary>
        /// PopToRootAsync is not awaited, so MainPage is replaced with a new LoginPage while the
        /// pop may still be running.
        /// </summary>
        public static void PopAll()
        {
            Commands.Navigation.PopToRootAsync();
            Application.Current.MainPage = new LoginPage();
        }

        /// <summary>
        /// Wall, News, MyCal and My map to indexes 0, 1, 2 and 3 of ExecuteTabCommand.
        /// </summary>
        static async Task ExecuteWallCommand()
        {
            await ExecuteTabCommand(0);

        }

        static async Task ExecuteNewsCommand()
        {
            await ExecuteTabCommand(1);
        }

        static async Task ExecuteMyCalCommand()
        {
            await ExecuteTabCommand(2);
        }

        static async Task ExecuteMyCommand()
        {
            await ExecuteTabCommand(3);
        }

        static async Task ExecuteTabCommand(int index)
        {
            // One chained assignment sets all six flags to false. After the switch, at most one of
            // them is true again. For an index outside 0 to 3, every flag stays false and
            // CurrentView keeps its old value.
            ViewModelFactory.Instance.NavigationModel.IsMainViewVisible = ViewModelFactory.Instance.NavigationModel.IsWallVisible = ViewModelFactory.Instance.NavigationModel.IsNewsVisible = ViewModelFactory.Instance.NavigationModel.IsMyCalVisible = ViewModelFactory.Instance.NavigationModel.IsMyVisible = ViewModelFactory.Instance.NavigationModel.IsRestricted = false;
            switch(index)
            {
                // Wall is the only tab shown without sign-in, and its model is refreshed every
                // time it is selected.
                case 0:
                    ViewModelFactory.Instance.NavigationModel.IsWallVisible = true;
                    ViewModelFactory.Instance.NavigationModel.CurrentView = "Wall";
                    ViewModelFactory.Instance.NavigationModel.WallModel.update();
                    break;

                case 1:
                    // The News, MyCal and My tabs need a signed-in user, otherwise IsRestricted is
                    // shown in their place. CurrentView is set either way. For example, index 1
                    // while signed out ends with IsRestricted true and CurrentView "News", and
                    // NewsModel is not updated.
                    if (BeltabexService.Instance.IsLoggedIn)
                    {
                        ViewModelFactory.Instance.NavigationModel.IsNewsVisible = true;
                        ViewModelFactory.Instance.NavigationModel.NewsModel.update();
                    }
                    else
                    {
                        ViewModelFactory.Instance.NavigationModel.IsRestricted = true;
                    }
                    ViewModelFactory.Instance.NavigationModel.CurrentView = "News";
                    break;

                case 2:
                    if (BeltabexService.Instance.IsLoggedIn)
                    {
                        // Unlike the other tabs, MyCal refreshes no model when it is shown.
                        ViewModelFactory.Instance.NavigationModel.IsMyCalVisible = true;
                    }
                    else
                    {
                        ViewModelFactory.Instance.NavigationModel.IsRestricted = true;
                    }
                    ViewModelFactory.Instance.NavigationModel.CurrentView = "MyCal";
                    break;

                case 3:
                    if (BeltabexService.Instance.IsLoggedIn)
                    {
                        ViewModelFactory.Instance.NavigationModel.IsMyVisible = true;
                        ViewModelFactory.Instance.NavigationModel.FriendsModel.update();
                    }
                    else
                    {
                        ViewModelFactory.Instance.NavigationModel.IsRestricted = true;
                    }
                    // Index 3 records its view as "Friends" and refreshes FriendsModel, even
                    // though its visibility flag is IsMyVisible.
                    ViewModelFactory.Instance.NavigationModel.CurrentView = "Friends";
                    break;
            }
            // The check comes after the switch, so the panel command runs for every index,
            // including ones the switch leaves unhandled.
            if (ViewModelFactory.Instance.NavigationModel.PanelShowing)
            {
                ViewModelFactory.Instance.NavigationModel.ShowPanelCommand.Execute(null);
            }
        }

        static async Task ExecuteMyClubCommand()
        {
            // The club page is cached like the profile page and the same instance is pushed every
            // time, until sign-out replaces its model.
            if (club == null || club.BindingContext != ViewModelFactory.Instance.MyClubModel)
            {
                club = new MyClub();
            }

            // As with the profile page, the push is started without waiting, and the panel is
            // removed immediately afterwards.
            App.NavigationService.PushAsync(club);

            ViewModelFactory.Instance.NavigationModel.RemovePanel();
        }

        static async Task ExecuteMyAccountCommand()
        {
            // The account, privacy, groups, invites and events handlers build a fresh page on
            // every run. So unlike the club and profile pages, nothing from a previous visit
            // carries over.
            await App.NavigationService.PushAsync(new MyAccountPage());
        }

        static async Task ExecutePrivacyCommand()
        {
            await App.NavigationService.PushAsync(new MyPrivacyPage());
        }

        static async Task ExecuteGroupsCommand()
        {
            await App.NavigationService.PushAsync(new MyGroupsPage());
        }

        static async Task ExecuteInvitesCommand()
        {
            await App.NavigationService.PushAsync(new MyInvitesPage());
        }

        /// <summary>
        /// Awaiting the push means this handler's task completes only when the navigation service's
        /// push task completes.
        /// </summary>
        static async Task ExecuteEventsCommand()
        {
            await App.NavigationService.PushAsync(new MyEventsPage());
        }

    }
}
