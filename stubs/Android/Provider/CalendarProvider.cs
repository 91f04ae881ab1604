// Stand-in for Android's calendar provider (no Android workload here): calendars and events in an SQLite database of the phone (WELRODEX_DATA/data/calendar.db), queried with the callers' own selections as the provider does.
using Android.Content;
using Android.Database;
using SQLitePCL;

namespace Android.Provider;

/// <summary>
/// Keeps calendars and events in an SQLite file under the data directory, which is opened and given
/// its tables on first use. Each query, insert, update and delete is built from the caller's URI,
/// selection and arguments and runs under one lock. Save stands in for the calendar app's insert
/// screen: it writes the intent's event at once into the first visible calendar, with no screen
/// shown.
/// </summary>
sealed class CalendarProvider : ContentProvider
{
    const string Schema = @"
CREATE TABLE IF NOT EXISTS Calendars (_id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, calendar_displayName TEXT, visible INTEGER NOT NULL DEFAULT 1,
  sync_events INTEGER NOT NULL DEFAULT 0, account_name TEXT, account_type TEXT, calendar_color INTEGER, calendar_access_level INTEGER,
  ownerAccount TEXT, calendar_timezone TEXT, deleted INTEGER NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS Events (_id INTEGER PRIMARY KEY AUTOINCREMENT, calendar_id INTEGER, title TEXT, description TEXT, dtstart INTEGER,
  dtend INTEGER, duration TEXT, allDay INTEGER NOT NULL DEFAULT 0, eventTimezone TEXT, eventEndTimezone TEXT, rrule TEXT, deleted INTEGER NOT NULL DEFAULT 0);
CREATE VIEW IF NOT EXISTS view_events AS SELECT Events.*, Calendars.calendar_displayName, Calendars.calendar_timezone, Calendars.account_name,
  Calendars.account_type, Calendars.ownerAccount, Calendars.calendar_color, Calendars.visible FROM Events LEFT JOIN Calendars ON Events.calendar_id = Calendars._id;";

    readonly object sync = new();
    sqlite3 db;

    /// <summary>The calendar app on an intent to insert an event, as the user taps Save: the extras' event (at the next full hour for an hour when it has no time) goes into the first visible calendar.</summary>
    internal static void Save(Intent intent)
    {
        if (intent.Action != Intent.ActionInsert || intent.Type != "vnd.android.cursor.item/event")
            return;
        using var calendars = ContentResolver.Instance.Query(CalendarContract.Calendars.ContentUri, new[] { "_id" }, "visible = 1 AND deleted = 0", null, "_id");
        if (!calendars.MoveToFirst())
            return;
        const long hour = 3600000;
        var begin = intent.Extras.Get("beginTime") is long b && b > 0 ? b : (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / hour + 1) * hour;
        var values = new ContentValues();
        values.Put("calendar_id", calendars.GetLong(0));
        values.Put("dtstart", begin);
        values.Put("dtend", intent.Extras.Get("endTime") is long e && e > begin ? e : begin + hour);
        foreach (var column in new[] { "title", "description", "allDay", "rrule", "eventTimezone", "eventEndTimezone" })
            values.Values[column] = intent.Extras.Get(column) is bool flag ? (flag ? 1 : 0) : intent.Extras.Get(column);
        ContentResolver.Instance.Insert(CalendarContract.Events.ContentUri, values);
    }

    public override Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values)
    {
        // No column is required here, unlike Android, which throws when a new event has no
        // dtstart.
        var table = Table(uri, out _);
        if (table == null)
            return null;
        var columns = values.Values.Keys.ToList();
        var sql = $"INSERT INTO {table} ({string.Join(", ", columns)}) VALUES ({string.Join(", ", columns.Select(_ => "?"))})";
        lock (sync)
        {
            Run(sql, columns.Select(c => values.Values[c]).ToArray(), null);
            return ContentUris.WithAppendedId(Android.Net.Uri.Parse(uri.ToString().Split('?')[0]), raw.sqlite3_last_insert_rowid(Db));
        }
    }

    public override ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
    {
        var table = Table(uri, out var id);
        if (table == null)
            return null;
        var sql = $"SELECT {(projection == null ? "*" : string.Join(", ", projection))} FROM {(table == "Events" ? "view_events" : table)}"
            + Where(selection, id) + (string.IsNullOrEmpty(sortOrder) ? string.Empty : " ORDER BY " + sortOrder);
        var rows = new List<object[]>();
        lock (sync)
        {
            var columns = Run(sql, Args(selectionArgs, id), rows);
            return new RowsCursor(columns, rows);
        }
    }

