// Stand-in for MetroLog.Maui (not served here): registers the MetroLog logger, keeping lines in memory for LogController and in a log file.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Storage;

namespace MetroLog.Maui;

public static class LoggingBuilderExtensions
{
    /// <summary>Adds the MetroLog logger; its file goes to <paramref name="logDirectory"/> (default: MetroLogs in the app's cache folder).</summary>
    public static ILoggingBuilder AddMetroLog(this ILoggingBuilder builder, string? logDirectory = null)
    {
        LogStore.SetLogDirectory(logDirectory ?? Path.Combine(FileSystem.Current.CacheDirectory, "MetroLogs"));
        builder.Services.TryAddEnumerable(ServiceDescriptor.Singleton<ILoggerProvider, MetroLogLoggerProvider>());
        return builder;
    }
}
