/*
 * Hosts the main screen. Five section views are stacked in the same area below the navBar, and
 * each shows only while its visibility property on the shared navigation model is true. The page
 * binds to that model, hides the navigation bar, passes the layout and bar to the model and gives
 * Commands this page's Navigation. On appearing, it runs the service initialization behind a
 * loading indicator while App.Initialized is false.
 */
using System;
using System.Runtime.CompilerServices;
using Beltabex.CommonViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Beltabex {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class MainNavigationPage : ContentPage {
		StackLayout _panel = new StackLayout ();
		public MainNavigationPage ()
		{
			InitializeComponent ();

			// This runs before BindingContext is set; the views' bindings resolve once the context
			// is assigned.
			SetUpMainLayout ();
	
			BindingContext = ViewModelFactory.Instance.NavigationModel;
			NavigationPage.SetHasNavigationBar (this, false);
			// Passes the filled layout and the navBar to the shared model only after the section
			// views have been added.
			ViewModelFactory.Instance.NavigationModel.setMainStack (mainStack, navBar);
			Commands.Navigation = this.Navigation;
	
		}

		void SetUpMainLayout () {
			var wallView = new WallView ();
			var newsView = new NewsView ();
			var myCalView = new MyCalView ();
			var myView = new MyFriendsPage ();
			var restrictedView = new RestrictedView();
			wallView.SetBinding (Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding ("IsWallVisible"));
			newsView.SetBinding (Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding ("IsNewsVisible"));
			myCalView.SetBinding (Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding ("IsMyCalVisible"));
			myView.SetBinding (Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding ("IsMyVisible"));
			restrictedView.SetBinding (Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("IsRestricted"));

			// Each view sits right under navBar and fills the rest: x = navBar.X, y =
			// navBar.Height, width = parent width, height = parent height minus bar height. For
			// example, a 700-high parent with a 60-high bar gives y 60 and height 640. All five
			// overlap, so the visibility bindings decide which one is seen.
			mainStack.Children.Add (wallView,xConstraint: Constraint.RelativeToView(navBar,(parent, sibling) => { return sibling.X; }),
				yConstraint: Constraint.RelativeToView(navBar,(parent, sibling) => { return sibling.Height;}),widthConstraint:Constraint.RelativeToParent((parent) => {return parent.Width;}),
				heightConstraint: Constraint.RelativeToView(navBar, (parent,sibling) => { return parent.Height - sibling.Height; }));
			mainStack.Children.Add (newsView,xConstraint: Constraint.RelativeToView(navBar,(parent, sibling) => { return sibling.X; }),
				yConstraint: Constraint.RelativeToView(navBar,(parent, sibling) => { return sibling.Height;}),widthConstraint:Constraint.RelativeToParent((parent) => {return parent.Width;}),
				heightConstraint: Constraint.RelativeToView(navBar, (parent,sibling) => { return parent.Height - sibling.Height; }));
			mainStack.Children.Add (myCalView,xConstraint: Constraint.RelativeToView(navBar,(parent, sibling) => { return sibling.X; }),
				yConstraint: Constraint.RelativeToView(navBar,(parent, sibling) => { return sibling.Height;}),widthConstraint:Constraint.RelativeToParent((parent) => {return parent.Width;}),
				heightConstraint: Constraint.RelativeToView(navBar, (parent,sibling) => { return parent.Height - sibling.Height; }));
			mainStack.Children.Add (myView,xConstraint: Constraint.RelativeToView(navBar,(parent, sibling) => { return sibling.X; }),
				yConstraint: Constraint.RelativeToView(navBar,(parent, sibling) => { return sibling.Height;}),widthConstraint:Constraint.RelativeToParent((parent) => {return parent.Width;}),
				heightConstraint: Constraint.RelativeToView(navBar, (parent,sibling) => { return parent.Height - sibling.Height; }));
			mainStack.Children.Add (restrictedView,xConstraint: Constraint.RelativeToView(navBar,(parent, sibling) => { return sibling.X; }),
				yConstraint: Constraint.RelativeToView(navBar,(parent, sibling) => { return sibling.Height;}),widthConstraint:Constraint.RelativeToParent((parent) => {return parent.Width;}),
				heightConstraint: Constraint.RelativeToView(navBar, (parent,sibling) => { return parent.Height - sibling.Height; }));
		}


		/// <summary>
		/// Awaits the service initialization; as an async void method it has no caller to receive
		/// exceptions, so they are handled here.
		/// </summary>
		async void OnAppearing (object sender, EventArgs e)
		{
			// If init throws, the loading indicator is hidden and an error shown; the next
			// appearance tries again.
			try {
				if (!App.Initialized) {
					DialogService.ShowLoading (AppResources.information_loading);
					await BeltabexService.Instance.init ();
					// The indicator is hidden only after init completes, so it covers the whole
					// await.
					DialogService.HideLoading ();
				}
			} catch (Exception) {
				DialogService.HideLoading ();
				DialogService.ShowError (Strings.CommunicationError);
			}
		}
	}
}
