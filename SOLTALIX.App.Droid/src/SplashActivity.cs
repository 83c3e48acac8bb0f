using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;

namespace SOLTALIX.App.Droid
{
    /// <summary>
    /// The launcher: starts MainActivity (MainLauncher = false there) and leaves the back stack.
    /// </summary>
    [Activity(Label = "zaldeLix.nl", Icon = "@mipmap/icon", Theme = "@style/MainTheme", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(new Intent(this, typeof(MainActivity)));
            Finish();
        }
    }
}
