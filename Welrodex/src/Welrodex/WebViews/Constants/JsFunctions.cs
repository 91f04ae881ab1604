/*
 * Builds JavaScript snippets that host code passes to a web view so that functions defined in the
 * loaded pages get called. Each public method joins its arguments into a call expression and
 * passes it through WrapOnJsProtocol, which wraps it as a javascript: body on Android and returns
 * it unchanged elsewhere. Message and title text goes through EscapeJsString before being placed
 * inside single-quoted literals. JSON arguments are inserted without quotes so the page receives
 * an object. A few methods read UserSettings at call time or delay the call with setTimeout.
 */
using System;
using WELRODEX.Utilities;
using WELRODEX.Settings;

namespace WELRODEX.Constants
{
	public static class JsFunctions
	{
		/// <summary>
		/// InvariantCulture keeps the decimal separator as '.', so 12.5 becomes '12.5' rather than
		/// '12,5' under a comma locale. The page receives the value as a quoted string.
		/// </summary>
		public static string continueWatchingVideo(float timestamp) { return WrapOnJsProtocol("continueWatchingVideo('" + timestamp.ToString(System.Globalization.CultureInfo.InvariantCulture) + "');"); }

		public static string restartVideo() { return WrapOnJsProtocol("restartVideo();"); }
      
		/// <summary>
		/// AboutView's page defines a setGlobalFontSize that uses this value as a
		/// -webkit-text-size-adjust percentage on .dynamicFontSizeElement, so 120 means 120%.
		/// </summary>
		public static string setGlobalFontSize(float fontSize) { return WrapOnJsProtocol("setGlobalFontSize('" + fontSize + "');"); }
	
		public static string lockPrintCompletionCertificateNameField() { return WrapOnJsProtocol("lockPrintCompletionCertificateNameField();"); }
	
	    public static string doBackHistory() { return WrapOnJsProtocol("doBackHistory();"); }

	    public static string anchorLastContentToPrevButton() { return WrapOnJsProtocol("anchorLastContentToPrevButton();"); }

	    /// <summary>
	    /// The snippet only schedules forceForwardHistory 250 ms later, so the call runs after the
	    /// injected script has already returned.
	    /// </summary>
	    public static string forceForwardHistory() { return WrapOnJsProtocol("setTimeout(function() { forceForwardHistory();}, 250);"); }

	    /// <summary>
	    /// Runs inline rather than calling a page function. It clears muted on every video element
	    /// in the document but does not start playback.
	    /// </summary>
	    public static string unmuteMedia() { return WrapOnJsProtocol("var video = document.querySelectorAll('video'); video.forEach(function(item) { item.muted = false; });"); }

	    /// <summary>
	    /// Slide id and timestamp are read from UserSettings when the snippet is built, not when it
	    /// runs. The id is quoted and the timestamp is inserted as a bare value.
	    /// </summary>
	    public static string setLastOCATTimestamp() { return WrapOnJsProtocol("setLastOCATTimestamp('" + UserSettings.LastPlayedOCATSlideId + "', " + UserSettings.LastPlayedOCATSlideTimestamp + ");"); }

	    /// <summary>
	    /// The null and true fill the onOk and hideCancel parameters of the page-side
	    /// presentConfirmDialog, which AboutView forwards to window.parent.
	    /// </summary>
	    public static string presentConfirmDialog(string message, string title) { return WrapOnJsProtocol("presentConfirmDialog('" + EscapeJsString(message) + "', '" + EscapeJsString(title) + "', null, true);"); }

	    public static string executeAlertOnOk() { return WrapOnJsProtocol("executeAlertOnOk();"); }

	  	/// <summary>
	  	/// Guids use their default hyphenated format inside quotes. Only the message and title are
	  	/// escaped.
	  	/// </summary>
	  	public static string openGlossaryDialog(string message, string title, Guid gdGlossaryEntryId, Guid gdGlossaryId) { return WrapOnJsProtocol("openGlossaryDialog('" + EscapeJsString(message) + "', '" + EscapeJsString(title) + "', '" + gdGlossaryEntryId + "', '" + gdGlossaryId + "');"); }

