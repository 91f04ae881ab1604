/*
 * Backs a MOC's apprenticeships tab. On appearing, it loads the USMAP trades mapped to the MOC,
 * sets each one's favorite flag, and shows them as a single group. Selecting a trade navigates
 * through its Content row. Toggling a favorite first resolves the trade's link. Tapping the group
 * header opens the USMAP source page modally, using the group title.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.TeldeNor.Usmap;
using Welrodex.Navigation;
using Welrodex.TeldeNor.Models;
using Welrodex.TeldeNor.Services;
using Welrodex.ViewModels;

namespace Welrodex.TeldeNor.ViewModels;

/// <summary>
/// Apprenticeships tab of a MOC: its USMAP trades in one group.
/// </summary>
public partial class MocApprenticeshipsPageViewModel(IUsmapService usmapService, IContentService contentService, IFavoriteService favoriteService, INavigationService navigationService) : ViewModelBase
{
    private readonly IUsmapService _usmapService = usmapService;
    private readonly IContentService _contentService = contentService;
    private readonly IFavoriteService _favoriteService = favoriteService;
    private readonly INavigationService _navigationService = navigationService;

    [ObservableProperty] private ObservableCollection<UsmapGroup> _apprenticeships = [];

    /// <summary>
    /// Moc is required, and its data-file Id selects the trades.
    /// </summary>
    public required Moc Moc { get; set; }

    [RelayCommand]
    private async Task Appearing()
    {
        // Data loads only once. An empty result leaves the collection empty, so the load repeats
        // on the next appearance.
        if (Apprenticeships.Count > 0)
            return;

        var list = await _usmapService.GetUsmapListByMoc(Moc.Id);

        // Favorite status is queried one trade at a time, before the group exists, so the flags
        // are correct on first display.
        foreach (var usmap in list)
            usmap.IsFavorite = await _usmapService.CheckFavoriteStatus(usmap.UsmapId);

        // A group is created only when there is at least one trade.
        if (list.Count > 0)
            Apprenticeships = [new UsmapGroup(true, TeldeNorConstants.UsmapText, list)];
    }

    [RelayCommand]
    private async Task SelectionChanged(Usmap usmap)
    {
        var content = await _contentService.GetContentByTargetIdAsync(usmap.UsmapId);
        // A trade without a Content row is ignored.
        if (content is null)
            return;

        await _navigationService.ContentTypeNavigationHandler(content);
    }

    [RelayCommand]
    private async Task ToggleFavorite(Usmap usmap)
    {
        // Without a link, the toggle is skipped and IsFavorite stays as it was.
        var link = await _usmapService.GetLink(usmap.UsmapId);
        if (link is null)
            return;

        // The value ToggleFavoriteAsync returns becomes the trade's new favorite flag.
        usmap.IsFavorite = await _favoriteService.ToggleFavoriteAsync(link.LinkId);
    }

    [RelayCommand]
    private void GroupHeaderSelected(UsmapGroup group)
    {
        // The group title becomes the page title, and the page opens modally.
        _navigationService.GenericInterfacePageNavigationHandler(TeldeNorConstants.UsmapSource, new NavigationParameter { ContentPageTitle = group.GroupTitle, ModalPage = true });
    }
}
