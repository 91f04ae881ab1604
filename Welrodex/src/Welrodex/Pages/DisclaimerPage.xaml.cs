/*
 * Shows the bundled disclaimer (disclaimer.htm among the app's package files). Until the disclaimer
 * has been accepted on an installed app, the page offers Accept: accepting records it and goes on to
 * the app's flyout root when its configuration is in place, otherwise to the choice of a
 * configuration to download and install.
 */
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Welrodex.Pages.Flyout;
using Welrodex.Settings;
using Welrodex.ViewModels.Flyout;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Welrodex.Pages;

public sealed partial class DisclaimerPage : ContentPage
{
    private const string DisclaimerFile = "disclaimer.htm";

    public DisclaimerPage(NavigationParameter? parameters = null)
    {
        InitializeComponent();

        Title = parameters?.ContentPageTitle ?? "Disclaimer";

        if (!UserSettings.AppIsInstalled || !UserSettings.DisclaimerIsAccepted)
        {
            NavigationPage.SetHasBackButton(this, false);
            ToolbarItems.Add(new ToolbarItem
            {
                Text = "Accept",
                Order = ToolbarItemOrder.Primary,
                Command = new Command(OnAcceptDisclaimerTap)
            });
        }
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (DisclaimerWebView.Source != null)
        {
            return;
        }

        try
        {
            if (!await FileSystem.Current.AppPackageFileExistsAsync(DisclaimerFile))
            {
                return;
            }

            await using var stream = await FileSystem.Current.OpenAppPackageFileAsync(DisclaimerFile);
            using var reader = new StreamReader(stream);
            DisclaimerWebView.Source = new HtmlWebViewSource { Html = await reader.ReadToEndAsync() };
        }
        catch (Exception e)
        {
            App.ServiceProvider.GetService<ILogger<DisclaimerPage>>()?.LogError("Exception: {message}", e.Message);
        }
    }

    private void OnAcceptDisclaimerTap()
    {
        UserSettings.DisclaimerIsAccepted = true;

        if (UserSettings.AppIsInstalled && App.ServiceProvider.GetRequiredService<FlyoutPageBaseViewModel>().VerifyPaths())
        {
            if (Application.Current != null)
            {
                Application.Current.Windows[0].Page = new FlyoutPageBase();
            }

            return;
        }

        App.ServiceProvider.GetRequiredService<INavigationService>().InitializationSelectionPageNavigationHandler();
    }
}
