// Stand-in for Telerik UI for .NET MAUI (not served here): the items a RadComboBox selection change added and removed.
namespace Telerik.Maui.Controls;

public class ComboBoxSelectionChangedEventArgs : EventArgs
{
    public ComboBoxSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
    {
        AddedItems = addedItems;
        RemovedItems = removedItems;
    }

    public IList<object> AddedItems { get; }

    public IList<object> RemovedItems { get; }
}
