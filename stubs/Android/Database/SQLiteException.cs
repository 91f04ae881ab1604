// Stand-in for Android.Database.Sqlite.SQLiteException (Mono.Android, no Android workload here): a failed statement of a content provider's database.
namespace Android.Database.Sqlite;

public class SQLiteException : Exception
{
    public SQLiteException(string message)
        : base(message)
    {
    }
}
