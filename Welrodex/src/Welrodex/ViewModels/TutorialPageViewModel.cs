/*
 * Fills a bound collection of tutorial cards from files under the current configuration's assets
 * location, choosing a subfolder by device idiom (tablet or phone) and by the current display
 * orientation. The Appearing command marks the tutorial as viewed, subscribes to display-info
 * changes and loads the items. Disappearing removes that subscription, so the two must stay paired
 * or the handler outlives the page. On rotation the handler reloads only while the tutorial page
 * is the topmost modal of the flyout detail's navigation. A load failure is logged and alerted,
 * then routed through Exit, which may start the welcome flow before closing the modal.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Navigation;
using Welrodex.Pages;
using Welrodex.Settings;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Devices;
using Welrodex.Pages.Flyout;
using Page = Microsoft.Maui.Controls.Page;

namespace Welrodex.ViewModels
{
    /// <summary>
    /// ViewModel to provide Tutorial overlays.
    /// </summary>
    public sealed partial class TutorialPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for the <see cref="IAlertService"/>
        /// </summary>
        private readonly IAlertService _alertService;

        /// <summary>
        /// Backing field for the <see cref="IDeviceInfo"/>
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        /// <summary>
        /// Backing field for the <see cref="IFileAccessService"/> 
        /// </summary>
        private readonly IFileAccessService _fileAccessService;

        /// <summary>
        /// Backing field for the <see cref="ILogger{TCategoryName}"/> collection.
        /// </summary>
        private readonly ILogger<TutorialPageViewModel> _logger;

        /// <summary>
        /// Backing field for the <see cref="INavigationService"/>
        /// </summary>
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Gets and sets the <see cref="ObservableCollection{T}"/> of <see cref="Tutorial"/>.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<Tutorial> _tutorialItems;

        /// <summary>
        /// Gets and sets the path to the Tutorial collection on disk.
        /// </summary>
        [ObservableProperty]
        private string _tutorialResourcePath;

        /// <summary>
        /// Gets and sets the calling <see cref="Page"/> that invokes Tutorial.
        /// </summary>
        [ObservableProperty]
        private Page _callingPage;

        /// <summary>
        /// Initialize a new instance of the <see cref="TutorialPageViewModel"/> class.
        /// </summary>
        public TutorialPageViewModel(IAlertService alertService, IDeviceInfo deviceInfo,
            IFileAccessService fileAccessService, ILogger<TutorialPageViewModel> logger, INavigationService navigationService)
        {
            _alertService = alertService;
            _deviceInfo = deviceInfo;
            _fileAccessService = fileAccessService;
            _logger = logger;
            _navigationService = navigationService;
            // The collection starts empty rather than null, so the bound view and the Clear call
            // in UpdateTutorialItems always have an instance to work on.
            _tutorialItems = new();
        }

        /// <summary>
        /// Gets the command for updating tutorial items.
        /// </summary>
        [RelayCommand]
        private async Task UpdateTutorialItems()
        {
            // The whole load sits in one try block, so a failure from either the path lookup or
            // the file listing ends in the same alert-and-exit path.
            try
            {
                // Load tutorial resources
                List<string> tutorialResources = [];
                // Slashes are trimmed from both ends so the interpolated path has no doubled
                // separators. For example, "/intro/" becomes "intro", giving
                // "intro/tablet/landscape" on a tablet held sideways. A null TutorialResourcePath
                // stays null and interpolates as an empty segment, giving "/phone/portrait".
                var trimmedResourcePath = TutorialResourcePath?.Trim('/');
                // Existing cards are cleared first so a reload after rotation replaces them
                // instead of appending. If the file lookup then throws, the collection is left
                // empty.
                TutorialItems.Clear();

                // Check to see if the user is using a phone or a tablet
                var layoutSizeType = _deviceInfo.Idiom == DeviceIdiom.Tablet ? "tablet" : "phone";

                // Switch the resource path to use the correct path
                if (DeviceDisplay.Current.MainDisplayInfo.Orientation is DisplayOrientation.Landscape)
                {
                    // Construct the path to the landscape directory
                    var assetsPath = _fileAccessService.CombinePaths(
                        _fileAccessService.GetCurrentConfigAssetsLocation(),
                        $"{trimmedResourcePath}/{layoutSizeType}/landscape");

                    // Load files
                    tutorialResources = _fileAccessService.GetFiles(assetsPath)
                        .OrderBy(file => file).ToList();
                }
                else
                {
                    // Construct the path to the portrait directory
                    var assetsPath = _fileAccessService.CombinePaths(
                        _fileAccessService.GetCurrentConfigAssetsLocation(),
                        $"{trimmedResourcePath}/{layoutSizeType}/portrait");

                    // Load files
                    tutorialResources = _fileAccessService.GetFiles(assetsPath)
                        .OrderBy(file => file).ToList();
                }

                // Add new CollectionView cards
                foreach (var tutorialResource in tutorialResources)
                {
                    // Each file becomes one card in the order given by the default string sort
                    // above, so file naming sets card order: "01.png" comes before "02.png", but
                    // "10.png" also comes before "2.png".
                    TutorialItems.Add(new Tutorial
                    {
                        TutorialTarget = tutorialResource
                    });
                }
            }
            catch (Exception exception)
            {
                _logger.LogError("Exception: {message}", exception.Message);
                // The alert is awaited, so the user dismisses it before Exit closes the modal.
                await _alertService.DisplayAlert("Error", "An error occured while " +
                    "loading the tutorial items.", "OK");
                // Exit closes the tutorial modal, and it first triggers the welcome navigation
                // when the tutorial was opened from InitializationPage.
                Exit();
            }
        }

        /// <summary>
        /// Gets the command for exiting TutorialPage.
        /// </summary>
        [RelayCommand]
        private void Exit()
        {
            // Navigate back if user is arriving from backbutton or globe button
            if (CallingPage is InitializationPage)
                _navigationService.WelcomePageNavigationHandler();

            // The returned task is discarded, so Exit returns without waiting for the modal to
            // finish closing.
            _ = _navigationService.CloseModal();
        }

        /// <summary>
        /// Gets the command for executing actions when this page appears.
        /// </summary>
        /// <returns>A <see cref="Task"/> representing the operation.</returns>
        [RelayCommand]
        private async Task Appearing()
        {
            // Subscribe an event for determining whether the page is in portrait or landscape
            DeviceDisplay.Current.MainDisplayInfoChanged += OnDisplayInfoChanged;

            // The flag is set before loading, so it stays true even when loading fails and the
            // page exits.
            UserSettings.TutorialViewedOnce = true;

            // Load up the tutorial items
            await UpdateTutorialItems();
        }

        /// <summary>
        /// Gets the command for executing actions when this page disappears.
        /// </summary>
        [RelayCommand]
        private void Disappearing()
        {
            // Unsubscribe the event that determines whether the page is in landscape or portrait mode
            DeviceDisplay.Current.MainDisplayInfoChanged -= OnDisplayInfoChanged;
        }

        /// <summary>
        /// Event handler for detecting orientation changes.
        /// </summary>
        private void OnDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs eventArgs)
        {
            // Get flyout base page
            var flyoutPageBase = Application.Current?.Windows[0].Page as FlyoutPageBase;
            // The method returns early unless the root page is a FlyoutPageBase, because the modal
            // stack is read from that page's Detail navigation.
            if (flyoutPageBase is null)
                return;

            // Get modal stack
            var modalStack = flyoutPageBase.Detail.Navigation.ModalStack;

            // Ensure modal stack is not 0 and the last modal is the TutorialPage
            if (modalStack.Count == 0 || modalStack[modalStack.Count - 1].GetType() != typeof(TutorialPage))
                return;

            // Refresh the tutorial items
            UpdateTutorialItemsCommand.Execute(null);
        }
    }
}
