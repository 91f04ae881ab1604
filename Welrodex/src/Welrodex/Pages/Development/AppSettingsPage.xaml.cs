/*
 * Resolves the page's view model from the app's service provider and, each time the page appears,
 * runs its appearing command with the page's BooleanSection element.
 */
namespace Welrodex.Pages.Development;

using Microsoft.Extensions.DependencyInjection;

using Welrodex.ViewModels.Development;

public partial class AppSettingsPage : ContentPage
{
    public AppSettingsPage()
    {
        InitializeComponent();

        // GetRequiredService throws if no AppSettingsPageViewModel is registered, so construction
        // fails instead of leaving the binding context null.
        this.BindingContext = App.ServiceProvider.GetRequiredService<AppSettingsPageViewModel>();
    }

    protected override void OnAppearing()
    {
        if (this.BindingContext is AppSettingsPageViewModel viewModel)
        {
            viewModel.AppearingCommand.Execute(
                this.BooleanSection);
        }
    }
}
