// Stand-in for Xamarin.Forms' Android platform (not served here): the activity that loads a Xamarin.Forms app; it makes the app current, hands it to the phone (ApplicationLoaded) and tells it of the activity's start, stop (sleep) and restart (resume).
using System;
using Android.OS;
using Android.Support.V7.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        Application application;
        bool restarted;

        protected FormsAppCompatActivity()
        {
        }

        /// <summary>Set by the phone: it receives the loaded app and shows its pages.</summary>
        public static Action<FormsAppCompatActivity, Application> ApplicationLoaded { get; set; }

        public static int ToolbarResource { get; set; }

        public static int TabLayoutResource { get; set; }

        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Application.Current = application;
            ApplicationLoaded?.Invoke(this, application);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>The app starts with the activity's first start, and resumes when the activity starts again.</summary>
        protected override void OnStart()
        {
            base.OnStart();
            if (restarted)
                application?.SendResume();
            else
                application?.SendStart();
            restarted = false;
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            restarted = true;
        }

        /// <summary>The app sleeps when the activity is no longer seen.</summary>
        protected override void OnStop()
        {
            base.OnStop();
            application?.SendSleep();
        }

        public override void OnBackPressed()
        {
            if (application?.MainPage?.SendBackButtonPressed() == true)
                return;
            base.OnBackPressed();
        }
    }
}
