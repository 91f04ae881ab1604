/*
 * Opens the global SQLite database file at the path given by the file access service, creates its
 * four tables on first use, and hands every caller the same cached connection. Synchronous and
 * asynchronous callers get two separate cached connections, each built once. On each, the tables
 * are created first, then the database support service is asked to wait until the file is
 * unlocked. The async path is guarded by a semaphore, so concurrent first calls build only one
 * connection.
 */
using Welrodex.Constants;
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Utilities;
using Microsoft.Extensions.Logging;
using SQLite;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Welrodex.Services.GlobalDatabase
{
    public sealed class GlobalDatabaseAccessService: IGlobalDatabaseAccessService
    {
        #region private objects
        private Generic.IDatabaseSupportService _databaseSupportService;
        private IFileAccessService _fileAccessService;
        private readonly ILogger<GlobalDatabaseAccessService> _logger;
        /// <summary>
        /// Lets only one caller build the async connection at a time; an initial and maximum count
        /// of 1 makes it an awaitable mutex.
        /// </summary>
        private readonly SemaphoreSlim _asyncConnectionLock = new SemaphoreSlim(1, 1);

        #endregion

        #region constructor

        public GlobalDatabaseAccessService(Generic.IDatabaseSupportService databaseSupportService, IFileAccessService fileAccessService,
                             ILogger<GlobalDatabaseAccessService> logger)
        {
            _databaseSupportService = databaseSupportService;
            _fileAccessService = fileAccessService;
            _logger = logger;
        }

        #endregion

        #region database setup
        private SQLiteConnection Connection { get; set; }
        private SQLiteAsyncConnection AsyncConnection { get; set; }
        /// <summary>
        /// ReadWrite with Create opens the file or creates it if absent, and FullMutex puts the
        /// SQLite connection in serialized mode so several threads can use it.
        /// </summary>
        private const SQLiteOpenFlags Flags = SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex;
        /// <summary>
        /// Read on every use, so it reflects whatever location the file access service reports at
        /// that moment.
        /// </summary>
        private string DatabasePath => _fileAccessService.GlobalDatabaseLocation;
        #endregion

        #region public methods

        public SQLiteConnection GetConnection()
        {
            // The connection is cached as soon as its tables exist, and the call then waits for
            // the file to be unlocked before returning it.
            if (Connection != null)
                return Connection;

            // Create the connection
            var connection = new SQLiteConnection(DatabasePath, Flags, storeDateTimeAsTicks: true);

            InitializeDatabase(connection);

            Connection = connection;

            _databaseSupportService
                .WaitForUnlock(DatabasePath, CancellationToken.None);

            return Connection;
        }

        public async Task<SQLiteAsyncConnection> GetAsyncConnection()
        {
            // Fast path with no waiting once a connection has been published.
            if (AsyncConnection != null)
                return AsyncConnection;

            await _asyncConnectionLock.WaitAsync();
            try
            {
                // Checked again under the lock because another caller may have finished building
                // while this one waited.
                if (AsyncConnection != null)
                    return AsyncConnection;

                var asyncConnection = new SQLiteAsyncConnection(DatabasePath, Flags, storeDateTimeAsTicks: true);

                await InitializeDatabaseAsync(asyncConnection);

                await _databaseSupportService
                    .WaitForUnlockAsync(DatabasePath, CancellationToken.None);

                // Published only after the tables exist and the unlock wait has finished, so
                // fast-path callers never receive a half-initialised connection; if any step
                // throws, nothing is cached and the next call tries again.
                AsyncConnection = asyncConnection;
                return AsyncConnection;
            }
            finally
            {
                // Released in finally so a failed build does not leave later callers waiting
                // forever.
                _asyncConnectionLock.Release();
            }
        }

        #endregion

        #region private methods

        private void InitializeDatabase(SQLiteConnection connection)
        {
            try
            {
                // CreateTable creates each table if it is missing and, in sqlite-net, adds columns
                // that the model has but the table lacks.
                connection.CreateTable<AppConfiguration>();
                connection.CreateTable<CommandCoin>();
                connection.CreateTable<FormInstance>();
                connection.CreateTable<FormValue>();
            }
            catch (Exception e)
            {
                // Only the message is logged; throw rethrows the original exception with its
                // stack, so the caller sees the failure and no connection is cached.
                _logger.LogError("Exception: {messages}", e.Message);
                throw;
            }
        }
        
        private async Task InitializeDatabaseAsync(SQLiteAsyncConnection connection)
        {
            try
            {
                // The same set of tables as the synchronous version, created through the async
                // connection.
                await connection.CreateTableAsync<AppConfiguration>();
                await connection.CreateTableAsync<CommandCoin>();
                await connection.CreateTableAsync<FormInstance>();
                await connection.CreateTableAsync<FormValue>();
            }
            catch (Exception e)
            {
                _logger.LogError("Exception: {messages}", e.Message);
                throw;
            }
        }

        #endregion
    }
}
