// Stand-in for Telerik UI for Xamarin: IAppointment and RadCalendar (a Forms View with its date and appointments); the Android Init calls are no-ops, a renderer host has nothing to set up here
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
	public interface IAppointment
	{
		string Title { get; }
		DateTime StartDate { get; }
		DateTime EndDate { get; }
		Color Color { get; }
		bool IsAllDay { get; }
	}

	public class RadCalendar : View
	{
		public static readonly BindableProperty DisplayDateProperty =
			BindableProperty.Create(nameof(DisplayDate), typeof(DateTime), typeof(RadCalendar), defaultValueCreator: b => DateTime.Today);
		public static readonly BindableProperty AppointmentsSourceProperty =
			BindableProperty.Create(nameof(AppointmentsSource), typeof(IEnumerable<IAppointment>), typeof(RadCalendar));

		public DateTime DisplayDate
		{
			get => (DateTime)GetValue(DisplayDateProperty);
			set => SetValue(DisplayDateProperty, value);
		}

		public IEnumerable<IAppointment> AppointmentsSource
		{
			get => (IEnumerable<IAppointment>)GetValue(AppointmentsSourceProperty);
			set => SetValue(AppointmentsSourceProperty, value);
		}
	}
}

namespace Telerik.XamarinForms.Common.Android
{
	public static class TelerikForms
	{
		public static void Init() { }
	}

	public static class CalendarCustomResourcesAndroid
	{
		public static void Load() { }
	}
}
