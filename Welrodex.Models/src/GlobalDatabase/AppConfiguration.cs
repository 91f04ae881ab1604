/*
 * Holds one downloadable configuration package as a row in the AppConfiguration table, plus
 * runtime state used only by the UI. Columns marked Ignore are never persisted. IsBusy, IsQueued
 * and Progress are observable: each setter raises change events for itself and for the computed
 * visibility properties that read it. The UI decides whether to show delete, download, update,
 * progress-ring or spinner indicators from those properties. Plain column setters raise no change
 * event, so bound indicators refresh only when one of the three observable values changes.
 */
using Welrodex.Models.Generic;
using SQLite;
using System;
using System.ComponentModel;

namespace Welrodex.Models.GlobalDatabase
{
    //
    // ─────────────────────────────   DB   IDENTITY ─────────────────────────────
    //
    [Table("AppConfiguration")]
    public sealed class AppConfiguration : INotifyPropertyChanged
    {
        // PK ----------------------------------------------- auto-generated
        [PrimaryKey]
        [Column("AppConfigurationId")]
        public Guid AppConfigurationId { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Defaults to empty, so a newly created instance never has a null key.
        /// </summary>
        [Column("FileKey")] public string FileKey { get; set; } = string.Empty;
      
        // ───── Columns ─────
        [Column("Title")] public string Title { get; set; }
        [Column("FileName")] public string FileName { get; set; } = string.Empty;
        [Column("Version")] public string Version { get; set; }

        [Column("Url")] public string Url { get; set; }
        /// <summary>
        /// Compared with CurrentlyInstalledVersion in ServerUpdateAvailable to detect a newer
        /// server copy.
        /// </summary>
        [Column("ETag")] public string ETag { get; set; }
        [Column("LastModified")] public DateTime LastModified { get; set; }

        [Column("size")] public long Size { get; set; }

        [Column("BucketName")] public string BucketName { get; set; }
        [Column("AppName")] public string AppName { get; set; }
        [Column("ConfigurationIconPath")] public string ConfigurationIconPath { get; set; }
        [Column("Comments")] public string Comments { get; set; }
        [Column("InheritStyles")] public bool InheritStyles { get; set; }
        /// <summary>
        /// Null or empty means nothing is installed. That flips DeleteButtonVisible off and
        /// DownloadButtonVisible on.
        /// </summary>
        [Column("CurrentlyInstalledVersion")] public string CurrentlyInstalledVersion { get; set; }
        [Column("CurrentlyInstalledVersionLabel")] public string CurrentlyInstalledVersionLabel { get; set; }
        [Column("IsScheduledForDeletion")] public bool IsScheduledForDeletion { get; set; }
        [Column("HasBooted")] public bool HasBooted { get; set; }
        [Column("UsingExternalStorage")] public bool UsingExternalStorage { get; set; }
        [Column("IsInitializationSelectionConfiguration")] public bool IsInitializationSelectionConfiguration { get; set; }
        [Column("RetainViewedProgressOnConfigurationUpdate")] public string RetainViewedProgressOnConfigurationUpdate { get; set; }
        [Column("IsActionCancelable")] public bool IsActionCancelable { get; set; }
        [Column("IsExpanded")] public string IsExpanded { get; set; }

        // Runtime-only flags
        [Ignore]
        public bool HasRetried { get; set; }

        /// <summary>
        /// Kept as preformatted text, starting at "0" rather than a number.
        /// </summary>
        [Ignore]
        public string TotalDownloadSizeDisplay { get; set; } = "0";

        // ───── display-only fields (no DB columns) ───
        [Ignore]
        public string DisplayComments { get; set; } = string.Empty;

        [Ignore]
        public string DisplayTitle { get; set; } = string.Empty;

        // ───── observable progress state ───
        [Ignore]
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                // Returns early on an unchanged value, so repeated assignments do not send a burst
                // of redundant change events.
                if (_isBusy == value) return;
                _isBusy = value;
                // Every computed property that reads IsBusy is announced here. Without these
                // calls, bindings would keep stale button and indicator visibility.
                OnPropertyChanged(nameof(IsBusy));
                OnPropertyChanged(nameof(DeleteButtonVisible));
                OnPropertyChanged(nameof(DownloadButtonVisible));
                OnPropertyChanged(nameof(ServerUpdateAvailable));
                OnPropertyChanged(nameof(ProgressRingVisible));
                OnPropertyChanged(nameof(ActivityIndicatorVisible));
                OnPropertyChanged(nameof(ProgressRingSize));
                OnPropertyChanged(nameof(CurrentlyInstalledVersion));

                OnPropertyChanged(nameof(ServerUpdateAvailable));
            }
        }
        private bool _isBusy;

