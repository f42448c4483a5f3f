/*
 * Lists the navigation model's SimpleMenu items as rows of icon and text; a tap clears the
 * selection and runs the tapped item's command with no parameter.
 */
using Xamarin.Forms;

namespace Beltabex.CommonViews
{
	/// <summary>
	/// The side menu: each item runs its own command.
	/// </summary>
	public class LateralMenuView : ContentView
	{
		public LateralMenuView ()
		{
			BackgroundColor = Color.White;
			BindingContext = ViewModelFactory.Instance.NavigationModel;
			var list = new ListView {
				ItemTemplate = new DataTemplate (() => new ViewCell {
					View = new StackLayout {
						Orientation = StackOrientation.Horizontal,
						Padding = new Thickness (15, 0),
						Children = { Bound.Icon ("Icon"), Bound.Label ("Text") }
					}
				})
			};
			list.SetBinding (ListView.ItemsSourceProperty, "SimpleMenu");
			list.ItemTapped += (s, e) => {
				// Clearing the selection keeps the row from staying highlighted, so the same item
				// can be tapped again.
				list.SelectedItem = null;
				((ItemMenu)e.Item).Command.Execute (null);
			};
			Content = list;
		}
	}
}
