/*
 * Document is a stored description of a file: a display name, plus either a file name and
 * extension or a location. Computed properties derive the places the file may live: an
 * expansion-file path, an embedded-resource name, a path in the installed configuration, and the
 * local cache path. OnClick validates the record, asks for storage permission on newer Android,
 * and fetches the file into CachePath from the first source that applies. It then has native code
 * derive a working PDF for the parent content, signals completion, and opens the result externally
 * on Android or in a preview page elsewhere. EMCMSConfiguration is in-memory state set during a
 * click, and once set it redirects CachePath.
 */
using System;
using System.IO;
using Route = WELRODEX.Dynamic.Route;
using WELRODEX.Dynamic;
using WELRODEX.Utilities;
using WELRODEX.Data.Lib;
using WELRODEX.Settings;
using XLabs.Platform.Services;
using WELRODEX.WebServices;
using WELRODEX.Abstractions;
using XLabs.Ioc;
using PCLStorage;
using WELRODEX.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using WELRODEX.Forms.Pages;
using WELRODEX.Forms;
using SQLite;

namespace WELRODEX.Data.Models
{
	/// <summary>
	/// Document.
	/// </summary>
	public class Document : WelrodexClickListener
	{

		public Document()
		{
			DocumentId = Guid.Empty;
		}

		#region Properties
		/// <summary>
		/// Gets or sets the document identifier.
		/// </summary>
		/// <value>The document identifier.</value>
		[PrimaryKey]
		public Guid DocumentId { get; set; }

		/// <summary>
		/// Gets or sets the name of the document display.
		/// </summary>
		/// <value>The name of the document display.</value>
		public String DocumentDisplayName { get; set; }

		/// <summary>
		/// Gets or sets the name of the document file.
		/// </summary>
		/// <value>The name of the document file.</value>
		public String DocumentFileName { get; set; }

		/// <summary>
		/// Gets or sets the document extension.
		/// </summary>
		/// <value>The document extension.</value>
		public String DocumentExtension { get; set; }

		/// <summary>
		/// Gets or sets the document location.
		/// </summary>
		/// <value>The document location.</value>
		public String DocumentLocation { get; set; }

		public Boolean DocumentIsDefaultResource { get; set; }
		#endregion

		public async Task<Guid> AddAsync()
		{
			return await DocumentLib.AddDocumentAsync(this);
		}
		#region Computed
		/// <summary>
		/// With a file name, the extension is appended ("guide" + "pdf" gives "guide.pdf"). Without
		/// one, the last segment of DocumentLocation is used ("manuals/guide.pdf" gives
		/// "guide.pdf").
		/// </summary>
		[Ignore]
		public string FileName
		{
			get
			{
				if (string.IsNullOrEmpty(DocumentFileName))
				{
					return Path.GetFileName(DocumentLocation);
				}
				else
				{
					return DocumentFileName + "." + DocumentExtension;
				}

			}
		}

		/// <summary>
		/// Web or empty locations put the file directly under ExpansionAssets/Documents. A local
		/// location has one trailing slash and one leading slash trimmed: "/manuals/" becomes
		/// "manuals", giving ExpansionAssets/Documents/manuals/guide.pdf.
		/// </summary>
		[Ignore]
		public string ExpansionPath
		{
			get
			{
				if(String.IsNullOrEmpty(DocumentLocation) || DocumentLocation.StartsWith("http")){
					return System.IO.Path.Combine("ExpansionAssets", "Documents", FileName);
				}else{
					string candid = DocumentLocation.EndsWith("/") ? DocumentLocation.Substring(0,DocumentLocation.LastIndexOf("/")) : DocumentLocation;
					return System.IO.Path.Combine("ExpansionAssets", "Documents", candid.StartsWith("/") ? candid.Substring(1) : candid, FileName);
				}
			}
		}

		/// <summary>
		/// Once OnClick has set EMCMSConfiguration, the cache path becomes that configuration's
		/// DownloadLocation, not the external-storage folder plus FileName. Later reads of
		/// CachePath within the same click see the change.
		/// </summary>
		[Ignore]
		public string CachePath
		{
			get
			{
				if (EMCMSConfiguration != null)
					return EMCMSConfiguration.DownloadLocation;
				return Path.Combine(CachePathFolder, FileName);
			}
		}

