// The activity ExpansionManager starts to fetch the app's expansion file: it runs the expansion downloader and finishes with the downloader's final state as its result, which MainActivity acts on.
using Android.App;
using Android.OS;
using ExpansionDownloader;
using ExpansionDownloader.Service;

namespace com.gallaro.welrodex.Expansion
{
    [Activity(NoHistory = true)]
    public class ExpansionDownloaderActivity : Activity, IDownloaderClient
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (DownloaderService.StartDownloadServiceIfRequired(this, this) == DownloadServiceRequirement.NoDownloadRequired)
                OnDownloadStateChanged(DownloaderClientState.Completed);
        }

        /// <summary>A final state (completed or failed) ends the activity with that state as its result.</summary>
        public void OnDownloadStateChanged(DownloaderClientState newState)
        {
            if (newState != DownloaderClientState.Completed && newState < DownloaderClientState.FailedUnlicensed)
                return;
            SetResult((Result)(int)newState);
            Finish();
        }
    }
}
