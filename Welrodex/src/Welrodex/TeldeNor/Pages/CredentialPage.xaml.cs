/*
 * Shows one credential: resolves a view model from the app's service provider, gives it the
 * credential and binds the page to it.
 */
using CommunityToolkit.Mvvm.Input;
using Welrodex.Extensions;
using Welrodex.Helpers;
using Welrodex.Models.TeldeNor.Credential;
using Welrodex.Models.Navigation;
using Welrodex.TeldeNor.ViewModels;
using Welrodex.Pages.Templates;

namespace Welrodex.TeldeNor.Pages;

public partial class CredentialPage : BackgroundImageBase
{
    private readonly CredentialPageViewModel _viewModel;

    public CredentialPage(Credential credential, NavigationParameter? parameters = null)
    {
        _viewModel = App.ServiceProvider.GetRequiredService<CredentialPageViewModel>();

        _viewModel.Credential = credential;

        InitializeComponent();

        BindingContext = _viewModel;
        
        // Title prefers the navigation parameter, then the credential's own title, then a fixed
        // default.
        Title = parameters?.ContentPageTitle ?? credential.Title ?? "Credential";
    }
}
