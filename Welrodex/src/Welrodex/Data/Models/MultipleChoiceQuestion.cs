/*
 * Stores one multiple-choice question as a Guid-keyed SQLite row, with the texts of up to six
 * answer options, A through F, and the correct answer kept as a string.
 */
using System;

namespace WELRODEX.Data.Models
{
    public class MultipleChoiceQuestion
    {
        [SQLite.PrimaryKeyAttribute]
        public Guid MultipleChoiceQuestionId { get; set; }

        public string MultipleChoiceQuestionAnswerA { get; set; }
        public string MultipleChoiceQuestionAnswerB { get; set; }
        public string MultipleChoiceQuestionAnswerC { get; set; }
        public string MultipleChoiceQuestionAnswerD { get; set; }
        public string MultipleChoiceQuestionAnswerE { get; set; }

        public string MultipleChoiceQuestionAnswerF { get; set; }
        public string MultipleChoiceQuestionCorrectAnswer { get; set; }
    }
}
