/*
 * Builds the JavaScript text that the app runs inside its web view to drive the HTML pages. Most
 * methods format a call to a function that must already exist in the loaded page. Each text
 * argument goes through EscapeJs before being placed in single quotes, and the whole script is
 * passed to WrapOnJsProtocol. On Android that wrapper turns the script into a javascript: URL; on
 * other platforms the script is returned as is. JSON arguments and a few raw values are inserted
 * without quotes or escaping, so callers must pass text that is already valid JavaScript.
 */
using System.Globalization;
using System.Web;
using Welrodex.Settings;

namespace Welrodex.Constants;

public static class JavaScriptFunctions
{
    /// <summary>
    /// The timestamp is formatted with the invariant culture, so the decimal mark is always a dot:
    /// 12.5f gives '12.5' even on a device whose culture writes 12,5. It reaches the page as a
    /// quoted string, not a number.
    /// </summary>
    public static string ContinueWatchingVideo(float timestamp) => WrapOnJsProtocol($"continueWatchingVideo('{timestamp.ToString(CultureInfo.InvariantCulture)}');");

    public static string RestartVideo() => WrapOnJsProtocol("restartVideo();");

    public static string SetGlobalFontSize(float fontSize) => WrapOnJsProtocol($"setGlobalFontSize('{fontSize}');");

    public static string LockPrintCompletionCertificateNameField() => WrapOnJsProtocol("lockPrintCompletionCertificateNameField();");

    public static string DoBackHistory() => WrapOnJsProtocol("doBackHistory();");
    
    public static string AnchorLastContentToPrevButton() => WrapOnJsProtocol("anchorLastContentToPrevButton();");

    /// <summary>
    /// Clears the muted flag on every video and audio element in the page when the script runs;
    /// elements added afterwards are not touched.
    /// </summary>
    public static string UnmuteMedia() => WrapOnJsProtocol(
        "var mutedVideo = document.querySelectorAll('video'); var mutedAudio = document.querySelectorAll('audio'); mutedVideo.forEach(function(item) { item.muted = false; }); mutedAudio.forEach(function(item) { item.muted = false; }); ");

    /// <summary>
    /// Reads UserSettings.LastPlayedVideoId and LastPlayedVideoTimestamp at the moment of the call,
    /// so the script carries whatever values are stored then. The id goes inside quotes and the
    /// timestamp is inserted as a bare number.
    /// </summary>
    public static string LastPlayedVideoTimestamp() => WrapOnJsProtocol($"setLastOCATTimestamp('{UserSettings.LastPlayedVideoId}', {UserSettings.LastPlayedVideoTimestamp});");

    /// <summary>
    /// Message and title are escaped so an apostrophe or line break in the text stays inside its
    /// quoted argument instead of ending it. The last two arguments are fixed at null and true.
    /// </summary>
    public static string PresentConfirmDialog(string message, string title) => WrapOnJsProtocol($"presentConfirmDialog('{EscapeJs(message)}', '{EscapeJs(title)}', null, true);");
    
    public static string executeAlertOnOk() => WrapOnJsProtocol($"executeAlertOnOk();");

    /// <summary>
    /// Guids are written in their default hyphenated 8-4-4-4-12 form, which holds only hex digits
    /// and hyphens, so they need no escaping inside the quotes.
    /// </summary>
    public static string OpenGlossaryDialog(string message, string title, Guid gdGlossaryEntryId, Guid gdGlossaryId) => WrapOnJsProtocol($"openGlossaryDialog('{EscapeJs(message)}', '{EscapeJs(title)}', '{gdGlossaryEntryId}', '{gdGlossaryId}');");

    public static string ScrollToGlossaryTermId(Guid gdGlossaryTermId) => WrapOnJsProtocol($"scrollToGlossaryTermId('{gdGlossaryTermId}');");

    public static string raiseApplicationErrorOnClient(string message) => WrapOnJsProtocol($"raiseApplicationErrorOnClient('{EscapeJs(message)}');");
    
    public static string SetViewedContent(string viewedContentList) => WrapOnJsProtocol($"setViewedContent('{EscapeJs(viewedContentList)}');");

