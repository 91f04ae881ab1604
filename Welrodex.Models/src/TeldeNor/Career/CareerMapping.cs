using SQLite;

namespace Welrodex.Models.TeldeNor.Career;

/// <summary>
/// Represents a mapping between a Career and a military occupational classification (MOC).
/// </summary>
[Table(nameof(CareerMapping))]
public class CareerMapping
{
    /// <summary>
    /// The ID that identifies a Career.
    /// </summary>
    /// <example>
    /// AE200R
    /// </example>
    [Column(nameof(Career))]
    public string? Career { get; set; }

    /// <summary>
    /// The ID that identifies a MOC.
    /// </summary>
    [Column(nameof(Moc))]
    public int Moc { get; set; }

    /// <summary>
    /// The unique identifier of the Career Mapping.
    /// </summary>
    [Column(nameof(MappingId)), PrimaryKey]
    public Guid MappingId { get; init; } = Guid.NewGuid();
    
    /// <summary>
    /// Creates a new instance of the <see cref="CareerMapping"/> class.
    /// </summary>
    /// <remarks>
    /// It assigns a new <see cref="Guid"/> to the <see cref="MappingId"/> property.
    /// </remarks>
    public CareerMapping()
    {
        MappingId = Guid.NewGuid();
    }
}
