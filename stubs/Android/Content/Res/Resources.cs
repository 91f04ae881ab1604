// Stand-in for Android.Content.Res (Mono.Android, no Android workload here): resources (identifiers by name, the screen's metrics), the assets and colour state lists.
using Android.Graphics;

namespace Android.Content.Res;

public class Resources : Java.Lang.Object
{
    internal static readonly Resources System = new();

    readonly Dictionary<string, int> identifiers = new();

    public Android.Util.DisplayMetrics DisplayMetrics { get; } = new();

    /// <summary>The identifier of a named resource ("android:id/search_src_text"); each name keeps the number it was first given.</summary>
    public int GetIdentifier(string name, string defType, string defPackage)
    {
        lock (identifiers)
        {
            if (!identifiers.TryGetValue(name, out var id))
                identifiers[name] = id = 0x01020000 + identifiers.Count + 1;
            return id;
        }
    }
}

public class AssetManager : Java.Lang.Object
{
    internal static readonly AssetManager Instance = new();

    /// <summary>The app has no packaged assets here.</summary>
    public Stream Open(string fileName) => throw new Java.IO.FileNotFoundException(fileName);
}

public class ColorStateList : Java.Lang.Object
{
    public ColorStateList(int[][] states, int[] colors)
    {
        States = states;
        Colors = colors;
    }

    public int[][] States { get; }

    public int[] Colors { get; }

    public int DefaultColor => Colors.LastOrDefault();

    public static ColorStateList ValueOf(Color color) => new(new[] { Array.Empty<int>() }, new[] { color.ToArgb() });
}
