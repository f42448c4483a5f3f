/*
 * Sets up the Android launch activity for a Xamarin.Forms app. OnCreate installs a
 * server-certificate check, initializes Forms and then the UI libraries, sets the toolbar and tab
 * layout resources, and finally hands control to the shared App.
 */
using System.Net;
using System.Net.Security;

using Android.App;
using Android.OS;
using Android.Runtime;

using Telerik.XamarinForms.Common.Android;
using Akavache;
using System.Security.Cryptography.X509Certificates;

namespace Beltabex.Droid
{
    [Activity(Label = "Hangar", Icon = "@drawable/icon", MainLauncher = false, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Accepts a server certificate only when no SSL policy errors are reported; += adds
            // this check to any handlers already attached.
            ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; };

            global::Xamarin.Forms.Forms.Init(this, bundle);

			TelerikForms.Init();
            CalendarCustomResourcesAndroid.Load();
            UXDivers.Artina.Shared.ImageCircleRenderer.Init();

            // The lambda reads Forms.Context each time it is called, so dialogs use the current
            // context; the as cast gives null when it is not an Activity.
            Acr.UserDialogs.UserDialogs.Init(() => (Xamarin.Forms.Forms.Context as Activity));

            // Set before LoadApplication so both layouts are in place when the app's UI is built.
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.ToolbarResource = 2130903140;
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = 2130903139;

            LoadApplication(new Beltabex.App());

        }
    }
}
