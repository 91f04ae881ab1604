/*
 * Shows the questions of an attempt before it is submitted, filtered by a picker to all, answered
 * or unanswered questions. The chosen filter index is held in a static property, so a new instance
 * or a return to the page reapplies the filter. Each appearance rebuilds the list from the
 * attempt, so answers given on question pages move between filters. Tapping a question pushes its
 * page. The Submit toolbar item asks for confirmation when the attempt is incomplete and then runs
 * the attempt's OnAttemptFinish callback.
 */
using WELRODEX.Data.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Utilities;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;
using Xamarin.Forms.Xaml;

using WELRODEX.Dynamic;

namespace WELRODEX.Forms.Pages
{
    public partial class QuestionnaireAttemptReviewPage : BackgroundImagePage
    {
        /// <summary>
        /// Never null after construction, because the constructor throws when no attempt is given.
        /// </summary>
        private QuestionnaireAttempt _attempt;

        // The selected filter is kept static so that it
        // survives re-instantiating the page.
        public static readonly BindableProperty QuestionListSourceProperty =
            BindableProperty.Create("QuestionListSource", typeof(ObservableCollection<Question>), typeof(QuestionnaireAttemptReviewPage), null, BindingMode.TwoWay);
        /// <summary>
        /// Shared by every instance of the page, and used as an index into the picker's items.
        /// </summary>
        public static int SelectedFilterIndex { get; set; } = 0;

        enum FilterType
        {
            Answered,
            Unanswered,
            All,
            Undefined,
        }

        /// <summary>
        /// Matches the picker text in any letter case, so "Unanswered" gives Unanswered. No
        /// selection or unknown text gives Undefined, which SetListData treats like All.
        /// </summary>
        private FilterType SelectedFilterType
        {
            get
            {
                switch (this.FilterPicker.SelectedItem?.ToString().ToLower())
                {
                    case "all":
                        return FilterType.All;
                    case "answered":
                        return FilterType.Answered;
                    case "unanswered":
                        return FilterType.Unanswered;
                    default:
                        return FilterType.Undefined;
                }
            }
        }

        public QuestionnaireAttemptReviewPage(QuestionnaireAttempt attempt)
        {
            // A null attempt is rejected with ArgumentException before anything is set up.
            this._attempt = attempt ?? throw new ArgumentException($"No valid attempt found to review!");
            this._attempt.IsInReviewMode = true;

            InitializeComponent();

            BindingContext = this;
            Title = "Question Review";

            // The full list is shown first. Setting the picker index next raises
            // FilterPickerSelectedIndexChanged when the index changes, and that handler applies
            // the saved filter.
            this.SetListData(this._attempt.ToList(), FilterType.All);

            this.FilterPicker.SelectedIndex = SelectedFilterIndex;

            SetUpNavBar();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.SetUpNavBar();

            this.FilterPicker.SelectedIndex = SelectedFilterIndex;
            // Rebuilding here picks up answers changed on a question page after returning from it.
            SetListData(this._attempt.ToList(), SelectedFilterType);
            this.RemoveAllOtherPagesFromNavigationStack();
        }

        protected override void SetUpNavBar()
        {
            base.SetUpNavBar();

            // The back button is hidden, so the toolbar Submit item and the question list are the
            // ways to move on from this page.
            NavigationPage.SetHasBackButton(this, false);

            var submitButton = new ToolbarItem
            {
                Text = "Submit",
                IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.QuestionSubmitAnswerIconImage, allowNullParam: true),
                Order = ToolbarItemOrder.Primary,
                Command = new Command(() =>
                {
                    // Sender and args are passed as null because the handler does not read them.
                    this.SubmitButtonClicked(null, null);
                })
            };

            this.ToolbarItems.Add(submitButton);
        }


        private async void SubmitButtonClicked(object sender, EventArgs e)
        {
            await OnSubmitButtonClicked();
        }

        protected virtual async Task OnSubmitButtonClicked(bool checkForCompleteness = true)
        {
            // Stops when the user chooses not to submit an incomplete attempt.
            if (!await CheckAndPromptForFullCompleteness())
            {
                return;
            }

            // The finish step runs only when the attempt has an OnAttemptFinish callback.
            if (this._attempt != null && this._attempt.OnAttemptFinish != null)
            {
                await this._attempt.OnAttemptFinish();
            }
        }

        protected async Task<bool> CheckAndPromptForFullCompleteness()
        {
            // Read-only attempts are never submitted for real, so the completeness check is
            // skipped.
            if (_attempt == null || _attempt.ReadOnly)
                return true;

            bool incomplete = !this._attempt.IsComplete;

            if (incomplete)
            {
                // An incomplete attempt becomes acceptable only when the user answers Yes; No
                // leaves it incomplete and returns false.
                incomplete = !(await DisplayAlert(
                    title: "Assessment Incomplete",
                    message: "You still have unanswered questions in the assessment. Would you like to continue?",
                    accept: "Yes",
                    cancel: "No"));
            }

            if (incomplete)
            {
                return false;
            }

            return true;
        }

        private async void QuestionListItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            ListView listView = (ListView)sender;

            var item = (Question)listView.SelectedItem;

            // The question's page is pushed before the selection is cleared; clearing raises the
            // event again with a null item, which the check above ignores.
            await this.Navigation.PushAsync(item.Page);
            listView.SelectedItem = null;

        }

        private void FilterPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            // Storing the index statically lets OnAppearing and later page instances restore the
            // same filter.
            QuestionnaireAttemptReviewPage.SelectedFilterIndex = ((Picker)sender).SelectedIndex;
            this.SetListData(this._attempt.ToList(), SelectedFilterType);
        }

        private void SetListData(List<Question> data, FilterType filter = FilterType.All)
        {
            List<Question> questionList = new List<Question>();

            switch (filter)
            {
                case FilterType.Answered:
                    questionList = data.Where(q => q.IsAnswered).ToList();
                    break;
                case FilterType.Unanswered:
                    questionList = data.Where(q => !q.IsAnswered).ToList();
                    break;
                default:
                    // All and Undefined both use the list passed in as it is, without filtering.
                    questionList = data;
                    break;
            }

            // A new collection is made each time, so the setter always runs and updates which area
            // is visible.
            this.QuestionListSource = new ObservableCollection<Question>(questionList);

        }

        public ObservableCollection<Question> QuestionListSource
        {
            get
            {
                return (ObservableCollection<Question>)GetValue(QuestionListSourceProperty);
            }
            set
            {
                SetValue(QuestionListSourceProperty, value);

                // A null or empty list shows the no-results area instead, for example the Answered
                // filter when nothing has been answered yet.
                if (value != null && value.Count > 0)
                {
                    this.ResultsArea.IsVisible = true;
                    this.NoResultsArea.IsVisible = false;
                }
                else
                {
                    this.ResultsArea.IsVisible = false;
                    this.NoResultsArea.IsVisible = true;
                }
            }
        }
    }
}
