/*
 * Stores one form definition and acts as a click target for it. A click reports completion, builds
 * a FormMasterDetailPage for this form and shows it modally from the calling page, or otherwise
 * hands it to the navigation callback. Drafts of the form come from FormInstanceLib.
 */
using System;
using System.Collections.Generic;
using WELRODEX.Data.Lib;
using Newtonsoft.Json;
using SQLite;
using WELRODEX.Forms.Pages;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// The Form class represents a form used for data collection
    /// </summary>
    public class Form : WelrodexClickListener
    {
        [PrimaryKey]
        public Guid FormId { get; set; }

        public string FormName { get; set; }
        public string FormTemplateSource { get; set; }
        /// <summary>
        /// An empty value makes FormInstance.AllowsPrint false for drafts of this form.
        /// </summary>
        public string FormPdfTemplateSource { get; set; }
        public string FormVersion { get; set; }
        public bool FormCancelEnabled { get; set; }
        public bool FormResetEnabled { get; set; }
        public bool FormAllowExport { get; set; }

        public async Task<List<FormInstance>> GetAllFormInstancesAsync()
        {
            return await FormInstanceLib.GetAllFormInstancesForFormAsync(this);
        }
        public override string DefaultTitleOverride { get { return FormName; } }

        public override async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete, bool presentedModally = false)
        {
            await SetComplete(true);
            var fp = new FormMasterDetailPage(this, titleOverride);
            // The calling page wins; onNavigation is used only without one, and with neither
            // nothing is shown.
            if (callingPage != null && callingPage.Navigation != null)
            {
                // Only the top modal page is popped, so the form replaces it instead of stacking
                // on it.
                if (callingPage.Navigation.ModalStack.Count > 0)
                {
                    await callingPage.Navigation.PopModalAsync();
                }

                await callingPage.Navigation.PushModalAsync(fp);
            }
            else if (onNavigation != null) await onNavigation(fp);
        }
    }
}
