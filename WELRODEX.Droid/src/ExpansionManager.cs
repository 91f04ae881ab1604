/*
 * Locates, registers and unpacks the app's main store expansion (.obb) file.
 * CheckAndDownloadExpansionApkToFolder picks one of three states. With no main .obb in the save
 * folder, it wipes the downloader's database and obb folder, remembers the target folder and
 * starts the downloader activity. With a file that the downloader's database does not know, it
 * writes a completed record for it and then installs. With a file that is present and registered,
 * it installs straight away. InstallExpansionToFolder extracts every non-Documents entry and calls
 * back once per entry, while CacheDocument extracts a single entry on demand. Every call depends
 * on MainActivity.Instance and uses the package version code as both the main and the patch
 * version.
 */
using Android.App;
using Android.Content;
using Android.Util;
using WELRODEX.Dynamic;
using WELRODEX.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression.Zip;
using System.Linq;
using static ExpansionDownloader.Service.Helpers;
using WELRODEX.Data.Models;
using LicenseVerificationLibrary.Policy;
using ExpansionDownloader;
using ExpansionDownloader.Database;
using ExpansionDownloader.Service;

namespace WELRODEX.Droid
{
    public static class ExpansionManager
    {
        // Unique id for our downloader activity
        public static readonly int EXPANSION_DOWNLOAD_ACTIVITY_ID = 9999;

        // This is the public key you can find on your Google Play Publisher account under Service & APIs. This public key is required by the applications expansion downloader.
        public static readonly string GOOGLE_PLAY_STORE_API_KEY = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

        /// <summary>
        /// Cache behind MainExpansionFile. While it is null, every read of the property rescans the
        /// save folder.
        /// </summary>
        private static FileInfo mainExpansionFile;

        private static bool ExpansionFileIsPhysicallyPresent => MainExpansionFile != null;

        /// <summary>
        /// Requires the file to be present and every record in the downloader's database to pass
        /// the library's DoesFileExist check against its recorded TotalBytes. An empty database
        /// counts as not delivered, and one failing record makes the whole check false.
        /// </summary>
        private static bool ExpansionFileIsDeliveredToDownloadDB
        {
            get
            {
                if (!ExpansionFileIsPhysicallyPresent)
                    return false;

                var downloads = ExpansionDownloader.Database.DownloadsDatabase.GetDownloads();

                if (downloads.Any())
                {
                    return downloads.All(x => ExpansionDownloader.Service.Helpers.DoesFileExist(MainActivity.Instance, x.FileName, x.TotalBytes, false));
                }
                return false;
            }
        }

        private static FileInfo MainExpansionFile
        {
            get
            {
                if (mainExpansionFile != null) return mainExpansionFile;

                // The expansion downloader library's save path for this package's obb files.
                var directory = new Java.IO.File(ExpansionDownloader.Service.Helpers.GetSaveFilePath(MainActivity.Instance));

                // Does the directory exist?
                if (directory.IsDirectory)
                {
                    var files = directory.List();

                    if (files.Length != 0)
                    {
                        for (int i = 0; i < files.Length; ++i)
                        {
                            string f = files[i];
                            // Any name starting with "main" and ending in ".obb" matches. If
                            // several match, the last one listed wins, because the loop keeps
                            // overwriting the cache.
                            if (f.StartsWith("main", StringComparison.CurrentCulture) && f.EndsWith(".obb", StringComparison.CurrentCulture))
                            {
                                // List() returns bare names, so GenerateSaveFileName rebuilds the
                                // full path.
                                mainExpansionFile = new FileInfo(GenerateSaveFileName(MainActivity.Instance, f));
                            }
                        }
                    }
                }                 
                // Stays null when the directory is missing or holds no matching file.
                return mainExpansionFile;
            }
        }

