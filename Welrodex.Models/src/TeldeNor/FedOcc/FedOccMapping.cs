using SQLite;

namespace Welrodex.Models.TeldeNor.FedOcc;

/// <summary>
/// Represents a mapping between a Federal Occupation Code (FedOcc) and a Military Occupational Code (MOC).
/// </summary>
[Table(nameof(FedOccMapping))]
public class FedOccMapping
{
    /// <summary>
    /// The ID that identifies a Federal Occupation.
    /// </summary>
    /// <example>
    /// 311.100
    /// </example>
    [Column(nameof(FedOcc))]
    public string? FedOcc { get; init; }

    /// <summary>
    /// The MOC ID that identifies a MOC.
    /// </summary>
    [Column(nameof(Moc))]
    public int Moc { get; init; }

    /// <summary>
    /// The unique identifier of the FedOcc Mapping.
    /// </summary>
    [Column(nameof(MappingId)), PrimaryKey]
    public Guid MappingId { get; init; } = Guid.NewGuid();
    
    /// <summary>
    /// Creates a new instance of the <see cref="FedOccMapping"/> class.
    /// </summary>
    /// <remarks>
    /// It assigns a new <see cref="Guid"/> to the <see cref="MappingId"/> property.
    /// </remarks>
    public FedOccMapping()
    {
        MappingId = Guid.NewGuid();
    }
}
