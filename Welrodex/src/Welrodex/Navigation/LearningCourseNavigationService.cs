/*
 * Moves a learner one step back or forward through course content, starting from the link now
 * shown, with a busy popup open on the main thread the whole time. Each direction first picks a
 * target. Inside a review set it steps by LinkOrder through the owner's ReviewSetLinks. Otherwise
 * it takes the older or younger sibling, with categories considered, and checks that sibling's
 * parent category for timed, sequential and completion locks, stopping with an alert when one
 * applies. It then resolves the target's content, falling back to a child content link, and hands
 * it to the navigation service; documents only raise an alert, and a flag on the current link's
 * page can divert to the welcome page.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.ViewModels.LoadingPages;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Storage;
using Welrodex.Services.Generic;
using Welrodex.Models.Navigation;
using Welrodex.Models.Generic;
using System.Reflection.Metadata;
using Telerik.Maui.Controls;
using CommunityToolkit.Maui.Core.Extensions;
using Welrodex.Utilities;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.MediaElement.PlatformConfiguration.WindowsSpecific;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Navigation;

public sealed class LearningCourseNavigationService : ILearningCourseNavigationService
{
    /// <summary>
    /// Injected collaborators, assigned once in the constructor and never reassigned; the class
    /// holds no navigation state of its own between calls.
    /// </summary>
    IAlertService _alertService;
    IAppSettingsService _appSettingsService;
    ICategoryService _categoryService;
    ICategoryNavigationService _categoryNavigationService;
    IContentService _contentService;
    ILinkService _linkService;
    ILinkNavigationService _linkNavigationService;
    ILogger<LearningCourseNavigationService> _logger;
    INavigationService _navigationService;
    IPageService _pageService;
    IPopupService _popupService;
    IViewedContentService _viewedContentService;

    public LearningCourseNavigationService(IAlertService alertService, IAppSettingsService appSettingsService, ICategoryService categoryService, ICategoryNavigationService categoryNavigationService, IContentService contentService, ILinkService linkService, ILinkNavigationService linkNavigationService, ILogger<LearningCourseNavigationService> logger, INavigationService navigationService, IPageService pageService, IPopupService popupService, IViewedContentService viewedContentService) {
        _alertService = alertService;
        _appSettingsService = appSettingsService;
        _categoryService = categoryService;
        _categoryNavigationService = categoryNavigationService;
        _contentService = contentService;
        _linkService = linkService;
        _linkNavigationService = linkNavigationService;
        _logger = logger;
        _navigationService = navigationService;
        _pageService = pageService;
        _popupService = popupService;
        _viewedContentService = viewedContentService;
    }

    /// <summary>
    /// Steps to the previous piece of content. All work runs inside a main-thread lambda, so every
    /// early return below only leaves the lambda, and the finally block still closes the busy
    /// popup.
    /// </summary>
    public async Task Back(LinkContext ownerLink) {
        await MainThread.InvokeOnMainThreadAsync(async () => {
            _popupService.ShowPopup<BusyIndicatorPageViewModel>();
            try
            {
                Link? previousContentDescendant = null;
                // A null owner returns before anything is resolved; the popup still closes through
                // finally.
                if (ownerLink == null) // We need a parent context
                    return;

                LinkContext? lastLink = ownerLink;
                var reviewSetLinks = ownerLink.ReviewSetLinks;
                // In a review set, "back" moves to the next higher index. With three review links
                // and LinkOrder 1, index 2 is fetched; at LinkOrder 2 the test 2 < 2 fails and the
                // summary alert is shown instead.
                if (ownerLink!.Link.IsPartOfReviewSet && reviewSetLinks != null && reviewSetLinks.Any()) {
                    var linkOrder = ownerLink.Link.LinkOrder;

                    if (linkOrder < (reviewSetLinks!.Count - 1)) {
                        var nextReview = reviewSetLinks!.ElementAtOrDefault(linkOrder + 1);
                        if (nextReview != null) {
                            // There are more links to review
                            var linkContext = await _linkService.GetLinkContextByIdAsync(nextReview.LinkId, _viewedContentService);
                            // If the review link at that index or its context is missing,
                            // previousContentDescendant stays null and the navigation block below
                            // does nothing.
                            if (linkContext?.Link != null)
                                previousContentDescendant = linkContext.Link;
                        }
                    } else {
                        // There are no more links/content to review
                        await _alertService.DisplayAlert("Click on Summary to go back", "", "OK");
                        return;
                    }
                } else {
                    // Outside a review set, a missing older sibling or a missing last content
                    // descendant ends the call silently, with no alert.
                    var olderSibling = await _linkNavigationService.GetOlderSiblingConsideringCategories(ownerLink.Link);
                    if (olderSibling == null)
                        return;

                    previousContentDescendant = await _linkService.GetLastSingleContentDescendantAsync(olderSibling);
                    if (previousContentDescendant == null)
                        return;

                    // Lock checks use the category that owns the older sibling, so moving back
                    // into a locked module is stopped here before any content loads.
                    var previousCategory = await _categoryService.GetByCategoryIdAsync(olderSibling.LinkParentId);
                    if (previousCategory != null) {
                        var hoursUntilAvailable = await _categoryNavigationService.GetHoursUntilNavigationIsAvailableAsync(previousCategory);
                        // The timed lock is checked first; any positive hour count blocks,
                        // whatever the sequential or completion state.
                        if (hoursUntilAvailable > 0) {
                            await _alertService.DisplayAlert("Navigation Blocked", _categoryNavigationService.GetTimedLockNavigationPreventionMessage(hoursUntilAvailable, prefix: "This module is locked for", suffix: "Please try again later."), "OK");
                            return;
                        }

                        var contentForLink = await _contentService.GetContentByLinkIdAsync(previousContentDescendant.LinkId);
                        // Content that opts out of viewed tracking skips the link-specific
                        // sequential message, and missing content counts as not opted out.
                        var blockTracking = contentForLink != null ? contentForLink.ContentBlockViewedTracking : false;
                        var canNavigateSequential = await _categoryNavigationService.CanNavigateSequentiallyAsync(previousCategory);
                        // This message only appears when the app setting turns on sequential
                        // module locks; the link's own prevention message is used if set,
                        // otherwise the app default.
                        if (!blockTracking && !canNavigateSequential && _appSettingsService.SequentiallyLockCourseModules) {
                            var navPreventMsg = string.IsNullOrEmpty(previousContentDescendant.LinkNavigationPreventionMessage) ? _appSettingsService.DefaultNavigationPreventionMessage : previousContentDescendant.LinkNavigationPreventionMessage; // Default for a null value
                            await _alertService.DisplayAlert("Navigation Blocked", navPreventMsg, "OK");
                            return;
                        }

                        // A failing sequential check still blocks here when the check above was
                        // skipped, with a generic message. The wording depends on the category's
                        // lock-after-completion flag, not on which condition fired.
                        if (await _categoryNavigationService.IsCompletionLockedAsync(previousCategory) || !canNavigateSequential) {
                            var msg = !(previousCategory?.CategoryLockAfterCompletion ?? false) ? "Please complete the rest of the course before accessing this content." : "The selected lesson is complete and cannot be viewed again.";
                            await _alertService.DisplayAlert("Navigation Blocked", msg, "OK");
                            return;
                        }
                    }
                }

                try
                {
                    if (previousContentDescendant is not null) {
                        // The older sibling is looked up again, even for review-set targets. Its
                        // immediate content descendant must exist, or the user is told to use the
                        // menu, though it only serves as a fallback source of content below.
                        var olderSibling = await _linkNavigationService.GetOlderSiblingConsideringCategories(ownerLink.Link);
                        var previousContentLink = olderSibling != null ? await _linkNavigationService.GetImmediateSingleContentDescendantAsync(olderSibling) : null;
                        if (previousContentLink == null) {
                            await _alertService.DisplayAlert("Error Navigating", "Please use the menu to go back.", "OK");
                            return;
                        }

                        // Content is first sought on the chosen target link. Only when none exists
                        // is the last child content link under the sibling's descendant tried.
                        var content = await _contentService.GetContentByLinkIdAsync(previousContentDescendant.LinkId); // Digging deep here for the right content
                        if (content == null) {
                            var lastChildContentLink = _linkNavigationService.GetLastChildContentLink(previousContentLink);
                            if (lastChildContentLink != null)
                                content = await _contentService.GetContentByLinkIdAsync(lastChildContentLink.LinkId);
                        }

                        // From the context of the previous lesson, the last piece of content was a page, check to see if the HomePageOnBackAction is set.
                        if (content?.ContentType == "PAGE") {
                            // The home-page flag is read from the page behind the owner (current)
                            // link, not from the target page, so leaving a flagged page goes to
                            // the welcome page.
                            var contentForOwnerLink = await _contentService.GetContentByLinkIdAsync(ownerLink.Link.LinkId);
                            if (contentForOwnerLink != null) {
                                var pageForTargetOfPreviousContent = await _pageService.GetPage(contentForOwnerLink.TargetId);
                                if (pageForTargetOfPreviousContent?.PageLoadHomePageOnBackAction ?? false) {
                                    _navigationService.WelcomePageNavigationHandler();
                                    return;
                                }
                            }
                        }

                        if (content != null) {
                            // Documents are never opened by this path; the user only gets an alert
                            // and stays on the current content.
                            if (content.ContentType == "DOCUMENT") {
                                await _alertService.DisplayAlert("PDF Navigation Request", "Unable to load document from here. Please access the next resource from the menu.", "OK");
                            } else {
                                // The target link's text titles the new page, with "Back" when it
                                // has none; PushToRoot false keeps the existing navigation stack.
                                var navigationParameter = new NavigationParameter { ContentPageTitle = previousContentDescendant.LinkText ?? "Back", PushToRoot = false };
                                await _navigationService.ContentTypeNavigationHandler(content, navigationParameter);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures during content resolution show the exception message but are not
                    // logged, unlike the outer handler.
                    ownerLink = lastLink;
                    await _alertService.DisplayAlert("Error", ex.Message, "OK");
                }
                return;
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the exception object, so the stack trace is not
                // recorded.
                _logger.LogError("Exception: {message}", ex.Message);
                await _alertService.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                // Runs on every exit path, including the early returns, so the popup opened at the
                // start is always closed.
                _popupService.ClosePopup();
            }
        });
    }

    /// <summary>
    /// Mirror of Back that steps to the next piece of content. A null owner skips both branches and
    /// the navigation block, so the call only opens and closes the popup.
    /// </summary>
    public async Task Forward(LinkContext? ownerLink) {
        await MainThread.InvokeOnMainThreadAsync(async () => {
            _popupService.ShowPopup<BusyIndicatorPageViewModel>();
            try
            {
                var lastLink = ownerLink;
                Link? nextReviewLink = null;
                var reviewSetLinks = ownerLink?.ReviewSetLinks;
                // In a review set, "forward" moves to the next lower index. With LinkOrder 2,
                // index 1 is fetched; at LinkOrder 0 the review is treated as finished.
                if (ownerLink != null && ownerLink.Link != null && ownerLink.Link.IsPartOfReviewSet && reviewSetLinks != null && reviewSetLinks.Any()) {
                    if (ownerLink != null) {
                        var linkOrder = ownerLink.Link.LinkOrder;

                        if (linkOrder > 0) {
                            var nextReview = reviewSetLinks.ElementAtOrDefault(linkOrder - 1);
                            if (nextReview != null) {
                                // There are more links to review
                                var reviewLinkContext = await _linkService.GetLinkContextByIdAsync(nextReview.LinkId, _viewedContentService);
                                if (reviewLinkContext?.Link != null)
                                    nextReviewLink = reviewLinkContext.Link;
                            }
                        }
                        else {
                            // There are no more links/content to review
                            await _alertService.DisplayAlert("Review Complete", "", "OK");
                            return;
                        }
                    }
                }
                else if (ownerLink != null) {
                    // Running out of younger siblings ends the course, and unlike Back this case
                    // tells the user with an alert.
                    var youngerSibling = await _linkNavigationService.GetYoungerSiblingConsideringCategories(ownerLink.Link);
                    if (youngerSibling == null) {
                        await _alertService.DisplayAlert("Review Complete", "You've reached the end of the content.", "OK");
                        return;
                    }

                    _ = await _linkService.GetLinkContextByIdAsync(youngerSibling.LinkId, _viewedContentService);

                    // The younger sibling's parent category is checked for a timed lock first,
                    // then for completion and sequential locks. The app-level
                    // SequentiallyLockCourseModules setting is not consulted here.
                    var nextCategory = await _categoryService.GetByCategoryIdAsync(youngerSibling.LinkParentId);
                    if (nextCategory != null) {
                        var hoursUntilAvailable = await _categoryNavigationService.GetHoursUntilNavigationIsAvailableAsync(nextCategory);
                        if (hoursUntilAvailable > 0) {
                            await _alertService.DisplayAlert("Navigation Blocked", _categoryNavigationService.GetTimedLockNavigationPreventionMessage(hoursUntilAvailable, prefix: "This module is locked for", suffix: "Please try again later."), "OK");
                            return;
                        }

                        var completionLocked = await _categoryNavigationService.IsCompletionLockedAsync(nextCategory);
                        var canNavigateSequential = await _categoryNavigationService.CanNavigateSequentiallyAsync(nextCategory);
                        if (completionLocked || !canNavigateSequential) {
                            // Here the message follows the condition that fired: a completion lock
                            // wins over a failing sequential check.
                            var msg = completionLocked ? "The selected lesson is complete and cannot be viewed again." : "Please complete the rest of the course before accessing this content.";
                            await _alertService.DisplayAlert("Navigation Blocked", msg, "OK");
                            return;
                        }
                    }
                }

                try
                {
                    if (ownerLink != null) {
                        // The younger sibling is looked up again, but a review-set target replaces
                        // its content descendant. Review navigation therefore still works when
                        // there is no younger sibling.
                        var youngerSibling = await _linkNavigationService.GetYoungerSiblingConsideringCategories(ownerLink.Link);
                        var nextContentLink = youngerSibling != null ? await _linkNavigationService.GetImmediateSingleContentDescendantAsync(youngerSibling) : null;
                        if (nextReviewLink != null)
                            nextContentLink = nextReviewLink;
                        if (nextContentLink == null) {
                            await _alertService.DisplayAlert("Error Navigating", "Please use the menu to go forward.", "OK");
                            return;
                        }

                        // Navigate to the next piece of content
                        var content = await _contentService.GetContentByLinkIdAsync(nextContentLink.LinkId); // Could be Direct, e.g. Images, Videos, Pages, Documents, or through an intermediary link, e.g. quiz, questionnaire, or evaluation
                        if (content == null) {
                            // When the target link has no content of its own, its first child
                            // content link is tried, the forward counterpart of Back's last-child
                            // fallback.
                            var firstChildContentLink = _linkNavigationService.GetFirstChildContentLink(nextContentLink);
                            if (firstChildContentLink != null)
                                content = await _contentService.GetContentByLinkIdAsync(firstChildContentLink.LinkId);
                        }

                        // If the next piece of content is a page, check to see if the HomePageOnForwardAction is set.
                        if (content?.ContentType == "PAGE") {
                            // As in Back, the forward home-page flag comes from the page behind
                            // the current owner link, not the page being opened.
                            var contentForForwardLink = await _contentService.GetContentByLinkIdAsync(ownerLink.Link.LinkId);
                            if (contentForForwardLink != null) {
                                var pageForForwardTarget = await _pageService.GetPage(contentForForwardLink.TargetId);
                                if (pageForForwardTarget?.PageLoadHomePageOnForwardAction ?? false) {
                                    _navigationService.WelcomePageNavigationHandler();
                                    return;
                                }
                            }
                        }

                        if (content != null) {
                            if (content.ContentType == "DOCUMENT") {
                                await _alertService.DisplayAlert("PDF Navigation Request", "Unable to load document from here. Please access the next resource from the menu.", "OK");
                            } else {
                                // The title falls back to "Next" when the target link has no text.
                                var navigationParameter = new NavigationParameter { ContentPageTitle = nextContentLink.LinkText ?? "Next", PushToRoot = false };
                                await _navigationService.ContentTypeNavigationHandler(content, navigationParameter);
                            }
                        }
                    }
                }
                catch (Exception ex) 
                {
                    // Inner failures are shown to the user without logging; the outer catch below
                    // logs only the message.
                    ownerLink = lastLink;
                    await _alertService.DisplayAlert("Error", ex.Message, "OK"); 
                }
                return;
            }
            catch (Exception ex)
            {
                _logger.LogError("Exception: {message}", ex.Message);
                await _alertService.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                // Closes the busy popup on every exit path, matching the ShowPopup call at the
                // start of the lambda.
                _popupService.ClosePopup();
            }
        });
    }
}
