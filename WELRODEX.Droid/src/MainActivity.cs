/*
 * Hosts the Xamarin.Forms app on Android. OnCreate resets a shared interface counter, publishes
 * the activity as Instance, initializes Forms and its plugins, builds the XLabs container once,
 * and prepares storage and the app calendar on pre-Marshmallow devices before loading the Forms
 * App. A page-supplied clientHandler receives media pause/resume scripts and the reminder refresh
 * and delete calls. OnActivityResult routes results from the expansion download and the calendar
 * insert and edit screens, judging whether a new event exists by comparing the newest calendar
 * event id with a stored baseline.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Security;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using WELRODEX.Abstractions;
using WELRODEX.WebViews;
using FFImageLoading.Forms.Platform;
using Octane.Xamarin.Forms.VideoPlayer.Android;
using Plugin.CurrentActivity;
using System;
using System.IO;
using Xamarin.Forms;
using Application = Android.App.Application;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace WELRODEX.Droid
{
    [Activity(Theme = "@style/MapssTheme", MainLauncher = false, Icon = "@mipmap/ic_launcher", RoundIcon = "@mipmap/ic_launcher_round",ConfigurationChanges =ConfigChanges.ScreenSize|ConfigChanges.Orientation)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity,ProviderInstaller.IProviderInstallListener
    {
        /// <summary>
        /// Only OnActivityCreated, OnActivityResumed and OnActivityStarted assign this, so reading
        /// FileProviderAuthority before any of them ran throws a NullReferenceException.
        /// </summary>
        internal static Context CurrentContext { get; private set; }

        // For Device specific FileProvider
        internal static string FileProviderAuthority => CurrentContext.ApplicationContext.PackageName + ".fileprovider";
        /// <summary>
        /// Assigned in OnCreate; CheckAndInitiateCalendar uses it as the context for its toast.
        /// </summary>
        public static MainActivity Instance { get; private set; }
        /// <summary>
        /// Must be set before a calendar insert or edit result arrives, because those branches of
        /// OnActivityResult call it without a null check; OnResume and OnPause tolerate null.
        /// </summary>
        public IHtmlWebViewClientHandler clientHandler { private get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Android.Util.Log.Info("MainActivity", "OnCreate()");
            
            // A static field keeps its value when the activity is recreated in the same process,
            // so the counter is cleared here to start from zero.
            if (HtmlResourcesHelper.activeNumberOfInterfaces != 0)
            {
                Android.Util.Log.Debug("MainActivity", "Active Number Of Interfaces Reset");
                HtmlResourcesHelper.activeNumberOfInterfaces = 0;

            }
            Instance = this;
            // The downloader's public key is set before any expansion download can start.
            ExpansionDownloader.Service.DownloaderService.PublicKey = ExpansionManager.GOOGLE_PLAY_STORE_API_KEY;

            
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;

            CrossCurrentActivity.Current.Init(this, savedInstanceState);

            // Forms and every renderer plugin must be initialized before LoadApplication builds
            // the first pages.
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            Xamarin.Forms.FormsMaterial.Init(this, savedInstanceState);
            CachedImageRenderer.Init(true);
            Android.Glide.Forms.Init(false);
            Xamarin.FormsMaps.Init(this, savedInstanceState);
            Rg.Plugins.Popup.Popup.Init(this, savedInstanceState);
            FormsVideoPlayer.Init();

            //Init Static Conditionals
            Utilities.WelrodexShared.conditionals = new Conditionals();


            //All SDK <=19 products must make sure that
            //the latest version of Google Play services is installed. 
#pragma warning disable 618
            if ((int)Android.OS.Build.VERSION.SdkInt <= (int)BuildVersionCodes.Kitkat)
            {
                // The listener callbacks at the end of the class are empty, so the outcome of this
                // asynchronous install is not acted on.
                ProviderInstaller.InstallIfNeededAsync(this.ApplicationContext, this);
            }
#pragma warning restore 618

            // The guard keeps a recreated activity from replacing the container registered on an
            // earlier launch.
            if (!XLabs.Ioc.Resolver.IsSet)
                SetIoc();

            // Below API 23 permissions are granted at install time, so the external directory and
            // the app calendar can be created right away; this method skips them on newer devices.
            if ((int)Android.OS.Build.VERSION.SdkInt < (int)BuildVersionCodes.M)
            {
                XLabs.Ioc.Resolver.Resolve<INativeOperations>().CheckAndCreateExternaDirectory();

                CheckAndInitiateCalendar();
            }

            try
            {
                // A second, synchronous install under the same condition; any exception is only
                // written to the console and startup continues.
                if ((int)Android.OS.Build.VERSION.SdkInt <= (int)BuildVersionCodes.Kitkat)
                {
                    ProviderInstaller.InstallIfNeeded(this.ApplicationContext);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }


            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            LoadApplication(new Forms.App());
            // Makes the window resize when the soft keyboard opens instead of covering content.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android> ().UseWindowSoftInputModeAdjust (WindowSoftInputModeAdjust.Resize);

        }

        #region ActivityHandling

        protected override void OnResume()
        {
            base.OnResume();
            Android.Util.Log.Info("MainActivity", "OnResume()");
            try
            {
                // Tells the web content to resume playback; failures are logged so the lifecycle
                // call still completes.
                clientHandler?.ExecuteJS(Constants.JsFunctions.resumeMedia());
            }
            catch (Exception e)
            {
                Android.Util.Log.Info("MainActivity", "OnResume() :" + e);
            }

        }

        protected override void OnPause()
        {
            base.OnPause();
            Android.Util.Log.Info("MainActivity", "OnPause()");
            try
            {
                clientHandler?.ExecuteJS(Constants.JsFunctions.pauseMedia());
            }
            catch (Exception e)
            {
                Android.Util.Log.Info("MainActivity", "OnPause() :" + e);
            }
        }

        #endregion

        /// <summary>
        /// OnActivityResult treats a calendar event as newly created only when its id is above this
        /// baseline; with -1 any non-negative id counts.
        /// </summary>
        public long lastCalendarEventIdBeforeCalendarActivityCall = -1;
        /// <summary>
        /// Native calendar id of the reminder being edited, used to find and delete the app's
        /// record once the edit produced a newer event.
        /// </summary>
        public long oldEditReminderNativeId = -1;
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            Android.Util.Log.Info("MainActivity", "OnActivityResult() : ENTER.");
            bool callBase = false;
            if (requestCode == ExpansionManager.EXPANSION_DOWNLOAD_ACTIVITY_ID)
            {

                // The grouped codes, including -1 (Result.Ok), are consumed without calling the
                // base handler; 5 and 1956 restart the expansion download; any other code is
                // logged and passed to the base handler.
                switch ((int)resultCode)
                {
                    case -1:
                    case 1:
                    case 2:
                    case 3:
                    case 7:
                    case 8:
                    case 9:
                    case 12:
                    case 14:
                    case 15:
                    case 16:
                    case 18:
                    case 19:
                        break;
                    case 5:
                    case 1956:
                        {
                            ExpansionManager.CheckAndDownloadExpansionApkToSavedFolder();
                        }
                        break;
                    default:
                        {
                            Android.Util.Log.Info("MainActivity", "OnActivityResult() : HIT DEFAULT CASE WITH RETURN VALUE OF " + (int)resultCode);
                            callBase = true;

                        }
                        break;
                }
            }
            else if(requestCode == CalendarManager.REMINDER_INSERT_ACTIVITY_REQUEST_ID)
            {

                long calendarEventId = CalendarManager.GetCalendarEventIdForNewEventAdded();
                
                // For example, with a baseline of 40, a newest id of 41 resets the record and
                // refreshes the reminder page, while 40 means no event was added and nothing
                // happens.
                if(calendarEventId > lastCalendarEventIdBeforeCalendarActivityCall)
                {
                    CalendarManager.ResetCalendarEventRecord(calendarEventId);
                    clientHandler.RefreshReminderPage();
                    callBase = true;
                }
            }
            else if(requestCode == CalendarManager.REMINDER_EDIT_ACTIVITY_REQUEST_ID)
            {
                // An edit is detected the same way as an insert; the old reminder is looked up and
                // deleted before the page refresh so the refreshed list no longer shows it.
                long calendarEventId = CalendarManager.GetCalendarEventIdForNewEventAdded();
                if (calendarEventId > lastCalendarEventIdBeforeCalendarActivityCall)
                {
                    CalendarManager.ResetCalendarEventRecord(calendarEventId);
                    WELRODEX.Data.Models.Reminder reminderToDelete = CalendarManager.GetAppEventForNativeId(oldEditReminderNativeId);
                    clientHandler.DoDeleteReminder(reminderToDelete);
                    clientHandler.RefreshReminderPage();
                    callBase = true;
                }
            }


            // The base handler only runs for the unhandled expansion codes and for calendar
            // results that produced a new event.
            if (callBase)
            {
                base.OnActivityResult(requestCode, resultCode, data);
            }
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            CurrentContext = activity;
        }

        public void OnActivityResumed(Activity activity)
        {
            CurrentContext = activity;
        }
        public void OnActivityStarted(Activity activity)
        {
            CurrentContext = activity;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Permission results go to the Permissions plugin first so its pending requests
            // complete, then to the base handler.
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }


        public Func<bool> OnNavigationMenuButtonClicked { get; set; }
        /// <summary>
        /// When a delegate is set, its return value replaces the default menu handling entirely and
        /// the base method is not called.
        /// </summary>
        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            if (this.OnNavigationMenuButtonClicked != null)
                return this.OnNavigationMenuButtonClicked();

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// The resolver is set only after every registration, so the resolve in OnCreate finds
        /// NativeOperations; IDevice is supplied by a factory, IXFormsApp by one shared instance.
        /// </summary>
        private void SetIoc()
        {
            var container = new XLabs.Ioc.SimpleContainer();
            container.Register<XLabs.Platform.Device.IDevice>(t => XLabs.Platform.Device.AndroidDevice.CurrentDevice);
            container.Register<WELRODEX.Abstractions.INativeOperations, NativeOperations>();
            container.Register<WELRODEX.Abstractions.ICalendarManager, CalendarManager>();
            container.Register<XLabs.Platform.Services.Geolocation.IGeolocator,
            XLabs.Platform.Services.Geolocation.Geolocator>();

            // register IXFormsApp impl
            var app = new XLabs.Forms.XFormsAppDroid();
            container.Register<XLabs.Platform.Mvvm.IXFormsApp>(app);
            XLabs.Ioc.Resolver.SetResolver(container.GetResolver());
        }

        /// <summary>
        /// Shows a one-button dialog; action may be null, in which case OK simply closes it.
        /// </summary>
        public void CreateAndDisplayAlertDialog(string title, string message, Action action)
        {

            var alert = new AlertDialog.Builder(this);

            alert.SetTitle(title);
            alert.SetMessage(message);

            alert.SetPositiveButton("OK",
                delegate (object senderAlert, DialogClickEventArgs args)
                {
                    action?.Invoke();
                });
            alert.Create().Show();
        }

        public void CheckAndInitiateCalendar()
        {
            CalendarManager calManager = new CalendarManager();
            if (!calManager.CalendarExistsWithTitle(CalendarManager.CALENDAR_DISLAY_NAME))
            {
                calManager.InitiateCalendarWithTitle(CalendarManager.CALENDAR_DISLAY_NAME);

                // Logic for verifying that a calendar has been successfully instantiated
                if (!calManager.CalendarExistsWithTitle(CalendarManager.CALENDAR_DISLAY_NAME))
                {
                    Toast.MakeText(Instance, "OnCreate() : Calendar database not available.", ToastLength.Long).Show();
                }
            }
        }

        /// <summary>
        /// Empty, so a failed provider install is ignored and no recovery intent is started.
        /// </summary>
        public void OnProviderInstallFailed(int errorCode, Intent recoveryIntent)
        {

        }

        public void OnProviderInstalled()
        {

        }
    }
}
