// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init installs a headless platform, and FormsAppCompatActivity shows the app's pages.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static Activity Context { get; private set; }

		public static void Init(Activity activity, Bundle bundle)
		{
			Context = activity;
			Device.PlatformServices = new Platform.Android.PlatformServices();
			DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResourcesProvider>();
			// Always sets the phone idiom, unlike Android, which picks tablet on large screens.
			Device.SetIdiom(TargetIdiom.Phone);
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : Activity
	{
		public static int ToolbarResource { get; set; }
		public static int TabLayoutResource { get; set; }

		// As Android's platform does, each page that comes on screen gets Appearing, the one it covers Disappearing.
		protected void LoadApplication(Application application)
		{
			var main = application.MainPage;
			application.PropertyChanged += (s, e) =>
			{
				if (e.PropertyName == nameof(Application.MainPage)) Swap(main, main = application.MainPage);
			};
			application.ModalPushed += (s, e) => Swap(Top(application, 1), e.Modal);
			application.ModalPopped += (s, e) => Swap(e.Modal, Top(application, 0));
			Swap(null, main);
		}

		static Page Top(Application application, int skip)
		{
			var modals = application.MainPage.Navigation.ModalStack;
			return modals.Count > skip ? modals[modals.Count - 1 - skip] : application.MainPage;
		}

		static void Swap(Page gone, Page shown)
		{
			gone?.SendDisappearing();
			if (shown is NavigationPage navigation)
			{
				navigation.Pushed -= Pushed;
				navigation.Pushed += Pushed;
				navigation.Popped -= Popped;
				navigation.Popped += Popped;
				navigation.PoppedToRoot -= Popped;
				navigation.PoppedToRoot += Popped;
			}
			shown?.SendAppearing();
		}

		// Only a NavigationPage on screen shows its pages.
		static bool OnScreen(object page) => page == Application.Current.MainPage || Application.Current.MainPage.Navigation.ModalStack.Contains(page);

		static void Pushed(object sender, NavigationEventArgs e)
		{
			if (!OnScreen(sender)) return;
			var stack = ((NavigationPage)sender).Navigation.NavigationStack;
			Swap(stack.Count > 1 ? stack[stack.Count - 2] : null, e.Page);
		}

		static void Popped(object sender, NavigationEventArgs e)
		{
			if (!OnScreen(sender)) return;
			foreach (var page in (e as PoppedToRootEventArgs)?.PoppedPages ?? new[] { e.Page })
				page.SendDisappearing();
			((NavigationPage)sender).CurrentPage.SendAppearing();
		}
	}

	class PlatformServices : IPlatformServices
	{
		static readonly HttpClient Http = new HttpClient();

		public bool IsInvokeRequired => false;
		/// <summary>
		/// The theme is always light, unlike Android, which follows the system setting.
		/// </summary>
		public OSAppTheme RequestedTheme => OSAppTheme.Light;
		public string RuntimePlatform => Device.Android;

		/// <summary>
		/// Runs the action at once on the calling thread, unlike Android, which posts it to the
		/// main looper.
		/// </summary>
		public void BeginInvokeOnMainThread(Action action) => action();
		public Ticker CreateTicker() => new HeadlessTicker();
		public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
		public string GetHash(string input) => GetMD5Hash(input);

		public string GetMD5Hash(string input)
		{
			using (var md5 = MD5.Create())
				return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
		}

		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
		{
			NamedSize.Micro => 10, NamedSize.Caption => 12, NamedSize.Body or NamedSize.Subtitle => 16, NamedSize.Medium => 18,
			NamedSize.Large => 22, NamedSize.Title => 24, NamedSize.Header => 96, _ => 14
		};

		public Color GetNamedColor(string name) => Color.Default;

		public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
		{
			var response = await Http.GetAsync(uri, cancellationToken);
			return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync() : null;
		}

		public IIsolatedStorageFile GetUserStoreForApplication() => new DeviceStore();
		/// <summary>
		/// Only prints the address, unlike Android, which opens it in another app.
		/// </summary>
		public void OpenUriAction(Uri uri) => Console.WriteLine(uri.AbsoluteUri);

		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			Timer timer = null;
			timer = new Timer(_ => { if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan); else timer.Dispose(); });
			timer.Change(interval, Timeout.InfiniteTimeSpan);
		}

		public void QuitApplication() { }

		// No native views here: nothing has a native size.
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
	}

	// The system does not animate: every animation jumps to its end.
	class HeadlessTicker : Ticker
	{
		public override bool SystemEnabled => false;
		protected override void EnableTimer() { }
		protected override void DisableTimer() { }
	}

	class SystemResourcesProvider : ISystemResourcesProvider
	{
		/// <summary>
		/// Gives an empty dictionary, unlike Android, whose provider fills in the Device.Styles
		/// text styles.
		/// </summary>
		public IResourceDictionary GetSystemResources() => new ResourceDictionary();
	}

	// The app's storage is the device folder.
	class DeviceStore : IIsolatedStorageFile
	{
		static string Full(string path) => Path.Combine(Stubs.DeviceFolder.Path, path);

		public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
		public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
		public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
		public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
		public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
		public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
			Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
	}
}
