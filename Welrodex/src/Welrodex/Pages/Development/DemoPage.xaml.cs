/*
 * Shows a demo page bound to a view model resolved from the app's service container.
 */
using Welrodex.ViewModels.Development;
using Welrodex.Models.Navigation;

namespace Welrodex.Pages.Development;

public partial class DemoPage : ContentPage
{
    private readonly DemoPageViewModel _viewModel;

    public DemoPage(NavigationParameter? parameters = null)
    {
        _viewModel = App.ServiceProvider.GetRequiredService<DemoPageViewModel>();
        InitializeComponent();
        BindingContext = _viewModel;
        // Uses the default title when parameters or their title is null.
        Title = parameters?.ContentPageTitle ?? "ContentPage Demo";
    }
}
