// Stand-in for Android.OS.Bundle (Mono.Android, no Android workload here): the saved state and extras of an activity, a map of values.
namespace Android.OS;

public class Bundle : Java.Lang.Object
{
    readonly Dictionary<string, object> values = new();

    public IEnumerable<string> KeySet() => values.Keys;

    public object Get(string key) => values.TryGetValue(key, out var value) ? value : null;

    public void Put(string key, object value) => values[key] = value;

    public string GetString(string key) => Get(key) as string;
}
