// A named category that questions belong to through Question.QuestionCategoryId.
using System;
using SQLite;

namespace WELRODEX.Data.Models
{
    public class QuestionCategory
    {
        [PrimaryKey]
        public Guid QuestionCategoryId { get; set; }
        public string QuestionCategoryName { get; set; }
    }
}
