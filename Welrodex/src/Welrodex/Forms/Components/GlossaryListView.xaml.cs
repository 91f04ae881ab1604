/*
 * Transparent list for glossary entries, laid out entirely by InitializeComponent.
 */
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public partial class GlossaryListView : TransparentListView
    {
        public GlossaryListView()
        {
            InitializeComponent();
        }
    }
}
