/*
 * Viewed is 0, so a default-initialised value means Viewed, not NotSet.
 */
namespace WELRODEX.Data.Models
{
    public enum ViewedContentStatus
    {
        Viewed,
        NotViewed,
        Complete,
        NotSet
    }
}
