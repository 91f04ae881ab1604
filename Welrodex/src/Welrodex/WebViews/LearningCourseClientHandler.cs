/*
 * Turns URLs requested inside a learning-course web view into app actions: marking content viewed,
 * recording assessment outcomes, moving to the next piece of content and opening the course
 * completion page. InterceptClientRequest parses the URL and, for the "edivo", "app" and
 * "talrafen" schemes, hands an async lambda to the view's InvokeOnUIThread. The lambda reports
 * back through a TaskCompletionSource: 1 means it fully handled the request, and 0 means the base
 * handler should decide. The static LearningCourseMasterDetailPage.RootDetailPresentedLink is read
 * and replaced as the user advances, so every action works from the currently presented link. An
 * _intercepting flag makes any request that arrives while one is in progress return true
 * immediately.
 */
using System;
using Xamarin.Forms;
using System.Net.Http;
using System.Threading.Tasks;

using WELRODEX.Forms.Components;
using WELRODEX.Forms.Pages;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.Forms;

namespace WELRODEX.WebViews
{		
	public class LearningCourseClientHandler : WelrodexWebViewClientHandler
	{
		/// <summary>
		/// Only the second constructor sets this field; a handler built with the first constructor
		/// leaves it null.
		/// </summary>
		private LearningCourseWebView lcWebView;

        /// <summary>
        /// Set before a request is processed and cleared once a result or error is produced; while
        /// set, new requests are reported as handled without doing anything.
        /// </summary>
        private bool _intercepting = false;

        #region Constructor(s)

        public LearningCourseClientHandler(IWelrodexWebView welrodexWebView, string appInstallLocation) : base(welrodexWebView, appInstallLocation)
		{
		}