        public static string scrollToGlossaryTermId(Guid gdGlossaryTermId) { return WrapOnJsProtocol("scrollToGlossaryTermId('" + gdGlossaryTermId + "');"); }

        public static string raiseApplicationErrorOnClient(string message) { return WrapOnJsProtocol("raiseApplicationErrorOnClient('" + EscapeJsString(message) + "');"); }

		/// <summary>
		/// The list is placed between single quotes without escaping, so it must not contain a
		/// single quote or a line break.
		/// </summary>
		public static string setViewedContent(string viewedContentList) { return WrapOnJsProtocol("setViewedContent('" + viewedContentList + "');"); }
      
		public static string resetCompletePanel() { return WrapOnJsProtocol("resetCompletePanel();"); }

		public static string SetActiveFavorites(string favoriteList) { return WrapOnJsProtocol("SetActiveFavorites('" + favoriteList + "');"); }

		/// <summary>
		/// This overload passes an href as a second argument. The one-argument form leaves that
		/// parameter undefined on the page.
		/// </summary>
		public static string SetActiveFavorites(string favoriteList, string favoritesHref) { return WrapOnJsProtocol("SetActiveFavorites('" + favoriteList + "', '" + favoritesHref + "');"); }

	    public static string saveFavoriteHrefOnHistory(string favoriteHref)
	    {
	        return WrapOnJsProtocol("");
	    }

	    public static string setNewActiveCategoryId(Guid gdCategoryId) { return WrapOnJsProtocol("setNewActiveCategoryId('" + gdCategoryId + "');"); }
		
		/// <summary>
		/// bool.ToString gives "True" or "False". ToLower turns that into the JavaScript literals
		/// true and false, so the page receives a boolean, not a string.
		/// </summary>
		public static string transitionUrlOnFrame(string url, string transitionType, bool resetHistory, string title) { return WrapOnJsProtocol("transitionUrlOnFrame('" + url + "', '" + transitionType + "', " + resetHistory.ToString().ToLower()  + ", '" + title  + "');"); }
		/// <summary>
		/// The shorter overloads leave the remaining JavaScript parameters undefined. The page
		/// function decides how to treat that.
		/// </summary>
		public static string transitionUrlOnFrame(string url, string transitionType) { return WrapOnJsProtocol("transitionUrlOnFrame('" + url + "', '" + transitionType + "');"); }

		public static string loadHelpPage(string url) { return WrapOnJsProtocol("loadHelpPage('" + url + "');"); }

		public static string loadGenericPageWithTitle(string url, string title) { return WrapOnJsProtocol("loadGenericPageWithTitle('" + url + "', '" + title + "');"); }

		public static string loadNotesPage(string url) { return WrapOnJsProtocol("loadNotesPage('" + url + "');"); }

		public static string transitionUrlOnFrame(string url) { return WrapOnJsProtocol("transitionUrlOnFrame('" + url + "');"); }
		

		public static string loadUrlOnContentFrame(string url) { return WrapOnJsProtocol("loadUrlOnContentFrame('" + url + "');"); }
		
		public static string loadUrlOnHelpPageFrame(string url) { return WrapOnJsProtocol("loadUrlOnHelpPageFrame('" + url + "');"); }


		public static string showAboutPage(string url) { return WrapOnJsProtocol("showAboutPage('" + url + "');"); }

		/// <summary>
		/// reverse is inserted unquoted as a boolean literal. The About, Feedback, Complete and
		/// Settings variants differ only in the page function they name.
		/// </summary>
		public static string showExternalPageOnAboutFrame(string url,  bool reverse) { return WrapOnJsProtocol("showExternalPageOnAboutFrame('" + url + "', " + reverse.ToString().ToLower()  + ");"); }

