/*
 * Declares one asynchronous read of the QuestionnaireQuestionCategory list for a given
 * questionnaire id.
 */
using Welrodex.Models.ContentDatabase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IQuestionnaireQuestionCategoryService
    {
        Task<List<QuestionnaireQuestionCategory>> GetQuestionCategoriesForQuestionnaireIdAsync(Guid questionnaireId);
    }
}
