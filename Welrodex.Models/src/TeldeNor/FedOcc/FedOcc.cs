using Welrodex.Models.ContentDatabase;
using SQLite;

namespace Welrodex.Models.TeldeNor.FedOcc;

/// <summary>
/// Represents a Federal Occupation Code (FedOcc) from the TeldeNor database.
/// </summary>
/// <remarks>
/// These are Federal Occupation Codes, which define job title correlations to skills that civilian employers can understand. They are given by code that is linked with a Military
/// Occupational Specialty (MOC), but is always prefixed with a zero (like 031). 
/// </remarks>
[Table(nameof(FedOcc))]
public class FedOcc
{
    /// <summary>
    /// The numeric Federal Occupation Code for this job.
    /// </summary>
    /// <example>
    /// 0312 (Aircrew Survival Equipmentman)
    /// </example>
    [Column(nameof(Code))]
    public string? Code { get; init; }

    /// <summary>
    /// The title of the job corresponding to the Federal Occupation Code.
    /// </summary>
    /// <example>
    /// Aircrew Survival Equipmentman
    /// </example>
    [Column(nameof(Title))]
    public string? Title { get; init; }

    /// <summary>
    /// The description of the job, which describes its duties.
    /// </summary>
    /// <example>
    /// ASE responsibilities include, issue and turn-in of aviation life-support safety and survival equipment used by Aircrew Survivalmen, organizational level...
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
    /// Represents the ID of the MOC related to the current job class.
    /// </summary>
    /// <remarks>
    /// This property is used as a convenience property to store the MOC ID from a MOC Data Line related to this FedOcc.
    /// </remarks>
    [Ignore]
    public int MocId { get; }
    
    /// <summary>
    /// The unique identifier of the Federal Occupation class.
    /// </summary>
    [Column(nameof(FedOccId))]
    [PrimaryKey]
    public Guid FedOccId { get; init; } = Guid.NewGuid();

    /// <summary>
    /// The database ID of the FedOcc, used in content linking.
    /// </summary>
    [Ignore]
    public Guid ContentId { get; } = Guid.NewGuid();

    /// <summary>
    /// The database ID of the link, used to link the FedOcc content to another content item.
    /// </summary>
    [Ignore]
    public Guid LinkId { get; } = Guid.NewGuid();
    
    public FedOcc()
    {
        FedOccId = Guid.NewGuid();
    }
    
    /// <summary>
    /// Creates a new instance of the <see cref="FedOcc"/> class from a data line.
    /// </summary>
    /// <param name="dataLine">The data line to initialize the instance from.
    /// Should be from Table 7 of the TeldeNor database.</param>
    /// <remarks>
    /// This constructor parses the values in the data line and sets the corresponding properties. 
    /// It ignores empty values in the data line.
    /// </remarks>
    public FedOcc(string dataLine) : this()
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