    public static string ResetCompletePanel() => WrapOnJsProtocol("resetCompletePanel();");
    
    public static string SetActiveFavorites(string favoriteList) => WrapOnJsProtocol($"SetActiveFavorites('{EscapeJs(favoriteList)}');");
    
    public static string SetActiveFavorites(string favoriteList, string favoritesHref) => WrapOnJsProtocol($"SetActiveFavorites('{EscapeJs(favoriteList)}', '{EscapeJs(favoritesHref)}');");

    public static string SetNewActiveCategoryId(Guid gdCategoryId) => WrapOnJsProtocol($"setNewActiveCategoryId('{gdCategoryId}');");

    /// <summary>
    /// C# prints a bool as True or False, which JavaScript would not recognise as a literal, so
    /// ToLower yields true or false. resetHistory is the only argument left unquoted.
    /// </summary>
    public static string transitionUrlOnFrame(string url, string transitionType, bool resetHistory, string title) => WrapOnJsProtocol($"transitionUrlOnFrame('{EscapeJs(url)}', '{EscapeJs(transitionType)}', {resetHistory.ToString().ToLower()}, '{EscapeJs(title)}');");
    
    public static string transitionUrlOnFrame(string url, string transitionType) => WrapOnJsProtocol($"transitionUrlOnFrame('{EscapeJs(url)}', '{EscapeJs(transitionType)}');");

    public static string LoadHelpPage(string url) => WrapOnJsProtocol($"loadHelpPage('{EscapeJs(url)}');");

    public static string LoadGenericPageWithTitle(string url, string title) => WrapOnJsProtocol($"loadGenericPageWithTitle('{EscapeJs(url)}', '{EscapeJs(title)}');");

    public static string LoadNotesPage(string url) => WrapOnJsProtocol($"loadNotesPage('{EscapeJs(url)}');");

    public static string transitionUrlOnFrame(string url) => WrapOnJsProtocol($"transitionUrlOnFrame('{EscapeJs(url)}');");

    public static string loadUrlOnContentFrame(string url) => WrapOnJsProtocol($"loadUrlOnContentFrame('{EscapeJs(url)}');");

    public static string loadUrlOnHelpPageFrame(string url) => WrapOnJsProtocol($"loadUrlOnHelpPageFrame('{EscapeJs(url)}');");

    public static string ShowAboutPage(string url) => WrapOnJsProtocol($"showAboutPage('{EscapeJs(url)}');");

    public static string showExternalPageOnAboutFrame(string url, bool reverse) => WrapOnJsProtocol($"showExternalPageOnAboutFrame('{EscapeJs(url)}', {reverse.ToString().ToLower()});");

    public static string showExternalPageOnFeedbackFrame(string url, bool reverse) => WrapOnJsProtocol($"showExternalPageOnFeedbackFrame('{EscapeJs(url)}', {reverse.ToString().ToLower()});");

    public static string showExternalPageOnCompleteFrame(string url, bool reverse) => WrapOnJsProtocol($"showExternalPageOnCompleteFrame('{EscapeJs(url)}', {reverse.ToString().ToLower()});");

    public static string showExternalPageOnSettingsFrame(string url, bool reverse) => WrapOnJsProtocol($"showExternalPageOnSettingsFrame('{EscapeJs(url)}', {reverse.ToString().ToLower()});");

    public static string ShowMainCategoryPage(string url) => WrapOnJsProtocol($"showMainCategoryPage('{EscapeJs(url)}');");

    public static string ShowEmergencyPage(string url) => WrapOnJsProtocol($"showEmergencyPage('{EscapeJs(url)}');");

    public static string ShowSettingsPage(string url) => WrapOnJsProtocol($"showSettingsPage('{EscapeJs(url)}');");

    public static string ShowLearningCourseCompletionPage(string url) => WrapOnJsProtocol($"showLearningCourseCompletionPage('{EscapeJs(url)}');");

    public static string LearningCourseCompletionGoToMainPage() => WrapOnJsProtocol("learningCourseCompletionGoToMainPage();");
    
