/*
 * Drives the booking flow end to end, through the running app and the local server. Each test logs
 * in, opens the "Prenota" page from the calendar tab, sets the club and class pickers and
 * searches. It then books a lesson by setting a result row's IsReserved. Results are checked in
 * four places: the dialogs the app shows, the service's Lessons, the calendar's appointments, and
 * the server's classes API queried directly. OpenPrenota has to run first, because it leaves the
 * "Cerca" button on screen for Search and a session token for Api.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xunit;

namespace Beltabex.Tests
{
	public class BookingTests
	{
		// Logs in, opens the calendar tab and its "Prenota" page; the pickers are the club's and the class's.
		static async Task<(RadCalendar cal, BindablePicker club, BindablePicker cls)> OpenPrenota ()
		{
			await TestApp.LogIn ();
			var main = TestApp.Shown;
			// The "Prenota" button is looked up inside main, the page shown right after log-in.
			// The RadCalendar is taken from main as well, because Shown changes once PrenotaPage
			// opens.
			ViewModelFactory.Instance.NavigationModel.MyCalCommand.Execute (null);
			TestApp.Click ("Prenota", main);
			await TestApp.Until (() => TestApp.Shown is PrenotaPage);
			// These are read only after the wait, from the new page, so the list holds that page's
			// pickers and not the main page's.
			var pickers = TestApp.All<BindablePicker> (TestApp.Shown).ToList ();
			return (TestApp.All<RadCalendar> (main).Single (), pickers [0], pickers [1]);
		}

		/// <summary>
		/// Clicks "Cerca" on the page now shown and waits for the results page. It returns that
		/// page's view model, whose Lessons are the rows found. The cast fails if the page binds
		/// another model.
		/// </summary>
		static async Task<CalendarViewModel> Search ()
		{
			TestApp.Click ("Cerca");
			await TestApp.Until (() => TestApp.Shown is CalendarPage);
			return (CalendarViewModel)TestApp.Shown.BindingContext;
		}

		/// <summary>
		/// The route must already carry its own query string, because the token is appended with
		/// "&amp;". For example, Api("ecomm_insert_booking?appointmentid=a1", true) posts an empty
		/// body to that route plus "&amp;token=…" and returns the reply text. Without post, it
		/// sends a GET.
		/// </summary>
		static async Task<string> Api (string route, bool post = false)
		{
			var url = "http://localhost/api/classes/" + route + "&token=" + BeltabexService.Instance.AuthenticationToken;
			using var http = new HttpClient ();
			return post ? await (await http.PostAsync (url, null)).Content.ReadAsStringAsync () : await http.GetStringAsync (url);
		}

		[Fact]
		public async Task Booking_ReservesTheLesson_LowersTheServersAvailability_AndShowsItInTheCalendar ()
		{
			var (cal, _, cls) = await OpenPrenota ();
			// Waits for the calendar's first load of the member's two appointments before anything
			// is booked. This way the later a4 check sees an added appointment, not the first
			// load.
			await TestApp.Until (() => cal.AppointmentsSource?.Count () == 2);
			// Class index 1, while the club picker stays at its first entry.
			cls.SelectedIndex = 1;
			var row = (await Search ()).Lessons.First ();
			// Before booking, the first row is the 19:00-19:50 class with one free place, and it
			// is not reserved.
			Assert.Equal (("19:00-19:50", "Intermedio", "Disp: 1", false), (row.Orario, row.Skill, row.Availability, row.IsReserved));

			// Setting IsReserved on the row is what starts the booking. Its outcome is seen only
			// through the dialogs.
			row.IsReserved = true;
			await TestApp.Until (() => TestApp.Dialogs.Contains (Strings.BookingOk));
			// The booked lesson falls two days from today. The confirmation text is built from
			// that day's weekday, day number and month, written in App.ItCulture, plus the time
			// slot.
			var day = DateTime.Today.AddDays (2);
			Assert.Contains (string.Format (Strings.ConfirmReservation, day.ToString ("dddd", App.ItCulture), day.Day, day.ToString ("MMMM", App.ItCulture), "19:00-19:50"), TestApp.Dialogs);
			Assert.True (row.IsReserved);
			// Once the row is reserved, its availability text is empty.
			Assert.Equal ("", row.Availability);
			Assert.Contains (BeltabexService.Instance.Lessons, l => l.AppointmentId == "a4");
			await TestApp.Until (() => cal.AppointmentsSource.OfType<Lesson> ().Any (l => l.AppointmentId == "a4"));
			Assert.IsType<MainNavigationPage> (TestApp.Shown);
			// The query window runs from today's midnight to the last second of the lesson's day.
			// The first appointment it returns for club-1's activity 102 must now have 0 places,
			// down from the 1 shown before booking.
			var span = $"&startdate={DateTime.Today:yyyy-MM-dd}T00:00:00&enddate={day:yyyy-MM-dd}T23:59:59";
			Assert.Equal (0, JArray.Parse (await Api ("ecomm_available_appointments?branchid=club-1&activityid=102" + span)) [0] ["appointment"] ["availability"].Value<int> ());
		}

		[Fact]
		public async Task Reserving_AFullClassOrOneTheServerRefuses_ShowsWhy_AndBooksNothing ()
		{
			await OpenPrenota ();
			// With the default club and class, only the third of the three rows is already
			// reserved.
			var rows = (await Search ()).Lessons;
			Assert.Equal (new [] { false, false, true }, rows.Select (r => r.IsReserved));

			// Row 1 has no free place. The app shows NoAvailability and never reaches the
			// confirmation step, which is what the "[confirm]" check covers.
			rows [1].IsReserved = true;
			await TestApp.Until (() => TestApp.Dialogs.Contains (Strings.NoAvailability));
			Assert.DoesNotContain ("[confirm]", TestApp.Dialogs);

			// The member booked the first lesson meanwhile from elsewhere: the server refuses it again.
			await Api ("ecomm_insert_booking?appointmentid=a1", true);
			rows [0].IsReserved = true;
			// The server's own refusal text is what the member sees.
			await TestApp.Until (() => TestApp.Dialogs.Contains ("Hai già prenotato questa lezione"));
			Assert.DoesNotContain (Strings.BookingOk, TestApp.Dialogs);
			// Both refused rows fall back to not reserved, and neither appointment reaches the
			// service's lessons.
			Assert.False (rows [0].IsReserved || rows [1].IsReserved);
			Assert.DoesNotContain (BeltabexService.Instance.Lessons, l => l.AppointmentId == "a1" || l.AppointmentId == "a2");

			// Offline nothing is booked, and the member is told so.
			await TestApp.StopServer ();
			// The same row is tried again with the server stopped, and the app reports there is no
			// connection.
			rows [0].IsReserved = true;
			await TestApp.Until (() => TestApp.Dialogs.Contains (Strings.NoInternetConnection));
			Assert.DoesNotContain (Strings.BookingOk, TestApp.Dialogs);
		}

		[Fact]
		public async Task ASecondBookingPage_ItsSearchOpensOneResultsPage_WithItsOwnLessons ()
		{
			var (_, club, cls) = await OpenPrenota ();
			var first = TestApp.Shown;
			// The first page searches with club 1 and class 2. Popping to root then takes it off
			// the navigation stack, but the test still holds it in first.
			club.SelectedIndex = 1;
			cls.SelectedIndex = 2;
			await Search ();
			await App.NavigationService.PopToRootAsync ();

			TestApp.Click ("Prenota", TestApp.Shown);
			// The wait needs a PrenotaPage that is not the first one, so the new page is a fresh
			// instance.
			await TestApp.Until (() => TestApp.Shown is PrenotaPage && TestApp.Shown != first);
			var lessons = (await Search ()).Lessons;
			// Exactly one results page is on the stack. So the second search, with the first page
			// still alive, opened only its own.
			Assert.Single (App.NavigationService.Navigation.NavigationStack.OfType<CalendarPage> ());
			// These are the slots of the default club and class, not the club 1 and class 2
			// searched on the first page.
			Assert.Equal (new [] { "18:00-19:00", "18:00-19:00", "09:00-10:00" }, lessons.Select (l => l.Orario));
			await App.NavigationService.PopAsync ();
			Assert.IsType<PrenotaPage> (TestApp.Shown);
			// Keeps first from being collected before this point, so the checks above ran while
			// the old page still existed.
			GC.KeepAlive (first);
		}

		[Fact]
		public async Task Searching_AClassWithNoAppointments_SaysSoWithTheClassAndClubNames ()
		{
			var (_, club, cls) = await OpenPrenota ();
			var model = (PrenotaViewModel)TestApp.Shown.BindingContext;
			// After the club changes, the picker's selected text and the model's SelectedClass
			// agree on Crossfit.
			club.SelectedIndex = 1;
			Assert.Equal ("Crossfit", cls.Items [cls.SelectedIndex]);
			Assert.Equal ("Crossfit", model.SelectedClass.Name);

			// Class index 3 of club 1 has no appointments. The search shows NoClasses filled with
			// the class name, then the club name, and stays on PrenotaPage.
			cls.SelectedIndex = 3;
			TestApp.Click ("Cerca");
			await TestApp.Until (() => TestApp.Dialogs.Contains (string.Format (Strings.NoClasses, "Nuoto", "Palestra Vittoria")));
			Assert.IsType<PrenotaPage> (TestApp.Shown);
		}
	}
}
