/*
 * Shows the service's current customer's name and email, read once when the page is built; later
 * changes don't appear.
 */
using Xamarin.Forms;

namespace Beltabex
{
	public class MyAccountPage : ContentPage
	{
		public MyAccountPage ()
		{
			Title = Strings.page_Account_title;
			var customer = BeltabexService.Instance.Customer;
			Content = new StackLayout {
				Padding = 20,
				Children = {
					new Label { Text = AppResources.name + ": " + customer.FullName },
					new Label { Text = AppResources.email + ": " + customer.Email }
				}
			};
		}
	}
}
