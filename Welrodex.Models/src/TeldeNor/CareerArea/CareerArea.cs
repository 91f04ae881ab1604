using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.Utilities.TeldeNor;
using SQLite;

namespace Welrodex.Models.TeldeNor.CareerArea;

/// <summary>
/// Represents a Career Area from the TeldeNor database, which is a general area of work within the Navy. These act as a taxonomy for grouping related jobs together.
/// </summary>
[Table(nameof(CareerArea))]
public class CareerArea
{
    /// <summary>
    /// The unique identifier of the career area.
    /// </summary>
    [Column(nameof(Id))]
    public int Id { get; init; }

    /// <summary>
    /// The category to which this career area belongs.
    /// </summary>
    /// <example>
    /// General, Skill, Specialty, or Interaction.
    /// </example>
    [Column(nameof(Category))]
    public CareerAreaCategory Category { get; init; }

    /// <summary>
    /// The level of the career area within the taxonomy.
    /// </summary>
    /// <example>
    /// 0 (Root Level), 1, 2, 3, or 4.
    /// </example>
    [Column(nameof(Level))]
    public int Level { get; init; }

    /// <summary>
    /// The unique identifier of the parent career area.
    /// </summary>
    /// <remarks>
    /// This can be used to find the parent career area of the current career area based on the <see cref="Id"/> property.
    /// </remarks>
    [Column(nameof(ParentId))]
    public int ParentId { get; init; }

    /// <summary>
    /// The title of the career area.
    /// </summary>
    /// <example>
    /// 2nd Class Petty Officer in the Engineer Career Field
    /// </example>
    /// <remarks>
    /// This is not a literal title, but may map to a job title within the current Career Area.
    /// </remarks>
    [Column(nameof(Title))]
    public string? Title { get; init; }

    /// <summary>
    /// This property is used to determine the display order of related content.
    /// This is not part of the database table.
    /// </summary>
    [Ignore]
    public int LinkOrder { get; set; }
    
    /// <summary>
    /// The unique identifier of the CareerArea in the content database.
    /// </summary>
    [PrimaryKey]
    [Column(nameof(CareerAreaId))]
    public Guid CareerAreaId { get; init; } = Guid.NewGuid();
    
    /// <summary>
    /// Identifies the content that this item is linked to.
    /// </summary>
    [Column("LinkId")]
    public Guid LinkId { get; } = Guid.NewGuid();
    
    /// <summary>
    /// Initializes a new instance of the <see cref="CareerArea"/> class.
    /// </summary>
    public CareerArea()
    {
        CareerAreaId = Guid.NewGuid();
    }
    
    /// <summary>
    /// Creates a new instance of the <see cref="CareerArea"/> class from a data line.
    /// </summary>
    /// <param name="dataLine">The data line to initialize the instance from.
    /// Should be from Table 20 of the TeldeNor database.</param>
    /// <remarks>
    /// This constructor parses the values in the data line and sets the corresponding properties. 
    /// It ignores empty values in the data line.
    /// </remarks>
    public CareerArea(string dataLine) : this()
    {
        if (string.IsNullOrEmpty(dataLine)) return;

        var splitArray = dataLine.Split('|');
        
        if (splitArray.Length > 0 && !string.IsNullOrEmpty(splitArray[0]))
        {
            Id = int.Parse(splitArray[0]);
        }

        if (splitArray.Length > 1 && !string.IsNullOrEmpty(splitArray[1]))
        {
            Category = CareerAreaCategoryUtility.Parse(splitArray[1]);
        }
        
        if (splitArray.Length > 2 && !string.IsNullOrEmpty(splitArray[2]))
        {
            Level = int.Parse(splitArray[2]);
        }
        
        if (splitArray.Length > 3 && !string.IsNullOrEmpty(splitArray[3]))
        {
            ParentId = int.Parse(splitArray[3]);
        }
        
        if (splitArray.Length > 4 && !string.IsNullOrEmpty(splitArray[4]))
        {
            Title = splitArray[4];
        }
    }
}
