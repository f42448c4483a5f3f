/*
 * Lets the user pick a club and shows the selected club's image and details, all bound through
 * SelectedClub on the shared club model.
 */
using Xamarin.Forms;

namespace Beltabex
{
	public class MyClub : ContentPage
	{
		public MyClub ()
		{
			Title = Strings.page_MyClub_title;
			BindingContext = ViewModelFactory.Instance.MyClubModel;
			var image = new Image { HeightRequest = 200, Aspect = Aspect.AspectFill };
			image.SetBinding (Image.SourceProperty, "SelectedClub.AdditionalInfo.Image");
			var stack = new StackLayout { Padding = 20, Children = { Bound.Picker ("Clubs", "SelectedClub"), image } };
			// Pairs of property name and caption: "Phone" gives a label formatted as caption,
			// colon, value, while Note has no caption and shows bare text.
			var fields = new [] {
				"Address", AppResources.address, "Times", AppResources.times, "Phone", AppResources.phone, "Web", AppResources.site,
				"FacebookPage", AppResources.facebook_page, "InstagramPage", AppResources.instagram_page, "Note", null
			};
			for (int i = 0; i < fields.Length; i += 2)
				stack.Children.Add (Bound.Label ("SelectedClub.AdditionalInfo." + fields [i], fields [i + 1] == null ? null : fields [i + 1] + ": {0}"));
			Content = new ScrollView { Content = stack };
		}
	}
}
