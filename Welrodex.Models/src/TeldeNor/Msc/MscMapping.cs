using SQLite;

namespace Welrodex.Models.TeldeNor.Msc;

/// <summary>
/// Represents a mapping between an MSC (Master Skill Code) and a MOC (Military Occupational Code).
/// </summary>
[Table(nameof(MscMapping))]
public class MscMapping
{
    /// <summary>
    /// The code that identifies an MSC.
    /// </summary>
    /// <example>
    /// 1KC7, which identifies the Senior Ordnance MSC.
    /// </example>
    [Column(nameof(Msc))]
    public string? Msc { get; init; }

    /// <summary>
    /// The ID that identifies a MOC.
    /// </summary>
    [Column(nameof(Moc))]
    public int Moc { get; init; }

    /// <summary>
    /// The unique identifier of the MSC Mapping.
    /// </summary>
    [Column(nameof(MappingId)), PrimaryKey]
    public Guid MappingId { get; init; } = Guid.NewGuid();
    
    /// <summary>
    /// Creates a new instance of the <see cref="MscMapping"/> class.
    /// </summary>
    /// <remarks>
    /// It assigns a new <see cref="Guid"/> to the <see cref="MappingId"/> property.
    /// </remarks>
    public MscMapping()
    {
        MappingId = Guid.NewGuid();
    }
}
