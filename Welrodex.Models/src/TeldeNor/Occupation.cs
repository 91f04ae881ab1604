/*
 * Carries the title, identifier and kind of one rating, job or designator for display, with a
 * favourite flag that drives its icon. FavoriteIcon is computed from the flag rather than stored.
 * Setting IsFavorite raises change notices for both IsFavorite and FavoriteIcon, so bound views
 * refresh the icon.
 */
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.Generic;
using SQLite;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Welrodex.Models.TeldeNor;

/// <summary>
/// Navy Rating, Job, or Designator
/// </summary>
public class Occupation : INotifyPropertyChanged
{
    public string Title { get; set; }

    public Guid OccupationId { get; init; }

    public OccupationType OccupationType { get; init; }

    public string FavoriteIcon => (IsFavorite
    ? IconSet.LinkFavoriteActiveIconImage
    : IconSet.LinkFavoriteInactiveIconImage);

    private bool _isFavorite = false;

    /// <summary>
    /// Raises both notices on every set, even when the new value equals the old one.
    /// </summary>
    public bool IsFavorite
    {
        get { return _isFavorite; }
        set { _isFavorite = value; OnPropertyChanged(nameof(IsFavorite)); OnPropertyChanged(nameof(FavoriteIcon)); }
    }

    /// <summary>
    /// Event triggered when a property changes.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Triggers the PropertyChanged event.
    /// </summary>
    /// <param name="propertyName">The name of the property that changed.</param>
    private void OnPropertyChanged([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
