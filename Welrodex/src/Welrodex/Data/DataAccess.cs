/*
 * Keeps one shared connection per SQLite database file and picks which file is current. The main
 * content database opens its path as the first override on a stack, or else a file under the local
 * "databases" folder. It creates or updates one table per schema type when a connection opens, and
 * closes the cached connection whenever the name or override changes so the next access reopens at
 * the new path. A second, global database holds form and configuration data. Its synchronous
 * connection creates the tables and is then closed and swapped for an async one on the same file.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using PCLStorage;
using System.Threading.Tasks;
using SQLite;
using WELRODEX.Data.Models;
using WELRODEX.Utilities;

using WELRODEX.Settings;
using WELRODEX.Abstractions;
using XLabs.Ioc;

namespace WELRODEX.Data
{
    public class DataAccess: SQLiteConnection
    {
        /// <summary>
        /// Null until first read. Afterwards it holds the full file name with the "Database."
        /// prefix already applied.
        /// </summary>
        private static string db_name = null;
        public static string DB_NAME
        {
            get
            {
                if (db_name == null)
                {
                    db_name = "Database." + ApplicationSettings.MainDbFile;
                    return db_name;
                }
                return db_name;
            }
            // A null value clears the name so the next read rebuilds it from
            // ApplicationSettings.MainDbFile. Any other value is stored as "Database." plus the
            // value.
            set
            {
                if (value != db_name)
                {
                    KillInstance();
                }

                if (value == null)
                {
                    db_name = null;
                }
                else
                {
                    db_name = "Database." +  value;
                }
            }
        }

        /// <summary>
        /// Volatile so the unlocked null check in Instance sees a connection that another thread
        /// has fully built.
        /// </summary>
        private static volatile DataAccess _instance;
        private static readonly object _instanceLock = new object();
        /// <summary>
        /// Double-checked locking: the fast path skips the lock once a connection exists. The
        /// second check inside the lock stops two threads that both saw null from opening two
        /// connections. The path is read only when the connection is created, so a later path
        /// change takes effect only after KillInstance.
        /// </summary>
        public static DataAccess Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

                lock (_instanceLock)
                {
                    if (_instance == null)
                        _instance = new DataAccess(DatabaseFilePath);
                }
                return _instance;
            }
        }

        public object locker = new object ();

        /// <summary>
        /// FullMutex makes SQLite serialize calls on this one connection. Constructing it also
        /// creates or updates every schema table.
        /// </summary>
        public DataAccess (string path)
            :base(path,SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex)
		{
			// accessed from different threads.
			CreateWELRODEXScheme (this);
		}

        #region Schema

        private static Type[] _schemaTypes = new Type[]
        {
            typeof(ApplicationSetting),
            typeof(AppConfiguration),
            typeof(Category),
            typeof(Command),
            typeof(Content),
            typeof(CourseCompletionInfo),
            typeof(ContentLink),
            typeof(Document),
            typeof(Email),
            typeof(Favorite),
            typeof(Glossary),
            typeof(GlossaryEntry),
            typeof(Image),
            typeof(Interface),
            typeof(Link),
            typeof(Map),
            typeof(MapLocation),
            typeof(MapLocationType),
            typeof(MatchingQuestionChoice),
            typeof(MultipleChoiceQuestion),
            typeof(Notes),
            typeof(Page),
            typeof(Phone),
            typeof(Question),
            typeof(Questionnaire),
            typeof(QuestionnaireScore),
            typeof(QuestionType),
            typeof(QuestionnaireQuestionCategory),
            typeof(QuestionnaireAttemptState),
            typeof(QuestionCategory),
            typeof(Reminder),
            typeof(Role),
            typeof(RolePermission),
            typeof(RSSFeed),
            typeof(Video),
            typeof(Tutorial),
            typeof(ViewedContent)
        };

        /// <summary>
        /// When the resolved ICustomFunctionality supplies extra types, a new array is built with
        /// the base types first and the extras after them. For example, 37 base types plus 3 extras
        /// gives a 40-entry array. Otherwise the shared base array itself is returned.
        /// </summary>
        public static Type[] SchemaTypes
        {
            get
            {
                ICustomFunctionality cf = Resolver.Resolve<ICustomFunctionality>();

                if (cf != null && cf.AdditionalDatabaseTypes.Length > 0)
                {
                    Type[] baseTypes = new Type[_schemaTypes.Length + cf.AdditionalDatabaseTypes.Length];
                    _schemaTypes.CopyTo(baseTypes, 0);
                    cf.AdditionalDatabaseTypes.CopyTo(baseTypes, _schemaTypes.Length);
                    return baseTypes;
                }
                return _schemaTypes;
            }
        }

        /// <summary>
        /// CreateTables creates a missing table for each type and adds missing columns to existing
        /// ones. It passes CreateFlags.ImplicitIndex for every type.
        /// </summary>
        public static void CreateWELRODEXScheme(SQLiteConnection db)
		{
			db.CreateTables(CreateFlags.ImplicitIndex, SchemaTypes);
		}
        #endregion

        /// <summary>
        /// Checks the current DatabaseFilePath, including any override, and treats a null file
        /// result as absence.
        /// </summary>
        public static async Task<bool> DoesExist()
        {
            IFile file = await FileSystem.Current.GetFileFromPathAsync(DatabaseFilePath);

            return (file != null);
        }

        public static string DatabasesFolder
        {
            get
            {
                return Path.Combine(FileSystem.Current.LocalStorage.Path, "databases");
            }
        }


        private static string _overrideDbFilePath = null;
        /// <summary>
        /// Overrides nest as a stack. For example, push A then B and B is used. One pop restores A,
        /// and a second pop falls back to the default path under DatabasesFolder.
        /// </summary>
        private static Stack<string> overrideDbFilePaths = new Stack<string>();

        /// <summary>
        /// Null or empty paths are ignored and leave the current connection open. Otherwise the
        /// cached connection is closed so the next Instance opens the new file.
        /// </summary>
        public static void OverrideDatabaseFilePath(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return;

            overrideDbFilePaths.Push(filePath);
            _overrideDbFilePath = filePath;

            KillInstance();
        }

        public static void PopLasOverridingDbFilePath()
        {
            if (overrideDbFilePaths.Count > 0)
                overrideDbFilePaths.Pop();

            // Mirrors the stack top into the field that DatabaseFilePath reads. An empty stack
            // clears it.
            _overrideDbFilePath = (overrideDbFilePaths.Count > 0) ? overrideDbFilePaths.Peek() : null;

            KillInstance();
        }

        /// <summary>
        /// Closes and drops the cached connection, then forces a collection and waits for
        /// finalizers before returning.
        /// </summary>
        public static void KillInstance()
        {
            if (_instance != null)
            {
                _instance.Close();
            }
            _instance = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }


        public static string DatabaseFilePath
        {
            get
            {
                // Without an override this resolves to
                // LocalStorage/databases/Database.<MainDbFile>.
                return _overrideDbFilePath ?? Path.Combine(DatabasesFolder, DB_NAME);
            }
        }

        /// <summary>
        /// Deletes the whole databases folder if it exists. The global database file sits in the
        /// LocalStorage root and is not removed, and neither is an override path outside the
        /// folder.
        /// </summary>
        public static async Task DestroyAllDatabases()
        {
            IFolder folder = await FileSystem.Current.GetFolderFromPathAsync(DatabasesFolder);

            if (folder != null)
                await folder.DeleteAsync();
        }

        public static async Task InitDatabase()
        {
            // Copies the file named DB_NAME to the current DatabaseFilePath, passing false as the
            // third argument.
            await WelrodexShared.CopyFileToLocation(DB_NAME,DatabaseFilePath, false);
        }

        public static string SanitizeStringQuery(string query)
        {
            return query;
        }

    }


    public class DataAccessAsync : SQLiteAsyncConnection
    {
        private static DataAccessAsync _instance;

        /// <summary>
        /// Compares the cached connection's path with DataAccess.DatabaseFilePath on every access.
        /// When they differ it opens a new connection right away and closes the old one later on
        /// the main thread, ignoring any error from that close.
        /// </summary>
        public static DataAccessAsync Instance
        {
            get
            {
                if (_instance != null)
                {
                    if (!_instance.DatabasePath.Equals(DataAccess.DatabaseFilePath))
                    {
                        DataAccessAsync lastInstance = _instance;
                        _instance = new DataAccessAsync(DataAccess.DatabaseFilePath);

                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                            try
                            {
                                if (lastInstance != null)
                                    await lastInstance.CloseAsync();
                            }
                            catch (Exception)
                            {
                            }
                        });
                    }

                    return _instance;
                }

                _instance = new DataAccessAsync(DataAccess.DatabaseFilePath);
                return _instance;
            }
        }

        /// <summary>
        /// Closes the async connection and clears the pool, then also drops the synchronous
        /// DataAccess connection. Any exception is swallowed, so a failure part-way leaves the
        /// remaining steps undone.
        /// </summary>
        public static async Task ResetInstance()
        {
            try { 
                if (_instance != null)
                    await _instance.CloseAsync();

                DataAccessAsync.ResetPool();
                _instance = null;

                DataAccess.KillInstance();

                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception)
            {
            }
        }

        public DataAccessAsync(string path)
            : base(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex)
		{
        }

        /// <summary>
        /// Uses the same type list as the synchronous path, including any extra types.
        /// </summary>
        public static async Task CreateWELRODEXScheme(SQLiteAsyncConnection db)
        {
            await db.CreateTablesAsync(CreateFlags.ImplicitIndex, DataAccess.SchemaTypes);
        }
    }

    public class GlobalDataAccessAsync : SQLiteAsyncConnection
    {
        private static GlobalDataAccessAsync _instance;

        /// <summary>
        /// On first use it takes the synchronous GlobalDataAccess instance, creating it and its
        /// tables if needed. It then closes and disposes that instance and clears its singleton
        /// before opening the async connection on the same file. Later accesses return the cached
        /// async connection.
        /// </summary>
        public static GlobalDataAccessAsync Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

                GlobalDataAccess db = GlobalDataAccess.Instance;
                db.Close();
                db.Dispose();

                GlobalDataAccess.NullifyInstance();

                _instance = new GlobalDataAccessAsync(GlobalDataAccess.DatabaseFilePath);

               return _instance;
            }
        }

        private GlobalDataAccessAsync(string path)
            : base(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex)
		{
        }
    }

    public class GlobalDataAccess : SQLiteConnection
    {
        private static volatile GlobalDataAccess _instance;
        private static readonly object _instanceLock = new object();

        public static GlobalDataAccess Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

                lock (_instanceLock)
                {
                    if (_instance == null)
                        _instance = new GlobalDataAccess(DatabaseFilePath);
                }
                return _instance;
            }
        }

        public object locker = new object();

        public static void NullifyInstance()
        {
            _instance = null;
        }
        
        /// <summary>
        /// Creates the four global tables. GlobalDataAccessAsync relies on this having run before
        /// it opens the same file.
        /// </summary>
        private GlobalDataAccess(string path)
            : base(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex)
		{
            // accessed from different threads.
            CreateTable<FormInstance>();
            CreateTable<FormValue>();
            CreateTable<QUAVIDOR.Data.Models.CommandCoin>();
            CreateTable<AppConfiguration>();
        }
        
        public static string DatabaseFilePath
        {
            get 
            {
                return Path.Combine(FileSystem.Current.LocalStorage.Path, "GlobalDataBase.db"); 
            }
		}
    }

}
