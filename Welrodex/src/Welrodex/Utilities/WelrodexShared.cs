// Helpers shared by the pages, models and views: platform facts, embedded assets, paths, streams and text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using PCLStorage;
using WELRODEX.Abstractions;
using WELRODEX.Constants;
using WELRODEX.Data.Lib;
using WELRODEX.Settings;
using Xamarin.Forms;

namespace WELRODEX.Utilities
{
    public static class WelrodexShared
    {
        const string ResourcePrefix = "WELRODEX.";

        public static Conditionals conditionals = new Conditionals();

        public static bool SkipRoleFilteringForContent { get; set; }

        public static float UserFontSize { get; set; } = 100;

        #region Platform
        public static bool IsAndroid => Device.RuntimePlatform == Device.Android;
        public static bool IsIOS => Device.RuntimePlatform == Device.iOS;
        public static bool InterfaceIsTablet => Device.Idiom == TargetIdiom.Tablet;

#if DEBUG
        public static bool IsDebug => true;
#else
        public static bool IsDebug => false;
#endif

        /// <summary>
        /// The Android API level read from Android.OS.Build.VERSION.SdkInt of the running platform; 0 elsewhere.
        /// </summary>
        public static int AndroidApi
        {
            get
            {
                var version = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("Android.OS.Build+VERSION", false)).FirstOrDefault(t => t != null);
                var sdkInt = version?.GetProperty("SdkInt", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
                return IsAndroid && sdkInt != null ? Convert.ToInt32(sdkInt) : 0;
            }
        }

        static INativeOperations NativeOperations => DependencyService.Get<INativeOperations>();

        public static string AppName => FromEssentials(() => Xamarin.Essentials.AppInfo.Name, () => NativeOperations?.AppPackageId);
        public static string AppVersion => NativeOperations?.AppVersion;
        public static string DeviceManufacturer => FromEssentials(() => Xamarin.Essentials.DeviceInfo.Manufacturer, () => "Unknown");
        public static string DeviceModel => FromEssentials(() => Xamarin.Essentials.DeviceInfo.Model, () => "Unknown");
        public static string DeviceType => Device.Idiom.ToString();
        public static string OSName => Device.RuntimePlatform;
        public static string OSVersion => FromEssentials(() => Xamarin.Essentials.DeviceInfo.VersionString, () => Environment.OSVersion.VersionString);

        /// <summary>
        /// Xamarin.Essentials answers on a phone; where only its reference assembly runs, the fallback answers.
        /// </summary>
        static string FromEssentials(Func<string> read, Func<string> fallback)
        {
            try { return read(); }
            catch (Xamarin.Essentials.NotImplementedInReferenceAssemblyException) { return fallback(); }
        }

        public static bool ValidInternetConectionExists() => NetworkInterface.GetIsNetworkAvailable();

        /// <summary>
        /// A working connection that is not the mobile carrier's: an up WiFi or Ethernet interface.
        /// </summary>
        public static bool ValidWifiConectionExists() => NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
            && (n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || n.NetworkInterfaceType == NetworkInterfaceType.Ethernet));

        public static TimeZoneInfo FindSystemTimeZoneById(string timeZoneId)
        {
            if (string.IsNullOrEmpty(timeZoneId))
                return null;
            try { return TimeZoneInfo.FindSystemTimeZoneById(timeZoneId); }
            catch (TimeZoneNotFoundException) { return null; }
        }
        #endregion

        #region Paths
        /// <summary>
        /// Resolves a content path against the installed content: "images/x.png", "/images/x.png" and "./images/x.png"
        /// all give InstallLocation/images/x.png; %DEFAULT_ROOT% and %CURRENT_ENV% name the storage root and the
        /// current environment's folder; full paths (in local storage or existing) and URLs are kept.
        /// </summary>
        public static string RelativePathToFullPath(this string relativePath, bool allowNullParam = false, bool forWebView = false, bool isViewing = false, bool shouldAppendTrailingSlash = false)
        {
            if (string.IsNullOrEmpty(relativePath))
                return allowNullParam ? null : string.Empty;

            string storageRoot = FileSystem.Current.LocalStorage.Path;
            string path = relativePath.Replace(Prefixes.DEFAULT_ROOT, storageRoot)
                .Replace(Prefixes.CURRENT_ENVIROMENT, Path.Combine(storageRoot, ApplicationSettings.RESTAppId, ApplicationSettings.MCMEnvironmentId));

            bool existingFullPath = Path.IsPathRooted(path) && (File.Exists(path) || Directory.Exists(path));
            if (!path.Contains("://") && !path.StartsWith(storageRoot) && !existingFullPath)
            {
                string root = Forms.App.installer?.InstallLocation ?? storageRoot;
                path = Path.Combine(root, CleanFilePathForIOCombine(path));
            }

            if (shouldAppendTrailingSlash && !path.EndsWith("/"))
                path += "/";

            return (forWebView || isViewing) && !path.Contains("://") ? "file://" + path : path;
        }

