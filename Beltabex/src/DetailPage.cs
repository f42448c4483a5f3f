/*
 * Shows an actionable item in a scrolling column: its big image when it has a thumbnail, its
 * content or else its description, and its time, if set, as day/month/year hours:minutes.
 */
using Xamarin.Forms;

namespace Beltabex
{
	public class DetailPage : ContentPage
	{
		public DetailPage (Models.IActionableContent item)
		{
			Title = item.Title;
			var stack = new StackLayout { Padding = 20 };
			if (item.HasImage)
				stack.Children.Add (new Image { Source = item.ImageBig, Aspect = Aspect.AspectFit });
			stack.Children.Add (new Label { Text = item.Content ?? item.Description });
			if (item.Time.HasValue)
				stack.Children.Add (new Label { Text = item.Time.Value.ToString ("dd/MM/yyyy HH:mm", App.ItCulture) });
			Content = new ScrollView { Content = stack };
		}
	}
}
