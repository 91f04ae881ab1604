/*
 * Describes a question type as a Guid-keyed SQLite row: its name, display text, and hint strings
 * for the general, incomplete and complete states.
 */
using System;

namespace WELRODEX.Data.Models
{
    public class QuestionType
    {
        [SQLite.PrimaryKeyAttribute]
        public Guid QuestionTypeId { get; set; }
        public string QuestionTypeName { get; set; }
        public string QuestionTypeDisplayAs { get; set; }
        public string QuestionTypeHint { get; set; }
        public string QuestionTypeIncompleteHint { get; set; }
        public string QuestionTypeCompleteHint { get; set; }
    }
}
