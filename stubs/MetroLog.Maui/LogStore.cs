// Stand-in for MetroLog.Maui (not served here): the log lines, kept in memory (the latest ones) and appended to a file.
namespace MetroLog.Maui;

static class LogStore
{
    const int MaxLinesInMemory = 1000;

    static readonly object sync = new();
    static readonly List<string> lines = new();
    static string? logFilePath;

    internal static void SetLogDirectory(string directory)
    {
        Directory.CreateDirectory(directory);
        lock (sync)
        {
            logFilePath = Path.Combine(directory, $"Log-{DateTime.Now:yyyyMMdd}.log");
        }
    }

    internal static void Add(string line)
    {
        lock (sync)
        {
            lines.Add(line);
            if (lines.Count > MaxLinesInMemory)
            {
                lines.RemoveAt(0);
            }

            if (logFilePath is not null)
            {
                File.AppendAllText(logFilePath, line + Environment.NewLine);
            }
        }
    }

    internal static List<string> GetLines()
    {
        lock (sync)
        {
            return new List<string>(lines);
        }
    }
}
