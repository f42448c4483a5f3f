/*
 * Profile page that binds to the profile view model shared through ViewModelFactory and hands that
 * model the page and its layout. In code it adds a tappable profile image and an edit icon
 * overlaid on the image. The image's source and tap command come from the model's "Image" and
 * "SelectPhotoCommand" bindings. Logging out runs the app-wide sign-out command and then returns
 * to the root page.
 */
using System;
using PCLStorage;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Beltabex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyProfilePage : ContentPage
	{
		public MyProfilePage()
		{
			InitializeComponent();
			this.Title = Strings.page_MyProfile_title;
			BindingContext = ViewModelFactory.Instance.MyProfileModel;
			// The shared model gets this page and mainStack so it can work with them directly,
			// before init adds children to mainStack.
			ViewModelFactory.Instance.MyProfileModel.setPage (this, mainStack);
			init ();
		}

		async void Logout(Object sender, EventArgs e) 
		{
			App.LoginModel.SignOutUserCommand.Execute (sender);
			// Pops to the root right after the sign-out command is started, so the user leaves the
			// profile stack.
			Navigation.PopToRootAsync ();
		}

		/// <summary>
		/// Builds the image and icon in code because their positions depend on the image's measured
		/// size at runtime.
		/// </summary>
		void init() {
			Image personalImage = new Image() {
				Aspect = Aspect.AspectFit
			};
			personalImage.SetBinding (Image.SourceProperty, "Image");
			TapGestureRecognizer addPhotoGesture = new TapGestureRecognizer ();
			addPhotoGesture.SetBinding (TapGestureRecognizer.CommandProperty, "SelectPhotoCommand");
			personalImage.GestureRecognizers.Add (addPhotoGesture);

			Label imageIcon = new Label {
				FontSize = 20,
				Text = Strings.icon_modify,
				Style = (Style)App.Current.Resources ["FontIcon"],
				TextColor = Color.Silver,
				Opacity = 0.7,
				BackgroundColor = Color.Transparent,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};

			// Forces a new layout whenever the image resizes, so its centering constraint is
			// recomputed with the real width.
			personalImage.SizeChanged += (o2, e2) => mainStack.ForceLayout();
			mainStack.Children.Add (personalImage, Constraint.RelativeToParent ((parent) => {
				// Centers the image horizontally: with a parent 400 wide and an image 200 wide, X
				// is (400 - 200) / 2 = 100.
				return (parent.Width - personalImage.Width) / 2;
			}));

			// Keeps the edit icon 10 units right of and below the image's top-left corner, and
			// lets it take its natural size.
			mainStack.Children.Add (imageIcon, Constraint.RelativeToView (personalImage, (relativeLayout, view) => {
				return view.X + 10;
			}), Constraint.RelativeToView (personalImage, (relativeLayout, view) => {
				return view.Y + 10;
			}), null, null);
		}	
	}
}
