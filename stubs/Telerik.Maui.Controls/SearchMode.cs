// Stand-in for Telerik UI for .NET MAUI (not served here): how a RadComboBox matches the typed text against its items.
namespace Telerik.Maui.Controls;

public enum SearchMode
{
    StartsWith,
    Contains
}