		/// <summary>
		/// Chains to the base-level constructor using the installer's install location, then keeps
		/// the typed view so the actions below can use its navigation and questionnaire state.
		/// </summary>
		public LearningCourseClientHandler(LearningCourseWebView lcWebView) : this(lcWebView, WELRODEX.Forms.App.installer.InstallLocation)
		{
			this.lcWebView = lcWebView;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Returns true when the request is consumed here, otherwise the base handler's answer for
		/// the same URL.
		/// </summary>
		public async override Task<bool> InterceptClientRequest(string strUrl)
		{
            if (_intercepting)
            {
                return true;
            }
            _intercepting = true;

            // The parser exposes the URL's Protocol and Action and reads named query values
            // through GetParameterValue.
            UrlActionParser actionParser = new UrlActionParser(strUrl);
            // Carries the lambda's outcome back to this method: 1 means handled here and the
            // method returns true, 0 means fall back to base.InterceptClientRequest below.
            var promise = new TaskCompletionSource<int>();

            // check for matching scheme (should be "edivo://", "app://" or the question pages' "talraFen://")
            switch (actionParser.Protocol)
            {
                case "edivo":
                case "app":
                case "talrafen":
                    // Each path in this lambda ends by setting the promise, either SetResult(1)
                    // followed by return, or a break that reaches SetResult(0) at the end.
                    Action invokeAction = async () =>
                    {
                        // handle based on action
                        switch (actionParser.Action)
                        {
                            // Only flags the questionnaire state; the resulting 0 still lets the
                            // base handler process the URL.
                            case "LoadQuestionPage":
                                if (lcWebView != null)
                                {
                                    lcWebView.QuestionnaireInProgress = true;
                                }
                                break;
                            case "LoadQuestionnaireResultPage":
                                if (lcWebView != null)
                                {
                                    lcWebView.QuestionnaireInProgress = false;
                                }
                                break;
                            case "SetLastActiveContentAsViewedAndRecordAssesmentScore":
                                // The base handler runs first and its return value is discarded;
                                // the completion logic below then runs on top of it.
                                await base.InterceptClientRequest(strUrl);

                                if (LearningCourseMasterDetailPage.RootDetailPresentedLink != null)
                                {
                                    bool isPreTest, passed, openCompletion;
                                    // TryParse ignores case and yields false for a missing or
                                    // unparseable value, so "Passed=True" gives true while an
                                    // absent or "yes" value counts as not passed.
                                    bool.TryParse(actionParser.GetParameterValue("IsPreTest"), out isPreTest);
                                    bool.TryParse(actionParser.GetParameterValue("Passed"), out passed);
                                    bool.TryParse(actionParser.GetParameterValue("OpenCompletion"), out openCompletion);

                                    // Set completion status if is pre-test or test was passed
                                    if (isPreTest || passed)
                                    {
                                        await LearningCourseMasterDetailPage.RootDetailPresentedLink.SetViewedStatus(ViewedContentStatus.Complete);
                                        (LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh)?.Invoke(this, null);
                                    }

                                    // Runs even when the status was not changed, for example a
                                    // failed non-pre-test.
                                    await ViewedContentLib.CheckAllCategoriesForCompletion();

                                    if (openCompletion){
                                        // If Detail is not a LearningCourseMainTabbedPage or
                                        // Instance is null, the exception is swallowed and the
                                        // request is still reported as handled.
                                        try
                                        {
                                                ((LearningCourseMainTabbedPage)LearningCourseMasterDetailPage.Instance.Detail).GoToCompletionPage();
                                        }
                                        catch (Exception ex)
                                        {
    
                                        }
                                    }
                                    // Returning 1 skips the base call at the end, since the base
                                    // handler has already run for this URL.
                                    promise.SetResult(1);
                                    return;
                                }
                                // Reached only when no link is presented; the 0 result makes the
                                // base handler run for this URL a second time.
                                break;
                            case "SetLastActiveContentAsViewedAndGetNextContent":
                                await base.InterceptClientRequest(strUrl);

                                if (LearningCourseMasterDetailPage.RootDetailPresentedLink != null)
                                {
                                    // Set the last active link as viewed
                                    await LearningCourseMasterDetailPage.RootDetailPresentedLink.SetViewedStatus(ViewedContentStatus.Complete);
                                    (LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh)?.Invoke(this, null);

                                    // Attempt to advance to the immediate younger sibling link
                                    Link next = await LearningCourseMasterDetailPage.RootDetailPresentedLink?.GetYoungerSiblingAsync();

                                    if (next != null)
                                    {
                                        // The sibling is resolved to its single-content
                                        // descendant, the link that actually opens a page.
                                        Link immediateChildWithContent = await next.GetImmediateSingleContentDescendantAsync();

                                        // If timed navigation is not allowed, break yields 0 and
                                        // the base handler processes the URL again.
                                        if (!await ValidateLinkForLegalTimedNavigation(immediateChildWithContent, lcWebView))
                                        {
                                            break;
                                        }

                                        // Updated before opening so that the next intercepted
                                        // request treats the new link as the presented one.
                                        LearningCourseMasterDetailPage.RootDetailPresentedLink = immediateChildWithContent;

                                        await immediateChildWithContent?.OnClick(lcWebView.Navigation.PushAsync);
                                        promise.SetResult(1);
                                        return;
                                    }
                                }
                                break;
                            case "SetLastActiveContentAsViewed":
                                await base.InterceptClientRequest(strUrl);

                                if (LearningCourseMasterDetailPage.RootDetailPresentedLink != null)
                                {
                                    await LearningCourseMasterDetailPage.RootDetailPresentedLink.SetViewedStatus(ViewedContentStatus.Complete);
                                    (LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh)?.Invoke(this, null);

                                    promise.SetResult(1);
                                    return;
                                }
                                break;
                            case "GetNextCategoryTopContent":
                                if (lcWebView != null && lcWebView.Navigation != null && LearningCourseMasterDetailPage.RootDetailPresentedLink != null)
                                {
                                    Link topMostLinkInNextCategory = await LearningCourseMasterDetailPage.RootDetailPresentedLink?.GetNextCategoryTopLinkAsync();

                                    // A missing next category or a refused navigation leaves the
                                    // current link unchanged and falls back to the base handler.
                                    if (topMostLinkInNextCategory == null || !await ValidateLinkForLegalNavigation(topMostLinkInNextCategory, lcWebView)) break;

                                    LearningCourseMasterDetailPage.RootDetailPresentedLink = topMostLinkInNextCategory;

                                    await topMostLinkInNextCategory?.OnClick(lcWebView.Navigation.PushAsync);
                                }
                                break;
                            // Unlike the case above, this does not mark the current link as viewed
                            // and uses ValidateLinkForLegalNavigation rather than the timed check.
                            case "GetNextSequentialContent":
                                if (LearningCourseMasterDetailPage.RootDetailPresentedLink != null)
                                {
                                    Link next = await LearningCourseMasterDetailPage.RootDetailPresentedLink?.GetYoungerSiblingAsync();

                                    Link immediateChildWithContent = next == null ? null : await next.GetImmediateSingleContentDescendantAsync();

                                    if (immediateChildWithContent == null || !await ValidateLinkForLegalNavigation(immediateChildWithContent, lcWebView)) break;

                                    LearningCourseMasterDetailPage.RootDetailPresentedLink = immediateChildWithContent;
                                    await immediateChildWithContent?.OnClick(lcWebView.Navigation.PushAsync);
                                }
                                break;
                            case "LoadLearningCourseCompletionPage":
                            case "OpenCourseCompletionPage":
                                // Yields and waits 10 ms before scheduling the page switch; the
                                // inner action repeats this before and after switching, then hides
                                // the web view on Android.
                                await Task.Yield();
                                await Task.Delay(10);
                                Action callCompleteAction = async () =>
                                {
                                    await Task.Yield();
                                    await Task.Delay(10);

                                    try
                                    {
                                            ((LearningCourseMainTabbedPage)LearningCourseMasterDetailPage.Instance.Detail).GoToCompletionPage();
                                        await Task.Yield();
                                        await Task.Delay(10);
                                        if (WelrodexShared.IsAndroid)
                                        {
                                            lcWebView.IsVisible = false;
                                        }
                                    }
                                    catch (Exception ex)
                                    {

                                    }

                                };
                                // The switch is queued on the main thread and not awaited, so the
                                // promise reports 1 and the method returns before the completion
                                // page appears.
                                Device.BeginInvokeOnMainThread(callCompleteAction);
                                promise.SetResult(1);
                                return;
                            case "BeginCourse":

                                if (lcWebView != null && lcWebView.Navigation != null)
                                {
                                    // A null result means no unviewed sequential link remains, so
                                    // the course goes straight to the completion page.
                                    Link link = await LinkLib.GetFirstUnviewedSequentialLinkAsync();

                                    if (link == null)
                                    {
                                        try
                                        {
                                                ((LearningCourseMainTabbedPage)LearningCourseMasterDetailPage.Instance.Detail).GoToCompletionPage();
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                    }
                                    else
                                    {
                                        // A refused navigation breaks out with 0, leaving the
                                        // presented link unchanged.
                                        if (!await ValidateLinkForLegalNavigation(link, lcWebView)) break;

                                        LearningCourseMasterDetailPage.RootDetailPresentedLink = link;
                                        await link?.OnClick(lcWebView.Navigation.PushAsync);
                                    }
                                }
                                break;
                            default:
                                // invalid action
                                break;
                        }

                        // Reached by every break, including unknown actions, so the base handler
                        // gets the final say on those URLs.
                        promise.SetResult(0);
                    };
                    // Scheduling happens here; the await on promise.Task below is what waits for
                    // the lambda to signal.
                    lcWebView.InvokeOnUIThread(invokeAction);
                    break;
                default:
                    // URLs with other schemes skip the action handling entirely and go to the base
                    // handler.
                    promise.SetResult(0);
                    break;
            }

            try
            {
                int promiseResult = await promise.Task;

                bool result;

                if (promiseResult < 0)
                {
                    result = false;
                }
                else if (promiseResult > 0)
                {
                    result = true;
                }
                else
                {
                    // A 0 result, for example from LoadQuestionPage or an unknown action, returns
                    // whatever the base handler decides.
                    result = await base.InterceptClientRequest(strUrl);
                }

                // Cleared only after the result is known, so requests arriving meanwhile were
                // answered true without processing.
                _intercepting = false;

                return result;
            }
            catch (Exception ex)
            {
                // An error from awaiting the promise or from the base call shows its message,
                // stops the loading indicator, clears the guard and reports the request as
                // handled.
                await lcWebView.DisplayAlert("Error", ex.Message, "Ok");
                await lcWebView.ToggleLoading(false);
                _intercepting = false;
                return true;
            }
		}

		#endregion
	}
}