        /// <summary>
        /// Drops what would make Path.Combine ignore its first argument: "./a/b" and "/a/b" give "a/b".
        /// </summary>
        public static string CleanFilePathForIOCombine(this string path)
        {
            if (string.IsNullOrEmpty(path))
                return string.Empty;
            return RemoveLeadingSlash(path.StartsWith("./") || path.StartsWith(".\\") ? path.Substring(1) : path).Replace('\\', '/');
        }

        public static string RemoveLeadingDot(this string path) => string.IsNullOrEmpty(path) ? path : path.TrimStart('.');

        public static string RemoveLeadingSlash(this string path) => string.IsNullOrEmpty(path) ? path : path.TrimStart('/', '\\');

        /// <summary>
        /// emcms://host/app/env/file.pdf gives the file key app/env/file.pdf; any other url gives an empty string.
        /// </summary>
        public static string UrlToS3Key(this string url)
        {
            string protocol = Protocols.EMCMS + Protocols.DELIMITER;
            if (string.IsNullOrEmpty(url) || !url.StartsWith(protocol, StringComparison.OrdinalIgnoreCase))
                return string.Empty;

            string hostAndPath = url.Substring(protocol.Length);
            int pathIndex = hostAndPath.IndexOf('/');
            return Uri.UnescapeDataString(pathIndex >= 0 ? hostAndPath.Substring(pathIndex + 1) : hostAndPath).TrimStart('/');
        }

