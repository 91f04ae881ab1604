using SQLite;

namespace Welrodex.Models.TeldeNor.Document;

/// <summary>
/// Represents the mapping between a Military Occupational Classification (MOC) and a training document.
/// </summary>
[Table(nameof(DocumentMapping))]
public class DocumentMapping
{
    /// <summary>
    /// The unique identifier of the document.
    /// </summary>
    [Column(nameof(Document))]
    public Guid Document { get; init; }

    /// <summary>
    /// The unique identifier of the Military Occupational Classification (MOC), which is referenced by this document.
    /// <inheritdoc cref="MocDatabase.Moc"/>
    /// </summary>
    [Column(nameof(Moc))]
    public int Moc { get; init; }

    /// <summary>
    /// The unique identifier of the Document Mapping.
    /// </summary>
    [PrimaryKey]
    [Column(nameof(MappingId))]
    public Guid MappingId { get; init; } = Guid.NewGuid();
    
    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentMapping"/> class.
    /// </summary>
    public DocumentMapping() {}
}
