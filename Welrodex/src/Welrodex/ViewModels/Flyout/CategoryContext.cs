/*
 * One category of the flyout menu as the menu shows it: the category, whether it is expanded, its
 * root links (loaded the first time it expands) and its viewed status as a stoplight. The layout
 * values place the optional category image before the title and the action icon after it.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Welrodex.Constants;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.Generic;

namespace Welrodex.ViewModels.Flyout;

public sealed partial class CategoryContext : ObservableObject
{
    public CategoryContext(Category category)
    {
        _category = category;
    }

    [ObservableProperty] private Category _category;

    [ObservableProperty] private bool _isExpanded;

    [ObservableProperty] private bool _expanderLoading;

    [ObservableProperty] private ObservableCollection<LinkContext> _rootLinks = [];

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(StoplightGlyph), nameof(StoplightColor), nameof(BlocksViewedTracking))]
    private ViewedContentStatus _viewedStatus;

    public bool HasCategoryImage => !string.IsNullOrWhiteSpace(Category?.CategoryImageUrl);

    /// <summary>
    /// Image, title and action icon when the category has an image; otherwise title and action icon.
    /// </summary>
    public ColumnDefinitionCollection CategoryLayout => HasCategoryImage
        ? [new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto)]
        : [new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto)];

    public int CategoryTitleColumn => HasCategoryImage ? 1 : 0;

    public int CategoryActionColumn => HasCategoryImage ? 2 : 1;

    public bool BlocksViewedTracking => ViewedStatus == ViewedContentStatus.BLOCKED;

    public string StoplightGlyph => BootstrapIcons.BiCircleFill;

    /// <summary>
    /// Green once complete, yellow while in progress, red before it is started.
    /// </summary>
    public Color StoplightColor => ViewedStatus switch
    {
        ViewedContentStatus.Completed => Color.FromArgb("#198754"),
        ViewedContentStatus.InProgress => Color.FromArgb("#ffc107"),
        _ => Color.FromArgb("#dc3545")
    };
}