		public static string showExternalPageOnFeedbackFrame(string url,  bool reverse) { return WrapOnJsProtocol("showExternalPageOnFeedbackFrame('" + url + "', " + reverse.ToString().ToLower()  + ");"); }

		public static string showExternalPageOnCompleteFrame(string url,  bool reverse) { return WrapOnJsProtocol("showExternalPageOnCompleteFrame('" + url + "', " + reverse.ToString().ToLower()  + ");"); }
		
		public static string showExternalPageOnSettingsFrame(string url,  bool reverse) { return WrapOnJsProtocol("showExternalPageOnSettingsFrame('" + url + "', " + reverse.ToString().ToLower()  + ");"); }

		public static string showMainCategoryPage(string url) { return WrapOnJsProtocol("showMainCategoryPage('" + url + "');"); }

		public static string showEmergencyPage(string url) { return WrapOnJsProtocol("showEmergencyPage('" + url + "');"); }

		public static string showSettingsPage(string url) { return WrapOnJsProtocol("showSettingsPage('" + url + "');"); }

		public static string showLearningCourseCompletionPage(string url) { return WrapOnJsProtocol("showLearningCourseCompletionPage('" + url + "');"); }

		public static string learningCourseCompletionGoToMainPage() { return WrapOnJsProtocol("learningCourseCompletionGoToMainPage();"); }

        /// <summary>
        /// timeout is in milliseconds, so 300 runs closeCategoryPanelIfPhone about 300 ms after the
        /// snippet executes.
        /// </summary>
        public static string CloseCategoryPanelIfPhoneWithTimeout(int timeout) { return WrapOnJsProtocol("setTimeout(function() { closeCategoryPanelIfPhone(); }, " + timeout + ");"); }

        public static string closeCategoryPanelIfPhone() { return WrapOnJsProtocol("closeCategoryPanelIfPhone();"); }

		public static string reselectLastCategoryTabClicked() { return WrapOnJsProtocol("reselectLastCategoryTabClicked();"); }
		
		public static string showFeedbackPage(string url) { return WrapOnJsProtocol("showFeedbackPage('" + url + "');"); }

		/// <summary>
		/// json is inserted raw as the argument, so it must already be valid JavaScript literal
		/// text such as an array or object.
		/// </summary>
		public static string refreshCalendar(string json) { return WrapOnJsProtocol("refreshCalendar(" + json + ");"); }

		public static string buildFeedbackOptions(string json) { return WrapOnJsProtocol("buildFeedbackOptions(" + json + ");"); }

		public static string getAppState() { return WrapOnJsProtocol("getAppState();"); }

		public static string setAppState(string appState) { return WrapOnJsProtocol("setAppState('" + appState + "');"); }

		public static string addNewEventToCalendar(string reminderJson) { return WrapOnJsProtocol("addNewEventToCalendar(" + reminderJson + ");"); }
		
		public static string showLoading() { return WrapOnJsProtocol("showLoading();"); }

		public static string hideLoading() { return WrapOnJsProtocol("hideLoading();"); }
		
		public static string doBackButtonPressed() { return WrapOnJsProtocol("doBackButtonPressed();"); }

