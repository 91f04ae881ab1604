/*
 * Lets the user choose whether configurations are kept on external storage; the choice is saved in
 * the user settings as soon as it is made. Without external storage on the device the choice is off
 * and cannot be changed.
 */
using Welrodex.Models.Navigation;
using Welrodex.NativeOperations;
using Welrodex.Settings;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.Pages.AppConfigurations;

public sealed partial class AppConfigurationSettingsPage : ContentPage
{
    public AppConfigurationSettingsPage(NavigationParameter? parameters = null)
    {
        InitializeComponent();

        Title = parameters?.ContentPageTitle ?? "Configuration Settings";

        var externalStorageAvailable = App.ServiceProvider.GetRequiredService<INativeOperations>().ExternalStorageAvailable;

        UseExternalStorageSwitch.IsToggled = externalStorageAvailable && UserSettings.UseExternalStorage;
        UseExternalStorageSwitch.IsEnabled = externalStorageAvailable;
        ExternalStorageUnavailableLabel.IsVisible = !externalStorageAvailable;
    }

    private void OnUseExternalStorageToggled(object? sender, ToggledEventArgs eventArgs)
    {
        UserSettings.UseExternalStorage = eventArgs.Value;
    }
}
