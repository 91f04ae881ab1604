/*
 * Gathers one MOC's related occupations from three services: civilian, federal and military. Each
 * occupation is marked as favorite through the service it came from, and the non-empty lists are
 * shown as titled groups. Selecting an occupation opens its content modally. A favorite toggle
 * finds the occupation's link through the service matching its OccupationType, and a tapped header
 * opens the source page matched to its title.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.Navigation;
using Welrodex.Models.TeldeNor;
using Welrodex.Navigation;
using Welrodex.TeldeNor.Models;
using Welrodex.TeldeNor.Services;
using Welrodex.ViewModels;

namespace Welrodex.TeldeNor.ViewModels;

/// <summary>
/// Occupations tab of a MOC: its civilian, federal and military related occupations, one group each.
/// </summary>
public partial class MocOccupationsPageViewModel(ICivEquivService civEquivService, IFedOccService fedOccService, IMscService mscService, IContentService contentService, IFavoriteService favoriteService, INavigationService navigationService) : ViewModelBase
{
    private readonly ICivEquivService _civEquivService = civEquivService;
    private readonly IFedOccService _fedOccService = fedOccService;
    private readonly IMscService _mscService = mscService;
    private readonly IContentService _contentService = contentService;
    private readonly IFavoriteService _favoriteService = favoriteService;
    private readonly INavigationService _navigationService = navigationService;

    [ObservableProperty] private ObservableCollection<OccupationGroup> _occupations = [];

    public required Moc Moc { get; set; }

    [RelayCommand]
    private async Task Appearing()
    {
        // A filled collection means the load ran; if all three lists are empty the services are
        // queried again on every appearance.
        if (Occupations.Count > 0)
            return;

        // The three lookups and every favorite check run one after another, each awaited before
        // the next.
        var civilian = await _civEquivService.GetByMoc(Moc.Id);
        var federal = await _fedOccService.GetByMoc(Moc.Id);
        var military = await _mscService.GetByMoc(Moc.Id);

        foreach (var occupation in civilian)
            occupation.IsFavorite = await _civEquivService.CheckFavoriteStatus(occupation.OccupationId);

        foreach (var occupation in federal)
            occupation.IsFavorite = await _fedOccService.CheckFavoriteStatus(occupation.OccupationId);

        foreach (var occupation in military)
            occupation.IsFavorite = await _mscService.CheckFavoriteStatus(occupation.OccupationId);

        // Each list goes into its group as fetched, without sorting or filtering, in the order
        // civilian, federal, military.
        var groups = new List<OccupationGroup>
        {
            new(true, TeldeNorConstants.CivilianText, civilian),
            new(true, TeldeNorConstants.FederalText, federal),
            new(true, TeldeNorConstants.MilitaryText, military)
        };

        Occupations = new ObservableCollection<OccupationGroup>(groups.Where(x => x.Count > 0));
    }

    [RelayCommand]
    private async Task SelectionChanged(Occupation occupation)
    {
        var content = await _contentService.GetContentByTargetIdAsync(occupation.OccupationId);
        // Occupations with no content entry do nothing when selected.
        if (content is null)
            return;

        await _navigationService.ContentTypeNavigationHandler(content, new NavigationParameter { ModalPage = true });
    }

    [RelayCommand]
    private async Task ToggleFavorite(Occupation occupation)
    {
        var link = await GetLinkAsync(occupation);
        if (link is null)
            return;

        // The state returned by the toggle becomes IsFavorite, so the item shows what the favorite
        // service now holds.
        occupation.IsFavorite = await _favoriteService.ToggleFavoriteAsync(link.LinkId);
    }

    [RelayCommand]
    private void GroupHeaderSelected(OccupationGroup group)
    {
        // All three group titles have a source, so every header shown opens a page.
        var source = group.GroupTitle switch
        {
            TeldeNorConstants.CivilianText => TeldeNorConstants.CivilianSource,
            TeldeNorConstants.FederalText => TeldeNorConstants.FederalSource,
            TeldeNorConstants.MilitaryText => TeldeNorConstants.MilitarySource,
            _ => null
        };

        if (source is null)
            return;

        _navigationService.GenericInterfacePageNavigationHandler(source, new NavigationParameter { ContentPageTitle = group.GroupTitle, ModalPage = true });
    }

    private Task<global::Welrodex.Models.ContentDatabase.Link> GetLinkAsync(Occupation occupation)
    {
        // Any type other than CivEquiv and Msc is looked up as a federal occupation.
        return occupation.OccupationType switch
        {
            OccupationType.CivEquiv => _civEquivService.GetLink(occupation.OccupationId),
            OccupationType.Msc => _mscService.GetLink(occupation.OccupationId),
            _ => _fedOccService.GetLink(occupation.OccupationId)
        };
    }
}
