/*
 * Represents one filled-in draft of a form: a SQLite row keyed by FormInstanceId that points at
 * its Form through FormId. Persistence goes through FormInstanceLib, and the answers are kept
 * apart as FormValue rows that FormValueLib reads. The same object is bound to list and detail
 * views, so the ignored wrapper properties raise PropertyChanged for every derived display value
 * when the stored flags or the name change. Export posts the draft to the upload service and saves
 * the resulting flags, while ToJSON and GetXMLReport read the answers in at call time. The PDF
 * members resolve the form's template and hand this instance to the native layer to fill it.
 */
using WELRODEX.Data.Lib;
using WELRODEX.Dynamic;
using WELRODEX.Utilities;
using WELRODEX.WebServices;
using PCLStorage;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using SQLite;
using Newtonsoft.Json;
using XLabs.Ioc;
using WELRODEX.Abstractions;
using WELRODEX.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FileAccess = PCLStorage.FileAccess;
using Newtonsoft.Json.Linq;
using Newtonsoft;
using Exceptions = PCLStorage.Exceptions;
using WELRODEX.Settings;
using System.Xml.Linq;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// Only members marked JsonProperty are serialized, so the upload, save and export flags stay
    /// in the database row and never appear in the JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class FormInstance : INotifyPropertyChanged
    {
        [JsonProperty, PrimaryKey]
        public Guid FormInstanceId { get; set; }
        [JsonProperty]
        public Guid FormId { get; set; }

        /// <summary>
        /// Persisted column with no JSON attribute; in this class it is set (to false) only by the
        /// form constructor.
        /// </summary>
        public bool HasUploadedSuccesfully { get; set; }
        [JsonProperty]
        public string FormInstanceName { get; set; }
        [JsonProperty]
        public DateTime DateCreated { get; set; }
        /// <summary>
        /// The plain export flags are the stored columns; UI code sets them through
        /// HasExportedProperty and HasExportErrorProperty so that bound views are notified.
        /// </summary>
        public bool HasBeenSaved { get; set; }
        public bool HasExported { get; set; }
        public bool HasExportError { get; set; }


        public FormInstance()
        {

        }

        /// <summary>
        /// FormInstanceId is left as Guid.Empty here, and DateCreated takes local time, which
        /// DateCreatedText later formats.
        /// </summary>
        public FormInstance(Form form)
        {
            FormId = form.FormId;
            HasUploadedSuccesfully = false;
            DateCreated = DateTime.Now;
        }

        public async Task<Guid> Add()
        {
            return await FormInstanceLib.AddFormInstanceAsync(this);
        }

        public async Task<Guid> Update()
        {
            return await FormInstanceLib.UpdateFormInstanceAsync(this);
        }

        public async Task Delete()
        {
            await FormInstanceLib.DeleteFormInstanceAsync(this);
        }

        /// <summary>
        /// Guid.Empty is treated as "no form" and returns null before any lookup; GetTargetForm
        /// below is the blocking twin that the property getters use.
        /// </summary>
        public async Task<Form> GetTargetFormAsync()
        {
            if (FormId == Guid.Empty)
                return null;
            return await FormLib.GetFormByIdAsync(FormId);
        }

        public Form GetTargetForm()
        {
            if (FormId == Guid.Empty)
                return null;
            return FormLib.GetFormById(FormId);
        }

        /// <summary>
        /// Success is judged only by the text. A lowercased response containing "error" anywhere
        /// marks an export error and leaves HasExported as it was. Any other response sets exported
        /// and clears the error. The flags are then saved with Update whatever the outcome, and the
        /// raw response is returned.
        /// </summary>
        public async Task<string> Export()
        {
            var dropboxService = new MobileDropBoxService();
            var response = await dropboxService.PostFormInstanceAsync(this);
            if (response.ToLower().IndexOf("error", StringComparison.CurrentCulture) < 0)
            {
                // Set through the notifying wrappers so a bound draft cell swaps its export icon
                // at once.
                HasExportedProperty = true;
                HasExportErrorProperty = false;
            }
            else HasExportErrorProperty = true;

            await Update();
            return response;
        }

        #region property change
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        /// <summary>
        /// Error takes precedence: a draft with both HasExportError and HasExported true shows the
        /// error icon.
        /// </summary>
        [Ignore]
        public FileImageSource ListViewExportImageSource
        {
            get
            {
                if (HasExportError)
                    return new FileImageSource() { File = WelrodexShared.RelativePathToFullPath(DynamicStyles.FormDraftCellExportErrorIconImage) };
                if (HasExported)
                    return new FileImageSource() { File = WelrodexShared.RelativePathToFullPath(DynamicStyles.FormDraftCellExportSuccessIconImage) };
                return new FileImageSource() { File = WelrodexShared.RelativePathToFullPath(DynamicStyles.FormDraftCellExportNeutralIconImage) };
            }
        }

        public ImageSource InfoIconSource
        {
            get
            {
                return new FileImageSource() { File = WelrodexShared.RelativePathToFullPath(DynamicStyles.FormDraftCellInfoIconImage) };
            }
        }

        public ImageSource EditDraftNameImageSource
        {
            get
            {
                return new FileImageSource() { File = WelrodexShared.RelativePathToFullPath(DynamicStyles.FormInstanceDetailsEditNameIconImage) };
            }
        }

        public ImageSource SaveDraftNameImageSource
        {
            get
            {
                return new FileImageSource() { File = WelrodexShared.RelativePathToFullPath(DynamicStyles.FormInstanceDetailsSaveNameIconImage) };
            }
        }
        /// <summary>
        /// Wraps the stored HasExported column; notifications fire only on a real change and also
        /// cover the icon and the button colour that depend on it.
        /// </summary>
        [Ignore]
        public bool HasExportedProperty
        {
            get { return HasExported; }
            set
            {
                if (HasExported != value)
                {
                    HasExported = value;
                    OnPropertyChanged("HasExportedProperty");
                    OnPropertyChanged("ListViewExportImageSource");
                    OnPropertyChanged("ExportButtonColor");
                }
            }
        }

        [Ignore]
        public bool HasExportErrorProperty
        {
            get { return HasExportError; }
            set
            {
                if (HasExportError != value)
                {
                    HasExportError = value;
                    OnPropertyChanged("HasExportErrorProperty");
                    OnPropertyChanged("ListViewExportImageSource");
                    OnPropertyChanged("ExportButtonColor");
                }
            }
        }

        [Ignore]
        public string DateCreatedText
        {
            // "f" is the current culture's full date pattern with short time.
            get { return DateCreated.ToString("f"); }
        }

        [Ignore]
        public string PrimaryListviewText
        {
            get
            {
                if (!string.IsNullOrEmpty(FormInstanceName))
                {
                    return FormInstanceName;
                }
                else return "(Unnamed draft)";
            }
        }

        /// <summary>
        /// Pairs with PrimaryListviewText: a named draft shows its name and then its date, while an
        /// unnamed one shows the placeholder and an empty second line.
        /// </summary>
        [Ignore]
        public string SecondaryListviewText
        {
            get
            {
                if (!string.IsNullOrEmpty(FormInstanceName))
                {
                    return DateCreatedText;
                }
                return string.Empty;
            }
        }

        [Ignore]
        public string FormName
        {
            // Does a synchronous form lookup on every read and yields null when the form is
            // missing or FormId is empty.
            get { return GetTargetForm()?.FormName; }
        }

        [Ignore]
        public string NameDisplayText
        {
            get
            {
                return FormInstanceName;
            }

            // The layout properties below are all computed from FormInstanceName, so each must be
            // announced here for bindings to read it again; the new name is not stored until
            // Update is called.
            set
            {
                this.FormInstanceName = value;
                OnPropertyChanged("NameDisplayText");
                OnPropertyChanged("DraftButtonColspan");
                OnPropertyChanged("DraftNameColumnVisibility");
                OnPropertyChanged("DraftButtonTargetColumn");
            }
        }

        /// <summary>
        /// With a name, the button spans one column starting at column 2, leaving column 1 for the
        /// name; without one, it spans two columns starting at column 1.
        /// </summary>
        [Ignore]
        public int DraftButtonColspan
        {
            get
            {
                if (!string.IsNullOrEmpty(FormInstanceName)) return 1;
                else return 2;
            }
        }

        [Ignore]
        public int DraftButtonTargetColumn
        {
            get
            {
                if (!string.IsNullOrEmpty(FormInstanceName)) return 2;
                else return 1;
            }
        }

        [Ignore]
        public bool DraftNameColumnVisibility
        {
            get
            {
                return !string.IsNullOrEmpty(FormInstanceName);
            }
        }

        /// <summary>
        /// Both look up the target form on every read and yield false when it is missing.
        /// </summary>
        [Ignore]
        public bool AllowsExport
        {
            get { return GetTargetForm()?.FormAllowExport ?? false; }
        }

        [Ignore]
        public bool AllowsPrint
        {
            get { return !string.IsNullOrEmpty(GetTargetForm()?.FormPdfTemplateSource); }
        }

        [Ignore]
        public string DateCreatedDisplayText
        {
            get { return "Date Created: " + DateCreatedText; }
        }

        [Ignore]
        public string PdfTemplateFullPath
        {
            get
            {
                var form = GetTargetForm();
                if (form == null || string.IsNullOrEmpty(form.FormPdfTemplateSource)) return null;
                return WelrodexShared.RelativePathToFullPath(form.FormPdfTemplateSource);
            }
        }

        [Ignore]
        public string FilledPdfFormsFolderPath
        {
            // Filled PDFs go in a "FilledFormTemplates" folder under the platform's external
            // storage, resolved through the IoC container on each read.
            get { return Path.Combine(Resolver.Resolve<INativeOperations>().ExternalStoragePath, "FilledFormTemplates"); }
        }

        [Ignore]
        public string FilledPdfTemplateFullPath
        {
            get
            {
                return Path.Combine(FilledPdfFormsFolderPath, FilledPdfTemplateFileName);
            }
        }

        [Ignore]
        string FilledPdfTemplateFileName
        {
            // Uses the draft name when there is one, else "F" plus the id's 32 hex digits with the
            // dashes removed. For example, a draft named "Site A" gives "Site A.pdf", while an
            // unnamed one gives "F", its digits and ".pdf".
            get { return (string.IsNullOrEmpty(FormInstanceName) ? "F" + FormInstanceId.ToString().Replace("-", string.Empty) : FormInstanceName) + ".pdf"; }
        }

        /// <summary>
        /// The output folder is opened or created first, so only a missing file yields null; other
        /// storage errors propagate.
        /// </summary>
        public async Task<IFile> GetExistingFilledPdfTemplateFile()
        {
            var directory = await FileSystem.Current.LocalStorage.CreateFolderAsync(FilledPdfFormsFolderPath, CreationCollisionOption.OpenIfExists);
            try
            {
                return await directory.GetFileAsync(FilledPdfTemplateFileName);
            }
            catch(Exceptions.FileNotFoundException)
            {
                return null;
            }
        }

        /// <summary>
        /// Throws when storage permission is refused and returns null when the form has no PDF
        /// template. Without MCM, a template path under "documents" is first copied from the
        /// embedded resources to PdfTemplateFullPath. The resource name swaps path separators for
        /// dots, so "Documents/site.pdf" becomes "ExpansionAssets.Documents.site.pdf". Any other
        /// path is used where it already is, and the native layer then fills the PDF from this
        /// instance.
        /// </summary>
        public async Task<IFile> CreateFilledPdfTemplateFile()
        {
            if (!await PermissionsManager.RequestStoragePermissionAsync()) throw new Exception("Storage permission must be given to create the form PDF.");
            var form = GetTargetForm();

            if (form == null || string.IsNullOrEmpty(form.FormPdfTemplateSource)) return null;

            if(!ApplicationSettings.UseMCM)
            {
                //Copy the appropriate file to the install location, if its embedded into assets, else don't worry as it's already in the right location.
                var cleanedFilePath = WelrodexShared.CleanFilePathForIOCombine(form.FormPdfTemplateSource);
                // Checked case-insensitively and for both separator styles.
                if(cleanedFilePath.ToLower().StartsWith("documents/") || cleanedFilePath.ToLower().StartsWith("documents\\"))
                {
                    string assetResourcePath = "ExpansionAssets." + cleanedFilePath.Replace("/", ".").Replace("\\", ".");
                    await WelrodexShared.CopyFileToLocation(string.Empty, assetResourcePath, PdfTemplateFullPath);
                }
            }               

            //Create the PDF file based on the instance values.
            var nativeOperations = Resolver.Resolve<INativeOperations>();
            var pdfFile = await nativeOperations.CreateFormPdf(this);
            return pdfFile;
        }

        /// <summary>
        /// Builds a "data" root holding one element per top-level property of the answers JSON,
        /// named after the property and holding its value read as a string.
        /// </summary>
        public async Task<XDocument> GetXMLReport()
        {
            var reportDocument = new XDocument();

            XElement root = new XElement("data", string.Empty);
            reportDocument.Add(root);

            var jsonValues = await FormValueLib.GetFormValuesJsonStringForFormInstance(this);
            var formValues = JsonConvert.DeserializeObject(jsonValues);
            foreach (JToken x in ((JContainer)formValues).Children())
            {
                var prop = (JProperty)x;

                var value = prop.Value;

                var newEle = new XElement(prop.Name, value.Value<string>());
                root.Add(newEle);
            }
            return reportDocument;
        }

        //Required to separate out the serialization of this property
        [Ignore]
        [JsonProperty(PropertyName = "Values")]
        [JsonConverter(typeof(RawJsonConverter))]
        private string CachedValues { get { return cachedValues; } }

        /// <summary>
        /// Holds the answers JSON only while ToJSON runs; at all other times it is null, and that
        /// is what the "Values" property serializes then.
        /// </summary>
        private string cachedValues;

        /// <summary>
        /// The answers are fetched first, with photo data embedded when forExport is true. They are
        /// placed in cachedValues so that the opted-in "Values" property writes them through
        /// RawJsonConverter, and the field is cleared again after serialization.
        /// </summary>
        public async Task<string> ToJSON(bool forExport = false)
        {
            this.cachedValues = await FormValueLib.GetFormValuesJsonStringForFormInstance(this, forExport);

            string jsonValue = JsonConvert.SerializeObject(this);

            cachedValues = null;

            return jsonValue;
        }
    }


}
