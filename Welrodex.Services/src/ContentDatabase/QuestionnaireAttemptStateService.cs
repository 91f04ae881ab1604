/*
 * Keeps saved questionnaire attempt states in a SQLite table, which it reaches through the content
 * database access service. It also writes each attempt as JSON to files under the file access
 * service's AttemptStorage folder. Every method first asks for an async connection and does
 * nothing, or returns null, when there is none. Save serializes a QuestionnaireAttempt, updates
 * the matching stored state, and then writes the same JSON to that state's SavedStatePath. It
 * persists through AddUpdateQuestionnaireAttemptStateAsync, which stamps the save time and picks
 * insert or update. Each save waits on the completion source of the previous save before it
 * creates its own.
 */
using System.Linq.Expressions;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Newtonsoft.Json;
using SQLite;
using Task = System.Threading.Tasks.Task;
using TaskCompletionSource = System.Threading.Tasks.TaskCompletionSource;

namespace Welrodex.Services.ContentDatabase;

public class QuestionnaireAttemptStateService : IQuestionnaireAttemptStateService
{
    private IContentDatabaseAccessService _contentDatabaseAccessService;
    private IFileAccessService _fileAccessService;
    
    public QuestionnaireAttemptStateService(IContentDatabaseAccessService contentDatabaseAccessService, IFileAccessService fileAccessService)
    {
        this._contentDatabaseAccessService = contentDatabaseAccessService;
        this._fileAccessService = fileAccessService;
    }

