using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.Utilities.TeldeNor;
using SQLite;

namespace Welrodex.Models.TeldeNor.CivEquiv;

/// <summary>
/// Represents a Civilian Equivalent (CivEquiv) from the TeldeNor database, which is a civilian-based job code that directly correlates to a Navy Job (OCC.)
/// </summary>
/// <remarks>
/// These are considered "Civilian Equivalents", and are specifically linked to Navy Jobs. They are given by code that identifies the job within the Civilian workspace
/// (known as O*NET, for economics professionals.)
/// </remarks>
[Table(nameof(CivEquiv))]
public class CivEquiv
{
    /// <summary>
    /// The Civilian code for this job.
    /// </summary>
    /// <example>
    /// 17-1012.00 (Cartographers and Photogrammetrists)
    /// </example>
    [Column(nameof(Code))]
    public string? Code { get; init; }

    /// <summary>
    /// The title of the job corresponding to the Civilian code.
    /// </summary>
    /// <example>
    /// Cartographers and Photogrammetrists
    /// </example>
    [Column(nameof(Title))]
    public string? Title { get; init; }

    /// <summary>
    /// A flag indicating whether this job is considered a "Bright Outlook" job.
    /// </summary>
    /// <remarks>
    /// A "Bright Outlook" job is a job that is expected to see high growth in the next 5 to 10 years.
    /// </remarks>
    [Column(nameof(BrightOutlook))]
    public bool BrightOutlook { get; init; }

    /// <summary>
    /// A flag indicating whether this job is considered a "Green Job".
    /// </summary>
    /// <remarks>
    /// A "Green Job" is a job that is a part of the transition to a more sustainable economy.
    /// </remarks>
    [Column(nameof(GreenJob))]
    public bool GreenJob { get; init; }

    /// <summary>
    /// A flag indicating whether this job typically require a state-issued license or certificate. 
    /// </summary>
    [Column(nameof(StateLic))]
    public bool StateLic { get; init; }

    /// <summary>
    /// Identifies the relationship between the current job and a Navy Job.
    /// </summary>
    /// <example>
    /// Primary, Secondary, or Suggestive.
    /// </example>
    [Column(nameof(RelatedAs))]
    public Relation RelatedAs { get; init; }
    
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
    /// This property is used as a convenience property to store the MOC ID from a MOC Data Line related to this Civilian Equivalent.
    /// </remarks>
    [Ignore]
    public int MocId { get; }
    
    /// <summary>
    /// The unique identifier of the CivEquiv Mapping.
    /// </summary>
    [Column(nameof(CivEquivId))]
    [PrimaryKey]
    public Guid CivEquivId { get; init; } = Guid.NewGuid();

    /// <summary>
    /// The database ID of the Civilian Equivalent, used in content linking.
    /// </summary>
    [Ignore]
    public Guid ContentId { get; } = Guid.NewGuid();

    /// <summary>
    /// The database ID of the link, used to link the Civilian Equivalent content to another content item.
    /// </summary>
    [Ignore]
    public Guid LinkId { get; } = Guid.NewGuid();
    
    /// <summary>
    /// Creates a new instance of the <see cref="CivEquiv"/> class.
    /// </summary>
    /// <remarks>
    /// It assigns a new <see cref="Guid"/> to the <see cref="CivEquivId"/> property.
    /// </remarks>
    public CivEquiv()
    {
        CivEquivId = Guid.NewGuid();
    }
    
    /// <summary>
    /// Creates a new instance of the <see cref="CivEquiv"/> class from a data line.
    /// </summary>
    /// <param name="dataLine">The data line to initialize the instance from.
    /// Should be from Table 8 of the TeldeNor database.</param>
    /// <remarks>
    /// This constructor parses the values in the data line and sets the corresponding properties. 
    /// It ignores empty values in the data line.
    /// </remarks>
    public CivEquiv(string dataLine) : this()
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
            BrightOutlook = splitArray[3].ToUpper().Trim() == "Y";
        }
        
        if (splitArray.Length > 4 && !string.IsNullOrEmpty(splitArray[4]))
        {
            GreenJob = splitArray[4].ToUpper().Trim() == "Y";
        }
        
        if (splitArray.Length > 5 && !string.IsNullOrEmpty(splitArray[5]))
        {
            StateLic = splitArray[5].ToUpper().Trim() == "Y";
        }
        
        if (splitArray.Length > 6 && !string.IsNullOrEmpty(splitArray[6]))
        {
            RelatedAs = RelationUtility.Parse(splitArray[6]);
        }
    }
}
