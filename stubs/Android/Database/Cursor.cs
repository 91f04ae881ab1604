// Stand-in for Android.Database.ICursor (Mono.Android, no Android workload here): the rows a content provider answers, read one row at a time by column index.
namespace Android.Database;

public interface ICursor : IDisposable
{
    int Count { get; }

    int Position { get; }

    string[] GetColumnNames();

    int GetColumnIndex(string columnName);

    bool MoveToFirst();

    bool MoveToNext();

    long GetLong(int columnIndex);

    int GetInt(int columnIndex);

    double GetDouble(int columnIndex);

    string GetString(int columnIndex);

    bool IsNull(int columnIndex);

    void Close();
}

/// <summary>A cursor over rows read in full.</summary>
sealed class RowsCursor : Java.Lang.Object, ICursor
{
    readonly string[] columns;
    readonly List<object[]> rows;

    internal RowsCursor(string[] columns, List<object[]> rows)
    {
        this.columns = columns;
        this.rows = rows;
    }

    public int Count => rows.Count;

    public int Position { get; private set; } = -1;

    public string[] GetColumnNames() => columns;

    public int GetColumnIndex(string columnName) => Array.FindIndex(columns, c => string.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));

    public bool MoveToFirst() => Move(0);

    public bool MoveToNext() => Move(Position + 1);

    public long GetLong(int columnIndex) => Value(columnIndex) is { } v and not string ? Convert.ToInt64(v) : long.TryParse(Value(columnIndex) as string, out var l) ? l : 0;

    public int GetInt(int columnIndex) => (int)GetLong(columnIndex);

    public double GetDouble(int columnIndex) => Value(columnIndex) is { } v && double.TryParse(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : 0;

    public string GetString(int columnIndex) => Value(columnIndex) is { } v ? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) : null;

    public bool IsNull(int columnIndex) => Value(columnIndex) == null;

    /// <summary>
    /// Closing frees nothing and leaves the rows readable, while Android's cursors cannot be read
    /// once they are closed.
    /// </summary>
    public void Close()
    {
    }

    bool Move(int position)
    {
        Position = Math.Min(Math.Max(position, -1), rows.Count);
        return Position >= 0 && Position < rows.Count;
    }

    object Value(int columnIndex)
    {
        if (Position < 0 || Position >= rows.Count)
            throw new CursorIndexOutOfBoundsException($"Index {Position} requested, with a size of {rows.Count}");
        return rows[Position][columnIndex];
    }
}

public class CursorIndexOutOfBoundsException : InvalidOperationException
{
    public CursorIndexOutOfBoundsException(string message)
        : base(message)
    {
    }
}
