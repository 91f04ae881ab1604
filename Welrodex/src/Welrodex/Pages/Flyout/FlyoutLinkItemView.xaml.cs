/*
 * Code-behind for a content view that only loads its XAML-defined layout.
 */
using Welrodex.ViewModels.Flyout;

namespace Welrodex.Pages.Flyout;

public partial class FlyoutLinkItemView : ContentView
{
    public FlyoutLinkItemView()
    {
        // Creates the controls declared in the paired XAML markup.
        InitializeComponent();
    }
}
