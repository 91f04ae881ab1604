using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.Utilities.TeldeNor;
using SQLite;

namespace Welrodex.Models.TeldeNor.Credential;

/// <summary>
/// Represents a mapping between a Military Occupational Classification (MOC) and a Credential (mariner certification) from the TeldeNor database.
/// </summary>
[Table(nameof(CredentialMapping))]
public class CredentialMapping
{
    /// <summary>
    /// The MOC to which the mariner certificate maps.
    /// </summary>
    [Column(nameof(Moc))]
    public int Moc { get; init; }

    /// <summary>
    /// The credential which maps to the MOC.
    /// </summary>
    [Column(nameof(Credential))]
    public int Credential { get; init; }

    /// <summary>
    /// How the credential relates to the MOC.
    /// </summary>
    /// <example>
    /// Primary, Secondary, or Suggestive
    /// </example>
    [Column(nameof(RelatedAs))]
    public Relation RelatedAs { get; init; }

    /// <summary>
    /// Whether or not this credential qualifies for a reenlistment bonus.
    /// </summary>
    [Column(nameof(NavyBucks))]
    public bool NavyBucks { get; init; }

    /// <summary>
    /// The pay grade at which this credential applies.
    /// </summary>
    /// <example>
    /// E-1, E-4, E-6
    /// </example>
    /// <remarks>
    /// Pay grade is stored as an integer.
    /// </remarks>
    [Column(nameof(PayGrade))]
    public int PayGrade { get; init; }

    /// <summary>
    /// The unique identifier for the credential mapping.
    /// </summary>
    [Column(nameof(MappingId))]
    [PrimaryKey]
    public Guid MappingId { get; init; } = Guid.NewGuid();

    /// <summary>
    /// Initializes a new instance of the <see cref="CredentialMapping"/> class.
    /// </summary>
    public CredentialMapping()
    {
        MappingId = Guid.NewGuid();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CredentialMapping"/> class with the specified data line.
    /// </summary>
    /// <param name="dataLine">A string containing the data to initialize the object with,
    /// expected to be in the format "MOC|Credential|RelatedAs|NavyBucks|PayGrade".</param>
    public CredentialMapping(string dataLine) : this()
    {
        if (string.IsNullOrEmpty(dataLine)) return;

        var splitArray = dataLine.Split('|');
        if (splitArray.Length > 0 && !string.IsNullOrEmpty(splitArray[0]))
        {
            Moc = int.Parse(splitArray[0]);
        }

        if (splitArray.Length > 1 && !string.IsNullOrEmpty(splitArray[1]))
        {
            Credential = int.Parse(splitArray[1]);
        }

        if (splitArray.Length > 2 && !string.IsNullOrEmpty(splitArray[2]))
        {
            RelatedAs = RelationUtility.Parse(splitArray[2]);
        }

        if (splitArray.Length > 3 && !string.IsNullOrEmpty(splitArray[3]))
        {
            NavyBucks = splitArray[3].ToUpper().Trim() == "Y";
        }

        if (splitArray.Length > 4 && !string.IsNullOrEmpty(splitArray[4]))
        {
            PayGrade = int.Parse(splitArray[4]);
        }
    }
}
