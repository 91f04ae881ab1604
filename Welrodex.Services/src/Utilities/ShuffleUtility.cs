namespace Welrodex.Utilities;

public static class ShuffleUtility
{
    /// <summary>
    /// Returns a new list holding the items of the given list in random order; the given list is left as it was.
    /// </summary>
    public static List<T> Shuffle<T>(this List<T> list)
    {
        var shuffled = new List<T>(list);
        for (var i = shuffled.Count - 1; i > 0; i--)
        {
            var j = Random.Shared.Next(i + 1);
            (shuffled[i], shuffled[j]) = (shuffled[j], shuffled[i]);
        }

        return shuffled;
    }
}
