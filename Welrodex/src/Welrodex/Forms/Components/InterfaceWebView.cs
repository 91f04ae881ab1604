/*
 * A Xamarin.Forms WebView that hosts the HTML interface and carries out the native actions its
 * script asks for: pushing native pages, showing PDFs, emailing a course completion file, managing
 * calendar reminders and showing alerts. Results and errors go back to the page as JavaScript
 * strings built by JsFunctions and run through EvaluateJsOnWebView. WelrodexShared.IsAndroid and
 * IsIOS decide whether work is done with in-app pages or handed to INativeOperations, resolved
 * from the XLabs Resolver. The client handler and calendar manager are created on first use and
 * reused. The host must set DisplayAlert, DisplayAlertDialog and genericInterfacePage before the
 * alert and loading methods are called.
 */
using WELRODEX.Abstractions;
using WELRODEX.Constants;
using WELRODEX.Data;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Forms.Pages;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebServices;
using WELRODEX.WebViews;
using WELRODEX.WebViews.Constants;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using QUAVIDOR.Forms.Pages;
using Xamarin.Forms;
using XLabs.Ioc;

namespace WELRODEX.Forms.Components
{
    /// <summary>
    /// Acts as the IWelrodexWebView bridge, so script-initiated calls arrive here and reply by
    /// evaluating JavaScript back on this same view.
    /// </summary>
    public class InterfaceWebView : WebView, IWelrodexWebView
    {
        /// <summary>
        /// Holds the value exactly as given to PageSource, relative or http, not the resolved path
        /// that was assigned to Source.
        /// </summary>
        private string _sourcePath;
        /// <summary>
        /// One-shot source that Reload prefers over the current one; reading it through the
        /// property clears it.
        /// </summary>
        private WebViewSource _pendingResorationSource;
        /// <summary>
        /// Host-supplied callback taking title, message, accept and cancel texts and returning the
        /// user's choice; Alert and AlertDialog call it.
        /// </summary>
        public Func<string, string, string, string, Task<bool>> DisplayAlertDialog;
        /// <summary>
        /// Created on the first read of ClientHandler and reused afterwards; protected, so derived
        /// types can read or replace it.
        /// </summary>
        protected IHtmlWebViewClientHandler _clientHandler;
        /// <summary>
        /// Filled on first use by the CalendarManager property.
        /// </summary>
        private ICalendarManager _calendarManager;
        public string PageSource
        {
            get
            {
                return this._sourcePath;
            }
            set
            {
                // A null or empty value is ignored, so both the stored path and Source keep their
                // previous values.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                this._sourcePath = value;
                // Anything not starting with "http" is treated as a local relative path; "https"
                // URLs also start with "http" and go straight to Source.
                if (!value.StartsWith("http"))
                {
                    string fullPath = value.RelativePathToFullPath();
                    if (WelrodexShared.IsAndroid && !fullPath.StartsWith("file://"))
                    {
                        fullPath = "file://" + fullPath;
                    }
                    // Assigning a string to Source creates a UrlWebViewSource by implicit
                    // conversion, which is why Reload can cast Source to UrlWebViewSource.
                    base.Source = fullPath;
                    return;
                }
                base.Source = value;
            }
        }

        public WebViewSource PendingResorationSource
        {
            get
            {
                // The getter hands back the stored value and clears it, so a second read returns
                // null until a new value is set.
                WebViewSource pendingResorationSource = this._pendingResorationSource;
                this._pendingResorationSource = null;
                return pendingResorationSource;
            }
            set
            {
                this._pendingResorationSource = value;
            }
        }
        /// <summary>
        /// When true, ClientHandler returns null and never creates a handler.
        /// </summary>
        public bool HasNullDefaultClientHandler { get; set; }
        public virtual IHtmlWebViewClientHandler ClientHandler
        {
            get
            {
                if (HasNullDefaultClientHandler)
                {
                    return null;
                }
                if (this._clientHandler == null)
                {
                    // The handler receives this view and the install location; on Android the new
                    // instance is also passed to INativeOperations so the native layer holds the
                    // same handler.
                    this._clientHandler = new WelrodexWebViewClientHandler(this, App.installer.InstallLocation);
                    if (WelrodexShared.IsAndroid)
                    {
                        Resolver.Resolve<INativeOperations>().SetReferenceToClientHandler(this._clientHandler);
                    }
                }
                return this._clientHandler;
            }
        }
        public GenericInterfacePage genericInterfacePage { get; set; }
        public bool UseAuthenticationDelegate { get; set; }

