/*
 * A Glossary is a stored record with a key and a name. When it is clicked, it loads its entries
 * grouped, reports success to the caller, and builds one of two glossary pages depending on the
 * application type. It then hands that page to the caller's navigation callback.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using WELRODEX.Data.Lib;
using SQLite;
using Xamarin.Forms;
using WELRODEX.Forms.Pages;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// The Glossary class is a representation of a complete glossary; a Glossary has a unique ID, a name,
    /// and a collection of GlossaryEntry objects.
    /// </summary>
    public class Glossary : WelrodexClickListener
    {
        /// <summary>
        /// Primary key of the stored row. GetGroupedEntries uses it to find the entries belonging
        /// to this glossary.
        /// </summary>
        [PrimaryKey]
        public Guid GlossaryId { get; set; }

        public string GlossaryName { get; set; }

        public async Task<ObservableCollection<GlossaryEntryGroup>> GetGroupedEntries() => await GlossaryLib.GetGroupedEntriesForGlossaryIdAsync(GlossaryId);

        /// <summary>
        /// The glossary's name is used as the default page title.
        /// </summary>
        public override string DefaultTitleOverride { get { return GlossaryName; } }

        public override async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete, bool presentedModally = false )
        {
            var entryGroups = await GetGroupedEntries();

            // Success is reported as soon as the entries have loaded, before the page is built.
            await SetComplete(true);

            Xamarin.Forms.Page fp;
            // A learning course uses its own glossary page type. Both page types get the same
            // grouped entries and title.
            if (Settings.ApplicationSettings.AppType == Settings.ApplicationSettings.ApplicationType.LearningCourse)
                fp = new LearningCourseGlossaryPage(entryGroups) { Title = titleOverride };
            else fp = new GlossaryPage(entryGroups) { Title = titleOverride };

            await onNavigation?.Invoke((Xamarin.Forms.Page)fp);
        }
    }

}
