/*
 * Declares asynchronous question reads by id, by questionnaire or by
 * QuestionnaireQuestionCategory, plus an add-or-update write that returns a bool. It also declares
 * a random draw of a requested number of questions for a questionnaire.
 */
using Welrodex.Models.ContentDatabase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IQuestionService
    {
        Task<bool> AddUpdateQuestionAsync(Question question);
        Task<Question> GetQuestionAsync(Guid questionId);
        Task<List<Question>> GetRandomQuestionsForQuestionnaireAsync(Questionnaire questionnaire, int numQuestions, bool includeNextPoolQuestions = false);

        Task<List<Question>> GetQuestionsByQuestionnaireAsync(Guid target);
        Task<List<Question>> GetQuestionsByQuestionCategoryAsync(QuestionnaireQuestionCategory questionnaireQuestionCategory, bool randomize = false);
    }
}
