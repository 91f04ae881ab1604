/*
 * Binding context for an accordion cell: settable expansion, an expandable flag, a selected colour
 * and async expanded content.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public interface IAccordionCellBindingContext
    {
        bool IsExpanded { get; set; }

        bool IsExpandable { get; }

        Task<View> GetExpandedContent(Accordion owner = null);

        Color SelectedBackgroundColor { get; }
    }
}
