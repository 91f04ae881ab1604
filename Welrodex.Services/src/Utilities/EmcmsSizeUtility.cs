namespace Welrodex.Utilities;

public static class EmcmsSizeUtility
{
    /// <summary>
    /// Shows a size in bytes in its largest whole unit with the given number of decimals, e.g. (104857600, 1) gives "100.0 MB".
    /// </summary>
    public static string GetSizeUnits(long bytes, int decimalPlaces)
    {
        string[] units = { "bytes", "KB", "MB", "GB", "TB" };
        double size = bytes;
        var unit = 0;
        while (Math.Abs(size) >= 1024 && unit < units.Length - 1)
        {
            size /= 1024;
            unit++;
        }

        return size.ToString("F" + decimalPlaces) + " " + units[unit];
    }
}
