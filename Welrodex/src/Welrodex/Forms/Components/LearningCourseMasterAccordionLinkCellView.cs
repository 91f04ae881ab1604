// A learning course topics row for a link inside an expanded topic, laid out as a LinkView.
namespace WELRODEX.Forms.Components
{
    public class LearningCourseMasterAccordionLinkCellView : LinkView
    {
    }
}
