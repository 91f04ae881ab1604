/*
 * Saves and reads questionnaire attempt states through the shared DataAccessAsync instance, keyed
 * by attempt id. Saving stamps TimeSaved with the current Unix time in whole seconds, then updates
 * the row if one with that attempt id already exists and inserts it otherwise. Every list or
 * "last" query orders by that stamp, newest first, so it decides which attempt counts as most
 * recent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WELRODEX.Data.Models;

namespace WELRODEX.Data.Lib
{
    public static class QuestionnaireAttemptStateLib
    {
        public static async Task<Guid> AddUpdateQuestionnaireAttemptStateAsync(QuestionnaireAttemptState state)
        {
            //Update timesaved to current time
            state.TimeSaved = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;

            // The attempt id must be set before saving, because the result of looking it up
            // decides between update and insert.
            if (await GetQuestionnaireAttemptStateByIdAsync(state.QuestionnaireAttemptId) != null)
            {
                await DataAccessAsync.Instance.UpdateAsync(state);
            }
            else
            {
                await DataAccessAsync.Instance.InsertAsync(state);
            }

            return state.QuestionnaireAttemptId;
        }

        public static async Task<QuestionnaireAttemptState> GetQuestionnaireAttemptStateByIdAsync(Guid questionnaireAttemptId)
        {
            return await DataAccessAsync.Instance.Table<QuestionnaireAttemptState>().Where(x => x.QuestionnaireAttemptId == questionnaireAttemptId).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Because inProgress defaults to true, a caller that omits it gets only unfinished
        /// attempts; pass false for finished ones.
        /// </summary>
        public static async Task<List<QuestionnaireAttemptState>> GetQuestionnaireAttemptStatesByQuestionnaireIdAsync(Guid questionnaireId, bool inProgress = true)
        {
            return await DataAccessAsync.Instance.Table<QuestionnaireAttemptState>().Where(x => x.QuestionnaireId == questionnaireId && x.InProgress == inProgress).OrderByDescending(x => x.TimeSaved).ToListAsync();
        }

        public static async Task<List<QuestionnaireAttemptState>> GetAllQuestionnaireAttemptStatesByQuestionnaireIdAsync(Guid questionnaireId)
        {
            return await DataAccessAsync.Instance.Table<QuestionnaireAttemptState>().Where(x => x.QuestionnaireId == questionnaireId).OrderByDescending(x => x.TimeSaved).ToListAsync();
        }

        /// <summary>
        /// Searches across all questionnaires and returns null when no attempt is in progress.
        /// </summary>
        public static async Task<QuestionnaireAttemptState> GetLastStateInProgress()
        {
            return await DataAccessAsync.Instance.Table<QuestionnaireAttemptState>().Where(x => x.InProgress).OrderByDescending(x => x.TimeSaved).FirstOrDefaultAsync();
        }

        public static async Task ClearAllAsync()
        {
            // No filter is applied, so every saved state for every questionnaire is removed.
            await DataAccessAsync.Instance.ExecuteAsync("DELETE FROM QuestionnaireAttemptState");
        }
    }
}
