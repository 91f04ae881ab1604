namespace Welrodex.Models.Enums;

public enum ViewedContentStatus
{
    Viewed = 0,
    NotViewed = 1,
    Complete = 2,
    NotSet = 3,
    Blocks = 4
}
