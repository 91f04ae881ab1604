using SQLite;

namespace Welrodex.Models.TeldeNor.InDemand;

/// <summary>
/// Represents an In-Demand Mariner License from the TeldeNor database.
/// </summary>
/// <remarks>
/// These are In-Demand Mariner Licenses associated with Navy Careers.
/// </remarks>
[Table(nameof(InDemandMarinerLic))]
public class InDemandMarinerLic
{
    /// <summary>
    /// The unique identifier of the Career Area of the In-Demand Mariner License.
    /// <inheritdoc cref="Models.TeldeNor.CareerArea.CareerArea"/>
    /// </summary>
    [Column(nameof(CareerArea))]
    public int CareerArea { get; init; }

    /// <summary>
    /// The ID of the sub-group under which this license is.
    /// </summary>
    /// <example>
    /// BOATSWAIN
    /// </example>
    [Column(nameof(MarinerSubGroup))]
    public string? MarinerSubGroup { get; init; }

    /// <summary>
    /// The display order of the license.
    /// </summary>
    /// <example>
    /// 1
    /// </example>
    [Column(nameof(MarinerOrder))]
    public int MarinerOrder { get; init; }

    /// <summary>
    /// The unique identifier of the Mariner License, on which this In Demand Mariner License is based.
    /// <inheritdoc cref="ContentDatabase.Credential"/>
    /// </summary>
    [Column(nameof(Credential))]
    public int Credential { get; init; }

    /// <summary>
    /// The unique identifier of the In-Demand Mariner License.
    /// </summary>
    [Column(nameof(InDemandMarinerLicId))]
    [PrimaryKey]
    public Guid InDemandMarinerLicId { get; init; } = Guid.NewGuid();
    
    /// <summary>
    /// Creates a new instance of the <see cref="InDemandMarinerLic"/> class.
    /// </summary>
    public InDemandMarinerLic()
    {
        InDemandMarinerLicId = Guid.NewGuid();
    }
    
    /// <summary>
    /// Creates a new instance of the <see cref="InDemandMarinerLic"/> class from a data line.
    /// </summary>
    /// <param name="dataLine">The data line to initialize the instance from.
    /// Should be from Table 21 of the TeldeNor database.</param>
    /// <remarks>
    /// This constructor parses the values in the data line and sets the corresponding properties. 
    /// It ignores empty values in the data line.
    /// </remarks>
    public InDemandMarinerLic(string dataLine) : this()
    {
        if (string.IsNullOrEmpty(dataLine)) return;
        
        var splitArray = dataLine.Split('|');
        
        if (splitArray.Length > 0 && !string.IsNullOrEmpty(splitArray[0]))
        {
            CareerArea = int.Parse(splitArray[0]);
        }
        
        if (splitArray.Length > 1 && !string.IsNullOrEmpty(splitArray[1]))
        {
            MarinerSubGroup = splitArray[1];
        }

        if (splitArray.Length > 2 && !string.IsNullOrEmpty(splitArray[2]))
        {
            MarinerOrder = int.Parse(splitArray[2]);
        }
        
        if (splitArray.Length > 3 && !string.IsNullOrEmpty(splitArray[3]))
        {
            Credential = int.Parse(splitArray[3]);
        }
    }
}
