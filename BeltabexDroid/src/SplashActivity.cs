using Android.App;
using Android.OS;

namespace Beltabex.Droid
{
    /// <summary>
    /// The launcher: it only starts MainActivity, and is left out of the back stack.
    /// </summary>
    [Activity(Label = "Hangar", Icon = "@drawable/icon", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            StartActivity(typeof(MainActivity));
        }
    }
}
