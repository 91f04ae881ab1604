/*
 * Occupation search: lists the occupations (MOCs), filtered by the code or title typed in the search
 * bar; choosing one opens its tabbed page.
 */
using Welrodex.Models.Navigation;
using Welrodex.Models.TeldeNor;

namespace Welrodex.TeldeNor.Pages;

public partial class MocSelectionPage : ContentPage
{
    /// <summary>
    /// Never null: a null list passed in is replaced with an empty one.
    /// </summary>
    private readonly List<Moc> _mocList;

    public MocSelectionPage(List<Moc> mocList, NavigationParameter? parameters = null)
    {
        InitializeComponent();

        _mocList = mocList ?? [];

        Title = parameters?.ContentPageTitle ?? "Occupation Search";

        MocCollectionView.ItemsSource = _mocList;
    }

    private void OnSearchTextChanged(object? sender, TextChangedEventArgs eventArgs)
    {
        // Text that is empty or only whitespace shows the full list. Otherwise an occupation
        // matches when its code or title contains the text, ignoring case; a null code or title
        // does not match. For example, "eng" matches a title containing "Engineer".
        var searchText = eventArgs.NewTextValue?.Trim();

        MocCollectionView.ItemsSource = string.IsNullOrEmpty(searchText)
            ? _mocList
            : _mocList.Where(moc => (moc.Code?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)
                                    || (moc.Title?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)).ToList();
    }

    private async void OnMocSelectionChanged(object? sender, SelectionChangedEventArgs eventArgs)
    {
        if (MocCollectionView.SelectedItem is not Moc moc)
        {
            return;
        }

        // Clearing the selection lets the same occupation be chosen again. The change event this
        // raises returns early on the type check.
        MocCollectionView.SelectedItem = null;

        await Navigation.PushAsync(new MocTabbedPage(moc, new NavigationParameter { ContentPageTitle = moc.Title ?? "Occupation" }));
    }
}
