/*
 * Starts the API server and launches the app through the Android host. To mimic a new process, it
 * clears private static singletons by reflection. It then drives the UI by walking logical
 * children, clicking buttons by their text, tapping list rows and polling conditions. Console
 * output is captured into a writer for each launch, and timeout failures include it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Beltabex;
using BeltabexApi;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xunit;

namespace Beltabex.Tests
{
	// Starts the server stand-in and the app as the device does (fresh device folder), then acts as a user would.
	public static class TestApp
	{
		/// <summary>
		/// At most one server runs at a time because Start stops the previous one. StopServer needs
		/// an earlier Start.
		/// </summary>
		static WebApplication server;
		static StringWriter output = new StringWriter ();

		/// <summary>
		/// Unless keepDevice is set, a new temporary folder replaces the device folder, so settings
		/// stored by earlier tests are gone. The change callback goes to ApiServer.Start to alter
		/// its data.
		/// </summary>
		public static async Task<Page> Start (bool keepDevice = false, Action<Data> change = null)
		{
			if (server != null)
				await server.StopAsync ();
			server = ApiServer.Start (change: change);
			if (!keepDevice)
				Environment.SetEnvironmentVariable ("BELTABEX_DEVICE_DIR", Directory.CreateTempSubdirectory ().FullName);
			return Restart ();
		}

		public static async Task StopServer ()
		{
			await server.StopAsync ();
		}

		// A new process on the same device: the static singletons start again.
		public static Page Restart ()
		{
			// Each name must match a private static field, or GetField returns null and the
			// SetValue call throws.
			foreach (var (type, name) in new[] { (typeof(BeltabexService), "instance"), (typeof(ViewModelFactory), "instance"), (typeof(Commands), "profile"), (typeof(Commands), "club") })
				type.GetField (name, BindingFlags.Static | BindingFlags.NonPublic).SetValue (null, null);
			GC.Collect ();
			GC.WaitForPendingFinalizers ();
			// A fresh writer for each launch means Dialogs covers only the latest Restart.
			output = new StringWriter ();
			Console.SetOut (output);
			AndroidHost.Launcher.Launch ();
			return Shown;
		}

		public static Page Shown => Application.Current.MainPage is NavigationPage nav ? nav.CurrentPage : Application.Current.MainPage;

		// What the dialogs said since the app started.
		public static string Dialogs => output.ToString ();

		public static async Task LogIn (string user = "mario.rossi", string password = "mario123")
		{
			await Start ();
			await SignIn (user, password);
		}

		// Fills the login page shown and waits for the main page's data.
		public static async Task SignIn (string user, string password)
		{
			// The first two Entry controls in tree order are taken as user name and password.
			var entries = All<Entry> (Shown).ToList ();
			entries [0].Text = user;
			entries [1].Text = password;
			Click ("Accedi");
			await Until (() => App.Initialized);
		}

		/// <summary>
		/// Walks depth first with the root included, so matches come out in tree order.
		/// </summary>
		public static IEnumerable<T> All<T> (Element root)
		{
			if (root is T found)
				yield return found;
			foreach (var child in ((IElementController)root).LogicalChildren)
				foreach (var item in All<T> (child))
					yield return item;
		}

		/// <summary>
		/// Searches Shown when no root is given. First throws if no button has that text.
		/// </summary>
		public static void Click (string text, Element root = null)
		{
			((IButtonController)All<Button> (root ?? Shown).First (b => b.Text == text)).SendClicked ();
		}

		public static void Tap (ListView list, int index)
		{
			list.NotifyRowTapped (index, null);
		}

		public static async Task Until (Func<bool> condition, int ms = 15000)
		{
			// The condition is checked before each 50 ms delay, so a condition already true
			// returns at once. Only the delays are counted, so the default 15000 allows 300 polls.
			for (var waited = 0; !condition (); waited += 50) {
				Assert.True (waited < ms, "timed out; dialogs:\n" + Dialogs);
				await Task.Delay (50);
			}
		}
	}
}
