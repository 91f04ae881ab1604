using WELRODEX.Data.Lib;
using Newtonsoft.Json;
using SQLite;
using System;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// A group that belongs to a parent grouping
    /// and is ordered within it
    /// </summary>
    [Table("Group")]
    public class Group
    {
        [Column("GroupId")]
        [PrimaryKey]
        public Guid Id { get; set; }

        [Column("GroupParentId")]
        public Guid ParentId { get; set; }

        [Column("GroupOrder")]
        public int Order{get;set;}

        [Column("GroupFilekey")]
        public string Filekey { get; set; }

        [Column("GroupName")]
        public string Name { get; set; }
    }
}
