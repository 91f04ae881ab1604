/*
 * Creates the TeldeNor tables, reports through a bool whether the data-file import checks out, and
 * bulk-inserts Content, ContentLink and Link sequences.
 */
using Welrodex.Interfaces;
using Welrodex.Models.ContentDatabase;
using Welrodex.Services.ContentDatabase;
using Microsoft.Extensions.Logging;
using Welrodex.Constants;
using Welrodex.Controls.ContentWebView;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.TeldeNor.Credential;
using Welrodex.Utilities;
using Welrodex.Services.GlobalDatabase;

namespace Welrodex.TeldeNor.Services;

public interface ITeldeNorDatabaseService
{
    Task InitializeTeldeNorTables();
    Task<bool> VerifyDatafileImport();

    /// <summary>
    /// Each bulk insert accepts any IEnumerable and returns an int count task. This contract does
    /// not define what a partial or empty insert returns.
    /// </summary>
    Task<int> InsertAllContentAsync(IEnumerable<Content> objectList);
    Task<int> InsertAllContentLinkAsync(IEnumerable<ContentLink> objectList);
    Task<int> InsertAllLinkAsync(IEnumerable<Link> objectList);
}
