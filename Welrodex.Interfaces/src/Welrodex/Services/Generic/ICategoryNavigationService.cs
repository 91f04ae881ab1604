/*
 * Declares category lock and sequential-navigation checks, all asynchronous except a synchronous
 * builder for the timed-lock message.
 */
using System.Threading.Tasks;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Services.Generic;

public interface ICategoryNavigationService
{
    Task<int> GetHoursUntilNavigationIsAvailableAsync(Category category);
    Task<bool> IsCompletionLockedAsync(Category category);
    Task<bool> IsLockedAsync(Category category);
    Task<bool> CanNavigateSequentiallyAsync(Category category);
    /// <summary>
    /// The prefix and suffix defaults give the message's surrounding wording, and callers can pass
    /// other text to replace it.
    /// </summary>
    string GetTimedLockNavigationPreventionMessage(int hoursUntilNavigation, string prefix = "This module is locked for", string suffix = "Please try again later.");
}
