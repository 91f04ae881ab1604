/*
 * Maps the QuestionType table through SQLite attributes. Each row is one question type keyed by a
 * Guid, and carries a name, a display label and three separate hint texts, all stored as plain
 * strings.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("QuestionType")]
public sealed class QuestionType
{
    [PrimaryKey, Column("QuestionTypeId")]
    public Guid QuestionTypeId { get; set; }

    [Column("QuestionTypeName")]
    public string QuestionTypeName { get; set; }

    [Column("QuestionTypeDisplayAs")]
    public string QuestionTypeDisplayAs { get; set; }

    [Column("QuestionTypeHint")]
    public string QuestionTypeHint { get; set; }

    [Column("QuestionTypeIncompleteHint")]
    public string QuestionTypeIncompleteHint { get; set; }

    [Column("QuestionTypeCompleteHint")]
    public string QuestionTypeCompleteHint { get; set; }
}