        public static async Task<IList<IFile>> GetAllFileInfosInFolderByExtension(string folderPath, string extension)
        {
            IFolder folder = await FileSystem.Current.GetFolderFromPathAsync(folderPath);
            if (folder == null)
                return new List<IFile>();

            string suffix = "." + extension.TrimStart('.');
            return (await folder.GetFilesAsync()).Where(f => f.Name.EndsWith(suffix, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public static async Task<bool> TutorialsExist()
        {
            return await FileSystem.Current.GetFolderFromPathAsync(RelativePathToFullPath(ApplicationSettings.TutorialResourcesLocation)) != null;
        }
        #endregion

        #region Embedded resources
        static Assembly ResourceAssembly => typeof(WelrodexShared).GetTypeInfo().Assembly;

        /// <summary>
        /// The full name of the first embedded resource whose name ends with resourceName, or an empty string.
        /// </summary>
        public static string GetFirstMatchingEmbeddedResourceIdentifier(string resourceName)
        {
            return ResourceAssembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(resourceName, StringComparison.Ordinal)) ?? string.Empty;
        }

        public static Stream GetSharedFileStreamForFile(string resourceName)
        {
            string identifier = GetFirstMatchingEmbeddedResourceIdentifier(resourceName);
            return string.IsNullOrEmpty(identifier) ? null : ResourceAssembly.GetManifestResourceStream(identifier);
        }

        public static string GetEmbeddedResourceTextContent(string resourceName)
        {
            using (Stream stream = GetSharedFileStreamForFile(resourceName))
            {
                if (stream == null)
                    return null;
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Copies the embedded resource WELRODEX.{folder}{fileName} to destination; without overwrite an existing file is kept.
        /// </summary>
        public static async Task CopyFileToLocation(string fileName, string resourceFolder, string destination, bool overwrite = true)
        {
            if (!overwrite && File.Exists(destination))
                return;

            using (Stream readStream = GetSharedFileStreamForFile(ResourcePrefix + resourceFolder + fileName))
            {
                if (readStream == null)
                    throw new FileNotFoundException("Resource ending with " + resourceFolder + fileName + " not found.");

                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                using (var writeStream = new FileStream(destination, FileMode.Create, System.IO.FileAccess.Write))
                    await readStream.CopyToAsync(writeStream);
            }
        }

        public static Task CopyFileToLocation(string resourceName, string destination, bool overwrite) => CopyFileToLocation(resourceName, string.Empty, destination, overwrite);

        public static async Task<IFile> CopyEmbededFileToLocalResources(string resourceName)
        {
            string destination = Path.Combine(FileSystem.Current.LocalStorage.Path, resourceName);
            await CopyFileToLocation(resourceName, destination, true);
            return await FileSystem.Current.GetFileFromPathAsync(destination);
        }

        public static async Task CopyFileTo(IFile file, IFolder folder)
        {
            IFile target = await folder.CreateFileAsync(file.Name, CreationCollisionOption.ReplaceExisting);
            ReadWriteStream(await file.OpenAsync(PCLStorage.FileAccess.Read), await target.OpenAsync(PCLStorage.FileAccess.ReadAndWrite));
        }

        static IEnumerable<string> AssetGroup(string group) => ResourceAssembly.GetManifestResourceNames()
            .Where(n => n.StartsWith(ResourcePrefix + group + ".", StringComparison.Ordinal) && !n.StartsWith(ResourcePrefix + "ExpansionAssets.Documents.", StringComparison.Ordinal));

        public static int GetNumberOfInstallationFiles() => AssetGroup("RequiredAssets").Concat(AssetGroup("StreamingAssets")).Concat(AssetGroup("ExpansionAssets")).Count();

        public static Task CopyRequiredAssetsToFolder(string folder, Action onFileInstall) => CopyAssetGroupToFolder("RequiredAssets", folder, onFileInstall);

        public static Task CopyStreamingAssetsToFolder(string folder, Action onFileInstall) => CopyAssetGroupToFolder("StreamingAssets", folder, onFileInstall);

        /// <summary>
        /// The expansion assets embedded in the app; their Documents are cached one by one when opened.
        /// </summary>
        public static Task CopyExpansionToFolder(string folder, Action onFileInstall) => CopyAssetGroupToFolder("ExpansionAssets", folder, onFileInstall);

        /// <summary>
        /// Every resource WELRODEX.{group}.a.b.name.ext is written to folder/a/b/name.ext.
        /// </summary>
        static async Task CopyAssetGroupToFolder(string group, string folder, Action onFileInstall)
        {
            foreach (string resource in AssetGroup(group).ToList())
            {
                string relative = resource.Substring(ResourcePrefix.Length + group.Length + 1);
                int extensionIndex = relative.LastIndexOf('.');
                string withoutExtension = extensionIndex > 0 ? relative.Substring(0, extensionIndex) : relative;
                string extension = extensionIndex > 0 ? relative.Substring(extensionIndex) : string.Empty;

                await CopyFileToLocation(resource.Substring(ResourcePrefix.Length), Path.Combine(folder, withoutExtension.Replace('.', '/') + extension), true);
                onFileInstall?.Invoke();
            }
        }
        #endregion

        #region Streams and files
        /// <summary>
        /// Copies everything from readStream to writeStream and closes both.
        /// </summary>
        public static void ReadWriteStream(Stream readStream, Stream writeStream)
        {
            using (readStream)
            using (writeStream)
            {
                readStream.CopyTo(writeStream);
            }
        }

        /// <summary>
        /// Copies in chunks, reporting progress when the length is known and stopping when cancelled; closes both streams.
        /// </summary>
        public static async Task ReadWriteStreamAsync(Stream readStream, Stream writeStream, IProgress<ReadWriteProgress> progress, CancellationToken cancellationToken)
        {
            using (readStream)
            using (writeStream)
            {
                long total = readStream.CanSeek ? readStream.Length : 0;
                long done = 0;
                byte[] buffer = new byte[81920];
                int read;
                while ((read = await readStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
                {
                    await writeStream.WriteAsync(buffer, 0, read, cancellationToken);
                    done += read;
                    if (total > 0)
                        progress?.Report(new ReadWriteProgress(done, total));
                }
            }
        }

        public static async Task<string> ConvertFileToBase64String(string filePath)
        {
            IFile file = await FileSystem.Current.GetFileFromPathAsync(filePath);
            if (file == null)
                return string.Empty;
            using (Stream stream = await file.OpenAsync(PCLStorage.FileAccess.Read))
            using (var memory = new MemoryStream())
            {
                await stream.CopyToAsync(memory);
                return Convert.ToBase64String(memory.ToArray());
            }
        }

        /// <summary>
        /// The completion record mailed to the course's recipient: the course, the learner's DOD id, the completion
        /// date and the best score of each questionnaire.
        /// </summary>
        public static async Task<XDocument> GetCourseCompletionXml(string doid, Guid courseCompletionId, DateTime completionDate, bool presentedModally)
        {
            var scores = await QuestionnaireScoreLib.GetAllHighestRecordedQuestionnaireScoresAsync() ?? new List<Data.Models.QuestionnaireScore>();

            return new XDocument(
                new XElement("CourseCompletion",
                    new XElement("CourseCompletionId", courseCompletionId),
                    new XElement("CourseNumber", ApplicationSettings.CourseNumber ?? string.Empty),
                    new XElement("CourseTitle", ApplicationSettings.CourseTitle ?? string.Empty),
                    new XElement("DodId", doid),
                    new XElement("CompletionDate", completionDate.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)),
                    new XElement("QuestionnaireScores",
                        scores.Select(x => new XElement("QuestionnaireScore",
                            new XAttribute("QuestionnaireId", x.QuestionnaireId),
                            new XAttribute("QuestionnaireName", x.QuestionnaireName ?? string.Empty),
                            new XAttribute("Score", x.Score))))));
        }
        #endregion

        #region Text
        public static string HtmlDecode(string text) => WebUtility.HtmlDecode(text);

        public static string UrlDecode(string text) => WebUtility.UrlDecode(text);

        /// <summary>
        /// Escapes quotes for a value written inside a JavaScript string: it's gives it\'s.
        /// </summary>
        public static string EscapeQuotes(string text) => text?.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"");

        public static string ToTitleCase(this string text) => string.IsNullOrEmpty(text) ? string.Empty : CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text);

        /// <summary>
        /// Turns the escaped characters of a content system text ("\u00e9", "&amp;", "&#233;") into the characters themselves.
        /// </summary>
        public static string ParseEMCMSUnicodeChars(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            return WebUtility.HtmlDecode(Regex.Replace(text, @"\\u([0-9A-Fa-f]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString()));
        }

        /// <summary>
        /// 0 gives "A", 25 gives "Z", 26 gives "AA".
        /// </summary>
        public static string MapIntToUpperLetter(int index)
        {
            string letters = string.Empty;
            for (int i = index; i >= 0; i = i / 26 - 1)
                letters = (char)('A' + i % 26) + letters;
            return letters;
        }

        /// <summary>
        /// Only the digits of a phone number: "+1 (555) 123-4567" gives "15551234567".
        /// </summary>
        public static string GetCleanPhoneLink(string phoneNumber) => string.IsNullOrEmpty(phoneNumber) ? string.Empty : new string(phoneNumber.Where(char.IsDigit).ToArray());

        /// <summary>
        /// A byte count in its largest unit, e.g. 1536 with one decimal gives "1.5 KB".
        /// </summary>
        public static string GetSizeUnits(long byteCount, int decimals)
        {
            string[] suffixes = { "B", "KB", "MB", "GB", "TB" };
            if (byteCount == 0)
                return "0 B";
            int place = Math.Min(suffixes.Length - 1, (int)Math.Floor(Math.Log(Math.Abs(byteCount), 1024)));
            return Math.Round(byteCount / Math.Pow(1024, place), decimals) + " " + suffixes[place];
        }

        public static Guid HashStringToGuid(string text)
        {
            using (MD5 md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)));
        }

        /// <summary>
        /// A shuffled copy of the list (Fisher-Yates); the list itself keeps its order.
        /// </summary>
        public static List<T> Shuffle<T>(this IList<T> list)
        {
            var shuffled = new List<T>(list);
            for (int i = shuffled.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1);
                T swap = shuffled[i];
                shuffled[i] = shuffled[j];
                shuffled[j] = swap;
            }
            return shuffled;
        }

        static readonly Random random = new Random();
        #endregion
    }
}
