/*
 * Runs one quiz question, either on its own or as part of an attempt, and moves between its
 * sibling question pages on the navigation stack. The toolbar, swipes and the numbered picker all
 * route into the same completeness prompt before navigating forward by push or backward by
 * re-inserting and popping. An optional per-question timer lives on the Question, so the countdown
 * carries over between visits. Handlers are attached in OnAppearing and detached in
 * OnDisappearing. Submitting or timing out locks the page and choices as read-only and can mark
 * the owning course link complete.
 */
using WELRODEX.Dynamic;
using Newtonsoft.Json;
using Plugin.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Forms.Components;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;
using Page = Xamarin.Forms.Page;

namespace WELRODEX.Forms.Pages
{
    [JsonObject(MemberSerialization.OptIn)]
    public partial class QuestionPage : LearningCourseNavigationInterfacePage
    {
        protected Question Question { get; private set; }
        protected QuestionnaireAttempt Attempt => Question?.CurrentAttempt;

        [JsonProperty]
        protected List<QuestionChoiceView> ChoiceViews { get; set; } = new List<QuestionChoiceView>();

        /// <summary>
        /// MinValue lets the first timer update save at once if OnAppearing has not already stamped
        /// a save time.
        /// </summary>
        private DateTime LastSavedStateTime { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Starts true so picker change events raised while the page is built or off screen are
        /// ignored until OnAppearing clears it.
        /// </summary>
        private bool _pickerChangeSuspended = true;


        public static readonly BindableProperty ReadOnlyProperty = BindableProperty.Create("ReadOnly", typeof(bool), typeof(QuestionPage), false, BindingMode.OneWay, null, OnReadOnlyChanged);


        [JsonProperty]
        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }


