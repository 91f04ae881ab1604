/*
 * Handles commands from a development page: closing its modal, and navigating to a page picked by
 * a string name. Two of the three known targets also close the modal after navigating.
 */
using CommunityToolkit.Mvvm.Input;
using Welrodex.Navigation;
using Microsoft.Extensions.Logging;
using CommunityToolkit.Maui.Core;
using Welrodex.Validation;

namespace Welrodex.ViewModels.Development;

public sealed partial class DemoPageViewModel : ViewModelBase
{
    INavigationService navigationService;

    #region Xaml Bound Methods

    [RelayCommand]
    private void Close()
    {
        navigationService.CloseModal();
    }

    [RelayCommand]
    private void NavigateToPage(string pageType)
    {
        // Any name not matched below throws NotImplementedException, so the command parameter must
        // be exactly one of these strings.
        switch (pageType)
        {
            // Unlike the other cases, this one leaves the modal open.
            case "CommandCoinTabbedPage":
                navigationService.CommandCoinTabbedPageNavigationHandler();
                break;

            case "PreferencesPage":
                navigationService.PreferencesPageNavigationHandler();
                navigationService.CloseModal();
                break;

            case "SystemLogPage":
                navigationService.SystemLogPageNavigationHandler();
                navigationService.CloseModal();
                break;

            default:
                throw new NotImplementedException();
        }
    }

    #endregion

    #region Constructors

    public DemoPageViewModel(INavigationService navigationService)
    {
        this.navigationService = navigationService;
    }

    #endregion
}