		/// <summary>
		/// The page's own pauseMedia is tried first inside try/catch, so the rest still runs on
		/// pages that lack it. Every video and audio element is then muted and paused, and elements
		/// matched by the play-pause tag selector are switched to the play class.
		/// </summary>
		public static string pauseMedia() {
			return WrapOnJsProtocol(@"

				try { pauseMedia(); } catch(e){}

			    var videos = document.querySelectorAll('video'),
			        audios = document.querySelectorAll('audio');
			    
			    var playPauseElements = document.querySelectorAll('play-pause');
			    
			    var muteMe = function (elem) {
					    elem.muted = true;
					    elem.pause();
					};
		    
			    [].forEach.call(videos, muteMe);
			    [].forEach.call(audios, muteMe);
		    	
		    	if (playPauseElements !== null) {
		    		playPauseElements.forEach((item) => {
		    			item.classList.add('play');
		    			item.classList.remove('pause');	
		    		});
		    	}
			    
			");
		}

		public static string resumeMedia() { return WrapOnJsProtocol("resumeMedia();"); }
         
        public static string pauseOCATSlides() { return WrapOnJsProtocol("pauseOCATSlides();"); }

        public static string resumeOCATSlideFromBackground() { return WrapOnJsProtocol("resumeOCATSlideFromBackground();"); }

		public static string resetCourseCompletionButton() { return WrapOnJsProtocol("resetCourseCompletionButton();"); }

        public static string clearCachedDocumentsListItems() { return WrapOnJsProtocol("clearCachedDocumentsListItems();"); }

        public static string pushToHistory(string href, string title) { return WrapOnJsProtocol("pushToHistory('" + href + "', '" + title + "');"); }

        public static string resetHistory() { return WrapOnJsProtocol("resetHistory();"); }

        public static string pushToHistoryAndResetHistory(string href, string title) { return WrapOnJsProtocol("pushToHistoryAndResetHistory('" + href + "', '" + title + "');"); }

        /// <summary>
        /// Navigates the web view by assigning window.location.href directly, without calling a
        /// page function.
        /// </summary>
        public static string SendHrefForBounceBack(string href) { return WrapOnJsProtocol("window.location.href = '" + href + "';"); }

		public static string validateForm() { return WrapOnJsProtocol("validateForm();"); }

		/// <summary>
		/// Both flags are always passed as true; callers cannot change them.
		/// </summary>
		public static string getFormValues() { return WrapOnJsProtocol("getFormValues(true, true);"); }

		public static string setFormValues(string formValuesJson) { return WrapOnJsProtocol("setFormValues(" + formValuesJson + ");"); }

		public static string resetForm() { return WrapOnJsProtocol("resetForm();"); }

	   	public static string resetFormBaseValues() { return WrapOnJsProtocol("resetFormBaseValues();"); }

	   	public static string getFormIsDirty() { return WrapOnJsProtocol("getFormIsDirty();"); }

	   	public static string setFormPhoto(string photoElementId, string photoPath) { return WrapOnJsProtocol("setFormPhoto('" + photoElementId + "', '" + photoPath + "');"); }

		public static string removeFormPhoto(string photoElementId) { return WrapOnJsProtocol("removeFormPhoto('" + photoElementId + "');"); }


		/// <summary>
		/// The element selector is fixed in the snippet, so the page function always targets
		/// #liAddFeedback.
		/// </summary>
		public static string setFeedbackStyleToNormal() { return WrapOnJsProtocol("setFeedbackStyleToNormal('#liAddFeedback');"); }

		public static string goToDefaultPage() {
			//Navigate to default (where mobile apps are storing the content portion of their HTML)
			return WrapOnJsProtocol("goToDefaultPage();");
		}

		public static string goToCategoryInitialPage() {
			return WrapOnJsProtocol("goToCategoryInitialPage();");
		}


		/// <summary>
		/// Prepares text for a single- or double-quoted JavaScript literal. null comes back as
		/// null. Backslashes are doubled first so the backslashes added later are not doubled
		/// again; for example O'Neil becomes O\'Neil. CR and LF become \r and \n. U+2028 and U+2029
		/// are escaped because older JavaScript engines treat them as line terminators inside
		/// string literals.
		/// </summary>
		internal static string EscapeJsString(string value) {
			if (value == null) {
				return value;
			}
			return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"")
				.Replace("\r", "\\r").Replace("\n", "\\n")
				.Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
		}

		/// <summary>
		/// On Android, restartVideo(); becomes javascript:{restartVideo();}, a URL-style script
		/// whose braces hold the statements as one block. On other platforms the bare script is
		/// returned. Every public method depends on this wrapping.
		/// </summary>
		private static string WrapOnJsProtocol(string function) {
			if(WelrodexShared.IsAndroid) {
				return "javascript:{" + function          + "}";
			}
			return function;
		}
	}

}
