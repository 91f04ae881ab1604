/*
 * Launcher activity that shows a splash and then opens MainActivity. On API 31 and later it starts
 * MainActivity straight from OnResume without inflating a layout. On earlier versions it shows the
 * splash layout and starts MainActivity 2000 ms later. NoHistory drops it from the back stack once
 * it is left.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using WELRODEX.Data.Models;
using WELRODEX.Utilities;


namespace WELRODEX.Droid
{
    [Activity(MainLauncher = true, Theme = "@style/LaunchTheme", NoHistory = true)]
    public class SplashScreenActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected override void OnResume()
        {
            if ((int)Build.VERSION.SdkInt >= 31)
            {
                base.OnResume();
                StartActivity(new Intent(Android.App.Application.Context, typeof(MainActivity)));
            }
            else
            {
                base.OnResume();
                SetContentView(Resource.Layout.splash_screen);
                StartSplashDisplayTimer();
            }
        }

        public void StartSplashDisplayTimer()
        {
            // The parameterless Handler binds to the calling thread's looper, which is the UI
            // thread here. Each OnResume queues another timer.
            new Handler().PostDelayed(new SplashDisplayTimer(this), 2000);
        }

        private class SplashDisplayTimer : Java.Lang.Object, Java.Lang.IRunnable
        {
            /// <summary>
            /// Static, so the most recently created timer's activity is the one that starts
            /// MainActivity.
            /// </summary>
            private static SplashScreenActivity callingActivity;

            public SplashDisplayTimer(SplashScreenActivity caller)
            {
                callingActivity = caller;
            }

            public void Run()
            {
                Intent mainIntent = new Intent(Android.App.Application.Context, typeof(MainActivity));

                callingActivity.StartActivity(mainIntent);
            }
        }

    }
}
