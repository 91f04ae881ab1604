/*
 * Holds one matching-question pair, a text and its answer, linked to its parent question by
 * MatchingQuestionChoiceQuestionId and stored as a Guid-keyed SQLite row.
 */
using System;

namespace WELRODEX.Data.Models
{
    public class MatchingQuestionChoice
    {
        [SQLite.PrimaryKeyAttribute]
        public Guid MatchingQuestionChoiceId { get; set; }
        public Guid MatchingQuestionChoiceQuestionId { get; set; }
        public string MatchingQuestionChoiceText { get; set; }
        public string MatchingQuestionChoiceAnswer { get; set; }
    }
}
