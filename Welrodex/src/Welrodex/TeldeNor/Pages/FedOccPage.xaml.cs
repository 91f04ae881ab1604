/*
 * Resolves a view model from the app's service provider, hands it the given item, binds the page
 * to it, and picks a title from the navigation parameter, the item, or a fixed fallback.
 */
using Welrodex.TeldeNor.ViewModels;
using Welrodex.Models.TeldeNor.FedOcc;
using Welrodex.Models.Navigation;

namespace Welrodex.TeldeNor.Pages;

public partial class FedOccPage : Welrodex.Pages.Templates.BackgroundImageBase
{
    private readonly FedOccPageViewModel _viewModel;

    public FedOccPage(
        FedOcc fedOcc,
        NavigationParameter? parameters = default)
    {
        _viewModel = App.ServiceProvider.GetRequiredService<FedOccPageViewModel>();
        _viewModel.FedOcc = fedOcc;

        InitializeComponent();

        BindingContext = _viewModel;

        // A null parameter or null ContentPageTitle falls through to fedOcc.Title, and then to the
        // literal text.
        Title = parameters?.ContentPageTitle ?? fedOcc.Title ?? "Federal Occupation";
    }
}
