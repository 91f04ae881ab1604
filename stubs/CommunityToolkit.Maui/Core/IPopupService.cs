// Stand-in for CommunityToolkit.Maui (not served here): the popup service interface, with the members the app calls.
namespace CommunityToolkit.Maui.Core;

public interface IPopupService
{
    void ShowPopup<TViewModel>();

    Task ShowPopupAsync<TViewModel>(Action<TViewModel> onPresenting);

    void ClosePopup();

    Task ClosePopupAsync();
}
