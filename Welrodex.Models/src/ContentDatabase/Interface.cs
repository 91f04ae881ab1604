/*
 * Maps an Interface table row: a Guid key and one source string.
 */
using System;
using SQLite;

namespace Welrodex.Models.ContentDatabase;

[Table("Interface")]
public sealed class Interface
{
    [PrimaryKey, Column("InterfaceId")]
    public Guid InterfaceId { get; set; }

    [Column("InterfaceSource")]
    public string InterfaceSource { get; set; }
}