		/// <summary>
		/// This is resolved from the XLabs container on every read; it is the same external storage
		/// folder that OnClick prepares after the permission is granted.
		/// </summary>
		[Ignore]
		public string CachePathFolder
		{
			get
			{
				return Resolver.Resolve<INativeOperations>().ExternalStoragePath;
			}
		}

		[Ignore]
		public string LocationOnResourceManifest
		{
			get
			{
				if(string.IsNullOrEmpty(DocumentLocation) || DocumentLocation.StartsWith("http")) {

					string path = string.Format("ExpansionAssets.Documents.{0}", FileName);
					return path;
				} else {
					
					// Slashes become dots, and doubled dots are collapsed: "/manuals/" gives
					// "ExpansionAssets.Documents..manuals..guide.pdf", which becomes
					// "ExpansionAssets.Documents.manuals.guide.pdf". Replace runs in a single
					// pass, so three dots in a row would still leave two.
					return string.Format("ExpansionAssets.Documents.{0}.{1}", DocumentLocation.Replace("/", "."), FileName).Replace("..", ".");
				}
			}
		}

		[Ignore]
		public string PathOnMCMConfiguration
		{
			get
			{

				//Resolve the bundle resources root path.
				string resourcesPath = ResourceRoot;

				//if the document location is empty, it's path exists in the "documents" folder with the document file name.
				if (string.IsNullOrEmpty(DocumentLocation))
				{
					return Path.Combine(resourcesPath, "documents", FileName);
				}else{
					//otherwise, the location should contain a relative path relative to the mcm base path, or expressed by a variable with tokens.
					if (DocumentIsDefaultResource && !DocumentLocation.StartsWith("%"))
						return Path.Combine(resourcesPath, DocumentLocation.CleanFilePathForIOCombine());
					else return DocumentLocation.RelativePathToFullPath (isViewing: false);
				}
			}
		}

		[Ignore]
		public string ResourceRoot{
			get{
				// The default configuration's assets folder is used only when MCM is enabled and
				// the document is a default resource; otherwise the installer's install location
				// is the root.
				return ApplicationSettings.UseMCM && DocumentIsDefaultResource ? AppConfiguration.DefaultConfiguration.AssetsFolderLocation : WELRODEX.Forms.App.installer.InstallLocation;
			}
		}

		/// <summary>
		/// Derived from DocumentLocation on every read. A non-empty key is what sends OnClick down
		/// the EMCMS download branch.
		/// </summary>
		[Ignore]
		public string EMCMSKey{
			get{
				return DocumentLocation.UrlToS3Key ();
			}
		}
		#endregion
		#region non-model data

		/// <summary>
		/// Kept in memory only for the click flow: the first click with an EMCMS key looks it up,
		/// and later clicks on the same instance reuse it.
		/// </summary>
		AppConfiguration EMCMSConfiguration{get;set;}
		#endregion

		#region WelrodexClickListener implementation
		/// <summary>
		/// When no title override is given, the display name is the default title.
		/// </summary>
		public override string DefaultTitleOverride {
			get {
				return DocumentDisplayName;
			}
		}

