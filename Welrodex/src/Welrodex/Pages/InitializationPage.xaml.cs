using Welrodex.Models.GlobalDatabase;
using Welrodex.Models.Navigation;
using Welrodex.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.PlatformConfiguration;
using iOSPage = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page;

namespace Welrodex.Pages;

/// <summary>
/// A content page class
/// for the initializing process for the app.
/// </summary>
public sealed partial class InitializationPage : ContentPage
{
    #region Fields

    /// <summary>
    /// The view model doing all of the work,
    /// behind the scenes.
    /// </summary>
    private readonly InitializationPageViewModel _viewModel;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="InitializationPage"/> class.
    /// </summary>
    /// <param name="targetAppConfiguration">
    /// The app configuration.
    /// </param>
    /// <param name="parameters">
    /// The navigation parameters to be passed during initialization.
    /// </param>
    public InitializationPage(AppConfiguration targetAppConfiguration,
        NavigationParameter? parameters = default)
    {
        _viewModel = App.ServiceProvider.GetRequiredService<InitializationPageViewModel>();

        InitializeComponent();

        iOSPage
            .SetUseSafeArea(On<iOS>(), true);

        NavigationPage
            .SetHasBackButton(this, false);

        BindingContext =
            _viewModel;

        Title = parameters?.ContentPageTitle
            ?? "Initializing...";

        _viewModel.TargetConfiguration =
            targetAppConfiguration;

        _viewModel.CallingPage =
            this;
    }

    #region Event Handlers

    /// <summary>
    /// Handles the page appearing.
    /// </summary>
    protected override void OnAppearing()
    {
        if (BindingContext is not InitializationPageViewModel viewModel)
        {
            return;
        }

        viewModel.AppearingCommand.Execute(default);
    }

    /// <summary>
    /// Handles the page disappearing.
    /// </summary>
    protected override void OnDisappearing()
    {
        if (BindingContext is not InitializationPageViewModel viewModel)
        {
            return;
        }

        viewModel.DisappearingCommand.Execute(default);
    }
    #endregion
}
