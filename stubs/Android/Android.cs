// Stand-in for Xamarin.Android (Mono.Android): activities, bundles, activity settings and JavaCast.
using System;

namespace Android.App
{
	public class Activity : Java.Lang.Object
	{
		protected virtual void OnCreate(OS.Bundle savedInstanceState) { }

		/// <summary>
		/// Runs the new activity's OnCreate at once, unlike Android, which launches it later via an
		/// intent.
		/// </summary>
		public void StartActivity(Type type) => ((Activity)Activator.CreateInstance(type)).OnCreate(null);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
		public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
	}
}

namespace Android.OS
{
	public sealed class Bundle : Java.Lang.Object { }
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges { ScreenSize = 0x400 }

	public enum ScreenOrientation { Portrait = 1 }
}

namespace Android.Runtime
{
	public static class Extensions
	{
		public static T JavaCast<T>(this Java.Lang.Object instance) where T : Java.Lang.Object => (T)instance;
	}
}
