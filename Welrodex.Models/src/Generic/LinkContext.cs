/*
 * One link as a list or the flyout menu shows it, with what navigation needs to know about it: its
 * parent link, its content, its siblings, its place in a review set and its viewed status (shown as
 * a stoplight). In a learning course a link with child links expands in place to show them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Graphics;
using Welrodex.Constants;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;

namespace Welrodex.Models.Generic;

public sealed partial class LinkContext : ObservableObject
{
    public Link Link { get; set; }

    public Link ParentLink { get; set; }

    public List<Content> RootContent { get; set; }

    public bool HasOlderSibling { get; set; }

    public bool HasYoungerSibling { get; set; }

    public List<Link> ReviewSetLinks { get; set; }

    public Link ReviewSetParent { get; set; }

    public int? ReviewSetIndex { get; set; }

    public bool BlocksViewedTracking { get; set; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(StoplightColor))]
    private ViewedContentStatus _viewedStatus;

    [ObservableProperty] private bool _expanderLoading;

    [ObservableProperty] private bool _learningCourseIsExpanded;

    [ObservableProperty] private ObservableCollection<LinkContext> _learningCourseRootLinks;

    public bool ShowLinkSubtitle => !string.IsNullOrEmpty(Link?.LinkSubtitle);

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
