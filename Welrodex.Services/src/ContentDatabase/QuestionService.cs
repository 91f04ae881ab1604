/*
 * Reads and writes Question rows in the content database through connections obtained from the
 * access service, and builds question lists for quizzes. Single-question reads attach
 * type-specific answer data: one multiple-choice row for the choice types, or a list of matching
 * choice rows for matching and sequencing types. List reads filter by questionnaire, and
 * optionally by category. They shuffle only when the questionnaire asks for randomization and the
 * show-all setting is off, and they trim to a configured count unless show-all is on. Pool reads
 * drop any question that another question names as its next pool question.
 */
using System.Linq.Expressions;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Utilities;

namespace Welrodex.Services.ContentDatabase;

public class QuestionService : IQuestionService
{
    #region Private Variables

    private IAppSettingsService _appSettingsService;
    private IContentDatabaseAccessService _contentDatabaseAccessService;

    #endregion

    #region Constructors

    public QuestionService(IAppSettingsService appSettingsService, IContentDatabaseAccessService contentDatabaseAccessService)
    {
        _appSettingsService = appSettingsService;
        _contentDatabaseAccessService = contentDatabaseAccessService;
    }

    #endregion
    
    #region Private Methods

    /// <summary>
    /// Checks for an existing row over the synchronous connection. When that connection is
    /// unavailable it reports false, so AddUpdateQuestionAsync then takes the insert path.
    /// </summary>
    private bool Exists(Guid target)
    {
        SQLite.SQLiteConnection? db = _contentDatabaseAccessService.GetConnection();

        if (db == null)
        {
            return false;
        }

        return db.Table<Question>().Any(x => x.QuestionId == target);
    }

    #endregion
    
    #region Public Methods

    /// <summary>
    /// Inserts when no row with the question's id exists and updates otherwise. True means the
    /// chosen operation reported at least one affected row; false covers a missing async connection
    /// or zero rows.
    /// </summary>
    public async Task<bool> AddUpdateQuestionAsync(Question question)
    {
        SQLite.SQLiteAsyncConnection? db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return false;
        }

