/*
 * Enforces single selection on a multiple-choice question: checking an option unchecks every other
 * choice view.
 */
using System.Linq;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Navigation;

namespace Welrodex.Pages.QuestionnairePages;

public partial class SingleMultipleChoiceQuestionPage : MultipleChoiceQuestionPage
{
	public SingleMultipleChoiceQuestionPage(Question question, NavigationParameter parameters = null)
		: base(question, parameters)
	{
		InitializeComponent();
	}

	protected override void OnToggleOption(object sender, ChoiceCheckEventArgs eventArgs)
	{
		if (sender == null || eventArgs == null)
		{
			return;
		}

		var choice = (CheckChoiceView)sender;
		// Unchecking also raises this handler and leaves the other options as they are.
		if (!choice.Checked)
		{
			return;
		}

		// Items that are not CheckChoiceView become null through as, and the null check below
		// skips them.
		foreach (var other in ChoiceViews.Select(x => x as CheckChoiceView).Where(x => x != choice))
		{
			if (other != null && other != choice)
			{
				other.Checked = false;
			}
		}
	}
}