		public override async Task OnClick (Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Xamarin.Forms.Page callingPage, Func<Boolean,Task> SetComplete, bool presentedModally = false)
		{

			// Without a file name, the only way to build FileName is a local location, so an empty
			// or web location is rejected before any I/O.
			if (string.IsNullOrEmpty (DocumentFileName) && (string.IsNullOrEmpty (DocumentLocation) || DocumentLocation.StartsWith("http")))
				throw new Exception ("No document file name provided.");

			INativeOperations native = Resolver.Resolve<INativeOperations> ();

			//On Android API 23+, explicit request for storage permissions from the user is neccessary.
			if (WelrodexShared.IsAndroid && WelrodexShared.AndroidApi > 22) {
				// On grant, the external directory is created before anything is written to
				// CachePath. On denial, the click fails with an exception instead of continuing.
				if (await PermissionsManager.RequestStoragePermissionAsync ())
					native.CheckAndCreateExternaDirectory ();
				else
					throw new Exception ("Access to the device storage is required to view the requested document. If you wish to view the selected document, permission must be given to the application to support this function.");
			}

			//On android, installed expansion files are tried first.  Otherwise the document is taken from the EMCMS,
			//from its web address or from the configuration on the device.
			if (!WelrodexShared.IsAndroid || !ApplicationSettings.HasExpansionApk || !native.CacheDocumentFromExpansion(this)) {

				if (!string.IsNullOrEmpty (EMCMSKey)) {

					// The configuration is stored before CachePath is read in the download call,
					// so a found configuration makes the download land at its DownloadLocation.
					AppConfiguration temp = EMCMSConfiguration ?? await AppConfigurationLib.GetAppConfigurationByS3Key(EMCMSKey);
					EMCMSConfiguration = temp;

					// A failed download reports false through SetComplete and returns without
					// opening anything.
					if(!await new EMCMSService().DownloadAdHocS3Object(EMCMSKey, CachePath, "document", titleOverride, callingPage, null)) {
						await SetComplete.Invoke(false);
						return;
					}
				} else if (!string.IsNullOrEmpty(DocumentLocation) && DocumentLocation.ToLower().StartsWith("http")) {
					// A web document is downloaded only when nothing exists at CachePath yet; an
					// earlier copy is reused as is.
					if (await FileSystem.Current.LocalStorage.CheckExistsAsync(CachePath) == ExistenceCheckResult.NotFound)
						await native.SaveUrlDataToFile(DocumentLocation, CachePath);
				} else if (ApplicationSettings.UseMCM) {
					await CopyFromConfigurationAsync();
				} else {
					// Without MCM, the embedded resource is tried first, and any exception from
					// that copy falls back to the installed configuration.
					try {
						await WelrodexShared.CopyFileToLocation (string.Empty, LocationOnResourceManifest, CachePath, false);
					} catch {
						await CopyFromConfigurationAsync();
					}
				}
			}

			// Every open writes the same fixed file name in external storage, so each click
			// replaces the previous working file.
			string splitDocumentPath = System.IO.Path.Combine(native.ExternalStoragePath, "eDIVOWorkingPdf.pdf");

            // Native code derives the file actually shown from the parent content and the cached
            // source; the cached document itself stays at CachePath.
            IFile splitDocumentFile = await native.GetSubDocumentFromContentAndSource(parentContent, CachePath, splitDocumentPath);

			// Completion is reported as successful before the viewer opens, so callers are not
			// told if that last step fails.
			await SetComplete.Invoke(true);

            //  Android-Specific Handling
            if (WelrodexShared.IsAndroid)
            {
                // On Android, the derived file is handed to an external viewer as a PDF.
                // Elsewhere, a preview page gets both the full cached path and the derived path,
                // and is pushed through onNavigation; coming from Content, that also attaches
                // tutorial and notes if the page is a BackgroundImagePage.
                native.OpenFileExternally(splitDocumentFile.Path, "application/pdf");
            }
            else
            {
                //  iOS
                var documentPage = new PDFPreviewPage(this.CachePath, splitDocumentFile.Path, titleOverride, false) { PresentedModally = presentedModally };
				await onNavigation(documentPage);
            }
		}

		/// <summary>
		/// Copies the file from the installed configuration into the cache folder. A missing file
		/// throws, and only debug builds include the full path in the message.
		/// </summary>
		private async Task CopyFromConfigurationAsync()
		{
			IFile configurationPDF = await FileSystem.Current.GetFileFromPathAsync(PathOnMCMConfiguration);
			if (configurationPDF == null)
			{
				throw new Exception(WelrodexShared.IsDebug
					? string.Format("ERROR: The document with path {0} was not found on the installed {1}.", PathOnMCMConfiguration, ApplicationSettings.MCMConfigurationLabel)
					: string.Format("ERROR: The document was not found on the installed {0}. Please contact support.", ApplicationSettings.MCMConfigurationLabel));
			}

			IFolder cacheFolder = await FileSystem.Current.GetFolderFromPathAsync(CachePathFolder);
			await WelrodexShared.CopyFileTo(configurationPDF, cacheFolder);
		}
		#endregion
	}
}
