/*
 * Maps a Group table row with a parent Guid, an integer order, a file key and a name.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("Group")]
public sealed class Group
{
    [PrimaryKey, Column("GroupId")]
    public Guid GroupId { get; set; }

    [Column("GroupParentId")]
    public Guid GroupParentId { get; set; }

    [Column("GroupOrder")]
    public int GroupOrder { get; set; }

    /// <summary>
    /// The stored column is spelled GroupFilekey, unlike the property's casing.
    /// </summary>
    [Column("GroupFilekey")]
    public string GroupFileKey { get; set; }

    [Column("GroupName")]
    public string GroupName { get; set; }
}
