/*
 * Maps one Phone table row through sqlite-net: a Guid key and the number kept as a string.
 */
using SQLite;
using System;

namespace Welrodex.Models.ContentDatabase
{
    [Table("Phone")]
    public sealed class Phone
    {
        [PrimaryKey, Column("PhoneId")]
        public Guid PhoneId { get; set; }
        [Column("PhoneNumber")]
        public string PhoneNumber { get; set; }
        public Phone() { }
    }

}
