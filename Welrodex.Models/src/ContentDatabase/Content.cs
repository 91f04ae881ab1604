/*
 * A row of the Content table: an item's type and the Guid of its target, plus whether its block's
 * viewing is tracked, keyed by ContentId.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("Content")]
public sealed class Content
{
    [PrimaryKey, Column("ContentId")]
    public Guid ContentId { get; set; }

    [Column("TargetId")]
    public Guid TargetId { get; set; }

    [Column("ContentType")]
    public string ContentType { get; set; }

    [Column("ContentBlockViewedTracking")]
    public bool ContentBlockViewedTracking { get; set; }
}
