/*
 * Builds one picker row per matching choice and keeps the rows' answer lists apart. Every row
 * starts with the full answer list plus a leading blank entry, and the rows may be shuffled. When
 * any row's selection changes, each other row drops the newly taken answer and gets back the one
 * just released, in the original order. The question counts as answered only when every row is
 * answered, and each selection saves the attempt state.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WELRODEX.Data.Models;
using WELRODEX.Forms.Components;
using WELRODEX.Utilities;
using Newtonsoft.Json;
using XLabs.Ioc;

namespace WELRODEX.Forms.Pages
{
    public partial class MatchingQuestionPage : QuestionPage
    {
        /// <summary>
        /// Master answer list in the original order, with the blank at index 0; released answers
        /// are put back in this order, and the attribute lets the private field serialize with the
        /// page.
        /// </summary>
        [JsonProperty]
        private List<string> choiceEntries;

        public MatchingQuestionPage()
        {
            InitializeComponent();
        }
        public MatchingQuestionPage(Question question)
            : base(question)
        {
            InitializeComponent();

            this.BuildOptions(question?.MatchingQuestionChoices);
        }

        private void BuildOptions(List<MatchingQuestionChoice> choices)
        {
            // Clear out the current options.
            this.ChoiceViews.Clear();

            // No options specified.
            if(choices == null)return;

            // Build the picker entries.
            this.choiceEntries = choices.Select(choice => choice.MatchingQuestionChoiceAnswer).ToList();
            // The blank first entry lets a row show no selection; OnOptionSelection ignores empty
            // strings when adding or removing answers.
            this.choiceEntries.Insert(0, String.Empty);

            // Build the view models.
            foreach (var choice in choices)
            {
                var optionView = new MatchingChoiceView
                {
                    ChoiceText = Unescape(choice.MatchingQuestionChoiceText),
                    CorrectAnswer = choice.MatchingQuestionChoiceAnswer,
                    Choices = new ObservableCollection<string>(this.choiceEntries)
                };

                this.ChoiceViews.Add(optionView);
            }

            // If questionnaire is set to randomize answers, do it.
            // Do not apply if question has RandomAnswers disabled
            if (this.Attempt != null && this.Attempt.Questionnaire != null && this.Attempt.Questionnaire.RandomAnswers && !this.Question.QuestionPreventAnswerRandomization)
            {
                // Only the row order is shuffled; each row's answer list keeps the master order.
                this.ChoiceViews = WelrodexShared.Shuffle(this.ChoiceViews);
            }

            // Add the option views to the layout.
            this.WireAndPlaceViews();  
        }

        public override void WireAndPlaceViews()
        {
            base.WireAndPlaceViews();

            // Wire option events.
            foreach (var choiceView in this.ChoiceViews)
            {
                var matchView = (MatchingChoiceView)choiceView;
                matchView.OnMatchSelection += this.OnOptionSelection;
            }
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Once the page is on stage, let's make sure the picker looks right, especially on Android
            foreach (var choiceView in this.ChoiceViews)
            {
                var matchView = (MatchingChoiceView)choiceView;
                // Rows are refreshed one at a time, each awaited before the next.
                await matchView.RefreshPickerLayout();
            }
        }
        public override bool IsAnswered
        {
            get
            {
                // Every row must have an answer; with no rows at all, All returns true.
                return this.ChoiceViews.All(choice => choice.IsAnswered);
            }
        }

        #region Events

        protected async virtual void OnOptionSelection(object sender, MatchSelectionEventArgs e)
        {
            if (e == null) return;

            foreach (MatchingChoiceView choice in this.ChoiceViews)
            {
                // The row that raised the event keeps its own list; only the other rows are
                // adjusted.
                if (choice != (MatchingChoiceView)sender)
                {
                    // Suppresses selection events while the list is replaced and the selection
                    // restored, so those changes don't re-enter this handler.
                    choice.SuspendSelectionChangeEvent = true;

                    // The row's current selection is saved here and set again after its list may
                    // have been replaced.
                    var prevSelection = choice.SelectedAnswer;

                    // Returns the released answer in master order: with entries ["", "X", "Y",
                    // "Z"], a row holding ["", "Z"] that gets "X" back becomes ["", "X", "Z"].
                    if (!String.IsNullOrEmpty(e.PreviousChoice) && !choice.Choices.Contains(e.PreviousChoice))
                    {
                        List<string> newChoicesCopy = new List<string>(choice.Choices.ToArray());
                        newChoicesCopy.Add(e.PreviousChoice);

                        List<string> sortedChoices = new List<string>(this.choiceEntries.ToArray());
                        sortedChoices.RemoveAll((string arg) => 
                        {
                            return !newChoicesCopy.Contains(arg);
                        });

                        choice.Choices = new ObservableCollection<string>(sortedChoices);
                    }

                    // The answer just taken by the sender is removed, so two rows can't hold the
                    // same answer.
                    if (!String.IsNullOrEmpty(e.SelectedChoice) && choice.Choices.Contains(e.SelectedChoice))
                    {
                        choice.Choices.Remove(e.SelectedChoice);
                    }

                    // Yields once before the saved selection is set again on the updated picker.
                    await Task.Yield();

                    choice.SelectedAnswer = prevSelection;
                    choice.SuspendSelectionChangeEvent = false;   
                }
            }

            if (this.Attempt != null)
            {
                // Saves after every selection change.
                await this.Attempt.State.Save(true);
            }
        }

        #endregion Events

        static string Unescape(string value)
        {
            try
            {
                return System.Text.RegularExpressions.Regex.Unescape(value);
            }
            catch (ArgumentException)
            {
                return value;
            }
        }
    }
}
