/*
 * Decides how a stored page record is shown when tapped or expanded. OnClick and
 * GetExpandedContent follow the same order of cases. First, raw PageText is rendered through the
 * Razor ContentView into a cached .htm file in the install location. Next, an http source needs a
 * connection and opens in the browser or a web page. Otherwise the content is shown from
 * IndexPath, after an on-demand download whenever EMCMSKey is non-empty. OnClick awaits
 * SetComplete before it navigates, passing the mark-viewed flag, or false when the download fails.
 * The download configuration is kept on the instance so that later clicks reuse it.
 */
using WELRODEX.Forms;
using WELRODEX.WebServices;
using PCLStorage;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using SQLite;
using System.IO;
using WELRODEX.WebViews.RazorViews.Models;
using WELRODEX.Forms.Pages;
using WELRODEX.Utilities;
using WELRODEX.Forms.Components;
using Xamarin.Forms.Xaml;
using WELRODEX.Settings;

namespace WELRODEX.Data.Models
{
    public class Page : WelrodexClickListener, IContentViewModel
    {
        /// <summary>
        /// The unique identifier of the Page object. This is equivalent to the TargetId of 
        /// the Content object that encapsulates this Page.
        /// </summary>
        [PrimaryKey]
        public Guid PageId { get; set; }

        /// <summary>
        /// The URL, absolute or relative to the WELRODEX root dir, of the page to be loaded.
        /// </summary>
        public string PageSource { get; set; }

        /// <summary>
        /// The HTML of the page. Used instead of PageSource when it is desirable to
        /// load raw HTML contents, as opposed to a source URL or path.
        /// </summary>
        public string PageText { get; set; }

        /// <summary>
        /// Indicates if this page should count as being read (visible) for the purpose of 
        /// modules that track this, e.g. the NavBarModuleHeader
        /// </summary>
        public bool PageMarkViewedOnOpen { get; set; }


        /// <summary>
        /// Indicates if navigating forwards to this page should clear the stack and load the HomePage
        /// </summary>
        public bool PageLoadHomePageOnForwardAction { get; set; }


        /// <summary>
        /// Indicates if navigating backwards to this page should clear the stack and load the HomePage
        /// </summary>
        public bool PageLoadHomePageOnBackAction { get; set; }

        public bool PagePreventCertificateAuthentication { get; set; }

        /// <summary>
        /// Indicates whether or not to clear the rendering engine memory when the app is backgrounded
        /// </summary>
        public bool PageClearMemoryOnBackgrounded { get; set; }

        public Guid TargetId => this.PageId;
        public string url => this.PageSource;

        public async Task<Guid> AddAsync(bool tryUpdate = true) => await Lib.PageLib.AddPageAsync(this, tryUpdate);


        #region EMCMS
        /// <summary>
        /// Derived from PageSource on every read. Ignore stops SQLite-net from mapping it to a
        /// column. An empty key means the page is shown straight from its relative path.
        /// </summary>
        [Ignore]
        public string EMCMSKey => WelrodexShared.UrlToS3Key(PageSource);
        /// <summary>
        /// Stays null until OnClick resolves it. Until then, EMCMSDownloadPath falls back to the
        /// full local path of PageSource.
        /// </summary>
        private AppConfiguration EMCMSConfiguration { get; set; }
        public string EMCMSDownloadPath => EMCMSConfiguration == null ? WelrodexShared.RelativePathToFullPath(PageSource) : EMCMSConfiguration.DownloadLocation;
        /// <summary>
        /// With a key, the index sits in a folder beside the download, named after the download
        /// without its extension. For example, a download path of .../content/module.zip gives
        /// .../content/module/index.html.
        /// </summary>
        public string IndexPath
        {
            get
            {
                if (String.IsNullOrEmpty(EMCMSKey))
                    return WelrodexShared.RelativePathToFullPath(PageSource);
                else
                    return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(EMCMSDownloadPath), System.IO.Path.GetFileNameWithoutExtension(EMCMSDownloadPath), "index.html");
            }
        }
        #endregion

        public override string DefaultTitleOverride => string.Empty;

