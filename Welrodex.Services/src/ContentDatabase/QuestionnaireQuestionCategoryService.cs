/*
 * Reads a questionnaire's question categories from the content database. Categories whose question
 * count is zero are left out, and the rest are ordered by category order.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using SQLite;
using System.Linq;
using Microsoft.Extensions.Logging;
using Welrodex.Interfaces;
using Welrodex.Utilities;

namespace Welrodex.Services.ContentDatabase
{
    public class QuestionnaireQuestionCategoryService : IQuestionnaireQuestionCategoryService
    {
        private IContentDatabaseAccessService _contentDatabaseAccessService;
        
        public QuestionnaireQuestionCategoryService(IContentDatabaseAccessService contentDatabaseAccessService)
        {
            this._contentDatabaseAccessService = contentDatabaseAccessService;
        }
        
        public async Task<List<QuestionnaireQuestionCategory>> GetQuestionCategoriesForQuestionnaireIdAsync(Guid questionnaireId)
        {
            var connection = await this._contentDatabaseAccessService.GetAsyncConnection();
            // Without a connection it returns an empty list rather than null, so callers can
            // enumerate the result directly.
            if (connection is null) return new List<QuestionnaireQuestionCategory>();
            // Lower QuestionnaireQuestionCategoryOrder values come first.
            return await connection?.Table<QuestionnaireQuestionCategory>().
                Where(qqc => qqc.QuestionnaireId == questionnaireId && qqc.QuestionnaireQuestionCategoryQuestionCount != 0).OrderBy(qc => qc.QuestionnaireQuestionCategoryOrder).ToListAsync();
        }
    }
}
