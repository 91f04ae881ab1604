/*
 * Maps one MatchingQuestionChoice table row through sqlite-net attributes: text, answer and audio
 * strings, keyed by a Guid and linked to a question by a second Guid.
 */
using SQLite;
using System;

namespace Welrodex.Models.ContentDatabase
{
    [Table("MatchingQuestionChoice")]
    public sealed class MatchingQuestionChoice
    {
        [PrimaryKey, Column("MatchingQuestionChoiceId")]
        public Guid MatchingQuestionChoiceId { get; set; }
        /// <summary>
        /// No index or constraint is declared, so any Guid is accepted.
        /// </summary>
        [Column("MatchingQuestionChoiceQuestionId")]
        public Guid MatchingQuestionChoiceQuestionId { get; set; }
        [Column("MatchingQuestionChoiceText")]
        public string MatchingQuestionChoiceText { get; set; }
        [Column("MatchingQuestionChoiceAnswer")]
        public string MatchingQuestionChoiceAnswer { get; set; }
        [Column("MatchingQuestionChoiceAudio")]
        public string MatchingQuestionChoiceAudio { get; set; }
        public MatchingQuestionChoice() { }
    }
}
