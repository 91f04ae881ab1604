/*
 * Represents one downloadable content package both as a SQLite-net row and as the binding context
 * of a list cell. Install state is kept by copying the server ETag into CurrentlyInstalledVersion,
 * and comparing the two drives the download, update and delete buttons. Every path derives from
 * StorageLocation and FileKey: the package downloads to DownloadLocation and unpacks beside it
 * into a folder named after the file, while a temporary sibling folder receives updates and
 * CopyProgressToTempFolders carries learner progress into it. DownloadAndInstall runs in the
 * background, checking space, downloading (0–50%), verifying the checksum and unpacking (50–100%);
 * Boot points the app's database, installer and styles at an installed package.
 */
using WELRODEX.Dynamic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using SQLite;
using Xamarin.Forms;
using WELRODEX.Settings;
using WELRODEX.Data.Lib;
using System.Threading.Tasks;
using System.Threading;
using WELRODEX.Utilities;
using WELRODEX.Abstractions;
using PCLStorage;
using XLabs.Ioc;
using WELRODEX.WebServices;

namespace WELRODEX.Data.Models
{
    public class AppConfiguration : INotifyPropertyChanged, WELRODEX.Forms.Components.IAccordionCellBindingContext
    {
        public AppConfiguration()
        {
        }

        /// <summary>
        /// Row identity for SQLite-net; Equals below ignores this id and compares FileKey, FileName
        /// and AppName instead.
        /// </summary>
        [PrimaryKey]
        public Guid AppConfigurationId { get; set; }
        public string FileKey { get; set; }
        public string FileName { get; set; }
        public string Title { get; set; }
        public string Version { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Serves two roles: VerifyDownloadedContent treats it as the expected MD5 of the
        /// downloaded file, and a successful install copies it into CurrentlyInstalledVersion as
        /// the installed version marker.
        /// </summary>
        public string ETag { get; set; }
        public DateTime LastModified { get; set; }
        /// <summary>
        /// Package size in bytes; it feeds both the size shown in the cell and the free-space
        /// estimate in EstimatedNeededSize.
        /// </summary>
        public long size { get; set; }
        public string BucketName { get; set; }
        public string AppName { get; set; }
        public string ConfigurationIconPath { get; set; }
        public string Comments { get; set; }
        public bool InheritStyles { get; set; }
        /// <summary>
        /// Null or empty means nothing is installed; this drives DownloadButtonVisible,
        /// DeleteButtonVisible and which branch StorageLocation takes.
        /// </summary>
        public string CurrentlyInstalledVersion { get; set; }
        /// <summary>
        /// Human-readable companion to CurrentlyInstalledVersion, copied from Version on install
        /// and cleared alongside it.
        /// </summary>
        public string CurrentlyInstalledVersionLabel { get; set; }
        /// <summary>
        /// Read by UninstallConfiguration: when true, the row itself is deleted after the files are
        /// removed instead of only clearing its version fields.
        /// </summary>
        public bool IsScheduledForDeletion { get; set; }
        /// <summary>
        /// Boot calls PrepareFirstTimeContent only while this is false; DeleteFile and
        /// UninstallConfiguration reset it so a reinstall prepares content again.
        /// </summary>
        public bool HasBooted { get; set; }
		/// <summary>
		/// Recorded by CheckAvailableSpace at install time from the user setting, so an installed
		/// package keeps being found where it was written even if the setting changes later.
		/// </summary>
		public bool UsingExternalStorage { get; set; }
        /// <summary>
        /// Copied from ApplicationSettings at every boot; when true, GetUpdateWarningMessage
        /// returns no warning.
        /// </summary>
        public bool RetainViewedProgressOnConfigurationUpdate { get; set; }
        public bool IsInitializationSelectionConfiguration { get; set; }

        public static async Task<AppConfiguration> SetDefaultConfiguration(string fileKey)
        {
            await GlobalDataAccessAsync.Instance.ExecuteAsync("UPDATE AppConfiguration SET IsInitializationSelectionConfiguration = 0 WHERE FileKey <> ?", fileKey);
            var configuration = await AppConfigurationLib.GetAppConfigurationByS3Key(fileKey) ?? new AppConfiguration { FileKey = fileKey, FileName = Path.GetFileName(fileKey) };
            configuration.IsInitializationSelectionConfiguration = true;
            await configuration.AddUpdate();
            return configuration;
        }

        [Ignore]
        public bool IsConfigurationAlreadyInstalled => !string.IsNullOrEmpty(CurrentlyInstalledVersion) && CurrentlyInstalledVersion == ETag;

        /// <summary>
        /// Chooses the type from the file extension: FileName when present, otherwise the last
        /// segment of FileKey. For example an empty FileName with FileKey "a/course.trb" passes
        /// ".trb" to the mapping; if both are empty the type is None.
        /// </summary>
        public ConfigurationType ConfigurationType
        {
            get
            {
                // The mapping is created on each read, so the type always follows the current
                // FileName and FileKey.
                ConfigurationTypeMapping mapping = new ConfigurationTypeMapping();
                string filename = string.IsNullOrEmpty(FileName) ? Path.GetFileName(FileKey) : FileName;
                return string.IsNullOrEmpty(filename) ? ConfigurationType.None : mapping.GetConfigurationType(Path.GetExtension(filename));
            }
        }

        /// <summary>
        /// Boot, install and checksum-failure paths persist through AddUpdate, while uninstall and
        /// ValidateCurrentInstallation use Update.
        /// </summary>
        public async Task<Guid> AddUpdate()
        {
            return await AppConfigurationLib.AddUpdateAppConfigurationAsync(this);
        }

        public async Task Update()
        {
            await AppConfigurationLib.UpdateAppConfigurationAsync(this);
        }

        //Constants
        private const long REQUIRED_ASSETS_SIZE = 7487095;
        /// <summary>
        /// [Ignore] keeps these computed members out of the SQLite-net table mapping.
        /// </summary>
        [Ignore]
        public string InstallLocation
        {
            // Strips the extension from the download path, so "/store/pkg.zip" installs into the
            // folder "/store/pkg".
            get
            {
                string directory = Path.GetDirectoryName(DownloadLocation);
                string filename = Path.GetFileNameWithoutExtension(DownloadLocation);
                return Path.Combine(directory, filename);
            }
        }

        /// <summary>
        /// Same value as TempUnzipLocation: the install folder name with a suffix appended rather
        /// than a subfolder, e.g. "/store/pkgTempUnzipLocation".
        /// </summary>
        public string TempInstallLocation
        {
            get
            {
                return InstallLocation + "TempUnzipLocation";
            }
        }
        /// <summary>
        /// The downloaded package file sits directly under the storage root, named by FileKey.
        /// </summary>
        [Ignore]
        public string DownloadLocation
        {
            get
            {
                return Path.Combine(StorageLocation, FileKey);
            }
        }
        /// <summary>
        /// Three cases decide the root: PDF packages always use external storage; packages not yet
        /// installed follow the current user setting; installed packages follow the
        /// UsingExternalStorage flag recorded when they were installed.
        /// </summary>
        [Ignore]
        public string StorageLocation
        {
            get
            {
                // Resolved through the XLabs container on each read.
                INativeOperations nativeOps = XLabs.Ioc.Resolver.Resolve<INativeOperations>();
                if(ConfigurationType.Equals(ConfigurationType.PDF))
                {
                    return nativeOps.ExternalStoragePath;
                }
                else
                {
					
					// Nothing installed yet, so the location is where a new download would go
					// under the user's current preference.
					if (string.IsNullOrEmpty(CurrentlyInstalledVersion))
                {
                        return UserSettings.UseExternalStorageForConfigurations 
							? nativeOps.ExternalStoragePath 
							: FileSystem.Current.LocalStorage.Path;   
                }
					// Installed packages must be looked up where they were written, which
					// CheckAvailableSpace recorded.
					return UsingExternalStorage
						? nativeOps.ExternalStoragePath
						: FileSystem.Current.LocalStorage.Path;
            }
        }
        }

        /// <summary>
        /// Unpacking goes straight into the install folder, so the two names always agree.
        /// </summary>
        [Ignore]
        public string UnzipLocation
        {
            get
            {
                return InstallLocation;
            }
        }

        [Ignore]
        public string TempUnzipLocation
        {
            get
            {
                return InstallLocation + "TempUnzipLocation";
            }
        }
        /// <summary>
        /// Holds the package's asset files; ResetViews and CopyProgressToTempFolders work inside
        /// it.
        /// </summary>
        [Ignore]
        public string AssetsFolderLocation
        {
            get
            {
                return Path.Combine(InstallLocation, "Assets");
            }
        }

        [Ignore]
        public string TempAssetsFolderLocation
        {
            get
            {
                return Path.Combine(TempInstallLocation, "Assets");
            }
        }

        [Ignore]
        public string DatabaseFolderLocation
        {
            get
            {
                return Path.Combine(InstallLocation, "Databases");
            }
        }

        /// <summary>
        /// Built from TempUnzipLocation, which has the same value as TempInstallLocation used by
        /// TempAssetsFolderLocation, so both temp paths share one root.
        /// </summary>
        [Ignore]
        public string TempDatabaseFolderLocation
        {
            get
            {
                return Path.Combine(TempUnzipLocation, "Databases");
            }
        }

        /// <summary>
        /// Finds the package database by indirection: Databases/dbPointer.txt holds the database
        /// file name, which is joined to the same folder. Returns null when the pointer file lookup
        /// yields null, e.g. before install or for types without a database.
        /// </summary>
        public async Task<string> GetInitialDatabaseLocation(bool useTempFolder = false)
        {
            // The temporary folder is used when reading the database of an update that has been
            // unpacked but not yet put in place.
            string targetDatabaseFolderLocation = useTempFolder ? TempDatabaseFolderLocation : DatabaseFolderLocation;
            string dbPointerFileLocation = Path.Combine(targetDatabaseFolderLocation, "dbPointer.txt");
            IFile dbpointerFile = await FileSystem.Current.GetFileFromPathAsync(dbPointerFileLocation);

            if (dbpointerFile == null) { return null; }

            // The whole file content becomes the file name, so any extra characters in it become
            // part of the path.
            string dbFilename = await dbpointerFile.ReadAllTextAsync();
            string dbPath = Path.Combine(targetDatabaseFolderLocation, dbFilename);

            return dbPath;
        }

        /// <summary>
        /// Returns text to show before updating: empty when progress is retained or there is no
        /// installed database, otherwise the MCMConfigurationUpdateMessage setting from the
        /// installed package database.
        /// </summary>
        public async Task<string> GetUpdateWarningMessage()
        {
            string infoString = string.Empty;
            if (RetainViewedProgressOnConfigurationUpdate) { return infoString; }

            string dbPath = await GetInitialDatabaseLocation();

            // Existence is checked against local storage even when the path points elsewhere; a
            // null or empty path counts as missing.
            bool dbExists = string.IsNullOrEmpty(dbPath) ? false : await FileSystem.Current.LocalStorage.CheckExistsAsync(dbPath) != ExistenceCheckResult.NotFound;
            if (!dbExists) { return infoString; }

            DataAccessAsync dbConnection = new DataAccessAsync(dbPath);
            try  
            {
                List<ApplicationSetting> setting = await dbConnection.QueryAsync<ApplicationSetting>(@"SELECT * FROM ApplicationSetting
                                                                            WHERE SettingName = 'MCMConfigurationUpdateMessage'");
                infoString = setting.FirstOrDefault()?.SettingValue;
                // Regex.Unescape turns escape sequences stored in the setting, such as a backslash
                // followed by n, into real characters; a missing row yields empty text.
                infoString = infoString == null ? string.Empty : System.Text.RegularExpressions.Regex.Unescape(infoString);               
                // The connection is closed only on the success path; any exception leaves the
                // message as it stood at that moment.
                await dbConnection.CloseAsync();
            }
            catch (NullReferenceException) 
            {
            }
            catch (Exception)
            {
            }

            return infoString;
        }

        /// <summary>
        /// Carries learner progress from the installed package database into the freshly unpacked
        /// temporary one. Both pointer files must exist, otherwise it returns without doing
        /// anything.
        /// </summary>
        public async Task CopyProgressToTempFolders()
        {
            string dbPath = await GetInitialDatabaseLocation();
            string tempDbPath = await GetInitialDatabaseLocation(true);
            if (String.IsNullOrEmpty(dbPath) || String.IsNullOrEmpty(tempDbPath)) { return; }

            DataAccessAsync dbConnection = null;
            DataAccessAsync tempDbConnection = null;
            try
            {
                dbConnection = new DataAccessAsync(dbPath);
                if (dbConnection == null) { throw new Exception(); }

                tempDbConnection = new DataAccessAsync(tempDbPath);
                if (tempDbConnection == null) { throw new Exception(); }

                // The schema is created in the temporary database first so the inserts below have
                // tables to write into.
                await DataAccessAsync.CreateWELRODEXScheme(tempDbConnection);

                // All four tables are read before any insert, so the source rows are fully loaded
                // before the temporary database is touched.
                List<ViewedContent> viewedContents = await dbConnection.QueryAsync<ViewedContent>("SELECT * FROM ViewedContent");
                List<QuestionnaireScore> qScores = await dbConnection.QueryAsync<QuestionnaireScore>("SELECT * FROM QuestionnaireScore");
                List<QuestionnaireAttemptState> qAttempts = await dbConnection.QueryAsync<QuestionnaireAttemptState>("SELECT * FROM QuestionnaireAttemptState");
                List<CourseCompletionInfo> courseCompletionInfos = await dbConnection.QueryAsync<CourseCompletionInfo>("SELECT * FROM CourseCompletionInfo");

                foreach(ViewedContent vc in viewedContents)
                {
                    await tempDbConnection.InsertAsync(vc);
                }

                foreach(QuestionnaireScore qs in qScores)
                {
                    await tempDbConnection.InsertAsync(qs);
                }

                foreach (CourseCompletionInfo cc in courseCompletionInfos)
                {
                    await tempDbConnection.InsertAsync(cc);
                }

                // An attempt row is copied only when its saved state file is found in the current
                // assets folder; the file is moved, not copied, into the temporary assets folder,
                // so it is gone from the installed package afterwards.
                foreach (QuestionnaireAttemptState qa in qAttempts)
                {
                    // Only the file name of SavedStatePath is used, re-rooted under
                    // AssetsFolderLocation, so stored directory parts are ignored.
                    string sourceFullFileName = Path.Combine(AssetsFolderLocation, Path.GetFileName(qa.SavedStatePath));
                    IFile Item = await FileSystem.Current.GetFileFromPathAsync(sourceFullFileName);
                    if(Item != null)
                    {
                        string tempDestinationFilename = Path.Combine(TempAssetsFolderLocation, Item.Name);
                        await Item.MoveAsync(tempDestinationFilename, NameCollisionOption.ReplaceExisting);
                        await tempDbConnection.InsertAsync(qa);
                    }
                }
            }
            catch(Exception)
            {
            }
            //may not need this but can't be careful anyway
            finally
            {
                // Each connection is closed in its own try block so a failure closing one still
                // lets the other close.
                try {
                    if (dbConnection != null) {
                        await dbConnection.CloseAsync();
                    }
                }
                catch (Exception)
                {
                    //do nothing
                }

                try {
                    if(tempDbConnection != null)
                    {
                        await tempDbConnection.CloseAsync();
                    }
                }
                catch(Exception)
                {
                    //do nothing
                }
            }
        }
            

        [Ignore]
        public string LasModifiedDisplayText
        {
            get
            {
                // Format "f" gives the full date with short time in the current culture.
                return LastModified.ToString("f");
            }
        }
        [Ignore]
        public string CommentsDisplayText
        {
            get
            {
                if (!string.IsNullOrEmpty(Comments))
                {
                    return Comments;
                }
                else
                {
                    return "(No comments)";
                }
            }
        }

        /// <summary>
        /// This is the user friendly title which is shown in the configuration download menu
        /// </summary>
        public string DisplayTitle
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Title))
                {
                    // A set Title wins and is passed through ParseEMCMSUnicodeChars before
                    // display.
                    return WELRODEX.Utilities.WelrodexShared.ParseEMCMSUnicodeChars(this.Title);
                }
                else if (string.IsNullOrEmpty(this.FileName))
                {
                    return string.Empty;
                }
                // Falls back to the file name with ".zip" removed and underscores turned into
                // spaces before title-casing, e.g. "intro_course.zip" becomes "intro course".
                return WELRODEX.Utilities.WelrodexShared.ToTitleCase(this.FileName.Replace(".zip", string.Empty).Replace('_', ' '));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        bool _isSelected;
        [Ignore]
        public bool IsSelected
        {
            get { return _isSelected; }
            // Notifies only on a real change, so setting the same value raises no event.
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        [Ignore]
        public string ConfigurationIconImageSource
        {
            get
            {
                // Without an icon of its own the cell uses the app version icon, or empty text
                // when that is not set either.
                if (string.IsNullOrEmpty(ConfigurationIconPath))
                {
                    if (!String.IsNullOrEmpty(ApplicationSettings.AppVersionIconPath))
                    {
                        return ApplicationSettings.AppVersionIconPath;
                    }
                    return string.Empty;
                }
                else
                {
                    // The icon path is resolved against the default configuration's assets folder,
                    // whichever configuration this row is.
                    return Path.Combine(DefaultConfiguration.AssetsFolderLocation, WelrodexShared.CleanFilePathForIOCombine(ConfigurationIconPath));
                }
            }
        }

        [Ignore]
        public bool HasIconImage
        {
            get
            {
                return !string.IsNullOrEmpty(ConfigurationIconPath);
            }
        }

        [Ignore]
        public bool DeleteButtonVisible
        {
            get
            {
                // Delete is offered only for an installed package and never while an operation is
                // running; Download is the exact complement for uninstalled packages.
                return !this.IsBusy && !string.IsNullOrEmpty(this.CurrentlyInstalledVersion);
            }
        }

        [Ignore]
        public bool DownloadButtonVisible
        {
            get
            {
                return !this.IsBusy && string.IsNullOrEmpty(this.CurrentlyInstalledVersion);
            }
        }

        [Ignore]
        public bool UpdateButtonVisible
        {
            get
            {
                return this.ServerUpdateAvailable;
            }
        }

        [Ignore]
        public bool ServerUpdateAvailable
        {
            get
            {
                // An update exists when the server ETag differs from the ETag stored at install
                // time, e.g. installed "abc" and server "def"; empty values on either side, or a
                // running operation, hide it.
                return !this.IsBusy && !string.IsNullOrEmpty(this.ETag) && !string.IsNullOrEmpty(this.CurrentlyInstalledVersion) && (this.ETag != this.CurrentlyInstalledVersion);
            }
        }

        [Ignore]
        public string TotalDownloadSizeDisplay
        {
            get
            {
                return getTotalDownloadSizeDisplay(this.size);
            }
        }

        /// <summary>
        /// TRB packages show their size plus REQUIRED_ASSETS_SIZE; all other types show the raw
        /// size.
        /// </summary>
        private string getTotalDownloadSizeDisplay(long size)
        {
            ConfigurationType fileType = ConfigurationType;
            switch (fileType)
            {
                case ConfigurationType.TRB:
                    return BytesToString(size + REQUIRED_ASSETS_SIZE);
                default:
					return BytesToString(size); 
            }
        }

        private static string BytesToString(long byteCount)
        {
            string[] suffixes = { "B", "KB", "MB", "GB", "TB", "PB", "EB" };
            if (byteCount == 0)
            {
                return "0" + suffixes[0];
            }
            long bytes = Math.Abs(byteCount);
            // The unit index is the whole part of log base 1024: 1536 bytes gives 1.06, so index 1
            // and 1536 / 1024 = 1.5, shown as "1.5 KB".
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            double number = Math.Round(bytes / Math.Pow(1024, place), 1);
            // The sign is reapplied after working on the absolute value; the suffix table stops at
            // EB, which covers the whole range of long.
            return (Math.Sign(byteCount) * number).ToString() + " " + suffixes[place];
        }

        bool _isBusy;
        [Ignore]
        public bool IsBusy
        {
            get { return _isBusy; }
            // Every visibility property below is computed from IsBusy, so all of them are
            // re-raised together whenever it changes.
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged("IsBusy");
                    OnPropertyChanged("DeleteButtonVisible");
                    OnPropertyChanged("DownloadButtonVisible");
                    OnPropertyChanged("UpdateButtonVisible");
                    OnPropertyChanged("ProgressRingVisible");
                    OnPropertyChanged("ActivityIndicatorVisible");
                    OnPropertyChanged("ProgressRingSize");
                }
            }
        }

