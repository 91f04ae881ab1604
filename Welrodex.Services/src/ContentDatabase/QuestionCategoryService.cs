/*
 * Reads QuestionCategory rows from the content database, either by id or by the category id a
 * Question carries. Both lookups return null when there is no connection or no matching row.
 */
using System;
using System.Threading.Tasks;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Services.ContentDatabase
{
    public class QuestionCategoryService : IQuestionCategoryService
    {
        private IContentDatabaseAccessService _contentDatabaseAccessService;
        public QuestionCategoryService(IContentDatabaseAccessService contentDatabaseAccessService)
        {
            _contentDatabaseAccessService = contentDatabaseAccessService;
        }
        public async Task<QuestionCategory> GetQuestionCategoryAsync(Guid questionCategoryId)
        {
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();
            if (connection == null) return null;
            return await connection?.Table<QuestionCategory>().FirstOrDefaultAsync(qc => qc.QuestionCategoryId == questionCategoryId);
        }
        public async Task<QuestionCategory> GetQuestionCategoryForQuestionAsync(Question question)
        {
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();
            if (connection == null) return null;
            // Only the question's QuestionCategoryId is read, so the rest of the question plays no
            // part in the lookup.
            return await connection?.Table<QuestionCategory>().FirstOrDefaultAsync(qc => qc.QuestionCategoryId == question.QuestionCategoryId);
        }
    }
}
