/*
 * Builds the loading pop-up's XAML, then binds it to a view model taken from the app's service
 * container.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.Pages.LoadingPages;

public partial class LoadingPopUpPage
{
    public LoadingPopUpPage()
    {
        InitializeComponent();
        // GetRequiredService throws if this view model type is not registered with the container.
        BindingContext = App.ServiceProvider.GetRequiredService<ViewModels.LoadingPages.LoadingPopUpPageViewModel>();
    }
}
