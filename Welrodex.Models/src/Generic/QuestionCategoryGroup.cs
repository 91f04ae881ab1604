using System.Collections.Generic;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Models.Generic;

/// <summary>
/// The questions of an attempt that share one category, listed under the category name.
/// </summary>
public sealed class QuestionCategoryGroup : List<Question>
{
    public string GroupName { get; }

    public QuestionCategoryGroup(string groupName, IEnumerable<Question> questions) : base(questions)
    {
        GroupName = groupName;
    }
}
