/*
 * Loads one MOC's credentials once, marks each as favorite or not, and splits them into up to
 * three titled groups for the page. Commands from the page do the rest: a selected credential
 * opens its own page modally, a favorite toggle goes through the credential's link, and a tapped
 * group header opens the source page that matches its title.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.TeldeNor.Credential;
using Welrodex.Navigation;
using Welrodex.TeldeNor.Models;
using Welrodex.TeldeNor.Services;
using Welrodex.ViewModels;

namespace Welrodex.TeldeNor.ViewModels;

/// <summary>
/// Credentials tab of a MOC: its credentials grouped into Navy Bucks funded, GI Bill® eligible and the rest.
/// </summary>
public partial class MocCredentialsPageViewModel(ICredentialService credentialService, IFavoriteService favoriteService, INavigationService navigationService) : ViewModelBase
{
    private readonly ICredentialService _credentialService = credentialService;
    private readonly IFavoriteService _favoriteService = favoriteService;
    private readonly INavigationService _navigationService = navigationService;

    [ObservableProperty] private ObservableCollection<CredentialGroup> _credentials = [];

    public required Moc Moc { get; set; }

    [RelayCommand]
    private async Task Appearing()
    {
        // A filled collection means the load already ran. A MOC with no credentials leaves it
        // empty, so the services are queried again on each appearance.
        if (Credentials.Count > 0)
            return;

        var list = await _credentialService.GetCredentialsByMoc(Moc.Id);

        foreach (var credential in list)
            credential.IsFavorite = await _credentialService.CheckFavoriteStatus(credential.CredentialId);

        // The groups don't overlap: a credential that is both Navy Bucks funded and GI Bill
        // flagged lands only in the Navy Bucks group.
        var groups = new List<CredentialGroup>
        {
            new(true, TeldeNorConstants.NavyBucksText, list.Where(x => x.NavyBucksFunded).ToList()),
            new(true, TeldeNorConstants.GiBillText, list.Where(x => !x.NavyBucksFunded && x.GiBillFlag).ToList()),
            new(false, TeldeNorConstants.CredentialText, list.Where(x => !x.NavyBucksFunded && !x.GiBillFlag).ToList())
        };

        Credentials = new ObservableCollection<CredentialGroup>(groups.Where(x => x.Count > 0));
    }

    [RelayCommand]
    private void SelectionChanged(Credential credential)
    {
        _navigationService.CredentialPageNavigationHandler(credential, new NavigationParameter { ModalPage = true });
    }

    [RelayCommand]
    private async Task ToggleFavorite(Credential credential)
    {
        var link = await _credentialService.GetLink(credential.CredentialId);
        // Without a link there is nothing to toggle, and IsFavorite stays as it was.
        if (link is null)
            return;

        // The state returned by the toggle becomes IsFavorite, so the item shows what the favorite
        // service now holds.
        credential.IsFavorite = await _favoriteService.ToggleFavoriteAsync(link.LinkId);
    }

    [RelayCommand]
    private void GroupHeaderSelected(CredentialGroup group)
    {
        // Only the Navy Bucks and GI Bill headers have a source page; the plain credentials header
        // maps to null and does nothing.
        var source = group.GroupTitle switch
        {
            TeldeNorConstants.NavyBucksText => TeldeNorConstants.NavyBucksSource,
            TeldeNorConstants.GiBillText => TeldeNorConstants.GiBillSource,
            _ => null
        };

        if (source is null)
            return;

        _navigationService.GenericInterfacePageNavigationHandler(source, new NavigationParameter { ContentPageTitle = group.GroupTitle, ModalPage = true });
    }
}
