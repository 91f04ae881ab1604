/*
 * Builds one check row for each non-empty answer, A through F. Each row carries its letter, the
 * question's correct-answer value and the grade-immediately flag, and the rows may be shuffled.
 * Toggling a row saves the attempt state. A correct-answer event finalizes the question once no
 * correct row is left unanswered. An incorrect-answer event finalizes the question at once and,
 * when no attempts remain and no review link is set, checks the remaining correct rows. After a
 * submit that isn't correct, every unanswered row is checked. The question counts as answered when
 * any one row is answered.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WELRODEX.Data.Models;
using WELRODEX.Forms.Components;
using WELRODEX.Utilities;

using XLabs.Ioc;
using Newtonsoft.Json;

namespace WELRODEX.Forms.Pages
{
    public partial class MultipleChoiceQuestionPage : QuestionPage
    {
        public MultipleChoiceQuestionPage()
        {
            InitializeComponent();
        }
        public MultipleChoiceQuestionPage(Question question)
            : base(question)
        {
            InitializeComponent();

            this.BuildOptions(question?.CorrespondingMultipleChoiceQuestion);
        }

        private void BuildOptions(MultipleChoiceQuestion choiceQuestion)
        {
            // Clear out the current options.
            this.ChoiceViews.Clear();

            // No options specified.
            if(choiceQuestion == null)return;

            // The cleared list is replaced with a new one before the rows are added.
            this.ChoiceViews = new List<QuestionChoiceView>();

            // Build the view models for A-F.
            if (!String.IsNullOrEmpty(choiceQuestion.MultipleChoiceQuestionAnswerA))
            {
                // Empty answers get no row, but letters stay fixed: if C is empty the rows are A,
                // B, D. Every row receives the same whole correct-answer value together with its
                // own letter.
                this.ChoiceViews.Add(new CheckChoiceView
                {
                    ChoiceText = System.Text.RegularExpressions.Regex.Unescape(choiceQuestion.MultipleChoiceQuestionAnswerA),
                    LetterValue = "A",
                    GradeImmediately = Question.GradeImediately,
                    CorrectValue = choiceQuestion.MultipleChoiceQuestionCorrectAnswer
                });
            }

            if (!String.IsNullOrEmpty(choiceQuestion.MultipleChoiceQuestionAnswerB))
            {
                this.ChoiceViews.Add(new CheckChoiceView
                {
                    ChoiceText = System.Text.RegularExpressions.Regex.Unescape(choiceQuestion.MultipleChoiceQuestionAnswerB),
                    LetterValue = "B",
                    GradeImmediately = Question.GradeImediately,
                    CorrectValue = choiceQuestion.MultipleChoiceQuestionCorrectAnswer
                });
            }

            if (!String.IsNullOrEmpty(choiceQuestion.MultipleChoiceQuestionAnswerC))
            {
                this.ChoiceViews.Add(new CheckChoiceView
                {
                    ChoiceText = System.Text.RegularExpressions.Regex.Unescape(choiceQuestion.MultipleChoiceQuestionAnswerC),
                    LetterValue = "C",
                    GradeImmediately = Question.GradeImediately,
                    CorrectValue = choiceQuestion.MultipleChoiceQuestionCorrectAnswer
                });
            }

            if (!String.IsNullOrEmpty(choiceQuestion.MultipleChoiceQuestionAnswerD))
            {
                this.ChoiceViews.Add(new CheckChoiceView
                {
                    ChoiceText = System.Text.RegularExpressions.Regex.Unescape(choiceQuestion.MultipleChoiceQuestionAnswerD),
                    LetterValue = "D",
                    GradeImmediately = Question.GradeImediately,
                    CorrectValue = choiceQuestion.MultipleChoiceQuestionCorrectAnswer
                });
            }

            if (!String.IsNullOrEmpty(choiceQuestion.MultipleChoiceQuestionAnswerE))
            {
                this.ChoiceViews.Add(new CheckChoiceView
                {
                    ChoiceText = System.Text.RegularExpressions.Regex.Unescape(choiceQuestion.MultipleChoiceQuestionAnswerE),
                    LetterValue = "E",
                    GradeImmediately = Question.GradeImediately,
                    CorrectValue = choiceQuestion.MultipleChoiceQuestionCorrectAnswer
                });
            }

            if (!String.IsNullOrEmpty(choiceQuestion.MultipleChoiceQuestionAnswerF))
            {
                this.ChoiceViews.Add(new CheckChoiceView
                {
                    ChoiceText = System.Text.RegularExpressions.Regex.Unescape(choiceQuestion.MultipleChoiceQuestionAnswerF),
                    LetterValue = "F",
                    GradeImmediately = Question.GradeImediately,
                    CorrectValue = choiceQuestion.MultipleChoiceQuestionCorrectAnswer
                });
            }

            // If questionnaire is set to randomize answers, do it
            // Do not apply if question has RandomAnswers disabled
            if (this.Attempt != null && this.Attempt.Questionnaire != null && this.Attempt.Questionnaire.RandomAnswers && !this.Question.QuestionPreventAnswerRandomization)
            {
                // Shuffling happens after the letters are set, so each letter stays with its
                // answer text.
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
                var checkView = (CheckChoiceView)choiceView;
                // One handler saves on toggle; the other two react to the grading result a row
                // reports.
                checkView.OnToggle += this.OnToggleOption;
                checkView.OnCorrectAnswer += this.OnCorrectChoiceAnswered;
                checkView.OnInCorrectAnswer += this.OnInCorrectChoiceAnswered;
            }
        }

        public async void OnCorrectChoiceAnswered(object sender, EventArgs args)
        {
            // Finalizes only when no row holding a correct answer is still unanswered: with
            // correct rows A and C, checking A does nothing, and checking C then finalizes.
            if (!this.ChoiceViews.Any(c => 
                !(((CheckChoiceView)c).IsAnswered) && 
                ((CheckChoiceView)c).HasCorrectAnswer
                ))
            {
                await this.FinalizeQuestionCompletion();
            }
        }

        public async void OnInCorrectChoiceAnswered(object sender, EventArgs args)
        {
            // A wrong pick finalizes at once, whatever correct rows are still unanswered.
            await this.FinalizeQuestionCompletion();

            // Let's go ahead and reveal the correct answer
            foreach (CheckChoiceView choice in this.ChoiceViews)
            {
                // The row that reported the wrong pick is left as it is.
                if (sender == choice)
                {
                    continue;
                }
                
                // Correct rows are revealed only when no attempts remain and the question has no
                // review link, so a question with a review link never reveals them here.
                if (this.Question != null &&
                    !this.Question.HasAttemptsRemaining &&
                    this.Question.QuestionReviewLinkId == Guid.Empty &&
                    !choice.IsAnswered &&
                    choice.HasCorrectAnswer)
                {
                    choice.Checked = true;
                }
            }

        }

        protected override async Task OnSubmitButtonClicked(bool checkForCompleteness = true)
        {
            // The base submit runs first; IsCorrect is read only after it has finished.
            await base.OnSubmitButtonClicked(checkForCompleteness);

            if (!this.IsCorrect)
            {
                foreach (CheckChoiceView choice in this.ChoiceViews)
                {
                    if(!choice.IsAnswered)
                    {
                        // Every row still unanswered is checked, not only the correct ones.
                        choice.Checked = true;
                    }
                }
            }
        }

        #region Properties

        public override bool IsAnswered
        {
            get
            {
                // One answered row is enough, unlike the matching page, which needs all of them.
                return this.ChoiceViews.Any(choice => choice.IsAnswered);
            }
        }

        #endregion Properties

        #region Events

        protected async virtual void OnToggleOption(object sender, ChoiceCheckEventArgs e)
        {
            if (this.Attempt != null)
            {
                // Saves after every toggle, checked or unchecked.
                await this.Attempt.State.Save(true);
            }
        }

        #endregion Events
    }
}
