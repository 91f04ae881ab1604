/*
 * Lists the selectable app configurations in a list view, grouped or flat, and routes each tap to
 * download, update, delete, info or open actions. The configuration list lives in a static field
 * shared by every instance of the page, and loads, refreshes, filters and the static
 * UpdateConfListItem all read or replace it. Every download passes through
 * _downloadAndInstallFromEMCMS, which checks connectivity and hands off to a queue that installs
 * one configuration at a time; later requests wait in the queue and run after the current install
 * finishes. Installed items open by type: ZIP boots, while videos, PDFs and DPK web pages are
 * pushed as pages. One cancellation token source is shared by the running install and replaced
 * after each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using WELRODEX.Data;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;

using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebServices;
using System.Threading;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Components;
using WELRODEX.Abstractions;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.IO;

namespace WELRODEX.Forms.Pages
{
    public partial class ConfigurationDownloadSelectionPage : BackgroundImagePage
    {
        /// <summary>
        /// Backs ConfigurationList, a flat copy of the current configuration list; the Download All
        /// loop walks it in order and GetSelection filters it.
        /// </summary>
        public readonly BindableProperty ConfigurationListProperty = BindableProperty.Create("ConfigurationList", typeof(ObservableCollection<AppConfiguration>), typeof(ConfigurationDownloadSelectionPage));
		public GroupViewModel ConfigurationGroupViewModel 
		{ 
			get { return (GroupViewModel)GetValue (ConfigGroupViewModelProperty); }
			set { SetValue (ConfigGroupViewModelProperty, value); }
		}

		/// <summary>
		/// Backs ConfigurationGroupViewModel, which is rebuilt on every list load and filter; when
		/// grouping is on, the search handler binds the list view's ItemsSource to it by property
		/// name.
		/// </summary>
		public static readonly BindableProperty ConfigGroupViewModelProperty
			= BindableProperty.Create (
				  propertyName: "ConfigurationGroupViewModel",
				  returnType: typeof(ObservableCollection<AppConfigurationGroup>),
				  declaringType: typeof(ConfigurationDownloadSelectionPage),
				  defaultValue: null);

		/// <summary>
		/// Holds the flat list the list view shows instead of the group model when only one group
		/// exists.
		/// </summary>
		public SingularViewModel _singularViewModel 
		{ 
			get { return (SingularViewModel)GetValue (SingularViewModelProperty); }
			set { SetValue (SingularViewModelProperty, value); }
		}

		/// <summary>
		/// Registered under the name "SingularViewModel", which is the path the search handler
		/// binds to in flat mode.
		/// </summary>
		public static readonly BindableProperty SingularViewModelProperty
			= BindableProperty.Create (
				  propertyName: "SingularViewModel",
				  returnType: typeof(SingularViewModel),
				  declaringType: typeof(ConfigurationDownloadSelectionPage),
				  defaultValue: null);

		/// <summary>
		/// Static, so all instances of the page and UpdateConfListItem share one list; when it is
		/// null, RefreshConfigurationList reloads it from AppConfigurationLib, and a finished
		/// update clears it to force that reload.
		/// </summary>
		private static List<AppConfiguration> _confList;
        private Grouping _grouping;
        /// <summary>
        /// Read once from ApplicationSettings when the page is created; together with a list of
        /// more than one item it decides whether SetUpNavBar adds the Download All button.
        /// </summary>
        private bool _showDownloadAllToolbarItem = ApplicationSettings.EMCMSPageDownloadAllButtonVisible;

        /// <summary>
        /// True only while the Download All loop starts downloads, so each item skips the WiFi
        /// prompt the user already answered for the whole batch; updates go through
        /// OnUpdateConfiguration, which does not read this flag.
        /// </summary>
        private bool _hideDownloadWarnings;
        /// <summary>
        /// Shared by the running install and OnCancelDownloadConfiguration; each install's finally
        /// block replaces it, because a cancelled source stays cancelled.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Non-null while a configuration downloads or installs; it works as the lock that sends
        /// every further request into _installationQueue.
        /// </summary>
        private AppConfiguration _installingConfiguration;
        /// <summary>
        /// Configurations waiting for the running install, marked busy with "Installation Queued";
        /// they are drained one at a time after each install and all dropped on an unexpected
        /// failure.
        /// </summary>
        private Queue<AppConfiguration> _installationQueue = new Queue<AppConfiguration>();
        /// <summary>
        /// The update flag of each configuration in _installationQueue, kept in the same order.
        /// </summary>
        private Queue<bool> _installationQueueIsUpdate = new Queue<bool>();
        /// <summary>
        /// The selection page that opened this one, if any; deleting the last booted configuration
        /// asks it to rebuild its navigation bar.
        /// </summary>
        private ConfigurationSelectionPage Caller { get; set; }

        public ConfigurationDownloadSelectionPage() : this(null, false) { }
        public ConfigurationDownloadSelectionPage(List<AppConfiguration> configurations, bool enableBackButton) : this(configurations, null, enableBackButton) { }
        public ConfigurationDownloadSelectionPage(List<AppConfiguration> configurations, bool isGrouping, Grouping grouping = null) : this(configurations, null, false, grouping) { }

        /// <summary>
        /// The back button is enabled exactly when a caller page is given.
        /// </summary>
        public ConfigurationDownloadSelectionPage(List<AppConfiguration> configurations, ConfigurationSelectionPage caller = null) : this(configurations, caller, caller != null)
        { }
        public ConfigurationDownloadSelectionPage(List<AppConfiguration> configurations, ConfigurationSelectionPage caller, bool enableBackButton = false) : this(configurations, caller, enableBackButton, null) { }
        /// <summary>
        /// The page is its own BindingContext, so XAML bindings resolve against the bindable
        /// properties above. UpdateConfigurationList is async void, but ConfigurationList is
        /// assigned before the first await inside _updateConfigurationList, so SetUpNavBar already
        /// sees its count unless the load threw.
        /// </summary>
        public ConfigurationDownloadSelectionPage(List<AppConfiguration> configurations, ConfigurationSelectionPage caller, bool enableBackButton = false, Grouping group = null)
        {
            InitializeComponent();
            BindingContext = this;

            // Without a group, _grouping stays null and is passed as null to every GroupViewModel
            // built later.
            if (group != null)
            {
                _grouping = group;
            }

            Title = WelrodexShared.ToTitleCase(ApplicationSettings.MCMConfigurationLabel) + " Download ";

            Caller = caller;

            UpdateConfigurationList(configurations);
            SetUpNavBar(enableBackButton);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Returns right after the base bar when the list is not loaded. Download All is added only
        /// for more than one item, and Settings only when the device reports external storage.
        /// </summary>
        protected override void SetUpNavBar(bool enableBackButton)
        {
            base.SetUpNavBar(enableBackButton);

            if (ConfigurationList == null)
            { return; }

            if (_showDownloadAllToolbarItem && ConfigurationList.Count > 1)
            {
                string icon = WelrodexShared.RelativePathToFullPath(DynamicStyles.ConfigurationDownloadAllImage, true);
                ToolbarItems.Add(
                    new ToolbarItem("Download All Content", icon, () =>
                    {
                        _downloadAllContent();
                    }, ToolbarItemOrder.Primary, 1)
                );
            }

            if (DependencyService.Get<INativeOperations>().ExternalStorageAvailable)
            {
                ToolbarItems.Add(new ToolbarItem("Settings", "Images/gear", async () =>
                {
                    await Navigation.PushAsync(new ConfigurationSettingsPage(true));
                }, ToolbarItemOrder.Default, 1));
            }
        }

        /// <summary>
        /// Sums the estimated size of every downloadable and updateable item, checks it against
        /// free space, asks the user to confirm, then starts each item through the same handlers a
        /// tap would use. For example, 500 MB needed against 400 MB free stops with an alert
        /// showing a 100 MB shortfall formatted by GetSizeUnits.
        /// </summary>
        private async void _downloadAllContent()
        {
            try
            {
                IsBusy = true;

                List<AppConfiguration> downloadableItems = await _getDownloadableItems();
                if (downloadableItems.Count < 1)
                {
                    await this.DisplayAlert("Alert", "All content has already been downloaded", "OK");
                    return;
                }

                List<AppConfiguration> updateableItems = await _getUpdateableItems();
                long totalSpaceNeeded = await _getSpaceNeeded(downloadableItems, updateableItems);
                long availableSpace = await _getAvailableSpace();

                string totalSpaceNeededLabel = WelrodexShared.GetSizeUnits(totalSpaceNeeded, 1);

                string message;
                // Equal values also stop the batch: 300 needed against 300 free reports a
                // shortfall of 0.
                if (totalSpaceNeeded >= availableSpace)
                {
                    string shortByLabel = WelrodexShared.GetSizeUnits(totalSpaceNeeded - availableSpace, 1);
                    message = string.Format("You must free up {0} bytes in order to download all content", shortByLabel);
                    await this.DisplayAlert("Error", message, "Ok");
                    return;
                }

                bool isUpdate = updateableItems.Count > 0;

                message = string.Format("A total of {0} file(s) ", downloadableItems.Count);
                message += isUpdate ? string.Format("and {0} update(s) ", updateableItems.Count) : string.Empty;
                message += string.Format("will require approximately {0} of space to download and install. ", totalSpaceNeededLabel);
                message += "Are you sure you want to download and install all content?";

                if (!await this.DisplayAlert("Download All Content", message, "Yes", "No"))
                {
                    return;
                }

                // The WiFi prompt is asked here once for the whole batch instead of once per item.
                if (!WelrodexShared.ValidWifiConectionExists())
                {
                    message = "This application will download initial content. You are not connected to WiFi so data rates may apply. Are you sure you want to continue?";
                    
                    if (!await this.DisplayAlert("Connection Speed", message, "Yes", "No"))
                    {
                        return;
                    }
                }

                // The selection handlers below run synchronously up to their first await, and
                // DoConfigurationSelection reads this flag before awaiting, so every download
                // started in the loop sees it as true.
                _hideDownloadWarnings = true;

                // Walks ConfigurationList so downloads start in list order; items are matched by
                // reference, and an item already counted as downloadable is never also sent to
                // update.
                foreach (var configuration in ConfigurationList)
                {
                    AppConfiguration downloadableItem = downloadableItems.Where(i => i == configuration).FirstOrDefault();
                    if (downloadableItem != null)
                    {
                        // The handler is chosen by the runtime type of the list view: the
                        // accordion handler reads the item from Context, the plain one reads
                        // SelectedItem and casts the sender to ListView.
                        if (ConfigurationListView.GetType() == typeof(Accordion))
                        {
                            AccordionCellViewSelectionArgs args = new AccordionCellViewSelectionArgs
                            {
                                Context = downloadableItem
                            };
                            OnAccordionConfigurationSelected(ConfigurationListView, args);
                            continue;
                        }
                        else
                        {
                            OnConfigurationSelected(ConfigurationListView, new SelectedItemChangedEventArgs(downloadableItem));
                            continue;
                        }
                    }

                    AppConfiguration updateableItem = updateableItems.Where(i => i == configuration).FirstOrDefault();
                    if (updateableItem != null)
                    {
                        // The update handler does not read its EventArgs, so null is passed. These
                        // handlers are async void, so the loop does not wait for them; the install
                        // queue puts the resulting installs in order.
                        OnUpdateConfiguration(updateableItem, null);
                    }
                }

                _hideDownloadWarnings = false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Runs the native query on a background task and reads external or internal free space
        /// depending on UseExternalStorageForConfigurations.
        /// </summary>
        private async Task<long> _getAvailableSpace()
        {
            long _out = 0;

            await Task.Run(() =>
            {
                bool useExternalStorage = UserSettings.UseExternalStorageForConfigurations;
                _out = useExternalStorage ? DependencyService.Get<INativeOperations>().GetAvailableExternalStorageSpace() : DependencyService.Get<INativeOperations>().GetAvailableStorageSpace();
            });

            return _out;
        }

        /// <summary>
        /// Adds EstimatedNeededSize over both lists; for example, downloads of 40 and 60 plus one
        /// update of 25 give 125.
        /// </summary>
        private async Task<long> _getSpaceNeeded(List<AppConfiguration> downloadableItems, List<AppConfiguration> updateableItems)
        {
            long _out = 0;

            await Task.Run(() =>
            {
                foreach (AppConfiguration conf in downloadableItems)
                {
                    _out += conf.EstimatedNeededSize;
                }

                foreach (AppConfiguration conf in updateableItems)
                {
                    _out += conf.EstimatedNeededSize;
                }
            });

            return _out;
        }

        /// <summary>
        /// Collects the items whose download button is visible, flattening the groups when the list
        /// is grouped. It reads whichever view model currently feeds the list view, so an active
        /// search filter narrows the result; an ItemsSource of any other type gives null.
        /// </summary>
        private async Task<List<AppConfiguration>> _getDownloadableItems()
        {
            return await Task.Run(() =>
            {
                if (ConfigurationListView.ItemsSource.GetType() == typeof(GroupViewModel))
                {
                    // The SelectMany pairs each group with each of its items and keeps only the
                    // item, which flattens the groups into one list.
                    return ((GroupViewModel)ConfigurationListView.ItemsSource).SelectMany(items => items, (items, item) => new { items, item }).Where(a => a.item.DownloadButtonVisible).Select(a => a.item).ToList();
                }
                else if (ConfigurationListView.ItemsSource.GetType() == typeof(SingularViewModel))
                {
                   return ((SingularViewModel)ConfigurationListView.ItemsSource).Where(item => item.DownloadButtonVisible).ToList();
                }
                return null;
            });
        }

        /// <summary>
        /// Same as _getDownloadableItems, but keeps the items whose update button is visible.
        /// </summary>
        private async Task<List<AppConfiguration>> _getUpdateableItems()
        {
            return await Task.Run(() =>
            {
                if (ConfigurationListView.ItemsSource.GetType() == typeof(GroupViewModel))
                {
                    return ((GroupViewModel)ConfigurationListView.ItemsSource).SelectMany(items => items, (items, item) => new { items, item }).Where(a => a.item.UpdateButtonVisible).Select(a => a.item).ToList();
                }
                else if (ConfigurationListView.ItemsSource.GetType() == typeof(SingularViewModel))
                {
                    return ((SingularViewModel)ConfigurationListView.ItemsSource).Where(item => item.UpdateButtonVisible).ToList();
                }
                return null;
            });
        }

        /// <summary>
        /// Reuses the shared _confList unless overwrite is set or the list is null, in which case
        /// it loads all selectable configurations again.
        /// </summary>
        public async Task RefreshConfigurationList(bool overwrite = false)
        {
            List<AppConfiguration> confList = overwrite ? await AppConfigurationLib.GetAllSelectableConfigurations() : _confList ?? await AppConfigurationLib.GetAllSelectableConfigurations();

            UpdateConfigurationList(confList);
        }

        /// <summary>
        /// Swaps the entry with the same FileKey in the shared list for the given configuration.
        /// The replacement is appended at the end, so the order changes, and a configuration not
        /// already present is ignored. Nothing is redrawn here; the next list update uses the new
        /// entry.
        /// </summary>
        public static void UpdateConfListItem(AppConfiguration configuration)
        {
            if (configuration == null)
            { return; }

            if (_confList == null || _confList.Count < 1)
            { return; }

            AppConfiguration oldConfiguration = _confList.Where(c => c.FileKey.Equals(configuration.FileKey)).FirstOrDefault();

            if (oldConfiguration != null)
            {
                _confList.Remove(oldConfiguration);
                _confList.Add(configuration);
            }
        }

        /// <summary>
        /// Async void wrapper around the list rebuild: any exception, including the two "no items"
        /// cases, becomes an alert, and the finally block sets the empty-state area in every case.
        /// </summary>
        private async void UpdateConfigurationList(List<AppConfiguration> configurations)
        {
            try
            {
                await _updateConfigurationList(configurations);
            }
            catch (Exception e)
            {
                await this.DisplayAlert("Error", e.Message, "OK");
            }
            finally
            {
                // The group model is checked first; the flat model decides only when no group
                // model exists or it has items. When neither model is set, the area is hidden.
                if (ConfigurationGroupViewModel != null && ConfigurationGroupViewModel.Count < 1)
                {
                    NoResultsArea.IsVisible = true;
                }
                else if (_singularViewModel != null && _singularViewModel.Count < 1)
                {
                    NoResultsArea.IsVisible = true;
                }
                else
                {
                    NoResultsArea.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// On first load it adopts the incoming list. After that it merges: each incoming
        /// configuration whose AppConfigurationId is already known is replaced by the existing
        /// instance, which takes only the incoming ETag, so rows already on screen keep their
        /// objects and state.
        /// </summary>
        private async Task _updateConfigurationList(List<AppConfiguration> configurations)
        {
            if (_confList == null)
            {
                _confList = configurations;
            }
            else if (configurations != null)
            {
                // Works on a copy so the swaps below do not change the caller's list.
                List<AppConfiguration>confs = new List<AppConfiguration>(configurations);

                foreach (AppConfiguration conf in configurations)
                {
                    // Matches by AppConfigurationId; if the ID appears more than once, the first
                    // match wins.
                    AppConfiguration _conf = _confList.Where(x => x.AppConfigurationId == conf.AppConfigurationId).FirstOrDefault();

                    if (_conf != null)
                    {
                        int index = confs.IndexOf(conf);
                        confs[index] = _conf;
                        confs[index].ETag = conf.ETag;
                    }
                }

                _confList = confs;
            }

            if (_confList != null)
            {

                // An empty list throws; UpdateConfigurationList turns this into an alert and shows
                // the empty-state area.
                if (_confList.Count < 1)
                { throw new Exception("There are no items available for download"); }

                // Assigned before the first await in this method, so code that runs right after
                // the call starts, such as SetUpNavBar in the constructor, already sees it.
                ConfigurationList = new ObservableCollection<AppConfiguration>(_confList);

                GroupViewModel cgvm = new GroupViewModel(_confList, _grouping);
                // The group model must finish Load before its count and groups are read below.
                await cgvm.Load();

                ConfigurationGroupViewModel = cgvm;

                if (ConfigurationGroupViewModel.Count < 1)
				{
					throw new Exception ("There are no items available for download");
				}

				// Groups are shown only when there is more than one. For example, 3 groups show as
				// a grouped list, while 1 group of 7 items is copied into a flat SingularViewModel
				// of 7 rows.
				ConfigurationListView.IsGroupingEnabled = ConfigurationGroupViewModel.Count > 1;

				if (ConfigurationListView.IsGroupingEnabled)
				{
					ConfigurationListView.ItemsSource = ConfigurationGroupViewModel;
				}
				else
				{
					_singularViewModel = new SingularViewModel ();
					foreach (AppConfiguration item in ConfigurationGroupViewModel [0])
					{
						_singularViewModel.Add (item);
					}
					ConfigurationListView.ItemsSource = _singularViewModel;
				}
			}
		}

		public ObservableCollection<AppConfiguration> ConfigurationList 
		{ 
			get { return (ObservableCollection<AppConfiguration>)GetValue (ConfigurationListProperty); }
			set { SetValue (ConfigurationListProperty, value); }
		}

		/// <summary>
		/// Pull-to-refresh handler. EndRefresh is called on every path, because the list view keeps
		/// showing its refresh indicator until it is called. Refresh is refused while offline and
		/// while any install is running or queued.
		/// </summary>
		protected async void OnListviewRefresh(object sender, EventArgs e)
		{
			if (!WelrodexShared.ValidInternetConectionExists())
			{
				((ListView)sender).EndRefresh ();
				return;
			}

			if (_installingConfiguration != null || _installationQueue.Count() > 0)
			{
				await DisplayAlert ("Process Busy", "Please wait until all downloads have been completed and try again.", "OK");
				((ListView)sender).EndRefresh ();
				return;
			}

			try
			{
				// Asks the service for current configuration information, then reloads the shared
				// list and rebuilds the views with overwrite set, which fetches the selectable
				// configurations once more before merging.
				await AppConfigurationLib.UpdateAvailableConfigurationInformation();

				_confList = await AppConfigurationLib.GetAllSelectableConfigurations ();

				await RefreshConfigurationList (true);
			}
			catch (Exception exception)
			{
				// Clears the loading state before the alert so the page does not stay in its
				// loading look after a failure.
				IsLoading = false;
				string message = "There was an error trying to retrieve server data";
				if (WelrodexShared.IsDebug)
				{
					message += ": " + exception.Message;
				}
				else
				{
					message += ". Please contact support.";
				}

				await DisplayAlert ("Error", message, "OK");
			}
			finally
			{
				((ListView)sender).EndRefresh ();
			}
		}

		/// <summary>
		/// Clearing SelectedItem below raises this event again with null, and the early return
		/// stops that second call. Clearing also lets the same row be tapped again.
		/// </summary>
		protected async void OnConfigurationSelected (object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem == null)
			{
				return;
			}

			AppConfiguration SelectedConfiguration = (AppConfiguration)e.SelectedItem;
			((ListView)sender).SelectedItem = null;

			await DoConfigurationSelection (SelectedConfiguration);
		}

		protected async void OnAccordionConfigurationSelected(object sender, EventArgs e)
		{
			await DoConfigurationSelection ((AppConfiguration)((AccordionCellViewSelectionArgs)e).Context);
		}

		/// <summary>
		/// With no installed version the item is downloaded, unless it is busy, which includes
		/// items waiting in the install queue, so a repeated tap does not queue it twice. Otherwise
		/// the installation is validated and the content is opened by its type.
		/// </summary>
		private async Task DoConfigurationSelection(AppConfiguration SelectedConfiguration)
		{
			if (string.IsNullOrEmpty (SelectedConfiguration.CurrentlyInstalledVersion))
			{
				// Download needed
				if (!SelectedConfiguration.IsBusy)
				{
					await _downloadAndInstallFromEMCMS (SelectedConfiguration, false, _hideDownloadWarnings);
				}
				return;
			}

			// Validate Current Installation
			if (!await SelectedConfiguration.ValidateCurrentInstallation (true))
			{
				return;
			}

			// OpenResources
            try
            {
                switch (SelectedConfiguration.ConfigurationType)
                {
                    case ConfigurationType.ZIP: // Boot
                    case ConfigurationType.TRB:
                        await BootConfiguration(SelectedConfiguration);
                        break;
                    case ConfigurationType.Video: // Load Video
                        await LoadVideo(SelectedConfiguration);
                        break;
                    case ConfigurationType.PDF: // Load PDF
                        await LoadPdf(SelectedConfiguration);
                        break;
                    case ConfigurationType.DPK: // Load DPK
                        await LoadDpk(SelectedConfiguration);
                        break;
                    default:
                        // Unknown types throw here, and the first catch below turns the throw into
                        // an alert.
                        throw new NotImplementedException("Unhandled Configuration Type:\n" + SelectedConfiguration.ConfigurationType + "\n\nFile Name:\n" + SelectedConfiguration.FileName);                        
                }
            }
            catch (NotImplementedException e)
            {
                // Keeps the stack trace from its last '/' onward, which shortens long paths in the
                // alert.
                var parts = e.StackTrace.Substring(Math.Max(0, e.StackTrace.LastIndexOf('/')));
                await this.DisplayAlert("An error has occured", "Error Type:\n" + e.GetType() + "\n\nMessage:\n" + e.Message + "\n\nStack Trace:\n\n" + (parts), "OK");
            }
            catch (Exception e)
            {
                await this.DisplayAlert("An error has occured:", e.Message + "\n\nStack Trace:\n\n" + e.StackTrace, "OK");
            }
        
        return;
        }

		// This is the additional async method to support events with async return types
		private async Task BootConfiguration(AppConfiguration SelectedConfiguration)
		{
			// Shows the full loading page, resets the data access instance, boots the
			// configuration, then picks the next page: the tutorial if it was never viewed and
			// tutorials are enabled, otherwise the main interface.
			App.LoadFullLoadingPage();

			await DataAccessAsync.ResetInstance();

			await SelectedConfiguration.Boot();
			await Task.Delay (100);
			await Task.Yield();

			Xamarin.Forms.Page target;
			if (UserSettings.TutorialViewedOnce || !ApplicationSettings.EnableTutorials)
			{
				if (ApplicationSettings.UseXamarinFormsInterface)
				{
					// The Forms interface path loads through LoadCompletePage and returns without
					// the SetIsLoadingAsync call below.
					App.LoadCompletePage (await App.GetMainInterfacePage (), false);

					return;
				}
				else
				{
					target = new MainInterfacePage ();
				}
			}
			else
			{
				target = new TutorialPage () { loadsMainViewOnExit = true };
			}

			// Loading is cleared before the target page is loaded.
			await SetIsLoadingAsync(false, true);
			App.LoadPage (target);
		}

		// This is the additional async method to support events with async return types
		private async Task LoadVideo(AppConfiguration SelectedConfiguration)
		{
			// Reuses a stored Video with the configuration's ID, or else creates and stores one
			// that points at the download location, so later opens find the stored record.
			Video video = await VideoLib.GetVideoAsync (SelectedConfiguration.AppConfigurationId);
			if (video == null)
			{
				video = new Video ()
				{
					VideoId = SelectedConfiguration.AppConfigurationId,
					VideoTitle = SelectedConfiguration.DisplayTitle,
					VideoSource = SelectedConfiguration.DownloadLocation,
					VideoAutoPlay = true,
					VideoMarkViewedOnOpen = false,
					VideoLoadNextContentOnFinished = false,
					VideoLoadHelpPageOnFinished = false,
					VideoShowsControls = true,
					VideoTrackTimeWatched = true
				};
				await video.Add ();
			}
			// OnClick receives Navigation.PushAsync so the video page is pushed onto this page's
			// navigation stack.
			await video.OnClick (Navigation.PushAsync);
		}

		// This is the additional async method to support events with async return types
		private async Task LoadPdf(AppConfiguration selectedConfiguration)
		{
			// Fix filename... strip off the extension if it exists.
			// We don't want the double ".pdf.pdf"
			// I've done string physical manipulation here to avoid the 'File System not defined' error when trying to cut off the ".pdf" in the Document's constructor.
			int extensionIndex = selectedConfiguration.FileName.LastIndexOf(".pdf", StringComparison.OrdinalIgnoreCase);
			// Cuts from the last ".pdf" in any case: "Report.PDF" becomes "Report", "a.pdf.pdf"
			// becomes "a.pdf", and a name without ".pdf" stays as it is. The match does not have
			// to be at the end, so "x.pdfa" becomes "x".
			string fixedName = extensionIndex >= 0 ? selectedConfiguration.FileName.Remove(extensionIndex) : selectedConfiguration.FileName;

			// The Document is built on the spot for viewing, with an empty ID and the download
			// location as its source.
			Document doc = new Document() 
			{
				DocumentId = Guid.Empty,
				DocumentDisplayName = selectedConfiguration.DisplayTitle,
				DocumentFileName = fixedName,
				DocumentExtension = "pdf",
				DocumentIsDefaultResource = false,
				DocumentLocation = selectedConfiguration.DownloadLocation
			};

			await doc.OnClick (async (arg) => { await Navigation.PushAsync (arg); });
		}

		// This is the additional async method to support events with async return types
		private async Task LoadDpk(AppConfiguration selectedConfiguration)
		{
			// This is where the content is downloaded
			string dpkPath = Path.GetDirectoryName(selectedConfiguration.DownloadLocation);
			// The package is expected to sit unpacked in a folder named after the download file.
			// For example, "/data/c/pack.dpk" gives the folder "/data/c/pack" and the entry page
			// "/data/c/pack/index.html".
			string dpkContainingFolder = Path.Combine (dpkPath, Path.GetFileNameWithoutExtension (selectedConfiguration.DownloadLocation));
			string entryPageFullPath = Path.Combine (dpkContainingFolder, "index.html");

			WELRODEX.Data.Models.Page new_page = new WELRODEX.Data.Models.Page () { PageSource = entryPageFullPath };
            // The page is pushed with the configuration's title and with its action button hidden.
            await (new_page.OnClick(async (arg) => { await Navigation.PushAsync(arg); }, selectedConfiguration.DisplayTitle, doShowActionButton: false));
        }

		/// <summary>
		/// The sender is the configuration itself, not a control. This overload always shows the
		/// WiFi prompt when not on WiFi.
		/// </summary>
		public async void OnDownloadConfiguration(object sender, EventArgs e)
		{
			await _downloadAndInstallFromEMCMS ((AppConfiguration)sender, false);
		}

		public void OnCancelDownloadConfiguration(object sender, EventArgs e)
		{
			AppConfiguration configuration = (AppConfiguration)sender;
			// Cancels the shared token, which stops whichever install is running now, whatever
			// configuration the sender is; queued items are not touched.
			cancellationTokenSource.Cancel();
		}

		/// <summary>
		/// After validating the installation, ZIP configurations are repackaged through
		/// UpdateConfiguration, which may ask for confirmation; every other type is downloaded
		/// again. Any failure becomes one error alert that includes the exception message.
		/// </summary>
		public async void OnUpdateConfiguration(object sender, EventArgs e)
		{
			try
			{
				AppConfiguration updatingConfiguration = (AppConfiguration)sender;
				if (!await updatingConfiguration.ValidateCurrentInstallation (true))
				{
					return;
				}

				switch (updatingConfiguration.ConfigurationType)
				{
					// Repackage it
					case ConfigurationType.ZIP:
						await UpdateConfiguration (updatingConfiguration);
						break;
					// Delete & redownload
					default:
						await UpdateFile (updatingConfiguration);
						break;
				}
			}
			catch (Exception exception)
			{
				string message = "There was an error during the update";
				message += ": " + exception.Message;

				message += ". Please contact support.";

				await DisplayAlert ("Error", message, "OK");
			}
		}

		// This is the additional async method to support events with async return types
		private async Task UpdateConfiguration (AppConfiguration updatingConfiguration)
		{
			string warning = await updatingConfiguration.GetUpdateWarningMessage ();

			// An empty warning means the update runs without asking.
			bool doUpdate = string.IsNullOrEmpty (warning) ? true : await DisplayAlert ("Update", warning, "Yes", "Cancel");

			if (doUpdate)
			{
				await _downloadAndInstallFromEMCMS (updatingConfiguration, true);
			}
		}

		// This is the additional async method to support events with async return types
		private async Task UpdateFile (AppConfiguration updatingConfiguration)
		{
			// Called without IsUpdate, so the install chain does not clear and reload the shared
			// list afterwards.
			await _downloadAndInstallFromEMCMS (updatingConfiguration);
		}

		public async void OnInfoConfiguration(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new AppConfigurationDetailPage((AppConfiguration)sender));
		}

		/// <summary>
		/// Validates the installation, asks with a type-specific warning (ZIP uses a generic
		/// question), purges, then refreshes the cell so its buttons match the new state.
		/// </summary>
		public async	void OnDeleteConfiguration(object sender, EventArgs e)
		{
            try
            {
                AppConfiguration deletingConfiguration = (AppConfiguration)sender;
                if (!await deletingConfiguration.ValidateCurrentInstallation(true))
                {
                    return;
                }
                string message = string.Empty;

                switch (deletingConfiguration.ConfigurationType)
                {
                    case ConfigurationType.ZIP:
                        message = "Are you sure you want to delete this item?";
                        break;
                    default:
                        message = ConfigurationTypeMapping.GetDeletionWarning(deletingConfiguration.ConfigurationType);
                        break;
                }

                bool doDelete = await DisplayAlert("Alert", message, "Yes", "Cancel");

                if (doDelete)
                {
                    await deletingConfiguration.Purge();
                    // The yield and the 1 ms delay give control back to the scheduler after Purge,
                    // before the cell bindings are refreshed.
                    await Task.Yield();
                    await Task.Delay(1);

                    deletingConfiguration.RefreshCellRightHandSideBindings();

                    // Deleting the configuration that was last booted tells the caller page, if
                    // any, to rebuild its navigation bar without a back button.
                    if (deletingConfiguration.AppConfigurationId == new Guid(UserSettings.LastBootedAppConfigurationId))
                    {
                        Caller?.SetUpNavBar(false);
                    }
                }
            }
            catch (Exception exception)
            {
                string message = "There was an error during the delete";
                message += ": " + exception.Message;

                message += ". Please contact support.";

                await DisplayAlert("Error", message, "OK");
            }
		}

		// This is the additional async method to support events with async return types
		private async Task _downloadAndInstallFromEMCMS(AppConfiguration configuration, bool IsUpdate = false)
		{
			// This overload always shows the WiFi prompt.
			await _downloadAndInstallFromEMCMS (configuration, IsUpdate, false);
		}

		/// <summary>
		/// Guards run before anything is queued: a null configuration, being offline or the user
		/// declining on a non-WiFi connection all end the call with no change to the install state.
		/// </summary>
		private async Task _downloadAndInstallFromEMCMS(AppConfiguration configuration, bool IsUpdate, bool hideDownloadWarnings)
		{
			if (configuration == null)
			{
				return;
			}

			if (!WelrodexShared.ValidInternetConectionExists())
			{
				await DisplayAlert ("Not Available", "Download not available offline. Please connect to the Internet and try again.", "OK");
				return;
			}

			if (!hideDownloadWarnings)
			{
				if (!WelrodexShared.ValidWifiConectionExists())
				{
						string message = "This application will download initial content. You are not connected to WiFi so data rates may apply. Are you sure you want to continue?";
					
						if (!await this.DisplayAlert("Connection Speed", message, "Yes", "No"))
						{
						    return;
						}
				}
			}

			await _getFilesUsingInstallQueueRecursively(configuration, IsUpdate);
		}

		//Recursion queue
		private async Task _getFilesUsingInstallQueueRecursively(AppConfiguration configuration, bool IsUpdate = false)
		{
			if (configuration == null)
			{
				return;
			}

			// The check and the assignment have no await between them, so two calls continuing on
			// the UI thread cannot both take the slot.
			if (_installingConfiguration == null) // It is free to install
			{
				_installingConfiguration = configuration;

				try
				{
					try
					{
						// Refreshes the server information for this FileKey and reads the record
						// again, so the install works with the current ETag.
						await AppConfigurationLib.UpdateAvailbleConfigurationInformation (configuration.FileKey);

						AppConfiguration availabelConf = await AppConfigurationLib.GetAppConfigurationByS3Key (configuration.FileKey);

						configuration.ETag = configuration.ETag == availabelConf.ETag ? configuration.ETag : availabelConf.ETag;

						await configuration.DownloadAndInstall (null, cancellationTokenSource.Token, IsUpdate);
					}
					catch (DownloadCancelledException)
					{
						// Left intentionally blank
					}
					catch (InstallCancelledException)
					{
						// Left intentionally blank
					}
					catch (RESTServiceFailException e)
					{
						await DisplayAlert ("Bad Request", "Something went wrong when we tried to access the download server.\n" + (WelrodexShared.IsDebug ? e.Message + "\nStackTrace:\n" + e.StackTrace : "") + "\nPlease try again later.", "OK");
					}
					catch (RESTTimeoutException e)
					{
						await DisplayAlert ("Timeout", "The download server is not responding.\n" + (WelrodexShared.IsDebug ? e.Message + "\nStackTrace:\n" + e.StackTrace : "") + "\nPlease try again later.", "OK");
					}
					catch (InstallException exception)
					{
						string message = "There was an error during the install";
						if (WelrodexShared.IsDebug)
						{
							message += ": " + exception.Message;
						}
						else
						{
							message += ". Please contact support.";
						}

						await DisplayAlert ("Error", message, "OK");
					}
					catch (Exception exception)
					{
						// An unexpected error drops the whole queue: every waiting item is reset
						// to idle and removed, and the slot is freed, so the drain below finds
						// nothing to run.
						foreach (AppConfiguration c in _installationQueue)
						{
							c.IsBusy = false;
							c.CurrentActivityProgress = 1.0d;
							c.InstallUpdateMessage = string.Empty;
							c.IsActionCancelable = false;
						}

						_installationQueue.Clear();
						_installationQueueIsUpdate.Clear();
						_installingConfiguration.InstallUpdateMessage = string.Empty;
						_installingConfiguration = null;
                        await DisplayAlert("Error", "Something went wrong with the installation process.\n" + (WelrodexShared.IsDebug ? exception.Message + "\nStackTrace:\n" + exception.StackTrace : "") + "\nPlease try again later.", "OK");
					}
				}
				finally
				{
					// A new source for every install, so a cancel aimed at one install does not
					// also cancel the next.
					cancellationTokenSource = new CancellationTokenSource ();
					configuration.CurrentActivityProgress = 1.0d;

					if (IsUpdate)
					{
						// After an update the shared list is dropped, so RefreshConfigurationList
						// reloads it from AppConfigurationLib.
						_confList = null;
						await RefreshConfigurationList ();
					}

					// Resets the item's progress, busy flag, message and cancel button whether the
					// install succeeded, was cancelled or failed.
					configuration.IsBusy = false;
					configuration.CurrentActivityProgress = 1.0d;
					configuration.InstallUpdateMessage = string.Empty;
					configuration.IsActionCancelable = false;
					_installingConfiguration = null;
				}

				// Done Installing
				if (_installationQueue.Count() > 0)
				{
					// Drains the queue by recursion: the next item takes the slot that was just
					// freed, and its own run drains the rest, so one chain installs every waiting
					// item in order.
					await _getFilesUsingInstallQueueRecursively (_installationQueue.Dequeue(), _installationQueueIsUpdate.Dequeue());
				}
			}
			else // There is an ongoing install, wait to install
			{
				// Queue for installing after installation
				_installationQueue.Enqueue(configuration);
				_installationQueueIsUpdate.Enqueue(IsUpdate);
				// The call returns at once and the install runs later in the chain started by the
				// active install; IsBusy stops another tap from queuing this item again.
				configuration.InstallUpdateMessage = "Installation Queued";
				configuration.IsBusy = true;
			}
		}

		public List<AppConfiguration> GetSelection()
		{
			// Returns the items whose IsSelected flag is set.
			return ConfigurationList.Where (conf => conf.IsSelected == true).ToList ();
		}

		// Search Querying
		protected async void OnSearchBarTextChanged (object sender, TextChangedEventArgs args)
		{
            // Binds ItemsSource to the view model property of the current mode, so when
            // FilterConfigurations replaces that property the list follows through the binding.
            if (ConfigurationListView.IsGroupingEnabled)
            {
                ConfigurationListView.SetBinding(ListView.ItemsSourceProperty, new Binding(nameof(ConfigurationGroupViewModel)));
            }
            else
            {
                ConfigurationListView.SetBinding(ListView.ItemsSourceProperty, new Binding("SingularViewModel"));
            }

            await FilterConfigurations (args.NewTextValue);
		}

		private async Task FilterConfigurations (string filter)
		{
			if (ConfigurationListView.IsGroupingEnabled)
			{
				// An empty filter rebuilds the groups from the full shared list.
				if (string.IsNullOrEmpty (filter))
				{
					await _updateViewModel (_confList, _grouping);
				}
				else
				{
					// Case-insensitive substring match on Title, and items with no title are left
					// out; for example, "Pro" matches "Product Video" and "improve".
					List<AppConfiguration> confsWFilt = _confList.Where (x => x.Title != null && x.Title.ToLower ().Contains (filter.ToLower ())).ToList ();
					await _updateViewModel (confsWFilt, _grouping);
				}
			}
			else
			{
				// Flat mode rebuilds the group model, flattens it with the SingularViewModel
				// constructor and sets it as the source. IsGroupingEnabled is not changed here, so
				// the list stays flat even if the filtered result has several groups.
				_singularViewModel.Clear ();
				if (string.IsNullOrEmpty (filter))
				{
					GroupViewModel test = new GroupViewModel (_confList, _grouping);
					await test.Load ();
					ConfigurationGroupViewModel  = test;
					_singularViewModel = new SingularViewModel (ConfigurationGroupViewModel);
					ConfigurationListView.ItemsSource = _singularViewModel;
				}
				else 
				{
					List<AppConfiguration> confsWFilt = _confList.Where (x => x.Title != null && x.Title.ToLower ().Contains (filter.ToLower ())).ToList ();
					GroupViewModel test = new GroupViewModel (confsWFilt, _grouping);
					await test.Load ();
					ConfigurationGroupViewModel  = test;
					_singularViewModel = new SingularViewModel (ConfigurationGroupViewModel);
					ConfigurationListView.ItemsSource = _singularViewModel;
				}
			}
		}

		// This is the additional async method to support events with async return types
		private async Task _updateViewModel (List<AppConfiguration> confList, Grouping grouping)
		{
			// Builds and loads a new group model and assigns it only when Equals reports that it
			// differs from the current one.
			GroupViewModel cgvm = new GroupViewModel (confList, grouping);
			await cgvm.Load ();

			if (!cgvm.Equals(ConfigurationGroupViewModel))
			{
				ConfigurationGroupViewModel  = cgvm;
			}
		}
	}
}
