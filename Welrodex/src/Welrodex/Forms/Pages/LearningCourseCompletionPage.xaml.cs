/*
 * Collects a DODID typed into two entries, checks that both pass their validators and that an
 * Internet connection exists, then hands the DODID to SendCourseCompletion on the base page.
 */
using System;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Components;
using WELRODEX.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
    public partial class LearningCourseCompletionPage : LearningCourseCompletionBasePage
    {
        public LearningCourseCompletionPage()
        {
            InitializeComponent();

            Title = "Complete Course";

            // Ties the confirmation validator to the first entry, so its check is made against the
            // DODID typed there.
            DODIDConfirmationentryValidator.MatchingEntry = DODIDentry;
        }

        private bool FormIsValid()
        {
            // The non-short-circuit & makes both validators always run and mark their entries,
            // even when the first one already fails.
            return DODIDConfirmationentryValidator.TriggerChangeAndGetIsValid() 
                & DODIDentryValidator.TriggerChangeAndGetIsValid();
        }

        // Event Handlers

        private async void OnSubmitClicked(object sender, EventArgs e)
        {
            if (!FormIsValid())
            {
                await DisplayAlert("Error", "Please fix the errors on the form before proceeding.", "OK");
                return;
            }

            // The network check comes after validation, so form errors are reported first, and
            // nothing is sent while offline.
            if (!WelrodexShared.ValidInternetConectionExists())
            {
                await DisplayAlert("Error", "An Internet connection is needed to send the course completion.", "OK");
                return;
            }

            string DODID = DODIDentry.Text;

            await SendCourseCompletion(DODID);
        }
    }

}
