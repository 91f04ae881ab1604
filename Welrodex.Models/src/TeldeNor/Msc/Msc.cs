using Welrodex.Models.ContentDatabase;
using SQLite;

namespace Welrodex.Models.TeldeNor.Msc;

/// <summary>
/// Represents a TeldeNor Military Skilled Career (MSC).
/// </summary>
/// <remarks>
/// MSCs are primarily for linking between MOCs that use the same technical skillset.
/// </remarks>
[Table(nameof(Msc))]
public class Msc
{
    /// <summary>
    /// The code that identifies this MSC.
    /// </summary>
    /// <example>
    /// 1KC7, which identifies the Senior Ordnance MSC.
    /// </example>
    [Column(nameof(Code))]
    public string? Code { get; init; }

    /// <summary>
    /// The title of the MSC.
    /// </summary>
    [Column(nameof(Title))]
    public string? Title { get; set; }

    /// <summary>
    /// The description of the MSC.
    /// </summary>
    [Column(nameof(Description))]
    public string? Description { get; init; }
    
    /// <summary>
    /// Represents the ID of the MOC related to the current content.
    /// </summary>
    /// <remarks>
    /// This property is used as a convenience property to store the MOC ID from a MOC Data Line related to this MSC.
    /// </remarks>
    [Ignore]
    public int MocId { get; }
    
    /// <summary>
    /// This property is used to determine the display order of related content.
    /// This is not part of the database table.
    /// </summary>
    [Ignore]
    public int LinkOrder { get; set; }

    /// <summary>
    /// The unique identifier of the MSC.
    /// </summary>
    [Column(nameof(MscId))]
    [PrimaryKey]
    public Guid MscId { get; init; } = Guid.NewGuid();

    /// <summary>
    /// The database ID of the MSC, used in content linking.
    /// </summary>
    [Ignore]
    public Guid ContentId { get; } = Guid.NewGuid();

    /// <summary>
    /// The database ID of the link, used to link the MSC content to another content item.
    /// </summary>
    [Ignore]
    public Guid LinkId { get; } = Guid.NewGuid();
    
    // Creates a new instance of the MSC class.
    public Msc()
    {
        MscId = Guid.NewGuid();
    }
    
    /// <summary>
    /// Creates a new instance of the <see cref="Msc"/> class from a data line.
    /// </summary>
    /// <param name="dataLine">The data line to initialize the instance from.
    /// Should be from Table 5 of the TeldeNor database.</param>
    /// <remarks>
    /// This constructor parses the values in the data line and sets the corresponding properties. 
    /// It ignores empty values in the data line.
    /// </remarks>
    public Msc(string dataLine) : this()
    {
        if (string.IsNullOrEmpty(dataLine)) return;
        
        var splitArray = dataLine.Split('|');

        if (splitArray.Length > 0 && !string.IsNullOrEmpty(splitArray[0]))
        {
            MocId = int.Parse(splitArray[0]);
        }
        
        if (splitArray.Length > 1 && !string.IsNullOrEmpty(splitArray[1]))
        {
            Code = splitArray[1];
        }

        if (splitArray.Length > 2 && !string.IsNullOrEmpty(splitArray[2]))
        {
            Title = splitArray[2];
        }
        
        if (splitArray.Length > 3 && !string.IsNullOrEmpty(splitArray[3]))
        {
            Description = splitArray[3];
        }
    }
}