        [Ignore]
        public bool IsQueued
        {
            get => _isQueued;
            set
            {
                // Same early return as IsBusy: no events are raised when the value does not
                // change.
                if (_isQueued == value) return;
                _isQueued = value;
                OnPropertyChanged(nameof(IsQueued));
                OnPropertyChanged(nameof(DeleteButtonVisible));
                OnPropertyChanged(nameof(DownloadButtonVisible));
                OnPropertyChanged(nameof(ServerUpdateAvailable));
                OnPropertyChanged(nameof(ActivityIndicatorVisible));
            }
        }
        private bool _isQueued;

        /// <summary>
        /// True only when idle and both strings are non-empty but differ. For example, ETag "b"
        /// with installed "a" gives true; an empty installed version gives false.
        /// </summary>
        [Ignore]
        public bool ServerUpdateAvailable =>
            !IsBusy && !IsQueued && !string.IsNullOrEmpty(ETag) && !string.IsNullOrEmpty(CurrentlyInstalledVersion) &&
            ETag != CurrentlyInstalledVersion;


        // ────────────── computed UI helpers ────────────
        [Ignore] public bool HasIconImage => !string.IsNullOrEmpty(ConfigurationIconPath);
        [Ignore] public bool DeleteButtonVisible => !IsBusy && !IsQueued && !string.IsNullOrEmpty(CurrentlyInstalledVersion);
        [Ignore] public bool DownloadButtonVisible => !IsBusy && !IsQueued && string.IsNullOrEmpty(CurrentlyInstalledVersion);
        /// <summary>
        /// Progress is treated as a fraction. At 0.5 while busy the ring shows; at exactly 0 or at
        /// 1 it does not.
        /// </summary>
        [Ignore] public bool ProgressRingVisible => IsBusy && Progress is > 0 and < 1;
        /// <summary>
        /// Covers the busy-but-no-progress-yet phase and any queued item. For example, IsBusy with
        /// Progress 0 shows the spinner, not the ring.
        /// </summary>
        [Ignore] public bool ActivityIndicatorVisible => (IsBusy && Progress == 0) || IsQueued;
        /// <summary>
        /// Collapses to 0 when the ring is hidden, so it takes no layout space.
        /// </summary>
        [Ignore] public int ProgressRingSize => ProgressRingVisible ? 40 : 0;   // px
        [Ignore]
        public double Progress
        {
            get => _progress;
            set
            {
                if (_progress == value) return;  
                _progress = value;
                // Announces the indicators that depend on the progress range as well as Progress
                // itself.
                OnPropertyChanged(nameof(Progress));
                OnPropertyChanged(nameof(ProgressRingVisible));
                OnPropertyChanged(nameof(ActivityIndicatorVisible));
                OnPropertyChanged(nameof(ProgressRingSize));
            }
        }
        private double _progress;
        [Ignore]
        public string ProgressLabel
        {
            get => _progressLabel;           // always non-null
            set
            {
                if (_progressLabel == value) return;
                // Null is stored as empty, which is what keeps the getter non-null.
                _progressLabel = value ?? string.Empty;
                OnPropertyChanged(nameof(ProgressLabel));
            }
        }

        private string _progressLabel = string.Empty;


        /// <summary>
        /// Starts as None until a caller assigns a type.
        /// </summary>
        [Ignore] public EmcmsObject.ConfigurationType ConfigurationType { get; set; } = EmcmsObject.ConfigurationType.None;

        [Ignore] public string AppConfigurationGroup { get; set; } = "None";



        // ─────────── INotifyPropertyChanged impl ───────────
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        private void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
