/*
 * Reference accordion cell variant whose expand trigger area is always null.
 */
using WELRODEX.Forms.Components;
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public class ReferenceMasterLegacyCellView : ReferenceMasterAccordionCellView
    {
        protected override View ExpandTriggerArea => null;
    }
}
