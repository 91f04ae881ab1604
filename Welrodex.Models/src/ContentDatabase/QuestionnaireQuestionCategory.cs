/*
 * Maps the QuestionnaireQuestionCategory table. Each row links one questionnaire to one question
 * category by their Guids.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("QuestionnaireQuestionCategory")]
public sealed class QuestionnaireQuestionCategory
{
    [PrimaryKey, Column("QuestionnaireQuestionCategoryId")]
    public Guid QuestionnaireQuestionCategoryId { get; set; }

    [Column("QuestionnaireId")]
    public Guid QuestionnaireId { get; set; }

    [Column("QuestionCategoryId")]
    public Guid QuestionCategoryId { get; set; }

    [Column("QuestionnaireQuestionCategoryQuestionCount")]
    public int QuestionnaireQuestionCategoryQuestionCount { get; set; }

    /// <summary>
    /// This is a plain integer ordering value for the category within the questionnaire; the model
    /// sets no range or uniqueness on it.
    /// </summary>
    [Column("QuestionnaireQuestionCategoryOrder")]
    public int QuestionnaireQuestionCategoryOrder { get; set; }
}
