/*
 * Routes URLs raised by the app's embedded web views to native actions. InterceptClientRequest
 * parses each URL with UrlActionParserUtility and switches on its protocol, then either handles it
 * inline (browser, mail, phone, SMS) or hands it to a per-protocol handler. Those handlers look up
 * categories, links, content, images, forms or configurations through injected services and
 * navigate on the main thread. The return value tells the caller whether the URL was consumed
 * (true) or should be left to the web view (false), and the Intercepting flag makes a URL that
 * arrives mid-processing count as handled and be dropped. Results for page scripts go back through
 * ExecuteJs into the content web view, while photo and form results go to the form edit web view;
 * these views are static fields set through the Assign methods.
 */
#nullable disable

using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.Generic;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Welrodex.Pages.Flyout;
using Welrodex.Pages.Forms;
using Welrodex.Utilities;
using Welrodex.ViewModels;
using Welrodex.ViewModels.Flyout;
using Welrodex.ViewModels.LoadingPages;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel.Communication;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Web;

namespace Welrodex.Controls.ContentWebView;

public sealed partial class ContentWebViewClientHandler : ObservableObject, IContentWebViewClientHandler
{
    #region Properties, Fields
    /// <summary>
    /// Held statically, so every instance of the handler shares the same three views and each
    /// Assign call replaces the view seen by all of them; the last view assigned wins. ExecuteJs
    /// and GetCurrentWebViewUrl read only this content view.
    /// </summary>
    private static ContentWebView _contentWebView;
    /// <summary>
    /// Target of photo results, form saving and validation calls from AppRequestHandler; those
    /// paths call it without a null check, so it has to be assigned before a form page sends such
    /// actions.
    /// </summary>
    private static FormEditWebView _formEditWebView;
    /// <summary>
    /// Used only by the BeginQuestionnaire action, which skips the call while this is still null.
    /// </summary>
    private static QuestionnaireWebView _questionnaireWebView;

    /// <summary>
    /// Source-generated into an observable Intercepting property. It is set while
    /// InterceptClientRequest processes a URL and cleared in its finally block; EmcmsRequestHandler
    /// also clears it in its own finally, before control returns to the caller.
    /// </summary>
    [ObservableProperty] private bool _intercepting;

    #endregion

    #region EmbeddedViewAssignments
    // Implementation of the IContentWebViewClientHandler interface to allow ContentPage to access the ContentWebViewClientHandler callbacks
    public void AssignFormEditWebView(FormEditWebView formWebView) => _formEditWebView = formWebView;
    /// <summary>
    /// ExecuteJs does nothing and GetCurrentWebViewUrl returns null until this view is assigned, so
    /// script callbacks and owner-link inference depend on this call having been made.
    /// </summary>
    public void AssignContentWebView(ContentWebView contentWebView) => _contentWebView = contentWebView;
    /// <summary>
    /// Accepts the view but stores nothing, so registering a learning course view does not change
    /// which views this handler targets.
    /// </summary>
    public void AssignLearningCourseWebView(LearningCourseWebView learningCourseWebView){ }
    public void AssignQuestionnaireWebview(QuestionnaireWebView questionnaireWebView) => _questionnaireWebView = questionnaireWebView;
    #endregion

    #region Services and Dependencies
    /// <summary>
    /// Each service is resolved from the application's container when the handler is constructed;
    /// GetRequiredService throws if a service is not registered, so construction fails at that
    /// point. IFileService is the one exception, resolved on demand in AndroidServicesHandler.
    /// </summary>
    private readonly IAlertService _alertService = App.ServiceProvider.GetRequiredService<IAlertService>();
    private readonly IAppConfigurationService _appConfigurationService = App.ServiceProvider.GetRequiredService<IAppConfigurationService>();
    private readonly IAppInfo _appInfo = App.ServiceProvider.GetRequiredService<IAppInfo>();
    private readonly ICategoryService _categoryService = App.ServiceProvider.GetRequiredService<ICategoryService>();
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService = App.ServiceProvider.GetRequiredService<IContentDatabaseAccessService>();
    private readonly IContentService _contentService = App.ServiceProvider.GetRequiredService<IContentService>();
    private readonly IFileAccessService _fileAccessService = App.ServiceProvider.GetRequiredService<IFileAccessService>();
    private readonly IGroupingService _groupingService = App.ServiceProvider.GetRequiredService<IGroupingService>();
    private readonly IImageService _imageService = App.ServiceProvider.GetRequiredService<IImageService>();
    private readonly ILinkService _linkService = App.ServiceProvider.GetRequiredService<ILinkService>();
    private readonly INavigationService _navigationService = App.ServiceProvider.GetRequiredService<INavigationService>();
    private readonly IPopupService _popupService = App.ServiceProvider.GetRequiredService<IPopupService>();
    private readonly IQuestionnaireService _questionnaireService = App.ServiceProvider.GetRequiredService<IQuestionnaireService>();
    private readonly IQuestionnaireScoreService _questionnaireScoreService = App.ServiceProvider.GetRequiredService<IQuestionnaireScoreService>();
    private readonly IShareService _shareService = App.ServiceProvider.GetRequiredService<IShareService>();
    private readonly IViewedContentService _viewedContentService = App.ServiceProvider.GetRequiredService<IViewedContentService>();
    private readonly ILearningCourseNavigationService _learningCourseNavigationService = App.ServiceProvider.GetRequiredService<ILearningCourseNavigationService>();

    #endregion

