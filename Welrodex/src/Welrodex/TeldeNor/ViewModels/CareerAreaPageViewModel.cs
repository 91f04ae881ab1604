/*
 * Backs the career area page. On appearing, it loads the career areas of Category and shows one
 * group of MOCs per area that has any, each with an optional parent-area subtitle. Selecting a MOC
 * looks up its Content row by MocId and navigates by content type, passing the MOC title as the
 * page title.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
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
/// Navy Career Area page: the MOCs of each career area of a category (Enlisted or Officer), one group per career area.
/// </summary>
public partial class CareerAreaPageViewModel(ICareerAreaService careerAreaService, IContentService contentService, INavigationService navigationService) : ViewModelBase
{
    private readonly ICareerAreaService _careerAreaService = careerAreaService;
    private readonly IContentService _contentService = contentService;
    private readonly INavigationService _navigationService = navigationService;

    [ObservableProperty] private bool _isLoading = true;
    [ObservableProperty] private ObservableCollection<CareerAreaMocGroup> _careerAreaGroups = [];

    /// <summary>
    /// Category must be set before Appearing runs.
    /// </summary>
    public CareerAreaCategory Category { get; set; }

    [RelayCommand]
    private async Task Appearing()
    {
        // Data loads only once. If no area had MOCs, the collection stays empty and the load
        // repeats on the next appearance.
        if (CareerAreaGroups.Count > 0)
            return;

        IsLoading = true;

        var careerAreas = await _careerAreaService.GetCareerAreaList(Category);
        var groups = new List<CareerAreaMocGroup>();

        foreach (var careerArea in careerAreas.OrderBy(x => x.Title))
        {
            var mocs = await _careerAreaService.GetMocListByCareerArea(careerArea.Id);
            if (mocs.Count <= 0)
                continue;

            groups.Add(new CareerAreaMocGroup(false, careerArea.Title, mocs)
            {
                GroupSubTitle = careerAreas.FirstOrDefault(x => careerArea.Level > 1 && x.Id == careerArea.ParentId)?.Title
            });
        }

        // One assignment raises a single change notification for the whole grouped list.
        CareerAreaGroups = new ObservableCollection<CareerAreaMocGroup>(groups);
        IsLoading = false;
    }

    [RelayCommand]
    private async Task SelectionChanged(Moc moc)
    {
        // A MOC with no Content row is ignored, and no navigation happens.
        var content = await _contentService.GetContentByTargetIdAsync(moc.MocId);
        if (content is null)
            return;

        await _navigationService.ContentTypeNavigationHandler(content, new NavigationParameter { ContentPageTitle = moc.Title });
    }
}
