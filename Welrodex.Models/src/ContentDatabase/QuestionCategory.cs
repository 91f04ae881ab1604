/*
 * Maps one QuestionCategory table row through sqlite-net, pairing a Guid primary key with a
 * category name string.
 */
using SQLite;
using System;

namespace Welrodex.Models.ContentDatabase
{
    [Table("QuestionCategory")]
    public sealed class QuestionCategory
    {
        [PrimaryKey, Column("QuestionCategoryId")]
        public Guid QuestionCategoryId { get; set; }
        [Column("QuestionCategoryName")]
        public string QuestionCategoryName { get; set; }
        public QuestionCategory() { }
    }
}
