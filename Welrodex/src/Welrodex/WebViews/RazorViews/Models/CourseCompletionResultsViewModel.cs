/*
 * Holds two flags for the course completion results view, and both start false because the
 * constructor sets nothing.
 */
namespace WELRODEX.WebViews.RazorViews.Models
{
    public class CourseCompletionResultsViewModel
    {
        public CourseCompletionResultsViewModel()
        {

        }

        public bool SuccessfulCompletionEmail { get; set; }

        public bool CertificateHasPrintedOnce { get; set; }

    }
}
