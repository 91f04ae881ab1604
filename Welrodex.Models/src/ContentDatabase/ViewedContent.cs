/*
 * Maps the ViewedContent table. Each row, keyed by a Guid, records one user's view of a content
 * item through its link and category, with a completion flag and a nullable completion date.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("ViewedContent")]
public sealed class ViewedContent
{
    [PrimaryKey, Column("ViewedContentId")]
    public Guid ViewedContentId { get; set; }

    [Column("UserId")]
    public Guid UserId { get; set; }

    [Column("ContentId")]
    public Guid ContentId { get; set; }

    [Column("LinkId")]
    public Guid LinkId { get; set; }

    [Column("CategoryId")]
    public Guid CategoryId { get; set; }

    [Column("DateCompleted")]
    public DateTime? DateCompleted { get; set; }

    [Column("ViewedContentIsComplete")]
    public bool ViewedContentIsComplete { get; set; }
}
