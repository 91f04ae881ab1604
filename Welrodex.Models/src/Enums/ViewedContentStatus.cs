namespace Welrodex.Models.Enums;

public enum ViewedContentStatus
{
    Viewed = 0,
    NotViewed = 1,
    Complete = 2,
    NotSet = 3,
    Blocks = 4,
    InProgress = 5,
    // Names the services use for the same states
    Completed = Viewed,
    VIEWED = Viewed,
    NotStarted = NotViewed,
    NOT_VIEWED = NotViewed,
    Untouched = NotViewed,
    BLOCKED = Blocks,
    TrackingDisabled = Blocks
}
