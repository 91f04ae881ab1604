/*
 * Wraps MAUI's IConnectivity and passes its change event straight through to the platform. The
 * toast methods only show fixed messages, so callers decide when to show them.
 */
using Microsoft.Maui.Networking;
using Welrodex.Interfaces.Generic;

namespace Welrodex.Services.Generic;

/// <summary>
/// Reports the device's network state and tells the user by a toast when it changes.
/// </summary>
public class ConnectivityService(
    IConnectivity connectivity,
    INotificationService notificationService)
    : IConnectivityService
{
    /// <summary>
    /// Constrained, local-only, unknown or no access all count as not connected.
    /// </summary>
    public bool IsConnected => connectivity.NetworkAccess == NetworkAccess.Internet;

    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
    {
        add => connectivity.ConnectivityChanged += value;
        remove => connectivity.ConnectivityChanged -= value;
    }

    public void ServeConnectedToast()
    {
        notificationService.DisplayToast("Your internet connection was restored.");
    }

    public void ServeDisconnectedToast()
    {
        notificationService.DisplayToast("You are offline. Please check your internet connection.");
    }
}
