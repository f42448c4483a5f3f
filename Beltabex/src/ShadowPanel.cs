using Xamarin.Forms;

namespace Beltabex
{
	/// <summary>
	/// The dimmed background behind the side menu; a tap closes the menu.
	/// </summary>
	public class ShadowPanel : BoxView
	{
		public ShadowPanel ()
		{
			Color = Color.Black;
			Opacity = 0;
			var tap = new TapGestureRecognizer ();
			tap.Tapped += (s, e) => ViewModelFactory.Instance.NavigationModel.RemovePanelCommand.Execute (null);
			GestureRecognizers.Add (tap);
		}
	}
}
