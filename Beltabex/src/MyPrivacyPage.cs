/*
 * Edits the privacy settings held by the profile model's privacy model: two switches, two pickers
 * sharing one option list, an about-me editor and a save button, each control under a label whose
 * text comes from the model.
 */
using Xamarin.Forms;

namespace Beltabex
{
	public class MyPrivacyPage : ContentPage
	{
		PrivacyViewModel Model { get { return ViewModelFactory.Instance.MyProfileModel.PrivacyModel; } }

		public MyPrivacyPage ()
		{
			Title = Strings.page_Privacy_title;
			BindingContext = Model;
			var searches = new Switch ();
			searches.SetBinding (Switch.IsToggledProperty, "SocialsearchesVisibility");
			var notifications = new Switch ();
			notifications.SetBinding (Switch.IsToggledProperty, "NotificationApproval");
			var about = new Editor { Placeholder = "Su di me", HeightRequest = 100 };
			about.SetBinding (Editor.TextProperty, "About");
			Content = new ScrollView {
				Content = new StackLayout {
					Padding = 20,
					Children = {
						Bound.Label ("SocialVisibilityLabel"), searches,
						Bound.Label ("CenterNotifiesLabel"), notifications,
						Bound.Label ("CalendarVisibilityLabel"), Bound.Picker ("AccessOptionList", "CalendarVisibility"),
						Bound.Label ("AccessesVisibilityLabel"), Bound.Picker ("AccessOptionList", "EntriesVisibility"),
						about,
						Bound.Button ("Salva", "SavePrivacy")
					}
				}
			};
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			// The settings are reloaded through LoadPrivacy each time the page appears, not only
			// when it is first built.
			Model.LoadPrivacy.Execute (null);
		}
	}
}
