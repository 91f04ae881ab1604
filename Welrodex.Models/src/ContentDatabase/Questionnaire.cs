/*
 * Maps one Questionnaire table row and its settings. It also carries the loaded Questions, a Timer
 * and a requested question count, none of which SQLite stores. Because JSON serialization is
 * opt-in, QuestionnaireId is the only member written to or read from JSON. Some yes/no settings
 * are stored as text, and the derived Randomize properties turn them into booleans.
 */
using Welrodex.Models.Generic;
using SQLite;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Welrodex.Models.ContentDatabase;

[JsonObject(MemberSerialization.OptIn)]
[Table("Questionnaire")]
public class Questionnaire
{
    /// <summary>
    /// Serves as both the SQLite primary key and the only JSON member.
    /// </summary>
    [JsonProperty]
    [PrimaryKey]
    [Column("QuestionnaireId")]
    public Guid QuestionnaireId { get; set; }

    [Column("QuestionnaireName")]
    public string? QuestionnaireName { get; set; }

    [Column("QuestionnaireRestrictAccess")]
    public string? QuestionnaireRestrictAccess { get; set; }

    [Column("QuestionnaireAllowSetNumberQuestions")]
    public string? QuestionnaireAllowSetNumberQuestions { get; set; }

    [Column("QuestionnaireMinQuestions")]
    public int QuestionnaireMinQuestions { get; set; }

    [Column("QuestionnaireMaxQuestions")]
    public int QuestionnaireMaxQuestions { get; set; }

    [Column("QuestionnaireRandomizeQuestions")]
    public string? QuestionnaireRandomizeQuestions { get; set; }

    [Column("QuestionnaireRandomizeAnswers")]
    public string? QuestionnaireRandomizeAnswers { get; set; }

    [Column("QuestionnairePassingScore")]
    public float QuestionnairePassingScore { get; set; }

    [Column("QuestionnaireMaxFails")]
    public int QuestionnaireMaxFails { get; set; }

    [Column("QuestionnaireEnableMissedQuestionsReport")]
    public bool QuestionnaireEnableMissedQuestionsReport { get; set; }

    [Column("QuestionnaireInstructionsLocation")]
    public string? QuestionnaireInstructionsLocation { get; set; }

    [Column("QuestionnairePreventBackwardNavigation")]
    public string? QuestionnairePreventBackwardNavigation { get; set; }

    [Column("QuestionnaireIsPreTest")]
    public bool QuestionnaireIsPreTest { get; set; }

    [Column("QuestionnaireIsPostTest")]
    public bool QuestionnaireIsPostTest { get; set; }

    [Column("QuestionnaireProvideFeedback")]
    public bool QuestionnaireProvideFeedback { get; set; }

    [Column("QuestionnaireBeginButtonText")]
    public string? QuestionnaireBeginButtonText { get; set; }

    [Column("QuestionnaireHasBeginButton")]
    public bool QuestionnaireHasBeginButton { get; set; }

    [Column("QuestionnaireTimeToAnswer")]
    public int QuestionnaireTimeToAnswer { get; set; }

    [Column("QuestionnaireAllowHomeNavigationOnResults")]
    public bool QuestionnaireAllowHomeNavigationOnResults { get; set; }

    [Column("QuestionnaireEnableAttemptReview")]
    public bool QuestionnaireEnableAttemptReview { get; set; }

    /// <summary>
    /// Filled by code rather than by the table, and starts as an empty list rather than null.
    /// </summary>
    [Ignore]
    public List<Question> Questions { get; set; } = new List<Question>();

    [Ignore]
    public Welrodex.Models.Generic.Timer? Timer { get; set; }

    /// <summary>
    /// Null gives false. Any other text goes through bool.Parse, which accepts "true" or "false" in
    /// any case and throws FormatException for text such as "1" or "yes".
    /// </summary>
    [Ignore]
    public bool RandomizeAnswers => QuestionnaireRandomizeAnswers != null && bool.Parse(QuestionnaireRandomizeAnswers);

    /// <summary>
    /// Follows the same parsing rule as RandomizeAnswers.
    /// </summary>
    [Ignore]
    public bool RandomizeQuestions => QuestionnaireRandomizeQuestions != null && bool.Parse(QuestionnaireRandomizeQuestions);

    /// <summary>
    /// Not stored in the table, so it is 0 on every row that SQLite loads.
    /// </summary>
    [Ignore]
    public int RequestedQuestionCount { get; set; }
}
