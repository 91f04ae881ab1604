// Stand-in for Telerik UI for .NET MAUI (not served here): an editable combo box built on Entry; typed text filters ItemsSource into FilteredItems, and text that names an item selects it.
using System.Collections;
using System.Collections.Specialized;
using Microsoft.Maui.Controls;

namespace Telerik.Maui.Controls;

/// <summary>
/// Built on Entry, so no drop-down ever opens: FilteredItems is the list a drop-down would offer,
/// and an item is chosen only by typing its text or setting SelectedItem, unlike Telerik's control,
/// which shows its own drop-down list.
/// </summary>
public class RadComboBox : Entry
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadComboBox), null,
        propertyChanged: (bindable, oldValue, newValue) => ((RadComboBox)bindable).OnItemsSourceChanged(oldValue, newValue));

    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadComboBox), null, BindingMode.TwoWay,
        propertyChanged: (bindable, oldValue, newValue) => ((RadComboBox)bindable).OnSelectedItemChanged(oldValue, newValue));

    public static readonly BindableProperty IsEditableProperty = BindableProperty.Create(nameof(IsEditable), typeof(bool), typeof(RadComboBox), false,
        propertyChanged: (bindable, _, newValue) => ((RadComboBox)bindable).IsReadOnly = !(bool)newValue);

    public static readonly BindableProperty IsFilteringEnabledProperty = BindableProperty.Create(nameof(IsFilteringEnabled), typeof(bool), typeof(RadComboBox), false,
        propertyChanged: (bindable, _, _) => ((RadComboBox)bindable).OnTextOrItemsChanged());

    public static readonly BindableProperty SearchModeProperty = BindableProperty.Create(nameof(SearchMode), typeof(SearchMode), typeof(RadComboBox), SearchMode.StartsWith,
        propertyChanged: (bindable, _, _) => ((RadComboBox)bindable).OnTextOrItemsChanged());

    public static readonly BindableProperty SearchTextPathProperty = BindableProperty.Create(nameof(SearchTextPath), typeof(string), typeof(RadComboBox), null,
        propertyChanged: (bindable, _, _) => ((RadComboBox)bindable).OnTextOrItemsChanged());

    /// <summary>
    /// NoResultsMessage, BorderBrush and TextInputStyle are stored but never read here, whereas
    /// Telerik's control shows the message when filtering finds nothing and applies the brush and
    /// the style.
    /// </summary>
    public static readonly BindableProperty NoResultsMessageProperty = BindableProperty.Create(nameof(NoResultsMessage), typeof(string), typeof(RadComboBox), null);

    public static readonly BindableProperty BorderBrushProperty = BindableProperty.Create(nameof(BorderBrush), typeof(Brush), typeof(RadComboBox), null);

    public static readonly BindableProperty TextInputStyleProperty = BindableProperty.Create(nameof(TextInputStyle), typeof(Style), typeof(RadComboBox), null);

    static readonly BindablePropertyKey FilteredItemsPropertyKey = BindableProperty.CreateReadOnly(nameof(FilteredItems), typeof(IList<object>), typeof(RadComboBox), Array.Empty<object>());

    public static readonly BindableProperty FilteredItemsProperty = FilteredItemsPropertyKey.BindableProperty;

    public RadComboBox()
    {
        // The text starts empty, not null: callers compare it before anything is typed.
        Text = string.Empty;
        IsReadOnly = !IsEditable;
        TextChanged += (_, _) => OnTextOrItemsChanged();
    }

    public event EventHandler<ComboBoxSelectionChangedEventArgs>? SelectionChanged;

    public IEnumerable? ItemsSource
    {
        get => (IEnumerable?)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public object? SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    public bool IsEditable
    {
        get => (bool)GetValue(IsEditableProperty);
        set => SetValue(IsEditableProperty, value);
    }

    public bool IsFilteringEnabled
    {
        get => (bool)GetValue(IsFilteringEnabledProperty);
        set => SetValue(IsFilteringEnabledProperty, value);
    }

    public SearchMode SearchMode
    {
        get => (SearchMode)GetValue(SearchModeProperty);
        set => SetValue(SearchModeProperty, value);
    }

    public string? SearchTextPath
    {
        get => (string?)GetValue(SearchTextPathProperty);
        set => SetValue(SearchTextPathProperty, value);
    }

    public string? NoResultsMessage
    {
        get => (string?)GetValue(NoResultsMessageProperty);
        set => SetValue(NoResultsMessageProperty, value);
    }

    public Brush? BorderBrush
    {
        get => (Brush?)GetValue(BorderBrushProperty);
        set => SetValue(BorderBrushProperty, value);
    }

    public Style? TextInputStyle
    {
        get => (Style?)GetValue(TextInputStyleProperty);
        set => SetValue(TextInputStyleProperty, value);
    }

    /// <summary>The items the drop-down offers for the typed text (all items when filtering is off).</summary>
    public IList<object> FilteredItems => (IList<object>)GetValue(FilteredItemsProperty);

    string GetItemText(object item)
    {
        if (!string.IsNullOrEmpty(SearchTextPath) && item.GetType().GetProperty(SearchTextPath) is { } property)
        {
            return property.GetValue(item)?.ToString() ?? string.Empty;
        }

        return item.ToString() ?? string.Empty;
    }

    void OnItemsSourceChanged(object? oldItems, object? newItems)
    {
        if (oldItems is INotifyCollectionChanged oldCollection)
        {
            oldCollection.CollectionChanged -= OnItemsCollectionChanged;
        }

        if (newItems is INotifyCollectionChanged newCollection)
        {
            newCollection.CollectionChanged += OnItemsCollectionChanged;
        }

        OnTextOrItemsChanged();
    }

    void OnItemsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => OnTextOrItemsChanged();

    void OnTextOrItemsChanged()
    {
        var items = ItemsSource?.Cast<object>().ToList() ?? new List<object>();
        var text = Text ?? string.Empty;

        var filtered = !IsFilteringEnabled || text.Length == 0
            ? items
            : items.Where(item => SearchMode == SearchMode.Contains
                ? GetItemText(item).Contains(text, StringComparison.OrdinalIgnoreCase)
                : GetItemText(item).StartsWith(text, StringComparison.OrdinalIgnoreCase)).ToList();
        SetValue(FilteredItemsPropertyKey, filtered);

        SelectedItem = items.FirstOrDefault(item => GetItemText(item) == text);
    }

    void OnSelectedItemChanged(object? oldItem, object? newItem)
    {
        if (newItem is not null)
        {
            Text = GetItemText(newItem);
        }

        SelectionChanged?.Invoke(this, new ComboBoxSelectionChangedEventArgs(
            newItem is null ? Array.Empty<object>() : new[] { newItem },
            oldItem is null ? Array.Empty<object>() : new[] { oldItem }));
    }
}
