/*
 * Backs the booking search screen, where the user picks a club and one of its activities and
 * SearchCommand fetches bookable slots for them. The search checks connectivity and asks
 * BeltabexService to refresh its bookable list for the next 31 days. It then either alerts that
 * nothing was found or sends the list through MessagingCenter under prenota to whichever page
 * subscribes. Changing the club replaces the activity list and resets the activity, which the
 * getter then defaults to the first entry.
 */
using System;
using Xamarin.Forms;
using System.Windows.Input;
using System.Diagnostics.Contracts;
using System.Collections.Generic;
using Acr.UserDialogs;

namespace Beltabex
{
	public class PrenotaViewModel : BaseViewModel
	{
		public ICommand SearchCommand { get; private set; }

		List<Class> _classes;
		Club _selectedClub;
		Class _selectedClass;

		public PrenotaViewModel()
		{
			Title = "Prenotazione";
			SearchCommand = new Command<string>(async (key) =>
			{
				if (SelectedClub != null && SelectedClass != null)
				{
					if (await ConnectivityService.IsConnected())
					{
						IsBusy = true;
						DialogService.ShowLoading(Strings.Searching);
						DateTime dataFine = DateTime.Now.AddDays(31);
						// Ends on the last second of the day 31 days ahead, so a search started at
						// 14:00 runs through 23:59:59 of that later day.
						dataFine = new DateTime(dataFine.Year, dataFine.Month, dataFine.Day, 23, 59, 59);
						try
						{
							await BeltabexService.Instance.BookableList.update(DateTime.Now, dataFine, SelectedClub.Id, SelectedClass.Id);
						}
						catch (Exception)
						{
							DialogService.HideLoading();
							IsBusy = false;
							DialogService.ShowError(Strings.CommunicationError);
							return;
						}
						List<SocialAppointment> appos = BeltabexService.Instance.BookableList.getList();
						DialogService.HideLoading();
						IsBusy = false;
						if (appos.Count == 0)
						{
							UserDialogs.Instance.AlertAsync(string.Format(Strings.NoClasses, SelectedClass.Name, SelectedClub.Name));
						}
						else
						{
							MessagingCenter.Send(this, "prenota", appos);
						}
					}
					else
					{
						DialogService.ShowError(Strings.NoInternetConnection);
					}
				}
			});
			// CurrentClub must be set, since the SelectedClub setter reads its Classes. The first
			// activity is then stored directly in the field, without notification, because the
			// setter has just cleared it.
			SelectedClub = BeltabexService.Instance.CurrentClub;
			Classes = SelectedClub.Classes;
			if (Classes != null && Classes.Count > 0) { _selectedClass = Classes[0]; }
		}

		public List<Club> Clubs { get { return BeltabexService.Instance.Clubs; } }
		public List<Class> Classes
		{
			get { return _classes; }
			set
			{
				_classes = value;
				OnPropertyChanged(ClassesPropertyName);
			}
		}


		public Club SelectedClub { get { return _selectedClub; } set { SetProperty(ref _selectedClub, value, SelectedClubPropertyName); Classes = _selectedClub.Classes; SelectedClass = null; } }
		public Class SelectedClass
		{
			get
			{
				// When nothing is selected, reading the property picks the first activity through
				// the setter, so a get can raise PropertyChanged.
				if (_selectedClass == null && Classes != null && Classes.Count > 0)
				{
					SelectedClass = Classes[0];
				}
				return _selectedClass;
			}
			set
			{
				if (_selectedClass != value)
				{
					SetProperty(ref _selectedClass, value, "SelectedClass"); 
				}
			}
		}


		Class _selectedListViewClass;
		public Class SelectedListViewClass
		{
			get
			{
				return _selectedListViewClass;
			}
			set
			{
				if (value != null)
				{
					// A tap in the list sets the searched activity and starts the search at once.
					// This property's own field stays null, so the notification raised later on
					// the main thread makes a bound list read back null.
					SetProperty(ref _selectedClass, value, "SelectedClass");
					SearchCommand.Execute(null);
				}
				Device.BeginInvokeOnMainThread(() =>
                {
					OnPropertyChanged("SelectedListViewClass");
				});
			}

		}
	}
}
