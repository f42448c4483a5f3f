/*
 * Shows a calendar page whose binding context is a CalendarViewModel built from the given
 * appointment list.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Beltabex
{
	public partial class CalendarPage : ContentPage
	{
		public CalendarPage (List<SocialAppointment> classes)
		{
			InitializeComponent ();
			BindingContext = new CalendarViewModel (classes);

		}



	}
}
