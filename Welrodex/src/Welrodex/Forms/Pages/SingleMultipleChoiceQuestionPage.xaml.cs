/*
 * Makes the multiple-choice rows act as a single choice. Checking a row unchecks all the others,
 * and the page yields once before the attempt state is saved.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WELRODEX.Data.Models;
using WELRODEX.Forms.Components;
using System.Threading.Tasks;

namespace WELRODEX.Forms.Pages
{
    public partial class SingleMultipleChoiceQuestionPage : MultipleChoiceQuestionPage
    {
        public SingleMultipleChoiceQuestionPage(Question question)
            : base(question)
        {
        }

        #region Events

        protected async override void OnToggleOption(object sender, ChoiceCheckEventArgs e)
        {
            var choiceView = (CheckChoiceView)sender;
            // Unchecking a row leaves the others as they are, so no row may be checked at all.
            if (choiceView.Checked)
            {
                foreach (var choice in this.ChoiceViews)
                {
                    if (choice != choiceView)
                    {
                        ((CheckChoiceView)choice).Checked = false;
                    }
                }
            }

            // The other rows are unchecked before this yield, and the state is saved only after
            // it.
            await Task.Yield();

            if (this.Attempt != null)
            {
                await this.Attempt.State.Save(true);
            }

        }

        #endregion Events
    }
}
