namespace Welrodex.Utilities;

public static class BytesToStringUtility
{
    /// <summary>
    /// Shows a byte count in its largest whole unit, e.g. 1536 gives "1.5 KB" and 0 gives "0B".
    /// </summary>
    public static string BytesToString(long byteCount)
    {
        string[] suffixes = { "B", "KB", "MB", "GB", "TB", "PB", "EB" };
        if (byteCount == 0)
        {
            return "0" + suffixes[0];
        }
        long bytes = Math.Abs(byteCount);
        int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
        double number = Math.Round(bytes / Math.Pow(1024, place), 1);
        return (Math.Sign(byteCount) * number).ToString() + " " + suffixes[place];
    }
}
