/*
 * Wraps a Xamarin.Forms INavigation so pages can push and pop through one shared object;
 * Navigation must be assigned before any call. Plain push and pop run without animation, while
 * modal calls use the default animation unless a flag is passed.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Beltabex
{
	public class NavigationService
	{
		public INavigation Navigation { get; set; }

		public Task<Page> PopAsync()
		{
			return Navigation.PopAsync(false);
		}

		public Task<Page> PopModalAsync()
		{
			return Navigation.PopModalAsync ();
		}

		public Task<Page> PopModalAsync(bool animated)
		{
			return Navigation.PopModalAsync (animated);
		}

		public Task PopToRootAsync()
		{
			return Navigation.PopToRootAsync();
		}

		public Task PushAsync(Page page)
		{
			return Navigation.PushAsync (page, false);
		}

		public Task PushModalAsync(Page page)
		{
			if (ViewModelFactory.Instance.NavigationModel.PanelShowing){
				ViewModelFactory.Instance.NavigationModel.ShowPanelCommand.Execute (this);
			}
			return Navigation.PushModalAsync (page);
		}

		public void ListItemClick (object sender, System.EventArgs e)
		{
			// Expects ItemTapped arguments whose item implements IActionableContent, or the cast
			// throws. The detail page is pushed through App.NavigationService rather than this
			// instance.
			var selected = (Models.IActionableContent)((ItemTappedEventArgs)e).Item;
			((ListView)sender).SelectedItem = null;
			App.NavigationService.PushAsync(new DetailPage (selected));
		}

    }
}
