/*
 * Cell view for one glossary entry, laid out entirely by InitializeComponent.
 */
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
	public partial class GlossaryEntryCellView : WelrodexViewCell
	{
		public GlossaryEntryCellView()
		{
			InitializeComponent();
		}
	}
}