        /// <summary>
        /// Raises the same set as the IsBusy setter without changing state, for when version or
        /// ETag fields changed and the cell's buttons must be re-evaluated.
        /// </summary>
        public void RefreshCellRightHandSideBindings()
        {
            OnPropertyChanged("IsBusy");
            OnPropertyChanged("DeleteButtonVisible");
            OnPropertyChanged("DownloadButtonVisible");
            OnPropertyChanged("UpdateButtonVisible");
            OnPropertyChanged("ProgressRingVisible");
            OnPropertyChanged("ActivityIndicatorVisible");
            OnPropertyChanged("ProgressRingSize");
        }

        /// <summary>
        /// Returns true when nothing is installed. Otherwise TRB and DPK packages must have their
        /// install folder and other types their downloaded file; if it is missing, the install
        /// record is cleared, saved and rebound, and an alert is shown unless suppressed.
        /// </summary>
        public async Task<bool> ValidateCurrentInstallation(bool displayAlert = true)
        {
            if (String.IsNullOrEmpty(CurrentlyInstalledVersion)) { return true; }//optimize to not call API if it is null or empty

            bool exists = false;
            ExistenceCheckResult fileStatus;

            if (ConfigurationType == ConfigurationType.TRB || ConfigurationType == ConfigurationType.DPK)
            {
                fileStatus = await FileSystem.Current.LocalStorage.CheckExistsAsync(InstallLocation);
                exists = (fileStatus == ExistenceCheckResult.FolderExists);
            }
            else
            {
                fileStatus = await FileSystem.Current.LocalStorage.CheckExistsAsync(DownloadLocation);
                exists = (fileStatus == ExistenceCheckResult.FileExists);
            }

            if (!exists)
            {
                CurrentlyInstalledVersion = string.Empty;
                await Update();
                // Many displayed properties depend on CurrentlyInstalledVersion, so all bindings
                // are refreshed at once.
                RaiseAllProperties();
                if (displayAlert)
                {
                    await WELRODEX.Forms.App.Instance.MainPage.DisplayAlert("Error", "The selected file no longer exists. Please redownload it and try again.", "Ok");
                }
            }
            return exists;
        }

