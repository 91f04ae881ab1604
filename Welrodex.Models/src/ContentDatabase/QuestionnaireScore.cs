/*
 * Maps the QuestionnaireScore table: one row per score from a questionnaire attempt, optionally
 * tied to a category through the nullable CategoryId, with pre-test, post-test and sent flags.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("QuestionnaireScore")]
public sealed class QuestionnaireScore
{
    [PrimaryKey, Column("QuestionnaireScoreId")]
    public Guid QuestionnaireScoreId { get; set; }

    [Column("QuestionnaireId")]
    public Guid QuestionnaireId { get; set; }

    [Column("QuestionnaireName")]
    public string QuestionnaireName { get; set; }

    [Column("QuestionnaireAttemptId")]
    public Guid QuestionnaireAttemptId { get; set; }

    [Column("CategoryId")]
    public Guid? CategoryId { get; set; }

    [Column("Score")]
    public float Score { get; set; }

    [Column("ScoreSent")]
    public bool ScoreSent { get; set; }

    [Column("IsPreTest")]
    public bool IsPreTest { get; set; }

    [Column("IsPostTest")]
    public bool IsPostTest { get; set; }

    /// <summary>
    /// Marked Ignore, so this value is computed and never stored; the int cast truncates, so a
    /// Score of 87.9 shows as "87%".
    /// </summary>
    [Ignore]
    public string DisplayScore => $"{(int)Score}%";
}
