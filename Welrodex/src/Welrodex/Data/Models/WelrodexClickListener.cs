/*
 * Defines click behaviour that a subclass supplies: one abstract six-argument OnClick plus a
 * default title. Every other OnClick overload fills in missing arguments and forwards, sometimes
 * through several steps, until the abstract one runs. The defaults filled in are
 * DefaultTitleOverride for the title, null for parentContent and callingPage, a SetComplete that
 * only yields, and false for presentedModally.
 */
using WELRODEX.Forms.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace WELRODEX.Data.Models
{
    public abstract class WelrodexClickListener
    {
        /// <summary>
        /// A default title for customizable titles that this class provides. Subclasses should always override
        /// this property to match their source.
        /// </summary>
        public abstract string DefaultTitleOverride { get; }

        /// <summary>
        /// Action that occurs when the owner of this listener is clicked.
        /// </summary>
        public abstract Task OnClick(
            Func<Xamarin.Forms.Page, Task> onNavigation,
            Content parentContent,
            string titleOverride,
            Xamarin.Forms.Page callingPage,
            Func<bool, Task> SetComplete,
            bool presentedModally = false);

        /// <summary>
        /// For example, OnClick(nav) goes to the (title, presentedModally) overload, then with null
        /// content to the content-and-title overload, which adds the yielding SetComplete, and ends
        /// as the abstract call with null content, the default title, a null page and
        /// presentedModally false.
        /// </summary>
        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation) =>
            await OnClick(onNavigation, DefaultTitleOverride);

        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent) =>
            await OnClick(onNavigation, parentContent, DefaultTitleOverride, false);

        /// <summary>
        /// Goes through the (title, page) overload, which adds the yielding SetComplete and reaches
        /// the abstract call with null parentContent.
        /// </summary>
        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Xamarin.Forms.Page callingPage) =>
            await OnClick(onNavigation, DefaultTitleOverride, callingPage);

        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, string titleOverride, bool presentedModally = false) =>
            await OnClick(onNavigation, null, titleOverride, presentedModally);

        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete) =>
            await OnClick(onNavigation, DefaultTitleOverride, callingPage, SetComplete);
        /// <summary>
        /// The lambda ignores its bool and only yields, so a no-op completion still gives back an
        /// awaitable Task.
        /// </summary>
        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, string titleOverride, Xamarin.Forms.Page callingPage) =>
            await OnClick(onNavigation, titleOverride, callingPage, async c => await Task.Yield());

        /// <summary>
        /// Forwards to the content, title and page overload, which supplies the yielding
        /// SetComplete and presentedModally false.
        /// </summary>
        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, Xamarin.Forms.Page callingPage) =>
            await OnClick(onNavigation, parentContent, DefaultTitleOverride, callingPage);

        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, bool presentedModally = false) =>
            await OnClick(onNavigation, parentContent, titleOverride, async c => await Task.Yield(), presentedModally);

        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Func<bool, Task> SetComplete, bool presentedModally = false) =>
            await OnClick(onNavigation, parentContent, titleOverride, null, SetComplete, presentedModally);

        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Xamarin.Forms.Page callingPage, bool presentedModally = false) =>
            await OnClick(onNavigation, parentContent, titleOverride, callingPage, async c => await Task.Yield(), presentedModally);

        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete) =>
            await OnClick(onNavigation, null, titleOverride, callingPage, SetComplete);
    }
}
