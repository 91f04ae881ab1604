namespace Welrodex.Utilities;

public static class ArrayUtility
{
    /// <summary>
    /// Reads a list of numbers and ranges like a page selection, e.g. "95-131,224-296" or "1,3,5-7", into a sorted set.
    /// </summary>
    public static SortedSet<int> GetArrayOfPages(string pages)
    {
        var result = new SortedSet<int>();
        foreach (var part in pages.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            var bounds = part.Split('-', StringSplitOptions.TrimEntries);
            var first = int.Parse(bounds[0]);
            var last = bounds.Length > 1 ? int.Parse(bounds[1]) : first;
            for (var page = Math.Min(first, last); page <= Math.Max(first, last); page++)
            {
                result.Add(page);
            }
        }

        return result;
    }
}
