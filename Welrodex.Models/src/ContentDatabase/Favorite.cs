/*
 * Maps a Favorite table row that pairs a link Guid with a content Guid; the nullable UserId lets a
 * row carry no user.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("Favorite")]
public sealed class Favorite
{
    [PrimaryKey, Column("FavoriteId")]
    public Guid FavoriteId { get; set; }

    [Column("UserId")]
    public Guid? UserId { get; set; }

    [Column("LinkId")]
    public Guid LinkId { get; set; }

    [Column("ContentId")]
    public Guid ContentId { get; set; }
}
