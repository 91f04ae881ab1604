using SQLite;

namespace Welrodex.Models.TeldeNor.Job;

/// <summary>
/// Represents a mapping between a Job and an MOC (Military Occupational Code).
/// </summary>
[Table(nameof(JobMapping))]
public class JobMapping
{
    /// <summary>
    /// The ID that identifies a Job.
    /// </summary>
    /// <example>
    /// 1105E
    /// </example>
    [Column(nameof(Job))] public string? Job { get; set; }

    /// <summary>
    /// The ID that identifies a MOC.
    /// </summary>
    [Column(nameof(Moc))] public int Moc { get; set; }

    /// <summary>
    /// The unique identifier of the Job Mapping.
    /// </summary>
    [Column(nameof(MappingId)), PrimaryKey]
    public Guid MappingId { get; init; } = Guid.NewGuid();
    
    /// <summary>
    /// Creates a new instance of the <see cref="JobMapping"/> class.
    /// </summary>
    /// <remarks>
    /// It assigns a new <see cref="Guid"/> to the <see cref="MappingId"/> property.
    /// </remarks>
    public JobMapping()
    {
        MappingId = Guid.NewGuid();
    }
}