    /// <summary>
    /// Doubled braces in the interpolated string emit single braces. A timeout of 300 yields
    /// setTimeout(function() { closeCategoryPanelIfPhone(); }, 300);, with the delay in
    /// milliseconds.
    /// </summary>
    public static string CloseCategoryPanelIfPhoneWithTimeout(int timeout) => WrapOnJsProtocol($"setTimeout(function() {{ closeCategoryPanelIfPhone(); }}, {timeout});");

    public static string CloseCategoryPanelIfPhone() => WrapOnJsProtocol("closeCategoryPanelIfPhone();");

    public static string ReselectLastCategoryTabClicked() => WrapOnJsProtocol("reselectLastCategoryTabClicked();");

    public static string ShowFeedbackPage(string url) => WrapOnJsProtocol($"showFeedbackPage('{EscapeJs(url)}');");

    /// <summary>
    /// The json text is inserted without quotes, so the page receives it as an object or array
    /// literal. It must already be valid JavaScript or the whole script fails to parse; the same
    /// holds for BuildFeedbackOptions, AddNewEventToCalendar and SetFormValues.
    /// </summary>
    public static string RefreshCalendar(string json) => WrapOnJsProtocol($"refreshCalendar({json});");

    public static string BuildFeedbackOptions(string json) => WrapOnJsProtocol($"buildFeedbackOptions({json});");

    public static string GetAppState() => WrapOnJsProtocol("getAppState();");

    public static string SetAppState(string appState) => WrapOnJsProtocol($"setAppState('{EscapeJs(appState)}');");

    public static string AddNewEventToCalendar(string reminderJson) => WrapOnJsProtocol($"addNewEventToCalendar({reminderJson});");

    public static string ShowLoading() => WrapOnJsProtocol("showLoading();");

    public static string HideLoading() => WrapOnJsProtocol("hideLoading();");

    public static string DoBackButtonPressed() => WrapOnJsProtocol("doBackButtonPressed();");

    /// <summary>
    /// Tries the page's own pauseMedia first and ignores any error, for example when the page
    /// doesn't define it, then pauses every video and audio element directly. If a
    /// play-pause-button element exists, its classes switch to the paused look: play and
    /// transitioning-to-paused are added, pause and transitioning-to-playing removed.
    /// </summary>
    public static string PauseMedia() => WrapOnJsProtocol(
        "\n                                try { pauseMedia(); } catch(e){}\n                   \n                   \t\t\t    var videos = document.querySelectorAll('video'),\n                   \t\t\t        audios = document.querySelectorAll('audio');\n                   \t\t\t    \n                   \t\t\t    var playPauseElement = document.getElementById('play-pause-button');\n                   \n                   \t\t\t\tvar muteMe = function (elem) {\n                   \t\t\t\t\t    elem.pause();\n                   \t\t\t\t\t};\n                   \t\t    \n                   \t\t\t    [].forEach.call(videos, muteMe);\n                   \t\t\t    [].forEach.call(audios, muteMe);\n                   \t\t    \t\n                   \t\t    \tif (playPauseElement !== null) {\n                   \t\t    \t\tplayPauseElement.classList.remove('transitioning-to-playing');\n                   \t\t    \t\tplayPauseElement.classList.add('transitioning-to-paused');\n                   \t\t\t\t\tplayPauseElement.classList.remove('pause');\n                   \t\t    \t\tplayPauseElement.classList.add('play');\n                   \t\t    \t}\n                   ");

