/*
 * Waits for the current running course to count as complete, then replaces itself with the next
 * page and records the completion date once. The check runs on every appearance and whenever
 * LearningCourseMasterDetailPage raises its link-viewed refresh event. The page subscribes to that
 * event while shown and unsubscribes when hidden.
 */
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Settings;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
    public partial class LearningCourseIncompletionPage : BackgroundImagePage
    {
        public LearningCourseIncompletionPage()
        {
            InitializeComponent();
        }

        public async Task RefreshCompletionStatus()
        {
            if(await CourseCompletionInfoLib.CurrentRunningCourseIsComplete())
            {
                // With completion email turned off, the DODID entry step is skipped and the
                // success results page opens directly.
                if(!ApplicationSettings.EnableCourseCompletionEmail)
                {
                    await Navigation.PushAsync(new LearningCourseCompletionResultsPage(true), false);
                }
                else
                {
                    await Navigation.PushAsync(new LearningCourseCompletionPage(), false);
                }
                // Removing this page after the push leaves the new page in its place, so back
                // navigation cannot return here.
                Navigation.RemovePage(this);

                // Mark the date the course and all learning objectives have been completed.
                CourseCompletionInfo info = CourseCompletionInfo.CurrentCourseInfo;
                // The flag keeps the first recorded completion date; later checks leave it
                // unchanged and do not save again.
                if(!info.CompletionDateIsSet)
                {
                    info.CompletionDate = DateTime.Now;
                    info.CompletionDateIsSet = true;
                    await info.UpdateAsync();
                }

            }
        }

        // Event Handlers

        private async void OnLinkViewedPropertiesRefresh(object sender, EventArgs args)
        {
            await RefreshCompletionStatus();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Removing the handler before adding it keeps a single subscription even when the page
            // appears several times.
            LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh -= OnLinkViewedPropertiesRefresh;
            LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh += OnLinkViewedPropertiesRefresh;

            // This check is needed to handle the case where it's been unable to push the completion page
            // because the modal on the learning course master page wasn't closed.
            await RefreshCompletionStatus();
        }

        protected override void OnDisappearing()
        {
            // Unsubscribing stops a hidden page from reacting to refreshes and keeps the
            // type-level event from holding on to this page.
            LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh -= OnLinkViewedPropertiesRefresh;

            base.OnDisappearing();
        }
    }
}
