/*
 * Code-behind for a view whose content is defined entirely in XAML.
 */
using Xamarin.Forms;

namespace Beltabex
{
	public partial class MyView : ContentView
	{
		public MyView ()
		{
			InitializeComponent ();
		}
	}
}
