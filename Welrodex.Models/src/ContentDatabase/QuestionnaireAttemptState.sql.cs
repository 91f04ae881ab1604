/*
 * Stores the saved state of one questionnaire attempt as a QuestionnaireAttemptState row keyed by
 * the attempt id. It also builds a per-attempt JSON file path inside app storage.
 */
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("QuestionnaireAttemptState")]
public sealed class QuestionnaireAttemptState
{
    [PrimaryKey]
    [Column("QuestionnaireAttemptId")]
    public Guid QuestionnaireAttemptId { get; set; } = Guid.NewGuid();

    public QuestionnaireAttemptState() { }
    /// <summary>
    /// Copies the attempt's id over the fresh id from the initializer. A null attempt gives
    /// Guid.Empty.
    /// </summary>
    public QuestionnaireAttemptState(QuestionnaireAttempt? attempt)
    {
        QuestionnaireAttemptId = attempt?.QuestionnaireAttemptId ?? Guid.Empty;
    }

    [Column("InProgress")]
    public bool InProgress { get; set; }

    [Column("IsComplete")]
    public bool IsComplete { get; set; }

    [Column("TimeSaved")]
    public int TimeSaved { get; set; }

    [Column("QuestionnaireName")]
    public string? QuestionnaireName { get; set; }

    [Column("JSON")]
    public string? Json { get; set; }

    [Column("QuestionnaireId")]
    public Guid QuestionnaireId { get; set; }

    [Ignore]
    public string SavedStatePath
    {
        get
        {
            // The folder is created on each read if it is missing, so callers can write the file
            // straight away. The resulting path has the form
            // AppDataDirectory/QuestionnaireAttemptStorage/{id}.json.
            string directoryPath = Path.Combine(Microsoft.Maui.Storage.FileSystem.Current.AppDataDirectory, "QuestionnaireAttemptStorage");
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            return Path.Combine(directoryPath, $"{QuestionnaireAttemptId}.json");
        }
    }
}
