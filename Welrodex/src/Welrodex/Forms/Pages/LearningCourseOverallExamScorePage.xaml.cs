/*
 * Lists a learner's questionnaire scores and shows their overall percentage. When the review
 * setting is on, tapping a score looks up the saved attempt state, loads the attempt and opens it
 * read-only in a modal questionnaire. Quitting that modal pops it and empties its navigation
 * stack. A completion button moves the main tabbed page to its completion page.
 */
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WELRODEX.Settings;

namespace WELRODEX.Forms.Pages
{
    public partial class LearningCourseOverallExamScorePage : LearningCourseNavigationInterfacePage
    {
        public static readonly BindableProperty ScoresProperty =
            BindableProperty.Create("Scores", typeof(ObservableCollection<QuestionnaireScore>), typeof(LearningCourseOverallExamScorePage), null, BindingMode.TwoWay);

        public static readonly BindableProperty ScoreListSelectionModeProperty =
            BindableProperty.Create("ScoreListSelectionMode", typeof(ListViewSelectionMode), typeof(LearningCourseOverallExamScorePage), ListViewSelectionMode.None, BindingMode.TwoWay);


        public LearningCourseOverallExamScorePage(List<QuestionnaireScore> scores) : base(null)
        {
            InitializeComponent();

            // The list is copied into an observable collection, and setting Scores also raises the
            // change for OverallScore.
            this.Scores = new ObservableCollection<QuestionnaireScore>(scores);
            // With selection mode None the rows can't be selected, so score review is effectively
            // turned off.
            this.ScoreListSelectionMode = ApplicationSettings.EnableOverallQuestionnaireScoreReview 
                ? ListViewSelectionMode.Single 
                : ListViewSelectionMode.None;
            
            Title = "Overall Exam Score";
            BindingContext = this;
        }

        public string OverallScore
        {
            get { 
                // The (int) cast truncates: an overall score of 87.9 shows as "87%".
                return $"{(int)QuestionnaireScore.CalculateOverallExamsScore(this.Scores?.ToList())}%";
            }
        }

        private async void OnScoreSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            ListView listView = (ListView)sender;

            var item = (QuestionnaireScore)listView.SelectedItem;
            // Clearing the selection lets the same row be tapped again. The event this raises
            // carries a null item, which the check above ignores.
            listView.SelectedItem = null;

            // The lookup runs before the loading indicator appears, so a missing state only shows
            // the alert.
            var attemptState = await QuestionnaireAttemptStateLib.GetQuestionnaireAttemptStateByIdAsync(item.QuestionnaireAttemptId);

            if (attemptState == null)
            {
                await DisplayAlert("Not Available", "A review for the selected score is not available.", "Ok");
                return;
            }

            try
            {
                await this.SetIsLoadingAsync(true);

                var attempt = await attemptState.Load();

                if (attempt == null)
                    throw new Exception("null saved attempt");

                // The attempt is opened read-only, with read-only questions kept in navigation, so
                // past answers can be viewed but not changed.
                attempt.ReadOnly = true;
                attempt.IncludeReadOnlyQuestionsOnNavigation = true;

                var navigationPage = new QuestionnaireNavigationPage(attempt, presentsShareImagesWhenFinished: false);

                // Set after the page is built, because the callback needs navigationPage to empty
                // its stack once the modal is closed.
                attempt.OnAttemptQuit = async () => 
                {
                    await this.Navigation.PopModalAsync();
                    navigationPage.RemoveAllPagesFromNavigationStack();
                };

                await this.Navigation.PushModalAsync(navigationPage);

            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "There was an error trying to load your saved attmept. Please contact support.", "Ok");
            }
            finally
            {
                // Runs on both success and error, so the loading indicator is always hidden.
                await this.SetIsLoadingAsync(false);
            }




        }

        public ObservableCollection<QuestionnaireScore> Scores
        {
            get
            {
                return (ObservableCollection<QuestionnaireScore>)GetValue(ScoresProperty);
            }
            set
            {
                SetValue(ScoresProperty, value);
                // OverallScore is computed from Scores, so bindings are told to read it again
                // whenever the collection is replaced.
                OnPropertyChanged("OverallScore");
            }
        }

        public ListViewSelectionMode ScoreListSelectionMode
        {
            get
            {
                return (ListViewSelectionMode)GetValue(ScoreListSelectionModeProperty);
            }
            set
            {
                SetValue(ScoreListSelectionModeProperty, value);
            }
        }

        /// <summary>
        /// Any exception is ignored, including a cast failure when Detail is not a
        /// LearningCourseMainTabbedPage; in that case the tap does nothing.
        /// </summary>
        private void CompletionButtonClicked(object sender, EventArgs e)
        {
            try
            {
                ((LearningCourseMainTabbedPage)LearningCourseMasterDetailPage.Instance.Detail).GoToCompletionPage();
            }
            catch (Exception ex)
            {

            }
        }
    }
}