        public static void InstallExpansionToFolder(string folder, Action onFileInstall)
        {
            ZipFile zipFile = null;
            Stream inputStream = null;
            Stream outputStream = null;
            int slashIndex;
            string filenameInZip, subdir, filenameOnDisk, subFolder, fileOnDisk = null;
            int versionCode = MainActivity.Instance.PackageManager.GetPackageInfo(MainActivity.Instance.PackageName, 0).VersionCode;

            try
            {
                List<ZipFileEntry> allEntries = ApkExpansionSupport.GetApkExpansionZipFile(MainActivity.Instance, versionCode, versionCode).GetAllEntries();
                foreach (ZipFileEntry zfe in allEntries)
                {
                    if (!zfe.FilenameInZip.Contains("__MACOSX/"))
                    {
                        filenameInZip = zfe.FilenameInZip;

                        // For example, "ExpansionAssets/videos/a.mp4" becomes "videos/a.mp4" and
                        // is installed as folder/videos/a.mp4.
                        filenameInZip = filenameInZip.StartsWith("ExpansionAssets/", StringComparison.CurrentCulture) ? filenameInZip.Substring("ExpansionAssets/".Length) : filenameInZip;

                        // Documents entries are left out of the bulk install and out of the count
                        // in GetNumberOfInstallationFilesOnExpansion.
                        if (!filenameInZip.StartsWith("Documents/", StringComparison.CurrentCulture))
                        {

                            // For example, "videos/intro/a.mp4" gives slashIndex 12, subdir
                            // "videos/intro" and file name "a.mp4". An entry with no slash goes
                            // directly into folder.
                            slashIndex = filenameInZip.LastIndexOf("/", StringComparison.CurrentCulture);
                            if (slashIndex == -1)
                            {
                                filenameOnDisk = filenameInZip;
                                subFolder = folder;
                            }
                            else
                            {
                                filenameOnDisk = filenameInZip.Substring(slashIndex + 1);
                                subdir = filenameInZip.Substring(0, slashIndex);
                                subFolder = Path.Combine(folder, subdir);
                                // CreateDirectory does nothing if the folder already exists, so
                                // many entries can share a subdirectory.
                                Directory.CreateDirectory(subFolder);
                            }
                            fileOnDisk = Path.Combine(subFolder, filenameOnDisk);
                            // Files already on disk are kept, so a rerun after an interruption
                            // extracts only what is missing.
                            if (!(new Java.IO.File(fileOnDisk)).Exists())
                            {
                                // A separate ZipFile is opened and closed for each extracted
                                // entry.
                                zipFile = new ZipFile(zfe.ZipFileName);
                                if (zipFile != null)
                                {
                                    inputStream = zipFile.ReadFile(zfe);
                                    if (inputStream != null)
                                    {
                                        Log.Info("MainActivity", "InstallExpansionToFolder() : " + fileOnDisk);
                                        outputStream = new FileStream(fileOnDisk, FileMode.OpenOrCreate, FileAccess.Write);
                                        WelrodexShared.ReadWriteStream(inputStream, outputStream);
                                        outputStream.Close();
                                        outputStream.Dispose();
                                        outputStream = null;
                                        inputStream.Close();
                                        inputStream.Dispose();
                                        inputStream = null;
                                    }
                                    zipFile.Close();
                                    zipFile.Dispose();
                                    zipFile = null;
                                }
                            }
                            // Called for every installable entry, whether extracted or already
                            // present, so a caller's count reaches
                            // GetNumberOfInstallationFilesOnExpansion after a full pass.
                            onFileInstall?.Invoke();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                if (outputStream != null)
                {
                    outputStream.Dispose();
                    outputStream = null;
                    System.IO.File.Delete(fileOnDisk);
                }
                // Any exception ends the whole install. Entries already extracted stay on disk,
                // later ones are skipped, and the caller gets no signal beyond the log.
                Log.Error("CopyVideosFromExpantionToFolder()", "Exception: " + exc.Message);
                return;
            }
            finally
            {
                inputStream?.Dispose();
                outputStream?.Dispose();
                zipFile?.Close();
                zipFile?.Dispose();
            }
        }

        /// <summary>
        /// Extracts the entry at doc.ExpansionPath to doc.CachePath. It returns false only when an
        /// exception is thrown, for example when the entry cannot be found or read.
        /// </summary>
        public static bool CacheDocument(Document doc)
        {
            bool success = true;
            ZipFile zipFile = null;
            Stream inputStream = null;
            Stream outputStream = null;
            try
            {
                int versionCode = MainActivity.Instance.PackageManager.GetPackageInfo(MainActivity.Instance.PackageName, 0).VersionCode;
                // An existing cache file returns true without opening the expansion.
                if (System.IO.File.Exists(doc.CachePath))
                    return success;

                ZipFileEntry zipFileEntry = ApkExpansionSupport.GetApkExpansionZipFile(MainActivity.Instance, versionCode, versionCode).GetEntry(doc.ExpansionPath);

                zipFile = new ZipFile(zipFileEntry.ZipFileName);
                if (zipFile != null)
                {
                    inputStream = zipFile.ReadFile(zipFileEntry);
                    if (inputStream != null)
                    {
                        outputStream = new FileStream(doc.CachePath, FileMode.OpenOrCreate, FileAccess.Write);
                        WelrodexShared.ReadWriteStream(inputStream, outputStream);
                        outputStream.Close();
                        outputStream.Dispose();
                        outputStream = null;
                        inputStream.Close();
                        inputStream.Dispose();
                        inputStream = null;
                    }
                    zipFile.Close();
                    zipFile.Dispose();
                    zipFile = null;
                }
                zipFileEntry = null;
            }
            catch (Exception)
            {
                if (outputStream != null)
                {
                    outputStream.Dispose();
                    outputStream = null;
                    System.IO.File.Delete(doc.CachePath);
                }
                success = false;
            }
            finally
            {
                inputStream?.Dispose();
                outputStream?.Dispose();
                zipFile?.Close();
                zipFile?.Dispose();
            }
            return success;
        }

        public static void CheckAndDownloadExpansionApkToSavedFolder()
        {
            // Reuses the folder stored by the last download start, with no progress callback.
            CheckAndDownloadExpansionApkToFolder(savedExpansionApkFolder, null);
        }

        /// <summary>
        /// Set only when a download is started, so a later call to
        /// CheckAndDownloadExpansionApkToSavedFolder installs into the same folder.
        /// </summary>
        private static string savedExpansionApkFolder = string.Empty;

        public static void CheckAndDownloadExpansionApkToFolder(string folder, Action onFileInstall)
        {
            if (!ExpansionFileIsPhysicallyPresent)
            {
                // Expansion file has not been download. Start downloading it.

                // Clear all of it first.
                RemoveExpansionLibInternalDB();
                // Both the database and the obb folder are cleared so the downloader starts from a
                // clean state.
                RemoveAllExpansionFiles();

                var intent = new Intent(MainActivity.Instance, typeof(com.gallaro.welrodex.Expansion.ExpansionDownloaderActivity));
                // ReorderToFront together with SingleTop brings an existing downloader activity
                // forward instead of stacking a second one.
                intent.AddFlags(ActivityFlags.ReorderToFront);
                intent.AddFlags(ActivityFlags.SingleTop);

                savedExpansionApkFolder = folder;

                // The result comes back to MainActivity under EXPANSION_DOWNLOAD_ACTIVITY_ID;
                // nothing is installed in this branch.
                MainActivity.Instance.StartActivityForResult(intent, EXPANSION_DOWNLOAD_ACTIVITY_ID);
            }
            else if (!ExpansionFileIsDeliveredToDownloadDB)
            {
                // Old records are dropped before a fresh one is written for the file on disk.
                RemoveExpansionLibInternalDB();
                // If the file is present, but not delivered to our database (ExpandionLibrary internal DB).
                if (mainExpansionFile.FullName != null)
                {
                    // Records the local file as a finished download so the library treats it as
                    // delivered.
                    AddExpansionLibInternalDBRecord(ApkExpansionPolicy.ExpansionFileType.FileTypeMain, MainExpansionFile);
                    // Clearing the cache makes the next check rescan the folder.
                    mainExpansionFile = null;

                    // Both conditions are checked again after registration. If the new record
                    // still fails the size check, nothing is installed and no download is started.
                    if (ExpansionFileIsPhysicallyPresent && ExpansionFileIsDeliveredToDownloadDB)
                    {
                        // We have full confidence that either the file is present and delivered (Download done.)
                        // So install the file!
                        InstallExpansionToFolder(folder, onFileInstall);
                    }
                }
            }
            else
            {
                // If both the files are present and registered with the library, install them.
                InstallExpansionToFolder(folder, onFileInstall);
            }
        }

        private static void RemoveExpansionLibInternalDB()
        {
            // Deletes every file in the folder that holds the downloader's XML database, not only
            // the database file. It then resets the library's status to unknown.
            Java.IO.File directory = new Java.IO.File(new Java.IO.File(DownloadsDatabase.GetXmlDatabasePath()).Parent);

            // Does the directory exist?
            if (directory.Exists())
            {
                // Delete all the db files present in the folder.
                var files = directory.ListFiles();

                foreach (var file in files)
                {
                    var eachFile = new Java.IO.File(file.AbsolutePath);
                    eachFile.Delete();
                }
            }
            DownloadsDatabase.DownloadStatus = ExpansionDownloadStatus.StatusUnknown;
        }

        private static void RemoveAllExpansionFiles()
        {
            string sdcardRoot = "/Android/obb/";
            string pkgname = MainActivity.Instance.PackageName;
            // Builds <external storage>/Android/obb/<package>; only the direct entries of that
            // folder are deleted.
            var filesPath = $"{Android.OS.Environment.ExternalStorageDirectory}{sdcardRoot}{pkgname}";

            if (Directory.Exists(filesPath))
            {
                var directory = new Java.IO.File(filesPath);
                // Does the directory exist?
                var files = directory.ListFiles();

                foreach (var file in files)
                {
                    file.Delete();
                }
            }
        }

        /// <summary>
        /// Builds a completed-download record whose TotalBytes and CurrentBytes both equal the file
        /// length, which is the size ExpansionFileIsDeliveredToDownloadDB later checks.
        /// </summary>
        private static void AddExpansionLibInternalDBRecord(ApkExpansionPolicy.ExpansionFileType type, FileInfo mainExpansionFile)
        {
            var download = new DownloadInfo()
            {
                ExpansionFileType = type,
                FileName = mainExpansionFile.FullName,
            };

            // Runs before the fields below are set, so the explicit values are the ones that
            // remain.
            download.ResetDownload();

            ExpansionDownloadStatus status = ExpansionDownloadStatus.Success;

            download.ETag = null;
            download.FailedCount = 0;

            download.LastModified = Java.Lang.JavaSystem.CurrentTimeMillis();
            download.Package = MainActivity.Instance.PackageName;
            download.Uri = new Uri(mainExpansionFile.FullName).AbsoluteUri;

            download.TotalBytes = mainExpansionFile.Length;
            download.CurrentBytes = mainExpansionFile.Length;
            // Set the status
            download.Status = status;

            ExpansionDownloader.Database.DownloadsDatabase.UpdateDownload(download);
        }

        /// <summary>
        /// Applies the same filters as InstallExpansionToFolder, so the total matches the number of
        /// onFileInstall calls in a full install. On an exception it returns whatever it had
        /// counted so far, which is 0 if the expansion could not be opened.
        /// </summary>
        public static int GetNumberOfInstallationFilesOnExpansion()
        {
            int numberOfFiles = 0;
            int versionCode = MainActivity.Instance.PackageManager.GetPackageInfo(MainActivity.Instance.PackageName, 0).VersionCode;
            try
            {
                List<ZipFileEntry> allEntries = ApkExpansionSupport.GetApkExpansionZipFile(MainActivity.Instance, versionCode, versionCode).GetAllEntries();
                foreach (ZipFileEntry zfe in allEntries)
                {
                    if (!zfe.FilenameInZip.Contains("__MACOSX/"))
                    {
                        var filenameInZip = zfe.FilenameInZip;

                        filenameInZip = filenameInZip.StartsWith("ExpansionAssets/", StringComparison.CurrentCulture) ? filenameInZip.Substring("ExpansionAssets/".Length) : filenameInZip;

                        if (!filenameInZip.StartsWith("Documents/", StringComparison.CurrentCulture))
                        {
                            numberOfFiles++;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error("GetNumberOfInstallationVideosOnExpansion()", "Exception: " + exc.Message);
            }
            return numberOfFiles;
        }

    }
}
