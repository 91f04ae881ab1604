// How many questions of a question category a questionnaire draws, and in which order the categories come.
using System;
using SQLite;

namespace WELRODEX.Data.Models
{
    public class QuestionnaireQuestionCategory
    {
        [PrimaryKey]
        public Guid QuestionnaireQuestionCategoryId { get; set; }
        public Guid QuestionnaireId { get; set; }
        public Guid QuestionCategoryId { get; set; }
        public int QuestionnaireQuestionCategoryQuestionCount { get; set; }
        public int QuestionnaireQuestionCategoryOrder { get; set; }
    }
}
