using System;

namespace Welrodex.Interfaces.Generic
{
    /// <summary>
    /// Defines a strongly typed container that can be send as an argument (object) to a Download State Changed event handler
    /// </summary>
    public class DownloadStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The Id of the ContentUpdateConfiguration associated with the State Change
        /// </summary>
        public Guid ConfigurationId { get; set; }
        /// <summary>
        /// Boolean that is set to True when a content update is in-process for the given ContentUpdateConfiguration
        /// </summary>
        public bool IsBusy { get; set; } = false;
        /// <summary>
        /// Boolean that is set to True when a content update is queued to run for the given ContentUpdateConfiguration
        /// </summary>
        public bool IsQueued { get; set; } = false;
        /// <summary>
        /// A numeric 0.00-1.00 representation the progress of the currently in-progress content update.
        /// </summary>
        public double Progress { get; set; }
        /// <summary>
        /// A string label detail describing the current phase of the content update. For example: 'Downloading' or 'Extracting'.
        /// </summary>
        public string ProgressLabel { get; set; } = string.Empty;
    }
}
