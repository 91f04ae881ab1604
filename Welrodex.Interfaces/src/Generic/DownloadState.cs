using System;

namespace Welrodex.Interfaces.Generic
{
    /// <summary>
    /// Container that describes the current update status of a given ContentUpdateConfiguration
    /// </summary>
    public class DownloadState
    {
        public bool IsBusy { get; set; } = false;
        public bool IsQueued { get; set; } = false;
        public double Progress { get; set; } = 0;
        public string ProgressLabel { get; set; } = string.Empty;
    }
}
