using Welrodex.Models.ContentDatabase;
using SQLite;

namespace Welrodex.Models.TeldeNor.Career;

/// <summary>
/// Represents a Career from the TeldeNor database, which describes a specific career path within the Navy. This is used to catequorize collections of related jobs by their
/// individual career role (IE "Coxswain" could include multiple OCC/Jobs.)
/// </summary>
[Table(nameof(Career))]
public class Career
{
    /// <summary>
    /// The title of the career.
    /// </summary>
    [Column(nameof(Title))]
    public string? Title { get; init; }

    /// <summary>
    /// The description of the career, which describes its duties.
    /// </summary>
    /// <example>
    /// Cartographers collect, analyze, interpret, and disseminate geographic information from aerial or space 
    /// photographs, satellite-based systems, or similar tools...
    /// </example>
    [Column(nameof(Description))]
    public string? Description { get; init; }

    /// <summary>
    /// This property is used to determine the display order of related content.
    /// This is not part of the database table.
    /// </summary>
    [Ignore]
    public int LinkOrder { get; set; }

    /// <summary>
    /// Represents the ID of the MOC related to the current career.
    /// </summary>
    /// <remarks>
    /// This property is used as a convenience property to store the MOC ID from a MOC Data Line related to this Career.
    /// </remarks>
    [Ignore]
    public int MocId { get; init; }
    
    /// <summary>
    /// The unique identifier of the career.
    /// </summary>
    [Column(nameof(CareerId)), PrimaryKey]
    public Guid CareerId { get; init; } = Guid.NewGuid();
    
    /// <summary>
    /// The database ID of the Career, used in content linking.
    /// </summary>
    [Ignore]
    public Guid ContentId { get; } = Guid.NewGuid();

    /// <summary>
    /// The database ID of the link, used to link the Career content to another content item.
    /// </summary>
    [Ignore]
    public Guid LinkId { get; } = Guid.NewGuid();
    
    /// <summary>
    /// Creates a new instance of the <see cref="Career"/> class.
    /// </summary>
    /// <remarks>
    /// It assigns a new <see cref="Guid"/> to the <see cref="Career.CareerId"/> property.
    /// </remarks>
    public Career()
    {
        CareerId = Guid.NewGuid();
    }
    
    /// <summary>
    /// Creates a new instance of the <see cref="Career"/> class from a data line.
    /// </summary>
    /// <param name="dataLine">The data line to initialize the instance from.
    /// Should be from Table 9 of the TeldeNor database.</param>
    /// <remarks>
    /// This constructor parses the values in the data line and sets the corresponding properties. 
    /// It ignores empty values in the data line.
    /// </remarks>
    public Career(string dataLine) : this()
    {
        if (string.IsNullOrEmpty(dataLine)) return;
        
        var splitArray = dataLine.Split('|');
        
        if (splitArray.Length > 0 && !string.IsNullOrEmpty(splitArray[0]))
        {
            MocId = int.Parse(splitArray[0]);
        }
        
        if (splitArray.Length > 1 && !string.IsNullOrEmpty(splitArray[1]))
        {
            Title = splitArray[1];
        }

        if (splitArray.Length > 2 && !string.IsNullOrEmpty(splitArray[2]))
        {
            Description = splitArray[2];
        }
    }
}
