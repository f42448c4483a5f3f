using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Beltabex
{
	public class WallViewModel : BaseViewModel
	{
		List<WallResponseObject> _wallInformations;
		Command _updateNewInfosCommand;

		public List<WallResponseObject> WallInformations
		{
			get { return _wallInformations; }
			set { SetProperty (ref _wallInformations, value, WallInformationsPropertyName); }
		}

		/// <summary>
		/// Reads the wall list again, after a download or a cache load changed it.
		/// </summary>
		public Command UpdateNewInfosCommand
		{
			get { return _updateNewInfosCommand ?? (_updateNewInfosCommand = new Command (() => WallInformations = BeltabexService.Instance.WallInformations)); }
		}

		public async Task update ()
		{
			await BeltabexService.Instance.WallList.update ();
		}
	}
}
