// Stand-in for the Android device: it starts the app's launcher activity and shows what is on the screen.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Xamarin.Forms;

AndroidHost.Launcher.Launch();
Thread.Sleep(2000);
Console.Write(AndroidHost.Launcher.Describe(Application.Current.MainPage));

namespace AndroidHost
{
	public static class Launcher
	{
		// Creates the activity marked MainLauncher and runs its OnCreate; StartActivity runs the next one.
		public static Activity Launch()
		{
			var type = typeof(Beltabex.Droid.MainActivity).Assembly.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			var activity = (Activity)Activator.CreateInstance(type);
			type.GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(activity, BindingFlags.DoNotWrapExceptions, null, new object[] { null }, null);
			return activity;
		}

		// The page shown as text: its type, its title, then the visible labels, entries and buttons.
		public static string Describe(Page page)
		{
			if (page is NavigationPage navigation)
				page = navigation.CurrentPage;
			var text = new StringBuilder().AppendLine(page.GetType().FullName).AppendLine(page.Title);
			Walk(page, text);
			return text.ToString();
		}

		static void Walk(Element element, StringBuilder text)
		{
			if (element is VisualElement visual && !visual.IsVisible)
				return;
			var shown = element switch
			{
				Label label => label.Text ?? label.FormattedText?.ToString(),
				Entry entry => string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text,
				Button button => button.Text,
				_ => null
			};
			if (!string.IsNullOrEmpty(shown))
				text.AppendLine(shown);
			foreach (var child in ((IElementController)element).LogicalChildren)
				Walk(child, text);
		}
	}
}
