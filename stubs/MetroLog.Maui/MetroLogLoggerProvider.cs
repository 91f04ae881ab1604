// Stand-in for MetroLog.Maui (not served here): an ILoggerProvider whose loggers write each entry as one line to the log store.
using Microsoft.Extensions.Logging;

namespace MetroLog.Maui;

public sealed class MetroLogLoggerProvider : ILoggerProvider
{
    public ILogger CreateLogger(string categoryName) => new MetroLogLogger(categoryName);

    public void Dispose()
    {
    }

    sealed class MetroLogLogger : ILogger
    {
        readonly string categoryName;

        public MetroLogLogger(string categoryName)
        {
            this.categoryName = categoryName;
        }

        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

        public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            if (!IsEnabled(logLevel))
            {
                return;
            }

            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.ffff}|{logLevel.ToString().ToUpperInvariant()}|{Environment.CurrentManagedThreadId}|{categoryName}|{formatter(state, exception)}";
            LogStore.Add(exception is null ? line : $"{line} --> {exception}");
        }
    }
}