    #region EmbeddedViewCalls
    /// <summary>
    /// Request handler for the Android platform. Checks and creates necessary directories and files.
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    private async Task AndroidServicesHandler()
    {
        // MAUI permission prompts have to be raised on the main thread, so the request is
        // marshalled there and its resulting status awaited.
        var results = await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            return await Permissions.RequestAsync<Permissions.StorageWrite>();
        });

        // Only a Granted status creates the external directory; Denied, Restricted or any other
        // status shows the storage alert. Nothing is returned to the caller, so the calling
        // handler continues either way.
        if (results == PermissionStatus.Granted)
        {
            App.ServiceProvider.GetRequiredService<IFileService>().CheckAndCreateExternalDirectory();
        }
        else
        {
            await _alertService.DisplayStoragePermissionError("Storage permission is required");
        }
    }

    /// <summary>
    /// Intercepts and processes a client request for different URL protocols.
    /// </summary>
    /// <param name="url">The URL of the request.</param>
    /// <returns>A boolean representing if the request was handled.</returns>
    public async Task<bool> InterceptClientRequest(string url, LinkContext ownerLink = null)
    {
        Console.WriteLine($"[DEBUG] InterceptClientRequest called with URL: {url}");
        
        // The parser splits the URL into protocol, action and query parameters; every handler
        // below reads its input from this single instance.
        var urlActionParserUtility = new UrlActionParserUtility(url);

        // A URL without a recognisable protocol is returned as unhandled before the guard is
        // checked, so it never blocks another request and is never blocked by one.
        if (urlActionParserUtility.RequestedProtocol is null)
        {
            Console.WriteLine($"[DEBUG] No protocol found in URL: {url}");
            return false;
        }

        Console.WriteLine($"[DEBUG] Protocol detected: {urlActionParserUtility.RequestedProtocol}");

        // Re-entrancy guard: while one URL is still being processed, any further URL is reported
        // as handled (true) and dropped, so a second tap cannot start a second navigation and the
        // web view does not load that URL either.
        if (Intercepting)
        {
            Console.WriteLine($"[DEBUG] Already intercepting, returning true");
            return true;
        }

        // Set only after the guard check and cleared in the finally block, so an exception or an
        // early return inside the switch still releases the guard.
        Intercepting = true;
        
        Console.WriteLine($"[DEBUG] Setting Intercepting = true, processing protocol: {urlActionParserUtility.RequestedProtocol}");

        try
        {
            // Each case decides the return value: true means the URL was consumed natively, false
            // lets the web view proceed with it. Several protocols ignore their handler's result
            // and always return true.
            switch (urlActionParserUtility.RequestedProtocol)
            {
                case "http":
                case "https":
                    Console.WriteLine($"[DEBUG] Launching browser for HTTP(S) URL: {url}");
                    // Web links open in the external browser and never navigate the embedded view.
                    await _shareService.LaunchBrowser(url);
                    return true;

                case "file":
                    // For file URLs (like audio files), let the WebView handle them normally
                    // This allows HTML5 audio/video elements to load local files
                    Console.WriteLine($"[DEBUG] File protocol, letting WebView handle: {url}");
                    return false;

                /* app */
                case "edivo":
                case "app":
                    Console.WriteLine($"[DEBUG] Processing app protocol with action: {urlActionParserUtility.Action}");
                    // AppRequestHandler returns false on every path, so app and edivo URLs are
                    // always passed back to the web view as unhandled after their action has run.
                    return await AppRequestHandler(urlActionParserUtility, ownerLink);

                /* category */
                case "category":
                    Console.WriteLine($"[DEBUG] Processing category protocol");
                    // CategoryRequestHandler's result is discarded; the URL counts as handled even
                    // when the category id does not parse.
                    await CategoryRequestHandler(urlActionParserUtility);
                    return true;

                /* content */
                case "content":
                    Console.WriteLine($"[DEBUG] Processing content protocol");
                    // One specific package and content id take a separate path: the loading popup
                    // is shown, the content handler runs and the popup is closed, all inside one
                    // main-thread call. Because ContentRequestHandler catches its own exceptions,
                    // the close still runs when the content lookup fails.
                    if (AppInfo.PackageName == "com.gallaro.fmscalculator" &&
                        urlActionParserUtility.Action == "7a38e373-b408-46a8-8cfe-13e2a2fbd4a9")
                    {
                        //for some reason the loading popup would not show up when navigating to the calculator unless we let the main thread run something first
                        await Microsoft.Maui.ApplicationModel.MainThread.InvokeOnMainThreadAsync(async () => 
                        {
                            _popupService.ShowPopup<LoadingPopUpPageViewModel>();
                            await ContentRequestHandler(urlActionParserUtility);
                            await _popupService.ClosePopupAsync();
                        });
                    }
                    else
                    {
                        await ContentRequestHandler(urlActionParserUtility);
                    }
                    return true;

                /* link */
                case "link":
                    Console.WriteLine($"[DEBUG] Processing link protocol");
                    // Unlike the other id-based handlers, the link handler's own result is
                    // returned, so a link that is missing, declined at the confirmation prompt or
                    // failing falls through to the web view.
                    return await LinkRequestHandler(urlActionParserUtility);

                /* image */
                case "image":
                    Console.WriteLine($"[DEBUG] Processing image protocol");
                    // ImageRequestHandler's false result is ignored; the URL is consumed even when
                    // no image matches.
                    await ImageRequestHandler(urlActionParserUtility);
                    return true;

                /* form */
                case "form":
                    Console.WriteLine($"[DEBUG] Processing form protocol");
                    // FormRequestHandler returns false on every path, so form URLs are handed back
                    // to the web view after any navigation has run.
                    return await FormRequestHandler(urlActionParserUtility);

                /* printform */
                case "printform":
                    Console.WriteLine($"[DEBUG] Processing print form protocol");
                    // Takes no data from the URL; it prints whatever form page is current.
                    await PrintFormRequestHandler();
                    return true;

                /* reviewset */
                case "reviewset":
                    Console.WriteLine($"[DEBUG] Processing review set protocol");
                    // reviewset is handled exactly like review, through LinkSetRequestHandler.
                    await LinkSetRequestHandler(urlActionParserUtility);
                    return true;

                /* emcms */
                case "emcms":
                    Console.WriteLine($"[DEBUG] Processing EMCMS protocol");
                    // The download or navigation runs first, and the same parameter is then parsed
                    // again to pick the return value. When it parses as true, the page is notified
                    // through a script call and the URL is consumed. When it is false, absent or
                    // not a valid bool, TryParse leaves the out value false and the web view
                    // receives the URL.
                    await EmcmsRequestHandler(urlActionParserUtility);
                    var parsedEmcmsBool = bool.TryParse(urlActionParserUtility.GetParameterValue("PreventNavigationAfterDownload"), out var requestedPreventNavigationAfterDownload);
                    if (requestedPreventNavigationAfterDownload == true)
                    {
                        ExecuteJs(JavaScriptFunctions.CallFunctionAfterDownload());
                    }
                    return requestedPreventNavigationAfterDownload;

                /* mailto: */
                case "mailto":
                    Console.WriteLine($"[DEBUG] Processing mailto protocol");
                    var emailUrl = urlActionParserUtility.Url;
                    if (!string.IsNullOrWhiteSpace(emailUrl))
                    {
                        string address;

                        if (emailUrl.StartsWith("mailto://"))
                        {
                            address = emailUrl.Split("mailto://")[1].Split('?')[0];
                        }
                        else if (emailUrl.StartsWith("mailto:"))
                        {
                            address = emailUrl.Split(':')[1].Split('?')[0];
                        }
                        else
                        {
                            address = emailUrl;
                        }
                        
                        // Subject and body come from the parsed Uri's query string, which
                        // HttpUtility decodes; a missing key yields null.
                        var uri = new Uri(emailUrl);
                        var queryParams = HttpUtility.ParseQueryString(uri.Query);
                        var subject = queryParams.Get("subject");
                        var body = queryParams.Get("body");
                        
                        await _shareService.ComposeEmailAsync([address], subject, body);
                    }
                    else
                    {
                        // A blank URL has no address to extract, so a generic error is shown and
                        // the URL is still reported as handled.
                        await MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            await _alertService.DisplayAlert("Error", "There was an error with your request.", "OK");
                        });
                    }
                    return true;

                /* tel: */
                case "tel":
                    Console.WriteLine($"[DEBUG] Processing telephone protocol");
                    var phoneUrl = urlActionParserUtility.Url;
                    if (!string.IsNullOrWhiteSpace(phoneUrl))
                    {
                        string number;
                        
                        if (phoneUrl.StartsWith("tel://"))
                        {
                            number = phoneUrl.Split("tel://")[1];
                        }
                        else if (phoneUrl.StartsWith("tel:"))
                        {
                            number = phoneUrl.Split(':')[1];
                        }
                        else
                        {
                            number = phoneUrl;
                        }
                        
                        _shareService.DialPhoneNumber(number);
                    }
                    else
                    {
                        await MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            await _alertService.DisplayAlert("Error", "There was an error with your request.", "OK");
                        });
                    }
                    return true;

                /* sms */
                case "sms":
                    Console.WriteLine($"[DEBUG] Processing SMS protocol");
                    // Unlike mailto, any query is left on the number: sms:123?body=x passes
                    // 123?body=x as the recipient, with an empty message body.
                    var smsUrl = urlActionParserUtility.Url;
                    if (!string.IsNullOrWhiteSpace(smsUrl))
                    {
                        string number;
                        
                        if (smsUrl.StartsWith("sms://"))
                        {
                            number = smsUrl.Split("sms://")[1];
                        }
                        else if (smsUrl.StartsWith("sms:"))
                        {
                            number = smsUrl.Split(':')[1];
                        }
                        else
                        {
                            number = smsUrl;
                        }
                        
                        _shareService.ComposeSms(string.Empty, [number]);
                    }
                    else
                    {
                        await MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            await _alertService.DisplayAlert("Error", "There was an error with your request.", "OK");
                        });
                    }
                    return true;

                /* review: */
                case "review":
                    Console.WriteLine($"[DEBUG] Processing review protocol");
                    // ReviewRequestHandler always returns false, but the review URL is consumed
                    // here regardless.
                    await ReviewRequestHandler(urlActionParserUtility);
                    return true;

                default:
                    // Let unknown protocols through to WebView
                    Console.WriteLine($"[DEBUG] Unknown protocol: {urlActionParserUtility.RequestedProtocol}, letting WebView handle");
                    return false;
            }
        }
        catch (Exception ex)
        {
            // Anything thrown outside a handler's own try blocks ends here and is only logged, for
            // example a failure to build the Uri in the mailto case. Returning false hands the URL
            // back to the web view.
            Console.WriteLine($"[ERROR] Error in InterceptClientRequest: {ex.Message}");
            Console.WriteLine($"[ERROR] Stack trace: {ex.StackTrace}");
            return false;
        }
        finally
        {
            // Runs after each return inside the try, including the early true returns, so the
            // guard is always released for the next URL.
            Intercepting = false;
            Console.WriteLine($"[DEBUG] Setting Intercepting = false");
        }
    }

    #region Protocol Handlers

    /// <summary>
    /// Handles a request with the app or edivo protocol.
    /// </summary>
    /// <param name="urlActionParserUtility">The UrlActionParserUtility instance containing the request details.</param>
    private async Task<bool> AppRequestHandler(UrlActionParserUtility urlActionParserUtility, LinkContext ownerLink = null)
    {
        // On Android builds, each handler first requests storage permission and makes sure the
        // external directory exists, before it parses anything. A denial shows an alert, but the
        // action still runs.
        if (BuildConditions.AndroidBuild)
            await AndroidServicesHandler();

        try
        {
            Console.WriteLine($"[DEBUG] AppRequestHandler processing action: {urlActionParserUtility.Action}");

            // Actions match the exact string, case-sensitively; unknown names and the listed but
            // unimplemented ones fall to the logging default at the end.
            switch (urlActionParserUtility.Action)
            {
                case "BeginCourse":
                    // BeginCourse starts only when the content view is assigned and has a
                    // navigation object; otherwise nothing happens.
                    if (_contentWebView?.Navigation != null)
                    {
                        await MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            await _navigationService.BeginCourseNavigationHandler();
                        });
                    }
                    break;

                case "BeginQuestionnaire":
                    if (_questionnaireWebView is not null)
                    {
                        await MainThread.InvokeOnMainThreadAsync(async () => 
                        {
                            await _questionnaireWebView.BeginQuestionnaire();
                        });
                    }
                    break;

                case "ExportWebViewFormDataToCsv":
                    // The whole export runs on the main thread because it shows a PII alert and
                    // opens the mail composer. Any exception inside it surfaces through this await
                    // into the catch below.
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        var exportFilename = urlActionParserUtility.GetParameterValue("filename");
                        var exportHeaderRow = urlActionParserUtility.GetParameterValue("headerData");
                        var exportDataRow = urlActionParserUtility.GetParameterValue("rowData");

                        // Requires a filename with an extension: the name before the last dot
                        // becomes the subject suffix, so report.csv gives report. A filename
                        // without a dot makes LastIndexOf return -1, Substring throws, and the
                        // error alert appears.
                        if (exportFilename != null )
                        {
                            var periodIndex = exportFilename.LastIndexOf('.');
                            var name = exportFilename.Substring(0, periodIndex);
                            var csvFilePathStorageLocation = _fileAccessService.CombinePaths(_fileAccessService.StorageLocation, exportFilename);

                            // Declining the PII warning returns from the lambda before anything is
                            // written or sent.
                            if (await _alertService.DisplayPiiWarningAlert("Export") is false) return;

                            //Write the file to the storage location for the email attachement 
                            var csvFileMemoryStream = _fileAccessService.CreateAndReplaceFile(exportFilename);

                            // Disposing the writer flushes both lines into the stream returned by
                            // CreateAndReplaceFile and closes it before the move below reads from
                            // StorageLocation/filename.
                            await using (var writer = new StreamWriter(csvFileMemoryStream))
                            {
                                await writer.WriteLineAsync(exportHeaderRow);
                                await writer.WriteLineAsync(exportDataRow);
                            }

                            //Store the file in the content directory so the user can access exported documents when offline
                            var settings = await _appConfigurationService.GetDefaultAppConfigurationAsync();
                            // The destination folder is
                            // StorageLocation/FileKey-without-extension/Assets of the default
                            // configuration, which is also the path the attachment points at.
                            var contentEnvironment = _fileAccessService.CombinePaths
                                (
                                    _fileAccessService.StorageLocation, 
                                    _fileAccessService.GetFilePathWithoutExtension(settings.FileKey),
                                    "Assets"
                                );
                            
                            var contentEnvironmentCsvFilePath = _fileAccessService.CombinePaths(contentEnvironment, exportFilename);
                            
                            // An older export with the same name is deleted first so the move
                            // lands on a free path. The attachment then refers to the moved copy,
                            // not to the first location.
                            if (_fileAccessService.FileExists(contentEnvironmentCsvFilePath)) _fileAccessService.DeleteFile(contentEnvironmentCsvFilePath);
                            _fileAccessService.MoveFile(csvFilePathStorageLocation, contentEnvironmentCsvFilePath);

                            // For an app named Demo and a file named report.csv, the subject reads
                            // Demo - report.
                            var emailSubject = _appInfo.Name + " - " + name;
                            var emailBody = "This email was generated from the " + _appInfo.Name + " mobile application.";

                            EmailAttachment[] emailAttachments = { new(contentEnvironmentCsvFilePath) };

                            // No recipients are set, so the user chooses them in the mail
                            // composer.
                            await _shareService.ComposeEmailAsync([], emailSubject, emailBody, emailAttachments);
                        }
                    });
                    break;

                case "GetCompletedQuestionnaires":
                    // The callback name comes from the page and is spliced into script, so it must
                    // pass IsJsFunctionName; a missing or invalid name ends the action silently.
                    string callback1 = urlActionParserUtility.GetParameterValue("callback");
                    if (!IsJsFunctionName(callback1)) break;
                    
                    var completedQuestionnaires = await _questionnaireScoreService.GetAllHighestRecordedQuestionnaireScoresAsync();
                    
                    var questionnaires = await _questionnaireService.GetAllQuestionnairesAsync();

                    // Cross-join of scores and questionnaires that keeps each id whose score is at
                    // or above that questionnaire's passing score. A score of 70 against a passing
                    // score of 70 counts; 69 does not. Questionnaires with no recorded score never
                    // appear.
                    var passedValues = 
                        from row in completedQuestionnaires
                        from row2 in questionnaires
                        where row.QuestionnaireId == row2.QuestionnaireId && row.Score >= row2.QuestionnairePassingScore
                        select row.QuestionnaireId;

                    var passedJsonString = JsonConvert.SerializeObject(passedValues);

                    // The serialised id array is wrapped in single quotes, so the callback
                    // receives one JSON string, as in cb('["id1"]'), which the page parses itself.
                    var completeJsonCallback = callback1 + "('" + passedJsonString + "');";

                    ExecuteJs(completeJsonCallback);
                    break;

                case "GetQuestionnaireStateJsonWithCallback":
                    string callback2 = urlActionParserUtility.GetParameterValue("callback");
                    if (!IsJsFunctionName(callback2)) break;
                    // Built by hand as a JavaScript array literal, not as JSON. Single quotes and
                    // the trailing comma after each object are valid because the text is evaluated
                    // as script, never parsed as JSON.
                    string questionnaireJsonString = "[";

                    var questionnaires1 = await _questionnaireService.GetAllQuestionnairesAsync();

                    foreach (var questionnaire in questionnaires1)
                    {
                        QuestionnaireState state = await _questionnaireService.GetQuestionnaireStateAsync(questionnaire);
                        // A questionnaire without a recorded score gets an empty string for score,
                        // since the null-conditional yields null inside the interpolation.
                        var score = await _questionnaireScoreService.GetHighestRecordedQuestionnaireScoreByQuestionnaire(questionnaire.QuestionnaireId);

                        questionnaireJsonString += "{";
                        questionnaireJsonString += $"'id' : '{questionnaire.QuestionnaireId}',";
                        questionnaireJsonString += $"'state' : '{state.ToString().ToLower()}',";
                        questionnaireJsonString += $"'score' : '{score?.Score.ToString(CultureInfo.InvariantCulture).ToLower()}',";
                        // The overall score is fetched again for every questionnaire and repeated
                        // in each object. With no questionnaires, the callback receives an empty
                        // array.
                        questionnaireJsonString += $"'overall' : '{ (await _questionnaireScoreService.GetOverallExamsScore()).ToString(CultureInfo.InvariantCulture).ToLower() }',";
                        questionnaireJsonString += "},";
                    }

                    questionnaireJsonString += "]";

                    string completeQuestionStateCallback = callback2 + "(" + questionnaireJsonString + ");";
                    ExecuteJs(completeQuestionStateCallback);
                    break;

                case "GetViewedStatesJsonWithCallback":
                    var jsjonCallback = urlActionParserUtility.GetParameterValue("callback");
                    if (!IsJsFunctionName(jsjonCallback)) break;
                    // Produces one array with categories first and then tracked links, told apart
                    // by the type field. Like the questionnaire list, it is a script literal with
                    // trailing commas.
                    var jsonString = "[";

                    var categories = await _categoryService.GetAsync();

                    // A null category list is treated as empty, so the array still closes
                    // properly.
                    foreach (var category in categories ?? [])
                    {
                        var status = await _viewedContentService.GetCategoryViewedStatus(category);

                        jsonString += "{";
                        jsonString += $"\"id\": \"{category.CategoryId}\",";
                        jsonString += $"\"order\": \"{category.CategoryOrder}\",";
                        // Complete is reported as Viewed, so the page never sees the Complete
                        // status.
                        jsonString += $"\"state\": \"{((status == ViewedContentStatus.Complete) ? ViewedContentStatus.Viewed : status)}\",";
                        // Titles go through SerializeObject, which adds the quotes and escapes any
                        // quotes or backslashes inside them, whereas ids, orders and states are
                        // interpolated as they are.
                        jsonString += $"\"text\": {JsonConvert.SerializeObject(category.CategoryTitle ?? string.Empty)},";
                        jsonString += "\"type\": \"category\",";
                        jsonString += "},";
                    }

                    var links = await _linkService.GetAllTrackedLinksAsync();

                    foreach (var link in links)
                    {
                        var childRootLinks = await _linkService.GetRootLinksAsync(link);
                        // A null child list compares as false, so hasChildren is true only for a
                        // non-null list with at least one entry.
                        bool hasChildren = childRootLinks?.Count > 0;

                        var status = await _viewedContentService.GetLinkViewedStatus(link);

                        jsonString += "{";
                        jsonString += $"\"id\": \"{link.LinkId}\",";
                        jsonString += "\"children\": \"" + hasChildren.ToString().ToLower() + "\",";
                        jsonString += $"\"order\": \"{link.LinkOrder}\",";
                        jsonString += $"\"parent\": \"{link.LinkParentId}\",";
                        jsonString += $"\"state\": \"{((status == ViewedContentStatus.Complete) ? ViewedContentStatus.Viewed : status)}\",";
                        jsonString += $"\"text\": {JsonConvert.SerializeObject(link.LinkText ?? string.Empty)},";
                        jsonString += "\"type\": \"link\",";
                        jsonString += "},";
                    }

                    jsonString += "]";

                    var completeJsonCallback1 = jsjonCallback + "(" + jsonString + ");";
                    ExecuteJs(completeJsonCallback1);
                    break;

                case "SetLastActiveContentAsViewed":
                    LinkContext nextCtx;

                    // Without an owner link from the caller, the link is inferred from the content
                    // view's current URL; if that fails too, the handler is still called, with
                    // null.
                    if (ownerLink is null)
                        ownerLink = await ResolveOwnerLinkFromCurrentWebViewAsync();

                    App.ServiceProvider.GetRequiredService<ViewModelBase>().SetLastActiveContentAsViewedHandler(ownerLink);
                    break;

                case "SetLastActiveContentAsViewedAndGetNextContent":
                    nextCtx = ownerLink;

                    if (nextCtx is null)
                    {
                        var inferredNextCtx = await ResolveOwnerLinkFromCurrentWebViewAsync();
                        nextCtx = inferredNextCtx;
                    }

                    // Runs only when an owner link was given or could be inferred; with neither,
                    // the action does nothing.
                    if (nextCtx is not null)
                    {
                        await MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            // The existing record is written back first. Then a record marked
                            // complete is written; it keeps the existing id, link id and
                            // completion date when a record exists, and otherwise gets a new id,
                            // the context's link id and the current UTC time.
                            var status = await _viewedContentService.GetViewedContentForLink(nextCtx.Link);
                            await _viewedContentService.AddOrUpdateViewedContentAsync(status);
                            await _viewedContentService.AddOrUpdateViewedContentAsync(new ViewedContent
                            {
                                ViewedContentId = status?.ViewedContentId ?? Guid.NewGuid(),
                                LinkId = status?.LinkId ?? nextCtx.Link.LinkId,
                                ViewedContentIsComplete = true,
                                DateCompleted = status?.DateCompleted ?? DateTime.UtcNow
                            });

                            // Re-render parent menu so categories reflect immediately
                            if (Microsoft.Maui.Controls.Application.Current?.Windows[0].Page is FlyoutPageBase flyoutbase
                                && flyoutbase.Flyout is FlyoutPageMenu menu
                                && menu.BindingContext is FlyoutPageMenuViewModel vm)
                            {
                                // The menu is refreshed only when the first window's page is a
                                // FlyoutPageBase whose flyout is a FlyoutPageMenu bound to its
                                // view model; with any other root page this step is skipped.
                                vm.RaiseViewStatusUpdatedForAllCategories();
                            }

                            // Forward navigation starts only after both writes have completed, so
                            // the completed state is stored before the next page is shown.
                            await _learningCourseNavigationService.Forward(nextCtx);
                        });
                    }
                    break;

                case "GoBackInNavigationStack":
                    {
                        // Back navigation runs only with a given or inferred context. The inner
                        // and outer breaks both leave the switch, so a missing context ends the
                        // action silently.
                        var backCtx = ownerLink;

                        if (backCtx is null)
                        {
                            var inferredBackCtx = await ResolveOwnerLinkFromCurrentWebViewAsync();
                            backCtx = inferredBackCtx;
                        }

                        if (backCtx is not null)
                        {
                            await MainThread.InvokeOnMainThreadAsync(async () =>
                            {
                                await _learningCourseNavigationService.Back(backCtx);
                            });
                            break;
                        }
                    }
                    break;

                case "LoadHelpPage":
                    // Queued on the main thread without waiting, so the handler returns before the
                    // welcome page is shown.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        _navigationService.WelcomePageNavigationHandler();
                    });
                    break;

                case "SetLastActiveContentAsViewedAndLoadHelpPage":
                    {
                        var helpCtx = ownerLink;

                        if (helpCtx is null) 
                        {
                            var inferredHelpCtx = await ResolveOwnerLinkFromCurrentWebViewAsync();
                            helpCtx = inferredHelpCtx;
                        }

                        if (helpCtx is not null)
                        {
                            // Unlike SetLastActiveContentAsViewed, this action does nothing at all
                            // when no context is found: neither the viewed mark nor the help page
                            // happens.
                            App.ServiceProvider.GetRequiredService<ViewModelBase>().SetLastActiveContentAsViewedHandler(helpCtx);
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                _navigationService.WelcomePageNavigationHandler();
                            });
                        }
                        break;
                    }

                case "LoadLearningCourseCompletionPage":
                case "OpenCourseCompletionPage":
                    // Two action names share the completion page, which is awaited without any
                    // main-thread dispatch.
                    await _navigationService.CompletionPageNavigationHandler();
                    break;

                case "OpenPhotoSelector":
                    var photoId = urlActionParserUtility.GetParameterValue("PhotoId");
                    // The photo id is serialised into a quoted, escaped JavaScript string, so it
                    // can be spliced straight into the setFormPhoto and removeFormPhoto calls. A
                    // missing id becomes an empty string.
                    var photoIdJs = JsonConvert.SerializeObject(photoId ?? string.Empty);
                    // A missing or unparsable AllowDestroyOption leaves the remove option off.
                    bool.TryParse(urlActionParserUtility.GetParameterValue("AllowDestroyOption"), out var allowDestroyOption);

                    await FormPhotoUtility.SelectAndExecutePhotoSelectionActionsWithPermissions(
                        FormPage.CurrentInstance,
                        allowDestroyOption,
                        async () =>
                        {
                            var photoResult = await FormPhotoUtility.TakeNewPhoto();
                            if (photoResult != null)
                            {
                                // Single quotes are escaped, and the path's backslashes become
                                // forward slashes, because both values are embedded in
                                // single-quoted script literals.
                                var base64DataUrl = photoResult.Base64DataUrl.Replace("'", "\\'");
                                var filePath = photoResult.FilePath.Replace("\\", "/").Replace("'", "\\'");
                                await _formEditWebView.EvaluateJavaScriptAsync($"setFormPhoto({photoIdJs}, '{base64DataUrl}', '{filePath}')");
                            }
                        },
                        async () =>
                        {
                            var photoResult = await FormPhotoUtility.SelectNewPhoto();
                            if (photoResult != null)
                            {
                                var base64DataUrl = photoResult.Base64DataUrl.Replace("'", "\\'");
                                var filePath = photoResult.FilePath.Replace("\\", "/").Replace("'", "\\'");
                                await _formEditWebView.EvaluateJavaScriptAsync($"setFormPhoto({photoIdJs}, '{base64DataUrl}', '{filePath}')");
                            }
                        },
                        () =>
                        {
                            // The removal script is started without awaiting, and the callback
                            // completes at once.
                            _formEditWebView.EvaluateJavaScriptAsync("removeFormPhoto(" + photoIdJs + ")");
                            return Task.CompletedTask;
                        },
                        async () =>
                        {
                            // The last callback reports refused permissions, so neither taking nor
                            // selecting a photo is offered.
                            await _alertService.DisplayAlert("Permissions Denied", "Unable to take or select photos.", "OK");
                        });
                    break;

                case "CreateCommandCoinLog":
                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        _navigationService.CommandCoinCreationPageNavigationHandler();
                    });
                    break;

                case "OpenCommandCoinLog":
                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        _navigationService.CommandCoinTabbedPageNavigationHandler();
                    });
                    break;

                case "LoadFMSCalculator":
                    // Default calculator parameters are loaded and awaited before the page is
                    // pushed on the main thread.
                    await App.ServiceProvider.GetRequiredService<FmsCalculator.Services.IFmsBootService>().LoadDefaultParameters();
                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        _navigationService.FmsCalculatorPageNavigationHandler();
                    });
                    break;

                case "ReturnToInitializationSelection":
                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        _navigationService.InitializationSelectionPageNavigationHandler();
                    });
                    break;

                case "SetAndroidTheme":
                    if (BuildConditions.AndroidBuild)
                    {
                        //https://learn.microsoft.com/en-us/dotnet/maui/user-interface/app-fundamentals/theming-legacy?view=net-maui-8.0
                        var requestedTheme = AppInfo.RequestedTheme;
                        // The AppTheme name is lowercased into a CSS class: light, dark or
                        // unspecified.
                        var currentThemeCssClass = requestedTheme.ToString().ToLower();

                        ExecuteJs(JavaScriptFunctions.SetAndroidWebviewTheme(currentThemeCssClass));
                    }
                    break;

                case "OpenOccupationSearch":
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await _navigationService.MocSelectionPageNavigationHandler();
                    });

                    break;

                case "LoadSearchPage":
                    var queryString = urlActionParserUtility.GetParameterValue("Query");
                    // Without a Query parameter nothing happens; with one, the matching links are
                    // shown in a list titled Search Results.
                    if (queryString != null)
                    {
                        var titleParameters = new NavigationParameter()
                        {
                            ContentPageTitle = "Search Results",
                        };

                        var searchLinks = await _linkService.SearchAsync(queryString);
                        _navigationService.LinkListPageNavigationHandler(searchLinks, titleParameters);
                    }
                    break;

                case "SaveFormValues":
                    var valuesJson = urlActionParserUtility.GetParameterValue("Values");
                    // The values arrive URL-encoded and are decoded once. The form edit view then
                    // saves them on its UI thread, and that save is not awaited here.
                    valuesJson = UrlDecodeUtility.Decode(valuesJson);

                    ContentWebView.InvokeOnUIThread(async () =>
                    {
                        await _formEditWebView.SaveFormValues(valuesJson);
                    });
                    break;

                case "ValidationResults":
                    var validationResults = urlActionParserUtility.GetParameterValue("Results");
                    ContentWebView.InvokeOnUIThread(async () =>
                    {
                        // With no results, the page is asked for its form values through a script
                        // call; otherwise the decoded results are shown as the form's error
                        // message.
                        if (string.IsNullOrEmpty(validationResults))
                        {
                            _formEditWebView.EvaluateJsOnWebView(JavaScriptFunctions.GetFormValues());
                        }
                        else
                        {
                            await _formEditWebView.DisplayFormErrorMessage(UrlDecodeUtility.Decode(validationResults));
                        }
                    });
                    break;

                /*emcms*/
                case "DownloadAllConfigurations":
                    var currentGrouping = await _groupingService.GetGroupingAsListAsync();
                    // A grouping id is passed only when exactly one grouping exists; none, several
                    // or a null list give Guid.Empty.
                    Guid groupingId = currentGrouping?.Count == 1 ? currentGrouping.First().GroupingId : Guid.Empty;

                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        _navigationService.AppConfigurationManagerPageNavigationHandler(groupingId, null, true);
                    });
                    break;

                // These names are recognised, but, like unknown actions, they are only logged.
                case "CloseRoleSelection":
                case "DoNativeBackButton":
                case "LoadVideo":
                case "LoadSecondaryInterface":
                case "LoadSingleLinkPage":
                case "LoadEmergencyPage":
                case "LoadEmptyNotesPage":
                case "AddFeedback":
                case "LogVideoPlayTime":
                case "LoadLearningCourseInfoPage":
                case "LoadConfigurationSelectionView":
                case "LoadQuestionnaireResultPage":
                case "CloseTutorials":
                case "LoadMainCategoryPage":
                case "MarkAllContentAsViewed":
                case "ClearAllViewedContent":
                case "LoadQuestionnaire":
                case "LoadQuestionPage":
                case "LoadSettingsPage":
                case "ShowFavorites":
                case "ClearAllCachedDocuments":
                case "LoadDocument":
                case "ViewDocumentAtLocation":
                case "DeleteDocumentAtLocation":
                case "ReturnFormIsDirtyResult":
                case "ExecuteSqlForResult":
                case "LoadFormValues":
                case "LoadPendingCategory":
                case "PopCurrentInterface":
                case "CacheAndDisplayContentDoc":
                case "RePrintCompletionCertificate":
                case "RecordDeviceType":
                case "IsTopOfStack":
                case "SendCourseCompletion":
                case "ResendCourseCompletion":
                case "FetchCategoryContent":
                case "RecordLastAudioPlayerTimestamp":
                case "GetLastAudioPlayerTimestamp":
                case "LoadUrl":
                case "ToggleCategoryMenu":
                case "SaveRoleSelectionAndAccept":
                case "RemoveContentFromFavorites":
                case "LoadFirstContentOfFirstCategory":
                case "SaveRoleSelection":
                case "RefreshContentLinkProperties":
                case "DismissPopUp":
                case "LoadGlossary":
                case "SaveContentToFavorites":
                case "AlertNavigationPreventionForItem":
                case "PrintCourseCompletionCertificate":
                case "LoadRoleSelectionView":
                case "LoadFirstCategoryTopContent":
                case "SetLastActiveContentAsViewedAndRecordAssesmentScore":
                case "SetPreTestPassed":
                case "OpenGlossaryTerm":
                case "LoadImage":
                default:
                    Console.WriteLine($"[DEBUG] Unhandled app action: {urlActionParserUtility.Action}");
                    break;
            }
        }
        catch (Exception e)
        {
            // Debug builds show the exception message and stack trace; other builds show a generic
            // message. The handlers below close with the same pattern.
            string errorMessage = BuildConditions.DebugBuild
                            ? $"Exception: {e.Message}\nStack Trace:\n{e.StackTrace}"
                            : "Please contact support.";

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await _alertService.DisplayAlert("Error", errorMessage, "OK");
            });
        }

        return false;
    }

    /// <summary>
    /// Handles a request with the category protocol.
    /// </summary>
    /// <param name="urlActionParserUtility">The UrlActionParserUtility instance containing the request details.</param>
    private async Task<bool> CategoryRequestHandler(UrlActionParserUtility urlActionParserUtility)
    {
        if (BuildConditions.AndroidBuild)
            await AndroidServicesHandler();

        try
        {
            // The action must be a category Guid; any other text is ignored without an alert.
            if (Guid.TryParse(urlActionParserUtility.Action, out var categoryId))
            {
                var targetCategory = await _categoryService.GetByCategoryIdAsync(categoryId);

                // A Title parameter overrides the category title. Modal is true only when its
                // value parses as the bool true, so a missing or malformed value gives a normal
                // push.
                NavigationParameter parameters = new()
                {
                    ContentPageTitle = urlActionParserUtility.GetParameterValue("Title") ?? targetCategory?.CategoryTitle,
                    ModalPage = bool.TryParse(urlActionParserUtility.GetParameterValue("Modal"), out var modalPageParsed) && modalPageParsed
                };

                // A missing category, or one with a null root-link list, ends without an alert.
                if (targetCategory?.RootLinks != null)
                {
                    // Only the first root link is loaded, and only when there is at least one; it
                    // decides the single-link case below.
                    var rootLink = targetCategory.RootLinks.Count > 0
                        ? await _linkService.GetLinkAsync(targetCategory.RootLinks[0].LinkId)
                        : null;

                    switch (targetCategory.RootLinks.Count)
                    {
                        // More than one root link opens a link list. Exactly one with a loaded
                        // link opens its content directly, and nothing is shown if that link has
                        // no content. Zero root links, or one whose link could not be loaded,
                        // shows the error alert.
                        case > 1:
                            await MainThread.InvokeOnMainThreadAsync(() =>
                            {
                                _navigationService.LinkListPageNavigationHandler(targetCategory.RootLinks, parameters);
                            });
                            break;

                        case 1 when rootLink is not null:
                            var targetContent = await _contentService.GetContentByLinkIdAsync(rootLink.LinkId);
                            if (targetContent != null)
                            {
                                await MainThread.InvokeOnMainThreadAsync(async () =>
                                {
                                    await _navigationService.ContentTypeNavigationHandler(targetContent, parameters);
                                });
                            }
                            
                            break;

                        default:
                            await MainThread.InvokeOnMainThreadAsync(async () =>
                            {
                                await _alertService.DisplayAlert("Error", $"Unable to find content related to {targetCategory.CategoryTitle}", "OK");
                            });
                            break;
                    }
                }
            }
        }
        catch (Exception e)
        {
            string errorMessage = BuildConditions.DebugBuild
                            ? $"Exception: {e.Message}\nStack Trace:\n{e.StackTrace}"
                            : "Please contact support.";

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await _alertService.DisplayAlert("Error", errorMessage, "OK");
            });
        }

        return false;
    }

    /// <summary>
    /// Handles a request with the content protocol.
    /// </summary>
    /// <param name="urlActionParserUtility">The UrlActionParserUtility instance containing the request details.</param>
    private async Task<bool> ContentRequestHandler(UrlActionParserUtility urlActionParserUtility)
    {
        if (BuildConditions.AndroidBuild)
            await AndroidServicesHandler();

        try
        {
            // The action is a content Guid. A missing record throws, so the shared catch reports
            // it, which in non-debug builds is the generic support message.
            if (Guid.TryParse(urlActionParserUtility.Action, out var contentId))
            {
                var targetContent = await _contentService.GetContentAsync(contentId);

                if (targetContent == null)
                {
                    throw new Exception($"Unable to find content related to {contentId}");
                }

                var parameters = new NavigationParameter()
                {
                    ContentPageTitle = urlActionParserUtility.GetParameterValue("Title") ?? string.Empty,
                    ModalPage = bool.TryParse(urlActionParserUtility.GetParameterValue("Modal"), out var modalPageParsed) && modalPageParsed
                };

                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await _navigationService.ContentTypeNavigationHandler(targetContent, parameters);
                });
            }
        }
        catch (Exception e)
        {
            string errorMessage = BuildConditions.DebugBuild
                            ? $"Exception: {e.Message}\nStack Trace:\n{e.StackTrace}"
                            : "Please contact support.";

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await _alertService.DisplayAlert("Error", errorMessage, "OK");
            });
        }

        return false;
    }

    /// <summary>
    /// Handles a request with the link protocol.
    /// </summary>
    /// <param name="urlActionParserUtility">The UrlActionParserUtility instance containing the request details.</param>
    private async Task<bool> LinkRequestHandler(UrlActionParserUtility urlActionParserUtility)
    {
        if (BuildConditions.AndroidBuild)
            await AndroidServicesHandler();

        try
        {
            if (Guid.TryParse(urlActionParserUtility.Action, out var linkId))
            {
                var targetLink = await _linkService.GetLinkAsync(linkId);

                // Parameters are built before the null check, and the title falls back to the link
                // text.
                NavigationParameter parameters = new()
                {
                    ContentPageTitle = urlActionParserUtility.GetParameterValue("Title") ?? targetLink?.LinkText,
                    ModalPage = bool.TryParse(urlActionParserUtility.GetParameterValue("Modal"), out var modalPageParsed) && modalPageParsed
                };

                if (targetLink is null) return false;

                // A link with a confirmation message asks the user first; declining returns false,
                // so the URL goes back to the web view unconsumed.
                if (string.IsNullOrWhiteSpace(targetLink.LinkNavigationConfirmMessage) == false)
                {
                    if (!await _alertService.DisplayNavigationConfirmationAlert(targetLink.LinkNavigationConfirmMessage))
                    {
                        return false;
                    }
                }

                Content targetContent = await _contentService.GetContentByLinkIdAsync(linkId);

                // A link without content of its own is opened through parent-link navigation
                // instead.
                if (targetContent is null)
                {
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await _navigationService.ParentLinkNavigationHandler(targetLink, parameters);
                    });
                    return true;
                }

                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await _navigationService.ContentTypeNavigationHandler(targetContent, parameters);
                });
                return true;
            }
        }
        catch (Exception e)
        {
            string errorMessage = BuildConditions.DebugBuild
                            ? $"Exception: {e.Message}\nStack Trace:\n{e.StackTrace}"
                            : "Please contact support.";

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await _alertService.DisplayAlert("Error", errorMessage, "OK");
            });
        }

        return false;
    }

    /// <summary>
    /// Handles a request with the image protocol.
    /// </summary>
    /// <param name="urlActionParserUtility">The UrlActionParserUtility instance containing the request details.</param>
    private async Task<bool> ImageRequestHandler(UrlActionParserUtility urlActionParserUtility)
    {
        if (BuildConditions.AndroidBuild)
            await AndroidServicesHandler();

        try
        {
            if (Guid.TryParse(urlActionParserUtility.Action, out var imageId))
            {
                // Navigation happens only when both the image and its source exist; otherwise the
                // request ends silently.
                var image = await _imageService.GetImageAsync(imageId);

                if (image?.ImageSource != null)
                {
                    await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        _navigationService.ImagePageNavigationHandler(image.ImageSource);
                    });
                }
            }
        }
        catch (Exception e)
        {
            string errorMessage = BuildConditions.DebugBuild
                            ? $"Exception: {e.Message}\nStack Trace:\n{e.StackTrace}"
                            : "Please contact support.";

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await _alertService.DisplayAlert("Error", errorMessage, "OK");
            });
        }

        return false;
    }

    /// <summary>
    /// Handles a request with the form protocol.
    /// </summary>
    /// <param name="urlActionParserUtility">The UrlActionParserUtility instance containing the request details.</param>
    private async Task<bool> FormRequestHandler(UrlActionParserUtility urlActionParserUtility)
    {
        if (BuildConditions.AndroidBuild)
            await AndroidServicesHandler();

        try
        {
            if (Guid.TryParse(urlActionParserUtility.Action, out var targetContentTargetId))
            {
                // The action here is a target id rather than a content id. Only content whose type
                // equals FORM, compared case-sensitively, is opened, and it opens with default
                // navigation parameters.
                var targetContent = await _contentService.GetContentByTargetIdAsync(targetContentTargetId);

                if (targetContent is not null && targetContent.ContentType == "FORM")
                {
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await _navigationService.ContentTypeNavigationHandler(targetContent);
                    });
                }
            }
        }
        catch (Exception e)
        {
            string errorMessage = BuildConditions.DebugBuild
                            ? $"Exception: {e.Message}\nStack Trace:\n{e.StackTrace}"
                            : "Please contact support.";

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await _alertService.DisplayAlert("Error", errorMessage, "OK");
            });
        }

        return false;
    }

    /// <summary>
    /// Handles a request to print a form
    /// </summary>
    private async Task PrintFormRequestHandler()
    {
        try
        {
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                // Dispatched to the main thread and then through FormPage's own UI-thread helper,
                // where the current form page instance runs its print command with a null
                // argument.
                FormPage.InvokeOnUIThread(() => FormPage.CurrentInstance.PrintCommand.Execute(null));
            });
        }
        catch (Exception e)
        {
            string errorMessage = BuildConditions.DebugBuild
                ? $"Exception: {e.Message}\nStack Trace:\n{e.StackTrace}"
                : "An error occurred while processing the print request.";

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await _alertService.DisplayAlert("Error", errorMessage, "OK");
            });
        }
    }

    /// <summary>
    /// Handles a request with the review protocol.
    /// </summary>
    /// <param name="urlActionParserUtility">The UrlActionParserUtility instance containing the request details.</param>
    private async Task<bool> ReviewRequestHandler(UrlActionParserUtility urlActionParserUtility)
    {
        if (BuildConditions.AndroidBuild)
            await AndroidServicesHandler();
        
        try
        {
            if (Guid.TryParse(urlActionParserUtility.Action, out var linkId))
            {
                var targetLink = await _linkService.GetLinkAsync(linkId);
                // The title falls back to the link text; when both are null, the page title is
                // just the Review prefix.
                var title = urlActionParserUtility.GetParameterValue("Title") ?? targetLink?.LinkText;
                // Review pages always open modally with the course navigation hidden.
                NavigationParameter parameters = new()
                {
                    ContentPageTitle = "Review - " + title,
                    ModalPage = true,
                    HideCourseNavigation = true
                };
                
                Content targetContent = await _contentService.GetContentByLinkIdAsync(linkId);
                    
                // Both the link and its content have to exist; otherwise nothing is shown.
                if (targetLink == null || targetContent == null)
                {
                    return false;
                }
                
                await MainThread.InvokeOnMainThreadAsync(() =>
                {
                    // The navigation call is started inside the main-thread callback without being
                    // awaited, and false is returned in every case.
                    _navigationService.ContentTypeNavigationHandler(targetContent, parameters);
                });
                return false;
            }
        }
        catch (Exception e)
        {
            string errorMessage = BuildConditions.DebugBuild
                ? $"Exception: {e.Message}\nStack Trace:\n{e.StackTrace}"
                : "Please contact support.";
                
            await _alertService.DisplayAlert("Error", errorMessage, "OK");
        }
        
        return false;
    }

    /// <summary>
    /// Handles a request with the reviewset protocol
    /// </summary>
    /// <param name="urlActionParserUtility">The UrlActionParserUtility instance containing the request details.</param>
    private async Task<bool> LinkSetRequestHandler(UrlActionParserUtility urlActionParserUtility)
    {
        return await ReviewRequestHandler(urlActionParserUtility);
    }

    /// <summary>
    /// Handles a request with the emcms protocol.
    /// </summary>
    /// <param name="urlActionParserUtility">The UrlActionParserUtility instance containing the request details.</param>
    private async Task EmcmsRequestHandler(UrlActionParserUtility urlActionParserUtility)
    {
        try
        {
            var title = urlActionParserUtility.GetParameterValue("Title");
            // Parsed here for the prepare step below; InterceptClientRequest parses the same
            // parameter again for its return value.
            var preventNavigationAfterDownload =
                bool.TryParse(urlActionParserUtility.GetParameterValue("PreventNavigationAfterDownload"),
                    out bool preventNavigationAfterDownloadParsed) &&
                preventNavigationAfterDownloadParsed;

            if (BuildConditions.AndroidBuild)
                await AndroidServicesHandler();

            // The configuration is looked up by a key derived from the cleaned URL. If no
            // configuration comes back, the FileKey access below throws into the catch.
            var fileKey = UrlToS3KeyUtility.UrlToS3Key(urlActionParserUtility.CleanUrl);
                var emcmsConfiguration = await _appConfigurationService.GetByFileKeyAsync(fileKey);

                var destinationAbsoluteFilePath = _fileAccessService.CombinePaths(_fileAccessService.StorageLocation, emcmsConfiguration.FileKey);

                //If we already have the file and there is not a new update, then we can just go to the config immediately
                if (_fileAccessService.FileExists(destinationAbsoluteFilePath) && emcmsConfiguration.ServerUpdateAvailable == false)
                {
                    // One of three paths follows. A downloaded file with no server update
                    // navigates straight to the configuration. An existing folder otherwise
                    // triggers a full reset and restart. With no folder,
                    // PrepareEmcmsObjectBeforeNavigation handles the configuration.
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await _navigationService.AppConfigurationNavigationHandler(emcmsConfiguration,
                            new NavigationParameter() { ContentPageTitle = emcmsConfiguration.DisplayTitle });
                    });
                    return;
                }

                var folderAbsolutePath = _fileAccessService.CombinePaths(_fileAccessService.StorageLocation,
                    _fileAccessService.GetFilePathWithoutExtension(emcmsConfiguration.FileKey));

                // Reached when the file is missing or an update is available while the
                // configuration's folder already exists.
                if (_fileAccessService.DirectoryExists(folderAbsolutePath))
                {
                    await ResetDatabaseAndNavigate(emcmsConfiguration);
                }
                else
                {
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        // The Title parameter wins over the configuration's display title, and the
                        // prevent-navigation flag is passed on.
                        await _navigationService.PrepareEmcmsObjectBeforeNavigation(emcmsConfiguration, false, null,
                            preventNavigationAfterDownload, title ?? emcmsConfiguration.DisplayTitle);
                    });
                }
        }
        catch (Exception e)
        {
            string errorMessage = BuildConditions.DebugBuild
                            ? $"Exception: {e.Message}\nStack Trace:\n{e.StackTrace}"
                            : "Please contact support.";

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await _alertService.DisplayAlert("Error", errorMessage, "OK");
            });
        }
        finally
        {
            // Clears the interception guard before InterceptClientRequest's own finally does, so
            // the trailing script call for PreventNavigationAfterDownload runs with the guard
            // already released.
            Intercepting = false;
        }
    }

    #region Content Management Handling
    /// <summary>
    /// Resets the entire current configuration before downloading and navigating to another configuration
    /// </summary>
    /// <param name="emcmsConfiguration"></param>
    private async Task ResetDatabaseAndNavigate(AppConfiguration emcmsConfiguration)
    {
        //CleanUpAndClose will release file locks for databases so they can be deleted cleanly
        await _contentDatabaseAccessService.CleanupAndShutdownAsync();

        //We will manually set the configuration we want to go to manually for the FileHandler to know which directory to search in.
        //This is because we are not actually changing the configuration itself.
        _appConfigurationService.Set(emcmsConfiguration);

        //Calling this method to restart the entire app will trigger the setup and completion page to appear without having to stop and restart the app.
        //Causes the entire app to be restarted but will be fine since the app is going to the configuration selection page.
        MainThread.BeginInvokeOnMainThread(()=>
        {
            // Queued without waiting: the method returns before the first window's root page
            // becomes a new FlyoutPageBase, and nothing happens when there is no current
            // application.
            if (Microsoft.Maui.Controls.Application.Current is not null)
            {
                Microsoft.Maui.Controls.Application.Current.Windows[0].Page =
                  new FlyoutPageBase();
            }
        });
    }
    #endregion

    /// <summary>
    /// Accepts only dotted identifier paths, so the name spliced into script stays a plain function
    /// reference. window.app.cb passes. 1cb, a..b, cb() and cb;x fail on a leading digit, an empty
    /// segment, or a character other than a letter, digit, underscore or dollar.
    /// char.IsLetterOrDigit also admits non-ASCII letters.
    /// </summary>
    private static bool IsJsFunctionName(string name)
    {
        if (string.IsNullOrEmpty(name)) return false;
        foreach (var part in name.Split('.'))
        {
            if (part.Length == 0 || char.IsDigit(part[0])) return false;
            if (!part.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '$')) return false;
        }
        return true;
    }

    /// <summary>
    /// Queues the script for the content web view on the main thread and returns at once. The
    /// evaluation is not awaited, so results are discarded and the try block only sees exceptions
    /// thrown while starting the call. With no content view assigned, nothing runs.
    /// </summary>
    private void ExecuteJs(string js)
    {
        // Execute on the next available main thread cycle (non-blocking)
        MainThread.BeginInvokeOnMainThread(() =>
        {
            try
            {
                Console.WriteLine($"[DEBUG] Executing JavaScript: {js}");
                _contentWebView?.EvaluateJavaScriptAsync(js);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"[ERROR] Error executing JavaScript: {ex.Message}");
            }
        });
    }

    /// <summary>
    /// Resolves a LinkContext from the current WebView URL when ownerLink is not available
    /// </summary>
    /// <returns>LinkContext for the current content, or null if not found</returns>
    private async Task<LinkContext> ResolveOwnerLinkFromCurrentWebViewAsync()
    {
        try
        {
            // Try to get current URL from WebView source
            string currentUrl = GetCurrentWebViewUrl();
            Console.WriteLine($"[DEBUG] Current WebView URL: {currentUrl}");
            
            // Without a URL source on the content view there is nothing to match, so null is
            // returned and each caller applies its own no-context behaviour.
            if (string.IsNullOrWhiteSpace(currentUrl))
            {
                return null;
            }

            // Convert absolute file URL to DB relative URI/path
            string dbPath = MakeDbRelativePath(currentUrl);
            Console.WriteLine($"[DEBUG] DB relative path: {dbPath}");

            // Try to find the parent link associated with this content
            var parentLink = await _linkService.GetParentLinkOfContentAsync(dbPath);
            if (parentLink is null)
            {
                // Fallbacks in case content entries were stored without leading '/':
                // Strip leading slash and retry (e.g., "Content/xyz.html")
                var altNoLeadingSlash = dbPath.TrimStart('/');
                parentLink = await _linkService.GetParentLinkOfContentAsync(altNoLeadingSlash);

                if (parentLink is null)
                {
                    // As a last resort, try filename-only match (e.g., "xyz.html")
                    var fileNameOnly = System.IO.Path.GetFileName(dbPath);
                    if (!string.IsNullOrEmpty(fileNameOnly))
                    {
                        parentLink = await _linkService.GetParentLinkOfContentAsync(fileNameOnly);
                    }
                }
            }
            if (parentLink == null)
            {
                Console.WriteLine($"[DEBUG] No parent link found for path: {dbPath}");
                return null;
            }

            // Get the full LinkContext for the parent link
            return await _linkService.GetLinkContextByIdAsync(parentLink.LinkId, _viewedContentService);
        }
        catch (Exception ex)
        {
            // Any failure in the lookups is logged and treated the same as finding no owner link.
            Console.WriteLine($"[ERROR] Error in ResolveOwnerLinkFromCurrentWebViewAsync: {ex.Message}");
            return null;
        }
    }

    /// <summary>
    /// Navigates to the section overview (parent category) of the current content.
    /// </summary>
    /// <param name="linkContext">The current content's link context</param>
    private async Task NavigateToSectionOverview(LinkContext linkContext)
    {
        try
        {
            // Walks up from the current link to its parent category and opens that category's
            // lowest-ordered root link. When a step finds nothing it falls back to learning-course
            // back navigation, or to the welcome page.
            if (linkContext?.Link == null)
            {
                Console.WriteLine($"[ERROR] LinkContext or Link is null");
                return;
            }

            // Get the parent category from the current link's parent ID
            var parentCategory = await _categoryService.GetByCategoryIdAsync(linkContext.Link.LinkParentId);
            
            if (parentCategory == null)
            {
                // Fallback: go to welcome page if we can't find parent category
                _navigationService.WelcomePageNavigationHandler();
                return;
            }

            // Get the root links of the parent category to find the overview content
            if (parentCategory.RootLinks == null || !parentCategory.RootLinks.Any())
            {
                Console.WriteLine($"[ERROR] No root links found for category: {parentCategory.CategoryTitle}");
                // Fallback: go back if no root links found in category
                await _learningCourseNavigationService.Back(linkContext);
                return;
            }

            // Find the overview content - typically the first root link (lowest LinkOrder)
            var overviewLink = parentCategory.RootLinks
                .OrderBy(rl => rl.LinkOrder)
                .FirstOrDefault();

            // For a non-empty list, FirstOrDefault returns the entry with the lowest LinkOrder;
            // ties keep their list order because OrderBy is stable.
            if (overviewLink == null)
            {
                Console.WriteLine($"[ERROR] No overview link found in category: {parentCategory.CategoryTitle}");
                // Fallback: go back
                await _learningCourseNavigationService.Back(linkContext);
                return;
            }

            // Check if we're already on the overview page
            if (overviewLink.LinkId == linkContext.Link.LinkId)
            {
                // Opening the overview from the overview itself would show the same page again, so
                // back navigation is used instead.
                Console.WriteLine($"[DEBUG] Already on overview page, using back navigation to go up a level");
                await _learningCourseNavigationService.Back(linkContext);
                return;
            }

            // Get the content for the overview link
            var overviewContent = await _contentService.GetContentByLinkIdAsync(overviewLink.LinkId);
            
            // The title falls back to Course Overview when the link has no text; both branches use
            // the same parameters.
            if (overviewContent != null)
            {
                // Navigate to the overview content
                var parameters = new NavigationParameter()
                {
                    ContentPageTitle = overviewLink.LinkText ?? "Course Overview",
                    PushToRoot = false
                };

                await _navigationService.ContentTypeNavigationHandler(overviewContent, parameters);
            }
            else
            {
                Console.WriteLine($"[DEBUG] No content found for overview link, trying parent link navigation");
                // Fallback: use parent link navigation
                var parameters = new NavigationParameter()
                {
                    ContentPageTitle = overviewLink.LinkText ?? "Course Overview",
                    PushToRoot = false
                };

                await _navigationService.ParentLinkNavigationHandler(overviewLink, parameters);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"[ERROR] Error in NavigateToSectionOverview: {ex.Message}");
            Console.WriteLine($"[ERROR] Stack trace: {ex.StackTrace}");
            
            // Fallback: try to go back one step using LearningCourse mode back navigation
            try
            {
                // If this fallback back navigation also throws, the welcome page is the last
                // resort, and that call is not awaited.
                await _learningCourseNavigationService.Back(linkContext);
            }
            catch (Exception fallbackEx)
            {
                Console.WriteLine($"[ERROR] Fallback navigation also failed: {fallbackEx.Message}");
                // Ultimate fallback: go to welcome page
                _navigationService.WelcomePageNavigationHandler();
            }
        }
    }

    #region Path Utilities

    /// <summary>
    /// Normalizes a path string for comparison.
    /// Strips a file:// prefix, unescapes any percent-encoded characters, converts backslashes to forward slashes
    /// and collapses multiple slashes.
    /// </summary>
    /// <param name="s">The string to normalize. If null or whitespace, returns the string as-is.</param>
    /// <returns>A normalized path string with consistent forward slashes, collapsed double slashes, 
    /// and unescaped URI-encoded characters. Returns empty string if input is null.</returns>
    private static string NormalizePathForMatch(string s)
    {
        if (string.IsNullOrWhiteSpace(s)) return s ?? string.Empty;
        // Remove leading scheme flavors we might encounter
        if (s.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            s = s.Substring("file://".Length);

        // Unescape any percent-encoded characters (e.g., %20)
        try { s = Uri.UnescapeDataString(s); } catch { }

        // Normalize to forward slashes
        s = s.Replace("\\", "/");

        // Collapse duplicate slashes
        while (s.Contains("//")) s = s.Replace("//", "/");
        // The loop repeats because one Replace pass turns /// into //; once it ends, no two
        // slashes are adjacent anywhere in the string.
        return s;
    }

    /// <summary>
    /// Converts an absolute file URL or file path into a DB-relative URI/path used by Content.Uri.
    /// Strategy:
    /// 1) Try to strip the current config's asset prefix (e.g., .../config-key/Assets).
    /// 2) For robustness, try to find "/Assets/" in the path and keep what's after it.
    /// 3) As a final fallback, return the normalized path with a leading slash.
    /// </summary>
    /// <param name="absoluteOrFileUrl">The absolute file URL or file path to convert. Can include file protocol prefix.</param>
    /// <returns>A DB-relative URI path starting with "/" (e.g., "/Content/page.html").</returns>
    private string MakeDbRelativePath(string absoluteOrFileUrl)
    {
        // Normalize
        string candidate = NormalizePathForMatch(absoluteOrFileUrl);

        // First, try to strip the current config's asset prefix if available
        var assetsLoc = _fileAccessService.GetCurrentConfigAssetsLocation(); // same root used by interceptor
        // The current configuration's asset root is tried first. With root /data/app/cfg/Assets,
        // the path /data/app/cfg/Assets/Content/p.html gives /Content/p.html. The prefix is
        // compared case-insensitively and must be followed by a slash, so a sibling folder such as
        // AssetsOld does not match.
        if (!string.IsNullOrWhiteSpace(assetsLoc))
        {
            string normalizedAssets = NormalizePathForMatch(assetsLoc).TrimEnd('/');
            if (candidate.StartsWith(normalizedAssets + "/", StringComparison.OrdinalIgnoreCase))
            {
                string remainder = candidate.Substring(normalizedAssets.Length).TrimStart('/');
                return "/" + remainder; // ensure leading slash to match Content.Uri style
            }
        }

        // Next, find the first "/Assets/" segment and keep everything after it
        int assetsIdx = candidate.IndexOf("/Assets/", StringComparison.OrdinalIgnoreCase);
        // The first /Assets/ segment wins, so /x/Assets/y/Assets/p.html becomes /y/Assets/p.html.
        if (assetsIdx >= 0)
        {
            string remainder = candidate.Substring(assetsIdx + "/Assets/".Length).TrimStart('/');
            return "/" + remainder;
        }

        // As a last resort, return the normalized path itself
        if (!candidate.StartsWith("/")) candidate = "/" + candidate; // ensure leading slash for consistent log
        // A path with neither an asset root nor an Assets segment is returned whole, normalised,
        // with a leading slash. The parent-link lookups then try it, its slash-less form and its
        // bare file name.
        return candidate;
    }

    /// <summary>
    /// Attempts to retrieve the current URL from the WebView source.
    /// Only a UrlWebViewSource is considered.
    /// </summary>
    /// <returns>The current WebView URL, or null if unavailable.</returns>
    private string GetCurrentWebViewUrl()
    {
        try
        {
            // Only a UrlWebViewSource with a non-blank Url counts; any other source type, or an
            // unassigned content view, gives null.
            if (_contentWebView?.Source is UrlWebViewSource src && !string.IsNullOrWhiteSpace(src.Url))
                return src.Url;
            return null;
        }
        catch (Exception ex)
        {
            Console.WriteLine($"[ERROR] Error getting current WebView URL: {ex.Message}");
            return null;
        }
    }
    #endregion

    #endregion

    #endregion
}
