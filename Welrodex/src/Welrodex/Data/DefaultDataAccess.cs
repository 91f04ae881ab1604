/*
 * Provides one lazily created SQLite connection to the default database, a file named from the
 * main database setting inside the shared databases folder. The connection is read-write and the
 * file is created if it is missing; callers serialize work on it by locking its locker object.
 */
using System.IO;

using Newtonsoft.Json;

using PCLStorage;

using SQLite;

namespace WELRODEX.Data
{
    public class DefaultDataAccess : SQLiteConnection
    {
        private static volatile DefaultDataAccess _instance;

        private static readonly object _instanceLock = new object();

        public static string DB_NAME { get { return "Database." + Settings.ApplicationSettings.MainDbFile; } }

        public static string DatabaseFilePath
        {
            get {
                return Path.Combine(DataAccess.DatabasesFolder, DB_NAME);
            }
        }

        public static DefaultDataAccess Instance
        {
            get
            {
                if (_instance != null) return _instance;
                lock (_instanceLock)
                {
                    // The second null check inside the lock stops two threads that both passed the
                    // unlocked test from opening two connections, and volatile lets that unlocked
                    // fast path see a fully published instance.
                    if (_instance == null)
                        _instance = new DefaultDataAccess(DatabaseFilePath);
                }
                return _instance;
            }
        }

        public object locker = new object();

        public DefaultDataAccess(string path)
            : base(new SQLiteConnectionString(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex, true, null))
        {
        }
    }
}
