/*
 * Stores and queries QuestionnaireScore rows in the content database, with both synchronous
 * (GetConnection) and asynchronous (GetAsyncConnection) forms. The highest-score lookups sort by
 * Score descending and return the first row that passes a pre-test or post-test filter. The
 * overall score is either the rounded average of each questionnaire's best score or the single
 * highest non-pre-test score, depending on the ScoreIsOverall app setting. Without a connection,
 * most methods return null or do nothing, while some return an empty list or false.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using SQLite;
using System.Linq;

namespace Welrodex.Services.ContentDatabase;

public sealed class QuestionnaireScoreService : IQuestionnaireScoreService
{
    private IAppSettingsService _appSettingsService;
    private IContentDatabaseAccessService _contentDatabaseAccessService;

    public QuestionnaireScoreService(IAppSettingsService appSettingsService, IContentDatabaseAccessService contentDatabaseAccessService)
    {
        this._appSettingsService = appSettingsService;
        this._contentDatabaseAccessService = contentDatabaseAccessService;
    }
    
    /// <summary>
    /// Adds new questionnaire score item
    /// </summary>
    /// <param name="questionnaireScore">questionnaire score item</param>
    public void AddQuestionnaireScore(QuestionnaireScore questionnaireScore)
    {
        var connection = this._contentDatabaseAccessService.GetConnection();
        if (connection == null)
        {
            return;
        }
        // An empty id marks a new score: it gets a fresh Guid and is inserted. Any other id is
        // treated as an existing row and updated.
        if (questionnaireScore.QuestionnaireScoreId.Equals(Guid.Empty))
        {
            questionnaireScore.QuestionnaireScoreId = Guid.NewGuid();
            connection.Insert(questionnaireScore);
        }
        else
        {
            connection.Update(questionnaireScore);
        }
    }
    
    /// <summary>
    /// Adds new questionnaire score item
    /// </summary>
    /// <param name="questionnaireScore">questionnaire score item</param>
    public async Task AddQuestionnaireScoreAsync(QuestionnaireScore questionnaireScore)
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null)
        {
            return;
        }
        // Unlike the synchronous version, this one looks the id up and keeps it as given, so a new
        // score with an empty id is inserted as-is.
        var existingScore = connection.Table<QuestionnaireScore>().FirstOrDefaultAsync(x => x.QuestionnaireScoreId == questionnaireScore.QuestionnaireScoreId);
        if (await existingScore == null)
        {
            await connection.InsertAsync(questionnaireScore);
        }
        else
        {
            await connection.UpdateAsync(questionnaireScore);
        }
    }
    
    /// <summary>
    /// Deletes questionnaire score item
    /// </summary>
    /// <param name="questionnaireScore">questionnaire score item</param>
    public void DeleteQuestionnaireScore(QuestionnaireScore questionnaireScore)
    {
        var connection = this._contentDatabaseAccessService.GetConnection();
        if (connection == null)
        {
            return;
        }
        connection.Delete(questionnaireScore);
    }

    /// <summary>
    /// Checks if a questionnaire score item exists
    /// </summary>
    /// <param name="questionnaireScore">questionnaire score item</param>
    /// <returns>boolean value</returns>
    public bool QuestionnaireScoreExists(QuestionnaireScore questionnaireScore)
    {
        var connection = this._contentDatabaseAccessService.GetConnection();
        if (connection == null)
        {
            return false;
        }
        // Existence is checked by id alone; the other fields are not compared.
        return connection.Table<QuestionnaireScore>().FirstOrDefault(x => x.QuestionnaireScoreId == questionnaireScore.QuestionnaireScoreId) != null;
    }

    /// <summary>
    /// Returns the highest recorded QuestionnaireScore
    /// </summary>
    /// <returns>QuestionnaireScore whiach is the highest score</returns>
    public QuestionnaireScore GetHighestRecordedQuestionnaireScore()
    {
        var connection = this._contentDatabaseAccessService.GetConnection();
        // Sorting first makes the filtered FirstOrDefault return the highest non-pre-test score;
        // it returns null without a connection or a match.
        return connection?.Table<QuestionnaireScore>().OrderByDescending(x => x.Score).FirstOrDefault(x => !x.IsPreTest);
    }
    
    public async Task<QuestionnaireScore> GetHighestRecordedQuestionnaireScoreByQuestionnaire(System.Guid questionnaireId)
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null)
        {
            return null;
        }
        // Same rule as the method above, limited to one questionnaire.
        return await connection.Table<QuestionnaireScore>().Where(x => x.QuestionnaireId == questionnaireId).OrderByDescending(x => x.Score).FirstOrDefaultAsync(x => !x.IsPreTest);
    }

    /// <summary>
    /// Returns the highest recorded Pre Test Score
    /// </summary>
    /// <returns></returns>
    public QuestionnaireScore GetHighestRecordedPreTestScore()
    {
        var connection = this._contentDatabaseAccessService.GetConnection();
        // Highest score among pre-test rows only.
        return connection?.Table<QuestionnaireScore>().OrderByDescending(x => x.Score).FirstOrDefault(x => x.IsPreTest == true);
    }
    
    /// <summary>
    /// Returns the highest recorded post test score
    /// </summary>
    /// <returns></returns>
    public QuestionnaireScore GetHighestRecordedPostTestScore()
    {
        var connection = this._contentDatabaseAccessService.GetConnection();
        // Highest score among post-test rows only.
        return connection?.Table<QuestionnaireScore>().OrderByDescending(x => x.Score).FirstOrDefault(x => x.IsPostTest == true);
    }

    /// <summary>
    /// Returns true if the highest recorded QuestionnaireScore has already been sent.
    /// </summary>
    /// <returns></returns>
    public bool HighestRecordedAssessmentScoreHasBeenSent()
    {
        // Looks at the highest score of any kind, pre-test included; with no connection or no rows
        // the result is false.
        var qs = this._contentDatabaseAccessService.GetConnection()?.Table<QuestionnaireScore>().OrderByDescending(x => x.Score).FirstOrDefault();
        return qs is { ScoreSent: true };
    }

    // Marks the first recorded QuestionnaireScore as sent, creating an empty score if none exists.
    public void MarkFirstRecordedAssessmentScoreAsSent()
    {
        // Takes the first row in table order, not the highest score.
        var firstScore = this._contentDatabaseAccessService.GetConnection()?.Table<QuestionnaireScore>().FirstOrDefault();
        // With no rows, a zero score with an empty id is created, so AddQuestionnaireScore gives
        // it a new id and inserts it.
        firstScore ??= new QuestionnaireScore() { Score = 0f };
        firstScore.ScoreSent = true;
        this.AddQuestionnaireScore(firstScore);
    }

    /// <summary>
    /// Deletes all Questionnaire Scores
    /// </summary>
    public void DeleteAll()
    {
        // Does nothing when there is no connection.
        this._contentDatabaseAccessService.GetConnection()?.DeleteAll<QuestionnaireScore>();
    }
    
    /// <summary>
    /// Deletes all Questionnaire Scores
    /// </summary>
    public async Task DeleteAllAsync()
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null)
        {
            return;
        }
        await connection.DeleteAllAsync<QuestionnaireScore>();
    }

    /// <summary>
    /// Deletes all Questionnaire Scores by Category
    /// </summary>
    /// <param name="categoryId">Category Id</param>
    /// <returns></returns>
    public async Task DeleteAllByCategoryAsync(Guid categoryId)
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null)
        {
            return;
        }
        // Rows with a null CategoryId are never deleted.
        await connection.Table<QuestionnaireScore>().Where(x => x.CategoryId != null && x.CategoryId == categoryId).DeleteAsync();
    }

    /// <summary>
    /// Gets all scores for a specific questionnaire
    /// </summary>
    /// <param name="questionnaireId">The Id of the questionnaire</param>
    /// <returns></returns>
    public async Task<List<QuestionnaireScore>> GetAllScoresForQuestionnaire(System.Guid questionnaireId)
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        // Returns an empty list without a connection, while GetAllScoresForQuestionnaireAsync
        // returns null in that case.
        if (connection is null) return new List<QuestionnaireScore>();
        return await connection?.Table<QuestionnaireScore>().Where(x => x.QuestionnaireId == questionnaireId)
            .ToListAsync();
    }

    /// <summary>
    /// Gets all scores for a specific questionnaire
    /// </summary>
    /// <param name="questionnaireId">The Id of the questionnaire</param>
    /// <returns></returns>
    public async Task<List<QuestionnaireScore>> GetAllScoresForQuestionnaireAsync(System.Guid questionnaireId)
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null) return null;
        return await connection.Table<QuestionnaireScore>()
            .Where(x => x.QuestionnaireId == questionnaireId).ToListAsync();
    }

    public async Task<List<QuestionnaireScore>> GetAllHighestRecordedQuestionnaireScoresAsync()
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null) return null;
        // The subquery finds each questionnaire's maximum score, and the join keeps rows that
        // equal it. The outer GROUP BY then keeps one row per questionnaire when scores tie; for
        // example, scores 60, 80 and 80 give one row with 80.
        return await connection.QueryAsync<QuestionnaireScore>(
            "SELECT qs.* FROM QuestionnaireScore qs " +
            "INNER JOIN (" +
            "SELECT QuestionnaireId, MAX(Score) as MaxScore FROM QuestionnaireScore GROUP BY QuestionnaireId" +
            ") a ON  qs.QuestionnaireId = a.QuestionnaireId AND qs.Score = a.MaxScore " +
            "GROUP BY qs.QuestionnaireId");
    }
    
    private async Task<float> CalculateOverallExamsScore()
    {
        var scores = await this.GetAllHighestRecordedQuestionnaireScoresAsync();
        // With no stored scores the overall score is 0, whichever mode is set.
        if (scores == null || scores.Count <= 0) return 0;
        if (!this._appSettingsService.ScoreIsOverall)
        {
            // When the setting is off, the result is the single highest non-pre-test score across
            // all questionnaires.
            return this.GetHighestRecordedQuestionnaireScore()?.Score ?? 0;
        }
        // Averages each questionnaire's best score and rounds; for example, 70, 85 and 90 give 245
        // / 3 ≈ 81.67, which rounds to 82. Midpoints round to even by default, so 82.5 becomes 82.
        return (float) System.Math.Round(scores.Sum(x => x.Score) / (scores.Count));
    }
    
    public async Task<float> GetOverallExamsScore()
    {
        return await CalculateOverallExamsScore();
    }

    public async Task<QuestionnaireScore?> GetQuestionnaireScoreByQuestionnaireId(System.Guid questionnaireId)
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null)
        {
            return null;
        }

        // Returns the first stored row for the questionnaire, which is not necessarily its highest
        // score.
        return await connection.Table<QuestionnaireScore>().FirstOrDefaultAsync(q =>
            q.QuestionnaireId == questionnaireId);
    }
    
    public async Task<List<QuestionnaireScore>> GetAllQuestionnaireScoresAsync()
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null)
        {
            return new List<QuestionnaireScore>();
        }

        return await connection.Table<QuestionnaireScore>().ToListAsync();
    }

    /// <summary>
    /// Returns the questionnaire score recorded for a questionnaire attempt
    /// </summary>
    /// <param name="questionnaireAttemptId">Questionnaire attempt Id to be used</param>
    /// <returns>The matching score, or null if none is found</returns>
    public async Task<QuestionnaireScore?> GetByQuestionnaireAttemptId(System.Guid questionnaireAttemptId)
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null)
        {
            return null;
        }
        // Looks up the score by attempt id and returns null when no score was recorded for that
        // attempt.
        return await connection.Table<QuestionnaireScore>().FirstOrDefaultAsync(x => x.QuestionnaireAttemptId == questionnaireAttemptId);
    }
}
