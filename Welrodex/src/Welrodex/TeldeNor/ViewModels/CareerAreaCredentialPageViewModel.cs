/*
 * Backs the in-demand-by-career-area page. On appearing, it loads the career areas of Category and
 * gathers each area's in-demand credentials plus mariner licenses. It shows one titled group per
 * area that has any. Selecting a credential hands it to the navigation service.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.TeldeNor.Credential;
using Welrodex.Navigation;
using Welrodex.TeldeNor.Models;
using Welrodex.TeldeNor.Services;
using Welrodex.ViewModels;

namespace Welrodex.TeldeNor.ViewModels;

/// <summary>
/// In Demand By Career Area page: the in-demand credentials and mariner licenses of each career area of a category, one group per career area.
/// </summary>
public partial class CareerAreaCredentialPageViewModel(ICareerAreaService careerAreaService, IInDemandService inDemandService, INavigationService navigationService) : ViewModelBase
{
    private readonly ICareerAreaService _careerAreaService = careerAreaService;
    private readonly IInDemandService _inDemandService = inDemandService;
    private readonly INavigationService _navigationService = navigationService;

    [ObservableProperty] private bool _isLoading = true;
    [ObservableProperty] private ObservableCollection<CareerAreaCredentialGroup> _groupList = [];

    /// <summary>
    /// Category must be set before Appearing runs, since it selects which career areas load.
    /// </summary>
    public CareerAreaCategory Category { get; set; }

    [RelayCommand]
    private async Task Appearing()
    {
        // Data loads only once. If every area came back empty, GroupList stays empty and the load
        // repeats on the next appearance.
        if (GroupList.Count > 0)
            return;

        IsLoading = true;

        var careerAreas = await _careerAreaService.GetCareerAreaList(Category);
        var groups = new List<CareerAreaCredentialGroup>();

        foreach (var careerArea in careerAreas.OrderBy(x => x.Title))
        {
            var credentials = await _inDemandService.GetInDemandListByCareerArea(careerArea.Id);
            // Mariner licenses are appended after the regular credentials. The combined count
            // decides whether the area gets a group.
            credentials.AddRange(await _inDemandService.GetInDemandMarinerLicListByCareerArea(careerArea.Id));
            if (credentials.Count <= 0)
                continue;

            groups.Add(new CareerAreaCredentialGroup(false, careerArea.Title, credentials)
            {
                GroupSubTitle = careerAreas.FirstOrDefault(x => careerArea.Level > 1 && x.Id == careerArea.ParentId)?.Title
            });
        }

        // A single collection assignment after the loop raises one property change for the whole
        // list.
        GroupList = new ObservableCollection<CareerAreaCredentialGroup>(groups);
        IsLoading = false;
    }

    [RelayCommand]
    private void SelectionChanged(Credential credential)
    {
        _navigationService.CredentialPageNavigationHandler(credential);
    }
}
