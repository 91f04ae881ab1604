/*
 * A question page variant that adds its own markup on top of QuestionPage.
 */
using WELRODEX.Data.Models;

namespace WELRODEX.Forms.Pages
{
	public partial class DraggingQuestionPage : QuestionPage
	{
		public DraggingQuestionPage (Question question) : base(question)
		{
			InitializeComponent();
		}
	}
}
