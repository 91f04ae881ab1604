/*
 * Holds a reminder list's title and its contents as one JSON string.
 */
namespace WELRODEX.WebViews.RazorViews.Models
{
    public class ReminderListViewModel
    {
        public string ReminderListTitle { get; set; }

        public string ReminderListJSON { get; set; }
    }
}