        public delegate bool ShouldTrustCertificate(ICertificate certificate);
        public ShouldTrustCertificate ShouldTrustUnknownCertificate { get; set; }
        /// <summary>
        /// Reloads by assigning a URL to Source again. A pending restoration source, consumed by
        /// the read, wins over the current URL. Nothing happens when PageSource is empty or Source
        /// is null. There is no await, so the work finishes before the returned task completes.
        /// </summary>
        public virtual async Task Reload()
        {
            WebViewSource pendingResorationSource = this.PendingResorationSource;
            if (pendingResorationSource != null)
            {
                // Assumes the pending source is a UrlWebViewSource; another WebViewSource type
                // would make this cast throw.
                base.Source = ((UrlWebViewSource)pendingResorationSource).Url;
                return;
            }
            if (string.IsNullOrEmpty(this.PageSource) || base.Source == null)
            {
                return;
            }
            base.Source = ((UrlWebViewSource)base.Source).Url;
        }
        public void TriggerWebViewOrientationChange()
        {
            // The script call sits inside try/catch, so a page that lacks triggerAllResizeEvents
            // raises no script error.
            this.EvaluateJsOnWebView("try{triggerAllResizeEvents();}catch(e){}");
        }
        public virtual async Task DoNativeBackButton()
        {
            await base.Navigation.PopAsync();
        }
        /// <summary>
        /// Runs script on the page without waiting. iOS uses Eval; other platforms start
        /// EvaluateJavaScriptAsync and do not await it. The return value is always an empty string,
        /// never the script's result.
        /// </summary>
        public string EvaluateJsOnWebView(string js)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                base.Eval(js);
            }
            else
            {
                base.EvaluateJavaScriptAsync(js);
            }
            return string.Empty;
        }

        public Func<string, string, string, Task> DisplayAlert;

        /// <summary>
        /// Defaults to an empty action, so callers can invoke it without a null check.
        /// </summary>
        public Action ClearAllMemory { get; set; } = () => { };

        /// <summary>
        /// Explicit interface member that exposes the base Navigation through IWelrodexWebView.
        /// </summary>
        INavigation IWelrodexWebView.Navigation
        {
            get
            {
                return base.Navigation;
            }
        }

        /// <summary>
        /// The overloads fill in defaults: a null title becomes the file name further down, and
        /// presentedModally becomes false.
        /// </summary>
        public async Task DoPdfDisplay(string pdfFileLocation)
        {
            await this.DoPdfDisplay(pdfFileLocation, null);
        }
        public async Task DoPdfDisplay(string pdfFileLocation, string title)
        {
            await this.DoPdfDisplay(pdfFileLocation, title, false);
        }
        public async Task DoPdfDisplay(string pdfFileLocation, string title, bool presentedModally)
        {
            IFile file = await FileSystem.Current.GetFileFromPathAsync(pdfFileLocation);
            if (file == null)
            {
                // A path that PCLStorage cannot resolve to a file throws here, before any platform
                // branch runs.
                throw new Exception("PDF file at " + pdfFileLocation + " does not exist.");
            }
            if (title == null)
            {
                title = file.Name;
            }
            // Android hands the file to an external viewer with the "application/pdf" type, so the
            // title is used only on iOS. On platforms that are neither Android nor iOS, nothing is
            // shown.
            if (WelrodexShared.IsAndroid)
            {
                Resolver.Resolve<INativeOperations>().OpenFileExternally(pdfFileLocation, "application/pdf");
            }
            else if (WelrodexShared.IsIOS)
            {
                PDFPreviewPage page = new PDFPreviewPage(pdfFileLocation, title, false)
                {
                    PresentedModally = presentedModally
                };
                await base.Navigation.PushAsync(page);
            }
        }
        /// <summary>
        /// Looks up a stored document by id and shows it. Failures are reported to the page as
        /// script errors instead of being thrown: a missing document, or any exception raised while
        /// displaying it.
        /// </summary>
        public async Task DoPdfDisplay(Guid gdDocumentId)
        {
            Document document = await DocumentLib.GetDocumentAsync(gdDocumentId);
            if (document == null)
            {
                string js = "No document found with id of " + gdDocumentId;
                this.EvaluateJsOnWebView(JsFunctions.raiseApplicationErrorOnClient(js));
                return;
            }
            try
            {
                await this.DoPdfDisplay(document, null, string.Empty, false);
            }
            catch (Exception ex)
            {
                this.EvaluateJsOnWebView(JsFunctions.raiseApplicationErrorOnClient(ex.Message));
            }
        }
        /// <summary>
        /// doc.OnClick builds the page and passes it to the callback. When presentedModally is
        /// true, only a PDFPreviewPage is shown, inside a navigation page with a close button; any
        /// other page type is not pushed. Otherwise the page is pushed onto the normal stack.
        /// </summary>
        public async Task DoPdfDisplay(Document doc, Content model, string contentTitle, bool presentedModally = false)
        {
            await doc.OnClick(async (Xamarin.Forms.Page arg) =>
            {
                if (presentedModally)
                {
                    if (arg.GetType() == typeof(PDFPreviewPage))
                    {
                        PDFPreviewPage pdfPreviewPage = (PDFPreviewPage)arg;
                        pdfPreviewPage.PresentedModally = true;
                        var navigationPage = new WelrodexNavigationPage(pdfPreviewPage);
                        navigationPage.HasCloseButton = true;
                        await base.Navigation.PushModalAsync(navigationPage);
                    }
                }
                else
                {
                    await base.Navigation.PushAsync(arg);
                }
            }, model, contentTitle, presentedModally);
        }
        public async Task ShowInternalUrlOnInternalBrowser(string strUrl)
        {
            await this.ShowUrlOnNewWebView(strUrl);
        }
        public async Task ShowUrlOnNewWebView(string strUrl)
        {
            await this.ShowUrlOnNewWebView(strUrl, false);
        }
        /// <summary>
        /// Only http URLs need a connection; local paths skip the check. When offline, the page's
        /// loading indicator is hidden before the error is raised, so the page does not stay in a
        /// loading state.
        /// </summary>
        public async Task ShowUrlOnNewWebView(string strUrl, bool preventCertificateAuthentication)
        {
            if (strUrl.StartsWith("http") && !WelrodexShared.ValidInternetConectionExists())
            {
                string jsFunction = JsFunctions.hideLoading();
                this.EvaluateJsOnWebView(jsFunction);
                string offlineErrorJs = JsFunctions.raiseApplicationErrorOnClient("Content not available offline.");
                this.EvaluateJsOnWebView(offlineErrorJs);
                return;
            }
            // The in-app NavigationWebViewPage is used only when neither the application setting
            // nor the user setting forces external links and the platform is not Android. Android
            // therefore always opens URLs externally.
            if (!ApplicationSettings.LaunchAllWebLinksExternally && !UserSettings.LaunchAllWebLinksExternally && !WelrodexShared.IsAndroid)
            {
                NavigationWebViewPage page = new NavigationWebViewPage(strUrl, preventCertificateAuthentication);
                await base.Navigation.PushAsync(page);
                return;
            }
            Resolver.Resolve<INativeOperations>().OpenUrlExternally(strUrl);
        }
        /// <summary>
        /// async void, so callers cannot await the push or catch its exceptions.
        /// </summary>
        public async void LoadTutorialPage()
        {
            await base.Navigation.PushAsync(new TutorialPage());
        }
        public void CloseTutorials()
        {
        }
        /// <summary>
        /// Without a connection an error is raised on the page. Android uses the native rating
        /// flow. iOS looks up the app's store track id by bundle id and opens its store URL. Other
        /// platforms do nothing.
        /// </summary>
        public async Task DoAppRatingPrompt()
        {
            if (!WelrodexShared.ValidInternetConectionExists())
            {
                string js = JsFunctions.raiseApplicationErrorOnClient("Content not available offline.");
                this.EvaluateJsOnWebView(js);
                return;
            }
            INativeOperations nOperations = Resolver.Resolve<INativeOperations>();
            if (WelrodexShared.IsAndroid)
            {
                nOperations.LoadAppRatings();
                return;

            }
            if (!WelrodexShared.IsIOS)
            {
                return;
            }
            dynamic endpoint = await RESTService.ExecuteGetServiceForJSONResult(new Uri("http://itunes.apple.com/lookup?bundleId=" + Resolver.Resolve<INativeOperations>().AppPackageId), null);
            // The JSON result is dynamic; an empty results array gives a null trackId, which is
            // treated as the app not being listed yet.
            string trackId = endpoint.results.Count > 0 ? (string)endpoint.results[0].trackId : null;
            if (trackId == null)
            {
                string notAvailableJs = JsFunctions.raiseApplicationErrorOnClient("Rate this app not currently available. Try again when the app is released.");
                this.EvaluateJsOnWebView(notAvailableJs);
                return;
            }
            string appStoreUrl = nOperations.GetAppStoreUrl(trackId);
            nOperations.OpenUrlExternally(appStoreUrl);
        }
        public async void LoadRoleSelectionView()
        {
            RoleSelectionPage page = new RoleSelectionPage();
            await base.Navigation.PushAsync(page);
        }
        /// <summary>
        /// Pushes ConfigurationSelectionPage with the bootable configurations when
        /// UseConfigurationSelectionPage is set. Otherwise it pushes
        /// ConfigurationDownloadSelectionPage with the selectable configurations.
        /// </summary>
        public async void LoadConfigurationSelectionView()
        {
            List<AppConfiguration> bootableConfigurations = await AppConfigurationLib.GetAllBootableConfigurations();
            ContentPage page;
            if (!ApplicationSettings.UseConfigurationSelectionPage)
            {
                page = new ConfigurationDownloadSelectionPage(await AppConfigurationLib.GetAllSelectableConfigurations(), null);
            }
            else
            {
                page = new ConfigurationSelectionPage(bootableConfigurations, true);
            }
            await base.Navigation.PushAsync(page);
        }
        /// <summary>
        /// Builds the completion XML, zips it to external storage and opens an email composer with
        /// the file attached. The outcome callbacks store the DOID and show the results page.
        /// </summary>
        public async Task SendCourseCompletion(string DOID, string confirmationEmail)
        {
            if (!WelrodexShared.ValidInternetConectionExists())
            {
                // Resetting the completion button before raising the error lets the user try again
                // once online.
                this.EvaluateJsOnWebView(JsFunctions.resetCourseCompletionButton());
                string js = JsFunctions.raiseApplicationErrorOnClient("An Internet connection is needed to send the course completion.");
                this.EvaluateJsOnWebView(js);
                return;
            }
            // The current course's completion id names every file below, so repeat attempts for
            // one course reuse the same file names.
            Guid gdCourseCompletionId = CourseCompletionInfo.CurrentCourseInfo.CourseCompletionInfoId;
            System.Xml.Linq.XDocument completionXml = await WelrodexShared.GetCourseCompletionXml(DOID, gdCourseCompletionId, CourseCompletionInfo.CurrentCourseInfo.CompletionDate, false);
            if (completionXml == null)
            {
                // With no XML to send, the failure version of the results page is shown and
                // nothing is written or emailed.
                await ClientHandler?.CacheAndDisplayLearningCourseResultsPage(false);
                return;
            }
            INativeOperations nOperations = Resolver.Resolve<INativeOperations>();
            // Runtime storage permission exists from Android API 23 onward, so only those versions
            // ask. A refusal raises an error and stops before any file work.
            if (WelrodexShared.IsAndroid && WelrodexShared.AndroidApi > 22)
            {
                bool canAccessStorage = await PermissionsManager.RequestStoragePermissionAsync();
                if (canAccessStorage)
                {
                    nOperations.CheckAndCreateExternaDirectory();
                }
                else
                {
                    string js = JsFunctions.raiseApplicationErrorOnClient("Access to the device storage is required to submit the course completion file. If you wish to submit the course completion file, permission must be given to the application to support this function.");
                    this.EvaluateJsOnWebView(js);
                    return;
                }
            }
            // For a completion id G the files are TempZipPath/G.xml under the install location,
            // G.zip in the install location, and G.Idk in external storage.
            string unzippedDirectoryPath = System.IO.Path.Combine(App.installer.InstallLocation, "TempZipPath");
            string fileName = gdCourseCompletionId + ".xml";
            string zippedfilename = gdCourseCompletionId + ".zip";
            string ldkfilename = gdCourseCompletionId + ".Idk";
            string xmlFilePath = System.IO.Path.Combine(unzippedDirectoryPath, fileName);
            string zipFilePath = System.IO.Path.Combine(App.installer.InstallLocation, zippedfilename);
            string ldkFilePath = System.IO.Path.Combine(nOperations.ExternalStoragePath, ldkfilename);
            // Leftovers from an earlier attempt are deleted first, so the new files do not mix
            // with old ones.
            IFolder unzippedDirectory = await FileSystem.Current.GetFolderFromPathAsync(unzippedDirectoryPath);
            if (unzippedDirectory != null)
            {
                await unzippedDirectory.DeleteAsync();
            }
            IFile xmlFile = await FileSystem.Current.GetFileFromPathAsync(xmlFilePath);
            if (xmlFile != null)
            {
                await xmlFile.DeleteAsync();
            }
            IFile zippedFile = await FileSystem.Current.GetFileFromPathAsync(zipFilePath);
            if (zippedFile != null)
            {
                await zippedFile.DeleteAsync();
            }
            IFile ldkFile = await FileSystem.Current.GetFileFromPathAsync(ldkFilePath);
            if (ldkFile != null)
            {
                await ldkFile.DeleteAsync();
            }
            // ReplaceExisting gives an empty folder and a fresh XML file even if something
            // appeared since the deletes.
            unzippedDirectory = await FileSystem.Current.LocalStorage.CreateFolderAsync(unzippedDirectoryPath, CreationCollisionOption.ReplaceExisting);
            xmlFile = await FileSystem.Current.LocalStorage.CreateFileAsync(xmlFilePath, CreationCollisionOption.ReplaceExisting);
            using (System.IO.Stream stream = await xmlFile.OpenAsync(FileAccess.ReadAndWrite))
            {
                completionXml.Save(stream);
                stream.Dispose();
            }
            // The zip is created in the install location and then moved and renamed to the
            // external .Idk path, replacing any file already there. The .Idk path is the one
            // attached to the email.
            zippedFile = await nOperations.ZipFileToLocation(xmlFilePath, zipFilePath);
            await zippedFile.MoveAsync(ldkFilePath, NameCollisionOption.ReplaceExisting);
            string[] emails = new string[]
            {
                ApplicationSettings.CourseCompletionRecipientEmail
            };
            string subject = ApplicationSettings.CourseCompletionEmailSubject;
            string messageBody = ApplicationSettings.CourseNumber + " \n\nDo not change the subject line of this email.  Changing the subject line may prevent credit for completing this course.";
            string mimeType = "application/zip";
            // Captured once, so every callback below updates this same CourseCompletionInfo
            // instance.
            CourseCompletionInfo completionInfo = CourseCompletionInfo.CurrentCourseInfo;
            // Success and failure both record the DOID and save the record; they differ only in
            // the flag passed to the results page.
            Action successMethod = async () =>
            {
                await ClientHandler.CacheAndDisplayLearningCourseResultsPage(true);
                completionInfo.CourseCompletionInfoDODID = DOID;
                await completionInfo.UpdateAsync();
            };
            Action<string> failureMethod = async (string error) =>
            {
                await ClientHandler.CacheAndDisplayLearningCourseResultsPage(false);
                completionInfo.CourseCompletionInfoDODID = DOID;
                await completionInfo.UpdateAsync();
            };
            // Aborting the composer only re-enables the completion button on the page; no record
            // is updated.
            Action abortMethod = () =>
            {
                this.EvaluateJsOnWebView(JsFunctions.resetCourseCompletionButton());
            };
            // Exceptions thrown while starting the composer are shown on the page instead of
            // propagating.
            try
            {
               await nOperations.ComposeEmail(emails, subject, messageBody, ldkFilePath, mimeType, successMethod, failureMethod, abortMethod);
            }
            catch(Exception ex)
            {
                this.EvaluateJsOnWebView(JsFunctions.raiseApplicationErrorOnClient(ex.Message));
            }
        }
        /// <summary>
        /// On iOS, tablet or not, no call is placed; other platforms place the call natively. The
        /// method returns false on every path.
        /// </summary>
        public bool DoCallTelephoneNumber(string telephoneNumber)
        {
            if (WelrodexShared.InterfaceIsTablet && WelrodexShared.IsIOS)
            {
                return false;
            }
            if (WelrodexShared.IsIOS)
            {
                return false;
            }
            Resolver.Resolve<INativeOperations>().CallPhoneNumber(telephoneNumber);
            return false;
        }
        /// <summary>
        /// Pushes a new MainInterfacePage; the interface argument is not passed to it.
        /// </summary>
        public async void LoadSecondaryInterface(Interface _interface)
        {
            MainInterfacePage page = new MainInterfacePage();
            await base.Navigation.PushAsync(page);
        }
        public async void PopCurrentInterface()
        {
            // The overriding database path is popped and the settings cache reset before
            // UseXamarinFormsInterface is read, so that flag is read after the reset.
            DataAccess.PopLasOverridingDbFilePath();
            ApplicationSettingLib.ResetCache();
            if (ApplicationSettings.UseXamarinFormsInterface)
            {
                App.PopCurrentPage();
                return;
            }
            await base.Navigation.PopAsync();
        }
        /// <summary>
        /// Shows the full loading page, boots the default configuration, then shows the main page
        /// in the form chosen by UseXamarinFormsInterface.
        /// </summary>
        public async void LoadDefaultConfiguration()
        {
            AppConfiguration appConfiguration = await AppConfigurationLib.GetDefaultConfigurationAsync();
            App.LoadFullLoadingPage();
            await appConfiguration.Boot();
            if (ApplicationSettings.UseXamarinFormsInterface)
            {
                App.LoadCompletePage(await App.GetMainInterfacePage(), false);
                return;
            }
            App.LoadPage(new MainInterfacePage());
        }
        /// <summary>
        /// Queues the action on the main thread and returns without waiting for it to run.
        /// </summary>
        public void InvokeOnUIThread(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }
        /// <summary>
        /// Uses the same storage permission rule as SendCourseCompletion. It then writes the
        /// certificate PDF, stores its path on the current course record, saves the record and
        /// displays the PDF.
        /// </summary>
        public async Task PrintCourseCompletionCertificate(string certificatePlaceholderPath, string fullName)
        {
            INativeOperations nOperations = Resolver.Resolve<INativeOperations>();
            if (WelrodexShared.IsAndroid && WelrodexShared.AndroidApi > 22)
            {
                bool canAccessStorage = await PermissionsManager.RequestStoragePermissionAsync();
                if (canAccessStorage)
                {
                    nOperations.CheckAndCreateExternaDirectory();
                }
                else
                {
                    string js = JsFunctions.raiseApplicationErrorOnClient("Access to the device storage is required to access the course completion certificate. If you wish to access the course completion certificate, permission must be given to the application to support this function.");
                    this.EvaluateJsOnWebView(js);
                    return;
                }
            }
            // A new Guid in each file name means repeated prints never overwrite an earlier
            // certificate.
            string filePath = System.IO.Path.Combine(nOperations.ExternalStoragePath, "CompletionCertificate" + Guid.NewGuid() + ".pdf");
            IFile file = await nOperations.CreateCourseCompletionPdfCertificate(certificatePlaceholderPath, filePath, fullName, null, null);
            CourseCompletionInfo courseCompletionInfo = CourseCompletionInfo.CurrentCourseInfo;
            courseCompletionInfo.CompletionCertificatePath = file.Path;
            // Update is the synchronous save, so the path is stored before the PDF is displayed.
            courseCompletionInfo.Update();
            await this.DoPdfDisplay(file.Path, "Certificate of Completion");
        }
        /// <summary>
        /// Both branches cache the manage-documents page and show it in the settings frame; only
        /// Android API 23 and above first require storage permission. Reverse is passed through to
        /// the page's script.
        /// </summary>
        public async Task LoadManageCachedDocumentsPage(bool reverse)
        {
            if (WelrodexShared.IsAndroid && WelrodexShared.AndroidApi > 22)
            {
                INativeOperations nOperations = Resolver.Resolve<INativeOperations>();
                bool canAccessStorage = await PermissionsManager.RequestStoragePermissionAsync();
                if (canAccessStorage)
                {
                    nOperations.CheckAndCreateExternaDirectory();
                    string pathToHtml = await this.ClientHandler.CacheManageDocumentsPage();
                    // After the await the code may be off the main thread, so the script is queued
                    // on the UI thread.
                    this.InvokeOnUIThread(delegate
                    {
                        string js = JsFunctions.showExternalPageOnSettingsFrame(pathToHtml, reverse);
                        this.EvaluateJsOnWebView(js);
                    });
                    return;
                }
                string errorJs = JsFunctions.raiseApplicationErrorOnClient("Access to the device storage is required to access cached documents. If you wish to access the cached documents, permission must be given to the application to support this function.");
                this.EvaluateJsOnWebView(errorJs);
                return;
            }
            else
            {
                string pathToHtml = await this.ClientHandler.CacheManageDocumentsPage();
                this.InvokeOnUIThread(delegate
                {
                    string js = JsFunctions.showExternalPageOnSettingsFrame(pathToHtml, reverse);
                    this.EvaluateJsOnWebView(js);
                });
                return;
            }
        }

        /// <summary>
        /// Resolved from the Resolver on first access and cached in _calendarManager for later
        /// calls.
        /// </summary>
        private ICalendarManager CalendarManager
        {
            get
            {
                if (_calendarManager == null)
                {
                    _calendarManager = Resolver.Resolve<ICalendarManager>();
                }
                return _calendarManager;
            }
        }

        /// <summary>
        /// The reminder page is cached and shown only inside RequestAccessAndDoAction, after
        /// calendar access has been requested.
        /// </summary>
        public void LoadReminderPage(bool reverse)
        {
            CalendarManager.RequestAccessAndDoAction(async () => {
                await ClientHandler.CacheAndDisplayReminderPage(reverse);
            });          
        }
        public void RefreshReminderPage()
        {
            ClientHandler.RefreshReminderPage();
        }
        public void DoLoadAddReminderPage(string timestamp)
        {
            // RefreshReminderPage is passed as the callback, so the reminder page is redrawn after
            // an event is added.
            CalendarManager.OpenAddEventControllerForTimestamp(timestamp, RefreshReminderPage, null);
        }
        public void DoEditReminder(Reminder reminder)
        {
            // RefreshReminderPage is passed in two callback positions, so the reminder page is
            // redrawn after either of those outcomes.
            CalendarManager.OpenEditEventControllerForReminder(reminder, RefreshReminderPage, null, RefreshReminderPage);
        }
        public void DoDeleteReminder(Reminder reminder)
        {
            CalendarManager.DeleteEventForReminder(reminder, RefreshReminderPage);
        }
        public string GetReminderDisplayJson()
        {
            return CalendarManager.GetReminderDisplayJson();
        }
        public void RequestCalendarPermissionAndDoAction(Action action)
        {
            CalendarManager.RequestAccessAndDoAction(action);
        }
        public bool CalendarExistsWithTitle(string calendarTitle)
        {
            return CalendarManager.CalendarExistsWithTitle(calendarTitle);
        }
        public bool CreateNativeReminderFromReminderListItem(DateTime periodStartDate, DateTime periodEndDate, string calendarTitle, ReminderListItem reminderListItem)
        {
            return CalendarManager.CreateNativeReminderFromReminderListItem(periodStartDate, periodEndDate, calendarTitle, reminderListItem);
        }
        public List<Reminder> GetAllRemindersForCalendarWithTitle(string calendarTitle)
        {
            return CalendarManager.GetAllRemindersForCalendarWithTitle(calendarTitle);
        }
        public void DeleteNativeCalendarWithTitle(string calendarTitle)
        {
            CalendarManager.DeleteNativeCalendarWithTitle(calendarTitle);
        }
        public bool InitiateCalendarWithTitle(string calendarTitle)
        {
            return CalendarManager.InitiateCalendarWithTitle(calendarTitle);
        }
        /// <summary>
        /// Runs only after calendar access is requested. A failure reports its message and returns,
        /// so the confirmation is not shown. The confirmation also goes through
        /// raiseApplicationErrorOnClient, with the date in the long date pattern "D".
        /// </summary>
        public void AddCourseDueDateReminderForDateTime(DateTime dateTime)
        {
            CalendarManager.RequestAccessAndDoAction(() => {
                try
                {
                    CalendarManager.AddCourseDueDateReminderForDateTime(dateTime);
                }
                catch (Exception ex)
                {
                    string js = JsFunctions.raiseApplicationErrorOnClient("Error creating reminder:  " + ex.Message);
                    this.EvaluateJsOnWebView(js);
                    return;
                }
                string confirmationJs = JsFunctions.raiseApplicationErrorOnClient("Reminder for course due date has been created on:  " + dateTime.ToString("D"));
                this.EvaluateJsOnWebView(confirmationJs);
            });
        }
        /// <summary>
        /// Does nothing when the top page is a GenericInterfacePage already showing the same page
        /// source, so tapping the current page does not stack a duplicate.
        /// </summary>
        public async Task LoadPage(WELRODEX.Data.Models.Page page, string pageTitle)
        {
            string pageSource = page.PageSource;
            INavigation navigation = base.Navigation;
            int lastIndex = navigation.NavigationStack.Count - 1;
            Xamarin.Forms.Page topPage = navigation.NavigationStack[lastIndex];
            if (topPage.GetType() == typeof(GenericInterfacePage))
            {
                string topPageSource = ((GenericInterfacePage)topPage).PageSource;
                if (pageSource == topPageSource)
                {
                    return;
                }
            }
            // navigation.PushAsync is passed as the callback, so the page OnClick builds lands on
            // the normal stack.
            await page.OnClick(navigation.PushAsync, pageTitle, false);
        }
        /// <summary>
        /// Only the topmost modal is popped, so the new form page replaces it instead of stacking
        /// above it.
        /// </summary>
        public async Task LoadFormPage(Form form, string formTitle)
        {
            if (base.Navigation.ModalStack.Count > 0)
            {
                await base.Navigation.PopModalAsync();
            }
            await base.Navigation.PushModalAsync(new FormMasterDetailPage(form, formTitle));
        }
        public async Task LoadCreateCommandCoinPage(string coinType)
        {
            await base.Navigation.PushModalAsync(new WelrodexNavigationPage(new CreateCommandCoinPage(coinType)));
        }
        public async Task LoadCommandCoinTabbedPage()
        {
            await base.Navigation.PushModalAsync(new WelrodexNavigationPage(new CommandCoinTabbedPage()));
        }
        /// <summary>
        /// When offline, the alert goes through DisplayAlert and nothing is pushed.
        /// </summary>
        public async Task LoadFeedbackPage()
        {
            bool hasInternetConnection = WelrodexShared.ValidInternetConectionExists();
            if (!hasInternetConnection)
            {
                await DisplayAlert?.Invoke("Offline", "Please connect to the internet to submit the feedback.", "OK");
                return;
            }
            Tutorial tut = await TutorialLib.GetTutorialForFrameworkFunctionalityAsync(FrameworkFunctionalityId.Feedback);
            // The feedback page gets the tutorial; when one exists, the TutorialPage is pushed
            // modally on top, so it is seen before the form.
            await base.Navigation.PushModalAsync(new WelrodexNavigationPage(new FeedbackPage(true) { Tutorial = tut }));
            if (tut != null)
            {
                await base.Navigation.PushModalAsync(new TutorialPage(tut));
            }
        }

        /// <summary>
        /// With hideCancel true, only an OK alert is shown through DisplayAlert and the result is
        /// always true. Otherwise the accept or cancel choice from DisplayAlertDialog is returned.
        /// </summary>
        public async Task<bool> Alert(string title, string message, bool hideCancel=true)
        {
            if (hideCancel)
            {
                await DisplayAlert(title, message, "OK");
                return true;
            }
            return await DisplayAlertDialog?.Invoke(title, message, "OK", "Cancel");
        }
        public async Task<bool> AlertDialog(string title, string message, string accept, string cancel)
        {
            return await DisplayAlertDialog?.Invoke(title, message, accept, cancel);
        }
        /// <summary>
        /// Forwards to the hosting GenericInterfacePage, always passing true as the second
        /// argument.
        /// </summary>
        public async Task ToggleLoading(bool isLoading)
        {
            await genericInterfacePage.SetIsLoadingAsync(isLoading, true);
        }

        
    }
}
