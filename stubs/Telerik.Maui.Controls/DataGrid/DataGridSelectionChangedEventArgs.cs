// Stand-in for Telerik UI for .NET MAUI (not served here): the rows a data grid selection change added and removed.
namespace Telerik.Maui.Controls.DataGrid;

public class DataGridSelectionChangedEventArgs : EventArgs
{
    public DataGridSelectionChangedEventArgs(IEnumerable<object> addedItems, IEnumerable<object> removedItems)
    {
        AddedItems = addedItems;
        RemovedItems = removedItems;
    }

    public IEnumerable<object> AddedItems { get; }

    public IEnumerable<object> RemovedItems { get; }
}
