/*
 * Runs queued async build jobs one at a time in the background, after a fixed 300 ms start delay.
 * BreakCurrentBackgroundAction cancels BuildPromise and then waits on BuildCancelPromise, which
 * the loop completes once it notices the cancellation. A job that throws is logged and the run
 * goes on. DataReady is stored only when every job finished without an exception.
 */
using Welrodex.TeldeNor.Settings;
using Microsoft.Extensions.Logging;

namespace Welrodex.TeldeNor.Services;

public class BackgroundService : IBackgroundService
{
    private readonly ILogger<BackgroundService> _logger;
    private const int DelayMs = 300;

    public TaskCompletionSource<bool>? BuildPromise { get; set; }
    public TaskCompletionSource<bool>? BuildCancelPromise { get; set; }
    public Queue<Func<Task>> BuildTasks { get; }

    public BackgroundService(ILogger<BackgroundService> logger)
    {
        _logger = logger;
        BuildTasks = new Queue<Func<Task>>();
    }

    public async Task BackgroundAction()
    {
        _logger.LogInformation("Build tasks to process: {buildTasks.Count}", BuildTasks.Count);
        _logger.LogInformation("Delaying by {delay} to alleviate boot processes", $"{DelayMs}ms");
        await Task.Delay(DelayMs);

        _logger.LogInformation("DataFileService: Starting cool build tasks");
        var failed = false;
        while (BuildTasks.Count > 0)
        {
            // Cancellation is checked only between jobs, so a job already running finishes first,
            // and any jobs not yet run stay in the queue.
            if (BuildPromise is
                {
                    Task.IsCanceled: true
                })
            {
                // Completing this releases the caller waiting in BreakCurrentBackgroundAction.
                BuildCancelPromise?.SetResult(true);
                return;
            }

            try
            {
                _logger.LogInformation("Build tasks left: {count}", BuildTasks.Count);
                // Dequeue happens before the call, so a job that throws is already gone and is not
                // retried.
                await BuildTasks.Dequeue().Invoke();
            }
            catch (Exception e)
            {
                failed = true;
                _logger.LogError(e, "Exception: {message}", e.Message);
            }

        }

        _logger.LogInformation("Build tasks have completed");
        BuildPromise?.SetResult(true);
        BuildCancelPromise = null;
        // A single failed job leaves DataReady unchanged for this run.
        if (!failed)
            TeldeNorSettings.DataReady = true;
    }

    public async Task BreakCurrentBackgroundAction()
    {
        BuildPromise?.TrySetCanceled();
        if (BuildCancelPromise != null)
            await BuildCancelPromise.Task;
    }
}
