// Contract for the platform services the shared code asks of each app head (resolved through XLabs Resolver and DependencyService).
using System;
using System.Threading.Tasks;
using PCLStorage;
using WELRODEX.Data.Models;
using WELRODEX.Utilities;
using WELRODEX.WebViews;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;

namespace WELRODEX.Abstractions
{
    /// <summary>
    /// The shared code reaches each member only through this signature. AppConfiguration is one
    /// caller, and its usage shows the units and flows below.
    /// </summary>
    public interface INativeOperations
    {
        string AppPackageId { get; }
        string AppVersion { get; }
        /// <summary>
        /// AppConfiguration.StorageLocation uses this as the root for PDF packages and for packages
        /// written under the external-storage setting.
        /// </summary>
        string ExternalStoragePath { get; }
        bool ExternalStorageAvailable { get; }
        bool NetworkActivityIndicator { get; set; }

        void KillApp();
        void DoNativeBackButton();
        void HideKeyboard();
        void CheckAndCreateExternaDirectory();
        bool CheckSystemVersion(int majorVersion, int minorVersion);
        ScreenDensity GetScreenDensity();

        void OpenUrlExternally(string url);
        void OpenFileExternally(string filePath, string mimeType);
        void ShareFileExternally(Page callingPage, string filePath, ToolbarItem anchorItem);
        void CallPhoneNumber(string phoneNumber);
        Task ComposeEmail(string recipient, string subject = null, string body = null);
        Task ComposeEmail(string[] recipients, string subject, string body, EmailAttachment[] attachments, Action onSuccess, Action<string> onFailure, Action onCancel);
        Task ComposeEmail(string[] recipients, string subject, string body, string attachmentPath, string attachmentMimeType, Action onSuccess, Action<string> onFailure, Action onCancel);

        void LoadAppRatings();
        string GetAppStoreId();
        string GetAppStoreUrl(string appStoreId);

        /// <summary>
        /// CheckAvailableSpace calls this or the external variant, chosen by the same user setting.
        /// The result must be strictly greater than EstimatedNeededSize, both in bytes, or the
        /// install stops.
        /// </summary>
        long GetAvailableStorageSpace();
        long GetAvailableExternalStorageSpace();
        long GetFileSize(string filePath);
        /// <summary>
        /// VerifyDownloadedContent compares the returned text with the package ETag using plain
        /// Equals. Any difference fails the install.
        /// </summary>
        Task<string> GetMD5FileChecksum(IFile file);
        Task<IFile> ZipFileToLocation(string sourceFilePath, string zipFilePath);
        byte[] ResizeImage(byte[] imageData, float width, float height, int scale);

        Task<IFile> CreateCourseCompletionPdfCertificate(string templatePath, string filePath, string certificateName, string email, string rank);
        Task<IFile> CreateFormPdf(FormInstance formInstance);
        Task<IFile> GetSubDocumentFromContentAndSource(Content parentContent, string sourcePath, string targetPath);
        bool CacheDocumentFromExpansion(Document document);
        Task SaveUrlDataToFile(string url, string filePath);
        /// <summary>
        /// The token is typed object, as in AppConfiguration.Download. There a null becomes the
        /// default token and any other value is cast to CancellationToken.
        /// </summary>
        Task DownloadFileInBackground(string sourceURL, string fileName, string savePath, Action<int> onPercentageUpdate, object cancellationToken);
        /// <summary>
        /// DownloadAndInstall awaits this call and then also awaits a completion source set inside
        /// the action, so it learns the outcome from the action itself.
        /// </summary>
        Task DoActionInBackground(Func<Task> action);

        void SetReferenceToClientHandler(IHtmlWebViewClientHandler clientHandler);
    }
}
