/*
 * A row of the Command table: an action string keyed by a Guid.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("Command")]
public sealed class Command
{
    [PrimaryKey, Column("CommandId")]
    public Guid CommandId { get; set; }

    [Column("CommandAction")]
    public string CommandAction { get; set; }
}
