using Welrodex.Models.ContentDatabase;
using System;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    /// <summary>
    /// Obtain reference information about named application elements.
    /// </summary>
    public interface IDocumentService
    {
        bool Exists(Guid id);

        Task<Document> GetByIdAsync(Guid documentId);

        Task<Document> GetMatchingDocumentAsync(Document document);

        /// <summary>
        /// Updates an existing Document or Adds a new Document if it does not exist in the database
        /// or can't be found on the provided matching Id field.
        /// </summary>
        /// <param name="document">Context of the Document definition we are updating to the database</param>
        Task AddUpdateDocumentAsync(Document document, bool tryUpdate = true);
    }
}
