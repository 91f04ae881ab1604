/*
 * Adds only constructors to the base configuration download selection page. They forward the
 * configuration list, a back-button flag and an optional Grouping to the base.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using WELRODEX.Data.Models;
using WELRODEX.Forms.Components;

namespace WELRODEX.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigurationDownloadSelectionAccordionPage : ConfigurationDownloadSelectionPage
    {
        public ConfigurationDownloadSelectionAccordionPage(List<AppConfiguration> configurations) : base(configurations, null) { }

        public ConfigurationDownloadSelectionAccordionPage(List<AppConfiguration> configurations, bool enableBackButton)
            : base(configurations, enableBackButton)
        {
        }
        /// <summary>
        /// A two-argument call binds to the overload above, because C# prefers the overload that
        /// needs no default values. This constructor runs only when a group is passed.
        /// </summary>
        public ConfigurationDownloadSelectionAccordionPage(List<AppConfiguration> configurations, bool enableBackButton, Grouping group = null)
            : base(configurations, null, enableBackButton, group)
        {

        }
    }
}
