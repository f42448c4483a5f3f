/*
 * Presents one lesson slot to the UI and drives its booking. The reserved flag is first derived
 * from the service's saved lessons by start, end and title. After a booking it is derived again by
 * start, end and appointment id. Setting IsReserved to a different value does not store it.
 * Instead it queues a property-change notice and ChangeReservationState on the main thread. That
 * method checks availability, asks for confirmation, inserts the booking and reloads that day's
 * lessons. It then adds the booked one to the shared list, saves, and notifies bindings and
 * MessagingCenter subscribers.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace Beltabex
{
    public class LessonViewModel : BaseViewModel
    {
        SocialAppointment _lesson;
        bool _isReserved;
        public LessonViewModel(SocialAppointment lesson)
        {
            _lesson = lesson;
            // A lesson counts as reserved when any saved entry has the same start, end and title
            // as this appointment.
            _isReserved = BeltabexService.Instance.Lessons.Where((l) => l.Start == lesson.Appointment.Start && l.End == lesson.Appointment.End && l.Title == lesson.Appointment.Title).Count() != 0;
        }

        public string Skill { get { return _lesson.Appointment.Skill; } }
        /// <summary>
        /// Once reserved, the availability text is empty.
        /// </summary>
        public string Availability { get { return _isReserved ? "" : $@"Disp: {_lesson.Appointment.Availability}"; } }
        public string Orario
        {
            get { return _lesson.Appointment.Start.ToString("HH:mm") + "-" + _lesson.Appointment.End.ToString("HH:mm"); }
        }

        public bool IsReserved
        {
            get { return _isReserved; }
            set {
                // The setter never assigns value; _isReserved changes only inside
                // ChangeReservationState after a successful booking.
                if (_isReserved != value)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged(nameof(IsReserved));
                        ChangeReservationState();
                    });
                }
            }
        }


        public async void ChangeReservationState()
		{
            // When already reserved, the method does nothing.
            if (!_isReserved)
            {
                // Zero availability stops here with an alert, before any confirmation is asked.
                if (_lesson.Appointment.Availability == 0)
                {
                    UserDialogs.Instance.AlertAsync(Strings.NoAvailability);
                    return;
                }
                var answer = await UserDialogs.Instance.ConfirmAsync(string.Format(Strings.ConfirmReservation, _lesson.Appointment.Date.ToString("dddd", App.ItCulture), _lesson.Appointment.Date.Day, _lesson.Appointment.Date.ToString("MMMM", App.ItCulture), Orario), _lesson.Appointment.Title);
                if (answer)
                {
                    DialogService.ShowLoading();

                    string message = await BeltabexService.Instance.InsertBooking(_lesson.Appointment.Id);
                    // A null message means the booking was inserted.
                    if (message == null)
                    {
                        // Reloads the whole calendar day, from 00:00:00 on the start date to
                        // 23:59:59 on the end date, so the new booking can be found.
                        await BeltabexService.Instance.LessonsList.update(new DateTime(_lesson.Appointment.Start.Year, _lesson.Appointment.Start.Month, _lesson.Appointment.Start.Day, 0, 0, 0), new DateTime(_lesson.Appointment.End.Year, _lesson.Appointment.End.Month, _lesson.Appointment.End.Day, 23, 59, 59));
                        Lesson lesson = BeltabexService.Instance.LessonsList.getList().Where((l)=>IsBookedLesson(l)).FirstOrDefault();
                        if (lesson!=null)
						{
							BeltabexService.Instance.Lessons.Add(lesson);
							ViewModelFactory.Instance.NavigationModel.MyCalModel.Lessons = BeltabexService.Instance.Lessons;
							BeltabexService.Instance.SaveData();
							// The lesson just added passes this same id, start and end test, so
							// _isReserved becomes true.
							_isReserved = BeltabexService.Instance.Lessons.Where((l) => IsReservedLesson(l)).Count() != 0;
							OnPropertyChanged(nameof(IsReserved));
							OnPropertyChanged(nameof(Availability));
							MessagingCenter.Send(this, "nuovaprenotazione", lesson);
						}
                    }
                    // Loading is hidden on both the success and the error path, before the result
                    // dialog is shown.
                    DialogService.HideLoading();
                    if (message == null)
					{
						// The first button pops to the root page; the other leaves the current
						// page open for more bookings.
						answer = await UserDialogs.Instance.ConfirmAsync(Strings.BookingOk, "", "Fine", "Continua con le prenotazioni");
						if (answer)
						{
							await App.NavigationService.PopToRootAsync();
						}
					}
					else
                        UserDialogs.Instance.AlertAsync(message, Strings.Error);
                }
            }
		}
        bool IsBookedLesson(Lesson l) { return l.AppointmentId == _lesson.Appointment.Id && l.Start == _lesson.Appointment.Start && l.End == _lesson.Appointment.End; }
        /// <summary>
        /// Applies the same test as IsBookedLesson, with the conditions in a different order.
        /// </summary>
        bool IsReservedLesson(Lesson l) { return l.Start == _lesson.Appointment.Start  && l.End == _lesson.Appointment.End && l.AppointmentId == _lesson.Appointment.Id; }
    }
}
