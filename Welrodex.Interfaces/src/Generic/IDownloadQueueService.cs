using System;
using System.Threading.Tasks;
using Welrodex.Models.GlobalDatabase;

namespace Welrodex.Interfaces.Generic
{
    /// <summary>
    /// Service for managing download queue and active downloads
    /// </summary>
    public interface IDownloadQueueService
    {
        /// <summary>
        /// Event raised when download state changes
        /// </summary>
        event EventHandler<DownloadStateChangedEventArgs> StateChanged;

        /// <summary>
        /// Enqueues a download request
        /// </summary>
        Task EnqueueDownloadAsync(AppConfiguration config, bool isUpdate, bool connectivityChecked);

        /// <summary>
        /// Cancels a download and removes it from queue
        /// </summary>
        Task CancelDownloadAsync(Guid configurationId);

        /// <summary>
        /// Cancels all downloads
        /// </summary>
        void CancelAllDownloads();

        /// <summary>
        /// Checks if a configuration is currently being downloaded
        /// </summary>
        bool IsDownloading(Guid configurationId);

        /// <summary>
        /// Checks if a configuration is in the queue
        /// </summary>
        bool IsQueued(Guid configurationId);

        /// <summary>
        /// Gets whether any downloads are active
        /// </summary>
        bool HasActiveDownloads { get; }

        /// <summary>
        /// Gets the state of a specific download
        /// </summary>
        DownloadState GetDownloadState(Guid configurationId);
    }
}
