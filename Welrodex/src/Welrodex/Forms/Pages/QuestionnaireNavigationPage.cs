/*
 * Hosts the question pages of one attempt. It starts at the last viewed question when that is
 * asked for and set, and otherwise at the first question. Each appearance publishes the page
 * through the static Instance and resets the review filter. Back presses go through Exit, which
 * asks for confirmation unless the attempt is read-only and then runs the attempt's quit callback.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using WELRODEX.Data.Models;
using Page = Xamarin.Forms.Page;

namespace WELRODEX.Forms.Pages
{
    public class QuestionnaireNavigationPage : WelrodexNavigationPage
    {
        public static QuestionnaireNavigationPage Instance { get; private set; }

        private QuestionnaireAttempt _attempt;

        public QuestionnaireNavigationPage(QuestionnaireAttempt attempt, bool useLastViewedQuestion = false, bool presentsShareImagesWhenFinished = true)
            : base(((useLastViewedQuestion ? attempt.LastViewedQuestion : null) ?? attempt.FirstQuestion).Page)
        {
            _attempt = attempt;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Instance = this;

            // Because the index resets to 0, a review page opened in this navigation starts on the
            // picker's first filter, not on one left over from an earlier questionnaire.
            QuestionnaireAttemptReviewPage.SelectedFilterIndex = 0;
        }

        public async Task Exit()
        {
            var exit = _attempt.ReadOnly;

            if (!exit)
                exit = await DisplayAlert("Exit", "Are you sure you want to exit?", "Yes", "No");

            if (exit && _attempt.OnAttemptQuit != null)
            {
                await _attempt.OnAttemptQuit?.Invoke();
            }
        }

        /// <summary>
        /// https://stackoverflow.com/questions/33655070/clearing-the-navigation-stack-in-xamarin-forms/46180550#46180550
        /// </summary>
        public void RemoveAllPagesFromNavigationStack()
        {
            // There has to be at least ONE more item
            Navigation.InsertPageBefore(new Page(), Navigation.NavigationStack[0]);

            // The blank page inserted above keeps one page in the stack. Removing from the top
            // down to index 1 then leaves only that page, so [Q1, Q2] becomes [blank, Q1, Q2] and
            // then [blank].
            for (int i = Navigation.NavigationStack.Count - 1; i >= 1; i--)
            {
                Navigation.RemovePage(Navigation.NavigationStack[i]);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (ImagePopUpPage.DismissInstance())
                return true;

            Device.BeginInvokeOnMainThread(async () =>
            {
                await Exit();
            });

            // Returning true always consumes the press, so the system never pops a page by itself
            // and leaving goes through Exit.
            return true;
        }
    }
}
