/*
 * Decides whether a SQLite database file is locked by briefly taking and releasing an exclusive
 * transaction, and lets callers block or await until that probe succeeds. Both wait methods share
 * the private probe, re-running it once per second and logging each failed pass.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using SQLite;
using Microsoft.Extensions.Logging;
using System.Threading;

namespace Welrodex.Services.Generic;

public class DatabaseSupportService : IDatabaseSupportService
{
    private readonly ILogger<DatabaseSupportService> _logger;

    public DatabaseSupportService(ILogger<DatabaseSupportService> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Blocks the calling thread; cancelling the token ends the wait by throwing rather than
    /// returning.
    /// </summary>
    public void WaitForUnlock(string databasePath, CancellationToken cancellationToken)
    {
        while (DatabaseLocked(databasePath))
        {
            _logger.LogInformation("Waiting for {path} to unlock", databasePath);
            Task.Delay(TimeSpan.FromSeconds(1), cancellationToken).Wait(cancellationToken);
        }
    }

    public async Task WaitForUnlockAsync(string databasePath, CancellationToken cancellationToken)
    {
        while (DatabaseLocked(databasePath))
        {
            _logger.LogInformation("Waiting for {path} to unlock", databasePath);
            await Task.Delay(TimeSpan.FromSeconds(1), cancellationToken);
        }
    }

    /// <summary>
    /// Returns false only when BEGIN EXCLUSIVE and COMMIT both succeed; any exception counts as
    /// locked. A failure in Open is outside the try and reaches the caller.
    /// </summary>
    private bool DatabaseLocked(string databasePath)
    {
        bool result = true;
        var conn = new SqliteConnection("Data Source=" + databasePath + ";");
        conn.Open();
        try
        {
            var command = conn.CreateCommand();
            command.CommandText = "BEGIN EXCLUSIVE";
            command.CommandTimeout = 1;
            command.ExecuteNonQuery();

            command = conn.CreateCommand();
            command.CommandText = "COMMIT";
            command.ExecuteNonQuery();
            result = false;
        }
        catch (SQLiteException se)
        {
            _logger.LogError("Exception: {message}", se.Message);
        }
        catch (Exception se)
        {
            _logger.LogError("Exception: {message}", se.Message);
        }
        finally
        {
            // Closing in finally releases the connection on both outcomes.
            conn.Close();
        }

        return result;
    }
}
