/*
 * Holds one rating, designator, job or duty row as a SQLite-net table entity. It is filled either
 * by the database, through the parameterless constructor and init setters, or by splitting one
 * pipe-separated text line. Stored columns sit beside display-only members marked Ignore, which
 * are never written and start over on every new object. IsFavorite is the only observable value.
 * Its setter raises change notices for itself and for FavoriteIcon, so a bound view swaps the icon
 * without FavoriteIcon ever being set.
 */
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.Generic;
using Welrodex.Models.Utilities.TeldeNor;

using SQLite;

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Welrodex.Models.TeldeNor;

/// <summary>
/// Navy Military Occupational Classification (MOC)
/// </summary>
[Table("Moc")]
public class Moc : INotifyPropertyChanged
{
    #region Columns

    /// <summary>
    /// Unique identifier for the MOC
    /// </summary>
    [Column("MocId"), PrimaryKey]
    public Guid MocId { get; init; } = Guid.NewGuid();

    [Column("MocParentId")]
    public int? MocParentId { get; set; }

    [Column("Id")] // Based off of SQLite Table ID
    public int Id { get; init; }

    /// <summary>
    /// Navy MOC code (ex: ET - Electronics Technician...)
    /// </summary>
    [Column("Code")]
    public string Code { get; init; }

    /// <summary>
    /// Title of the MOC (ex: Electricians Mate; Electronics Technician; Special Warfare Operator - Boat...)
    /// </summary>
    [Column("Title")] // rating title, dsg title, job title
    public string Title { get; set; }

    [Column("Type")]
    public MocType Type { get; init; }

    [Column("PersonnelCategory")]
    public PersonnelCategory PersonnelCategory { get; init; }

    [Column("Complete")]
    public bool Complete { get; init; }

    /// <summary>
    /// Link to the MOC's web page; is stored as relative path
    /// </summary>
    [Column("Url")]
    public string Url { get; init; }

    /// <summary>
    /// Used for GPT access for AI search; is stored as relative path
    /// </summary>
    [Column("BibUrl")]
    public string BibUrl { get; init; } = null;

    /// <summary>
    /// MOC description
    /// </summary>
    [Column("Description")]
    public string Description { get; init; }

    [Ignore]
    public int LinkOrder { get; set; }

    /// <summary>
    /// Maps the stored Type to a filter group. Only Duty also looks at PersonnelCategory: Enlisted
    /// and Officer get their own groups, and any other category falls into DutyBoth. A Type not
    /// listed falls back to Rate. Example: Type Duty with PersonnelCategory Officer gives
    /// DutyOfficer.
    /// </summary>
    [Ignore]
    public MocFilterType FilterType
        => this.Type switch
        {
            MocType.Rate => MocFilterType.Rate,
            MocType.Designator => MocFilterType.Designator,
            MocType.Job => MocFilterType.Job,
            MocType.Duty => this.PersonnelCategory switch
            {
                PersonnelCategory.Enlisted => MocFilterType.DutyEnlisted,
                PersonnelCategory.Officer => MocFilterType.DutyOfficer,
                _ => MocFilterType.DutyBoth,
            },
            _ => MocFilterType.Rate
        };
    #endregion Columns

    #region Misc Properties

    /// <summary>
    /// A new value is made for every instance and never stored, so the same row loaded twice gets
    /// two different ContentId and LinkId values. Don't use them to match objects across loads.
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

    /// <summary>
    /// The flag is not stored, so favourite state must be set again after each load. The setter
    /// raises both notices on every assignment, even when the value is unchanged.
    /// </summary>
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

    public Moc() { }

    /// <summary>
    /// Fields are read by position: Id, Code, Title, Type, PersonnelCategory, Complete, Url,
    /// Description, BibUrl. A null or empty line returns at once, leaving every default, including
    /// the new MocId Guid. Missing trailing fields and empty fields leave that property at its
    /// default, so a line with fewer than nine fields still builds.
    /// </summary>
    public Moc(string dataLine)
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
                // Int32.Parse throws on non-numeric text, so one bad first field stops the whole
                // object from being built.
                this.Id = Int32.Parse(proper[0]);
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
                this.Type = MocTypeUtility.Parse(proper[3]);
            }
        }

        if (proper.Length >= 5)
        {
            if (!string.IsNullOrEmpty(proper[4]))
            {
                this.PersonnelCategory = PersonnelCategoryUtility.Parse(proper[4]);
            }
        }

        if (proper.Length >= 6)
        {
            if (!string.IsNullOrEmpty(proper[5]))
            {
                // Upper-casing before trimming makes the test ignore case and surrounding spaces,
                // so " y " gives true. Any other non-empty text gives false.
                this.Complete = proper[5].ToUpper().Trim() == "Y";
            }
        }

        if (proper.Length >= 7)
        {
            if (!string.IsNullOrEmpty(proper[6]))
            {
                this.Url = proper[6];
            }
        }

        if (proper.Length >= 8)
        {
            if (!string.IsNullOrEmpty(proper[7]))
            {
                this.Description = proper[7];
            }
        }

        if (proper.Length >= 9)
        {
            if (!string.IsNullOrEmpty(proper[8]))
            {
                this.BibUrl = proper[8];
            }
        }

        return;
    }
}
