/*
 * A row of the ContentLink table, pairing a Link with a Content through their Guids, with an order
 * among those pairings.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("ContentLink")]
public sealed class ContentLink
{
    [PrimaryKey, Column("ContentLinkId")]
    public Guid ContentLinkId { get; set; }

    [Column("LinkId")]
    public Guid LinkId { get; set; }

    [Column("ContentId")]
    public Guid ContentId { get; set; }

    [Column("ContentLinkOrder")]
    public int ContentLinkOrder { get; set; }
}
