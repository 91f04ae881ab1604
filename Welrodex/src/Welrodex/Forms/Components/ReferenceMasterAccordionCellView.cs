// A reference menu row for a category, laid out as a LinkView.
namespace WELRODEX.Forms.Components
{
    public class ReferenceMasterAccordionCellView : LinkView
    {
    }
}
