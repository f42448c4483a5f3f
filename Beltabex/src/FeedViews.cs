/*
 * Shows a list of actionable items whose source is a binding path on the inherited context, each
 * row an icon beside title, description and time; WallView and NewsView point it at the wall and
 * news models' lists.
 */
using Xamarin.Forms;

namespace Beltabex
{
	/// <summary>
	/// A list of actionable items (icon, title, description, time); a tap opens the item's detail page.
	/// </summary>
	public class FeedView : ContentView
	{
		public FeedView (string itemsPath)
		{
			var list = new ListView {
				HasUnevenRows = true,
				ItemTemplate = new DataTemplate (() => new ViewCell {
					View = new StackLayout {
						Orientation = StackOrientation.Horizontal,
						Padding = 10,
						Children = {
							Bound.Icon ("Icon"),
							new StackLayout { Spacing = 2, Children = { Bound.Label ("Title"), Bound.Label ("Description"), Bound.Label ("Time", "{0:dd/MM/yyyy HH:mm}") } }
						}
					}
				})
			};
			list.SetBinding (ListView.ItemsSourceProperty, itemsPath);
			list.ItemTapped += (s, e) => App.NavigationService.ListItemClick (s, e);
			Content = list;
		}
	}

	public class WallView : FeedView
	{
		public WallView () : base ("WallModel.WallInformations") { }
	}

	public class NewsView : FeedView
	{
		public NewsView () : base ("NewsModel.NewsInformations") { }
	}
}