    /// <summary>
    /// Mirror of PauseMedia. It calls the page's resumePausedMedia while ignoring any error, then
    /// plays only the media elements that are paused, and switches the play-pause-button classes to
    /// pause and transitioning-to-playing.
    /// </summary>
    public static string ResumePausedMedia() => WrapOnJsProtocol(
        "\n\n\t\t\t\ttry { resumePausedMedia(); } catch(e){}\n\n\t\t\t    var videos = document.querySelectorAll('video'),\n\t\t\t        audios = document.querySelectorAll('audio');\n\t\t\t    \n\t\t\t    var playPauseElement = document.getElementById('play-pause-button');\n\n\t\t\t\tvar muteMe = function (elem) {\n\t\t\t\t\t    if (elem.paused) { elem.play() };\n\t\t\t\t\t};\n\t\t    \n\t\t\t    [].forEach.call(videos, muteMe);\n\t\t\t    [].forEach.call(audios, muteMe);\n\t\t    \t\n\t\t    \tif (playPauseElement !== null) {\n\t\t    \t\tplayPauseElement.classList.add('transitioning-to-playing');\n\t\t    \t\tplayPauseElement.classList.remove('transitioning-to-paused');\n\t\t\t\t\tplayPauseElement.classList.add('pause');\n\t\t    \t\tplayPauseElement.classList.remove('play');\n\t\t    \t}\n\t\t\t    \n\t\t\t");

    public static string ResumeMedia() => WrapOnJsProtocol($"resumeMedia();");

    public static string PauseOcatSlides() => WrapOnJsProtocol($"pauseOCATSlides();");

    public static string ResumeOcatSlideFromBackground() => WrapOnJsProtocol($"resumeOCATSlideFromBackground();");

    public static string ResetCourseCompletionButton() => WrapOnJsProtocol($"resetCourseCompletionButton();");

    public static string ClearCachedDocumentsListItems() => WrapOnJsProtocol($"clearCachedDocumentsListItems();");
    
    public static string PushToHistory(string href, string title) => WrapOnJsProtocol($"pushToHistory('{EscapeJs(href)}', '{EscapeJs(title)}');");
    
    public static string ResetHistory() => WrapOnJsProtocol($"resetHistory();");
    
    public static string PushToHistoryAndResetHistory(string href, string title) => WrapOnJsProtocol($"pushToHistoryAndResetHistory('{EscapeJs(href)}', '{EscapeJs(title)}');");
    
    /// <summary>
    /// Navigates the current page to href by assigning window.location.href; escaping keeps the
    /// href a single string literal.
    /// </summary>
    public static string SendHrefForBounceBack(string href) => WrapOnJsProtocol($"window.location.href = '{EscapeJs(href)}';");

    public static string ValidateForm() => WrapOnJsProtocol("validateForm();");

    public static string GetFormValues() => WrapOnJsProtocol("getFormValues(true, true);");

    public static string SetFormValues(string formValuesJson) => WrapOnJsProtocol($"setFormValues({formValuesJson});");

    /// <summary>
    /// If no element has the given id, getElementById returns null and the property access throws,
    /// so the script stops there. AddClass and RemoveClass depend on the same condition.
    /// </summary>
    public static string SetCheckbox(string fieldName, bool value) => WrapOnJsProtocol($"document.getElementById('{EscapeJs(fieldName)}').checked = {value.ToString().ToLower()};");

    public static string AddClass(string fieldName, string classToAdd) => WrapOnJsProtocol($"document.getElementById('{EscapeJs(fieldName)}').classList.add('{EscapeJs(classToAdd)}');");

    public static string RemoveClass(string fieldName, string classToRemove) => WrapOnJsProtocol($"document.getElementById('{EscapeJs(fieldName)}').classList.remove('{EscapeJs(classToRemove)}');");

    public static string ResetForm() => WrapOnJsProtocol("resetForm();");

    public static string ResetFormBaseValues() => WrapOnJsProtocol("resetFormBaseValues();");

    public static string GetFormIsDirty() => WrapOnJsProtocol("getFormIsDirty();");

    public static string SetFormPhoto(string photoElementId, string photoPath) => WrapOnJsProtocol($"setFormPhoto('{EscapeJs(photoElementId)}', '{EscapeJs(photoPath)}');");

    public static string RemoveFormPhoto(string photoElementId) => WrapOnJsProtocol($"removeFormPhoto('{EscapeJs(photoElementId)}');");

    public static string SetFeedbackStyleToNormal() => WrapOnJsProtocol("setFeedbackStyleToNormal('#liAddFeedback');");

    public static string GoToDefaultPage() => WrapOnJsProtocol("goToDefaultPage();");

    public static string GoToCategoryInitialPage() => WrapOnJsProtocol("goToCategoryInitialPage();");

