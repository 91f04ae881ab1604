/*
 * Shows toasts on the main thread: DisplayToast queues one and returns at once, DisplayToastAsync
 * completes after Show finishes.
 */
using CommunityToolkit.Maui.Alerts;
using Welrodex.Interfaces.Generic;

namespace Welrodex.Services.Generic;

/// <summary>
/// Shows short toast messages on the device.
/// </summary>
public class NotificationService : INotificationService
{
    public void DisplayToast(string message)
    {
        MainThread.BeginInvokeOnMainThread(async () => await Toast.Make(message).Show());
    }

    public Task DisplayToastAsync(string message)
    {
        return MainThread.InvokeOnMainThreadAsync(() => Toast.Make(message).Show());
    }
}
