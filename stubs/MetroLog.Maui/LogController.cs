// Stand-in for MetroLog.Maui (not served here): hands out the log lines the MetroLog logger has kept.
namespace MetroLog.Maui;

public class LogController
{
    public Task<List<string>> GetLogList()
    {
        return Task.FromResult(LogStore.GetLines());
    }
}
