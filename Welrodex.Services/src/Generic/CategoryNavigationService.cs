/*
 * The gates a learning course puts on its modules (categories), in the order the course shows
 * them: a sequential lock (SequentiallyLockCourseModules: every module before this one must be
 * completed), a timed lock (HoursToLockCourseModules: a module opens that many hours after the
 * module before it was completed) and a completion lock (CategoryLockAfterCompletion: a completed
 * module cannot be viewed again).
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;

namespace Welrodex.Services.Generic;

public class CategoryNavigationService(
    IAppSettingsService appSettingsService,
    ICategoryService categoryService,
    IContentDatabaseAccessService contentDatabaseAccessService,
    IViewedContentService viewedContentService)
    : ICategoryNavigationService
{
    public async Task<int> GetHoursUntilNavigationIsAvailableAsync(Category category)
    {
        var hoursToLock = appSettingsService.HoursToLockCourseModules;
        if (hoursToLock <= 0)
        {
            return 0;
        }

        var previousCategory = (await GetPreviousCategoriesAsync(category)).LastOrDefault();
        if (previousCategory is null)
        {
            return 0;
        }

        var db = await contentDatabaseAccessService.GetAsyncConnection();
        if (db is null)
        {
            return 0;
        }

        var completion = await db.Table<ViewedContent>()
            .Where(vc => vc.CategoryId == previousCategory.CategoryId && vc.ViewedContentIsComplete)
            .OrderByDescending(vc => vc.DateCompleted)
            .FirstOrDefaultAsync();

        if (completion?.DateCompleted is null)
        {
            return 0;
        }

        // Completion dates are stored in UTC; e.g. completed 3.5 hours ago with a 24 hour lock gives 21.
        var remaining = completion.DateCompleted.Value.AddHours(hoursToLock) - DateTime.UtcNow;
        return remaining > TimeSpan.Zero ? (int)Math.Ceiling(remaining.TotalHours) : 0;
    }

    public async Task<bool> IsCompletionLockedAsync(Category category)
    {
        return category.CategoryLockAfterCompletion && await viewedContentService.CategoryIsCompleteAsync(category);
    }

    public async Task<bool> IsLockedAsync(Category category)
    {
        return !await CanNavigateSequentiallyAsync(category)
               || await GetHoursUntilNavigationIsAvailableAsync(category) > 0
               || await IsCompletionLockedAsync(category);
    }

    public async Task<bool> CanNavigateSequentiallyAsync(Category category)
    {
        if (!appSettingsService.SequentiallyLockCourseModules)
        {
            return true;
        }

        foreach (var previousCategory in await GetPreviousCategoriesAsync(category))
        {
            var status = await viewedContentService.GetCategoryViewedStatus(previousCategory);
            if (status != ViewedContentStatus.Completed && status != ViewedContentStatus.TrackingDisabled)
            {
                return false;
            }
        }

        return true;
    }

    public string GetTimedLockNavigationPreventionMessage(int hoursUntilNavigation, string prefix = "This module is locked for", string suffix = "Please try again later.")
    {
        return $"{prefix} {hoursUntilNavigation} more {(hoursUntilNavigation == 1 ? "hour" : "hours")}. {suffix}";
    }

    /// <summary>
    /// The categories shown before the given one, in menu order.
    /// </summary>
    private async Task<List<Category>> GetPreviousCategoriesAsync(Category category)
    {
        var categories = await categoryService.GetAsync();
        var index = categories.FindIndex(c => c.CategoryId == category.CategoryId);
        return index > 0 ? categories.GetRange(0, index) : [];
    }
}
