/*
 * Calendar view of the user's booked lessons, with a button that opens the booking page once clubs
 * are available.
 */
using System;

using Xamarin.Forms;
using Telerik.XamarinForms.Input;
using Acr.UserDialogs;

namespace Beltabex
{
    public partial class MyCalView : ContentView
    {
        public MyCalView()
        {
            InitializeComponent();
            // Booked lessons are reloaded after each booking and whenever the calendar tab is shown.
            MessagingCenter.Subscribe<LessonViewModel, Lesson>(this, "nuovaprenotazione", (s, l) => LoadLessons());
            PropertyChanged += (s, e) => { if (e.PropertyName == "IsVisible" && IsVisible) LoadLessons(); };
        }

        /// <summary>
        /// Refreshes the shared lesson list over a window from 30 days before to 30 days after the
        /// calendar's displayed date, then hands that list to the calendar as its appointments.
        /// </summary>
        public async void LoadLessons() {
            await BeltabexService.Instance.LessonsList.update(cal.DisplayDate.AddDays(-30), cal.DisplayDate.AddDays(30));
            cal.AppointmentsSource = BeltabexService.Instance.LessonsList.getList();
        }
        async void Prenota_Clicked(object sender, EventArgs e)
        {
          // Booking needs at least one club. When none are loaded the user may reload them, but no
          // navigation follows the reload, so they must tap again.
          if (BeltabexService.Instance.Clubs == null || BeltabexService.Instance.Clubs.Count == 0)
          {
            Boolean response = await UserDialogs.Instance.ConfirmAsync(Strings.NoClub, "", Strings.ReloadClub, Strings.NoReloadClub);
            if (response)
            {
              DialogService.ShowLoading("Caricamento club");
              await BeltabexService.Instance.reloadClubs();
              DialogService.HideLoading();
            }
          }
          else
          {
            App.NavigationService.PushAsync(new PrenotaPage());
          }
        }
    }

}
