/*
 * The app's platform services on Android (INativeOperations). What goes to another app (browser, mail,
 * dialer, file viewer, share sheet, store) leaves as an Intent; files are handed over through the app's
 * FileProvider. Storage lies in the app's folder of the shared storage; PDFs are filled and cut with
 * iTextSharp, images resized with SkiaSharp, and background work runs in DoActionInBackgroundIntentService.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views.InputMethods;
using Android.Webkit;
using iTextSharp.text.pdf;
using PCLStorage;
using SkiaSharp;
using WELRODEX.Abstractions;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebViews;
using Xamarin.Forms;
using Application = Android.App.Application;
using FileAccess = PCLStorage.FileAccess;
using Page = Xamarin.Forms.Page;

[assembly: Dependency(typeof(WELRODEX.Droid.NativeOperations))]

namespace WELRODEX.Droid
{
    /// <summary>
    /// Shared code gets this class as INativeOperations through Xamarin.Forms' DependencyService,
    /// via the assembly attribute above. Its only state is the shared HttpClient, the static
    /// BackgroundCachedAction and the NetworkActivityIndicator flag. Every activity Intent goes
    /// through Start, from the application context.
    /// </summary>
    public class NativeOperations : INativeOperations
    {
        /// <summary>
        /// One client serves every download here across all calls, since HttpClient is meant to be
        /// reused rather than created per request.
        /// </summary>
        static readonly HttpClient httpClient = new HttpClient();

        /// <summary>The work DoActionInBackground hands to DoActionInBackgroundIntentService.</summary>
        public static Func<Task> BackgroundCachedAction { get; private set; }

        /// <summary>
        /// This is the application context, not an activity, so starting activities from it needs
        /// the NewTask flag that Start adds.
        /// </summary>
        static Context Context => Application.Context;

        /// <summary>
        /// Must equal the authority of the FileProvider the app declares, or GetUriForFile in
        /// FileUri cannot resolve it.
        /// </summary>
        static string FileProviderAuthority => Context.PackageName + ".fileprovider";

        public string AppPackageId => Context.PackageName;

        /// <summary>
        /// VersionName is the readable version string, not the integer version code.
        /// </summary>
        public string AppVersion => Context.PackageManager.GetPackageInfo(Context.PackageName, 0).VersionName;

        /// <summary>The app's folder in the shared storage (Android/data/PACKAGE/files).</summary>
        public string ExternalStoragePath => Context.GetExternalFilesDir(null).AbsolutePath;

        /// <summary>
        /// Only the fully mounted, writable state counts; a read-only mount or a removed card gives
        /// false.
        /// </summary>
        public bool ExternalStorageAvailable => Android.OS.Environment.ExternalStorageState == Android.OS.Environment.MediaMounted;

        /// <summary>Android shows no network activity indicator; the value is only kept.</summary>
        public bool NetworkActivityIndicator { get; set; }

        public void KillApp()
        {
            // Ends the process at once, without finishing activities or running their lifecycle
            // callbacks.
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        /// <summary>A back that the app's pages hand on: the activity closes, as Android's back does past the app (OnBackPressed would give it to the pages again).</summary>
        public void DoNativeBackButton()
        {
            MainActivity.Instance.RunOnUiThread(() => MainActivity.Instance.Finish());
        }

        public void HideKeyboard()
        {
            var activity = MainActivity.Instance;
            // With no current activity the cast gives null and nothing happens. With no focused
            // view, a null token is passed on.
            var inputMethodManager = activity?.GetSystemService(Context.InputMethodService) as InputMethodManager;
            inputMethodManager?.HideSoftInputFromWindow(activity.CurrentFocus?.WindowToken, HideSoftInputFlags.None);
        }

        public void CheckAndCreateExternaDirectory()
        {
            // Creates the folder and any missing parents; an existing folder is left as it is.
            Directory.CreateDirectory(ExternalStoragePath);
        }

        /// <summary>Whether the Android release is at least majorVersion.minorVersion.</summary>
        public bool CheckSystemVersion(int majorVersion, int minorVersion)
        {
            // Parts that are not numbers count as 0. Example: release "8.1.0" gives [8,1,0], so
            // (8,0) is true and (8,2) false. A release "10" has no minor part, which
            // ElementAtOrDefault reads as 0.
            var parts = Build.VERSION.Release.Split('.').Select(p => int.TryParse(p, out var n) ? n : 0).ToArray();
            var major = parts.ElementAtOrDefault(0);
            return major > majorVersion || (major == majorVersion && parts.ElementAtOrDefault(1) >= minorVersion);
        }

        /// <summary>
        /// The raw dpi number (for instance 480) is cast straight to ScreenDensity with no mapping.
        /// </summary>
        public ScreenDensity GetScreenDensity() => (ScreenDensity)(int)Context.Resources.DisplayMetrics.DensityDpi;

        public void OpenUrlExternally(string url)
        {
            // A url that no installed app can view makes StartActivity throw
            // ActivityNotFoundException.
            Start(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
        }

        public void OpenFileExternally(string filePath, string mimeType)
        {
            var intent = new Intent(Intent.ActionView);
            // An explicit mimeType wins; otherwise the type is guessed from the file's extension.
            intent.SetDataAndType(FileUri(filePath), mimeType ?? MimeType(filePath));
            // The receiving app cannot read the FileProvider content URI without this grant.
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            Start(intent);
        }

        public void ShareFileExternally(Page callingPage, string filePath, ToolbarItem anchorItem)
        {
            var intent = new Intent(Intent.ActionSend);
            intent.SetType(MimeType(filePath));
            intent.PutExtra(Intent.ExtraStream, FileUri(filePath));
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            // The chooser lists the apps every time, even if the user set a default for this type.
            Start(Intent.CreateChooser(intent, "Share"));
        }

        public void CallPhoneNumber(string phoneNumber)
        {
            // ACTION_DIAL only fills in the dialler and the user still presses call, so no call
            // permission is needed.
            Start(new Intent(Intent.ActionDial, Android.Net.Uri.Parse("tel:" + phoneNumber)));
        }

        public Task ComposeEmail(string recipient, string subject = null, string body = null)
        {
            // ACTION_SENDTO with a mailto: URI limits the choice to mail apps. The subject and
            // body go as extras only when given.
            var intent = new Intent(Intent.ActionSendto, Android.Net.Uri.Parse("mailto:" + recipient));
            if (subject != null)
                intent.PutExtra(Intent.ExtraSubject, subject);
            if (body != null)
                intent.PutExtra(Intent.ExtraText, body);
            Start(intent);
            return Task.CompletedTask;
        }

        /// <summary>Hands the mail to a mail app; Android tells nothing of its sending, so success means the mail app has it.</summary>
        public Task ComposeEmail(string[] recipients, string subject, string body, EmailAttachment[] attachments, Action onSuccess, Action<string> onFailure, Action onCancel)
        {
            // Each attachment becomes a FileProvider content URI, and null attachments count as
            // none.
            var files = (attachments ?? new EmailAttachment[0]).Select(a => (IParcelable)FileUri(a.FilePath)).ToList();
            // Example: two attachments choose ACTION_SEND_MULTIPLE with the URIs as a list extra.
            // One attachment or none use ACTION_SEND, and a single attachment goes as one stream
            // extra.
            var intent = new Intent(files.Count > 1 ? Intent.ActionSendMultiple : Intent.ActionSend);
            intent.SetType("message/rfc822");
            intent.PutExtra(Intent.ExtraEmail, recipients);
            intent.PutExtra(Intent.ExtraSubject, subject);
            intent.PutExtra(Intent.ExtraText, body);
            if (files.Count == 1)
                intent.PutExtra(Intent.ExtraStream, files[0]);
            else if (files.Count > 1)
                intent.PutParcelableArrayListExtra(Intent.ExtraStream, files);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            try
            {
                // onSuccess runs as soon as the chooser has started, before the user picks an app.
                // Only a missing activity reaches onFailure.
                Start(Intent.CreateChooser(intent, "Send email:"));
                onSuccess?.Invoke();
            }
            catch (ActivityNotFoundException e)
            {
                onFailure?.Invoke(e.Message);
            }
            return Task.CompletedTask;
        }

        public Task ComposeEmail(string[] recipients, string subject, string body, string attachmentPath, string attachmentMimeType, Action onSuccess, Action<string> onFailure, Action onCancel)
        {
            // A null or empty path means no attachment; the call then goes on to the array
            // overload.
            var attachments = string.IsNullOrEmpty(attachmentPath) ? new EmailAttachment[0] : new[] { new EmailAttachment(attachmentPath, attachmentMimeType) };
            return ComposeEmail(recipients, subject, body, attachments, onSuccess, onFailure, onCancel);
        }

        public void LoadAppRatings()
        {
            try
            {
                // The market: scheme opens the store app. A device without one throws
                // ActivityNotFoundException, and the listing's web page is opened instead.
                Start(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + AppPackageId)));
            }
            catch (ActivityNotFoundException)
            {
                OpenUrlExternally(GetAppStoreUrl(GetAppStoreId()));
            }
        }

        /// <summary>On Google Play the app's id is its package name.</summary>
        public string GetAppStoreId() => AppPackageId;

        public string GetAppStoreUrl(string appStoreId) => "https://play.google.com/store/apps/details?id=" + appStoreId;

        /// <summary>
        /// Free bytes on the internal data partition; the next method measures the shared storage
        /// instead.
        /// </summary>
        public long GetAvailableStorageSpace() => new StatFs(Android.OS.Environment.DataDirectory.Path).AvailableBytes;

        public long GetAvailableExternalStorageSpace() => new StatFs(Android.OS.Environment.ExternalStorageDirectory.Path).AvailableBytes;

        /// <summary>
        /// Throws FileNotFoundException when the file does not exist.
        /// </summary>
        public long GetFileSize(string filePath) => new FileInfo(filePath).Length;

        /// <summary>The file's MD5 as lower-case hex, the form of the content server's ETags.</summary>
        public async Task<string> GetMD5FileChecksum(IFile file)
        {
            // ComputeHash reads the stream to its end. The x2 format gives lower case, unlike the
            // upper-case X2 hex used in Certificate.
            using (var stream = await file.OpenAsync(FileAccess.Read))
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(stream).Select(b => b.ToString("x2")));
        }

        /// <summary>A zip at zipFilePath holding the source file under its name (an earlier zip there is replaced).</summary>
        public async Task<IFile> ZipFileToLocation(string sourceFilePath, string zipFilePath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(zipFilePath));
            // ZipArchiveMode.Create cannot open an existing file, so an old zip is removed first.
            // File.Delete does nothing when no file is there.
            File.Delete(zipFilePath);
            using (var archive = System.IO.Compression.ZipFile.Open(zipFilePath, System.IO.Compression.ZipArchiveMode.Create))
                archive.CreateEntryFromFile(sourceFilePath, Path.GetFileName(sourceFilePath));
            return await PCLStorage.FileSystem.Current.GetFileFromPathAsync(zipFilePath);
        }

        /// <summary>The image scaled down to fit width x height at the scale given, as JPEG; data that is no image is returned as it is.</summary>
        public byte[] ResizeImage(byte[] imageData, float width, float height, int scale)
        {
            // Decode returns null for data it cannot read as an image; such data goes back
            // unchanged.
            using (var original = SKBitmap.Decode(imageData))
            {
                if (original == null)
                    return imageData;
                // The ratio never exceeds 1, so images only ever shrink. Example: a 2000x1000
                // image with width 300, height 300 and scale 2 gives 600/2000 = 0.3 and 600/1000 =
                // 0.6. The smaller ratio, 0.3, yields 600x300.
                var ratio = Math.Min(1, Math.Min(width * scale / original.Width, height * scale / original.Height));
                // Math.Max keeps each side at least one pixel when rounding would make it 0.
                var size = new SKImageInfo(Math.Max(1, (int)Math.Round(original.Width * ratio)), Math.Max(1, (int)Math.Round(original.Height * ratio)));
                // An image that already fits is still re-encoded as JPEG at quality 90, which
                // drops any transparency.
                using (var resized = original.Resize(size, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear)))
                using (var image = SKImage.FromBitmap(resized))
                using (var data = image.Encode(SKEncodedImageFormat.Jpeg, 90))
                    return data.ToArray();
            }
        }

        /// <summary>The course's certificate template with the learner's name, e-mail and rank, the course and its completion date filled in.</summary>
        public async Task<IFile> CreateCourseCompletionPdfCertificate(string templatePath, string filePath, string certificateName, string email, string rank)
        {
            var completion = CourseCompletionInfo.CurrentCourseInfo;
            // With no completion info, or with its date unset, the current date and time is
            // printed.
            var completionDate = completion != null && completion.CompletionDateIsSet ? completion.CompletionDate : DateTime.Now;
            // These names must match form fields in the template, or the values do not appear.
            FillPdf(templatePath, filePath, new[]
            {
                ("Name", certificateName),
                ("Email", email),
                ("Rank", rank),
                ("CourseTitle", ApplicationSettings.CourseTitle),
                ("CourseNumber", ApplicationSettings.CourseNumber),
                ("CompletionDate", completionDate.ToString(ApplicationSettings.CompletionCertificateCompletionDateFormat))
            });
            return await PCLStorage.FileSystem.Current.GetFileFromPathAsync(filePath);
        }

        /// <summary>The form's PDF template with each saved answer in the field named after its question; photos have no text and are left out.</summary>
        public async Task<IFile> CreateFormPdf(FormInstance formInstance)
        {
            // Answers are loaded first. Each answer's QuestionId is used as the PDF field name, so
            // template fields must carry the question ids.
            var values = await FormValueLib.GetFormValuesForFormInstanceAsync(formInstance);
            FillPdf(formInstance.PdfTemplateFullPath, formInstance.FilledPdfTemplateFullPath,
                values.Where(v => v.Type != FormValue.ValueType.photo).Select(v => (v.QuestionId, v.Value)).ToArray());
            return await PCLStorage.FileSystem.Current.GetFileFromPathAsync(formInstance.FilledPdfTemplateFullPath);
        }

        /// <summary>The pages the content names (ContentPages, e.g. "2-4,7") cut from the source PDF; all of it when it names none.</summary>
        public async Task<IFile> GetSubDocumentFromContentAndSource(Content parentContent, string sourcePath, string targetPath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
            // The reader opens the whole source; SelectPages below then narrows it to the listed
            // pages.
            var reader = new PdfReader(sourcePath);
            try
            {
                // Null content or blank ContentPages copies every page.
                if (!string.IsNullOrWhiteSpace(parentContent?.ContentPages))
                    reader.SelectPages(parentContent.ContentPages);
                using (var output = new FileStream(targetPath, FileMode.Create, System.IO.FileAccess.Write))
                    new PdfStamper(reader, output).Close();
            }
            finally
            {
                // Runs even when SelectPages or writing throws, so the source file is always
                // released.
                reader.Close();
            }
            return await PCLStorage.FileSystem.Current.GetFileFromPathAsync(targetPath);
        }

        /// <summary>
        /// ExpansionManager's result is passed back unchanged.
        /// </summary>
        public bool CacheDocumentFromExpansion(Document document) => ExpansionManager.CacheDocument(document);

        public async Task SaveUrlDataToFile(string url, string filePath)
        {
            // The whole body is held in memory before writing. A failure status throws here,
            // before the folder or the file is touched.
            var data = await httpClient.GetByteArrayAsync(url);
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllBytes(filePath, data);
        }

        /// <summary>Downloads to savePath (the file itself, or its folder when it names another file), reporting the percentage done.</summary>
        public async Task DownloadFileInBackground(string sourceURL, string fileName, string savePath, Action<int> onPercentageUpdate, object cancellationToken)
        {
            // The token arrives as object. Anything that is not a CancellationToken, null
            // included, means no cancellation.
            var token = cancellationToken is CancellationToken given ? given : CancellationToken.None;
            // The comparison ignores case. Example: fileName "a.pdf" with savePath
            // ".../docs/a.pdf" writes that path, while savePath ".../docs" writes
            // ".../docs/a.pdf".
            var target = string.Equals(Path.GetFileName(savePath), fileName, StringComparison.OrdinalIgnoreCase) ? savePath : Path.Combine(savePath, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            onPercentageUpdate?.Invoke(0);
            // ResponseHeadersRead returns once the headers arrive, so the body streams through the
            // loop below instead of being buffered whole.
            using (var response = await httpClient.GetAsync(sourceURL, HttpCompletionOption.ResponseHeadersRead, token))
            {
                // A failure status throws here, after the target folder exists but before the file
                // is created.
                response.EnsureSuccessStatusCode();
                var length = response.Content.Headers.ContentLength;
                using (var input = await response.Content.ReadAsStreamAsync())
                using (var output = File.Create(target))
                {
                    var buffer = new byte[81920];
                    long done = 0;
                    int read;
                    while ((read = await input.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                    {
                        await output.WriteAsync(buffer, 0, read, token);
                        done += read;
                        // Without a known positive length, only 0 and 100 are reported. Example:
                        // 40,960 of 81,920 bytes gives 100*40960/81920 = 50. The math runs in
                        // long, so large files don't overflow before the cast.
                        if (length > 0)
                            onPercentageUpdate?.Invoke((int)(100 * done / length.Value));
                    }
                }
            }
            // Sent even when the loop already reported 100, so callers may receive 100 twice.
            onPercentageUpdate?.Invoke(100);
        }

        /// <summary>Runs the work in DoActionInBackgroundIntentService, off the main thread; it returns once the service has it.</summary>
        public Task DoActionInBackground(Func<Task> action)
        {
            // The service picks the action up from this static property. A second call made before
            // it does replaces the first action.
            BackgroundCachedAction = action;
            // StartService only asks for the service to start; the action itself runs later inside
            // the service.
            Context.StartService(new Intent(Context, typeof(DoActionInBackgroundIntentService)));
            return Task.CompletedTask;
        }

        public void SetReferenceToClientHandler(IHtmlWebViewClientHandler clientHandler)
        {
            // The handler is kept on the current MainActivity, so MainActivity.Instance must be
            // set before this call.
            MainActivity.Instance.clientHandler = clientHandler;
        }

        static void Start(Intent intent)
        {
            // Android refuses to start an activity from a non-activity context without
            // FLAG_ACTIVITY_NEW_TASK.
            intent.AddFlags(ActivityFlags.NewTask);
            Context.StartActivity(intent);
        }

        static Android.Net.Uri FileUri(string filePath) =>
            Android.Support.V4.Content.FileProvider.GetUriForFile(Context, FileProviderAuthority, new Java.IO.File(filePath));

        static string MimeType(string filePath) =>
            MimeTypeMap.Singleton.GetMimeTypeFromExtension(MimeTypeMap.GetFileExtensionFromUrl(filePath)) ?? "*/*";

        static void FillPdf(string templatePath, string outputPath, (string Field, string Value)[] values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(outputPath));
            var reader = new PdfReader(templatePath);
            try
            {
                using (var output = new FileStream(outputPath, FileMode.Create, System.IO.FileAccess.Write))
                {
                    var stamper = new PdfStamper(reader, output);
                    foreach (var (field, value) in values)
                        stamper.AcroFields.SetField(field, value ?? string.Empty);
                    // Close writes the filled PDF into output, so it must run before the stream is
                    // disposed.
                    stamper.Close();
                }
            }
            finally
            {
                // The reader is closed even when filling or writing fails, which releases the
                // template file.
                reader.Close();
            }
        }
    }
}
