using System.Collections.Generic;

namespace Beltabex
{
	public class MyClubViewModel : BaseViewModel
	{
		List<Club> _clubs;
		Club _selectedClub;

		public List<Club> Clubs
		{
			get { return _clubs; }
			set {
				_clubs = value;
				OnPropertyChanged ("Clubs");
			}
		}

		/// <summary>
		/// The club chosen here becomes the current club of the app.
		/// </summary>
		public Club SelectedClub
		{
			get { return _selectedClub; }
			set { SetProperty (ref _selectedClub, value, SelectedClubPropertyName, () => BeltabexService.Instance.CurrentClub = value); }
		}
	}
}
