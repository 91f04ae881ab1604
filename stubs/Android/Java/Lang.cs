// Stand-in for Java.Lang (Mono.Android, no Android workload here): the base object of the Java-bound types, runnables and the helpers the app calls.
namespace Java.Lang;

public class Object : IDisposable
{
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
    }
}

public interface IRunnable
{
    void Run();
}

/// <summary>Java's CharSequence: text with its length and characters.</summary>
public interface ICharSequence
{
    int Length();

    char CharAt(int index);
}

public static class Long
{
    public static long ParseLong(string s) => long.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
}

public static class JavaSystem
{
    public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
}
