/*
 * Starts or breaks a background action, exposing settable build and cancel completion sources and
 * a queue of async build tasks.
 */
using Welrodex.Helpers;

namespace Welrodex.TeldeNor.Services;

public interface IBackgroundService
{
    Task BackgroundAction();

    Task BreakCurrentBackgroundAction();

    TaskCompletionSource<bool>? BuildPromise { get; set; }
    TaskCompletionSource<bool>? BuildCancelPromise { get; set; }

    Queue<Func<Task>> BuildTasks { get; }
}
