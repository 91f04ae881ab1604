/*
 * Runs a questionnaire: it shows the instructions and a question-count slider in a welcome view,
 * then starts or resumes a QuestionnaireAttempt inside a modal QuestionnaireNavigationPage.
 * BeginButtonClicked goes through BeginOrResumeAttempt, which either resumes a saved state or
 * calls BeginNewAttempt, and both reach BeginAttempt. BeginAttempt wires the attempt's callbacks
 * in HookUpAttemptEvents before pushing the modal, so the attempt can later pop it, save its
 * state, switch to the results view or reset the course. _attemptInProgress blocks a second start
 * until the finish, quit or timer-end callback clears it.
 */
using System;
using System.Threading.Tasks;
using WELRODEX.Data;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Forms.Components;
using WELRODEX.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
    public partial class QuestionnaireWelcomePage : LearningCourseNavigationInterfacePage
    {
        /// <summary>
        /// Questionnaire this page was built for, and its first BindingContext; stays null if the
        /// constructor received null.
        /// </summary>
        readonly Questionnaire _questionnaire;
        /// <summary>
        /// Latest attempt passed to BeginAttempt; the retry, review and back/forward handlers act
        /// on it.
        /// </summary>
        QuestionnaireAttempt _attempt;
        /// <summary>
        /// Modal page for the current attempt; it is replaced on every push, and its stack is
        /// emptied after each pop in the callbacks.
        /// </summary>
        QuestionnaireNavigationPage _navigationPage;

        /// <summary>
        /// Stays -1 until the slider raises a change, and is then passed as is to the
        /// QuestionnaireAttempt constructor.
        /// </summary>
        int _numQuestionsRequested = -1;
        /// <summary>
        /// Set just before the modal is pushed, so repeated taps cannot start a second attempt.
        /// </summary>
        bool _attemptInProgress = false;

        /// <summary>
        /// The base receives the instructions location, or null when no questionnaire is given.
        /// </summary>
        public QuestionnaireWelcomePage (Questionnaire questionnaire) : base (questionnaire?.FullInstructionsLocation)
        {
            InitializeComponent ();
            
            WelcomeView.IsVisible = true;
            ResultsView.IsVisible = false;

            // Tells the web view which page owns it.
            InstructionsWebView.Owner = this;

            if (questionnaire != null)
            {
                BindingContext = _questionnaire = questionnaire;

                // When the count cannot be chosen, the slider keeps the range set in XAML.
                if (questionnaire.AllowSetNumberQuestions)
                {
                    // Maximum is set before Minimum, because a Xamarin.Forms Slider throws if
                    // Minimum would reach the current Maximum.
                    QuestionNumberSlider.Maximum = questionnaire.MaxQuestionNumber;
                    QuestionNumberSlider.Minimum = questionnaire.MinQuestionNumber;
                }
            }
        }

        /// <summary>
        /// Only the attempt's questionnaire is used; the attempt itself is not stored or started
        /// here.
        /// </summary>
        public QuestionnaireWelcomePage (QuestionnaireAttempt attempt) : this (attempt?.Questionnaire)
        {            
        }

        private void QuestionNumberSliderValueChanged (object sender, ValueChangedEventArgs e)
        {
            // The cast truncates, so a slider value of 7.8 requests 7 questions.
            _numQuestionsRequested = (int) e.NewValue;
            NumQuestionsSelectionNumberLabel.Text = _numQuestionsRequested.ToString ();
        }

        protected override WELRODEX.Forms.Components.InterfaceWebView WebView
        {
            get
            {
                return InstructionsWebView;
            }
        }

        public async Task BeginNewAttempt ()
        {
            await BeginAttempt (new QuestionnaireAttempt (_questionnaire, _numQuestionsRequested));
        }

        public async Task BeginAttempt (QuestionnaireAttempt attempt, bool useLastViewedQuestion = false)
        {
            // Returns silently while an attempt is open or when no attempt is given.
            if (_attemptInProgress || attempt == null)
            {
                return;
            }

            // An empty attempt only shows an alert; the in-progress flag stays false, so the user
            // can try again.
            if (attempt.Count <= 0)
            {
                string warnTestingText = "There are no questions associated with the configuration of this attempt. Please make sure that all the links between questions and questionnaire as well as question categories and the question category question count is set and try again.";
                string warnProdText = "We found no questions for this assessment.";                
                // Debug builds show the detailed configuration hint, and other builds show the
                // short message.
                await DisplayAlert ("No Questions", WelrodexShared.IsDebug ? warnTestingText : warnProdText, "Ok");
                return;
            }
            
            _attemptInProgress = true;

            // Callbacks are attached before the push, so the navigation page's finish or quit
            // returns control to this page.
            _attempt = HookUpAttemptEvents (attempt);
            _navigationPage = new QuestionnaireNavigationPage (_attempt, useLastViewedQuestion);

            await Navigation.PushModalAsync (_navigationPage);
        }

        /// <summary>
        /// Assigns the four attempt callbacks, replacing any earlier ones, and returns the same
        /// attempt; null is passed through unchanged.
        /// </summary>
        QuestionnaireAttempt HookUpAttemptEvents (QuestionnaireAttempt attempt)
        {
            if (attempt == null)
            {
                return attempt;
            }

            attempt.OnAttemptFinish = async () =>
            {
                _attemptInProgress = false;

                var benchMark =  new Benchmark("Atttempt Finish");

                // The next pool is cached before the state is saved with false.
                await attempt.CacheNextPool ();
                benchMark.Report("CacheNextPool");
                await attempt.State.Save (false);
                benchMark.Report("State.Save");

                // The first finish swaps the binding from the questionnaire to the attempt; later
                // finishes keep that binding, so property changes are raised to refresh the
                // results.
                if (BindingContext != attempt)
                {
                    BindingContext = attempt;
                }
                else
                {
                    attempt.RaiseAllProperties ();
                }
                benchMark.Report("attempt.RaiseAllProperties");

                WelcomeView.IsVisible = false;
                ResultsView.IsVisible = true;

                // Picks the pass or fail style from the app resources; the as cast gives null if
                // the entry is not a Style.
                PassedLabel.Style = App.Instance.Resources [attempt.Passed ? "QuestionnairePassedLabelStyle" : "QuestionnaireFailedLabelStyle"] as Style;

                
                // Lets queued UI work run before the modal is popped.
                await Task.Yield ();
                await Navigation.PopModalAsync ();

                _navigationPage.RemoveAllPagesFromNavigationStack ();
                benchMark.Report("RemoveAllPagesFromNavigationStack");

                // Review sessions are read-only and skip grading and completion.
                if (!attempt.ReadOnly)
                {
                    // A failed attempt that still has a pool is left ungraded, so Retry missed
                    // questions can continue it.
                    if (attempt.Passed || !attempt.HasNextPoolAvailable)
                    {
                        await attempt.GradeAndProcess ();
                        benchMark.Report("GradeAndProcess");
                    }

                    if (LearningCourseMasterDetailPage.RootDetailPresentedLink != null)
                    {
                        // Pretests are marked complete whatever the score; other questionnaires
                        // are marked complete only when passed.
                        if (attempt.Questionnaire.QuestionnaireIsPreTest || attempt.Passed)
                        {
                            await LearningCourseMasterDetailPage.RootDetailPresentedLink.SetViewedStatus (ViewedContentStatus.Complete);                            
                            LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh?.Invoke (this, null);
                        }
                    }
                }
            };

            attempt.OnAttemptQuit = async () =>
            {
                _attemptInProgress = false;

                if (!attempt.ReadOnly)
                {
                    // The user's answer decides the argument passed to Save.
                    bool saveAttempt = await DisplayAlert ("Save Attempt", "Would you like to save this attempt to resume later?", "Yes", "No");
                    await attempt.State.Save (saveAttempt);

                    WelcomeView.IsVisible = true;
                    ResultsView.IsVisible = false;

                    // Discarding clears the answers, the attempt timer and the questionnaire
                    // timer, so the next start begins fresh.
                    if (!saveAttempt)
                    {
                        attempt.ResetAllQuestions ();
                        attempt.RaiseAllProperties ();
                        attempt.Timer?.Reset();
                        _questionnaire.Timer = null;
                    }
                }

                await Navigation.PopModalAsync ();
                _navigationPage.RemoveAllPagesFromNavigationStack ();
            };

            // After the state is saved, the stored viewed content, scores and attempt states are
            // all cleared, the course info is reset, and the main interface is reloaded.
            attempt.OnMaxAttemptsFailed = async () =>
            {
                await attempt.State.Save (false);

                await DisplayAlert ("Max attempts", "The max number of failed assessment attempts have been exceded. This module will reset now.", "Ok");
                // A loading indicator stays up while the stores are cleared.
                await SetIsLoadingAsync (true, true);
                
                await ViewedContentLib.ClearAllAsync ();
                await QuestionnaireScoreLib.ClearAllAsync ();
                await QuestionnaireAttemptStateLib.ClearAllAsync ();
                CourseCompletionInfo.CurrentCourseInfo.Reset ();

                var interfacePage = await App.GetMainInterfacePage ();
                await SetIsLoadingAsync (false, true);
                
                App.LoadCompletePage (interfacePage, true);
            };

            attempt.OnQuestionnaireTimerEnd = async () =>
            {
                _attemptInProgress = false;
                
                //reset ovewriting score
                attempt.OverridingScore = 0;

                await attempt.State.Save (false);
                await Navigation.PopModalAsync();

                _navigationPage.RemoveAllPagesFromNavigationStack();

                await DisplayAlert("Time's Up", "The time allowed for this lesson has been exceeded and will now reset.", "Ok");


                // A timeout counts as a failed assessment, and the parent category's viewed
                // content is reset before returning to the course home.
                await attempt.RecordFailedAssesment();
                var parentcat = await attempt.Questionnaire.GetParentCategoryAsync();
                if (parentcat != null)
                    await parentcat.ResetViewedContent();

                // send user back to course home
                await LearningCourseMasterDetailPage.Instance.GoToCourseHomePage();
            };

            return attempt;
        }

        protected async void BeginButtonClicked (object sender, EventArgs e)
        {
            await BeginOrResumeAttempt ();
        }

        public async Task BeginOrResumeAttempt()
        {
            // Guid.Empty is used when there is no questionnaire.
            var lastState = await QuestionnaireAttemptStateLib.GetQuestionnaireAttemptStatesByQuestionnaireIdAsync (_questionnaire?.QuestionnaireId ?? Guid.Empty, true);
            if (lastState.Count>0)
            {
                // Only the first returned state is offered for resume, with this page passed for
                // both parameters.
                await lastState [0].PromtAndTryToResume (this, this);              
            }
            else
            {
                await BeginNewAttempt ();
            }
        }

        /// <summary>
        /// Resets the timers so the new attempt does not inherit the elapsed time.
        /// </summary>
        async void RetryButtonClicked (object sender, EventArgs e)
        {
            _attempt?.Timer?.Reset();
            _questionnaire.Timer = null;

            await BeginNewAttempt ();
        }

        /// <summary>
        /// Continues the same attempt with its next pool; the callbacks attached earlier stay in
        /// place, so they are not wired again.
        /// </summary>
        async void RetryMissedQuestionsButtonClicked (object sender, EventArgs e)
        {
            if (_attempt == null)
            {
                await BeginNewAttempt ();
                return;
            }

            // No in-progress flag is set on this path.
            _attempt.BeginNextPool ();
            _navigationPage = new QuestionnaireNavigationPage (_attempt);
            await Navigation.PushModalAsync (_navigationPage);
        }
        void ContinueButtonClicked (object sender, EventArgs e)
        {
            // Passing through OnForwardTap keeps the unsaved-progress prompt.
            OnForwardTap (null);
        }

        /// <summary>
        /// Any exception is ignored, including a failed cast when Detail is not a
        /// LearningCourseMainTabbedPage.
        /// </summary>
        void CompletionButtonClicked (object sender, EventArgs e)
        {
            try
            {
                ((LearningCourseMainTabbedPage)LearningCourseMasterDetailPage.Instance.Detail).GoToCompletionPage ();
            }
            catch (Exception)
            {
            }
        }
        async void ReviewExamButtonClicked (object sender, EventArgs e)
        {
            try
            {            
                // With ReadOnly set, a later finish skips grading and completion; a null _attempt
                // lands in the catch and shows the alert.
                _attempt.IncludeReadOnlyQuestionsOnNavigation = true;                
                _attempt.ReadOnly = true;
                _navigationPage = new QuestionnaireNavigationPage (_attempt);
                await Navigation.PushModalAsync (_navigationPage);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine (ex);
                await DisplayAlert ("Review Exam", "The exam review could not be opened.", "Ok");
            }
        }
        async void ExitToCourseMenuButtonClicked (object sender, EventArgs e)
        {
            try
            {
                await LearningCourseMasterDetailPage.Instance.GoToCourseHomePage ();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Asks for confirmation only when the attempt failed and another pool remains; otherwise
        /// it navigates at once.
        /// </summary>
        protected override async void OnBackTap (object sender)
        {
            if (_attempt != null && !_attempt.Passed && _attempt.HasNextPoolAvailable)
            {
                var exit = await DisplayAlert ("Navigation", "Your progress will not be saved if you navigate away from this page. Are you sure you want to continue?", "Yes", "No");
                if (exit)
                {
                    base.OnBackTap (sender);
                }
            }
            else
            {
                base.OnBackTap (sender);
            }
        }

        /// <summary>
        /// Uses the same confirmation rule as OnBackTap for forward navigation.
        /// </summary>
        protected override async void OnForwardTap (object sender)
        {
            if (_attempt != null && !_attempt.Passed && _attempt.HasNextPoolAvailable)
            {
                var exit = await DisplayAlert ("Navigation", "Your progress will not be saved if you navigate away from this page. Are you sure you want to continue?", "Yes", "No");
                if (exit)
                {
                    base.OnForwardTap (sender);
                }
            }
            else
            {
                base.OnForwardTap (sender);
            }
        }
    }
}
