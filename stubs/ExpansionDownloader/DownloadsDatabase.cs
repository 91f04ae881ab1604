// Stand-in for the APK expansion downloader (not served here): its database of downloads, an XML file in the app's files folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LicenseVerificationLibrary.Policy;

namespace ExpansionDownloader.Database
{
    public class DownloadInfo
    {
        public ApkExpansionPolicy.ExpansionFileType ExpansionFileType { get; set; }

        public string FileName { get; set; }

        public string Uri { get; set; }

        public string ETag { get; set; }

        public string Package { get; set; }

        public long TotalBytes { get; set; }

        public long CurrentBytes { get; set; }

        public long LastModified { get; set; }

        public int FailedCount { get; set; }

        public ExpansionDownloadStatus Status { get; set; }

        /// <summary>Back to a download not started.</summary>
        public void ResetDownload()
        {
            CurrentBytes = 0;
            ETag = string.Empty;
            LastModified = 0;
            Status = ExpansionDownloadStatus.Pending;
            FailedCount = 0;
        }
    }

    public static class DownloadsDatabase
    {
        static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<DownloadInfo>));

        public static ExpansionDownloadStatus DownloadStatus { get; set; } = ExpansionDownloadStatus.StatusUnknown;

        public static string GetXmlDatabasePath() => Path.Combine(Android.App.Application.Context.FilesDir.Path, "downloader", "downloads.xml");

        public static List<DownloadInfo> GetDownloads()
        {
            var path = GetXmlDatabasePath();
            if (!File.Exists(path))
                return new List<DownloadInfo>();
            using (var stream = File.OpenRead(path))
                return (List<DownloadInfo>)serializer.Deserialize(stream);
        }

        /// <summary>Adds the download, or replaces the record of the same expansion file type.</summary>
        public static void UpdateDownload(DownloadInfo download)
        {
            var downloads = GetDownloads().Where(d => d.ExpansionFileType != download.ExpansionFileType).ToList();
            downloads.Add(download);
            var path = GetXmlDatabasePath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = File.Create(path))
                serializer.Serialize(stream, downloads);
        }
    }
}
