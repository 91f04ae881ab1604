/*
 * Talks to the configuration server: it fetches the list of approved configurations for an app and
 * environment, validates file keys, and downloads configuration objects either through the shared
 * REST stream (Android) or a native background download (other platforms). The ad hoc download
 * overloads all funnel their arguments into one AdHocS3Object bundle. That bundle's path checks
 * whether the object is already current, then shows the connectivity, update and mobile-data
 * prompts, turns on the loading display and calls the configuration's own install routine with a
 * progress callback. The _callingPage field carries the most recent page between calls and feeds
 * both the progress callback and the cancellation token. Failures surface as the exception types
 * declared at the end.
 */
using WELRODEX.Abstractions;
using WELRODEX.Data.Models;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;

namespace WELRODEX.WebServices
{
    /// <summary>
    /// Relies on the RESTService base for request execution; the base is given
    /// ApplicationSettings.RESTUrl and each call names an operation under ServiceUrl.
    /// </summary>
    public class EMCMSService : RESTService
    {
        private System.Net.Http.HttpClient client;
        /// <summary>
        /// Relative service path; the native download URI appends it straight after RESTUrl with no
        /// separator, so RESTUrl has to end in a path separator for that URI to be valid.
        /// </summary>
        public override string ServiceUrl
        {
            get
            {
                return "applocker.svc";
            }
        }
        public EMCMSService() : base(ApplicationSettings.RESTUrl)
        {

        }
        #region Get approved configurations
        /// <summary>
        /// Uses the app and environment from ApplicationSettings and wraps the request in a
        /// Benchmark so its duration is reported.
        /// </summary>
        public async Task<AppConfigurationList> GetApplicationConfigurations()
        {
            Benchmark benchmark = new Benchmark("EMCMSService.GetApplicationConfigurations");
            AppConfigurationList configResult = await GetApplicationConfigurations(ApplicationSettings.RESTAppId, ApplicationSettings.MCMEnvironmentId);
            benchmark.Report();
            return configResult;
        }
        /// <summary>
        /// Sends AppId and EnvironmentId as GET parameters to the GetAppConfigurations operation.
        /// </summary>
        public async Task<AppConfigurationList> GetApplicationConfigurations(string appId, string emviromentId)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("AppId", appId);
            parameters.Add("EnvironmentId", emviromentId);
            JContainer jsonObj = await ExecuteGetServiceForJSONResult("GetAppConfigurations", parameters);
            // The response carries the real payload as an HTML-encoded JSON string under the "d"
            // property, so it is decoded and deserialized a second time; null values in the
            // payload are skipped and leave the model's defaults in place.
            return (AppConfigurationList)JsonConvert.DeserializeObject(System.Net.WebUtility.HtmlDecode(jsonObj.SelectToken("d").Value<string>()), typeof(AppConfigurationList), new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore });
        }
        /// <summary>
        /// Validates the key against the configured app and environment, then queries the server
        /// using the app and environment parsed from the key itself. It returns the item whose
        /// FileKey equals the argument exactly, or the default (null) when none matches.
        /// </summary>
        public async Task<AppConfiguration> GetSingleAppConfigMeta(string filekeyPrefix)
        {
            validateFilekey(filekeyPrefix);
            _structEnvironmentVariables environmentVariables = getEnvironmentVariables(filekeyPrefix);
            var appConfigList = await GetApplicationConfigurations(environmentVariables.appId, environmentVariables.envId);
            return appConfigList.Items.Find(x =>
            {
                if (x.FileKey == filekeyPrefix)
                {
                    return true;
                }
                return false;
            });
        }
        #endregion

        #region Pre-flight validation
        /// <summary>
        /// The key must contain at least one '/'. The first segment must equal RESTAppId exactly,
        /// while the second only has to contain MCMEnvironmentId as a substring.
        /// </summary>
        private void validateFilekey(string filekey)
        {
            string envAppId = ApplicationSettings.RESTAppId;
            string envEnvId = ApplicationSettings.MCMEnvironmentId;
            string[] keySplit = filekey.Split('/');

            bool appIdValidation = keySplit[0].Equals(envAppId);
            bool envIdValidation = keySplit[1].Contains(envEnvId);

            if (!appIdValidation || !envIdValidation)
            {
                // The message shows both check results beside the expected values so a mismatch
                // can be traced from logs.
                string invalidFilekeyMessage = $"" + $"Validation of filekey \"" + $"{filekey}" + $"\" has failed" + $"\n\tcontainsAppId: {appIdValidation} | Expected: \"{envAppId}\"" + $"\n\tcontainsEnvId: {envIdValidation} | Expected: \"{envEnvId}\"";

                throw new InvalidFilekeyException(invalidFilekeyMessage);
            }
        }
        /// <summary>
        /// Everything before the first '/' is the app id, and the remaining segments are rejoined
        /// as the environment id. For example, "app/env/sub" gives appId "app" and envId "env/sub".
        /// The Trim also strips leading and trailing slashes, so "app//x/" gives envId "x".
        /// </summary>
        private _structEnvironmentVariables getEnvironmentVariables(string filekeyPrefix)
        {
            string[] keySplit = filekeyPrefix.Split('/');

            string appId = keySplit[0];

            string envId = "";
            for (int i = 1; i < keySplit.Length; i++)
            {
                envId += keySplit[i] + "/";
            }
            envId = envId.Trim('/');

            _structEnvironmentVariables vars = new _structEnvironmentVariables()
            {
                appId = appId,
                envId = envId
            };

            return vars;
        }
        #endregion

        #region Downloads
        /// <summary>
        /// Returns the raw response stream for one file key; the caller owns the stream and must
        /// dispose it.
        /// </summary>
        public async Task<Stream> GetConfiguration(string fileKey)
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("FileKey", fileKey);
            return await ExecuteGetServiceForStreamResult("GetConfiguration", parameters);
        }

        /// <summary>
        /// The S3 object's content, as GetConfiguration serves it.
        /// </summary>
        public async Task<Stream> DownloadAWSObject(string fileKey) => await GetConfiguration(fileKey);

        /// <summary>
        /// Size, version and ETag of the object the server lists for this app and environment; an object it does not
        /// list gives size "N/A".
        /// </summary>
        public async Task<InitialConfiguration> GetAWSFileMetadataAsync(string fileKey)
        {
            AppConfiguration listed = (await GetApplicationConfigurations()).Items.Find(x => x.FileKey == fileKey);
            return listed == null
                ? new InitialConfiguration { ConfigurationSize = "N/A", ConfigurationEnabled = false }
                : new InitialConfiguration { ConfigurationSize = WelrodexShared.GetSizeUnits(listed.size, 1), ConfigurationVersion = listed.Version, ConfigurationETag = listed.ETag, ConfigurationEnabled = true };
        }


        /// <summary>
        /// We need to do this because the built in DownloadFileAsync() method caused a dead-lock in the UI. This is the suggested Async method from the Android API.        
        /// </summary>
        public async Task<bool> DownloadEMCMSObjectToPath(string filekey, string fileName, string path, Action<int> onPercentageUpdate, object CancellationToken)
        {
            // Any key containing ".pdf" first needs storage permission; without it
            // StoragePermissionRequiredException is thrown before anything is downloaded.
            if (filekey.Contains(".pdf"))
            {
                await _getStoragePermission();
            }
            if (WelrodexShared.IsAndroid)
            {
                // On Android the file is streamed through GetConfiguration and written with
                // PCLStorage so progress and cancellation are handled here.
                return await _downloadEMCMSObjectToPathAndroid(FileKey: filekey, onPercentUpdate: onPercentageUpdate, CancellationToken: CancellationToken, DownloadLocation: path);
            }
            //Native implementation for iOS. Non-blocking by default
            string encodedFilkey = System.Net.WebUtility.UrlEncode(filekey);
            // The key is URL-encoded because it contains '/' separators and is passed as a query
            // value.
            string uri = $"{ApplicationSettings.RESTUrl}{ServiceUrl}/GetConfiguration?filekey={encodedFilkey}";
            // Other platforms hand the URI to the native service, and this method reports true
            // once that call completes without throwing.
            await DependencyService.Get<INativeOperations>().DownloadFileInBackground(sourceURL: uri, fileName: fileName, savePath: path, onPercentageUpdate, CancellationToken);
            return true;
        }
        private async Task<bool> _downloadEMCMSObjectToPathAndroid(string FileKey, Action<int> onPercentUpdate, object CancellationToken, string DownloadLocation)
        {
            // The token arrives boxed as object: null becomes a token that never cancels, and any
            // non-null value must be a CancellationToken or the unboxing throws.
            System.Threading.CancellationToken cancelToken = CancellationToken == null ? new System.Threading.CancellationToken() : (System.Threading.CancellationToken)CancellationToken;
            if (cancelToken.IsCancellationRequested)
            {
                // This check sits outside the try block, so a token that is already cancelled
                // surfaces as a plain OperationCanceledException rather than
                // DownloadCancelledException.
                cancelToken.ThrowIfCancellationRequested();
            }

            //Default empty action for percentage callback
            onPercentUpdate = onPercentUpdate ?? new Action<int>((obj) => { });

            //Overarching timer for open operation
            DateTime timeStarted = DateTime.Now;

            // Reporting 0 first resets any progress display before the request begins.
            onPercentUpdate(0);

            try
            {
                using (Stream readStream = await GetConfiguration(FileKey))
                {

                    TimeSpan timeElapsed = DateTime.Now - timeStarted;
                    timeStarted = DateTime.Now;

                    //Create folder, ensuring that it exists
                    string DownloadDirectoryPath = Path.GetDirectoryName(DownloadLocation);
                    // The parent folder is created or reused first so the file creation below has
                    // a directory to write into.
                    await FileSystem.Current.LocalStorage.CreateFolderAsync(DownloadDirectoryPath, CreationCollisionOption.OpenIfExists);

                    //Open Stream for file to write to
                    var outputFile = await FileSystem.Current.LocalStorage.CreateFileAsync(DownloadLocation, CreationCollisionOption.ReplaceExisting);
                    Stream writeStream = await outputFile.OpenAsync(PCLStorage.FileAccess.ReadAndWrite);


                    // Progress<T> posts its event to the synchronization context captured here, so
                    // a call started from the UI thread gets its percentage updates on that
                    // thread.
                    Progress<ReadWriteProgress> progress = new Progress<ReadWriteProgress>();
                    progress.ProgressChanged += (s, args) =>
                    {
                        // PercentComplete is scaled by 100 and truncated, so 0.427 reports 42.
                        int percentComplete = (int)(100 * args.PercentComplete);
                        onPercentUpdate(percentComplete);
                    };

                    // Copies the response into the file in chunks, reporting progress and
                    // observing the token between them.
                    await WelrodexShared.ReadWriteStreamAsync(readStream, writeStream, progress, cancelToken);
                }
            }
            catch (OperationCanceledException ex)
            {
                // A cancellation during the copy is rewrapped with the file key as its title; any
                // exception other than these two propagates unchanged.
                throw new DownloadCancelledException(ex)
                {
                    FileTitle = FileKey
                };
            }
            catch (System.Net.WebException ex)
            {
                throw new DownloadException("A problem occured with the download. Please check network connection and try again.", ex);
            }

            // 100 is only reported after the copy finished without an exception.
            onPercentUpdate(100);

            TimeSpan TotalTime = DateTime.Now - timeStarted;
            return true;
        }
        private async Task _getStoragePermission()
        {
            // Checks first, requests once through PermissionsManager, then re-reads the status,
            // because the request's own result is not used.
            PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (status != PermissionStatus.Granted)
            {
                await PermissionsManager.RequestStoragePermissionAsync();
                status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            }
            if (status != PermissionStatus.Granted)
            {
                throw new StoragePermissionRequiredException();
            }
        }
        #endregion

        #region Downloads with server updates
        /// <summary>
        /// The public overloads either take a page, whose DisplayAlert is used for prompts, or
        /// explicit alert delegates. The page overloads route through the page-handling method
        /// below, and the delegate overloads build the argument bundle directly.
        /// </summary>
        public async Task<bool> DownloadAdHocS3Object(AppConfiguration configuration, string objectType, string fileTitle, Page callingPage, Func<bool, Task> setLoading = null)
        {
            var result = await DownloadAdHocS3Object(fileKey: configuration.FileKey, downloadPath: configuration.DownloadLocation, configuration: configuration, objectType: objectType, fileTitle: fileTitle, callingPage: callingPage, setLoading: setLoading);
            return result;
        }
        public async Task<bool> DownloadAdHocS3Object(string fileKey, string downloadPath, string objectType, string fileTitle, Page callingPage, Func<bool, Task> setLoading = null)
        {
            return await DownloadAdHocS3Object(fileKey: fileKey, downloadPath: downloadPath, configuration: null, objectType: objectType, fileTitle: fileTitle, callingPage: callingPage, setLoading: setLoading);
        }
        /// <summary>
        /// Backwards compatibility for RidefleetService methods - this should not be used.
        /// </summary>
        public async Task<bool> DownloadAdHocS3Object(string fileKey, string downloadPath, string objectType, string fileTitle, Func<string, string, string, Task> alert, Func<string, string, string, string, Task<bool>> alertDialog, Func<bool, Task> setLoading = null)
        {
            return await DownloadAdHocS3Object(fileKey: fileKey, downloadPath: downloadPath, configuration: null, objectType: objectType, fileTitle: fileTitle, alert: alert, alertDialog: alertDialog, setLoading: setLoading);
        }
        /// <summary>
        /// Backwards compatibility for RidefleetService methods - this should not be used.
        /// </summary>
        public async Task<bool> DownloadAdHocS3Object(AppConfiguration configuration, string objectType, string fileTitle, Func<string, string, string, Task> alert, Func<string, string, string, string, Task<bool>> alertDialog, Func<bool, Task> setLoading = null)
        {
            // A null configuration ends the call with false before any prompt or download.
            if (configuration == null)
            {
                return false;
            }
            return await DownloadAdHocS3Object(fileKey: configuration.FileKey, downloadPath: configuration.DownloadLocation, configuration: configuration, objectType: objectType, fileTitle: fileTitle, alert: alert, alertDialog: alertDialog, setLoading: setLoading);
        }
        private async Task<bool> DownloadAdHocS3Object(string fileKey, string downloadPath, AppConfiguration configuration, string objectType, string fileTitle, Page callingPage, Func<bool, Task> setLoading = null)
        {
            // Falls back to the application's main page when no page is given.
            callingPage = callingPage ?? WELRODEX.Forms.App.Instance.MainPage;
            AdHocS3Object param = new AdHocS3Object()
            {
                fileKey = fileKey,
                downloadPath = downloadPath,
                configuration = configuration,
                objectType = objectType,
                fileTitle = fileTitle,
                alertDialog = callingPage.DisplayAlert,
                alert = callingPage.DisplayAlert,
                setLoading = setLoading
            };

            if (callingPage != null)
            {
                // Stored in the shared field so the later progress callback and cancellation token
                // come from this page; the delegate-based overloads leave the field as the last
                // page-based call set it.
                _callingPage = callingPage;

                if (_callingPage is ILoadablePage)
                {
                    ILoadablePage loadablePage = callingPage as ILoadablePage;
                    // Clears the page's loading state first so the prompts that follow are not
                    // hidden behind it.
                    await loadablePage.SetIsLoadingAsync(false, true);
                    if (setLoading == null)
                    {
                        // Without a caller-supplied setLoading, the page's progress-style loading
                        // display is used.
                        setLoading = async (isLoading) =>
                        {
                            await loadablePage.SetIsLoadingWithProgressAsync(isLoading, true);
                        };
                        param.setLoading = setLoading;
                    }
                }
            }

            if (callingPage == null)
            {
                return await DownloadAdHocS3Object(fileKey, downloadPath, configuration, objectType, fileTitle, null, null, setLoading);
            }

            return await DownloadAdHocS3Object(param);
        }
        /// <summary>
        /// Downloads or installs a given configuration within the GUDID environment without 
        /// asynchronous tracking of the download progress (no progress bar).
        /// </summary>
        /// <returns>true if the given configuration is already downloaded or is successfully downloaded in its latest version; or false otherwise.</returns>
        /// <param name="fileKey">The file key specifying the Amazon S3 object within the GUDID application.</param>
        /// <param name="downloadPath">The path to assemble the URI to download the Amazon S3 object.</param>
        /// <param name="objectType">The file type of the S3 object.</param>
        /// <param name="alert">The alert to display to the user when presenting an informational message (like the "Not available" alert).</param>
        /// <param name="alertDialog">The alert to display to the user when asking a question (like the "Download available" message with its decision buttons).</param>
        /// <param name="setLoading">The action to perform when updating the UI with the loading indicator.</param>
        private async Task<bool> DownloadAdHocS3Object(string fileKey, string downloadPath, AppConfiguration configuration, string objectType, string fileTitle, Func<string, string, string, Task> alert, Func<string, string, string, string, Task<bool>> alertDialog, Func<bool, Task> setLoading = null)
        {
            // Packs the arguments into the shared bundle; its CancellationToken stays null here
            // and is only filled from an ILoadablePage later.
            AdHocS3Object param = new AdHocS3Object()
            {
                fileKey = fileKey,
                downloadPath = downloadPath,
                configuration = configuration,
                objectType = objectType,
                fileTitle = fileTitle,
                alert = alert,
                alertDialog = alertDialog,
                setLoading = setLoading
            };

            return await DownloadAdHocS3Object(param);
        }
        private async Task<bool> DownloadAdHocS3Object(AdHocS3Object param)
        {
            // An empty key or path returns false without contacting the server.
            if (string.IsNullOrEmpty(param.fileKey) || string.IsNullOrEmpty(param.downloadPath))
            {
                return false;
            }

            // A configuration passed in is used as-is; otherwise it is looked up by its key, and
            // an unknown key returns false.
            AppConfiguration EMCMSObject = param.configuration ?? await WELRODEX.Data.Lib.AppConfigurationLib.GetAppConfigurationByS3Key(param.fileKey);
            if (EMCMSObject == null)
            {
                return false;
            }

            //Check for update to the configuration and determine whether to proceed with the update
            bool EMCMSObjectIsInstalled = !string.IsNullOrEmpty(EMCMSObject.CurrentlyInstalledVersion);
            bool EMCMSObjectIsInstalled_PreviousCheck = await PCLStorage.FileSystem.Current.LocalStorage.CheckExistsAsync(param.downloadPath) != PCLStorage.ExistenceCheckResult.NotFound;
            bool EMCMSObjectHasUpdate = EMCMSObject.ServerUpdateAvailable;

            // Both conditions must hold to skip the download: a recorded installed version and no
            // pending server update. An uninstalled object, or an installed one with an update,
            // continues to the prompts.
            if (EMCMSObjectIsInstalled && !EMCMSObjectHasUpdate)
            {
                //If the configuration is found on the device - do nothing
                return true;
            }

            //View state binder
            Action<int> onPercentUpdateAction = _getOnPercentUpdateAction(_callingPage);

            // Defaults keep the flow running without UI: the default question handler answers
            // true, which counts as "Yes" for every prompt, and the default notice does nothing.
            param.setLoading = param.setLoading ?? (async (l) => { });
            param.alertDialog = param.alertDialog ?? ((a, b, c, d) => { return Task.Run(() => true); });
            param.alert = param.alert ?? ((a, b, c) => { return Task.Run(() => { }); });
            try
            {
                // A false here returns false, but the finally block still runs and switches the
                // loading display off.
                if (!await _showWarningsAndReturnIntentToProceed(param.alert, param.alertDialog, EMCMSObject, param.objectType))
                {
                    return false;
                }

                await param.setLoading(true);

                if (_callingPage is ILoadablePage)
                {
                    // A loadable page's token replaces whatever the bundle held, so that page's
                    // cancel control can stop the install.
                    param.CancellationToken = (_callingPage as ILoadablePage).CancellationToken;
                }
                await _downloadNewEMCMSObjectAdHoc(EMCMSObject, onPercentUpdateAction, param.CancellationToken);
            }
            catch (OperationCanceledException ex)
            {
                // Same rewrapping as the Android path, except the title is the display title
                // rather than the file key.
                throw new DownloadCancelledException(ex)
                {
                    FileTitle = param.fileTitle
                };
            }
            catch (System.Net.WebException ex)
            {
                throw new DownloadException("A problem occured with the download. Please check network connection and try again.", ex);
            }
            finally
            {
                // Runs on success, on a declined prompt and on every exception, so the loading
                // indicator never stays on.
                await param.setLoading(false);
            }

            return true;
        }
        /// <summary>
        /// Builds the callback that turns a 0 to 100 integer into the page's 0 to 1 progress value
        /// and a status label.
        /// </summary>
        private Action<int> _getOnPercentUpdateAction(Page callingPage)
        {
            ILoadablePage loadablePage = _callingPage as ILoadablePage;
            if (loadablePage == null)
            {
                return null;
            }

            return new Action<int>((int intValue) =>
            {
                double DoubleValue = Convert.ToDouble(intValue);
                loadablePage.UpdateLoadingProgress(DoubleValue / 100);
                // Values below 50 show "Downloading" and 50 or more show "Installing"; for example
                // 37 gives progress 0.37 with "Downloading", and 50 gives 0.5 with "Installing".
                string message = (intValue < 50 ? "Downloading" : "Installing");
                loadablePage.UpdateLoadingMessage(message);
            });
        }
        /// <summary>
        /// The checks run in a fixed order: internet connectivity, then update confirmation, then
        /// the mobile-data warning. Any notice or "No" answer stops with false, and true means
        /// every check passed.
        /// </summary>
        private async Task<bool> _showWarningsAndReturnIntentToProceed(

           Func<string, string, string, Task> alert,
           Func<string, string, string, string, Task<bool>> alertDialog,

           AppConfiguration EMCMSObject,
           string objectType)
        {
            //Check if we have any internet connection available - if not, return false
            if (!WelrodexShared.ValidInternetConectionExists())
            {
                // With no connection the user only gets a notice and the download is abandoned.
                await alert(
                    "Not Available",
                    $"You must be connected to the internet to download this {objectType}. Please try again later.",
                    "Ok");
                return false;
            }

            //Determine whether the update is available and validate the user's intent to download if so
            if (EMCMSObject.ServerUpdateAvailable)
            {
                string updateWarnMessage = await EMCMSObject.GetUpdateWarningMessage();
                // An empty warning message means no question is asked and the update proceeds.
                // Otherwise the flag ends up true only when the dialog returns false ("No"), which
                // aborts.
                bool userIntentToDownloadSingleObject = (string.IsNullOrEmpty(updateWarnMessage) == false);
                if (userIntentToDownloadSingleObject)
                {
                    userIntentToDownloadSingleObject = !await alertDialog(
                                "Update Available",
                                updateWarnMessage,
                                "Yes",
                                "No");
                }
                if (userIntentToDownloadSingleObject)
                {
                    return false;
                }
            }


            //If there's not wifi... figure out whether the user intends to continue:
            bool userIntentToContinueWithoutWifi = !WelrodexShared.ValidWifiConectionExists();
            if (userIntentToContinueWithoutWifi)
            {
                userIntentToContinueWithoutWifi = !await alertDialog(
                    "Connection Speed",
                    $"The application will download this {objectType} of size {EMCMSObject.TotalDownloadSizeDisplay}. You are not connected to WiFi so data rates may apply. Are you sure you want to continue?",
                    "Yes",
                    "No");
            }
            if (userIntentToContinueWithoutWifi)
            {
                return false;
            }
            return true;
        }
        private async Task _downloadNewEMCMSObjectAdHoc(AppConfiguration EMCMSObject, Action<int> onPercentUpdateAction, object CancellationToken = null)
        {
            // Without a progress action the parameterless install is used, which also means the
            // cancellation token is not passed on.
            if (onPercentUpdateAction == null)
            {
                await EMCMSObject.DownloadAndInstall();
            }
            else
            {
                await EMCMSObject.DownloadAndInstall(onPercentUpdateAction, CancellationToken);
            }

            //Explicitly update cell in none in-place update scenarios within parent
            WELRODEX.Forms.Pages.ConfigurationDownloadSelectionPage.UpdateConfListItem(EMCMSObject);
        }
        #endregion
        /// <summary>
        /// Page from the most recent page-based download call; it is read by the progress callback
        /// and the token lookup.
        /// </summary>
        Page _callingPage;
        #region Private Subclasses
        /// <summary>
        /// Argument bundle that lets both the page-based and the delegate-based entry points share
        /// one download implementation; CancellationToken holds a boxed token or null.
        /// </summary>
        private class AdHocS3Object
        {
            public string fileKey;
            public string downloadPath;
            public AppConfiguration configuration;
            public string objectType;
            public string fileTitle;

            public Func<string, string, string, Task> alert;
            public Func<string, string, string, string, Task<bool>> alertDialog;
            public Func<bool, Task> setLoading;
            public object CancellationToken;
        }
        /// <summary>
        /// Result of splitting a file key into its app id and the rejoined environment path.
        /// </summary>
        private struct _structEnvironmentVariables
        {
            public string appId;
            public string envId;
        }
        #endregion
    }
    /// <summary>
    /// Message always reports the server URL and bucket taken from the current settings, whatever
    /// text is passed to the constructor.
    /// </summary>
    public class EMCMSServiceException : Exception
    {
        public EMCMSServiceException()
        {
        }
        public EMCMSServiceException(string message)
            : base(message)
        { }

        public override string Message
        {
            get
            {
                string appSettingsEmcmsServer = $"EMCMS Server: {ApplicationSettings.RESTUrl}";
                string bucket = $"Bucket: {ApplicationSettings.RESTAppId}/{ApplicationSettings.MCMEnvironmentId}";


                string result = $""
                        + $"{appSettingsEmcmsServer}"
                        + $"\n{bucket}";


                return result;
            }
        }
    }
    /// <summary>
    /// Reports the same server and bucket text as its base class.
    /// </summary>
    public class EMCMSNoAvailableConfigurationsException : EMCMSServiceException
    {
        public EMCMSNoAvailableConfigurationsException()
        {
        }
        public override string Message
        {
            get
            {
                string appSettingsEmcmsServer = $"EMCMS Server: {ApplicationSettings.RESTUrl}";
                string bucket = $"Bucket: {ApplicationSettings.RESTAppId}/{ApplicationSettings.MCMEnvironmentId}";


                string result = $""
                    + $"{appSettingsEmcmsServer}"
                    + $"\n{bucket}";


                return result;
            }
        }
    }
    /// <summary>
    /// Thrown by the file key validation. Message always returns this fixed text, while the
    /// detailed text passed to the constructor is kept by the base Exception.
    /// </summary>
    public class InvalidFilekeyException : EMCMSServiceException
    {
        public InvalidFilekeyException() { }
        public InvalidFilekeyException(string message)
            : base(message)
        { }
        public override string Message
        {
            get
            {
                return "The provided filekey is invalid.";
            }
        }
    }
    /// <summary>
    /// Thrown when storage permission is still not granted after one request.
    /// </summary>
    public class StoragePermissionRequiredException : EMCMSServiceException
    {
        public StoragePermissionRequiredException() { }
        public override string Message
        {
            get
            {
                return $"Storage Permission is required to download and display a PDF.";
            }
        }
    }
    public class RESTServiceFailException : Exception
    {
        public RESTServiceFailException(string message) : base(message) { }
    }
    public class RESTTimeoutException : Exception
    {
        public RESTTimeoutException(string message) : base(message) { }
    }
}
