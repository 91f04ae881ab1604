using SQLite;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.GlobalDatabase;

/// <summary>
/// Generic asynchronous repository for performing database operations for a SQLite connection on a global database.
/// </summary>
public interface IGlobalDatabaseAccessService
{
    /// <summary>
    /// Returns a SQLite connection to the global database.
    /// </summary>
    /// <returns>Returns a connection to the global SQLite database.</returns>
    SQLiteConnection GetConnection();

    /// <summary>
    /// Returns an asynchronous SQLite connection to the database.
    /// </summary>
    /// <returns>Returns an asynchronous connection to the global SQLite database.</returns>
    Task<SQLiteAsyncConnection> GetAsyncConnection();
}
