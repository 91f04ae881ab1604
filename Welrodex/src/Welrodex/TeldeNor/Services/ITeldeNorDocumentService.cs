/*
 * Declares asynchronous document lookups by an optional integer, link and favorite checks keyed by
 * Guid, and data-file processing.
 */
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.TeldeNor.Document;
using Document = Welrodex.Models.TeldeNor.Document.Document;

namespace Welrodex.TeldeNor.Services;

public interface ITeldeNorDocumentService
{
    Task<List<Document>> GetByMoc(int? target);
    Task<Link?> GetLink(Guid target);
    Task<bool> CheckFavoriteStatus(Guid target);
    Task ProcessDataFile();
}