        if (!Exists(question.QuestionId))
        {
            int result = await db.InsertAsync(question);
            return result > 0;
        }
        else
        {
            int result = await db.UpdateAsync(question);
            return result > 0;
        }
    }

    public async Task<Question?> GetQuestionAsync(Guid target)
    {
        SQLite.SQLiteAsyncConnection? connection = await _contentDatabaseAccessService.GetAsyncConnection();

        if (connection == null)
        {
            return null;
        }

        var question =
            await connection.Table<Question>().FirstOrDefaultAsync(x => x.QuestionId == target);

        if (question == null)
        {
            return null;
        }

        // Answer data lives in separate tables keyed by the question id. ApplicationSpecific and
        // any unlisted type throw instead of returning a question without its answer data.
        switch (question.Type)
        {
            case QuestionTypes.SingleChoice:
            case QuestionTypes.MultipleChoice:
            case QuestionTypes.OrderedMultipleChoice:
                // All three choice types share a single MultipleChoiceQuestion row whose id equals
                // the question id; the property stays null when no such row exists.
                MultipleChoiceQuestion? multipleChoiceQuestion = await connection.Table<MultipleChoiceQuestion>()
                    .FirstOrDefaultAsync(x => x.MultipleChoiceQuestionId == question.QuestionId);

                question.MultipleChoiceQuestion = multipleChoiceQuestion;

                break;
            case QuestionTypes.Matching:
            case QuestionTypes.Sequencing:
                List<MatchingQuestionChoice> matchingQuestionChoices = await connection.Table<MatchingQuestionChoice>()
                    .Where(x => x.MatchingQuestionChoiceQuestionId == question.QuestionId)
                    .ToListAsync();

                question.MatchingQuestionChoices = matchingQuestionChoices;
                break;
            case QuestionTypes.ApplicationSpecific:
            default:
                throw new Exception();
        }

        return question;
    }

    /// <summary>
    /// Generates a list of random questions from the database based on the quiz and count provided
    /// </summary>
    /// <param name="questionnaire">Target quiz to retrieve questions from</param>
    /// <param name="numQuestions">The number of questions</param>
    public async Task<List<Question>> GetRandomQuestionsForQuestionnaireAsync(Questionnaire questionnaire, int numQuestions, 
        bool includeNextPoolQuestions = false)
    {
        SQLite.SQLiteAsyncConnection? db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return new List<Question>();
        }

        List<Question> question = await db.Table<Question>()
            .Where(x => x.QuestionQuestionnaireId == questionnaire.QuestionnaireId).ToListAsync();

        // Shuffling is skipped when the show-all setting is on, so the questions keep the order
        // the query returned.
        if (questionnaire.RandomizeQuestions && !_appSettingsService.QuestionnaireShowAllQuestions)
        {
            question = ShuffleUtility.Shuffle(question);
        }

        // Normal Quiz
        if (!includeNextPoolQuestions)
        {
            // Takes the first min(numQuestions, count) entries: 10 questions with numQuestions 4
            // gives 4, and with 20 gives all 10. This path trims even when show-all is on, and a
            // negative numQuestions makes GetRange throw.
            return question.ToList().GetRange(0, Math.Min(numQuestions, question.Count));
        }
        
        // Category Pool Quiz
        List<Guid> poolIds = question.Select(question => question.NextPoolQuestionId).ToList();
        // Keeps only questions that no question points to through NextPoolQuestionId, preserving
        // the shuffled order; with A pointing to B and B pointing to C, only A remains.
        var secondaryQuestions = question.Where(question => !poolIds.Contains(question.QuestionId))
            .ToList();

        // With show-all on, every pool head is returned; otherwise the heads are cut to
        // numQuestions the same way as the normal path.
        return _appSettingsService.QuestionnaireShowAllQuestions ? secondaryQuestions : secondaryQuestions.ToList().GetRange(0, Math.Min(numQuestions, secondaryQuestions.Count));
    }

    public async Task<List<Question>> GetQuestionsByQuestionnaireAsync(Guid target)
    {
        try
        {
            SQLite.SQLiteAsyncConnection? db = await _contentDatabaseAccessService.GetAsyncConnection();

            if (db == null)
            {
                return new List<Question>();
            }

            List<Question> question = await db.Table<Question>().Where(x => x.QuestionQuestionnaireId == target).ToListAsync();

            return question;
        }
        catch (Exception e)
        {
            // Writes the message and stack trace to the console, then rethrows with the original
            // stack so callers still see the failure.
            Console.WriteLine(e.Message);
            Console.WriteLine(e.StackTrace);
            throw;
        }
    }
    
    public async Task<List<Question>> GetQuestionsByQuestionCategoryAsync(QuestionnaireQuestionCategory questionnaireQuestionCategory, bool randomize = false)
    {
        try
        {
            SQLite.SQLiteAsyncConnection? connection = await _contentDatabaseAccessService.GetAsyncConnection();

            if (connection == null)
            {
                return new List<Question>();
            }

            // The category row supplies the object and id stamped onto every returned question
            // below.
            QuestionCategory questionCategory = await connection.Table<QuestionCategory>().FirstOrDefaultAsync(x => x.QuestionCategoryId == questionnaireQuestionCategory.QuestionCategoryId);

            List<Question> questionList = await connection.Table<Question>().Where(x =>
                x.QuestionQuestionnaireId == questionnaireQuestionCategory.QuestionnaireId &&
                x.QuestionCategoryId == questionnaireQuestionCategory.QuestionCategoryId).ToListAsync();

            Questionnaire questionnaire = await connection.Table<Questionnaire>()
                .FirstOrDefaultAsync(x => x.QuestionnaireId == questionnaireQuestionCategory.QuestionnaireId);

            // The stored questionnaire's flag decides shuffling, again only when show-all is off.
            if (questionnaire.RandomizeQuestions && !_appSettingsService.QuestionnaireShowAllQuestions)
            {
                questionList = ShuffleUtility.Shuffle(questionList);
            }

            foreach (Question question in questionList)
            {
                question.Category = questionCategory;
                question.QuestionCategoryId = questionCategory.QuestionCategoryId;
            }

            // Without show-all the list is cut to the category's configured question count; a
            // count of 5 over 12 matching questions returns the first 5, and over 3 returns all 3.
            return _appSettingsService.QuestionnaireShowAllQuestions ? 
                questionList : 
                questionList.GetRange(0, Math.Min(questionnaireQuestionCategory.QuestionnaireQuestionCategoryQuestionCount, questionList.Count));
        }
        catch (Exception e)
        {
            // Only the message is logged here before the exception is rethrown.
            Console.WriteLine(e.Message);
            throw;
        }
    }
    
    #endregion
}