    /// <summary>
    /// Not passed through WrapOnJsProtocol, so on Android this returns plain script rather than a
    /// javascript: URL. It stores the theme name under the page's localStorage key 'theme'.
    /// </summary>
    public static string SetAndroidWebviewTheme(string theme) => $"localStorage.setItem('theme', '{EscapeJs(theme)}');";

    public static string CallFunctionAfterDownload() => WrapOnJsProtocol($"reloadContentModal()");  

    public static string RewriteExercisesToEmcmsAndReload(string host = "local") =>
        WrapOnJsProtocol(
            $"(function(){{ var b='emcms://{EscapeJs(host)}'; try{{   var g=(typeof exercises!=='undefined')?exercises:(Array.isArray(window.exercises)?window.exercises:null);   if(g && !Array.isArray(window.exercises)) window.exercises=g;   if(Array.isArray(g)){{     for(var i=0;i<g.length;i++){{var e=g[i]; if(!e) continue;       if(e.emcms){{ e.video=b+e.emcms; }}       if(e.videoPoster && e.videoPoster.indexOf('emcms://')!==0){{         var p=e.videoPoster.replace(/^\\.\\//,'').replace(/^\\.{{1,2}}\\//,''); e.videoPoster=b+'/'+p;       }}       if(e.videoThumbnail && e.videoThumbnail.indexOf('emcms://')!==0){{         var t=e.videoThumbnail.replace(/^\\.\\//,'').replace(/^\\.{{1,2}}\\//,''); e.videoThumbnail=b+'/'+t;       }}       if(Array.isArray(e.alternatives)){{         for(var j=0;j<e.alternatives.length;j++){{var a=e.alternatives[j]; if(!a) continue;           if(a.emcms){{ a.video=b+a.emcms; }}           if(a.videoPoster && a.videoPoster.indexOf('emcms://')!==0){{             var ap=a.videoPoster.replace(/^\\.\\//,'').replace(/^\\.{{1,2}}\\//,''); a.videoPoster=b+'/'+ap;           }}           if(a.videoThumbnail && a.videoThumbnail.indexOf('emcms://')!==0){{             var at=a.videoThumbnail.replace(/^\\.\\//,'').replace(/^\\.{{1,2}}\\//,''); a.videoThumbnail=b+'/'+at;           }}         }}       }}     }}   }} }}catch(_){{ }} if(typeof reloadContentModal==='function'){{ reloadContentModal(); }}}})();");
    
    /// <summary>
    /// Waits 100 ms, calls reloadContentModal if defined, then forces the exercise-info-video
    /// element to reload by clearing and restoring its current source. A one-shot canplaythrough
    /// listener removes itself and starts playback, so the video plays once after buffering; any
    /// error is ignored.
    /// </summary>
    public static string SoftRefreshExerciseVideo() =>
        WrapOnJsProtocol("setTimeout(function(){  try {    if (typeof reloadContentModal==='function') reloadContentModal();    var v=document.getElementById('exercise-info-video');    if(v){ var s=v.currentSrc||v.src; v.pause(); v.src=''; v.load(); v.src=s; v.load();       var p=function(){ v.removeEventListener('canplaythrough',p); try{ v.play(); }catch(_){} };      v.addEventListener('canplaythrough', p);    }  } catch(_){ }}, 100);");

    #region Private Methods

    /// <summary>
    /// Wraps HttpUtility.JavaScriptStringEncode, which escapes quotes, backslashes and control
    /// characters so the value can sit inside a JavaScript string literal. It adds no surrounding
    /// quotes; the callers write those.
    /// </summary>
    static string EscapeJs(string value) => HttpUtility.JavaScriptStringEncode(value);

    /// <summary>
    /// BuildConditions.AndroidBuild is checked on every call. On Android 'restartVideo();' becomes
    /// 'javascript:{restartVideo();}', with the braces holding the script as one block. Elsewhere
    /// the script comes back unchanged.
    /// </summary>
    static string WrapOnJsProtocol(string function)
    {
        return BuildConditions.AndroidBuild
            ? "javascript:{" + function + "}"
            : function;
    }

    #endregion
}
