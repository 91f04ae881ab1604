using Welrodex.Models.ContentDatabase;
using SQLite;

namespace Welrodex.Models.TeldeNor.Job;

/// <summary>
/// Represents a Navy OCC Code (Job) from the TeldeNor database.
/// </summary>
/// <remarks>
/// These are considered "Navy Jobs", and are technical skillsets. They are given by code that identifies the job within the Navy.
/// These relate directly to Navy MOCs and Coursework on the Navy Personnel Command website. 
/// </remarks>
[Table(nameof(Job))]
public class Job
{
    /// <summary>
    /// The Navy code for this job.
    /// </summary>
    /// <example>
    /// 1811 (Aviation Boatswain's Mate-Equipment)
    /// </example>
    [Column(nameof(Code))]
    public string? Code { get; init; }

    /// <summary>
    /// The title of the job corresponding to the Navy code.
    /// </summary>
    /// <example>
    /// Aviation Boatswain's Mate-Equipment
    /// </example>
    [Column(nameof(Title))]
    public string? Title { get; init; }

    /// <summary>
    /// The description of the job, which describes its duties.
    /// </summary>
    /// <example>
    /// Responsible for maintaining aircraft carrier launch and recovery equipment used in catapult and arresting gear operations...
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
    /// Represents the ID of the MOC related to the current job.
    /// </summary>
    /// <remarks>
    /// This property is used as a convenience property to store the MOC ID from a MOC Data Line related to this Job.
    /// </remarks>
    [Ignore]
    public int MocId { get; }
    
    /// <summary>
    /// The unique identifier of the job.
    /// </summary>
    [Column(nameof(JobId)), PrimaryKey]
    public Guid JobId { get; init; } = Guid.NewGuid();
    
    /// <summary>
    /// The database ID of the Job, used in content linking.
    /// </summary>
    [Ignore]
    public Guid ContentId { get; } = Guid.NewGuid();

    /// <summary>
    /// The database ID of the link, used to link the Job content to another content item.
    /// </summary>
    [Ignore]
    public Guid LinkId { get; } = Guid.NewGuid();
    
    /// <summary>
    /// Creates a new instance of the <see cref="Job"/> class.
    /// </summary>
    /// <remarks>
    /// It assigns a new <see cref="Guid"/> to the <see cref="JobId"/> property.
    /// </remarks>
    public Job()
    {
        JobId = Guid.NewGuid();
    }
    
    /// <summary>
    /// Creates a new instance of the <see cref="Job"/> class from a data line.
    /// </summary>
    /// <param name="dataLine">The data line to initialize the instance from.
    /// Should be from Table 6 of the TeldeNor database.</param>
    /// <remarks>
    /// This constructor parses the values in the data line and sets the corresponding properties. 
    /// It ignores empty values in the data line.
    /// </remarks>
    public Job(string dataLine) : this()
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
