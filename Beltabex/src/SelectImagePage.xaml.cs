/*
 * Page that binds its XAML to the profile view model taken from ViewModelFactory.Instance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Beltabex
{
	public partial class SelectImagePage : ContentPage
	{
		public SelectImagePage ()
		{
			InitializeComponent ();
			this.BindingContext = ViewModelFactory.Instance.MyProfileModel;
		}
	}
}
