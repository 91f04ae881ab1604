using Welrodex.Models.Navigation;
using Welrodex.ViewModels.AppConfigurations;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.PlatformConfiguration;

namespace Welrodex.Pages.AppConfigurations;

public sealed partial class AppConfigurationDetailPage
{
    private readonly AppConfigurationDetailPageViewModel _viewModel;

    /// <summary>
    /// Initializes a new instance of the <see cref="AppConfigurationDetailPage"/> class.
    /// </summary>
    /// <param name="targetAppConfiguration">The selected app configuration.</param>
    /// <param name="parameters">The optional parameters for navigation.</param>
    public AppConfigurationDetailPage(Models.GlobalDatabase.AppConfiguration targetAppConfiguration, NavigationParameter? parameters = null)
    {
        _viewModel = App.ServiceProvider.GetRequiredService<AppConfigurationDetailPageViewModel>();
        
        InitializeComponent();

        Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
        BindingContext = _viewModel;

        Title = parameters?.ContentPageTitle ?? "Item Details";

        // Set the page-level properties
        _viewModel.AppConfiguration = targetAppConfiguration;
    }
    
}
