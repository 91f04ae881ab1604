using System;
using Microsoft.Maui.Networking;

namespace Welrodex.Interfaces.Generic;

/// <summary>
/// An interface for a service that interacts with the in-app connectivity structure, such as notifying when connectivity changes and checking if a device is connected.
/// </summary>
public interface IConnectivityService
{
    /// <summary>
    /// Gets a value indicating whether the current device is connected to a network.
    /// </summary>
    bool IsConnected { get; }

    /// <summary>
    /// Subscribes to connectivity changes and provides additional data when the connectivity status changes.
    /// </summary>
    event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

    /// <summary>
    /// Serves a connectivity toast.
    /// </summary>
    void ServeConnectedToast();

    /// <summary>
    /// Serves a disconnected toast.
    /// </summary>
    void ServeDisconnectedToast();
}
