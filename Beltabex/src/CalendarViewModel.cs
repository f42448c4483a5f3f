using System.Collections.Generic;
using System.Linq;

namespace Beltabex
{
	/// <summary>
	/// The bookable appointments that a search found, one row each.
	/// </summary>
	public class CalendarViewModel : BaseViewModel
	{
		public CalendarViewModel (List<SocialAppointment> classes)
		{
			Title = classes.Count > 0 ? classes [0].Appointment.Title : AppResources.book;
			Lessons = classes.ToViewModel ().ToList ();
		}

		public List<LessonViewModel> Lessons { get; private set; }
	}
}
