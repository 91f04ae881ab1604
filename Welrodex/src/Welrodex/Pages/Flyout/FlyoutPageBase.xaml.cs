/*
 * Builds the root flyout page. The constructor exposes itself through a static property and stops
 * early if the view model's path check fails. Otherwise it installs the menu and a spinner
 * placeholder, then queues main-thread work that sets the real page, checks for updates and may
 * verify a database and refresh the menu. Back presses go to the view model's command.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.Navigation;
using Welrodex.ViewModels.Flyout;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;

namespace Welrodex.Pages.Flyout;

/// <summary>
/// FlyoutPageBase.
/// </summary>
public partial class FlyoutPageBase : FlyoutPage
{
    /// <summary>
    /// Set on every construction, even when the path check fails, so it refers to the most recently
    /// built page.
    /// </summary>
    public static FlyoutPageBase Instance { get; private set; }

    /// <summary>
    /// The view model.
    /// </summary>
    private readonly FlyoutPageBaseViewModel _viewModel = App.ServiceProvider.GetRequiredService<FlyoutPageBaseViewModel>();

    public FlyoutPageBase(Page targetPage = null, NavigationParameter parameters = null)
    {
        InitializeComponent();

        BindingContext = _viewModel;
        Instance = this;

        // On failure the page is left with neither Flyout nor Detail assigned.
        if (!_viewModel.VerifyPaths())
        {
            var logger = App.ServiceProvider.GetRequiredService<ILogger<FlyoutPageBase>>();
            logger.LogInformation("VerifyPaths: Paths are empty.");
            return;
        }

        var flyoutPageMenu = new FlyoutPageMenu();
        Flyout = flyoutPageMenu;
        FlyoutLayoutBehavior = FlyoutLayoutBehavior.Popover;

        var settings = App.ServiceProvider.GetRequiredService<IAppSettingsService>();
        IsGestureEnabled = settings.EnableCategoryGesture;

        // The spinner stays until the queued main-thread work assigns the real detail page.
        Detail = new ContentPage()
        {
            Content =
                new ActivityIndicator
                {
                    IsRunning = true,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                }
        };

        MainThread.InvokeOnMainThreadAsync(async () =>
        {
            Detail = targetPage ?? _viewModel.GetMainPage();
            await _viewModel.CheckForUpdates();

            // only prompt to update teldenor database if we're currently running the teldenor app
            if (AppInfo.PackageName != "com.gallaro.teldenor")
                return;

            // A null parameters object counts as true, so the database check runs by default.
            if (parameters?.CheckTeldeNorDatabase ?? true)
            {
                await _viewModel.VerifyTeldeNorDatabase(this);
                await flyoutPageMenu.Refresh();
            }
        });
    }

    protected override bool OnBackButtonPressed()
    {
        // Always returns true, so the platform never handles the back press itself. The base
        // result is ignored.
        if (BindingContext is not FlyoutPageBaseViewModel viewModel)
            return true;
        
        viewModel.BackButtonPressedCommand.Execute(this);
        base.OnBackButtonPressed();
        return true;
    }
}
