/*
 * Loads and saves questionnaires in the content database and assembles the questions a quiz
 * presents, either per linked question category or for the whole questionnaire, through the
 * injected question and category services. GetQuestionnaireAsync fills an empty question list
 * once, then attaches answer data to every question in it. Pool filtering removes questions that
 * another question names as its next pool question. Questionnaire state and remaining attempts are
 * derived from stored scores and attempt-state rows, with scores consulted first.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Utilities;

namespace Welrodex.Services.ContentDatabase;

public class QuestionnaireService : IQuestionnaireService
{
    #region Private Variables
    
    private IAppSettingsService _appSettingsService;
    private IContentDatabaseAccessService _contentDatabaseAccessService;
    private IQuestionService _questionService;
    private IQuestionnaireAttemptStateService _questionnaireAttemptStateService;
    private IQuestionnaireQuestionCategoryService _questionnaireQuestionCategoryService;
    private IQuestionCategoryService _questionCategoryService;
    private IQuestionnaireScoreService _questionnaireScoreService;
    
    #endregion
    
    #region Constructors

    public QuestionnaireService(IAppSettingsService appSettingsService,
        IContentDatabaseAccessService contentDatabaseAccessService, IQuestionService questionService,
        IQuestionnaireAttemptStateService questionnaireAttemptStateService,
        IQuestionnaireQuestionCategoryService questionnaireQuestionCategoryService, 
        IQuestionCategoryService questionCategoryService, 
        IQuestionnaireScoreService questionnaireScoreService)
    {
        _appSettingsService = appSettingsService;
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _questionService = questionService;
        _questionnaireAttemptStateService = questionnaireAttemptStateService;
        _questionnaireQuestionCategoryService = questionnaireQuestionCategoryService;
        _questionCategoryService = questionCategoryService;
        _questionnaireScoreService = questionnaireScoreService;
    }

    #endregion
    
    #region Public Methods

    /// <summary>
    /// Uses the synchronous connection and returns null when it is unavailable or when no row
    /// matches; questions are not loaded here.
    /// </summary>
    public Questionnaire? GetQuestionnaire(Guid target)
    {
        SQLite.SQLiteConnection? db = _contentDatabaseAccessService.GetConnection();

        return db?.Table<Questionnaire>().FirstOrDefault(x => x.QuestionnaireId == target);
    }

    public async Task<Questionnaire?> GetQuestionnaireForAttemptAsync(QuestionnaireAttempt attempt)
    {
        // Goes through GetQuestionnaireAsync, so the returned questionnaire has its question list
        // filled and answer data attached the same way.
        return await GetQuestionnaireAsync(attempt.QuestionnaireId);
    }

    public async Task<Questionnaire?> GetQuestionnaireAsync(Guid target)
    {
        SQLite.SQLiteAsyncConnection? db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return null;
        }

        Questionnaire? questionnaire = await db.Table<Questionnaire>().FirstOrDefaultAsync(x => x.QuestionnaireId == target);

        if (questionnaire == null)
        {
            return null;
        }

        // Collects each question after its answer data is attached, then replaces the
        // questionnaire's list with it in the same order.
        List<Question> questionWithAnswerOptions = new List<Question>();
        
        // Only get the questions once the date has been established so the changes will be saved (randomization should be consistent)
        if (questionnaire.Questions.Count == 0) {
            // query database for questionnaire and question category objects to get a list of only the questions that should be scored
            // need to get these more specific questions and add them to the list
            List<QuestionnaireQuestionCategory> questionCategoriesForQuestionnaire = await _questionnaireQuestionCategoryService.GetQuestionCategoriesForQuestionnaireIdAsync(questionnaire.QuestionnaireId);

            // A null or empty category list falls through to loading every question of the
            // questionnaire, unshuffled and untrimmed.
            if (questionCategoriesForQuestionnaire is {Count: > 0})
            {
                foreach (QuestionnaireQuestionCategory questionnaireQuestionCategory in questionCategoriesForQuestionnaire)
                {
                    // The question service already shuffles and trims each category to its
                    // configured count, so each category contributes its own count, in link order.
                    List<Question> questionsByCategory =
                        await _questionService.GetQuestionsByQuestionCategoryAsync(questionnaireQuestionCategory, questionnaire.RandomizeQuestions);
                    
                    if (questionsByCategory.Count == 0)
                    {
                        continue;
                    }
                    
                    // This second shuffle runs under the same condition and only reorders within
                    // one category; the category blocks stay in link order.
                    if (questionnaire.RandomizeQuestions && !_appSettingsService.QuestionnaireShowAllQuestions)
                    {
                        questionsByCategory = ShuffleUtility.Shuffle(questionsByCategory);
                    }

                    questionnaire.Questions.AddRange(questionsByCategory);
                }
            }
            else
            {
                List<Question> questions = await _questionService.GetQuestionsByQuestionnaireAsync(questionnaire.QuestionnaireId);
                questionnaire.Questions = questions;
            }
        }
        
        // Search answer choices for each question in the list
        foreach (Question question in questionnaire.Questions)
        {
            // Questions already present on the questionnaire also get their answer data reloaded
            // here. ApplicationSpecific and unlisted types throw, which aborts the whole load.
            switch (question.Type)
            {
                case QuestionTypes.SingleChoice:
                case QuestionTypes.MultipleChoice:
                case QuestionTypes.OrderedMultipleChoice:
                    var multipleChoiceQuestion = await db.Table<MultipleChoiceQuestion>()
                        .FirstOrDefaultAsync(x => x.MultipleChoiceQuestionId == question.QuestionId);

                    question.MultipleChoiceQuestion = multipleChoiceQuestion;
                    break;
                case QuestionTypes.Matching:
                case QuestionTypes.Sequencing:
                    List<MatchingQuestionChoice> matchingQuestionChoices = await db
                        .Table<MatchingQuestionChoice>()
                        .Where(x => x.MatchingQuestionChoiceQuestionId == question.QuestionId)
                        .ToListAsync();

                    question.MatchingQuestionChoices = matchingQuestionChoices;
                    break;
                case QuestionTypes.ApplicationSpecific:
                default:
                    throw new Exception();
            }
            
            questionWithAnswerOptions.Add(question);
        }
        
        questionnaire.Questions = questionWithAnswerOptions;
        
        return questionnaire;
    }
    
    public async Task<Questionnaire?> GetQuestionnaireByNameAsync(string name)
    {
        SQLite.SQLiteAsyncConnection? db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return null;
        }

        // With duplicate names, whichever matching row the query yields first is returned.
        Questionnaire? questionnaire = await db.Table<Questionnaire>().FirstOrDefaultAsync(x => x.QuestionnaireName == name);

        return questionnaire;
    }
    
    public async Task<int> GetQuestionCountAsync(Guid questionnaireId)
    {
        SQLite.SQLiteAsyncConnection? db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return 0;
        }

        // Counts every question row of the questionnaire, regardless of category limits or pool
        // chains, so it can exceed the number GetQuestionsByQuestionnaireIdAsync returns.
        int questionCount = await db.Table<Question>().CountAsync(x => x.QuestionQuestionnaireId == questionnaireId);

        return questionCount;
    }

    public async Task<List<Questionnaire>?> GetAllQuestionnairesAsync()
    {
        SQLite.SQLiteAsyncConnection? db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            // An unavailable connection yields an empty list rather than null.
            return new List<Questionnaire>();
        }

        List<Questionnaire> questionnaires = await db.Table<Questionnaire>().ToListAsync();

        return questionnaires;
    }
    
    /// <summary>
    /// Grabs the top questions from the list based on question categories.
    /// </summary>
    public async Task<IEnumerable<Question>> GetQuestionsByQuestionnaireIdAsync(Guid questionnaireId)
    {
        SQLite.SQLiteAsyncConnection? connection = await _contentDatabaseAccessService.GetAsyncConnection();
        
        if (connection == null)
        {
            return new List<Question>();
        }
        
        // Get a list of questionnaire question category objects so we know which questions to retrieve
        List<QuestionnaireQuestionCategory> questionCategories = await _questionnaireQuestionCategoryService.GetQuestionCategoriesForQuestionnaireIdAsync(questionnaireId);

        // With category links, questions are gathered per category, untrimmed and unshuffled, and
        // each is tagged with its category and link row before pool filtering.
        if (questionCategories.Count > 0)
        {
            List<Question> questions = new();

            foreach (QuestionnaireQuestionCategory questionnaireCategory in questionCategories)
            {
                List<Question> questionsByCategory = await connection.Table<Question>()
                    .Where(x => x.QuestionQuestionnaireId == questionnaireCategory.QuestionnaireId && x.QuestionCategoryId  == questionnaireCategory.QuestionCategoryId)
                    .ToListAsync();

                if (questionsByCategory.Count > 0)
                {
                    // The category lookup happens only for categories that matched at least one
                    // question.
                    QuestionCategory questionCategory = await _questionCategoryService.GetQuestionCategoryAsync(questionnaireCategory.QuestionCategoryId);

                    foreach (Question question in questionsByCategory)
                    {
                        question.Category = questionCategory;
                        question.QuestionnaireQuestionCategory = questionnaireCategory;
                    }

                    questions.AddRange(questionsByCategory);
                }
            }
            
            IEnumerable<Question>? topQuestions = await GetTopQuestions(questions);
            
            // GetTopQuestions returns null for an empty input, which becomes an empty list here.
            return topQuestions ?? new List<Question>();
        }
        else
        {
            // Without category links, all questions of the questionnaire are taken by comparing
            // ids in their text form ignoring case, then pool-filtered.
            IEnumerable<Question>? topQuestions = await GetTopQuestions(await connection.Table<Question>()
                .Where(q => q.QuestionQuestionnaireId.ToString().Equals(questionnaireId.ToString(), StringComparison.CurrentCultureIgnoreCase))
                .ToListAsync());

            return topQuestions ?? new List<Question>();
        }
    }
    
    /// <summary>
    /// Returns null for an empty list. Otherwise it returns a lazily evaluated sequence that drops
    /// every question whose id appears as some question's NextPoolQuestionId; with A pointing to B
    /// and C pointing to no listed question, it yields A and C.
    /// </summary>
    private static async Task<IEnumerable<Question>?> GetTopQuestions(List<Question> questions)
    {
        if (questions.Count == 0)
        {
            return null;
        }
        
        List<Guid> categoryPoolIds = questions
            .Select(x => x.NextPoolQuestionId)
            .ToList();
        
        return await Task.FromResult(questions.Where(q => !categoryPoolIds.Contains(q.QuestionId)));
    }
    
    public async Task<bool> AddUpdateQuestionnaireAsync(Questionnaire questionnaire)
    {
        SQLite.SQLiteAsyncConnection? db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return false;
        }

        Questionnaire? target = await db.Table<Questionnaire>().FirstOrDefaultAsync(x => x.QuestionnaireId == questionnaire.QuestionnaireId);
        // Looks up by id first: no row means insert, otherwise update. The result is true when at
        // least one row was affected.
        return target == null ? (await db.InsertAsync(questionnaire) > 0) : (await db.UpdateAsync(questionnaire) > 0);
    }

    public async Task KillAllAttempts(Guid targetQuestionnaire)
    {
        if (_appSettingsService.AppType == ApplicationSetting.ApplicationType.Module)
        {
            // Do not attempt to kill questionnaires for the module type as it is subject to be opened and closed at will.
            return;
        }
        
        SQLite.SQLiteAsyncConnection? db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return;
        }

        // Removes every attempt-state row for the questionnaire, whether or not it is in progress.
        await db.Table<QuestionnaireAttemptState>().Where(x => x.QuestionnaireId == targetQuestionnaire).DeleteAsync();
    }

    /// <summary>
    /// Checks in a fixed order: a passing score gives Passed, an in-progress attempt gives
    /// InProgress, any other recorded score gives Failed, and any remaining attempt-state rows give
    /// InProgress. For example, scores 40 and 55 against a passing score of 70 with an in-progress
    /// attempt give InProgress; without that attempt they give Failed.
    /// </summary>
    public async Task<QuestionnaireState> GetQuestionnaireStateAsync(Questionnaire target)
    {
        // get scores by questionnaire id
        List<QuestionnaireScore>? scores = await _questionnaireScoreService.GetAllScoresForQuestionnaireAsync(target.QuestionnaireId);
            
        // A null score list returns Blank before attempt states are looked at. A score equal to
        // the passing score counts as passing in the next check.
        if (scores == null)
        {
            return QuestionnaireState.Blank;
        }
            
        // if scores has a score that is greater than passing score return Passed
        if (scores.Any(s => s.Score >= target.QuestionnairePassingScore))
        {
            return QuestionnaireState.Passed;
        }

        // check if there is an attempt state
        List<QuestionnaireAttemptState>? attemptStates = await _questionnaireAttemptStateService.GetAllQuestionnaireAttemptStatesByQuestionnaireIdAsync(target.QuestionnaireId);

        if (attemptStates != null)
        {
            if (attemptStates.Any(a => a.InProgress))
            {
                // has an attempt state that is inProgress true
                return QuestionnaireState.InProgress;
            }
        }

        // Reached only when every recorded score is below passing and no attempt is in progress.
        if (scores.Count > 0)
        {
            return QuestionnaireState.Failed;
        }

        // Attempt states that exist, none of them in progress, still count as InProgress when no
        // score has been recorded.
        if (attemptStates is {Count: > 0})
        {
            return QuestionnaireState.InProgress;
        }

        return QuestionnaireState.Blank;
    }

    public async Task<int> GetNumberOfAttemptsRemainingAsync(Questionnaire questionnaire)
    {
        List<QuestionnaireScore>? scores = await _questionnaireScoreService.GetAllScoresForQuestionnaireAsync(questionnaire.QuestionnaireId);
        
        // Returns -1 when there are no scores or when the questionnaire sets no positive fail
        // limit.
        if (scores == null || scores.Count <= 0 || questionnaire.QuestionnaireMaxFails <= 0)
        {
            return -1;
        }
        
        // Only scores below passing count as failures, and the remainder is the fail limit minus
        // failures, floored at 0. A limit of 3 with scores 50, 80 and 60 against passing 70 gives
        // 3 − 2 = 1; a limit of 2 with three failures gives 0.
        List<QuestionnaireScore> filteredScores = scores.Where(x => x.Score < questionnaire.QuestionnairePassingScore).ToList();

        var numFailed = questionnaire.QuestionnaireMaxFails - filteredScores.Count;

        return numFailed < 0 ? 0 : numFailed;
        
    }
    
    #endregion
}
