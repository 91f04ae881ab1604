/*
 * Shows the shared FMS parameter views and lets the user validate them and go to results, reset
 * them, set them to maximum, or select and unselect them all. It also offers an update of the cuts
 * data. Services are resolved from App.ServiceProvider in the constructor. The page listens to the
 * active parameter group's reload event and rebuilds its layout from the group each time. Each
 * appearance re-checks upgrade availability, and after confirmation runs UpdateHandler, which
 * shows a busy popup while records update on a background task and then refreshes the banner.
 */
using CommunityToolkit.Maui.Views;
using Welrodex.Constants;
using Welrodex.FmsCalculator.Components;
using Welrodex.FmsCalculator.Constants;
using Welrodex.FmsCalculator.Enums;
using Welrodex.FmsCalculator.Parameters;
using Welrodex.FmsCalculator.Services;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Welrodex.Pages.Templates;
using Welrodex.Pages.LoadingPages;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Welrodex.FmsCalculator.Pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FmsCalculatorPage : BackgroundImageBase
{
    private readonly IAlertService _alertService;
    private readonly IFmsAppSettings _fmsAppSettings;
    private readonly IFmsCutsDatabase _fmsCutsDatabase;
    private readonly IFmsCutsService _fmsCutsService;
    private readonly ILogger<FmsCalculatorPage> _logger;
    private readonly INavigationService _navigationService;

    #region Bindables

    /// <summary>
    /// A null parameters argument falls back to the default title. InitializeComponent must run
    /// before PlaceParameters, because ParametersLayout and the other named elements exist only
    /// after it.
    /// </summary>
    public FmsCalculatorPage(NavigationParameter parameters = null)
    {
        _alertService = App.ServiceProvider.GetRequiredService<IAlertService>();
        _fmsAppSettings = App.ServiceProvider.GetRequiredService<IFmsAppSettings>();
        _fmsCutsDatabase = App.ServiceProvider.GetRequiredService<IFmsCutsDatabase>();
        _fmsCutsService = App.ServiceProvider.GetRequiredService<IFmsCutsService>();
        _logger = App.ServiceProvider.GetRequiredService<ILogger<FmsCalculatorPage>>();
        _navigationService = App.ServiceProvider.GetRequiredService<INavigationService>();

        InitializeComponent();
        BindingContext = this;
        Title = parameters?.ContentPageTitle ?? "FMS Calculator";

        // OnAppearing removes this handler before adding it again, so this first subscription is
        // not doubled when the page first appears.
        FmsParameterGroup.OnParametersReload += ParametersReloaded;

        var navMode = _fmsAppSettings.FmsNavMode;
        // Bottom navigation shows for Bottom or All, and SetUpNavBar adds toolbar items for
        // NavOnly or All, so All gives both.
        BottomNavIsVisible = navMode is FmsNavMode.Bottom || navMode is FmsNavMode.All;
        SetUpNavBar();
        PlaceParameters();
    }


    public bool UpdateBannerIsVisible
    {
        get => (bool)GetValue(UpdateBannerIsVisibleProperty);
        set => SetValue(UpdateBannerIsVisibleProperty, value);
    }

    public bool IsDataFileDebugLayoutVisible
    {
        get => (bool)GetValue(IsDataFileDebugLayoutVisibleProperty);
        set => SetValue(IsDataFileDebugLayoutVisibleProperty, value);
    }

    public bool BottomNavIsVisible
    {
        get => (bool)GetValue(BottomNavIsVisibleProperty);
        set => SetValue(BottomNavIsVisibleProperty, value);
    }

    public string DataFileDebugLayoutText
    {
        get => (string)GetValue(DataFileDebugLayoutTextProperty);
        set => SetValue(DataFileDebugLayoutTextProperty, value);
    }


    public static readonly BindableProperty UpdateBannerIsVisibleProperty = BindableProperty
        .Create(nameof(UpdateBannerIsVisible), typeof(bool), typeof(FmsCalculatorPage), false,
            BindingMode.OneWay);

    /// <summary>
    /// Defaults to the build-condition flag, so the data-file debug text is shown or hidden by
    /// build type unless set later.
    /// </summary>
    public static readonly BindableProperty IsDataFileDebugLayoutVisibleProperty = BindableProperty
        .Create(nameof(IsDataFileDebugLayoutVisible), typeof(bool), typeof(FmsCalculatorPage), BuildConditions.DebugBuild,
            BindingMode.OneWay);

    public static readonly BindableProperty BottomNavIsVisibleProperty = BindableProperty
        .Create(nameof(BottomNavIsVisible), typeof(bool), typeof(FmsCalculatorPage), true,
            BindingMode.OneWay);

    public static readonly BindableProperty DataFileDebugLayoutTextProperty = BindableProperty
        .Create(nameof(DataFileDebugLayoutText), typeof(string), typeof(FmsCalculatorPage), string.Empty,
            BindingMode.OneWay);

    /// <summary>
    /// Every access reads ActiveParameterGroup.Parameters again, so subscribe, unsubscribe and
    /// placement calls target whichever group is active at that moment.
    /// </summary>
    private static FmsParameterGroup FmsParameterGroup => ActiveParameterGroup.Parameters;

    #endregion Bindables

    #region Event Handlers

    /// <summary>
    /// Being async void, any exception that escapes would not return to the caller, so everything,
    /// including a rethrow from UpdateHandler, is caught and logged here.
    /// </summary>
    protected override async void OnAppearing()
    {
        try
        {
            SliderParameterView.UnfocusSliders?.Invoke(null, EventArgs.Empty);
            base.OnAppearing();

            // Removing before adding keeps exactly one subscription across repeated appearances,
            // since OnDisappearing removes it each time.
            FmsParameterGroup.OnParametersReload -= ParametersReloaded;
            FmsParameterGroup.OnParametersReload += ParametersReloaded;
            PlaceParameters();

            // The banner reflects availability even when the user later declines the update, so
            // they can still start it by tapping the banner.
            UpdateBannerIsVisible = await _fmsCutsService.GetUpgradeAvailability();
            if (!UpdateBannerIsVisible)
            {
                return;
            }

            if (!await _alertService.FmsCutsUpdateConfirmation())
            {
                return;
            }

            await UpdateHandler();
        }
        catch (Exception e)
        {
            _logger.LogError("Exception: {message}", e.Message);
        }
    }

    protected override void OnDisappearing()
    {
        SliderParameterView.UnfocusSliders?.Invoke(null, EventArgs.Empty);
        // Unsubscribing while hidden stops reloads from rebuilding a page that is not on screen;
        // OnAppearing rebuilds it on return.
        FmsParameterGroup.OnParametersReload -= ParametersReloaded;
        base.OnDisappearing();
    }

    private void ParametersReloaded(object sender, EventArgs e)
    {
        PlaceParameters();
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        // Landscape gets horizontal padding only, for example 800 by 400 gives 50 left and right
        // and 0 top and bottom, while portrait gets none.
        UiContainer.Padding = new Thickness(width > height ? 50 : 0, 0);
    }

    #endregion Event Handlers

    #region UI methods
    private void SetUpNavBar()
    {
        var navMode = _fmsAppSettings.FmsNavMode;
        // Each toolbar command calls the matching click handler with null sender and arguments,
        // which the handlers never read.
        if (navMode is FmsNavMode.NavOnly or FmsNavMode.All)
        {
            ToolbarItems.Add(new ToolbarItem
            {
                Text = "Reset",
                Order = ToolbarItemOrder.Primary,
                Command = new Command(() => ResetButtonClicked(null, null)),
                IconImageSource = new FontImageSource
                {
                    Color = Welrodex.Helpers.ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ?? Colors.White,
                    Glyph = FmsIcons.FmsResetNavButtonImage,
                    Size = 20
                }
            });
            ToolbarItems.Add(new ToolbarItem
            {
                Text = "Max",
                Order = ToolbarItemOrder.Primary,
                Command = new Command(() => SetMaxButtonClicked(null, null)),
                IconImageSource = new FontImageSource
                {
                    Color = Welrodex.Helpers.ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ?? Colors.White,
                    Glyph = FmsIcons.FmsMaxNavButtonImage,
                    Size = 20
                }
            });
            ToolbarItems.Add(new ToolbarItem
            {
                Text = "Calculate",
                Order = ToolbarItemOrder.Primary,
                Command = new Command(() => CalculateButtonClicked(null, null)),
                IconImageSource = new FontImageSource
                {
                    Color = Welrodex.Helpers.ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ?? Colors.White,
                    Glyph = FmsIcons.FmsCalculateNavButtonImage,
                    Size = 20
                }
            });
        }
    }

    private void PlaceParameters()
    {
        // Clearing first keeps a reload from duplicating views. With an empty group the layout
        // stays empty and the debug text keeps its previous value.
        ParametersLayout.Children.Clear();

        if (FmsParameterGroup.Count <= 0)
        {
            return;
        }

        foreach (var view in FmsParameterGroup)
        {
            ParametersLayout.Children.Add(view);
        }

        DataFileDebugLayoutText = FmsParameterGroup.DebugDataFileName;
    }

    #endregion UI methods

    #region Event Handlers

    private void SelectAllButtonClicked(object sender, EventArgs eventArgs)
    {
        FmsParameterGroup.SelectAll(true);
    }

    private void UnselectAllButtonClicked(object sender, EventArgs eventArgs)
    {
        FmsParameterGroup.SelectAll(false);
    }

    private async void CalculateButtonClicked(object sender, EventArgs eventArgs)
    {
        try
        {
            var errorMessage = string.Empty;
            // Every view is validated instead of stopping at the first failure, so the alert lists
            // all problems at once. A null view is skipped.
            foreach (var view in FmsParameterGroup)
            {
                try
                {
                    view?.Validate();
                }
                catch (Exception e)
                {
                    // Each message ends with a newline, so failures A and B produce "A\nB\n".
                    errorMessage += e.Message + "\n";
                }
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                await _alertService.DisplayAlert("Error", errorMessage, "OK");
                return;
            }

            // Navigation to results happens only when no view reported an error.
            _navigationService.FmsResultPageNavigationHandler();
        }
        catch (Exception e)
        {
            _logger.LogError("Exception: {message}", e.Message);
        }
    }

    private async void SetMaxButtonClicked(object sender, EventArgs eventArgs)
    {
        try
        {
            // Nothing changes unless the user confirms; declining leaves all values as they were.
            if (await _alertService.DisplayConfirmationAlert(
                    "Are you sure you want to set the maximum values for all of the elements?",
                    "Set Max Values"))
            {
                FmsParameterGroup.SetMaxValues();
            }
        }
        catch (Exception e)
        {
            _logger.LogError("Exception: {message}", e.Message);
        }
    }

    private async void ResetButtonClicked(object sender, EventArgs eventArgs)
    {
        try
        {
            if (await _alertService.DisplayConfirmationAlert("Are you sure you want to reset all of the elements?",
                    "Reset Values"))
            {
                // Wipe runs only after confirmation, like SetMaxValues above.
                FmsParameterGroup.Wipe();
            }
        }
        catch (Exception e)
        {
            _logger.LogError("Exception: {message}", e.Message);
        }
    }

    private async void UpdateBannerTapped(object sender, EventArgs eventArgs)
    {
        try
        {
            // Uses the same confirmation as the automatic prompt in OnAppearing, so both paths
            // lead into UpdateHandler.
            if (!await _alertService.FmsCutsUpdateConfirmation())
            {
                return;
            }

            await UpdateHandler();
        }
        catch (Exception e)
        {
            _logger.LogError("Exception: {message}", e.Message);
        }
    }

    #endregion Event Handlers

    /// <summary>
    /// Returns normally after reporting success or failure. Exceptions are shown to the user and
    /// then rethrown for the calling handler to log.
    /// </summary>
    private async Task UpdateHandler()
    {
        // Stays false unless UpdateRecords returns true, which selects the failure title and text
        // below.
        var result = false;
        var popup = new BusyIndicatorPage();
        // Records whether the popup is currently shown, so the catch closes it only if it is still
        // open and never twice.
        var popupOpen = false;
        try
        {
            // The popup is shown before the update starts and stays up until the result alert is
            // dismissed.
            this.ShowPopup(popup);
            popupOpen = true;

            //create and run await the task on a new thread so as to avoid locking up the IU
            await Task.Run(async () => result = await _fmsCutsDatabase.UpdateRecords());

            //alert that the update is complete.
            var title = result ? "Success" : "Failure";
            var text = result ? "Update complete" : "An error occurred during the update. Please try again.";
            // The result alert is awaited before the popup closes, so the busy indicator stays
            // behind it.
            await _alertService.DisplayAlert(title, text, "OK");

            await popup.CloseAsync();
            popupOpen = false;

            // Re-checks availability, so the banner hides after a successful update and stays
            // visible if one is still available.
            UpdateBannerIsVisible = await _fmsCutsService.GetUpgradeAvailability();
        }
        catch (Exception e)
        {
            if (popupOpen)
            {
                await popup.CloseAsync();
            }
            await _alertService.DisplayAlert("Error", "Update failed\n\n" + e.Message, "OK");
            // Rethrowing after the alert lets OnAppearing or UpdateBannerTapped log the error as
            // well.
            throw;
        }
    }
}
