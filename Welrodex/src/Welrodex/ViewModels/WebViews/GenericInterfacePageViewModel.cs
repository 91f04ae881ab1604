/*
 * Loads a locally stored HTML page into a web view and controls where the page may navigate. On
 * first appearance, Appearing resolves the page path, inlines referenced images as base64 data
 * URLs and writes the rewritten HTML back over the source file. It then points WebViewSource at a
 * file URI. On iOS it also moves deferred scripts and flattens linked, video and source assets
 * before loading. Navigating cancels web and script navigation, sends external addresses to the
 * system browser and lets the client handler decide the rest; Disappearing pauses media, and
 * resource apps may show a completion prompt after loading.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Constants;
using Welrodex.Controls.ContentWebView;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Navigation;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using NavigationEventArgs = Welrodex.Controls.ContentWebView.NavigationEventArgs;

namespace Welrodex.ViewModels.WebViews;

public partial class GenericInterfacePageViewModel : ViewModelBase
{
    private readonly IAppSettingsService _appSettingsService;
    private readonly IContentWebViewClientHandler _contentWebViewClientHandler;
    private readonly IFileAccessService _fileAccessService;
    private readonly ILogger<GenericInterfacePageViewModel> _logger;
    private readonly IShareService _shareService;

    /// <summary>
    /// These services come from the application's service provider when the view model is
    /// constructed, not through the constructor parameters like the fields above.
    /// </summary>
    private readonly IAlertService _alertService = App.ServiceProvider.GetRequiredService<IAlertService>();
    private readonly ICourseCompletionInfoService _courseCompletionInfoService = App.ServiceProvider.GetRequiredService<ICourseCompletionInfoService>();
    private readonly INavigationService _navigationService = App.ServiceProvider.GetRequiredService<INavigationService>();
    private readonly IViewedContentService _viewedContentService = App.ServiceProvider.GetRequiredService<IViewedContentService>();
    private readonly IWebViewHtmlService _webViewHtmlService = App.ServiceProvider.GetRequiredService<IWebViewHtmlService>();

    /// <summary>
    /// When true, Appearing uses the target path as a full file path; otherwise the path is
    /// combined with the current config's assets location.
    /// </summary>
    [ObservableProperty] private bool _emcmsSource;
    [ObservableProperty] private bool _clearMemoryOnBackground;
    /// <summary>
    /// Set on the first Appearing so the page is built and loaded only once per view model; later
    /// appearances only refresh the owner link.
    /// </summary>
    [ObservableProperty] private bool _initialized;
    [ObservableProperty] private bool _viewLoading;
    [ObservableProperty] private WebViewSource _webViewSource;

    public GenericInterfacePageViewModel(
        IAppSettingsService appSettingsService,
        IContentWebViewClientHandler contentWebViewClientHandler,
        IFileAccessService fileAccessService,
        ILogger<GenericInterfacePageViewModel> logger,
        IShareService shareService
    )
    {
        _appSettingsService = appSettingsService;
        _contentWebViewClientHandler = contentWebViewClientHandler;
        _fileAccessService = fileAccessService;
        _logger = logger;
        _shareService = shareService;

        // Assigns the backing field directly, so no change notification is raised; the spinner is
        // on from the start.
        _viewLoading = true;
    }

    /// <summary>
    /// Any non-empty URL beginning with "http" counts as external, which covers both http and
    /// https.
    /// </summary>
    private static bool PageSourceIsExternal(string url) =>
        !string.IsNullOrEmpty(url) && url.StartsWith("http", StringComparison.CurrentCulture);

    [RelayCommand]
    private async Task Navigating(WebNavigatingEventArgs eventArgs)
    {
        // Prevent any http or javascript navigation from within the WebView
        // We want to do this ASAP, so we don't give the app a chance to mess it up.
        if (eventArgs.Url.StartsWith("http", StringComparison.CurrentCulture) || eventArgs.Url.StartsWith("javascript", StringComparison.CurrentCulture))
        {
            eventArgs.Cancel = true;
        }

        // The test above already cancelled http URLs; this branch adds the browser launch, run on
        // the main thread, and any failure is logged and rethrown.
        if (PageSourceIsExternal(eventArgs.Url))
        {
            try
            {
                eventArgs.Cancel = true;
                await MainThread.InvokeOnMainThreadAsync(() => { _shareService.LaunchBrowser(eventArgs.Url); });
            }
            catch (Exception e)
            {
                _logger.LogError("Exception: {message}", e.Message);
                throw;
            }
        }
        else
        {
            try
            {
                // Non-web URLs go to the client handler along with OwnerLink, and its result
                // replaces any Cancel value set above. If the handler throws, the error is only
                // logged and Cancel keeps its earlier value.
                var cancel = await _contentWebViewClientHandler.InterceptClientRequest(eventArgs.Url, OwnerLink);
                eventArgs.Cancel = cancel;
            }
            catch (Exception ex)
            {
                _logger.LogError("Exception: {message}", ex.Message);
            }
        }
    }


    [RelayCommand]
    private async Task Appearing(string targetPath)
    {
        // Runs on every appearance, before the Initialized guard, so the owner link is refreshed
        // even when the page is not reloaded.
        await InitializeOwnerLinkIfLearningCourseAsync(targetPath);

        if (Initialized) return;
        Initialized = true;


        ViewLoading = true; // show the loading spinner whilst WebView is Loading

        if (_appSettingsService.AppType == ApplicationSetting.ApplicationType.Resource) // Resource = 1
        {
            HideNavigationalButtons = true;
            UpdateNavigationState();
        }

        // The query and fragment are split off so the bare path can be checked on disk, then
        // reattached to the URI. Example: "lesson/page1.html?step=2#top" splits at '?' into
        // "lesson/page1.html" and "step=2#top"; the remaining path has no '#', so the fragment
        // stays inside the query.
        string query = null;
        string fragment = null;
        if (targetPath.Contains('?'))
        {
            var split = targetPath.Split('?');
            targetPath = split[0];
            query = split[1];
        }

        if (targetPath.Contains('#'))
        {
            var split = targetPath.Split('#');
            targetPath = split[0];
            fragment = split[1];
        }

        // Leading and trailing slashes are trimmed so CombinePaths treats the target as relative
        // to the assets folder.
        var fullPath = EmcmsSource
            ? targetPath
            : _fileAccessService.CombinePaths(_fileAccessService.GetCurrentConfigAssetsLocation(),
                targetPath.Trim('/'));

        var htmlFolderPath = _fileAccessService.GetDirectoryNameFromRoot(fullPath);

        // A missing file stops loading with the spinner hidden and no source set, and the
        // completion prompt is skipped.
        if (!_fileAccessService.FileExists(fullPath))
        {
            _logger.LogError("HTML file not found: {path}", fullPath);
            ViewLoading = false;
            return;
        }

        // Images are inlined on every platform and the result is written back over the original
        // file, so the stored page keeps the data URLs on later loads.
        var htmlContent = await _fileAccessService.ReadAllTextAsync(fullPath);
        htmlContent = await CheckImagePaths(htmlContent, htmlFolderPath);
        htmlContent = await CheckCssImagePaths(htmlContent, htmlFolderPath);

        await _fileAccessService.WriteAllTextAsync(fullPath, htmlContent);

        // This branch returns early, so it shows the completion prompt itself before returning.
        if (BuildConditions.AndroidBuild)
        {
            //For Android, we need to use a file URI
            if (query != null) fullPath = fullPath + "?" + query;
            if (fragment != null) fullPath = fullPath + "#" + fragment;
            
            // The path is URL-decoded before it becomes a file URI, so encoded sequences such as
            // %20 turn into literal characters.
            fullPath = Uri.UnescapeDataString(fullPath);
            WebViewSource = "file://" + fullPath;
            ViewLoading = false;
            await PromptUserForCourseCompletionEmail(targetPath);
            return;
        }
        else if (BuildConditions.IosBuild)
        {
            var htmlFileName = _fileAccessService.GetFileName(fullPath);
            var helpPageFileName = _fileAccessService.GetFileName(_appSettingsService.HelpPageLocation);

            // Deferred scripts are moved to the end of the body here, but this change reaches the
            // disk only if one of the flattening steps below writes the file.
            htmlContent = CheckDeferredJavaScript(htmlContent);
            var htmlContentContainsTags = htmlContent.Contains("<link", StringComparison.OrdinalIgnoreCase) ||
                                          htmlContent.Contains("<script", StringComparison.OrdinalIgnoreCase);
            // The help page is excluded from flattening by file name, compared without regard to
            // case; any other page with a link or script tag has its assets flattened against its
            // own folder.
            if (htmlContentContainsTags && !string.Equals(htmlFileName, helpPageFileName, StringComparison.OrdinalIgnoreCase))
            {
                htmlContent = await _webViewHtmlService.FlattenAllAssetsAsync(htmlContent, htmlFolderPath);
                await _fileAccessService.WriteAllTextAsync(fullPath, htmlContent);
            }
            
            if (htmlContent.Contains("<video", StringComparison.OrdinalIgnoreCase))
            {
                htmlContent = _webViewHtmlService.FlattenVideoAssets(htmlContent, htmlFolderPath);
                await _fileAccessService.WriteAllTextAsync(fullPath, htmlContent);
            }

            // Source-tag flattening applies only when the app package name equals this value.
            if (AppInfo.PackageName == "mil.navy.warriortoughness"
                && htmlContent.Contains("<source", StringComparison.OrdinalIgnoreCase))
            {
                htmlContent = _webViewHtmlService.FlattenSourceAssets(htmlContent, htmlFolderPath);
                await _fileAccessService.WriteAllTextAsync(fullPath, htmlContent);
            }

            if (query != null) fullPath = fullPath + "?" + query;
            if (fragment != null) fullPath = fullPath + "#" + fragment;

            // Setting null first means the generated setter sees a changed value, so the web view
            // reloads even if the same path was assigned before.
            WebViewSource = null;
            WebViewSource = "file://" + fullPath;
            ViewLoading = false;
        }

        await PromptUserForCourseCompletionEmail(targetPath);
    }

    [RelayCommand]
    private void Disappearing(ContentWebView contentWebView)
    {
        _logger.LogInformation("GenericInterfacePage disappearing:: pausing all media");
        // Runs the pause-media script in the page being left, so playing audio or video is paused
        // on navigation away.
        contentWebView.EvaluateJsOnWebView(JavaScriptFunctions.PauseMedia());
    }

    private async Task PromptUserForCourseCompletionEmail(string targetPath)
    {
        // Only resource apps with the course completion email option enabled go on to the checks
        // below.
        if (_appSettingsService.AppType != ApplicationSetting.ApplicationType.Resource) return;

        if (_appSettingsService.EnableCourseCompletionEmail)
        {
            var welcomePageHtmlFile = _appSettingsService.HelpPageLocation;
            var currentPageIsWelcome = targetPath.Contains(welcomePageHtmlFile);

            var courseIsCompleted = await _courseCompletionInfoService.CurrentRunningCourseIsComplete(_viewedContentService, false);
            var completionInfo = _courseCompletionInfoService.GetCurrentCourseCompletionInfo();

            // The prompt appears only when the course is complete, the current path contains the
            // help page location and no completion info is stored yet. Answering yes opens the
            // completion page through the navigation service with a null argument.
            if (courseIsCompleted && currentPageIsWelcome && completionInfo == null)
            {
                if (await _alertService.DisplayAlert("User Action Required", 
                                                     "\nYou have completed " + _appSettingsService.CourseTitle + ".\n\nWould you like to email your completion data to Harborview Training Center now?", 
                                                     "Yes", 
                                                     "No"))
                {
                    await _navigationService.CompletionPageNavigationHandler(null);
                }
            }
        }
    }

    
    /// <summary>
    /// Captures src values of img tags that end in png, jpg, jpeg or gif, in either quote style;
    /// other formats and unquoted values stay as links.
    /// </summary>
    [GeneratedRegex("<img[^>]+src\\s*=\\s*['\"](?<src>[^'\"]+\\.(png|jpg|jpeg|gif))['\"]", RegexOptions.IgnoreCase)]
    private static partial Regex ImagePathRegex();

    /// <summary>
    /// For each matched image, this normalizes the path, finds the file by listing its folder and
    /// replaces every occurrence of the path text with a base64 data URL. Example: "img/logo.PNG"
    /// found on disk yields "data:image/png;base64,...". An error for one image is written to the
    /// console and the loop moves on.
    /// </summary>
    private async Task<string> CheckImagePaths(string htmlContent, string htmlFolderPath)
    {
        foreach (Match match in ImagePathRegex().Matches(htmlContent))
        {
            try
            {
                // Forward slashes become the platform separator. A leading "./" or "/" is then
                // stripped from a copy, while the unstripped value is the text searched for in the
                // HTML.
                var localPath = match.Groups["src"].Value
                    .Replace("/", Path.DirectorySeparatorChar.ToString());
                var trimmedLocalPath = localPath;

                if (trimmedLocalPath.StartsWith("./"))
                {
                    trimmedLocalPath = trimmedLocalPath.Replace("./", "");
                }
                if (trimmedLocalPath.StartsWith('/'))
                {
                    trimmedLocalPath = trimmedLocalPath.TrimStart('/');
                }

                var assetName = _fileAccessService.GetFileName(trimmedLocalPath).ToLower();
                var file = _fileAccessService.CombinePaths(htmlFolderPath, trimmedLocalPath);
                var directory = _fileAccessService.GetDirectoryNameFromRoot(file);
                var files = _fileAccessService.GetFiles(directory);

                foreach (var fileToCheck in files)
                {
                    // Listing the folder and comparing full paths without regard to case lets a
                    // path whose case differs from the file on disk still be embedded.
                    if (!fileToCheck.Equals(file, StringComparison.CurrentCultureIgnoreCase)) continue;

                    await using var stream = new FileStream(fileToCheck, FileMode.Open);
                    await using var memoryStream = new MemoryStream();
                    await stream.CopyToAsync(memoryStream);

                    var base64String = Convert.ToBase64String(memoryStream.ToArray());
                    // The MIME subtype is the lowercased extension, so a .jpg file becomes
                    // image/jpg.
                    var dataUrl =
                        $"data:image/{Path.GetExtension(assetName).TrimStart('.').ToLower()};base64,{base64String}";

                    htmlContent = htmlContent.Replace(localPath, dataUrl);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error embedding image: " + ex.Message);
            }
        }

        return htmlContent;
    }

    /// <summary>
    /// Matches unquoted url(...) values in inline CSS; quoted values are excluded by the character
    /// class.
    /// </summary>
    [GeneratedRegex("url\\((?<imgPath>[^'\"\"\\)]+)\\)", RegexOptions.IgnoreCase)]
    private static partial Regex CssImagePathRegex();

    /// <summary>
    /// Uses the same lookup and replacement as CheckImagePaths, applied to CSS url values; the MIME
    /// type again comes from the file extension.
    /// </summary>
    private async Task<string> CheckCssImagePaths(string htmlContent, string htmlFolderPath)
    {
        foreach (Match match in CssImagePathRegex().Matches(htmlContent))
        {
            try
            {
                var localPath = match.Groups["imgPath"].Value
                    .Replace("/", Path.DirectorySeparatorChar.ToString());
                var trimmedLocalPath = localPath;

                if (trimmedLocalPath.StartsWith("./"))
                {
                    trimmedLocalPath = trimmedLocalPath.Replace("./", "");
                }
                if (trimmedLocalPath.StartsWith('/'))
                {
                    trimmedLocalPath = trimmedLocalPath.TrimStart('/');
                }

                var assetName = _fileAccessService.GetFileName(trimmedLocalPath).ToLower();
                var file = _fileAccessService.CombinePaths(htmlFolderPath, trimmedLocalPath);
                var directory = _fileAccessService.GetDirectoryNameFromRoot(file);
                var files = _fileAccessService.GetFiles(directory);

                foreach (var fileToCheck in files)
                {
                    if (!fileToCheck.Equals(file, StringComparison.CurrentCultureIgnoreCase)) continue;

                    await using var stream = new FileStream(fileToCheck, FileMode.Open);
                    await using var memoryStream = new MemoryStream();
                    await stream.CopyToAsync(memoryStream);

                    var base64String = Convert.ToBase64String(memoryStream.ToArray());
                    var dataUrl =
                        $"data:image/{Path.GetExtension(assetName).TrimStart('.').ToLower()};base64,{base64String}";

                    htmlContent = htmlContent.Replace(localPath, dataUrl);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error embedding image: " + ex.Message);
            }
        }

        return htmlContent;
    }

    /// <summary>
    /// Matches an empty script element with a .js src whose opening tag ends in a space followed by
    /// defer.
    /// </summary>
    [GeneratedRegex("<script[^>]+src\\s*=\\s*['\"]([^'\"]+\\.js)['\"][^>]* defer>\\s*</script>", RegexOptions.IgnoreCase)]
    private static partial Regex DeferredJavaScriptRegex();

    /// <summary>
    /// Each matching script tag is removed and reinserted just before the closing body tag, so it
    /// runs after the body content; every "&lt;/body&gt;" occurrence receives a copy.
    /// </summary>
    private string CheckDeferredJavaScript(string htmlContent)
    {
        foreach (Match match in DeferredJavaScriptRegex().Matches(htmlContent))
        {
            try
            {
                htmlContent = htmlContent.Replace(match.Value, "");
                htmlContent = htmlContent.Replace("</body>", match.Value + "\n</body>");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error embedding image: " + ex.Message);
            }
        }

        return htmlContent;
    }
}
