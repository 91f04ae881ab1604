/*
 * Models one navigation link as a SQLite-net table row, with in-memory state that data binding can
 * watch. The properties marked as columns are read and written by SQLite-net. The properties
 * marked Ignore live only on the object and are filled in by other code. IsFavorite and
 * IsPartOfReviewSet keep their values in private fields so their setters can raise
 * PropertyChanged. FavoriteIcon and FavoriteIconColor are worked out from IsFavorite on each read.
 */
using Welrodex.Constants;
using SQLite;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Graphics;

namespace Welrodex.Models.ContentDatabase;

/// <summary>
/// The table name and every column name come from nameof, so renaming a property also renames its
/// column in the database.
/// </summary>
[Table(nameof(Link))]
public sealed class Link : INotifyPropertyChanged
{
    #region Fields for property change notifications
    private bool _isFavorite;
    private bool _isPartOfReviewSet;
    #endregion

    #region Database Stored Properties
    /// <summary>
    /// The Guid key has no AutoIncrement, so the caller must set LinkId before inserting.
    /// </summary>
    [PrimaryKey]
    [Column(nameof(LinkId))]
    public Guid LinkId { get; set; }

    [Column(nameof(LinkText))]
    public string LinkText { get; set; }

    [Column(nameof(LinkParentId))]
    public Guid LinkParentId { get; set; }

    [Column(nameof(LinkOrder))]
    public int LinkOrder { get; set; }

    [Column(nameof(LinkSecondaryIconImage))]
    public string LinkSecondaryIconImage { get; set; }

    [Column(nameof(LinkNavigationPreventionMessage))]
    public string LinkNavigationPreventionMessage { get; set; }

    [Column(nameof(LinkIsHidden))]
    public bool LinkIsHidden { get; set; }

    [Column(nameof(LinkSubtitle))]
    public string LinkSubtitle { get; set; }

    [Column(nameof(LinkShowChildrenSubtitles))]
    public bool LinkShowChildrenSubtitles { get; set; }

    [Column(nameof(LinkIsExpandable))]
    public bool LinkIsExpandable { get; set; }

    [Column(nameof(LinkDisableFavorites))]
    public bool LinkDisableFavorites { get; set; }

    [Column(nameof(LinkExcludeFromSearchResults))]
    public bool LinkExcludeFromSearchResults { get; set; }

    [Column(nameof(LinkActionIconImage))]
    public string LinkActionIconImage { get; set; }

    [Column(nameof(LinkNavigationConfirmMessage))]
    public string LinkNavigationConfirmMessage { get; set; }

    [Column(nameof(LinkHideNavigationControls))]
    public bool LinkHideNavigationControls { get; set; }

    [Column(nameof(LinkCenterText))]
    public bool LinkCenterText { get; set; }

    [Column(nameof(LinkCourseEndPoint))]
    public bool LinkCourseEndPoint { get; set; }

    [Column(nameof(LinkExtendedAccordionListStyle))]
    public string LinkExtendedAccordionListStyle { get; set; }

    [Column(nameof(LinkSelectedBackgroundColor))]
    public string LinkSelectedBackgroundColor { get; set; }

    [Column(nameof(LinkIsLocked))]
    public bool LinkIsLocked { get; set; }

    [Column(nameof(LinkIsActiveLearningCourseContent))]
    public bool LinkIsActiveLearningCourseContent { get; set; }
    #endregion

    #region Non-database Stored Properties (in memory properties)

    /// <summary>
    /// No column fills this property, so every new instance starts as "UNKNOWN" until other code
    /// sets it.
    /// </summary>
    [Ignore]
    public string LinkContentType { get; set; } = "UNKNOWN";

    [Ignore]
    public string ChildFilterQuery { get; set; }

    [Ignore]
    public bool LinkBlockViewedTracking { get; set; }

    [Ignore]
    public string LinkActiveFavoriteIcon { get; set; }

    [Ignore]
    public string LinkInactiveFavoriteIcon { get; set; }

    /// <summary>
    /// This property has no backing field and raises no event itself, so a bound view only rereads
    /// it when the IsFavorite setter or RefreshFavoriteIcon raises its name.
    /// </summary>
    [Ignore]
    public string FavoriteIcon => IsFavorite ? LinkActiveFavoriteIcon : LinkInactiveFavoriteIcon;


    [Ignore]
    public bool IsFavorite
    {
        get => _isFavorite;
        // Every assignment raises all three names, even when the value does not change, because
        // FavoriteIcon and FavoriteIconColor are derived from this flag.
        set
        {
            _isFavorite = value;
            OnPropertyChanged(nameof(IsFavorite));
            OnPropertyChanged(nameof(FavoriteIcon));
            OnPropertyChanged(nameof(FavoriteIconColor));
        }
    }

    /// <summary>
    /// Each read parses one of two fixed ARGB strings into a new Color.
    /// </summary>
    [Ignore]
    public Microsoft.Maui.Graphics.Color FavoriteIconColor => IsFavorite ? Color.FromArgb("#f0ad4e") : Color.FromArgb("#fff");

    [Ignore]
    public bool IsPartOfReviewSet
    {
        get => _isPartOfReviewSet;
        set
        {
            // Nothing is derived from this flag, so only its own name is raised.
            _isPartOfReviewSet = value;
            OnPropertyChanged(nameof(IsPartOfReviewSet));
        }
    }
    #endregion

    #region INotifyPropertyChanged Objects and Methods
    /// <summary>
    /// Raises FavoriteIcon only, for when the icon strings change while IsFavorite stays the same;
    /// FavoriteIconColor is not raised.
    /// </summary>
    public void RefreshFavoriteIcon() => OnPropertyChanged(nameof(FavoriteIcon));

    public event PropertyChangedEventHandler? PropertyChanged; // PropertyChanged event handler

    /// <summary>
    /// Callers pass names explicitly, so the CallerMemberName default is not used. With no
    /// subscribers, the null-conditional call does nothing.
    /// </summary>
    void OnPropertyChanged([CallerMemberName] string propertyName = "")
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    #endregion
}
