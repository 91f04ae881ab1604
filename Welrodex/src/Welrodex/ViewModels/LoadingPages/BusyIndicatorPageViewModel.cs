/*
 * An observable object with no properties, commands or constructor logic.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Welrodex.ViewModels.LoadingPages;

public sealed class BusyIndicatorPageViewModel : ObservableObject
{
    public BusyIndicatorPageViewModel()
    {
    }
}
