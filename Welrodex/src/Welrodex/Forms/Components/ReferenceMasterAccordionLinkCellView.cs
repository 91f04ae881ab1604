// A reference menu row for a link inside an expanded category, laid out as a LinkView.
namespace WELRODEX.Forms.Components
{
    public class ReferenceMasterAccordionLinkCellView : LinkView
    {
    }
}
