// One run through a questionnaire: the questions drawn for it (their answers kept by the question pages), the retry pools of missed questions and the grading; saved as JSON by its QuestionnaireAttemptState.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WELRODEX.Data.Lib;
using WELRODEX.Forms.Pages;
using WELRODEX.Utilities;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// With OptIn, only members marked [JsonProperty] are written. The _state field, the callbacks,
    /// ReadOnly, IsInReviewMode, IncludeReadOnlyQuestionsOnNavigation and the
    /// RootDetailPresentedLink object come back at their defaults. RebuildReferences restores the
    /// link from its saved id.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class QuestionnaireAttempt : IEnumerable<Question>, INotifyPropertyChanged
    {
        /// <summary>
        /// The number of questions in the first draw. Score divides by it in every pool, because
        /// BeginNextPool and ResetAllQuestions leave it unchanged.
        /// </summary>
        [JsonProperty]
        private int _poolSize;

        /// <summary>
        /// Correct answers from pools already left behind. BeginNextPool adds to it before
        /// Questions is swapped, and ResetAllQuestions sets it back to 0.
        /// </summary>
        [JsonProperty]
        private int _correctInEarlierPools;

        private Timer _timer;

        private QuestionnaireAttemptState _state;

        /// <summary>
        /// Used by deserialization. It draws nothing, so Questions stays an empty list until the
        /// JSON fills it, and Questionnaire stays null.
        /// </summary>
        public QuestionnaireAttempt()
        {
        }

        /// <summary>
        /// A null questionnaire gives an empty attempt with a pool size of 0. numQuestionsRequested
        /// limits the draw only when it is above 0 and no question has category settings.
        /// </summary>
        public QuestionnaireAttempt(Questionnaire questionnaire, int numQuestionsRequested = -1)
        {
            QuestionnaireAttemptId = Guid.NewGuid();
            Questionnaire = questionnaire;
            // Takes the link shown at creation time from the static page property; only its id is
            // serialized.
            RootDetailPresentedLink = LearningCourseMasterDetailPage.RootDetailPresentedLink;
            Questions = questionnaire == null ? new List<Question>() : DrawQuestions(questionnaire, numQuestionsRequested);
            _poolSize = Questions.Count;

            foreach (var question in Questions)
            {
                // Reset clears what is left from any earlier attempt before the question is tied
                // to this one.
                question.Reset();
                question.CurrentAttempt = this;
            }
        }

        private static List<Question> DrawQuestions(Questionnaire questionnaire, int numQuestionsRequested)
        {
            var questions = questionnaire.Questions;

            // Category mode starts when any question has category settings. Questions are grouped
            // by QuestionCategoryId in first-seen order, shuffled within each group when
            // RandomQuestions is set, and cut to the count taken from the group's first question.
            // A negative count keeps the whole group, and a missing setting gives 0, which drops
            // the group. For example, group A with 5 questions and count 2 plus group B with 3 and
            // count -1 draws 2 + 3 = 5.
            if (questions.Any(q => q.QuestionnaireQuestionCategory != null))
            {
                return questions.GroupBy(q => q.QuestionCategoryId).SelectMany(group =>
                {
                    var list = questionnaire.RandomQuestions ? group.ToList().Shuffle() : group.ToList();
                    var count = group.First().QuestionnaireQuestionCategory?.QuestionnaireQuestionCategoryQuestionCount ?? 0;
                    return count < 0 ? list : list.Take(count);
                }).ToList();
            }

            // Without categories, the draw size is the smallest of the question count,
            // QuestionnaireMaxQuestions and any positive request. With 20 questions and a max of
            // 10, a request of 5 gives 5 and a request of -1 gives 10.
            var total = Math.Min(questions.Count, questionnaire.QuestionnaireMaxQuestions);
            if (numQuestionsRequested > 0)
                total = Math.Min(total, numQuestionsRequested);

            return (questionnaire.RandomQuestions ? questions.Shuffle() : questions).Take(total).ToList();
        }

        [JsonProperty]
        public Guid QuestionnaireAttemptId { get; set; }

        [JsonProperty]
        public Questionnaire Questionnaire { get; set; }

        [JsonProperty]
        public List<Question> Questions { get; set; } = new List<Question>();

        [JsonProperty]
        public List<Question> NextPoolCache { get; set; } = new List<Question>();

        [JsonProperty]
        public Question LastViewedQuestion { get; set; }

        [JsonProperty]
        public Guid RootDetailPresentedLinkId { get; set; }

        /// <summary>
        /// Setting the link also stores its id, or Guid.Empty for null, because only the id
        /// survives serialization.
        /// </summary>
        public Link RootDetailPresentedLink
        {
            get { return _rootDetailPresentedLink; }
            set
            {
                _rootDetailPresentedLink = value;
                RootDetailPresentedLinkId = value?.LinkId ?? Guid.Empty;
            }
        }
        private Link _rootDetailPresentedLink;

        /// <summary>
        /// Reads prefer the questionnaire's timer and fall back to _timer. Writes go to both, so
        /// the two stay in step.
        /// </summary>
        public Timer Timer
        {
            get { return Questionnaire?.Timer ?? _timer; }
            set
            {
                _timer = value;
                if (Questionnaire != null)
                    Questionnaire.Timer = value;
            }
        }

        /// <summary>
        /// Serialized under the name "Timer". Loading fills only _timer, and RebuildReferences
        /// later copies it onto the reloaded questionnaire.
        /// </summary>
        [JsonProperty("Timer")]
        private Timer SavedTimer
        {
            get { return Timer; }
            set { _timer = value; }
        }

        [JsonProperty]
        public float? OverridingScore { get; set; }

        public bool IncludeReadOnlyQuestionsOnNavigation { get; set; }

        public bool IsInReviewMode { get; set; }

        /// <summary>
        /// Setting true marks every current question read-only. Setting false only clears the flag
        /// and leaves the questions as they are, so BeginNextPool also clears each question's
        /// ReadOnly.
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                if (value)
                    Questions.ForEach(q => q.ReadOnly = true);
            }
        }
        private bool _readOnly;

        /// <summary>
        /// Created on first read and then cached, so every caller shares one state object bound to
        /// this attempt.
        /// </summary>
        public QuestionnaireAttemptState State => _state ?? (_state = new QuestionnaireAttemptState(this));

        public Func<Task> OnAttemptFinish { get; set; }

        public Func<Task> OnAttemptQuit { get; set; }

        public Func<Task> OnMaxAttemptsFailed { get; set; }

        public Func<Task> OnQuestionnaireTimerEnd { get; set; }

        public int Count => Questions.Count;

        /// <summary>
        /// An out-of-range index gives null instead of throwing.
        /// </summary>
        public Question this[int index] => index >= 0 && index < Questions.Count ? Questions[index] : null;

        public int IndexOf(Question question) => Questions.IndexOf(question);

        public Question FirstQuestion => Questions.FirstOrDefault();

        public Question LastQuestion => Questions.LastOrDefault();

        public IEnumerator<Question> GetEnumerator() => Questions.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Yields 1-based positions as strings and skips read-only questions unless
        /// IncludeReadOnlyQuestionsOnNavigation is set. With question 2 of 3 read-only, the result
        /// is "1", "3". Each read builds a new collection.
        /// </summary>
        public ObservableCollection<string> AllowedNavigationIndeces => new ObservableCollection<string>(Questions
            .Select((q, i) => new { q, place = i + 1 })
            .Where(x => IncludeReadOnlyQuestionsOnNavigation || !x.q.ReadOnly)
            .Select(x => x.place.ToString()));

        public bool IsComplete => Questions.All(q => q.IsAnswered);

        /// <summary>
        /// Leaves out the last question. With one question this is true, and with none Take(-1)
        /// returns nothing, so it is also true.
        /// </summary>
        public bool IsCompleteExceptForLastQuestion => Questions.Take(Questions.Count - 1).All(q => q.IsAnswered);

        public float Score
        {
            get
            {
                if (OverridingScore.HasValue)
                    return OverridingScore.Value;

                // Counts correct answers across all pools and divides by the first draw's size to
                // get a percentage. With 10 drawn and 6 right, the 4 missed form a retry pool
                // where 3 are right, so (6 + 3) * 100 / 10 = 90. An empty draw scores 0.
                var correct = _correctInEarlierPools + Questions.Count(IsAnsweredCorrectly);
                return _poolSize > 0 ? 100f * correct / _poolSize : 0;
            }
        }

        /// <summary>
        /// Without a questionnaire there is no passing score, so the attempt never passes.
        /// </summary>
        public bool Passed => Questionnaire != null && Score >= Questionnaire.QuestionnairePassingScore;

        public bool HasNextPoolAvailable => NextPoolCache.Count > 0;

        /// <summary>
        /// Correctness comes from the question's page, so a question without a page counts as
        /// wrong.
        /// </summary>
        private static bool IsAnsweredCorrectly(Question question) => question.PageReference != null && question.PageReference.IsCorrect;

        /// <summary>
        /// Asks each question not answered correctly for its replacement, one after another.
        /// Questions that return null are left out, and the new list replaces any earlier cache.
        /// </summary>
        public async Task CacheNextPool()
        {
            var nextPool = new List<Question>();
            foreach (var question in Questions.Where(q => !IsAnsweredCorrectly(q)))
            {
                var next = await question.GetNextPoolQuestion();
                if (next != null)
                    nextPool.Add(next);
            }
            NextPoolCache = nextPool;
        }

        public void BeginNextPool()
        {
            // This pool's correct count must be added before Questions is replaced, or those
            // answers would be lost from Score. Clearing PageReference keeps pages from an earlier
            // pool from deciding correctness in this one.
            _correctInEarlierPools += Questions.Count(IsAnsweredCorrectly);
            Questions = NextPoolCache;
            NextPoolCache = new List<Question>();
            LastViewedQuestion = null;
            IsInReviewMode = false;
            IncludeReadOnlyQuestionsOnNavigation = false;
            ReadOnly = false;

            foreach (var question in Questions)
            {
                question.PageReference = null;
                question.ReadOnly = false;
                question.CurrentAttempt = this;
            }
            RaiseAllProperties();
        }

        /// <summary>
        /// Keeps the drawn questions and _poolSize, but clears the answers, the retry cache, the
        /// override and the earlier-pool count.
        /// </summary>
        public void ResetAllQuestions()
        {
            foreach (var question in Questions)
            {
                question.Reset();
                question.CurrentAttempt = this;
            }
            NextPoolCache = new List<Question>();
            LastViewedQuestion = null;
            OverridingScore = null;
            _correctInEarlierPools = 0;
        }

        public async Task GradeAndProcess()
        {
            // The score is saved first. Questionnaire must not be null, because it is used below
            // without a check.
            await RecordScoreAsync();

            var questionnaire = Questionnaire;
            if (questionnaire.QuestionnaireIsPreTest || Passed)
                await ViewedContentLib.MarkQuestionnaireViewed(questionnaire.QuestionnaireId);

            var courseInfo = CourseCompletionInfo.CurrentCourseInfo;
            if (courseInfo != null && questionnaire.QuestionnaireIsPreTest)
            {
                // The override flag is set only when the first pre-test taken is passed; later
                // pre-tests only keep PretestTaken true.
                if (Passed && !courseInfo.PretestTaken)
                    courseInfo.PretestCourseOverriden = true;
                courseInfo.PretestTaken = true;
                await courseInfo.UpdateAsync();
            }

            if ((questionnaire.QuestionnaireIsPreTest || questionnaire.QuestionnaireIsPostTest) && Passed)
                await ViewedContentLib.MarkAllLinksAsViewedAsync();

            // The max-attempts callback runs only when the attempt failed, the fail limit is above
            // 0, no attempts remain and a handler is set.
            if (!Passed && questionnaire.QuestionnaireMaxFails > 0 && await questionnaire.GetNumberOfAttemptsRemainingAsync() == 0 && OnMaxAttemptsFailed != null)
                await OnMaxAttemptsFailed();
        }

        public async Task RecordFailedAssesment()
        {
            // Saves the score only; it marks no content as viewed, updates no course and checks no
            // attempt limit.
            await RecordScoreAsync();
        }

        private async Task RecordScoreAsync()
        {
            // A questionnaire without a parent category stores Guid.Empty as CategoryId. Score is
            // read here, so OverridingScore is saved when it is set.
            var category = await Questionnaire.GetParentCategoryAsync();
            await new QuestionnaireScore
            {
                QuestionnaireId = Questionnaire.QuestionnaireId,
                QuestionnaireAttemptId = QuestionnaireAttemptId,
                CategoryId = category?.CategoryId ?? Guid.Empty,
                Score = Score,
                IsPreTest = Questionnaire.QuestionnaireIsPreTest
            }.AddAsync();
        }

        public async Task RebuildReferences()
        {
            // Replaces the deserialized copies with freshly loaded objects. Questionnaire is
            // reloaded before its timer is restored from _timer, and Questions is rebuilt before
            // LastViewedQuestion is matched by id to an instance in the new list.
            Questionnaire = await QuestionnaireLib.GetQuestionnaireAsync(Questionnaire?.QuestionnaireId ?? Guid.Empty);
            if (Questionnaire != null)
                Questionnaire.Timer = _timer;

            Questions = await RebuildQuestionsAsync(Questions);
            NextPoolCache = await RebuildQuestionsAsync(NextPoolCache);
            LastViewedQuestion = Questions.FirstOrDefault(q => q.QuestionId == LastViewedQuestion?.QuestionId);
            RootDetailPresentedLink = await LinkLib.GetLinkAsync(RootDetailPresentedLinkId);
        }

        private async Task<List<Question>> RebuildQuestionsAsync(List<Question> saved)
        {
            var questions = new List<Question>();
            // Keeps the saved order but drops questions that are no longer found. A saved page is
            // moved onto the new question, its BindingContext is pointed at it, and its ReadOnly
            // is copied.
            foreach (var savedQuestion in saved ?? new List<Question>())
            {
                var question = await QuestionLib.GetQuestionAsync(savedQuestion.QuestionId);
                if (question == null)
                    continue;

                question.CurrentAttempt = this;
                var page = savedQuestion.PageReference;
                if (page != null)
                {
                    question.PageReference = page;
                    page.BindingContext = question;
                    question.ReadOnly = page.ReadOnly;
                }
                questions.Add(question);
            }
            return questions;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A null property name tells listeners that every property may have changed.
        /// </summary>
        public void RaiseAllProperties() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
    }
}