    public override int Update(Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs)
    {
        var table = Table(uri, out var id);
        if (table == null || values.Size() == 0)
            return 0;
        var columns = values.Values.Keys.ToList();
        var sql = $"UPDATE {table} SET {string.Join(", ", columns.Select(c => c + " = ?"))}" + Where(selection, id);
        lock (sync)
        {
            Run(sql, columns.Select(c => values.Values[c]).Concat(Args(selectionArgs, id)).ToArray(), null);
            return raw.sqlite3_changes(Db);
        }
    }

    /// <summary>A sync adapter removes the rows; the app's own delete of an event marks it deleted, as Android does until the calendar syncs.</summary>
    public override int Delete(Android.Net.Uri uri, string selection, string[] selectionArgs)
    {
        var table = Table(uri, out var id);
        if (table == null)
            return 0;
        var removes = table == "Calendars" || uri.GetQueryParameter(CalendarContract.CallerIsSyncadapter) == "true";
        var sql = (removes ? $"DELETE FROM {table}" : $"UPDATE {table} SET deleted = 1") + Where(selection, id);
        lock (sync)
        {
            Run(sql, Args(selectionArgs, id), null);
            var changes = raw.sqlite3_changes(Db);
            if (table == "Calendars")
                Run("DELETE FROM Events WHERE calendar_id NOT IN (SELECT _id FROM Calendars)", Array.Empty<object>(), null);
            return changes;
        }
    }

    /// <summary>The table of content://com.android.calendar/calendars[/ID] or /events[/ID]; other URIs have none here.</summary>
    static string Table(Android.Net.Uri uri, out string id)
    {
        // Only calendars and events have a table here, so the instances URI gives a null query,
        // unlike Android, which returns each occurrence of the events in the range its path names.
        var segments = uri.PathSegments;
        id = segments.Count > 1 ? segments[1] : null;
        return segments.FirstOrDefault() switch
        {
            "calendars" => "Calendars",
            "events" => "Events",
            _ => null
        };
    }

    static string Where(string selection, string id)
    {
        var conditions = new[] { string.IsNullOrWhiteSpace(selection) ? null : "(" + selection + ")", id == null ? null : "_id = ?" }.Where(c => c != null).ToList();
        return conditions.Count == 0 ? string.Empty : " WHERE " + string.Join(" AND ", conditions);
    }

    static object[] Args(string[] selectionArgs, string id) => (selectionArgs ?? Array.Empty<string>()).Cast<object>().Concat(id == null ? Array.Empty<object>() : new object[] { id }).ToArray();

    sqlite3 Db
    {
        get
        {
            if (db != null)
                return db;
            new SQLite.SQLiteConnection(":memory:").Dispose();
            var path = Path.Combine(Android.OS.Environment.DataDirectory.Path, "calendar.db");
            Check(raw.sqlite3_open(path, out var opened), opened);
            db = opened;
            Check(raw.sqlite3_exec(db, Schema), db);
            return db;
        }
    }

    /// <summary>Runs one statement with its ? arguments; rows, when given, receives the result rows. Returns the result's column names.</summary>
    string[] Run(string sql, object[] args, List<object[]> rows)
    {
        Check(raw.sqlite3_prepare_v2(Db, sql, out var statement), Db);
        using (statement)
        {
            for (var i = 0; i < args.Length; i++)
            {
                var result = args[i] switch
                {
                    null => raw.sqlite3_bind_null(statement, i + 1),
                    string text => raw.sqlite3_bind_text(statement, i + 1, text),
                    double number => raw.sqlite3_bind_double(statement, i + 1, number),
                    var number => raw.sqlite3_bind_int64(statement, i + 1, Convert.ToInt64(number))
                };
                Check(result, Db);
            }
            var count = raw.sqlite3_column_count(statement);
            var columns = Enumerable.Range(0, count).Select(i => raw.sqlite3_column_name(statement, i).utf8_to_string()).ToArray();
            int step;
            while ((step = raw.sqlite3_step(statement)) == raw.SQLITE_ROW)
            {
                rows?.Add(Enumerable.Range(0, count).Select(i => raw.sqlite3_column_type(statement, i) switch
                {
                    raw.SQLITE_INTEGER => (object)raw.sqlite3_column_int64(statement, i),
                    raw.SQLITE_FLOAT => raw.sqlite3_column_double(statement, i),
                    raw.SQLITE_NULL => null,
                    _ => raw.sqlite3_column_text(statement, i).utf8_to_string()
                }).ToArray());
            }
            if (step != raw.SQLITE_DONE)
                Check(step, Db);
            return columns;
        }
    }

    static void Check(int result, sqlite3 handle)
    {
        if (result != raw.SQLITE_OK && result != raw.SQLITE_DONE && result != raw.SQLITE_ROW)
            throw new Android.Database.Sqlite.SQLiteException(raw.sqlite3_errmsg(handle).utf8_to_string());
    }
}