    public async Task AddUpdateQuestionnaireAttemptStateAsync(QuestionnaireAttemptState state)
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection != null)
        {
            // Seconds since the Unix epoch, truncated to int; for example, 1970-01-01 00:01:40 UTC
            // gives 100. The list queries sort newest first by this value.
            state.TimeSaved = (int) System.DateTime.UtcNow.Subtract(new System.DateTime(1970,1,1)).TotalSeconds;
            // This lookup by attempt id decides between UpdateAsync and InsertAsync, so a state
            // whose id is not yet stored is inserted.
            var existing = await this.GetQuestionnaireAttemptStateByIdAsync(state.QuestionnaireAttemptId);
            if (existing != null)
            {
                await connection.UpdateAsync(state);
            } else
            {
                await connection.InsertAsync(state);
            }
        }
    }

    public async Task<QuestionnaireAttemptState?> GetQuestionnaireAttemptStateByIdAsync(System.Guid questionnaireAttemptId)
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection != null)
        {
            return await connection.Table<QuestionnaireAttemptState>()
                .FirstOrDefaultAsync(x => x.QuestionnaireAttemptId == questionnaireAttemptId);
        }

        return null;
    }

    public async Task<System.Collections.Generic.List<QuestionnaireAttemptState>?> GetQuestionnaireAttemptStatesByQuestionnaireIdAsync(
        System.Guid questionnaireId, bool inProgress = true)
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection != null)
        {
            // inProgress defaults to true, so callers that omit it get only in-progress attempts
            // for the questionnaire, newest save first.
            return await connection.Table<QuestionnaireAttemptState>().Where(x => x.QuestionnaireId == questionnaireId && x.InProgress == inProgress)
                .OrderByDescending(x => x.TimeSaved).ToListAsync();
        }

        return null;
    }
    
    public async Task<System.Collections.Generic.List<QuestionnaireAttemptState>?> GetAllQuestionnaireAttemptStatesByQuestionnaireIdAsync(
        System.Guid questionnaireId)
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection != null)
        {
            return await connection.Table<QuestionnaireAttemptState>().Where(x => x.QuestionnaireId == questionnaireId)
                .OrderByDescending(x => x.TimeSaved).ToListAsync();
        }

        return null;
    }

    public async Task<QuestionnaireAttemptState?> GetLastStateInProgress(System.Guid questionnaireId)
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection != null)
        {
            // Returns the most recently saved in-progress state for the questionnaire, or null
            // when there is none.
            return await connection.Table<QuestionnaireAttemptState>().Where(
                    x => x.QuestionnaireId == questionnaireId && x.InProgress)
                .OrderByDescending(x => x.TimeSaved).FirstOrDefaultAsync();
        }

        return null;
    }

    /// <summary>
    ///  Fetches all stored QuestionnaireAttempts.
    /// </summary>
    /// <returns></returns>
    public async Task<System.Collections.Generic.List<QuestionnaireAttemptState>?>
        GetQuestionnaireAttemptStateAll()
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection != null)
        {
            return await connection.Table<QuestionnaireAttemptState>().ToListAsync();
        }

        return null;
    }

    /// <summary>
    /// Deletes all QuestionnaireAttempt states permanently
    /// </summary>
    public async Task DeleteAllAsync()
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection != null)
        {
            // Removes every state row first, then deletes the whole attempt storage folder and its
            // contents recursively.
            await connection.DeleteAllAsync<QuestionnaireAttemptState>();
            
            if (this._fileAccessService.DirectoryExists(_fileAccessService.AttemptStorage))
            {
                this._fileAccessService.DeleteDirectory(_fileAccessService.AttemptStorage, true);
            }
        }
    }

    public async Task DeleteAttemptByAttempt(System.Guid attemptId)
    {
        var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
        if (connection != null)
        {
            // Deletes the row whose primary key is attemptId, then removes that attempt's
            // {AttemptStorage}/{attemptId}.json file if it exists.
            await connection.DeleteAsync<QuestionnaireAttemptState>(attemptId);
            string attemtFilePath = $"{_fileAccessService.AttemptStorage}/{attemptId}.json";
            if (this._fileAccessService.FileExists(attemtFilePath))
            {
                this._fileAccessService.DeleteFile(attemtFilePath);
            }
        }
    }

    /// <summary>
    /// Completion source of the latest Save; it is null until the first save runs and is completed
    /// in that save's finally block.
    /// </summary>
    private TaskCompletionSource<bool> SavePromise { get; set; }
    
    public async Task Save(QuestionnaireAttempt attempt, bool inProgress = true)
    {
        if (!inProgress)
        {
            // A final save (inProgress false) first waits for any save still running, so the
            // lookup below sees the state that save wrote.
            if (SavePromise?.Task is { IsCompleted: false })
            {
                await SavePromise.Task;
            }
        }

        var matchingAttemptState = await GetQuestionnaireAttemptStateByIdAsync(attempt.QuestionnaireAttemptId);
        // Only states that already exist are updated; the row must have been created earlier, for
        // example through AddUpdateQuestionnaireAttemptStateAsync.
        if (matchingAttemptState == null)
        {
            return;
        }
        
        if(SavePromise != null)
            await SavePromise.Task;
        SavePromise = new TaskCompletionSource<bool>();
        try
        {
            // TypeNameHandling.Auto writes $type where the runtime type differs from the declared
            // one, so derived question types can be read back.
            var attemptJson = JsonConvert.SerializeObject(attempt, new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto
            });
            matchingAttemptState.InProgress = inProgress;
            // True when every question is answered or read-only; an attempt with no questions also
            // counts as complete.
            matchingAttemptState.IsComplete = 
                !attempt.Questions.Any(x => x is { IsAnswered: false, ReadOnly: false });
            // An attempt without a questionnaire is stored under Guid.Empty.
            matchingAttemptState.QuestionnaireId = attempt.Questionnaire?.QuestionnaireId ?? Guid.Empty;
            matchingAttemptState.Json = attemptJson;

            // The database row is updated before the file is written; if the write fails, the row
            // still holds the new JSON.
            await AddUpdateQuestionnaireAttemptStateAsync(matchingAttemptState);
            await _fileAccessService.WriteAllTextAsync(matchingAttemptState.SavedStatePath, attemptJson);
        }
        finally
        {
            // Runs even when serializing or writing throws, so a save waiting on this source is
            // always released.
            SavePromise.TrySetResult(true);
        }
    }
}
