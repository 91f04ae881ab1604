/*
 * Maps the Video table: each row, keyed by a Guid, holds a title, a source, flags for playback,
 * viewing and follow-on navigation, and the last watched timestamp kept as a string.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("Video")]
public sealed class Video
{
    [PrimaryKey, Column("VideoId")]
    public Guid VideoId { get; set; }

    [Column("VideoTitle")]
    public string VideoTitle { get; set; }

    [Column("VideoSource")]
    public string VideoSource { get; set; }

    [Column("VideoMarkViewedOnOpen")]
    public bool VideoMarkViewedOnOpen { get; set; }

    [Column("VideoLoadNextContentOnFinished")]
    public bool VideoLoadNextContentOnFinished { get; set; }

    [Column("VideoLoadHelpPageOnFinished")]
    public bool VideoLoadHelpPageOnFinished { get; set; }

    [Column("VideoAutoPlay")]
    public bool VideoAutoPlay { get; set; }

    [Column("VideoShowsControls")]
    public bool VideoShowsControls { get; set; }

    [Column("VideoTrackTimeWatched")]
    public bool VideoTrackTimeWatched { get; set; }

    [Column("LastTimestampWatched")]
    public string LastTimestampWatched { get; set; }

    /// <summary>
    /// Marked Ignore, so this flag lives only on the in-memory object and is never written to or
    /// read from the table.
    /// </summary>
    [Ignore]
    public bool AppConfigurationDownload { get; set; }
}
