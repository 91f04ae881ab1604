/*
 * Maps one MultipleChoiceQuestion table row through sqlite-net attributes, with six answer text
 * columns lettered A to F and a separate correct-answer string, keyed by a Guid.
 */
using SQLite;
using System;

namespace Welrodex.Models.ContentDatabase
{
    [Table("MultipleChoiceQuestion")]
    public sealed class MultipleChoiceQuestion
    {
        [PrimaryKey, Column("MultipleChoiceQuestionId")]
        public Guid MultipleChoiceQuestionId { get; set; }
        [Column("MultipleChoiceQuestionAnswerA")]
        public string MultipleChoiceQuestionAnswerA { get; set; }
        [Column("MultipleChoiceQuestionAnswerB")]
        public string MultipleChoiceQuestionAnswerB { get; set; }
        [Column("MultipleChoiceQuestionAnswerC")]
        public string MultipleChoiceQuestionAnswerC { get; set; }
        [Column("MultipleChoiceQuestionAnswerD")]
        public string MultipleChoiceQuestionAnswerD { get; set; }
        [Column("MultipleChoiceQuestionAnswerE")]
        public string MultipleChoiceQuestionAnswerE { get; set; }
        [Column("MultipleChoiceQuestionAnswerF")]
        public string MultipleChoiceQuestionAnswerF { get; set; }
        /// <summary>
        /// Stored as free text; this class does not tie it to any of the six answer columns.
        /// </summary>
        [Column("MultipleChoiceQuestionCorrectAnswer")]
        public string MultipleChoiceQuestionCorrectAnswer { get; set; }
        /// <summary>
        /// sqlite-net builds each row object through this parameterless constructor before setting
        /// the mapped properties.
        /// </summary>
        public MultipleChoiceQuestion() { }
    }
}
