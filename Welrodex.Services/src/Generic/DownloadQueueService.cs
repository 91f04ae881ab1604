/*
 * Runs requested downloads one at a time on a background loop, with throttling, retries and
 * per-item state reporting. EnqueueDownloadAsync records the configuration ID, adds the item to a
 * FIFO queue and starts ProcessQueueAsync if the loop is idle. The loop takes items in order and
 * hands each to ProcessDownloadWithRetry, which calls the EMCMS service and retries only
 * timeout-like failures with a doubling wait. Every state change goes through UpdateState, which
 * stores the latest DownloadState per ID and raises StateChanged. Cancellation works through a
 * per-download CancellationTokenSource that exists only while that item is being processed.
 */
using System.Collections.Concurrent;
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.GlobalDatabase;
using Microsoft.Extensions.Logging;

namespace Welrodex.Services.Generic
{
    /// <summary>
    /// Service managing a FIFO download queue with retry logic and throttling
    /// to prevent HttpClient saturation and server connection resets.
    /// </summary>
    public class DownloadQueueService(
        IEmcmsService emcmsService,
        IAppConfigurationService appConfigurationService,
        IAlertService alertService,
        ILogger<DownloadQueueService> logger) : IDownloadQueueService
    {
        private readonly IEmcmsService _emcmsService = emcmsService;
        private readonly IAppConfigurationService _appConfigurationService = appConfigurationService;
        private readonly IAlertService _alertService = alertService;
        private readonly ILogger<DownloadQueueService> _logger = logger;

        // Thread-safe queue for downloads
        private readonly ConcurrentQueue<(AppConfiguration Configuration, bool IsUpdate)> _downloadQueue = new();

        // Active downloads with their cancellation tokens
        private readonly ConcurrentDictionary<Guid, CancellationTokenSource> _downloadCts = new();
        private readonly ConcurrentDictionary<Guid, int> _retryCount = new();

        // Current download states for all active downloads
        private readonly ConcurrentDictionary<Guid, DownloadState> _downloadStates = new();

        // Track which IDs are in queue to avoid duplicates
        private readonly HashSet<Guid> _queuedIds = [];
        /// <summary>
        /// Guards _queuedIds and keeps the duplicate check and the enqueue together, so a second
        /// request for the same ID cannot slip in between them.
        /// </summary>
        private readonly object _queueLock = new();
        /// <summary>
        /// True while ProcessQueueAsync is looping, so a new enqueue does not start a second
        /// processor.
        /// </summary>
        private bool _isQueueRunning;

        // Configuration
        private const int MaxRetries = 3;
        /// <summary>
        /// Seed of the backoff: retries wait 2, 4 and then 8 seconds.
        /// </summary>
        private const int BaseDelaySeconds = 2;
        private const int ThrottleDelayMs = 1500; // 1500ms between downloads to prevent socket exhaustion

        /// <summary>
        /// Event raised when any download state changes.
        /// </summary>
        public event EventHandler<DownloadStateChangedEventArgs>? StateChanged;

        /// <summary>
        /// Whether there are any active or queued downloads.
        /// </summary>
        public bool HasActiveDownloads
        {
            get
            {
                lock (_queueLock)
                {
                    // Reports true while any ID is waiting, the processor loop is running, or any
                    // stored state is busy, including the gap between items.
                    return _queuedIds.Count > 0 || _isQueueRunning ||
                           _downloadStates.Any(s => s.Value.IsBusy);
                }
            }
        }

        /// <summary>
        /// Check if a specific configuration is currently downloading.
        /// </summary>
        public bool IsDownloading(Guid configurationId)
        {
            // Only a busy state counts, so an item whose state is still "Queued…" returns false
            // here.
            return _downloadStates.TryGetValue(configurationId, out var state) && state.IsBusy;
        }

        /// <summary>
        /// Check if a specific configuration is queued for download.
        /// </summary>
        public bool IsQueued(Guid configurationId)
        {
            lock (_queueLock)
            {
                return _queuedIds.Contains(configurationId);
            }
        }

        /// <summary>
        /// Get the current download state for a configuration.
        /// </summary>
        public DownloadState? GetDownloadState(Guid configurationId)
        {
            return _downloadStates.TryGetValue(configurationId, out var state) ? state : null;
        }

        /// <summary>
        /// Enqueue a download for processing. Downloads are processed sequentially with throttling.
        /// </summary>
        public async Task EnqueueDownloadAsync(AppConfiguration config, bool isUpdate, bool connectivityChecked)
        {
            lock (_queueLock)
            {
                // A repeat request for an ID that is already waiting is ignored.
                if (_queuedIds.Contains(config.AppConfigurationId))
                {
                    _logger.LogDebug("Already queued: {FileKey}", config.FileKey);
                    return;
                }

                // A request for an item already being downloaded is also ignored; this checks the
                // stored state, which stays queued or busy from dequeue until the download runs.
                if (_downloadStates.TryGetValue(config.AppConfigurationId, out var state) && (state.IsBusy || state.IsQueued))
                {
                    _logger.LogDebug("Already downloading: {FileKey}", config.FileKey);
                    return;
                }

                _queuedIds.Add(config.AppConfigurationId);
                _downloadQueue.Enqueue((config, isUpdate));
            }

            // Publishes the queued state outside the lock so StateChanged handlers never run while
            // the lock is held.
            UpdateState(config.AppConfigurationId, false, true, 0, "Queued…");

            // Start queue processor if not already running
            if (!_isQueueRunning)
            {
                // Started without awaiting on the thread pool; ProcessQueueAsync checks the flag
                // again and returns at once if a loop is already running.
                _ = Task.Run(ProcessQueueAsync);
            }
        }

        /// <summary>
        /// Cancel a specific download.
        /// </summary>
        public async Task CancelDownloadAsync(Guid configurationId)
        {
            // Only an item currently being processed has a token source, so an item that is merely
            // waiting is just dropped from the ID set.
            if (_downloadCts.TryGetValue(configurationId, out var cts))
            {
                await cts.CancelAsync();
            }

            lock (_queueLock)
            {
                _queuedIds.Remove(configurationId);
            }

            // The old state is removed and then replaced by a not-busy "Cancelled" state, which
            // also notifies listeners.
            _downloadStates.TryRemove(configurationId, out _);
            UpdateState(configurationId, false, false, 0, "Cancelled");
        }

        /// <summary>
        /// Cancel all downloads (e.g., on user logout).
        /// </summary>
        public void CancelAllDownloads()
        {
            _logger.LogInformation("Cancelling all downloads");

            // Cancel active downloads
            foreach (var kvp in _downloadCts.ToList())
            {
                // Exceptions from Cancel are swallowed so one failing source does not stop the
                // rest from being cancelled.
                try { kvp.Value.Cancel(); } catch { }
            }

            // Clear the queue
            lock (_queueLock)
            {
                // Drains the queue under the lock so no enqueue can interleave while the ID set is
                // cleared alongside it.
                while (_downloadQueue.TryDequeue(out _)) { }
                _queuedIds.Clear();
            }

            // Clearing states here raises no StateChanged events.
            _downloadStates.Clear();
        }

        private async Task ProcessQueueAsync()
        {
            lock (_queueLock)
            {
                if (_isQueueRunning) return;
                _isQueueRunning = true;
            }

            _logger.LogInformation("Queue processing started");

            try
            {
                // The loop ends as soon as the queue is empty, and the finally block lets the next
                // enqueue start a new loop.
                while (_downloadQueue.TryDequeue(out var item))
                {
                    var (config, isUpdate) = item;

                    lock (_queueLock)
                    {
                        // The ID leaves the waiting set once dequeued, so IsQueued turns false
                        // even though the item is only about to start.
                        // An ID no longer in the set was cancelled while waiting and is skipped.
                        if (!_queuedIds.Remove(config.AppConfigurationId)) continue;
                    }

                    // Throttle to prevent server overload
                    if (_downloadQueue.Count > 0)
                    {
                        // The pause comes before the current download, and only when more items
                        // wait behind it: with three queued, the first two each wait 1500 ms and
                        // the last starts at once.
                        _logger.LogDebug("Throttling before next download");
                        await Task.Delay(ThrottleDelayMs);
                    }

                    UpdateState(config.AppConfigurationId, true, false, 0, "Starting…");

                    try
                    {
                        // Failures that escape the retry method, such as a cancel during a backoff
                        // wait, are logged and the loop moves on to the next item.
                        await ProcessDownloadWithRetry(config, isUpdate);
                    }
                    catch (OperationCanceledException)
                    {
                        _logger.LogInformation("Download cancelled for {FileKey}, continuing with queue", config.FileKey);
                        // Continue with next download
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Error processing download for {FileKey}, continuing with queue", config.FileKey);
                        // Continue with next download
                    }
                }
            }
            finally
            {
                bool restart;
                lock (_queueLock)
                {
                    _isQueueRunning = false;
                    restart = !_downloadQueue.IsEmpty;
                }
                _logger.LogInformation("Queue processing stopped");
                if (restart) _ = Task.Run(ProcessQueueAsync);
            }
        }

        private async Task ProcessDownloadWithRetry(AppConfiguration item, bool isUpdate)
        {
            var cts = new CancellationTokenSource();
            // Registered under the configuration ID so both cancel methods can find it; the
            // finally block unregisters it.
            _downloadCts[item.AppConfigurationId] = cts;

            int currentRetry = 0;

            // Progress callback for this specific download
            var progress = new Action<Models.Generic.DownloadProgressInfo>(p =>
            {
                // Reports for any other FileKey are ignored, so one download's progress never
                // updates another item's state.
                if (p.FileKey != item.FileKey) return;

                var statusMessage = currentRetry > 0
                    ? $"{p.Status} (Retry {currentRetry}/{MaxRetries})"
                    : p.Status;

                // Percent is scaled to 0..1, for example 45 becomes 0.45, and during retry 2 the
                // label gets "(Retry 2/3)" appended.
                UpdateState(item.AppConfigurationId, true, false, p.Percent / 100.0, statusMessage);
            });

            try
            {
                while (currentRetry <= MaxRetries)
                {
                    try
                    {
                        // rethrow: true makes failures arrive as exceptions, which the catch
                        // clauses below sort into retriable and final.
                        var result = await _emcmsService.BeginDownloadTasksAsync(
                            item,
                            isUpdate,
                            cts.Token,
                            progress,
                            rethrow: true); // Always rethrow to catch retryable errors

                        if (result)
                        {
                            _logger.LogInformation("Download completed successfully for {FileKey}", item.FileKey);
                        }
                        else
                        {
                            // A false result with no exception still ends the loop; only
                            // exceptions are retried.
                            _logger.LogWarning("Download failed for {FileKey} (no exception)", item.FileKey);
                        }

                        // Success - exit retry loop
                        break;
                    }
                    catch (Exception ex) when (IsRetriableException(ex) && currentRetry < MaxRetries)
                    {
                        // The filter allows at most three retries, four attempts in all; a failure
                        // when currentRetry is already 3 falls through to the general catch.
                        currentRetry++;

                        // Exponential backoff
                        var delaySeconds = BaseDelaySeconds * Math.Pow(2, currentRetry - 1);
                        // With base 2, retry 1 waits 2 s, retry 2 waits 4 s and retry 3 waits 8 s.
                        _logger.LogWarning(ex, "Transient error for {FileKey} (attempt {Current}/{Max}), retrying in {Delay}s...",
                            item.FileKey, currentRetry, MaxRetries, delaySeconds);

                        UpdateState(item.AppConfigurationId, true, false, 0,
                            $"Retry {currentRetry}/{MaxRetries} in {delaySeconds}s…");
                        // The wait uses the download's token, so a cancel during backoff throws
                        // out of this catch block and leaves the method rather than being caught
                        // by the next clause.
                        await Task.Delay(TimeSpan.FromSeconds(delaySeconds), cts.Token);
                    }
                    catch (Exception ex) when (!cts.IsCancellationRequested)
                    {
                        // Non-retriable error - exit retry loop (a cancelled download leaves to the queue's own catch)
                        _logger.LogError(ex, "Non-retriable error for {FileKey}", item.FileKey);

                        // Show error to user
                        _ = Task.Run(() => _alertService.DisplayAlert(
                            "Download Error",
                            $"Failed to download {item.DisplayTitle}. Please try again later.",
                            "OK"));

                        // The alert is started without awaiting, so the queue does not wait for
                        // the user, and the item is treated as finished.
                        break;
                    }
                }

                if (currentRetry > MaxRetries)
                {
                    _logger.LogError("Download failed for {FileKey} after {MaxRetries} retries", item.FileKey, MaxRetries);
                }

                // Clear state after short delay
                _ = Task.Run(async () =>
                {
                    // The final state stays readable for two seconds before it is removed; the
                    // removal raises no StateChanged event.
                    await Task.Delay(2000);
                    _downloadStates.TryRemove(item.AppConfigurationId, out _);
                });
            }
            finally
            {
                // Runs on every exit path, including exceptions, so a finished download's token
                // source is never left registered.
                _downloadCts.TryRemove(item.AppConfigurationId, out _);
                // The item is done however it ended, so observers see it idle.
                UpdateState(item.AppConfigurationId, false, false, 0, null);
            }
        }

        private static bool IsRetriableException(Exception ex)
        {
            // Treats as transient an HttpRequestException whose message contains "timeout" in any
            // case, any TaskCanceledException, and any TimeoutException; everything else is final.
            return (ex is HttpRequestException hre && hre.Message.Contains("timeout", StringComparison.OrdinalIgnoreCase)) ||
                   ex is TaskCanceledException ||
                   ex is TimeoutException;
        }

        private void UpdateState(Guid configId, bool isBusy, bool isQueued, double progress, string? label)
        {
            var state = new DownloadState
            {
                IsBusy = isBusy,
                IsQueued = isQueued,
                Progress = progress,
                ProgressLabel = label
            };

            // Each call replaces the whole stored state rather than editing it, so readers see
            // either the old state or the new one in full.
            _downloadStates[configId] = state;

            // Raise event for observers
            StateChanged?.Invoke(this, new DownloadStateChangedEventArgs
            {
                ConfigurationId = configId,
                IsBusy = isBusy,
                IsQueued = isQueued,
                Progress = progress,
                ProgressLabel = label
            });
        }
    }
}
