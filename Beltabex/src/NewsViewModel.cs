using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Beltabex
{
	public class NewsViewModel : BaseViewModel
	{
		List<WhatsNewResponse> _newsInformations;
		Command _updateNewInfosCommand;

		public List<WhatsNewResponse> NewsInformations
		{
			get { return _newsInformations; }
			set { SetProperty (ref _newsInformations, value, NewsInformationsPropertyName); }
		}

		/// <summary>
		/// Reads the news list again, after a download or a cache load changed it.
		/// </summary>
		public Command UpdateNewInfosCommand
		{
			get { return _updateNewInfosCommand ?? (_updateNewInfosCommand = new Command (() => NewsInformations = BeltabexService.Instance.NewsInformations)); }
		}

		public async Task update ()
		{
			await BeltabexService.Instance.NewsList.update ();
		}
	}
}
