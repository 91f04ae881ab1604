/*
 * An observable list of AppConfiguration items that carries a header title, so a grouped list can
 * show configurations under named headings. Only GroupTitle is assigned, and only by the public
 * constructor.
 */
using WELRODEX.Data.Models;

namespace WELRODEX.Forms.Pages
{
    /// <summary>
    /// Configuration grouping for page list
    /// </summary>
    public class AppConfigurationGroup : System.Collections.ObjectModel.ObservableCollection<AppConfiguration>
    {
        public string GroupTitle { get; private set; }
        public string ShortName { get; private set; }

        public string Subtitle { get; private set; }

        private AppConfigurationGroup() { }
        public AppConfigurationGroup(string title)
        {
            GroupTitle = title;
        }
    }
}