        #region properties changed support

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RaiseAllProperties()
        {
            var handler = PropertyChanged;
            // A null property name tells bindings that every property may have changed.
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(null));
        }

        #endregion


        // ---------------------
        // Accordion cell binding
        // ---------------------

        #region IAccordionCellBindingContext

        bool _isActionCancellable = false;
        /// <summary>
        /// Set true when an install starts and false during the install step of an update, which
        /// runs without a cancellation token.
        /// </summary>
        public bool IsActionCancelable
        {
            get { return _isActionCancellable; }
            set
            {
                _isActionCancellable = value;
            }
        }



        public async Task Download(Action<int> onPercentUpdate = null)
        {
            await Download(onPercentUpdate, null);
        }

        /// <summary>
        /// The token arrives as object; null becomes the default token, which can never be
        /// cancelled. Any other type fails the cast.
        /// </summary>
        public async Task Download(Action<int> onPercentUpdate, object CancellationToken)
        {
            CancellationToken cancellationToken = CancellationToken == null
            ? default(CancellationToken)
            : (CancellationToken)CancellationToken;

            // Cancellation already requested stops the download before any state or network work.
            cancellationToken.ThrowIfCancellationRequested();

            if (onPercentUpdate == null)
                onPercentUpdate = (int obj) =>
                {
                    return;
                };

            var progressReporter = new Progress<ReadWriteProgress>();
            // The added handler runs after the caller's callback on every report, so the ring
            // shows the raw download percent while the caller may receive a scaled figure.
            onPercentUpdate += (int intPercentage) =>
            {
                CurrentActivityProgress = intPercentage / 100d;
                InstallPercentageUpdateMessage = string.Format("{0}", intPercentage);
            };

            var timeStarted = DateTime.Now;
            onPercentUpdate(0);

            EMCMSService downloadService = new EMCMSService();

            try
            {
                var directory = Path.GetDirectoryName(DownloadLocation);
                var destinationPath = $"{directory}/{this.FileName}";

                // A false result from the service is treated as cancellation and surfaces as
                // DownloadCancelledException carrying the display title.
                if(!(await downloadService.DownloadEMCMSObjectToPath(this.FileKey, this.FileName, destinationPath, onPercentUpdate, CancellationToken)))
                {
                    throw new OperationCanceledException();
                }
            }
            catch (OperationCanceledException opex)
            {
                throw new DownloadCancelledException(opex) { FileTitle = DisplayTitle };
            }
            catch (System.Net.WebException wex)
            {
                // Network failures become DownloadException, which _downloadAndInstall answers by
                // deleting the partial file.
                throw new DownloadException("A problem occured with the download. Please check network connection and try again.", wex);
            }
            onPercentUpdate(100);
            var timeEnded = DateTime.Now - timeStarted;
            InstallUpdateMessage = string.Empty;
        }

        /// <summary>
        /// The order matters: the database path is overridden first so that settings read later in
        /// this method come from this package. Styles are reset, then built from the default
        /// configuration when inheriting, then built again with this package's installer so its own
        /// styles apply on top.
        /// </summary>
        public async Task Boot()
        {
            DataAccess.OverrideDatabaseFilePath(await GetInitialDatabaseLocation());
                        
            Utilities.Benchmark bm = new Utilities.Benchmark("App Configuration Boot");
            DynamicStyles.ResetStyles();

            if (InheritStyles && !IsDefaultConfiguration)
            {
                var defaultConfig = await AppConfigurationLib.GetDefaultConfigurationAsync();
                WELRODEX.Forms.App.installer = new WELRODEX.Installation.RemoteAppInstaller(defaultConfig);
                await DynamicStyles.StyleApp();
            }

            var currentConfigInstaller = new WELRODEX.Installation.RemoteAppInstaller(this);
            WELRODEX.Forms.App.installer = currentConfigInstaller;
            Data.Lib.ApplicationSettingLib.ResetCache();
            Settings.UserSettings.LastBootedAppConfigurationId = AppConfigurationId.ToString();
            WebViews.HtmlResourcesHelper.activeNumberOfInterfaces = 0;
            await Task.Delay(TimeSpan.FromMilliseconds(10));
            await Task.Yield();
            await DynamicStyles.StyleApp();
            // First-time content is prepared once per install; the flag is saved by the AddUpdate
            // that follows.
            if (!HasBooted) { await currentConfigInstaller.PrepareFirstTimeContent(); HasBooted = true; }
            RetainViewedProgressOnConfigurationUpdate = ApplicationSettings.RetainViewedProgressOnConfigurationUpdate;
            await AddUpdate();
            bm.Report();
        }

        /// <summary>
        /// This is the callback that will be called when a configuration is deleted, downloaded or updated.
        /// ex: the Default config is loaded on app boot and we then clear its accordion selection when we
        /// fire this event so it is no longer "stuck" on the selected configuration.
        /// </summary>
        [Ignore]
        public Func<bool, Task> OnInstallationStatusChange { get; set; }

        string _installUpdateMessage = null;
        [Ignore]
        public string InstallUpdateMessage {
            get
            {
                // With no explicit message, an available update supplies the text, so clearing the
                // message after an operation brings "Update Available" back.
                if (string.IsNullOrEmpty(_installUpdateMessage) && this.UpdateButtonVisible)
                {
                    return "Update Available";
                }
                else
                {
                    return _installUpdateMessage;
                }
            }
            set
            {
                if (_installUpdateMessage != value)
                {
                    _installUpdateMessage = value;
                    OnPropertyChanged("InstallUpdateMessage");
                }
            }
        }


        [Ignore]
        public string TotalInstallUpdateMessage => string.IsNullOrEmpty(InstallPercentageUpdateMessage) ? InstallUpdateMessage : $"{InstallUpdateMessage} {InstallPercentageUpdateMessage}%";

        string _installPercentageUpdateMessage = null;
        [Ignore]
        public string InstallPercentageUpdateMessage
        {

            get
            {
                return _installPercentageUpdateMessage;
            }
            set
            {
                if (_installPercentageUpdateMessage != value)
                {
                    _installPercentageUpdateMessage = value;
                    OnPropertyChanged("InstallPercentageUpdateMessage");
                }
            }
        }

        double _currentActivityProgress = 0;
        [Ignore]
        public double CurrentActivityProgress
        {
            get { return _currentActivityProgress; }
            // No equality check here: every assignment re-raises the progress property and the
            // three visibility properties computed from it.
            set
            {
                _currentActivityProgress = value;
                this.OnPropertyChanged("CurrentActivityProgress");
                this.OnPropertyChanged("ProgressRingVisible");
                this.OnPropertyChanged("ActivityIndicatorVisible");
                this.OnPropertyChanged("ProgressRingSize");
            }
        }


        [Ignore]
        public bool ProgressRingVisible
        {
            get
            {
                // The ring shows only for progress strictly between 0 and 1; at exactly 0 or 1
                // while busy the plain activity indicator shows instead.
                return this.IsBusy && this.CurrentActivityProgress > 0 && this.CurrentActivityProgress < 1;
            }
        }

        [Ignore]
        public bool ActivityIndicatorVisible
        {
            get
            {
                return this.IsBusy && !this.ProgressRingVisible;
            }
        }

        [Ignore]
        public int ProgressRingSize
        {
            get
            {
                // A hidden ring collapses to size 0 so it takes no space in the cell.
                return this.ProgressRingVisible ? 40 : 0;
            }
        }

        [Ignore]
        public ImageSource UpdateImageSource
        {
            get
            {
                return new FileImageSource { File = FullUpdateImageUrl };
            }
        }
        [Ignore]
        public string FullUpdateImageUrl
        {
            get
            {
                // Uses the style's configured image when set, else the bundled default; the
                // download and delete images below follow the same rule.
                return string.IsNullOrEmpty(DynamicStyles.ConfigurationUpdateImage) ? "Images/update" : WELRODEX.Utilities.WelrodexShared.RelativePathToFullPath(DynamicStyles.ConfigurationUpdateImage);
            }
        }

        [Ignore]
        public ImageSource DownloadImageSource
        {
            get
            {
                return new FileImageSource { File = FullDownloadImageUrl };
            }
        }
        [Ignore]
        public string FullDownloadImageUrl
        {
            get
            {
                return string.IsNullOrEmpty(DynamicStyles.ConfigurationDownloadImage) ? "Images/download" : WELRODEX.Utilities.WelrodexShared.RelativePathToFullPath(DynamicStyles.ConfigurationDownloadImage);
            }
        }

        [Ignore]
        public ImageSource DeleteImageSource
        {
            get
            {
                return new FileImageSource { File = FullDeleteImageUrl };
            }
        }

        [Ignore]
        public string FullDeleteImageUrl
        {
            get
            {
                return string.IsNullOrEmpty(DynamicStyles.ConfigurationDeleteImage) ? "success_icon.png" : WELRODEX.Utilities.WelrodexShared.RelativePathToFullPath(DynamicStyles.ConfigurationDeleteImage);
            }
        }

        public async Task DownloadAndInstall(Action<int> onPercentUpdate = null)
        {
            await DownloadAndInstall(onPercentUpdate, null);
        }

        public async Task DownloadAndInstall(Action<int> onPercentUpdate, object CancellationToken, bool IsUpdate = false)
        {
            await DownloadAndInstall(null, onPercentUpdate, CancellationToken, IsUpdate);
        }

        /// <summary>
        /// Runs the work through the native background helper and hands its outcome back through
        /// the completion source, so the caller awaits the real end of the work. A failure is
        /// stored as the result, not faulted, and rethrown here on the awaiting side.
        /// </summary>
        public async Task DownloadAndInstall(IFile installationPackage, Action<int> onPercentUpdate, object CancellationToken, bool IsUpdate = false)
        {
            TaskCompletionSource<Exception> tcs = new TaskCompletionSource<Exception>();
            await Xamarin.Forms.DependencyService.Get<INativeOperations>().DoActionInBackground(async () => {
                try
                {
                    await _downloadAndInstall(onPercentUpdate, CancellationToken, installationPackage, IsUpdate);
                    tcs.SetResult(null);

                }
                catch (Exception ex)
                {
                    tcs.SetResult(ex);
                }
                return;
            });

            var e = await tcs.Task;

            if (e != null)
            {
                throw e;
            }

        }

        private async Task _downloadAndInstall(Action<int> onPercentUpdate, object CancellationToken, bool IsUpdate = false)
        {
            await _downloadAndInstall(onPercentUpdate, CancellationToken, null, IsUpdate);
        }

        /// <summary>
        /// Drives a full install: space check, removal of cached views, download scaled to 0–50%
        /// with checksum check, then unpacking for 50–100% for TRB and DPK. Other types count as
        /// installed once verified. A supplied installationPackage skips the download and starts at
        /// 50%.
        /// </summary>
        private async Task _downloadAndInstall(Action<int> onPercentUpdate, object CancellationToken, IFile installationPackage, bool IsUpdate = false)
        {
            CancellationToken cancelToken = CancellationToken == null
            ? default(CancellationToken)
            : (CancellationToken)CancellationToken;

            cancelToken.ThrowIfCancellationRequested();

            if (onPercentUpdate == null)
                onPercentUpdate = (int obj) =>
                {
                    return;
                };

            IsActionCancelable = true;

            IsBusy = true;
            var timeStarted = DateTime.Now;

            try
            {
                // Runs before anything is written; an InstallException here is rethrown by its
                // catch below with no file deleted.
                CheckAvailableSpace();
                await ResetViews();
                onPercentUpdate(0);
                int overallProgress = 0;
                if (installationPackage == null) {
                    InstallPercentageUpdateMessage = string.Empty;
                    InstallUpdateMessage = "Downloading";
                    await Download(percent =>
                    {
                        // Download progress fills only the first half of the overall bar: 60%
                        // downloaded reports 30.
                        overallProgress = percent / 2;
                        onPercentUpdate(overallProgress);
                    }, cancelToken);
                    // The ETag is the expected MD5; any failure here becomes
                    // EMCMSObjectValidationException.
                    await VerifyDownloadedContent(DownloadLocation, ETag);
                }
                else
                {
                    onPercentUpdate(50);
                }

                switch (ConfigurationType)
                {
                    case ConfigurationType.TRB:
                    case ConfigurationType.DPK:
                        InstallUpdateMessage = "Installing";
                        await Unpackage(onPercentUpdate, overallProgress, IsUpdate, cancelToken, installationPackage);                        
                        break;
                    default:
                        // Non-package types need no unpacking, so install state is recorded
                        // straight after verification.
                        this.CurrentlyInstalledVersion = this.ETag;
                        this.CurrentlyInstalledVersionLabel = this.Version;
                        await AddUpdate();
                        InstallUpdateMessage = string.Empty;
                        OnInstallationStatusChange?.Invoke(true);
                        CurrentActivityProgress = 1;
                        IsBusy = false;
                        break;
                }
            }
            catch (DownloadException downloadException)
            {
                // With IsUpdate true the cleared version fields are not saved, so an update
                // failure does not drop the stored install record.
                await DeleteFile(IsUpdate);
                throw downloadException;
            }
            catch (EMCMSObjectValidationException objectValidationException) //for the download that had the wrong MD5 hash
            {
                // The version fields are saved before DeleteFile clears them and restored
                // afterwards, so a bad download of an update leaves the previous install recorded.
                string _currentInstalledVersion = CurrentlyInstalledVersion;
                string _currentInstalledVersionLabel = CurrentlyInstalledVersionLabel;
                await DeleteFile(IsUpdate);
                CurrentlyInstalledVersion = _currentInstalledVersion;
                CurrentlyInstalledVersionLabel = _currentInstalledVersionLabel;
                await AddUpdate();
                throw objectValidationException;
            }
            catch (InstallException installException)
            {
                throw installException;
            }
            catch (DownloadCancelledException operationCancelledException)
            {
                InstallUpdateMessage = string.Empty;
                throw operationCancelledException;
            }
            catch (InstallCancelledException installCancelledException)
            {
                // Cancelling during unpacking removes both the downloaded file and the partly
                // filled temporary folder; a cancelled download only clears the message.
                InstallUpdateMessage = string.Empty;
                await DeleteFile(false);
                IFolder tempFolder = await FileSystem.Current.GetFolderFromPathAsync(TempUnzipLocation);
                if (tempFolder != null)
                {
                    await tempFolder.DeleteAsync();
                }
                throw installCancelledException;
            }
            finally
            {
                // Runs on success and on every failure, so the cell always leaves the busy state
                // with progress at 1 and the list item refreshed.
                var timeEnded = DateTime.Now - timeStarted;
                if (OnInstallationStatusChange != null)
                {
                    await OnInstallationStatusChange(true);
                }
                IsBusy = false;
                CurrentActivityProgress = 1;
                WELRODEX.Forms.Pages.ConfigurationDownloadSelectionPage.UpdateConfListItem(this);
            }
        }

        /// <summary>
        /// Checks that the downloaded file exists and that its MD5 equals the given checksum. Every
        /// failure, including empty arguments, missing file and mismatch, is rethrown wrapped in
        /// EMCMSObjectValidationException with path and file name.
        /// </summary>
        private async Task VerifyDownloadedContent(string DownloadLocation, string MD5Checksum)
        {
            try
            {
                if (string.IsNullOrEmpty(DownloadLocation) || string.IsNullOrEmpty(MD5Checksum))
                    throw new ArgumentException("Parameters cannot be null or empty");
                // Catches white-space-only values that passed the empty check above.
                if (string.IsNullOrWhiteSpace(DownloadLocation) || string.IsNullOrWhiteSpace(MD5Checksum))
                    throw new ArgumentException("Paramaters cannot be null or white space");

                IFile file = await FileSystem.Current.GetFileFromPathAsync(DownloadLocation);

                if (file == null)
                    throw new PCLStorage.Exceptions.FileNotFoundException("File not found");

                string clientChecksum = await Xamarin.Forms.DependencyService.Get<INativeOperations>().GetMD5FileChecksum(file);
                if (!clientChecksum.Equals(MD5Checksum)) { throw new MD5ChecksumSignatureMismatch() { LocalSignature = clientChecksum, TestSignature = MD5Checksum }; }
            }
            catch (ArgumentException argEx)
            {
                throw new EMCMSObjectValidationException(argEx) { Path = DownloadLocation, FileTitle = FileName };
            }
            catch (PCLStorage.Exceptions.FileNotFoundException missingFileEx)
            {
                throw new EMCMSObjectValidationException(missingFileEx) { Path = DownloadLocation, FileTitle = FileName };
            }
            catch (MD5ChecksumSignatureMismatch checksumMismatchEx)
            {
                throw new EMCMSObjectValidationException(checksumMismatchEx) { Path = DownloadLocation, FileTitle = FileName };
            }
            catch (Exception unknownEx)
            {
                throw new EMCMSObjectValidationException(unknownEx) { Path = DownloadLocation, FileTitle = FileName };
            }
        }
        public long EstimatedNeededSize
        {
            get
            {
                // Packages that unpack need room for the archive, the unpacked content at 1.2
                // times the size and REQUIRED_ASSETS_SIZE: a 1,000,000 byte TRB needs 1,200,000 +
                // 7,487,095 + 1,000,000 = 9,687,095 bytes. Other types need only their size.
                if(ConfigurationType == ConfigurationType.TRB || ConfigurationType == ConfigurationType.DPK)
                {
                    return (long)((size * 1.2) + REQUIRED_ASSETS_SIZE + size);
                }
                else
                {
                    return size;
                }
            }
        }
        private void CheckAvailableSpace()
        {
			// Records where this install will be written; StorageLocation reads this flag once the
			// package is installed.
			UsingExternalStorage = UserSettings.UseExternalStorageForConfigurations;
			long freeSpace = UsingExternalStorage 
				? Xamarin.Forms.DependencyService.Get<INativeOperations>().GetAvailableExternalStorageSpace() 
				: Xamarin.Forms.DependencyService.Get<INativeOperations>().GetAvailableStorageSpace();

            // Equal free space and estimate also fails: with the TRB example above, 9,687,095 free
            // bytes is not enough.
            if (freeSpace - EstimatedNeededSize <= 0)
            {
                throw new InstallException($"There is not enough available storage to download \"{DisplayTitle}\".");
            }
        }

        /// <summary>
        /// Unpacks through RemoteAppInstaller and maps its progress onto the second half of the
        /// overall bar, then records the ETag and Version as installed and saves.
        /// </summary>
        public async Task Unpackage(Action<int> onPercentUpdate, int overallProgress, bool IsUpdate, object CancellationToken, IFile installationPackage = null)
        {

            try
            {
                CancellationToken cancelToken = CancellationToken == null
            ? default(CancellationToken)
            : (CancellationToken)CancellationToken;

                cancelToken.ThrowIfCancellationRequested();
                var installer = new WELRODEX.Installation.RemoteAppInstaller(this);
                int lastValue = 0;
                Action<int> progressPercentIncrease = (int percent) =>
                {
                    if (percent % 10 == 0 && percent != lastValue)
                    {
                        lastValue = percent;
                    }
                    InstallPercentageUpdateMessage = string.Format("{0}", percent);
                    CurrentActivityProgress = percent / 100f;
                    // Install progress fills the upper half: 40% unpacked reports 50 + 20 = 70
                    // overall, while the ring shows 0.4.
                    overallProgress = 50 + (int)(percent * .5);
                    onPercentUpdate(overallProgress);
                };



                // Updates are installed with no token and are marked not cancelable, so once
                // unpacking starts an update cannot be stopped.
                if (IsUpdate)
                {
                    this.IsActionCancelable = false;
                    await installer.InstallAsync(progressPercentIncrease, null, installationPackage);
                }
                else
                {
                   await installer.InstallAsync(progressPercentIncrease, cancelToken, installationPackage);

                }



                this.CurrentlyInstalledVersion = this.ETag;
                this.CurrentlyInstalledVersionLabel = this.Version;
                await AddUpdate();
                onPercentUpdate(100);
                InstallUpdateMessage = string.Empty;
            }
            catch (OperationCanceledException operationCancelledException)
            {
                // Cancellation becomes InstallCancelledException, which _downloadAndInstall
                // answers by deleting the download and the temporary folder.
                throw new InstallCancelledException(operationCancelledException) { FileTitle = DisplayTitle };
            }
        }

        /// <summary>
        /// TRB and DPK packages are uninstalled through the installer and their folder removed;
        /// other types only lose the downloaded file. Both paths end by setting IsBusy back to
        /// false.
        /// </summary>
        public async Task Purge()
        {
            IsBusy = true;
            InstallUpdateMessage = "Uninstalling";

            switch (ConfigurationType)
            {
                case ConfigurationType.TRB:
                case ConfigurationType.DPK:
                    await UninstallConfiguration();
                    break;
                default:
                    await DeleteFile(false);
                    break;
            }
        }

        private async Task UninstallConfiguration()
        {
            var currentConfigInstaller = new WELRODEX.Installation.RemoteAppInstaller(this);
            await currentConfigInstaller.UninstallAsync();
            // The folder is deleted after the installer's own uninstall step has run.
            var installLocationFolder = await FileSystem.Current.GetFolderFromPathAsync(InstallLocation);
            if (installLocationFolder != null) { await installLocationFolder.DeleteAsync(); }

            // A row scheduled for deletion is removed entirely; otherwise it stays listed as not
            // installed, ready for download again.
            if (IsScheduledForDeletion)
            {
                await Delete();
            }
            else
            {
                this.CurrentlyInstalledVersion = null;
                this.CurrentlyInstalledVersionLabel = null;
                this.HasBooted = false;
                await Update();
            }
            InstallUpdateMessage = string.Empty;
            if (OnInstallationStatusChange != null) { await OnInstallationStatusChange(false); }
            IsBusy = false;
        }

        /// <summary>
        /// Removes the downloaded file if present and clears install state. IsUpdate true skips
        /// saving that cleared state, leaving the stored record to the caller.
        /// </summary>
        private async Task DeleteFile(bool IsUpdate = false)
        {
            IFile currentlyInstalledFile = await FileSystem.Current.GetFileFromPathAsync(DownloadLocation);
            if (currentlyInstalledFile != null)
            {
                await currentlyInstalledFile.DeleteAsync();
            }

            this.CurrentlyInstalledVersion = null;
            this.CurrentlyInstalledVersionLabel = null;
            this.HasBooted = false;

            if (!IsUpdate)
            {
                await Update();
            }
            InstallUpdateMessage = string.Empty;
            OnInstallationStatusChange?.Invoke(false);
            IsBusy = false;
        }

        public async Task Delete()
        {
            await AppConfigurationLib.DeleteConfigurationAsync(this);
        }

        /// <summary>
        /// Deletes files in the assets folder whose names begin with "tempcache."; returns at once
        /// when the folder is not found, as before a first install.
        /// </summary>
        public async Task ResetViews()
        {
            IFolder folder = await FileSystem.Current.GetFolderFromPathAsync(AssetsFolderLocation);
            if (folder == null) { return; }

            IList<IFile> AssetDirectory = await folder.GetFilesAsync();
            foreach (IFile file in AssetDirectory)
            {

                if (file.Name.StartsWith("tempcache.", StringComparison.CurrentCulture))
                {
                    await file.DeleteAsync();
                }
            }
        }
        #endregion

        [Ignore]
        public static AppConfiguration DefaultConfiguration
        {
            get
            {
                // Fetched again on every access, not stored on this instance.
                return AppConfigurationLib.GetDefaultConfiguration();
            }
        }

        public bool IsDefaultConfiguration
        {
            get {
                // With a default row present, identity is decided by Equals; without one, a
                // FileKey ending in "default.zip", in any letter case, marks the default.
                if (DefaultConfiguration != null)
                {
                    return (this.Equals(DefaultConfiguration));
                }
                else
                {
                  return FileKey.ToLower().EndsWith("default.zip");
                }
            }
        }

        // ----------------------
        // ----------------------

        public async Task<Xamarin.Forms.View> GetExpandedContent(WELRODEX.Forms.Components.Accordion owner = null)
        {
            // Cells never expand, as IsExpandable is always false, so an empty view is enough.
            return new ContentView();
        }

        public bool IsExpanded { get; set; }

        public bool IsExpandable
        {
            get
            {
                return false;
            }
        }

        public Color SelectedBackgroundColor
        {
            get
            {
                return Color.Default;
            }
        }

        public override bool Equals(object obj)
        {
            // The type must match exactly, so instances of subclasses never compare equal.
            if (obj == null || obj.GetType() != typeof(AppConfiguration))
            {
                return false;
            }
            else
            {
                AppConfiguration config = (AppConfiguration)obj;
                // Two rows are equal when FileKey, FileName and AppName all match, whatever their
                // AppConfigurationId.
                return (this.FileKey == config.FileKey && this.FileName == config.FileName && this.AppName == config.AppName);
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }


}
