using SQLite;

namespace Welrodex.Models.TeldeNor.CareerArea;

/// <summary>
/// Represents a mapping between the general "Navy Career Area" taxonomy and a Navy MOC.
/// </summary>
[Table(nameof(CareerAreaMapping))]
public class CareerAreaMapping
{
    /// <summary>
    /// The ID that identifies the career area from the "Navy Career Area" taxonomy.
    /// </summary>
    /// <inheritdoc cref="Models.TeldeNor.CareerArea.CareerArea"/>
    [Column(nameof(CareerArea))]
    public int CareerArea { get; init; }

    /// <summary>
    /// The ID that identifies a Navy MOC.
    /// </summary>
    [Column(nameof(Moc))] public int Moc { get; init; }

    /// <summary>
    /// The unique identifier of the CareerArea Mapping.
    /// </summary>
    [Column(nameof(MappingId)), PrimaryKey]
    public Guid MappingId { get; init; } = Guid.NewGuid();

    /// <summary>
    /// Initializes a new instance of the <see cref="CareerAreaMapping"/> class.
    /// </summary>
    public CareerAreaMapping()
    {
        MappingId = Guid.NewGuid();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CareerAreaMapping"/> class from a data line.
    /// </summary>
    /// <param name="dataLine">
    /// The data line to initialize the instance from.
    /// Should follow the format "CareerArea|Moc", where CareerArea and Moc are integers.
    /// </param>
    /// <remarks>
    /// This constructor parses the values in the data line and sets the corresponding properties. 
    /// It ignores empty values in the data line.
    /// </remarks>
    public CareerAreaMapping(string dataLine) : this()
    {
        if (string.IsNullOrEmpty(dataLine)) return;

        var splitArray = dataLine.Split('|');
        
        if (splitArray.Length > 0 && !string.IsNullOrEmpty(splitArray[0]))
        {
            CareerArea = int.Parse(splitArray[0]);
        }
        
        if (splitArray.Length > 1 && !string.IsNullOrEmpty(splitArray[1]))
        {
            Moc = int.Parse(splitArray[1]);
        }
    }
}
