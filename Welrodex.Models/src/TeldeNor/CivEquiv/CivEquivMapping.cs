using SQLite;

namespace Welrodex.Models.TeldeNor.CivEquiv;

/// <summary>
/// Represents a mapping between a Civilian Equivalent job code and a Military Occupational Code (MOC).
/// </summary>
[Table(nameof(CivEquivMapping))]
public class CivEquivMapping
{
    /// <summary>
    /// The ID that identifies a Civilian Equivalent Job.
    /// </summary>
    /// <example>
    /// 11-1011.01
    /// </example>
    [Column(nameof(CivEquiv))]
    public string? CivEquiv { get; init; }

    /// <summary>
    /// The ID that identifies a MOC.
    /// </summary>
    [Column(nameof(Moc))]
    public int Moc { get; init; }

    /// <summary>
    /// The unique identifier of the Civilian Equivalent Mapping.
    /// </summary>
    [Column(nameof(MappingId)), PrimaryKey]
    public Guid MappingId { get; init; } = Guid.NewGuid();
    
    /// <summary>
    /// Creates a new instance of the <see cref="CivEquivMapping"/> class.
    /// </summary>
    /// <remarks>
    /// It assigns a new <see cref="Guid"/> to the <see cref="MappingId"/> property.
    /// </remarks>
    public CivEquivMapping()
    {
        MappingId = Guid.NewGuid();
    }
}