        /// <summary>
        /// Pushes the page's read-only state down to every choice view so they lock or unlock with
        /// the page.
        /// </summary>
        private static void OnReadOnlyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null && newValue != oldValue)
            {
                foreach (var qcv in ((QuestionPage)bindable).ChoiceViews)
                {
                    qcv.ReadOnly = (bool)newValue;
                }
            }
        }


        /// <summary>
        /// Outside an attempt, the page keeps the default back button shown, while the picker's
        /// Done tap is wired to the shared picker handler.
        /// </summary>
        public QuestionPage() : base(string.Empty)
        {
            InitializeComponent();

            QPicker.OnDoneTapped = async () => { await this.DoQuestionPickerIndexChanged(QPicker, null); };
            SetUpNavBar();

            if (Device.RuntimePlatform == Device.Android)
            {
                QPicker.WidthRequest = 40;
            }

            NavigationPage.SetHasBackButton(this, false);
        }


        /// <summary>
        /// A null question leaves the page empty, with no title, image or close icon. With an
        /// attempt, the title reads like "Question 2 of 10" and the Android close icon is wired to
        /// exit the questionnaire.
        /// </summary>
        public QuestionPage(Question question) : this()
        {
            if (question == null) { return; }

            Question = question;
            BindingContext = question;

            if(question.CurrentAttempt != null)
            {
                Title = $"Question {question.PlaceOnAttempt} of {question.AttemptQuestionCount}";

                TapGestureRecognizer closeTapGesture = new TapGestureRecognizer();
                closeTapGesture.Tapped += OnAndroidCloseButtonClicked;
                AndroidCloseImage.GestureRecognizers.Add(closeTapGesture);
                AndroidCloseImage.Source = new FileImageSource()
                {
                    File = WelrodexShared.RelativePathToFullPath(DynamicStyles.QuestionnaireExitIconImage, false)
                };
            }

            NavigationPage.SetHasBackButton(this, Question.CurrentAttempt == null);

            MainImage.IsVisible = question.HasImage;
            MainImage.Source = question.ImageSource;

            SetUpNavBar();
        }


        /// <summary>
        /// Keeps Question in step when a new Question instance is bound later, so the navigation
        /// and timer logic act on the displayed question.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext.GetType() == typeof(Question))
            {
                if (BindingContext != Question)
                {
                    Question = (Question)BindingContext;
                }
            }
        }


        /// <summary>
        /// During an attempt, the course-level navigation is suppressed, which also stops
        /// FinalizeQuestionCompletion from marking the owner link viewed.
        /// </summary>
        protected override bool SupressLearningCourseNavigation => Attempt != null;


        /// <summary>
        /// A right swipe goes to the previous question and a left swipe to the next. Both go
        /// through the same completeness prompt as the buttons.
        /// </summary>
        protected void OnSwipeNav(object sender, SwipedEventArgs e)
        {
            switch (e.Direction)
            {
                case Xamarin.Forms.SwipeDirection.Right:
                    if (Question.CanGoBack)
                    {
                        PreviousButtonClicked(null, null);
                    }
                    break;
                case Xamarin.Forms.SwipeDirection.Left:
                    if (Question.CanGoForward)
                    {
                        NextButtonClicked(null, null);
                    }
                    break;
            }
        }


        public void ResetNavBar()
        {
            SetUpNavBar();
        }


        /// <summary>
        /// Only adds items; callers that rebuild the bar clear ToolbarItems first, as
        /// ResetToolbarItems does. An unanswered, editable grade-immediately question shows only
        /// Submit. Otherwise, within an attempt, it shows Previous and Next as the neighbours
        /// allow, and Finish on the last question unless the page is read-only. Outside an attempt
        /// nothing beyond the base items is added.
        /// </summary>
        protected override void SetUpNavBar()
        {
            base.SetUpNavBar();
            if (Question == null) { return; }

            NavigationPage.SetHasBackButton(this, Question.CurrentAttempt == null);

            if (Question.GradeImediately && !IsAnswered && !ReadOnly)
            {
                ToolbarItem item = new ToolbarItem
                {
                    Text = "Submit",
                    IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.QuestionSubmitAnswerIconImage, true),
                    Order = ToolbarItemOrder.Primary
                };

                item.Command = new Command(() =>
                {
                    SubmitButtonClicked(null, null);
                });

                ToolbarItems.Add(item);
            }
            else
            {
                if (Question.CurrentAttempt != null)
                {
                    if (Question.CanGoBack)
                    {
                        ToolbarItem item = new ToolbarItem
                        {
                            Text = "Previous",
                            IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.QuestionnairePreviousQuestionIconImage, true),
                            Order = ToolbarItemOrder.Primary
                        };

                        item.Command = new Command(() =>
                        {
                            PreviousButtonClicked(null, null);
                        });

                        ToolbarItems.Add(item);
                    }
                    if (Question.CanGoForward)
                    {
                        ToolbarItem item = new ToolbarItem
                        {
                            Text = "Next",
                            IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.QuestionnaireNextQuestionIconImage, true),
                            Order = ToolbarItemOrder.Primary
                        };

                        item.Command = new Command(() =>
                        {
                            NextButtonClicked(null, null);
                        });

                        ToolbarItems.Add(item);
                    }
                    if (Question.IsLastOnAttempt && !ReadOnly)
                    {
                        ToolbarItem item = new ToolbarItem
                        {
                            Text = "Finish",
                            IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.QuestionnaireFinishIconImage, true),
                            Order = ToolbarItemOrder.Primary
                        };

                        item.Command = new Command(() =>
                        {
                            FinishButtonClicked(null, null);
                        });

                        ToolbarItems.Add(item);
                    }
                }
            }
        }


        public void ResetToolbarItems()
        {
            // Cleared first because SetUpNavBar appends and would otherwise duplicate buttons.
            ToolbarItems.Clear();
            SetUpNavBar();
        }


        public void ResetChoices()
        {
            foreach (QuestionChoiceView qcv in ChoiceViews)
            {
                qcv.Reset();
            }
        }


        public virtual bool IsAnswered => false;
        public bool IsCorrect => Score >= 1;

        public virtual float Score => ChoiceViews.Count == 0 ? 0f : (float)ChoiceViews.Count(c => c.IsCorrect) / ChoiceViews.Count;


        /// <summary>
        /// Rebuilds the choice area from ChoiceViews in list order, so the list order is the
        /// on-screen order.
        /// </summary>
        public virtual void WireAndPlaceViews()
        {
            ChoicesLayout.Children.Clear();

            foreach (QuestionChoiceView qcv in ChoiceViews)
            {
                ChoicesLayout.Children.Add(qcv);
            }

            QPicker.OnDoneTapped = async () => { await this.DoQuestionPickerIndexChanged(QPicker, null); };
        }


        protected StackLayout ChoicesLayout => ChoicesArea;


        /// <summary>
        /// The yield and 5 ms delay let any picker selection events from page setup fire while
        /// changes are still suspended, before the picker is enabled.
        /// </summary>
        protected async override void OnAppearing()
        {
            SetUpNavBar();

            if (ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse)
            {
                RemoveAllOtherPagesFromNavigationStack();
            }

            await Task.Yield();

            await Task.Delay(5);
            _pickerChangeSuspended = false;

            base.OnAppearing();

            if (Question != null && !ReadOnly && Question.HasTimer)
            {
                // An existing Question.Timer is reused so the remaining time survives leaving and
                // returning; a new one converts TimeToAnswer from seconds to milliseconds, e.g. 30
                // becomes 30000.
                var timer = Question.Timer ?? new Timer(Question.TimeToAnswer * 1000, 50);
                timer.OnTimerEnd += OnQuestionTimerEnd;
                timer.OnTimerUpdate += OnQuestionTimerUpdate;
                Question.Timer = timer;
                timer.Resume();
            }

            // Records this question as the last viewed so a saved attempt can resume here.
            if ((Attempt != null) && (Question != null) && !ReadOnly)
            {
                Attempt.LastViewedQuestion = Question;
                LastSavedStateTime = DateTime.Now;
                await Attempt.State.Save(true);
            }


            // The image is hidden and shown again across a 1 ms delay, so it is laid out afresh
            // once the page is visible.
            if(MainImage.IsVisible)
            {
                MainImage.IsVisible = false;
                await Task.Delay(1);
                MainImage.IsVisible = true;
            }
        }


        /// <summary>
        /// Detaching and pausing here means only the visible page reacts to the shared timer, and
        /// OnAppearing's re-attach does not stack duplicate handlers.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if(Question?.Timer != null)
            {
                Question.Timer.OnTimerEnd -= OnQuestionTimerEnd;
                Question.Timer.OnTimerUpdate -= OnQuestionTimerUpdate;
                Question.Timer.Pause();
            }

            _pickerChangeSuspended = true;
        }


        /// <summary>
        /// Copies progress onto the Question and raises change notifications so bound countdown
        /// views refresh. Saves of the attempt state are throttled to at most one per 3 seconds.
        /// </summary>
        private async void OnQuestionTimerUpdate(object sender, TimerUpdateEventArgs updateArgs)
        {
            Question.TimerProgress = updateArgs.Progress;
            Question.TimeRemainingDisplayText = updateArgs.TimeRemainingDisplay;

            Question.OnPropertyChanged(nameof(Question.TimerProgress));
            Question.OnPropertyChanged(nameof(Question.TimeRemainingDisplayText));

            if ((DateTime.Now - LastSavedStateTime).TotalSeconds > 3 )
            {
                LastSavedStateTime = DateTime.Now;
                if(Attempt != null)
                {
                    await Attempt.State.Save(true);
                }
            }
        }


        /// <summary>
        /// When time runs out, a questionnaire-wide handler takes precedence if the question
        /// prefers it. Otherwise a grade-immediately question submits in place. Any other question
        /// is submitted without a prompt after moving to the next question, or to the previous one
        /// if there is no next. If neither exists, the attempt finishes. After moving, the
        /// neighbour's toolbar and bindings are refreshed so they reflect this question now being
        /// locked.
        /// </summary>
        private async void OnQuestionTimerEnd(object sender, EventArgs args)
        {
            if(Question.PreferQuestionnaireTimer)
            {
                if (Attempt != null && Attempt.OnQuestionnaireTimerEnd != null)
                {
                    await Attempt.OnQuestionnaireTimerEnd();
                    return;
                }
            }

            if (Question.GradeImediately)
            {
                await OnSubmitButtonClicked(false);
            }
            else if (Question.CanGoForward)
            {
                await GoToNextQuestion();
                await OnSubmitButtonClicked(false);
                Question?.NextQuestionOnAttempt?.ResetPageToolbarItems();
                Question?.NextQuestionOnAttempt?.RaiseAllProperties();
            }
            else if (Question.PreviousQuestionOnAttempt != null)
            {
                await GoToPreviousQuestion();
                await OnSubmitButtonClicked(false);
                Question?.PreviousQuestionOnAttempt.ResetPageToolbarItems();
                Question?.PreviousQuestionOnAttempt.RaiseAllProperties();
            }
            else
            {
                if (Attempt != null && Attempt.OnAttemptFinish != null)
                {
                    await Attempt.OnAttemptFinish();
                }
            }
        }


        protected async void OnAndroidCloseButtonClicked(object sender, EventArgs e)
        {
            if (QuestionnaireNavigationPage.Instance != null)
            {
                await QuestionnaireNavigationPage.Instance.Exit();
            }
        }


        protected async void NextButtonClicked(object sender, EventArgs e)
        {
            if(!await CheckAndPromptForCompleteness())
            {
                return;
            }

            await GoToNextQuestion();
        }


        protected async void PreviousButtonClicked(object sender, EventArgs e)
        {
            if (!await CheckAndPromptForCompleteness())
            {
                return;
            }

            await GoToPreviousQuestion();
        }


        /// <summary>
        /// Returns true when navigation may go ahead. A prompt appears only inside an editable
        /// attempt on an unanswered, editable page. "Yes" (DisplayAlert true) returns true and "No"
        /// returns false. In every other case it returns true without asking.
        /// </summary>
        protected async Task<bool> CheckAndPromptForCompleteness()
        {
            bool okToGoBack = (Question?.CurrentAttempt != null && !Question.CurrentAttempt.ReadOnly && !IsAnswered && !ReadOnly);

            if (okToGoBack)
            {
                okToGoBack = !await DisplayAlert("Question Incomplete", "The question is incomplete. Would you like to continue?", "Yes", "No");
            }

            if(okToGoBack)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Returns true without asking when there is no attempt, the attempt is read-only, or
        /// attempt review is enabled. Otherwise it prompts only if questions other than the last
        /// are unanswered, and "No" returns false.
        /// </summary>
        protected async Task<bool> CheckAndPromptForFullCompletenessExceptForLastQuestion()
        {
            if (Question == null 
                || Question.CurrentAttempt == null 
                || Question.CurrentAttempt.ReadOnly
                || Question.CurrentAttempt.Questionnaire.QuestionnaireEnableAttemptReview)
            {
                return true;
            }

            var stayOnQuestion = !Question.CurrentAttempt.IsCompleteExceptForLastQuestion;
            if (stayOnQuestion)
            {
                stayOnQuestion = !await DisplayAlert("Assessment Incomplete",
                    "You still have unanswered questions in the assessment. Would you like to continue?", "Yes",
                    "No");
            }

            if (stayOnQuestion)
            {
                return false;
            }

            return true;
        }


        private async void SubmitButtonClicked(object sender, EventArgs e)
        {
            await OnSubmitButtonClicked();
        }


        protected virtual async Task OnSubmitButtonClicked(bool checkForCompleteness = true)
        {
            if (checkForCompleteness && !await CheckAndPromptForCompleteness())
            {
                return;
            }

            await FinalizeQuestionCompletion();
        }


        /// <summary>
        /// ReadOnly is set before SetUpNavBar so the bar takes the non-Submit branch. Attempt
        /// counts increase only for stand-alone questions. The owner link is marked complete only
        /// outside an attempt, and only when a correct answer is not required or the answer is
        /// correct.
        /// </summary>
        protected async Task FinalizeQuestionCompletion()
        {
            if (!Question.PreferQuestionnaireTimer)
            {
                Question.Timer?.Stop();
            }

            ReadOnly = true;
            SetUpNavBar();
            
            if (Question.CurrentAttempt == null)
            {
                Question.CurrentNumOfAttempts++;
            }

            Question.ReadOnly = true;

            await Task.Yield();

            await Device.InvokeOnMainThreadAsync(async () =>
            {
                Question.RaiseAllProperties();

                if (!Question.QuestionRequireCorrectAnswerToMarkViewed
                    || IsCorrect)
                {
                    if (!SupressLearningCourseNavigation && OwnerLink != null)
                    {
                        await OwnerLink.SetViewedStatus(ViewedContentStatus.Complete);
                        LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh?.Invoke(this, null);
                    }
                }
            });
        }


        protected async void BackToReviewButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new QuestionnaireAttemptReviewPage(Attempt));
        }


        /// <summary>
        /// The presented link is captured before OnClick, because in learning-course apps the
        /// callback overwrites RootDetailPresentedLink. The opened page is flagged as reviewing and
        /// keeps the captured link to return to. In debug builds the error alert also shows the
        /// link id.
        /// </summary>
        protected async void ReviewButtonClicked(object sender, EventArgs e)
        {
            if(Question == null)
            {
                return;
            }

            var link = await LinkLib.GetLinkAsync(Question.QuestionReviewLinkId);
            if (link == null)
            {
                var errorMessage = "The link selected could not be retrieved.";
                if (WelrodexShared.IsDebug)
                {
                    errorMessage += $" LinkId: {Question.QuestionReviewLinkId}";
                }
                await DisplayAlert("Error", errorMessage, "Ok");
                return;
            }

            var requesting = LearningCourseMasterDetailPage.RootDetailPresentedLink;

            await link.OnClick(async page =>
            {
                if(typeof(LearningCourseNavigationInterfacePage).GetTypeInfo().IsAssignableFrom(page.GetType().GetTypeInfo()))
                {
                    ((LearningCourseNavigationInterfacePage)page).Reviewing = true;
                    ((LearningCourseNavigationInterfacePage)page).ReviewingLink = requesting;
                }

                if (ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse)
                {
                    LearningCourseMasterDetailPage.RootDetailPresentedLink = link;
                }

                await Navigation.PushAsync(page);
            });
        }


        /// <summary>
        /// Unlocks the question and clears its choices so it can be answered again, then refreshes
        /// every bound property.
        /// </summary>
        protected void TryAgainButtonClicked(object sender, EventArgs e)
        {
            if (Question == null)
            {
                return;
            }

            Question.ReadOnly = false;
            Question.ResetPageChoices();

            Question.RaiseAllProperties();
        }


        /// <summary>
        /// Both prompts must pass, and short-circuiting means the second appears only after the
        /// first allows it. With attempt review enabled, the review page opens instead of the
        /// attempt finishing.
        /// </summary>
        protected async void FinishButtonClicked(object sender, EventArgs e)
        {
            if (!await CheckAndPromptForCompleteness() ||
                !await CheckAndPromptForFullCompletenessExceptForLastQuestion())
            {
                return;
            }

            if (Attempt?.Questionnaire?.QuestionnaireEnableAttemptReview == true)
            {
                await Navigation.PushAsync(new QuestionnaireAttemptReviewPage(Attempt));
                return;
            }

            if (Attempt != null && Attempt.OnAttemptFinish != null)
            {
                await Attempt.OnAttemptFinish();
            }
        }


        /// <summary>
        /// Does nothing on the last question; otherwise it pushes the next question's page on top
        /// of this one.
        /// </summary>
        protected async Task GoToNextQuestion()
        {
            if (Question?.NextQuestionOnAttempt == null)
            {
                return;
            }

            await Navigation.PushAsync(Question?.NextQuestionOnAttempt.Page);
        }


        protected async Task GoToPreviousQuestion()
        {
            if (Question?.PreviousQuestionOnAttempt == null)
            {
                return;
            }

            await this.NavigateBackToPage(Question?.PreviousQuestionOnAttempt.Page);
        }


        /// <summary>
        /// iOS is skipped here because selection there is handled through the picker's Done tap.
        /// </summary>
        protected async void QuestionPickerIndexChanged(object sender, EventArgs e)
        {
            if (WelrodexShared.IsIOS) { return; }

            await DoQuestionPickerIndexChanged(sender, e);
        }


        /// <summary>
        /// Picker items are 1-based place numbers, so selecting "3" gives index 2. That index is
        /// compared with the zero-based IndexOnAttempt, which chooses a forward push or a backward
        /// NavigateBackToPage. Choosing the current place does nothing.
        /// </summary>
        protected async Task DoQuestionPickerIndexChanged(object sender, EventArgs e)
        {
            if (_pickerChangeSuspended) { return; }

            var picker = (Picker)sender;
            int selectedIndex;
            if (Question != null && Question.CurrentAttempt != null && picker.SelectedItem != null && int.TryParse(picker.SelectedItem.ToString(), out selectedIndex)
                && Question.PlaceOnAttempt != selectedIndex)
            {
                selectedIndex -= 1;

                if (Question.CurrentAttempt[selectedIndex] != null)
                {
                    QuestionPage targetPage = Question.CurrentAttempt[selectedIndex].Page;

                    if (!await CheckAndPromptForCompleteness())
                    {
                        // The picker is put back to this question's place while suspended, and the
                        // 5 ms delay lets the resulting change event be ignored before handling
                        // resumes.
                        _pickerChangeSuspended = true;
                        picker.SelectedIndex = picker.ItemsSource.IndexOf(Question.PlaceOnAttempt.ToString());

                        await Task.Delay(5);
                        _pickerChangeSuspended = false;
                        return;
                    }

                    if (selectedIndex > Question.IndexOnAttempt)
                    {
                        await Navigation.PushAsync(targetPage);
                    }
                    else if (selectedIndex < Question.IndexOnAttempt)
                    {
                        await this.NavigateBackToPage(targetPage);
                    }

                    _pickerChangeSuspended = true;
                    picker.SelectedIndex = picker.ItemsSource.IndexOf(Question.PlaceOnAttempt.ToString());

                    await Task.Delay(5);
                    _pickerChangeSuspended = false;
                }
            }
        }


        /// <summary>
        /// The target is removed from wherever it sits in the stack, inserted directly below this
        /// page, and then this page is popped. This gives a back transition to any earlier question
        /// and leaves the pages that were between them in the stack.
        /// </summary>
        protected async Task NavigateBackToPage(Page page)
        {
            if(page == null)
            {
                return;
            }

            if (Navigation.NavigationStack.Contains(page))
            {
                Navigation.RemovePage(page);
            }

            Navigation.InsertPageBefore(page, this);
            await Navigation.PopAsync();
        }


        protected override bool OnBackButtonPressed()
        {
            // An open image pop-up takes the back press first; only when none is dismissed does
            // normal back handling run.
            return ImagePopUpPage.DismissInstance() || base.OnBackButtonPressed();
        }
    }
}
