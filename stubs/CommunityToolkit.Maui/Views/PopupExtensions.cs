// Stand-in for CommunityToolkit.Maui (not served here): Page.ShowPopup opens a popup over that page.
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Views;

public static class PopupExtensions
{
    public static void ShowPopup<TPopup>(this Page page, TPopup popup) where TPopup : Popup
    {
        _ = popup.Open(page);
    }
}
