/*
 * Represents one apprenticeship program tied to a MOC by an integer MocId and a MocCode. It is
 * stored through SQLite-net or built from one pipe-separated text line. Favourite handling matches
 * the other records: the unstored IsFavorite setter raises change notices for itself and for
 * FavoriteIcon.
 */
using Welrodex.Models.Generic;

using SQLite;

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Welrodex.Models.TeldeNor.Usmap;

[Table("Usmap")]
public class Usmap : INotifyPropertyChanged
{
    #region Columns

    /// <summary>
    /// Unique identifier for the entry
    /// </summary>
    [Column("UsmapId"), PrimaryKey]
    public Guid UsmapId { get; init; } = Guid.NewGuid();

    /// <summary>
    /// An int, so it cannot hold the Guid key of a Moc row.
    /// </summary>
    [Column("MocId")]
    public int MocId { get; init; }

    [Column("MocCode")]
    public string MocCode { get; init; }

    [Column("Code")]
    public string Code { get; init; }

    [Column("Title")]
    public string Title { get; init; }

    [Column("Description")]
    public string Description { get; init; }

    [Ignore]
    public int LinkOrder { get; set; }

    #endregion Columns

    #region Misc Properties

    /// <summary>
    /// A new value is made for each instance and never stored, so identical rows loaded twice
    /// differ here.
    /// </summary>
    [Ignore]
    public Guid ContentId { get; } = Guid.NewGuid();

    [Ignore]
    public Guid LinkId { get; } = Guid.NewGuid();

    [Ignore]
    public string FavoriteIcon => (IsFavorite
        ? IconSet.LinkFavoriteActiveIconImage
        : IconSet.LinkFavoriteInactiveIconImage);

    private bool _isFavorite = false;

    [Ignore]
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

    #endregion Misc Properties

    public Usmap() { }

    /// <summary>
    /// Field order is MocId, Code, Title, Description, MocCode. The MOC code comes last, unlike the
    /// column order above. Empty or missing fields keep their defaults, and a null or empty line
    /// leaves everything at default.
    /// </summary>
    public Usmap(string dataLine)
    {
        if (string.IsNullOrEmpty(dataLine))
        {
            return;
        }

        var proper = dataLine.Split('|');

        if (proper.Length >= 1)
        {
            if (!string.IsNullOrEmpty(proper[0]))
            {
                // Int32.Parse throws on non-numeric text, so a malformed first field fails the
                // whole constructor.
                this.MocId = Int32.Parse(proper[0]);
            }
        }

        if (proper.Length >= 2)
        {
            if (!string.IsNullOrEmpty(proper[1]))
            {
                this.Code = proper[1];
            }
        }

        if (proper.Length >= 3)
        {
            if (!string.IsNullOrEmpty(proper[2]))
            {
                this.Title = proper[2];
            }
        }

        if (proper.Length >= 4)
        {
            if (!string.IsNullOrEmpty(proper[3]))
            {
                this.Description = proper[3];
            }
        }

        if (proper.Length >= 5)
        {
            if (!string.IsNullOrEmpty(proper[4]))
            {
                this.MocCode = proper[4];
            }
        }

        return;
    }
}
