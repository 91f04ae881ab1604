// Stand-in for the APK expansion downloader (not served here): the download states, and the downloader service, which asks the licence library before any download (the library refuses, so the download ends unlicensed).
using Android.Content;
using ExpansionDownloader.Database;
using LicenseVerificationLibrary;
using LicenseVerificationLibrary.Policy;
using System.Linq;

namespace ExpansionDownloader
{
    public enum ExpansionDownloadStatus
    {
        StatusUnknown = -1,
        Pending = 190,
        Running = 192,
        Success = 200,
        Forbidden = 403
    }

    public enum DownloaderClientState
    {
        Idle = 1,
        FetchingUrl = 2,
        Connecting = 3,
        Downloading = 4,
        Completed = 5,
        FailedUnlicensed = 15,
        FailedFetchingUrl = 16,
        FailedSdCardFull = 17,
        FailedCanceled = 18,
        Failed = 19
    }

    public enum DownloadServiceRequirement
    {
        NoDownloadRequired = 0,
        LvlCheckRequired = 1,
        DownloadRequired = 2
    }

    public interface IDownloaderClient
    {
        void OnDownloadStateChanged(DownloaderClientState newState);
    }
}

namespace ExpansionDownloader.Service
{
    public static class DownloaderService
    {
        /// <summary>The app's licensing public key (Base64), which the licence check uses.</summary>
        public static string PublicKey { get; set; }

        /// <summary>Nothing to do when every recorded download is complete on disk; otherwise the licence is checked first and the client hears how the download ends.</summary>
        public static DownloadServiceRequirement StartDownloadServiceIfRequired(Context context, IDownloaderClient client)
        {
            var downloads = DownloadsDatabase.GetDownloads();
            if (downloads.Any() && downloads.All(d => d.Status == ExpansionDownloadStatus.Success && Helpers.DoesFileExist(context, d.FileName, d.TotalBytes, false)))
                return DownloadServiceRequirement.NoDownloadRequired;
            client.OnDownloadStateChanged(DownloaderClientState.FetchingUrl);
            new LicenseChecker(context, new ApkExpansionPolicy(context), PublicKey).CheckAccess(new LicenseAnswer(client));
            return DownloadServiceRequirement.LvlCheckRequired;
        }

        sealed class LicenseAnswer : ILicenseCheckerCallback
        {
            readonly IDownloaderClient client;

            public LicenseAnswer(IDownloaderClient client)
            {
                this.client = client;
            }

            /// <summary>The expansion files would be fetched from the URLs the licence answer names; no answer names any here.</summary>
            public void Allow(PolicyResponse response) => client.OnDownloadStateChanged(DownloaderClientState.FailedFetchingUrl);

            public void DontAllow(PolicyResponse response)
            {
                DownloadsDatabase.DownloadStatus = ExpansionDownloadStatus.Forbidden;
                client.OnDownloadStateChanged(DownloaderClientState.FailedUnlicensed);
            }
        }
    }

    public static class Helpers
    {
        /// <summary>Where the expansion files go: Android/obb/PACKAGE in shared storage.</summary>
        public static string GetSaveFilePath(Context c) =>
            System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, "Android", "obb", c.PackageName);

        public static string GenerateSaveFileName(Context c, string fileName) => System.IO.Path.Combine(GetSaveFilePath(c), fileName);

        /// <summary>Whether the file is in the save folder with exactly the size given; a file of another size is deleted when asked.</summary>
        public static bool DoesFileExist(Context c, string fileName, long fileSize, bool deleteFileOnMismatch)
        {
            var file = new System.IO.FileInfo(GenerateSaveFileName(c, fileName));
            if (!file.Exists)
                return false;
            if (file.Length == fileSize)
                return true;
            if (deleteFileOnMismatch)
                file.Delete();
            return false;
        }

        /// <summary>The name of an expansion file: main.VERSION.PACKAGE.obb or patch.VERSION.PACKAGE.obb.</summary>
        public static string GetExpansionApkFileName(Context c, bool mainFile, int versionCode) =>
            (mainFile ? "main." : "patch.") + versionCode + "." + c.PackageName + ".obb";
    }
}
