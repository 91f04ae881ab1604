/*
 * Shows the command coin list page: it takes its view model from the app's service provider, binds
 * it as the page's data context, and sets the title from an optional navigation parameter.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.Pages.CommandCoin;

public partial class CommandCoinListViewPage : ContentPage
{
    private readonly global::Welrodex.ViewModels.CommandCoin.CommandCoinListViewPageViewModel _viewModel;

    public CommandCoinListViewPage(Welrodex.Models.Navigation.NavigationParameter parameters = null)
    {
        // GetRequiredService throws if no CommandCoinListViewPageViewModel is registered, so the
        // page cannot be built without that registration.
        _viewModel = App.ServiceProvider.GetRequiredService<global::Welrodex.ViewModels.CommandCoin.CommandCoinListViewPageViewModel>();

        InitializeComponent();
        BindingContext = _viewModel;

        // Configurar el Title de la página
        Title = parameters?.ContentPageTitle ?? "Command Coin ListView";
    }
}
