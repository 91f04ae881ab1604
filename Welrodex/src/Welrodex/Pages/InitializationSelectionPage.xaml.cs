/*
 * Resolves its view model from the app-wide service provider, binds it as the page's context, and
 * forwards the page's appearing and disappearing events to that view model's commands, passing a
 * null command parameter.
 */
using Welrodex.Utilities;
using Welrodex.ViewModels;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Welrodex.Models.Navigation;

namespace Welrodex.Pages;

public sealed partial class InitializationSelectionPage : ContentPage
{
    private readonly InitializationSelectionPageViewModel _viewModel;
    public InitializationSelectionPage(NavigationParameter? parameters = null)
	{
        // GetRequiredService throws if the view model type is not registered.
        _viewModel = App.ServiceProvider.GetRequiredService<InitializationSelectionPageViewModel>();
		InitializeComponent();
        On<iOS>().SetUseSafeArea(true);
        BindingContext = _viewModel;
        // The default title is used when parameters or its ContentPageTitle is null.
        this.Title = parameters?.ContentPageTitle ?? "Select a configuration";
    }

    protected override void OnAppearing()
    {
        // If BindingContext was replaced with another type, the appearing command is skipped.
        if (BindingContext is not InitializationSelectionPageViewModel viewModel)
        {
            return;
        }

        viewModel.AppearingCommand.Execute(null);
    }

    protected override void OnDisappearing()
    {
        if (BindingContext is not InitializationSelectionPageViewModel viewModel)
        {
            return;
        }

        viewModel.DisappearingCommand.Execute(null);
    }
}