        public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, string titleOverride, bool presentedModally = false, bool doShowActionButton = true)
        {
            await base.OnClick(async page =>
            {
                if (!doShowActionButton)
                    page.ToolbarItems.Clear();
                await onNavigation(page);
            }, titleOverride, presentedModally);
        }

        public override async System.Threading.Tasks.Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete, bool presentedModally = false)
        {
            //This is for when there is raw html but it doesn't need to be opened in a new activity, just need to a new 
            //webview with this source. 
            if (!String.IsNullOrEmpty(PageText))
            {
                // The name embeds PageId, so each page reuses its own cache file name every time
                // it opens, and different pages never share one.
                string htmlFileName = "tempcache.content_" + PageId + ".htm";
                var renderedContent = new WebViews.RazorViews.ContentView() { Model = this }.GenerateString();
                //need to cache here in order to attempt to pull up from LocalStorage
                string pathToHtml = await WebViews.HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(renderedContent, htmlFileName, App.installer.InstallLocation);
                if (WelrodexShared.IsAndroid)
                    if (!pathToHtml.StartsWith("file://", StringComparison.OrdinalIgnoreCase) && !pathToHtml.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                        pathToHtml = "file://" + pathToHtml;

                await SetComplete(this.PageMarkViewedOnOpen);

                GenericInterfacePage htmlPage;
                // Learning-course apps that use the Xamarin.Forms interface get the navigation
                // interface page. All other apps get the generic page.
                if(await ApplicationSettings.GetAppTypeAsync() == ApplicationSettings.ApplicationType.LearningCourse && ApplicationSettings.UseXamarinFormsInterface)
                    htmlPage = new LearningCourseNavigationInterfacePage(pathToHtml) { Title = titleOverride };
                else
                    htmlPage = new GenericInterfacePage(pathToHtml) { Title = titleOverride };

                htmlPage.ClearMemoryOnBackground = this.PageClearMemoryOnBackgrounded;
                await onNavigation?.Invoke(htmlPage);

                return;
            }
            // The case-insensitive prefix test catches both http and https sources.
            if (PageSource.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                // Throws before SetComplete runs, so an offline attempt never marks the page as
                // viewed.
                if (!WelrodexShared.ValidInternetConectionExists()) throw new Exception("Content not available offline");
                await SetComplete(this.PageMarkViewedOnOpen);
                // A null parent content counts as false, so it takes the browser or web view
                // branch.
                var useSoftInputs = (parentContent?.ContentUseAlternatePresentation) ?? false;
                if (useSoftInputs)
                    await onNavigation?.Invoke(new SoftInputInterfacePage(PageSource) { Title = titleOverride, ClearMemoryOnBackground = this.PageClearMemoryOnBackgrounded });
                else
                {
                    // On Android, or when either settings flag is on, the link goes to the system
                    // browser and no page is pushed on the navigation stack.
                    if (ApplicationSettings.LaunchAllWebLinksExternally || UserSettings.LaunchAllWebLinksExternally || WelrodexShared.IsAndroid)
                        Device.OpenUri(new Uri(PageSource));
                    else
                    {
                        // PagePreventCertificateAuthentication reaches only this in-app web view,
                        // not the browser or soft-input cases.
                        var webViewPage = new NavigationWebViewPage(PageSource, PagePreventCertificateAuthentication);
                        await onNavigation?.Invoke(webViewPage);
                    }
                }
                return;
            }
            else if (!string.IsNullOrEmpty(EMCMSKey))
            {
                // Resolved once per instance, in this order: the cached value, then a lookup by S3
                // key, then a new configuration that carries only FileKey.
                this.EMCMSConfiguration = EMCMSConfiguration ?? (await Lib.AppConfigurationLib.GetAppConfigurationByS3Key(EMCMSKey) ?? new AppConfiguration() { FileKey = EMCMSKey });
                // A failed download ends the click with SetComplete(false) and no navigation.
                if (!(await new EMCMSService().DownloadAdHocS3Object(this.EMCMSConfiguration, "page", titleOverride, callingPage)))
                {
                    await SetComplete(false); //false makes it so the complete action isn't performed
                    return;
                }
            }
            // Reached for local sources and after a successful download.
            await SetComplete(this.PageMarkViewedOnOpen);

            GenericInterfacePage page;
            if (await ApplicationSettings.GetAppTypeAsync() == ApplicationSettings.ApplicationType.LearningCourse && ApplicationSettings.UseXamarinFormsInterface)
                page = new LearningCourseNavigationInterfacePage(IndexPath) { Title = titleOverride };
            else
                page = new GenericInterfacePage(IndexPath) { Title = titleOverride };

            page.ClearMemoryOnBackground = this.PageClearMemoryOnBackgrounded;
            await onNavigation?.Invoke(page);
        }

        /// <summary>
        /// Returns an inline view instead of pushing a page, and never calls SetComplete. Raw HTML
        /// gets an InterfaceWebView, and local content gets a DynamicHeightWebView. An http source
        /// opens the browser and returns null, so callers must handle a null view.
        /// </summary>
        public async Task<Xamarin.Forms.View> GetExpandedContent()
        {
            if (!string.IsNullOrEmpty(PageText))
            {
                var htmlFileName = $"tempcache.content_{ PageId}.htm";
                var renderedContent = new WebViews.RazorViews.ContentView() { Model = this }.GenerateString();
                //need to cache here in order to attempt to pull up from LocalStorage
                string pathToHtml = await WebViews.HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(renderedContent, htmlFileName, App.installer.InstallLocation);
                if (WelrodexShared.IsAndroid)
                    if (!pathToHtml.StartsWith("file://", StringComparison.OrdinalIgnoreCase) && !pathToHtml.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                        pathToHtml = "file://" + pathToHtml;

                return new InterfaceWebView() { PageSource = pathToHtml };
            }
            if (PageSource.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                if (!WelrodexShared.ValidInternetConectionExists()) throw new Exception("Content not available offline");
                Device.OpenUri(new Uri(PageSource));
                return null;
            }
            if (!string.IsNullOrEmpty(EMCMSKey))
            {
                this.EMCMSConfiguration = EMCMSConfiguration ?? (await Lib.AppConfigurationLib.GetAppConfigurationByS3Key(EMCMSKey) ?? new AppConfiguration() { FileKey = EMCMSKey });
                if (!(await new EMCMSService().DownloadAdHocS3Object(this.EMCMSConfiguration, "page", DefaultTitleOverride, null)))
                    return null;
            }
            // Starts with a height request of 1.
            return new DynamicHeightWebView() { PageSource = IndexPath, HeightRequest = 1 };
        }
    }
}
