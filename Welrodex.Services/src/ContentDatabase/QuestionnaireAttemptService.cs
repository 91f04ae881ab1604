/*
 * Builds, starts, grades and restores questionnaire attempts by combining the injected
 * questionnaire, question, category, score, attempt-state, viewed-content and course-completion
 * services. InitializeAttempt and BeginAttempt choose an attempt's questions, either per category
 * or from a flat list capped by the questionnaire maximum. They shuffle only when randomizing is
 * on and the app setting to show all questions is off. GradeAndProcess runs after an attempt ends:
 * it stores the score, marks content viewed, updates pre-test flags on the current course
 * completion info and deletes the saved attempt state. RebuildReferencesAsync reloads a restored
 * attempt's questionnaire and questions while keeping the attempt's own per-question state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Utilities;
using Microsoft.Extensions.Logging;

namespace Welrodex.Services.ContentDatabase
{
    public class QuestionnaireAttemptService : IQuestionnaireAttemptService
    {
        private IAppSettingsService _appSettingsService;
        private ICourseCompletionInfoService _courseCompletionInfoService;
        private ILogger<QuestionnaireAttemptService> _logger;
        private IQuestionnaireAttemptStateService _questionnaireAttemptStateService;
        private IQuestionnaireQuestionCategoryService _questionnaireQuestionCategoryService;
        private IQuestionnaireScoreService _questionnaireScoreService;
        private IQuestionnaireService _questionnaireService;
        private IQuestionService _questionService;
        private IViewedContentService _viewedContentService;
        public QuestionnaireAttemptService(IAppSettingsService appSettingsService, ICourseCompletionInfoService courseCompletionInfoService, ILogger<QuestionnaireAttemptService> logger, IQuestionnaireAttemptStateService questionnaireAttemptStateService, IQuestionnaireQuestionCategoryService questionnaireQuestionCategoryService, IQuestionnaireScoreService questionnaireScoreService, IQuestionnaireService questionnaireService, IQuestionService questionService, IViewedContentService viewedContentService) 
        { 
            _appSettingsService = appSettingsService;
            _courseCompletionInfoService = courseCompletionInfoService;
            _logger = logger;
            _questionnaireAttemptStateService = questionnaireAttemptStateService;
            _questionnaireQuestionCategoryService = questionnaireQuestionCategoryService;
            _questionnaireScoreService = questionnaireScoreService;
            _questionnaireService = questionnaireService;
            _questionService = questionService;
            _viewedContentService = viewedContentService;
        }
        /// <summary>
        /// Initializes the attempt by setting questions and choices. 
        /// NOTE: Attempt.Questionnaire is Required to be set for this to work.
        /// </summary>
        /// <param name="attempt"></param> questionnaire attempt
        /// <returns></returns>
        public async Task<QuestionnaireAttempt> InitializeAttempt(QuestionnaireAttempt attempt)
        {
            // Without the questionnaire there is nothing to build from, so the caller gets null.
            if (attempt.Questionnaire == null) return null;

            // Build Questions from Category Questions
            if (attempt.Questionnaire.Questions == null || attempt.Questionnaire.Questions.Count <= 0)
            {
                // Questions come from the questionnaire's categories when it has any. Otherwise
                // they are loaded directly onto the questionnaire itself.
                var allQuestionCategories = await _questionnaireQuestionCategoryService.GetQuestionCategoriesForQuestionnaireIdAsync(attempt.Questionnaire.QuestionnaireId);
                if (allQuestionCategories != null && allQuestionCategories.Count > 0)
                {
                    var categoryQuestions = new List<Question>();
                    foreach (var questionCategory in allQuestionCategories)
                    {
                        // Empty categories are skipped. Each remaining category is shuffled within
                        // itself when required and appended in category order, so questions stay
                        // grouped by category.
                        var groupQuestions = await _questionService.GetQuestionsByQuestionCategoryAsync(questionCategory, attempt.Questionnaire.RandomizeQuestions);
                        if (groupQuestions.Count == 0)
                            continue;

                        // The category path reads the boolean RandomizeQuestions, while the flat
                        // path below parses the string QuestionnaireRandomizeQuestions.
                        if (attempt.Questionnaire.RandomizeQuestions && _appSettingsService.QuestionnaireShowAllQuestions == false)
                        {
                            groupQuestions = ShuffleUtility.Shuffle(groupQuestions);
                        }
                        categoryQuestions.AddRange(groupQuestions);
                        attempt.Questions = categoryQuestions.ToArray();
                    }
                }
                // Build Questions Directly
                else
                {
                    attempt.Questionnaire.Questions = await _questionService.GetQuestionsByQuestionnaireAsync(attempt.Questionnaire.QuestionnaireId);
                }
            }

            // Reached when the categories yielded nothing or the questionnaire already had
            // questions. The attempt then takes an array copy of the questionnaire's list.
            if (attempt.Questions == null || attempt.Questions.Length == 0)
            {
                attempt.Questions = attempt.Questionnaire.Questions.ToArray();
            }

            // A null setting counts as randomize here, while BeginAttempt treats null as false.
            // Any value other than "true" or "false" (case and surrounding whitespace ignored)
            // makes bool.Parse throw.
            bool randomizeQuestions = bool.Parse(attempt.Questionnaire.QuestionnaireRandomizeQuestions ?? "true");

            // If there are no Question Categories/Categories.
            if (attempt.Questionnaire.Questions.Any(x => x.Category == null))
            {
                // If any question lacks a category, the questionnaire's list is treated as
                // uncategorized and replaces attempt.Questions. It is cut to the smallest of its
                // size, QuestionnaireMaxQuestions and any positive request. For example, 20
                // questions with a maximum of 10 and 5 requested give a count of 5.
                int count = Math.Min(attempt.Questionnaire.Questions.Count, attempt.Questionnaire.QuestionnaireMaxQuestions);

                // A request of zero or less adds no further limit.
                if (attempt.NumQuestionsRequested > 0)
                {
                    count = Math.Min(count, attempt.NumQuestionsRequested);
                }

                if (randomizeQuestions && _appSettingsService.QuestionnaireShowAllQuestions == false)
                {
                    var shuffled = ShuffleUtility.Shuffle(attempt.Questionnaire.Questions);
                    // The count never exceeds the list size, so GetRange takes the first count
                    // entries of the shuffled list.
                    attempt.Questions = shuffled.GetRange(0, count).ToArray();
                }
                else
                {
                    attempt.Questions = attempt.Questionnaire.Questions.GetRange(0, count).ToArray();
                }
            }

            // OriginalPool is a separate array holding the same question references. Replacing or
            // reordering attempt.Questions later leaves it unchanged.
            attempt.OriginalPool = new Question[attempt.Questions.Length];
            attempt.Questions.CopyTo(attempt.OriginalPool, 0);

            // The lambda resets each question's attempt link, counter and read-only flag and
            // always returns true. All therefore visits every question, and the method returns the
            // attempt.
            return attempt.Questions.All(x =>
            {
                x.CurrentAttempt = attempt;
                x.CurrentNumOfAttempts = 0;
                x.ReadOnly = false;
                return true;
            }) ? attempt : null;
        }
        /// <summary>
        /// Grades and processes the questionnaire and attempt. 
        /// </summary>
        /// <param name="questionnaireId"></param>
        /// <param name="questionnaireAttemptId"></param>
        /// <param name="score"></param>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public async Task GradeAndProcess(Guid questionnaireId, Guid questionnaireAttemptId, int score, Guid categoryId)
        {
            // An empty attempt id, or one equal to the questionnaire id, ends processing before
            // anything is read or written.
            if (questionnaireAttemptId == Guid.Empty || questionnaireAttemptId == questionnaireId) return; //If questionnaire AttemptId is Empty

            var questionnaire = await _questionnaireService.GetQuestionnaireAsync(questionnaireId);
            
            if (questionnaire == null)
                return;

            // Passing is inclusive: with a passing score of 80, a score of 80 passes and 79 does
            // not.
            var passed = (score >= questionnaire.QuestionnairePassingScore);
            // A pre-test is marked viewed whether passed or failed. Other questionnaires are
            // marked only when passed.
            if (questionnaire.QuestionnaireIsPreTest || passed) //Always mark pre-test as viewed.
            {
                await _viewedContentService.MarkQuestionnaireViewed(questionnaireId);
            }

            // An existing score for this attempt is reused as loaded. The score and category
            // arguments reach storage only when no score exists yet.
            var scoreModel =
                await _questionnaireScoreService.GetByQuestionnaireAttemptId(questionnaireAttemptId) ??
                new QuestionnaireScore
                {
                    QuestionnaireScoreId = Guid.NewGuid(),
                    QuestionnaireId = questionnaireId,
                    QuestionnaireName = questionnaire.QuestionnaireName,
                    QuestionnaireAttemptId = questionnaireAttemptId,
                    Score = score,
                    IsPreTest = questionnaire.QuestionnaireIsPreTest,
                    IsPostTest = questionnaire.QuestionnaireIsPostTest,
                    CategoryId = categoryId
                };

            await _questionnaireScoreService.AddQuestionnaireScoreAsync(scoreModel);

            // With no current completion info, the pre-test flags are skipped, but the attempt
            // state is still deleted below.
            var courseCompletionInfo = _courseCompletionInfoService.GetCurrentCourseCompletionInfo();

            if (courseCompletionInfo != null)
            {
                // Only the first pre-test can override the course. A pass while PretestTaken is
                // still false sets the override and marks all links viewed, and PretestTaken is
                // then set so later pre-tests skip this step.
                if (questionnaire.QuestionnaireIsPreTest && !courseCompletionInfo.PretestTaken)
                {
                    if (passed)
                    {
                        courseCompletionInfo.PretestCourseOverriden = true;

                        await _viewedContentService.MarkAllLinksAsViewedAsync();
                    }
                }
                if (questionnaire.QuestionnaireIsPreTest)
                {
                    courseCompletionInfo.PretestTaken = true;
                }
            }

            // Delete attempts
            await _questionnaireAttemptStateService.DeleteAttemptByAttempt(questionnaireAttemptId);

            // A passed pre-test or post-test marks all links viewed. For a first-time passed
            // pre-test this repeats the call made above.
            if ((questionnaire.QuestionnaireIsPreTest || questionnaire.QuestionnaireIsPostTest) && passed)
            {
                // Mark all links as viewed if post test requirement satisfied
                await _viewedContentService.MarkAllLinksAsViewedAsync();
            }
        }
        /// <summary>
        ///     Resets all questions attempt counters in the questionnaire supplied.
        /// </summary>
        /// <param name="questionnaireId">questionnaireId</param>
        /// <returns>list of questions that were reset.</returns>
        /// <inheritdoc />
        public async Task<List<Question>> ResetAllQuestions(Guid questionnaireId)
        {
            // Counters are reset on the fetched question objects only, and nothing is saved here.
            // An empty id returns null.
            if (questionnaireId == Guid.Empty) return null;

            var questions = (await _questionnaireService.GetQuestionsByQuestionnaireIdAsync(questionnaireId)).ToList();

            questions.ForEach(c => c.CurrentNumOfAttempts = 0);
            return questions;
        }
        /// <summary>
        ///     Begins the attempt and returns the question to start with.
        /// </summary>
        /// <param name="questionnaire">The questionnaire.</param>
        /// <param name="numQuestionsRequested">The number questions requested.</param>
        /// <returns>A list of questions to start with.</returns>
        public async Task<List<Question>> BeginAttempt(Questionnaire questionnaire, int numQuestionsRequested)
        {
            if (questionnaire == null) return null;

            var results = new List<Question>();

            // Here a null randomize setting means no shuffling, the opposite default to
            // InitializeAttempt.
            bool randomizeQuestions =
                questionnaire.QuestionnaireRandomizeQuestions != null &&
                bool.Parse(questionnaire.QuestionnaireRandomizeQuestions);

            var questions = await _questionnaireService.GetQuestionsByQuestionnaireIdAsync(questionnaire.QuestionnaireId);

            // When any question has a category, questions are grouped by Category and optionally
            // shuffled within each group. Each group contributes a number set by its first
            // question's QuestionnaireQuestionCategory: a negative count takes the whole group, a
            // positive count takes up to that many, and zero or a missing record takes none. For
            // example, a group of 6 yields 4 with a count of 4 and 6 with a count of -1.
            if (questions.Any(q => q.Category != null))
            {
                results = questions
                    .GroupBy(q => q.Category)
                    .Select(grp =>
                        (randomizeQuestions && _appSettingsService.QuestionnaireShowAllQuestions == false) ?
                            ShuffleUtility.Shuffle(grp.ToList()) : grp.ToList()
                    )
                    .SelectMany(grp => grp.Take(
                        grp.First().QuestionnaireQuestionCategory == null ? 0 :
                        (grp.First().QuestionnaireQuestionCategory.QuestionnaireQuestionCategoryQuestionCount < 0 ? grp.Count
                            : (grp.First().QuestionnaireQuestionCategory.QuestionnaireQuestionCategoryQuestionCount > 0 ?
                                grp.First().QuestionnaireQuestionCategory.QuestionnaireQuestionCategoryQuestionCount :
                                0
                            ))))
                    .ToList();
            }
            else
            {
                // Without categories, the total is capped by QuestionnaireMaxQuestions and, when
                // positive, by numQuestionsRequested, as in InitializeAttempt.
                var totalQuestions = Math.Min(questions.Count(), questionnaire.QuestionnaireMaxQuestions);
                if (numQuestionsRequested > 0)
                {
                    totalQuestions = Math.Min(totalQuestions, numQuestionsRequested);
                }

                if (randomizeQuestions && _appSettingsService.QuestionnaireShowAllQuestions == false)
                {
                    results =
                        ShuffleUtility.Shuffle(questions.ToList())
                            .GetRange(0, totalQuestions);
                }
                else
                    results = questions.Take(totalQuestions).ToList();
            }

            // Every returned question starts with an attempt counter of zero.
            results.ForEach(c => c.CurrentNumOfAttempts = 0);

            return results;
        }
        public async Task RebuildReferencesAsync(QuestionnaireAttempt attempt)
        {
            // The questionnaire is reloaded by id. If the attempt had none, or the id matches no
            // row, it stays or becomes null, and the rebuild stops after logging.
            if (attempt.Questionnaire != null)
                attempt.Questionnaire = await _questionnaireService.GetQuestionnaireAsync(attempt.Questionnaire.QuestionnaireId);

            if (attempt.Questionnaire == null)
            {
                _logger.LogError("Questionnaire not found");
                return;
            }

            // The timer is held on the attempt and copied onto the fresh questionnaire and, below,
            // onto every refreshed question.
            attempt.Questionnaire.Timer = attempt.Timer;
            await RefreshQuestionsAsync(attempt.Questions);
            await RefreshQuestionsAsync(attempt.OriginalPool);
            await RefreshQuestionsAsync(attempt.NextPoolCache);

            // The last viewed question is re-pointed to the refreshed instance with the same id in
            // attempt.Questions, or to null if that id is gone.
            if (attempt.LastViewedQuestion != null)
            {
                attempt.LastViewedQuestion = attempt.Questions.FirstOrDefault(x => x.QuestionId == attempt.LastViewedQuestion.QuestionId);
            }

            // Replaces each entry in place with a freshly loaded question and links it to this
            // attempt. It carries over the old entry's category, category id, choices and
            // read-only flag, and keeping the old choices keeps which ones were checked.
            async Task RefreshQuestionsAsync(Question[] qArray)
            {
                try
                {
                    if (qArray == null)
                        return;
                    for (int i = 0; i < qArray.Length; i++)
                    {
                        var question = qArray[i];

                        var choices = question.Choices;
                        // A question that no longer loads throws here. The catch logs it and stops
                        // this array, leaving earlier entries refreshed and later ones as they
                        // were.
                        qArray[i] = await _questionService.GetQuestionAsync(question.QuestionId) ?? throw new NullReferenceException();

                        qArray[i].Category = question.Category;
                        qArray[i].QuestionCategoryId = question.QuestionCategoryId;
                        qArray[i].CurrentAttempt = attempt;
                        qArray[i].Choices = choices;
                        qArray[i].ReadOnly = question.ReadOnly;
                        qArray[i].Timer = attempt.Timer;
                    }

                    // HasCorrectAnswer is recomputed from the kept choices: it is true when some
                    // checked choice is a correct one.
                    foreach (var question in qArray)
                    {
                        if (question == null || question.IsAnswered)
                            question.HasCorrectAnswer = question.Choices.Any(x => x != null && x.Checked && x.HasCorrectAnswer);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged by message only and not rethrown, so the rebuild goes on
                    // with the next array.
                    _logger.LogError("Exception: {message}", ex.Message);
                }
            }
        }
    }
}
