using System;
using System.Collections.Generic;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;

namespace Beltabex
{
	public partial class PrenotaPage : ContentPage
	{
		public PrenotaPage ()
		{
			InitializeComponent ();
			BindingContext = new PrenotaViewModel ();


			// Each "prenota" message from this page's PrenotaViewModel pushes a new CalendarPage
			// showing the received classes.
			MessagingCenter.Subscribe<PrenotaViewModel,List<SocialAppointment>> (this, "prenota", (s,a) => {

				App.NavigationService.PushAsync(new CalendarPage(a));

			}, (PrenotaViewModel)BindingContext);


		}
	}
}
