/*
 * Maps a Question table row and carries the runtime state of answering it: choices, attempt count,
 * timer and a link back to the attempt that holds it. Members marked Ignore are never stored by
 * SQLite. JSON output is opt-in, so only the id, type Guid, category, category name, read-only
 * flag and the two choice lists are written. The type Guid is turned into a QuestionTypes value,
 * which decides how IsAnswered is judged.
 */
using Welrodex.Models.Generic;
using Newtonsoft.Json;
using Timer = Welrodex.Models.Generic.Timer;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welrodex.Models.ContentDatabase
{
    [Table("Question")]
    [JsonObject(MemberSerialization =MemberSerialization.OptIn)]
    public class Question
    {
        [PrimaryKey, Column("QuestionId")]
        [JsonProperty]
        public Guid QuestionId { get; set; }
        [Column("QuestionText")]
        public string QuestionText { get; set; }
        [Column("QuestionImage")]
        public string QuestionImage { get; set; }
        [Column("QuestionType")]
        [JsonProperty]
        public Guid QuestionType { get; set; }
        [Column("QuestionQuestionnaireId")]
        public Guid QuestionQuestionnaireId { get; set; }
        /// <summary>
        /// These default feedback texts apply to a new instance until something assigns other
        /// values.
        /// </summary>
        [Column("QuestionCorrectFeedback")]
        public string QuestionCorrectFeedback { get; set; } = "Correct!";
        [Column("QuestionIncorrectFeedback")]
        public string QuestionIncorrectFeedback { get; set; } = "Incorrect. Please try again.";
        [Column("QuestionPreventAnswerRandomization")]
        public bool PreventRandomization { get; set; }
        [Column("QuestionTimeToAnswer")]
        public int QuestionTimeToAnswer { get; set; }
        [Column("QuestionNumAllowedAttempts")]
        public int QuestionNumAllowedAttempts { get; set; }
        [Column("QuestionCategoryId")]
        public Guid QuestionCategoryId { get; set; }
        [Ignore]
        [JsonProperty]
        public QuestionCategory Category { get; set; }

        [Column("QuestionFinalAttemptIncorrectFeedback")]
        public string QuestionFinalAttemptIncorrectFeedback { get; set; }
        [Column("QuestionNextPoolQuestionId")]
        public string QuestionNextPoolQuestionId { get; set; }
        /// <summary>
        /// A null, empty or unparsable stored string gives Guid.Empty rather than throwing.
        /// </summary>
        [Ignore]
        public Guid NextPoolQuestionId => Guid.TryParse(QuestionNextPoolQuestionId, out var result) ?  result : Guid.Empty;
        [Column("QuestionRequireCorrectAnswerToMarkViewed")]
        public bool QuestionRequireCorrectAnswerToMarkViewed { get; set; }
        [Column("QuestionReviewLinkId")]
        public Guid QuestionReviewLinkId { get; set; }
        [Column("CurrentNumOfAttempts")]
        public int CurrentNumOfAttempts { get; set; }
        [Column("QuestionShowCorrectAnswerOnFinalAttempt")]
        public bool QuestionShowCorrectAnswerOnFinalAttempt { get; set; }
        /// <summary>
        /// Empty when no category is attached, so the serialized value is never null.
        /// </summary>
        [Ignore]
        [JsonProperty]
        public string QuestionCategoryName => Category?.QuestionCategoryName ?? string.Empty;
        [Ignore]
        public QuestionnaireQuestionCategory QuestionnaireQuestionCategory { get; set; }
        /// <summary>
        /// Compares the Guid's string form with four fixed values; any other Guid, including
        /// Guid.Empty, gives Unknown, for which IsAnswered is always false.
        /// </summary>
        [Ignore]
        public QuestionTypes Type => QuestionType.ToString() switch
        {
            "a68fa723-f25d-4ea6-9052-45e85a88457f" => QuestionTypes.Radio,
            "e5d29b26-b125-4d8a-8456-cc961ca4d8f6" => QuestionTypes.Checkbox,
            "16737377-c171-4eda-a2fe-8b2d97d16776" => QuestionTypes.DropDown,
            "d3aed802-ab1d-4ca5-b278-8884a399d5b4" => QuestionTypes.DragAndDrop,
            _ => QuestionTypes.Unknown
        };
        [Ignore]
        public List<MatchingQuestionChoice> MatchingQuestionChoices { get; set; } = new List<MatchingQuestionChoice>();
        [Ignore]
        public QuestionnaireAttempt CurrentAttempt { get; set; }
        [Ignore]
        [JsonProperty]
        public bool ReadOnly { get; set; }
        [Ignore]
        [JsonProperty]
        public ObservableCollection<QuestionChoice> Choices { get; set; } = new ObservableCollection<QuestionChoice>();
        [Ignore]
        [JsonProperty]
        public List<string> ChoiceEntries { get; set; } = new List<string>();
        /// <summary>
        /// Radio and Checkbox count as answered once any choice is checked; DragAndDrop and
        /// DropDown need a saved answer on every choice, so an empty Choices list counts as
        /// answered for those two.
        /// </summary>
        [Ignore]
        public bool IsAnswered => Type switch
        {
            QuestionTypes.Checkbox => Choices.Any(x => x.Checked),
            QuestionTypes.Radio => Choices.Any(x => x.Checked),
            QuestionTypes.DragAndDrop => Choices.All(x => !string.IsNullOrEmpty(x.SavedAnswer)),
            QuestionTypes.DropDown => Choices.All(x => !string.IsNullOrEmpty(x.SavedAnswer)),
            _ => false
        };
        /// <summary>
        /// For example, QuestionNumAllowedAttempts 0 counts as one allowed attempt: with
        /// CurrentNumOfAttempts 0 this is true, after one attempt it is false.
        /// </summary>
        [Ignore]
        public bool HasAttemptsRemaining => CurrentNumOfAttempts < NumAllowedAttempts;
        /// <summary>
        /// Values below 1 are raised to 1, so every question allows at least one attempt.
        /// </summary>
        [Ignore]
        private int NumAllowedAttempts => QuestionNumAllowedAttempts < 1 ? 1 : QuestionNumAllowedAttempts;
        [Ignore]
        public MultipleChoiceQuestion? MultipleChoiceQuestion { get; set; }
        /// <summary>
        /// Follows the questionnaire's feedback setting and is true when no attempt or
        /// questionnaire is attached.
        /// </summary>
        [Ignore]
        public bool GradeImmediately => CurrentAttempt?.Questionnaire?.QuestionnaireProvideFeedback ?? true;
        /// <summary>
        /// True only when the attempt has a questionnaire whose time limit is above zero.
        /// </summary>
        [Ignore]
        public bool PreferQuestionnaireTimer => CurrentAttempt?.Questionnaire is not null && CurrentAttempt.Questionnaire.QuestionnaireTimeToAnswer > 0;
        /// <summary>
        /// Per-question timer, read and written only while PreferQuestionnaireTimer is false.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// When the questionnaire timer is preferred, reads and writes go to the questionnaire's
        /// Timer, so questions pointing at the same questionnaire share one countdown; otherwise
        /// each question keeps its own.
        /// </summary>
        [Ignore]
        public Timer Timer
        {
            get =>
                PreferQuestionnaireTimer
                    ? CurrentAttempt?.Questionnaire?.Timer
                    : _timer;
            set
            {
                if (PreferQuestionnaireTimer)
                {
                    if (CurrentAttempt?.Questionnaire is not null)
                        CurrentAttempt.Questionnaire.Timer = value;
                    return;
                }

                _timer = value;
            }
        }
        /// <summary>
        /// One-based place in the attempt: a question at index 2 gives 3; with no attempt the null
        /// result falls back to -1.
        /// </summary>
        [Ignore]
        private int PlaceOnAttempt => CurrentAttempt?.IndexOf(this) + 1 ?? -1;
        /// <summary>
        /// For example, place 3 gives "Q3: " and -1 gives an empty string.
        /// </summary>
        [Ignore]
        public string ReviewIndex => PlaceOnAttempt >= 0 ? $"Q{PlaceOnAttempt}: " : string.Empty;
        [Ignore]
        public string ReviewStatus => IsAnswered ?  "Answered" : "Unanswered";
        [Ignore]
        public bool HasCorrectAnswer { get; set; }
    }
}
