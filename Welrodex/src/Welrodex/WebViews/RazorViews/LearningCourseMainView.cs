namespace WELRODEX.WebViews.RazorViews
{
    using Settings;
    using Forms;
    using Installation;
    using Utilities;
    using Data.Lib;
    using Data.Models;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class LearningCourseMainView : LearningCourseMainViewBase
    {
        public override void Execute()
        {


WriteLiteral("\n");


WriteLiteral("\n<html>\n<head>\n\t<meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width,initial-scale=1,maximum-scale=1,user-scalable=no\"");

WriteLiteral(">\n\t<meta");

WriteLiteral(" http-equiv=\"X-UA-Compatible\"");

WriteLiteral(" content=\"IE=edge,chrome=1\"");

WriteLiteral(">\n\t<meta");

WriteLiteral(" name=\"HandheldFriendly\"");

WriteLiteral(" content=\"true\"");

WriteLiteral(">\n\n    <script");

WriteAttribute("src", " src=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true)
, System.Tuple.Create<string, object, bool>("", (object)App.jQueryVersion, false)
, System.Tuple.Create<string, object, bool>("", (object)".js", true)});


WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.allowCrossDomainPages = true;\n        });\n    </script>\n    <script");

WriteAttribute("src", " src=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true)
, System.Tuple.Create<string, object, bool>("", (object)App.jQueryMobileVersion, false)
, System.Tuple.Create<string, object, bool>("", (object)".js", true)});


WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral(" ></script>\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/css/", true)
, System.Tuple.Create<string, object, bool>("", (object)App.jQueryMobileVersion, false)
, System.Tuple.Create<string, object, bool>("", (object)".css", true)});


WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n");


            
            #line 23 "LearningCourseMainViewBase.cshtml"
           if(App.IncludeJqeryMigrationAgent) { 
            
            #line default
            #line hidden
WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true)
, System.Tuple.Create<string, object, bool>("", (object)App.jQueryMigrationAgent, false)
, System.Tuple.Create<string, object, bool>("", (object)".js", true)});


WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");


            
            #line 24 "LearningCourseMainViewBase.cshtml"
 } 
            
            #line default
            #line hidden

WriteLiteral("\n\t<script");

WriteLiteral(" src=\"./breadcrumbs/jquery-rcrumbs.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n\t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./breadcrumbs/jquery-rcrumbs-min.css\"");

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" />\n\n");


            
            #line 28 "LearningCourseMainViewBase.cshtml"
     if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Reference) { 
            
            #line default
            #line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");


            
            #line 30 "LearningCourseMainViewBase.cshtml"
     } else if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse) { 
            
            #line default
            #line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");


            
            #line 32 "LearningCourseMainViewBase.cshtml"
	 } 
            
            #line default
            #line hidden

WriteLiteral("\n");


            
            #line 34 "LearningCourseMainViewBase.cshtml"
     if(!string.IsNullOrEmpty(ApplicationSettings.MainCssFile)) { 
		string main = "." + ApplicationSettings.MainCssFile;

            
            #line default
            #line hidden
WriteLiteral("\t    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)main, false)});


WriteLiteral(" > \n");


            
            #line 36 "LearningCourseMainViewBase.cshtml"
	 } 
            
            #line default
            #line hidden

WriteLiteral("    ");


            
            #line 37 "LearningCourseMainViewBase.cshtml"
      if(WelrodexShared.IsAndroid) {


            
            #line default
            #line hidden
WriteLiteral("    \t<style>\n    \t\t.tabbedContentFrame\n    \t\t{\n    \t\t\theight:100% !important; \n    \t\t}\n    \t</style>\n");


            
            #line 44 "LearningCourseMainViewBase.cshtml"
    }

            
            #line default
            #line hidden

WriteLiteral("\n\t<script");

WriteLiteral(" src=\"./fastclick/fastclick.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n\n\t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\t\t$(function() {\n\t\t    FastClick.attach(document.body);\n\t\t});\n\n\n\n\t\tvar contentTrail = [];\n\t\tvar activeCategoryId = null;\n\t\tvar activeTrailIndex = null;\n\t\tvar breadCrumbs = [];\n\t\tvar historyCrumbs = [];\n\t\tvar sequentiallyRestrictedCategories = [];\n\t\tvar pagesThatLoadHomePageOnForward = [];\n\t\tvar pagesThatLoadHomePageOnBack = [];\n\n\t\tvar setNewActiveCategoryId = function(id) {\n\t\t\tactiveCategoryId = id;\n\t\t\tif(lastActiveId) setActiveTrailId(lastActiveId);\n\t\t}\n\n\t\tvar setLastOCATTimestamp = function(id, timestamp) {\n\t\t\twindow.contentFrame.setLastOCATTimestamp(id, timestamp);\n\t\t}\n\n\t\tvar pauseOCATSlides = function() {\n\t\t\ttry {\n\t\t\t\twindow.contentFrame.pauseOCATSlides();\n\t\t\t} catch(e) {}\n\t\t}\n\t\tvar resumeOCATSlideFromBackground = function() {\n\t\t\ttry {\n\t\t\t\twindow.contentFrame.resumeOCATSlideFromBackground();\n\t\t\t} catch(e) {}\n\t\t}\n\n\t\tvar completionIsAvailable = function() {\n\t\t\treturn $(\"#completeNavBarTabButton\").attr(\"isdisabled\") == \"false\";\n\t\t}\n\n\t\t//on iPhones 7 plus, the frame will go invisible when we change pages due to an iOS brain fart >=(\n\t\tvar refreshSecondaryFrameBackfaceVisibility = function() {\n\t\t\t$(\".secondaryContentFrame\").css(\"-webkit-backface-visibility\", \"\");\n\t\t\t$(\".secondaryContentFrame\").css(\"-webkit-backface-visibility\", \"hidden\");\n\n\t\t\tsetTimeout(function() {\n\t\t\t\t$(\".secondaryContentFrame\").css(\"-webkit-backface-visibility\", \"\");\n\t\t\t\tsetTimeout(function() {\n\t\t\t\t\t$(\".secondaryContentFrame\").css(\"-webkit-backface-visibility\", \"hidden\");\n\t\t\t\t}, 20);\n\t\t\t}, 20);\n\t\t}\n\n\t\t\t\n\t\tvar lastActiveId = null;\n\t\tvar setActiveTrailId = function(activeId) {\n\t\t\tlastActiveId = activeId;\n\t\t\tvar targetActiveTrailIndex = contentTrail[activeCategoryId].indexOf(activeId);\n\n\t\t\t//prevent falling back to a certain content after loading a glossary and not pressing the back button\n\t\t\toverridingPrevButtonAction = null;\n\t\t\t\n\t\t\t//we recieved an id we are not tracking (e.g. a link from the emergency)\n\t\t\t//don't do anything\n\t\t\tif(targetActiveTrailIndex < 0) return;\n\n\t\t\tactiveTrailIndex = targetActiveTrailIndex;\n\n\t\t\t$(\"#ibPrevious\").attr(\"isEnabled\", (activeTrailIndex >= 1) ? \"true\" : \"false\");\n\t\t\t$(\"#ibForward\").attr(\"isEnabled\", (activeTrailIndex >= 0 && activeTrailIndex < contentTrail[activeCategoryId].length - 1) ? \"true\" : \"false\");\n\n\t\t\t$(\"#fullScreenBackNavButton\").attr(\"isDisabled\", (activeTrailIndex >= 1) ? \"false\" : \"true\");\n\t\t\t$(\"#fullScreenForwardNavButton\").attr(\"isDisabled\", (activeTrailIndex >= 0 && activeTrailIndex < contentTrail[activeCategoryId].length - 1) ? \"false\" : \"true\");\n\n\t\t\t\n\t\t\t//make sure we are not showing the begin course button\n\t\t\t$(\"#startCourseButtonArea\").hide();\n\t\t\t$(\"#indexNavigationArea\").show();\n\n\t\t\t//refresh displays\n\t\t\t//sometimes the styles are not updated unless we do this\n\t\t\t$(\"#ibPrevious, #ibForward, #fullScreenBackNavButton, #fullScreenForwardNavButton\").hide().show(0);\n\n\n\t\t\t//also set the index place indicator;\n\t\t\tvar indexPlaceIndicatorContainer = $(\"#navigationIndexPlaceIndicator\");\n\t\t\tindexPlaceIndicatorContainer.html((activeTrailIndex + 1) + \"/\" + contentTrail[activeCategoryId].length);\n\n\t\t\t//and percentage\n\t\t\tvar percentageIndicatorContainer = $(\".navigationPercentageIndicator\");\n\t\t\tpercentageIndicatorContainer.html(window.glossaryFrame.getPercentageCompleted() + \"%\");\n\t\t}\n\n\t\tvar overridingPrevButtonAction = null;\n\t\tvar anchorLastContentToPrevButton = function() {\n\t\t\toverridingPrevButtonAction = function() {\n\t    \t\tdoExplicitTapOnGlossaryOfElementWithId(lastActiveId);\n\t\t\t}\n\t\t}\n\n\t\tvar backForwardNavLock = false;\n\t\tvar doubleTapOnExplicitClick = false;\n\t\tvar blockedActionHasBeenVerified = true;\n\t\tvar onIbPreviousTouch = function(forceBack) {\n\n\t\t\tif (backForwardNavLock)\n\t\t\t\treturn;\n\n\t\t\tsetTimeout(function() { backForwardNavLock = false;}, 500);\n\t\t\tbackForwardNavLock = true;\n\t\t\t\n\t\t\tif(contentTrail[activeCategoryId].length <= 0 || !activeTrailIndex || activeTrailIndex == 0) return;\n\t\t\tif(!forceBack && (!$(this).attr(\"isEnabled\") || $(this).attr(\"isEnabled\").toLowerCase() == \"false\")) return;\n\n\n        \tvar okAction = function() {\n\n        \t\tvar currentId = contentTrail[activeCategoryId][activeTrailIndex];\n\t\t\t\tvar targetId = contentTrail[activeCategoryId][activeTrailIndex - 1];\n\t\t\t\tblockedActionHasBeenVerified = true;\n\n\t\t\t\tif(pagesThatLoadHomePageOnBack.indexOf(currentId) >= 0) {\n\t\t\t\t\tshowHelpPage();\n\t\t\t\t} else {\n\t\t\t\t\tif(overridingPrevButtonAction) {\n\t\t\t\t\t\toverridingPrevButtonAction();\n\t\t\t\t\t\toverridingPrevButtonAction = null;\n\t\t\t\t\t} else {\n\n\t\t\t\t\t\twindow.glossaryFrame.doExplicitTapOfElementById(targetId);\n\t\t\t\t\t}\n\t\t\t\t}\n\n\t\t\t};\n\n        \tif(window.contentFrame.navigationIsBlocked && window.contentFrame.navigationIsBlocked()) {\n        \t\tpresentConfirmDialog(\"Are you sure you want to navigate away from this page?\", \"");


            
            #line 200 "LearningCourseMainViewBase.cshtml"
                                                                    Write(ApplicationSettings.CourseTitle);

            
            #line default
            #line hidden
WriteLiteral("\", function() {okAction();});\n        \t}\n        \telse {\n        \t\tokAction();\n\t\t\t\tblockedActionHasBeenVerified = false;\n        \t}\n\t\t}\n\n\t\tvar onIbForwardTouch = function(forceForward) {\n\n\t\t\tif (backForwardNavLock)\n\t\t\t\treturn;\n\n\t\t\tsetTimeout(function() { backForwardNavLock = false;}, 500);\n\t\t\tbackForwardNavLock = true;\n\n\t\t\tif(contentTrail[activeCategoryId].length <= 0 || activeTrailIndex == null || activeTrailIndex == contentTrail[activeCategoryId].length) return;\n\t\t\tif(!forceForward && (!$(this).attr(\"isEnabled\") || $(this).attr(\"isEnabled\").toLowerCase() == \"false\")) return;\n\n        \tvar okAction = function() {\n\n        \t\tvar currentId = contentTrail[activeCategoryId][activeTrailIndex];\n\t\t\t\tvar targetId = contentTrail[activeCategoryId][activeTrailIndex + 1];\n\t\t\t\tblockedActionHasBeenVerified = true;\n\n\t\t\t\tif(pagesThatLoadHomePageOnForward.indexOf(currentId) >= 0) {\n\t\t\t\t\tshowHelpPage();\n\n\t\t\t\t} else {\n\t\t\t\t\twindow.glossaryFrame.doExplicitTapOfElementById(targetId, forceForward);\n\t\t\t\t}\n\n\t\t\t};\n\n        \tif(window.contentFrame.navigationIsBlocked && window.contentFrame.navigationIsBlocked()) {\n        \t\tpresentConfirmDialog(\"Are you sure you want to navigate away from this page?\", \"");


            
            #line 233 "LearningCourseMainViewBase.cshtml"
                                                                    Write(ApplicationSettings.CourseTitle);

            
            #line default
            #line hidden
WriteLiteral("\", function() {okAction();});\n        \t}\n        \telse {\n        \t\tokAction();\n\t\t\t\tblockedActionHasBeenVerified = false;\n        \t}\n\t\t}\n\n        var isPhone = function () {\n            return $('#phoneDetector').css('display') == 'none' || /iPhone|iPod|BlackBerry|IEMobile|Opera Mini/i.test(navigator.userAgent);\n        }\n\t\t\n\t\tvar isAndroid = function() {\n\t\t    return /Android/i.test(navigator.userAgent);\n\t\t}\n         \n\t\t//unused functions called by child frames\n\t\tvar getCurrentSearchQuery \t= function() {return null;}\n\t\tvar doBackHistory \t\t\t= function() {return null;}\n\t\tvar hideLoading \t\t\t= function() {return null;}\n\t\tvar SetActiveFavorites\t\t= function(favoritesList, newFavoritesHref) {return null;}\n\t\tvar clearCachedDocumentsListItems = function() { return null}\n\n\n\t\tvar forceForwardHistory = function() { \n\t\t\tonIbForwardTouch(true);\n\t\t}\n\n\t\tvar buildFeedbackOptions = function(optionsData) {\n\t\t\twindow.aboutFrame.buildFeedbackOptions(optionsData);\n\t\t}\n\n\t\tvar nextPushToHistory = null;\n\t\tvar pushToHistory = function(href, title) {\n\t\t\tnextPushToHistory = function() { doPushToHistory(href, title); };\n\t\t}\n\n\t\tvar doPushToHistory = function(href, title)\n        {        \t\n        \tvar crum = {\n        \t\t\"href\":href,\n        \t\t\"title\":title\n        \t}\n\n        \tbreadCrumbs = [];\n        \tbreadCrumbs.push(crum);\n\t\t\tbuildBreadcrumbs();\n\n        }\n\n\t\tvar buildBreadcrumbs = function()\n        {\n        \tvar list = $('<ul id=\"breadcrumbList\" style=\"margin:0\"></ul>');\n        \t$('#glossaryTitle').empty();\n        \t$('#glossaryTitle').append(list);\n\n        \tvar items = [];\n\t\t\tfor(var i = 0; i < breadCrumbs.length; i++) {\n\t\t\t\tvar crumb = breadCrumbs[i];\n\t\t\t\tvar isLastCrumb = i >= breadCrumbs.length - 1;\n\t\t\t\tvar hrefCall = isLastCrumb ? \"\" : \"goToBreadCrumb(\" + i + \");\";\n\t\t\t\tvar listElement = '<li class=\"breadCrumb ' + (isLastCrumb ? 'ellipsis' : '') + ' show\"><h3 style=\"color:white;margin:0\">' + crumb.title + '</h3>';\n\t\t\t\tif(!isLastCrumb) listElement += '<span class=\"divider\">></span>';\n\t\t\t\tlistElement += '</li>';\n\t\t\t\tlistElement = $(listElement);\n\n\t\t\t\titems.push(listElement);\n\t\t   \t\tlist.append(listElement);\n\n\t\t\t}\n\n\t\t   var plug = $('#breadcrumbList').rcrumbs({\n\t\t   \t\tellipsis: true,\n\t\t   \t\twindowResize: true,\n\t\t   \t\tnbUncollapsableCrumbs: 1,\n\t\t   \t\toverrideUl: list,\n\t\t   \t\toverrideLi: $(items)\n\t\t   });\n        }\n\n\n\n        $(window).load(function () {  \n\n        \tsetGlobalFontSize(\"");

            
            #line 370 "LearningCourseMainViewBase.cshtml"
                                    Write(WelrodexShared.UserFontSize);

            
            #line default
            #line hidden
WriteLiteral("\");\n\n        \tsetUpNavBar();\n\n        \t//because fastClick library breaks our touch-outside-to-dismiss panel thingy\n        \t$(\".ui-panel-dismiss\").addClass(\"needsclick \");\n\n        \t//for when we dismiss the panel tapping outside of it on tablets\n        \t$('#mainOptionsPanel').on( \"panelclose\", function() {\n        \t\t$(\".navBarTab\").attr(\"active\", false);\n\n        \t\tif(activeTrailIndex != null) { \n\t\t\t\t\t$(\"#indexNavigationArea\").show();\n        \t\t}\n        \t\telse $(\"#startCourseButtonArea\").show();\n        \t});\n\n        \t$(\"#cornerAppLogoImage, #hiddenMenuButton\").on(\"touchstart\", function() {\n        \t\tif(lastActiveTab) {\n        \t\t\tlastActiveTab.trigger(\"touchstart\");\n        \t\t} else {\n        \t\t\t$($(\".navBarTab[default='true']\")[0]).trigger(\"touchstart\");\n        \t\t}\n        \t});\n\n        \t$(\"#ibBeginCourse\").on(\"touchstart\", onIbBeginCourseTouchStart);\n        \t$(\"#ibContinueCourse\").on(\"touchstart\", onContinueCourseButtonTap);\n        \t$(\"#ibPrevious\").on(\"touchstart\", onIbPreviousTouch);\n        \t$(\"#ibForward\").on(\"touchstart\", onIbForwardTouch);\n        \t$(\"#toggleUIButton\").on(\"click\", toggleUI);\n\n\n        \t$(\".fullScreenUiButton\").on(\"click\", onFullScreenUiButtonClick);\n\n        \t$(\"#fullScreenMenuButton, #fullScreenMenuButtonPhone\").on(\"touchstart\", onFullScreenMenuToggleClick);\n\n\n        \t$(\"#ibHelpPageTablet, #ibHelpPagePhone\").off().on('touchstart', function(e){ \n        \t\te.stopPropagation();\n        \t\tshowHelpPage();\n        \t\treturn false;\n    \t\t});\n\n        \t//fix popup not closing the first time its closed\n        \t$(\"#loadingPopup\").popup(\"open\").popup(\"close\");\n        \t//brute force to make sure it closes since apparently it doesn't close on some android phones\n        \tsetTimeout(function() {$(\"#loadingPopup\").popup(\"close\");}, 500);\n        \tsetTimeout(function() {$(\"#loadingPopup\").popup(\"close\");}, 1000);\n\n\t\t\tsetTimeout(function(){ \n\t\t\t\twindow.location.href = \"eDivo://RecordDeviceType?DeviceType=\" + (isPhone() ? \"phone\" : \"tablet\");\n\t\t\t}, 300);\n\n");


            
            #line 429 "LearningCourseMainViewBase.cshtml"
			    if(ApplicationSettings.EnableFullScreenUIFadeOut) {
    				
WriteLiteral("\t\t\t\t");

WriteLiteral("\n\t\t\t\t\tresetFSUITimeout();\n\t\t\t\t\tdocument.addEventListener(\"touchstart\", function() { window.parent.triggerFullScreenUiShow(); });\n\t\t\t\t");

WriteLiteral("\n");


            
            #line 432 "LearningCourseMainViewBase.cshtml"
   				}

            
            #line default
            #line hidden

WriteLiteral("\n");


            
            #line 433 "LearningCourseMainViewBase.cshtml"
                 if(WelrodexShared.IsDebug) {
            
            #line default
            #line hidden
WriteLiteral("\t            ");

WriteLiteral("\n\t   \t\t\t\t$.event.special.tap.emitTapOnTaphold = false;\n\t\t\t\t\t$('#cornerAppLogoImage').on('taphold', function() {\n\t\t\t\t\t\twindow.location.href = \"app://MarkAllContentAsViewed\";\n\t\t\t\t\t});\n\t\t\t\t");

WriteLiteral("\n");


            
            #line 438 "LearningCourseMainViewBase.cshtml"
   				}

            
            #line default
            #line hidden
WriteLiteral("        });\n\n        $( window ).on( \"orientationchange\", function( event ) {\n\t\t  $(\".contentTab\").not(\".contentTabHidden\").height(\"100%\");\n\t\t  if(lastExecutedContentFrameLoad) lastExecutedContentFrameLoad();\n\t\t  onContentFrameLoad($(\"#contentFrame\"));\n\t\t});\n\n\t\tvar triggerAllResizeEvents = function() {\n\t\t\twindow.dispatchEvent(new Event('orientationchange'));\n\t\t\twindow.dispatchEvent(new Event('resize'));\n\t\t\twindow.contentFrame.window.dispatchEvent(new Event('orientationchange'));\n\t\t\twindow.contentFrame.window.dispatchEvent(new Event('resize'));\n\t\t}\n\n\t\tvar currentFadeOutTimeout = null;\n\t\tvar resetFSUITimeout = function() {\n\t\t\tvar fadeOutDuration = ");


            
            #line 454 "LearningCourseMainViewBase.cshtml"
                             Write(ApplicationSettings.FullScreenUIFadeOutTimeout);

            
            #line default
            #line hidden
WriteLiteral(";\n\n\t\t\tif(currentFadeOutTimeout) {\n\t\t\t\tclearTimeout(currentFadeOutTimeout);\n\t\t\t}\n\t\t\t\n\t\t\tcurrentFadeOutTimeout = setTimeout(function() {\n\t\t\t\t$(\"#fullScreenUiButtonsContainer\").fadeOut(500);\n\t\t\t}, fadeOutDuration);\n\t\t}\n\t\t\t\n\t\tvar triggerFullScreenUiShow = function() {\n\t\t\t$(\"#fullScreenUiButtonsContainer\").fadeIn(0);\n\n\t\t\tresetFSUITimeout();\n\t\t}\n\n\t\tvar setUpFullScreenUiHide = function() {\n\n\t\t\tvar uiContainer = $(\"#fullScreenUiButtonsContainer\");\n\t\t\t\n\t\t\tvar setUpFunc = \"(function () {\";\n\t\t\tsetUpFunc += 'document.addEventListener(\"touchstart\", function() { window.parent.triggerFullScreenUiShow(); });';\n\t\t\tsetUpFunc += \"})();\";\n\t\t\twindow.contentFrame.window.eval(setUpFunc);\n\t\t}\n\t\t\t\n\t\tvar onFullScreenUiButtonClick = function() {\n\t\t\tvar target = $(this).attr(\"buttonTarget\");\n\t\t\tif(!target || target.length <= 0) return;\n\t\t\tvar target = $(\"#\" + target);\n\t\t\ttarget.trigger(\"touchstart\");\n\t\t}\n\n\t\t//triggered by #toggleUiButton\n\t\tvar uiHiddenShallow = false;\n\t\tvar toggleUI = function() {\n\t\t\tif(uiHiddenShallow) {\n\t\t\t\t$(\"#mainHeaderBar, #mainFooterBar\").show();\n\t\t\t\t$(\"#mainContentContainer, #mainOptionsPanel, #fullScreenUiButtonsContainer, #toggleUIButton\").removeClass(\"fullScreen\");\n\t\t\t\t$(\"#fullScreenUiMiscMenuButtons, #fullScreenUiNavigationButtons, #fullScreenMenuButton, #fullScreenMenuButtonPhone\").removeClass(\"shown\");\n\t\t\t\tuiHiddenFull = true;\n\t\t\t} else {\n\t\t\t\t$(\"#mainHeaderBar, #mainFooterBar\").hide();\n\t\t\t\t$(\"#mainContentContainer, #mainOptionsPanel, #fullScreenUiButtonsContainer, #toggleUIButton\").addClass(\"fullScreen\");\n\t\t\t\t$(\"#fullScreenUiNavigationButtons, #fullScreenMenuButton, #fullScreenMenuButtonPhone\").addClass(\"shown\");\n\t\t\t}\n\t\t  \tonContentFrameLoad($(\"#contentFrame\"));\n\t\t  \ttry{\n\t\t  \t\twindow.contentFrame.triggerSavedOrientationChangeEvents();\n\t\t  \t} catch(e) {}\n\n\t\t\twindow.contentFrame.window.eval(getFullScreenUiTextFunction(!uiHiddenShallow));\n\t\t\t\n\t\t\tuiHiddenShallow = !uiHiddenShallow;\n\t\t}\n\n\n\t\tvar uiHiddenFull = true;\n\t\tvar onFullScreenMenuToggleClick = function() {\n\t\t\tif(uiHiddenFull) {\n\t\t\t\t$(\"#fullScreenUiMiscMenuButtons\").addClass(\"shown\");\n\t\t\t} else {\n\t\t\t\t$(\"#fullScreenUiMiscMenuButtons\").removeClass(\"shown\");\n\t\t\t}\n\t\t\tuiHiddenFull = !uiHiddenFull;\n\t\t}\n\n\t\tvar getFullScreenUiTextFunction = function(fullScreen) {\n\t\t\tvar foo = \"(function() { \";\n\t\t\tfoo += \"var elements = document.querySelectorAll('.fullScreenListener');\";\n\t\t\tfoo += \"for(var i = 0; i < elements.length; i++) {\";\n\t\t\tfoo += \"elements[i].classList.\" + (fullScreen ? \"add\" : \"remove\") + \"('fullScreenActivated');\" ;\n\t\t\tfoo += \"}\";\n\t\t\tfoo += \"})();\";\n\t\t\treturn foo;\n\t\t}\n\n\n\n\t\t\t\n\n\t\tvar triggerBeginCourse = function() {\n\t\t\t$(\"#ibBeginCourse\").trigger(\"touchstart\");\n\t\t}\n\n\t\tvar onIbBeginCourseTouchStart = function() {\n\t\t\t$(\"#startCourseButtonArea\").hide();\n\t\t\t$(\"#indexNavigationArea\").show();\n\n\t\t\tvar firstValidCatId = Object.keys(contentTrail)[0];\n\t\t\tif(contentTrail[firstValidCatId].length <= 0) return;\n\n\t\t\t//we have to do this twice, otherwise it won't work when we select a category before pressing anything else\n\t\t\twindow.glossaryFrame.doExplicitTapOfElementById(contentTrail[firstValidCatId][0]);\n\t\t\twindow.glossaryFrame.doExplicitTapOfElementById(contentTrail[firstValidCatId][0]);\n\t\t\tsetTimeout(function() {\n\t\t\t\t$('#contentFrame').hide().show();\n\t\t\t}, 50);\n\t\t}\n\n\t\tvar onContinueCourseButtonTap = function() {\n\n\t\t\t$(\"#startCourseButtonArea\").hide();\n\t\t\t$(\"#indexNavigationArea\").show();\n\n\t\t\twindow.glossaryFrame.tapFirstUnviewedContentItem();\n\n\t\t\tsetTimeout(function() {\n\t\t\t\t$('#contentFrame').hide().show();\n\t\t\t}, 50);\n\t\t}\n\n        var setUpNavBar = function() {\n        \tvar tabs = $(\".navBarTab\");\n        \ttabs.on(\"touchstart\", onNavBarTouchStart);\n        }\n\n        var lastActiveTab = null;\n        var onNavBarTouchStart = function(e) {\n        \te.preventDefault();\n        \te.stopPropagation();\n\n\t       if(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\n        \tvar tabDisabled = $(this).attr(\"isDisabled\") == \"true\";\n        \tif(tabDisabled) return;\n\n        \tlastActiveTab = $(this);\n\n        \t//find if we should be active\n        \tvar tabActive = $(this).attr(\"active\") == \"true\";\n        \ttabActive = !tabActive;\n\n\n        \tvar target = $(this).attr(\"target\");\n        \tvar targetAsHref = false;\n        \ttry{\n        \t\ttargetAsHref = $(this).attr(\"targetAsHref\").toLowerCase() == \"true\";\n        \t} catch(e) {}\n        \tif(targetAsHref) {\n        \t\twindow.location.href = target;\n        \t\treturn;\n        \t} \n\n        \t//reset others\n        \t$(\".navBarTab\").attr(\"active\", false);\n        \t$(\".contentTab\").addClass(\"contentTabHidden\");\n\n        \t$(this).attr(\"active\", tabActive);\n        \ttarget = $(\"#\" + target);\n\n        \ttarget.removeClass(\"contentTabHidden\");\n        \ttarget.show();\n\n        \tif(tabActive) {\n\t\t\t\t$(\"#indexNavigationArea\").hide();\n\t\t\t\t$(\"#startCourseButtonArea\").hide();\n        \t} else {\n        \t\tif(activeTrailIndex != null) { \n\t\t\t\t\t$(\"#indexNavigationArea\").show();\n        \t\t}\n        \t\telse $(\"#startCourseButtonArea\").show();\n        \t}\n\n\n        \t$('#mainOptionsPanel').off(\"panelopen\");\n        \t$('#mainOptionsPanel').on(\"panelopen\", function() {\n\n\t        \t//fix the category title not showing on android after panel change\n\t        \ttry{\n\t        \t\ttarget.find(\"object\").contents()[0].defaultView.fixTitleDisplay();\n\t        \t} catch(e){}\n\n        \t\tsetTimeout(function() {\n        \t\t\tvar savedHeight = target.height();\n        \t\t\ttarget.height(0);\n        \t\t\ttarget.height(savedHeight);\n        \t\t}, 400);\n\n        \t\t$('#mainOptionsPanel').off(\"panelopen\");\n        \t});\n        \t$('#mainOptionsPanel').panel(tabActive ? \"open\" : \"close\");\n\n        \t//because on some android devices we will have 0px height after switching tabs for some weird reason\n        \tsetTimeout(function() {\n\t        \tif(target.find(\"object\").height() <= 0) {\n\t\t\t\t\tvar desiredHeight = target.height();\n\t\t\t\t\tadjustFrameToContents(getCurrentActiveFrameId(), desiredHeight); \n\t\t\t\t}\n        \t}, 150);\n\n        }\n\n        var getCurrentActiveFrameId = function() {\n        \treturn $(\".contentTab\").not(\".contentTabHidden\").find(\"object\").attr(\"id\");\n        }\n\n\n        var refreshContentFrameViewedContentProperties = function() {\n        \ttry{\n        \t\twindow.contentFrame.refreshViewedContentProperties();\n        \t} catch(e) {}\n        }\n\n        var adjustActiveFrameToContents = function(desiredHeight) {\n        \tadjustFrameToContents(\"contentFrame\", desiredHeight);\n        }\n\n        var adjustFrameToContents = function(frameId, desiredHeight) {\n\t\t\t\n        \t$(\"#\" + frameId).height(desiredHeight);\n\n        \t//ios implementation of scrolling after the height is modified is extremly crappy\n        \t//so we need to do ductape crap like the next four lines\n        \t$(\"#\" + frameId).parent().css(\"-webkit-overflow-scrolling\", \"\");\n        \t$(\"#\" + frameId).parent().css(\"-webkit-overflow-scrolling\", \"touch\");\n        \t$(\"#\" + frameId).css(\"-webkit-transform\", \"initial\");\n        \tsetTimeout(function() { $(\"#\" + frameId).css(\"-webkit-transform\", \"translate3d(0, 0, 0)\"); }, 50);\n\n        }\n\n        var lastExecutedContentFrameLoad = null;\n        var onContentFrameLoad = function(sender, preventScrollTop) {\n\t       var targetFrame = $(sender);\n\n\t       //so that we can repeat this on orientation change\n\t       lastExecutedContentFrameLoad = function() { onContentFrameLoad(sender); };\n\n\n        \ttry{ AssertContentFrameFontSizeFunctionality();} catch(e) {}\n\t       if(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\n\t       //always reset the height at the begining aka time 0 on our race conditions\n\t        targetFrame.height(\"100%\");\n\n        \tvar execute = function() {\n\t        \ttargetFrame.height(\"100%\");\n\t        \tvar fullHeight = targetFrame.parent().height();\n\t        \tvar document = targetFrame.contents();\n\t        \tvar documentHeight = document.height();\n\n\t        \tvar targetHeight = fullHeight > documentHeight ? fullHeight : documentHeight;\n\n\t        \ttargetFrame.height(targetHeight + \"px\");\n        \t}\n\n        \t//50 ms delay to give time for percentages height adjustments on the \n        \t//inside document that won't reflect until resized\n        \tsetTimeout(execute, 50);\n\n        \ttargetFrame.parent().css(\"overflow\", \"hidden\");\n        \tif(!preventScrollTop)\n        \t\ttargetFrame.parent().scrollTop(0);\n\n");


            
            #line 716 "LearningCourseMainViewBase.cshtml"
           if(WelrodexShared.IsAndroid) {
            	if(WelrodexShared.AndroidApi >= 19) {

            
            #line default
            #line hidden
WriteLiteral("targetFrame.parent().css(\"overflow\", \"visible\");");


            
            #line 718 "LearningCourseMainViewBase.cshtml"
		        } else {

            
            #line default
            #line hidden
WriteLiteral("targetFrame.parent().css(\"overflow\", \"scroll\");");


            
            #line 720 "LearningCourseMainViewBase.cshtml"
		        }

            
            #line default
            #line hidden


            
            #line 721 "LearningCourseMainViewBase.cshtml"
		    } 
        	else {

            
            #line default
            #line hidden
WriteLiteral("targetFrame.parent().css(\"overflow\", \"scroll\");");


            
            #line 724 "LearningCourseMainViewBase.cshtml"
		    } 

            
            #line default
            #line hidden

WriteLiteral("\n        \ttargetFrame.parent().css(\"height\", \"auto\");\n\n        \tif(!preventScrollTop)\n        \t\tsetTimeout(function() { targetFrame.parent().scrollTop(0);}, 500);\n\n\n        \t//set the background color to the background of the containing element\n        \t//this way we get 'smoother' transitions to other pages so the background doesn't 'flash'\n        \t//if we have a jquery page chances are we set the backgound on the page object so grab it there\n        \tvar existingPageObject = targetFrame.contents().find(\"#backgroundPositioningMainScreenHolder\");\n        \tif(existingPageObject.length <= 0) existingPageObject = targetFrame.contents().find(\"div[data-role='page']\");\n        \tif(existingPageObject.length <= 0) existingPageObject = targetFrame.contents().find(\"html\");\n\n        \tvar targetBackground = existingPageObject.css(\"background\");\n\n        \ttargetFrame.parent().css(\"background\", targetBackground);\n\n\t\t\tcontentFrame.window.eval(getFullScreenUiTextFunction(uiHiddenShallow));\n\n");


            
            #line 761 "LearningCourseMainViewBase.cshtml"
		     if(ApplicationSettings.EnableFullScreenUIFadeOut) {
    			
WriteLiteral("\t\t\t\t");

WriteLiteral("\n\t\t\t\t\tsetUpFullScreenUiHide();\n\t\t\t\t");

WriteLiteral("\n");


            
            #line 763 "LearningCourseMainViewBase.cshtml"
   				}
        		

            
            #line default
            #line hidden
WriteLiteral("\n        }\n\n        var AssertContentFrameFontSizeFunctionality = function() {\n\n\t    \tvar appendScript = function(selector) {\n\n    \t    \tvar script = $(selector);\n    \t    \tvar absSrc = script[0].src;\n\n\t    \t\tvar textFunction = \"var s = document.createElement('script');\";\n\t    \t\ttextFunction += \"s.src = '\" + absSrc + \"';\";\n\t    \t\ttextFunction += \"document.getElementsByTagName('body')[0].appendChild(s);\";\n\n\t\t\t\tcontentFrame.window.eval(textFunction);\n\t    \t}\n\n\t\t\tvar docHasJquery = !(contentFrame.window.$ === undefined);\n\t\t\tif(!docHasJquery) {\n    \t    \tappendScript(\"#jqueryScript\");\n    \t    }\n\n\t\t\tvar textFunction = \"var setGlobalFontSize = function(size) {\";\n\t\t\ttextFunction += \"\t$('#fontSizeStyle').remove();\";\n\t\t\ttextFunction += \"\tvar newStyleElement = $(\\\"<style id='fontSizeStyle'> *{-webkit-text-size-adjust: \\\" + size + \\\"%;}</style>\\\");\";\n\t\t\ttextFunction += \"\t$('body').append(newStyleElement);\";\n\t\t\ttextFunction += \"}\";\n\n\t\t\tcontentFrame.window.eval(textFunction);\n\n        }\n\n\t\tvar showFeedbackPage = function(pathToPage)\n\t\t{\n            $('#feedbackFrame').attr('data', pathToPage);\n");


            
            #line 808 "LearningCourseMainViewBase.cshtml"
            if(WelrodexShared.IsAndroid) { 
            
            #line default
            #line hidden
WriteLiteral("\t            ");

WriteLiteral("\n\t\t\t\t\t$('#feedbackFrame').hide();\n\t\t\t\t\t$('#feedbackFrame').show();\n\t\t\t\t");

WriteLiteral("\n");


            
            #line 811 "LearningCourseMainViewBase.cshtml"
   			} 
            
            #line default
            #line hidden

WriteLiteral("\n\t       if(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t}\n\n\t\tvar showAboutPage = function(pathToAboutPage)\n\t\t{\n            $('#aboutFrame').attr('data', pathToAboutPage);\n");


            
            #line 819 "LearningCourseMainViewBase.cshtml"
            if(WelrodexShared.IsAndroid) { 
            
            #line default
            #line hidden
WriteLiteral("\t            ");

WriteLiteral("\n\t\t\t\t\t$('#aboutFrame').hide();\n\t\t\t\t\t$('#aboutFrame').show();\n\t\t\t\t");

WriteLiteral("\n");


            
            #line 822 "LearningCourseMainViewBase.cshtml"
   			} 
            
            #line default
            #line hidden

WriteLiteral("\n\t       if(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t}\n\n\t\tvar showSettingsPage = function(pathToSettingsPage)\n\t\t{\n            $('#settingsFrame').attr('data', pathToSettingsPage);\n");


            
            #line 830 "LearningCourseMainViewBase.cshtml"
            if(WelrodexShared.IsAndroid) { 
            
            #line default
            #line hidden
WriteLiteral("\t            ");

WriteLiteral("\n\t\t\t\t\t$('#settingsFrame').hide();\n\t\t\t\t\t$('#settingsFrame').show();\n\t\t\t\t");

WriteLiteral("\n");


            
            #line 833 "LearningCourseMainViewBase.cshtml"
   			} 
            
            #line default
            #line hidden

WriteLiteral("\n\t       if(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t}\n\n\t\tvar showLearningCourseCompletionPage = function(pathToPage)\n\t\t{\n            $('#completeFrame').attr('data', pathToPage);\n");


            
            #line 841 "LearningCourseMainViewBase.cshtml"
            if(WelrodexShared.IsAndroid) { 
            
            #line default
            #line hidden
WriteLiteral("\t            ");

WriteLiteral("\n\t\t\t\t\t$('#completeFrame').hide();\n\t\t\t\t\t$('#completeFrame').show();\n\t\t\t\t");

WriteLiteral("\n");


            
            #line 844 "LearningCourseMainViewBase.cshtml"
   			} 
            
            #line default
            #line hidden

WriteLiteral("\n\t       if(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t}\n\n\t\tvar loadNotesPage = function(pathToPage)\n\t\t{\n            $('#notesFrame').attr('src', pathToPage);\n");


            
            #line 852 "LearningCourseMainViewBase.cshtml"
            if(WelrodexShared.IsAndroid) { 
            
            #line default
            #line hidden
WriteLiteral("\t            ");

WriteLiteral("\n\t\t\t\t\t$('#notesFrame').hide();\n\t\t\t\t\t$('#notesFrame').show();\n\t\t\t\t");

WriteLiteral("\n");


            
            #line 855 "LearningCourseMainViewBase.cshtml"
   			} 
            
            #line default
            #line hidden

WriteLiteral("\n\t       if(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t}\n\n\t\tvar showMainCategoryPage = function(pathToPage)\n\t\t{\n            $('#glossaryFrame').attr('data', pathToPage);\n");


            
            #line 863 "LearningCourseMainViewBase.cshtml"
            if(WelrodexShared.IsAndroid) { 
            
            #line default
            #line hidden
WriteLiteral("\t            ");

WriteLiteral("\n\t\t\t\t\t$('#glossaryFrame').hide();\n\t\t\t\t\t$('#glossaryFrame').show();\n\t\t\t\t");

WriteLiteral("\n");


            
            #line 866 "LearningCourseMainViewBase.cshtml"
   			} 
            
            #line default
            #line hidden

WriteLiteral("\n\t\t\tsetTimeout(function() {\n\t\t\t\tonContentFrameLoad($(\"#glossaryFrame\"));\n\t\t\t}, 200);\n\n\t       if(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t}\n\n\t\tvar showEmergencyPage = function(pathToPage)\n\t\t{\n            $('#emergencyFrame').attr('data', pathToPage);\n");


            
            #line 878 "LearningCourseMainViewBase.cshtml"
            if(WelrodexShared.IsAndroid) { 
            
            #line default
            #line hidden
WriteLiteral("\t            ");

WriteLiteral("\n\t\t\t\t\t$('#emergencyFrame').hide();\n\t\t\t\t\t$('#emergencyFrame').show();\n\t\t\t\t");

WriteLiteral("\n");


            
            #line 881 "LearningCourseMainViewBase.cshtml"
   			} 
            
            #line default
            #line hidden

WriteLiteral("\n\t\t\tsetTimeout(function() {\n\t\t\t\tonContentFrameLoad($(\"#emergencyFrame\"));\n\t\t\t}, 200);\n\n\t       if(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t}\n\n        var goToCategoryInitialPage = function() {\n            window.glossaryFrame.goToCategoryInitialPage(activeCategoryId);\n\t\t}\n\t\t\t\n\t\tvar goToDefaultPage = function() {\n\t\t\tif(mainContentDefaultPath) {\n\t\t\t\tloadUrlOnContentFrame(mainContentDefaultPath);\n\t\t\t\tactiveTrailIndex = null;\n\t\t\t\t$(\"#startCourseButtonArea\").show();\n\t\t\t\t$(\"#indexNavigationArea\").hide();\n\t\t\t}\n\t\t}\n\n\t\tvar closeOptionsPanel = function() {\n\t        $('#mainOptionsPanel').panel(\"close\");\n\t\t}\n\n\t\tvar loadUrlOnContentFrame = function(url) {\n\n        \tvar okAction = function() {\n\n        \t\t//the first time pressing the prev/next buttons after opening a content directly from the panel won't work unless we do this\n        \t\tif( $(\"#mainOptionsPanel\").hasClass(\"ui-panel-open\")){\n\t\t\t\t   doubleTapOnExplicitClick = true;\n\t\t\t\t}\n\n\t        \t$('#mainOptionsPanel').panel(\"close\");\n\n\t            $('#contentFrame').attr('data', url);\n");


            
            #line 932 "LearningCourseMainViewBase.cshtml"
            if(WelrodexShared.IsAndroid) { 
            
            #line default
            #line hidden
WriteLiteral("\t\t            ");

WriteLiteral("\n\t\t\t\t\t\t$('#contentFrame').hide();\n\t\t\t\t\t\t$('#contentFrame').show();\n\t\t\t\t\t");

WriteLiteral("\n");


            
            #line 935 "LearningCourseMainViewBase.cshtml"
   			} 
            
            #line default
            #line hidden

WriteLiteral("\n\t       \t\tif(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t\t};\n\n        \tif(window.contentFrame.navigationIsBlocked && window.contentFrame.navigationIsBlocked() && !blockedActionHasBeenVerified) {\n        \t\tpresentConfirmDialog(\"Are you sure you want to navigate away from this page?\", \"");


            
            #line 941 "LearningCourseMainViewBase.cshtml"
                                                                    Write(ApplicationSettings.CourseTitle);

            
            #line default
            #line hidden
WriteLiteral("\", function() {okAction();});\n        \t}\n        \telse {\n        \t\tblockedActionHasBeenVerified = false;\n        \t\tokAction();\n        \t}\n\n\t       if(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t}\n\n\t\tvar transitionUrlOnFrame = function(url, transitionType, resetHistory, title)\n\t\t{\n\t\t\tloadUrlOnContentFrame(url);\n\n\t\t}\n\n\n\t\tvar showExternalPageOnSettingsFrame = function(pathToPage, reverse)\n\t\t{\n\t\t\t//rerouted to the about frame since there is no more settings frame for the time being\n\t\t\twindow.aboutFrame.showExternalPage(pathToPage, reverse);\n\n\t    \tif(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t}\n\n\t\tvar showExternalPageOnAboutFrame = function(pathToPage, reverse)\n\t\t{\n\t\t\twindow.aboutFrame.showExternalPage(pathToPage, reverse);\n\n\t       if(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t}\n\n\t\tvar showExternalPageOnFeedbackFrame = function(pathToPage, reverse)\n\t\t{\n\t\t\twindow.feedbackFrame.showExternalPage(pathToPage, reverse);\n\n\t       if(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t}\n\n\t\tvar showExternalPageOnCompleteFrame = function(pathToPage, reverse)\n\t\t{\n\t\t\twindow.completeFrame.showExternalPage(pathToPage, reverse);\n\n\t       if(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t}\n\n\t\tvar loadHelpPage = function(url) {\n\t\t\tloadUrlOnContentFrame(url);\n\t\t\tdoPushToHistory(null, \"");

            
            #line 980 "LearningCourseMainViewBase.cshtml"
                            Write(ApplicationSettings.HelpPageTitle);

            
            #line default
            #line hidden
WriteLiteral("\");\n\t\t}\n\n\n\t\tvar loadGenericPageWithTitle = function(url, title) {\n\t\t\tloadUrlOnContentFrame(url);\n\t\t\tdoPushToHistory(null, title);\n\t\t}\n\n        var learningCourseCompletionGoToMainPage = function() {\n\t\t\twindow.completeFrame.goToMainPage();\n        }\n\n\t\tvar refreshCalendar = function(remindersJson) {\n\t\t\ttry{window.aboutFrame.refreshCalendar(remindersJson);}\n\t\t\tcatch(e){}\n\t\t} \n\n\t\tvar setViewedContent = function(viewedContentList)\n\t\t{\n\t\t\twindow.glossaryFrame.setViewedContent(viewedContentList);\n\n\t\t\tvar percentageIndicatorContainer = $(\".navigationPercentageIndicator\");\n\t\t\tvar percentageCompleted = window.glossaryFrame.getPercentageCompleted();\n\t\t\tpercentageIndicatorContainer.html(percentageCompleted + \"%\");\n\n\t\t\tif(percentageCompleted > 0) {\n\t        \t$(\"#ibBeginCourse\").hide();\n\t        \t$(\"#initialPercentIndicator\").show();\n\n\t        \tif(percentageCompleted < 100) {\n\t        \t\t$(\"#ibContinueCourse\").show();\n\t        \t} else {\n\t        \t\t$(\"#ibContinueCourse\").hide();\n\t        \t}\n\n\t\t\t} else {\n\t        \t$(\"#ibBeginCourse\").show();\n\t        \t$(\"#ibContinueCourse\").hide();\n\t        \t$(\"#initialPercentIndicator\").hide();\n\t\t\t}\n\n\t\t}\n\n\t\tvar preTestPassed = ");


            
            #line 1024 "LearningCourseMainViewBase.cshtml"
                       Write(CourseCompletionInfo.CurrentCourseInfo.PretestCourseOverriden.ToString().ToLower());

            
            #line default
            #line hidden
WriteLiteral(";\n\n\t\tvar unlockCompleteFrame = function()\n\t\t{\n\t\t\t$(\".navBarTab[target='completeTab']\").attr(\"isDisabled\", \"false\").hide().show(0);\n\n\t\t\t$(\"#fullScreenCompleteButton\").attr(\"isDisabled\", \"false\");\n\n\t\t\t//make loading a bit smoother\n\t\t\twindow.location.href = \"eDivo://LoadLearningCourseCompletionPage\";\n\t\t}\n\n\t\tvar onAssesmentUnlock = function() {\n\t\t\ttry{\n\t\t\t\twindow.contentFrame.onAssesmentUnlocked();\n\t\t\t} catch(e){}\n\t\t}\n\n\t\tvar assesmentIsUnlocked = function() {\n\t\t\treturn window.glossaryFrame.assesmentIsUnlocked();\n\t\t}\n\n\n\t\tvar questionnaireCorrectQuestions = 0;\n\t\tvar questionnaireTotalQuestions = 0;\n\t\tvar questionnairePageLocations = [];\n\t\tvar questionnaireSelectedAnswers = [];\n\t\tvar questionnaireCorrectAnswers = [];\n\n\t\tvar questionnaireQuestionTexts = [];\n\t\tvar questionnaireAnswersText = [];\n\t\tvar questionnaireMatchingQuestions = [];\n\t\tvar questionnaireChoicesTexts = [];\n\n\n\t\tvar doExplicitCompleteTabClick = function() {\n\t\t\tvar unlocked = $(\".navBarTab[target='completeTab']\").attr(\"isDisabled\") == \"false\";\n\t\t\tif(unlocked){\n\t\t\t\t$(\".navBarTab[target='completeTab']\").trigger(\"touchstart\");\n\t\t\t} else {\n\t\t\t\talert(\"The course needs to be completed before it can be submitted.\");\n\t\t\t}\n\t\t}\n\n\t\tvar resetCourseCompletionButton = function() {\n\t\t\twindow.completeFrame.resetSubmitButton();\n\t\t}\n\n\t\tvar resetCompletePanel = function() {\n\n\t\t\t$(\".navBarTab[target='completeTab']\").attr(\"isDisabled\", \"true\").hide().show(0);\n\n\t\t\t$('#completeTab').hide();\n\t\t\t$('#completeFrame').empty();\n            $('#completeFrame').attr('data', \"eDivo://LoadLearningCourseCompletionPage\");\n\n\t       if(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t}\n\n\t\t//popups and alerts\n\t\tfunction alert(e) {\n\t\t\traiseApplicationErrorOnClient(e);\n\t\t}\n\n\t\tfunction raiseApplicationErrorOnClient(error){\n\t\t\tpresentConfirmDialog(error, \"Alert\", null, true);\n\t\t}\n\n\t\tfunction openGlossaryDialog(message, title, glossaryEntryId, glossaryId)\n\t\t{\n\t\t\tvar executeAction = function() {\n\t\t\t\tvar popUp = $(\"#glossaryPopUp\");\n\t\t\t\tvar titleEle = popUp.find(\"#glossaryTermBoxTitle\");\n\t\t\t\tvar body = popUp.find(\"#glossaryTermBoxBody\");\n\t\t\t\tvar openGlossaryButton = popUp.find(\"#glossaryTermBoxOpenGlossaryButton\");\n\t\t\t\tvar closeButton = popUp.find(\"#glossaryTermBoxCloseButton\");\n\t\t\t\n\t\t\t\tbody.html(message);\n\t\t\t\ttitleEle.html(title.length > 0 ? title : \"Glossary Term\");\n\t\t\t\topenGlossaryButton.off().on(\"click\", function(e) {\n\t\t\t\t\te.stopPropagation();\n\t\t\t\t\tpopUp.popup(\"close\");\n\t\t\t\t\twindow.location.href = \"App://LoadGlossary?GlossaryId=\" + glossaryId + \"&GlossaryEntryId=\" + glossaryEntryId;\n\t\t\t\t});\n\t\t\t\tcloseButton.off().on(\"click\", function(e) {\n\t\t\t\t\te.stopPropagation();\n\t\t\t\t\tpopUp.popup(\"close\");\n\t\t\t\t});\n\n\t\t\t\tif(!glossaryId) $(\"#glossaryTermBoxTitleOpenGlossaryButton\").hide();\n\n\n\t\t\t\tpopUp.popup( \"option\", \"dismissible\", false );\n\t\t\t\tpopUp.popup(\"open\", {transition: \"fade\"});\n\n\t\t\t\tsetTimeout(trimActivePopUpWidth, 2);\n\n\t\t\t\treturn true;\n\t\t\t}\n\n\t\t\tcheckAndPrepareOpenPopupsForNewPopup($(\"#alertPopUp\"), executeAction);\n\t\t}\n\n\t\tfunction scrollToGlossaryTermId(glossaryTermId) {\n\t\t\ttry {\n\t\t\t\twindow.contentFrame.scrollToGlossaryTermId(glossaryTermId);\n\t\t\t} catch(e) {\n\t\t\t\t$(\"#contentFrame\").one('load', function() {\n\t\t\t\t\twindow.contentFrame.scrollToGlossaryTermId(glossaryTermId);\n\t\t\t\t});\n\t\t\t}\n\t\t}\n\t\t\t\n\t\tfunction presentConfirmDialog(message, title, onOk, hideCancel)\n\t\t{\n\t\t\tvar executeAction = function() {\n\t\t\t\tvar popUp = $(\"#alertPopUp\");\n\t\t\t\tvar titleEle = popUp.find(\"#alertTitle\");\n\t\t\t\tvar body = popUp.find(\"#alertBody\");\n\t\t\t\tvar okButton = popUp.find(\"#alertOk\");\n\t\t\t\tvar cancelButton = popUp.find(\"#alertCancel\");\n\t\t\t\tbody.html(message);\n\t\t\t\ttitleEle.html(title.length > 0 ? title : \"eDIVO\");\n\t\t\t\tokButton.off().on(\"click\", function(e) {\n\t\t\t\t\te.stopPropagation();\n\t\t\t\t\tpopUp.popup(\"close\");\n\t\t\t\t\tif(onOk) onOk();\n\t\t\t\t});\n\t\t\t\tcancelButton.off().on(\"click\", function(e) {\n\t\t\t\t\te.stopPropagation();\n\t\t\t\t\tpopUp.popup(\"close\");\n\t\t\t\t});\n\n\t\t\t\tif(hideCancel) $(\"#alertCancelContainer\").hide();\n\t\t\t\telse $(\"#alertCancelContainer\").show();\n\n\n\t\t\t\tpopUp.popup( \"option\", \"dismissible\", false );\n\t\t\t\tpopUp.popup(\"open\", {transition: \"fade\"});\n\n\t\t\t\tsetTimeout(trimActivePopUpWidth, 100);\n\n\t\t\t\treturn true;\n\t\t\t}\n\n\t\t\tcheckAndPrepareOpenPopupsForNewPopup($(\"#alertPopUp\"), executeAction);\n\t\t}\n\n\t\t//need this since popup chaining is not allowed in jquery mobile\n\t\tfunction checkAndPrepareOpenPopupsForNewPopup(newPopup, openAction) {\n\t\t\tvar activePopup = $('.ui-popup-active');\n\t\t\tif(activePopup.length <= 0) {\n\t\t\t\tif(openAction) openAction();\n\t\t\t\treturn; //no open popups no need to continue\n\t\t\t}\n\t\t\tactivePopup = $(activePopup[0]); //sanity check\n\t\t\tactivePopup = activePopup.find('.ui-popup');\n\t\t\tprepareNewPopupForExistingPopup(activePopup, newPopup, openAction);\n\t\t}\n\n\t\tfunction prepareNewPopupForExistingPopup(oldPopUp, newPopUp, afterCloseAction) {\n\t\t\tnewPopUp.off(\"popupafterclose\");\n\t\t\tnewPopUp.on({\n\t\t        popupafterclose: function() {\n\t\t            setTimeout(function() { \n\t\t            \toldPopUp.popup( \"open\" ); \n\t\t\t\t\t\tnewPopUp.off(\"popupafterclose\");\n\t            \t}, 100 );\n\t\t        }\n\t\t    });\n\n\t\t\toldPopUp.off(\"popupafterclose\");\n\t\t\toldPopUp.on({\n\t\t        popupafterclose: function() {\n\t\t            setTimeout(function() { \n\t\t            \tif(afterCloseAction) afterCloseAction();\n\t\t\t\t\t\toldPopUp.off(\"popupafterclose\");\n\t            \t}, 100 );\n\t\t        }\n\t\t    });\n\n\t\t    oldPopUp.popup( \"close\" );\n\t\t}\n\n\t\tfunction trimActivePopUpWidth() {\n\t\t\t$(\"div.ui-popup-active\").width(Math.floor($(\"div.ui-popup-active\").width()));\n\t\t}\n\n\t\tfunction doExplicitTapOnGlossaryOfElementWithId(id) {\n\t\t\tglossaryFrame.doExplicitTapOfElementById(id);\n\t\t}\n\n\t\tfunction lockPrintCompletionCertificateNameField() {\n\t\t\twindow.completeFrame.lockPrintCompletionCertificateNameField();\n\t\t}\n\n\t\t//Below are functions exposed to our front-end devs\n\t\t//most of these will seem redundant, but it's better for front-ends to undestand them\n\t\tfunction goForward() {\n\t\t\tonIbForwardTouch(true);\n\t\t}\n\n\t\tfunction goBackwards() {\n\t\t\tonIbPreviousTouch(true);\n\t\t}\n\n\t\tfunction TapCompleteTab() {\n\t\t\tdoExplicitCompleteTabClick();\n\t\t}\n\n\t\tfunction tapDataElementWithId(id) {\n\t\t\tif(id.indexOf(\"linkItem_\") < 0) id = \"linkItem_\" + id;\n\t\t\tglossaryFrame.doExplicitTapOfElementById(id);\n\t\t}\n\n        function tapCategoryElementWithId(id) {\n            if(id.indexOf(\"categoryItem_\") < 0) id = \"categoryItem_\" + id;\n            glossaryFrame.doExplicitTapOfElementById(id);\n        }\n\n\t\tfunction elementWithIdHasBeenViewed(id) {\n\t\t\tif(id.indexOf(\"linkItem_\") < 0) id = \"linkItem_\" + id;\n\t\t\treturn glossaryFrame.elementWithIdHasBeenViewed(id);\n\t\t}\n\n\t\tfunction showHelpPage() {\n        \twindow.location.href = \"eDivo://LoadHelpPage?StandAlone=false\";\n\t\t}\n\n\t\tfunction courseIsComplete() {\n\t\t\treturn $(\".navBarTab[target='completeTab']\").attr(\"isDisabled\") == \"false\";\n\t\t}\n\n\t\tfunction getCourseTitle() {\n\t\t\treturn \"");


            
            #line 1371 "LearningCourseMainViewBase.cshtml"
               Write(ApplicationSettings.CourseTitle);

            
            #line default
            #line hidden
WriteLiteral("\";\n\t\t}\n\n\t\tfunction getContentFrameParentHeight() {\n\t\t\treturn $(\"#contentFrame\").parent().height();\n\t\t}\n\n\n\t\tfunction doBackButtonPressed() {\n\t\t\tvar open = $('#mainOptionsPanel').hasClass('ui-panel-open');\n\t\t\tif(open){\n\t\t\t\t$('#mainOptionsPanel').panel('close');\n\t\t\t} else {\n\t\t\t\twindow.location.href='eDivo://DoNativeBackButton';\n\t\t\t}\n\t\t}\n\n\t\tfunction scrollContentToTop() {\n\t\t\t$(\"#mainContentContainer\").scrollTop(0);\n\t\t}\n\n\t\tfunction pauseMedia() {\n            if ($(\"#contentFrame\").contents().find(\"video:not(.unpausable)\").length > 0) { \n                $(\"#contentFrame\").contents().find(\"video:not(.unpausable)\").each(function() {\n                    if(!$(this)[0].paused) {\n                        $(this)[0].pause();\n                    }\n                });\n            }\n        \n            if($(\"#contentFrame\").contents().find(\"audio.backgroundAudio\").length > 0) {\n                if(!$(\"#contentFrame\").contents().find(\"audio.backgroundAudio\")[0].paused) {\n                    $(\"#contentFrame\").contents().find(\"audio.backgroundAudio\")[0].pause();\n                    $(\"#contentFrame\").contents().find(\"audio.backgroundAudio\").addClass(\"systemPaused\");\n                }\n            }\n        }\n        \n        function resumeMedia() {\n            if($(\"#contentFrame\").contents().find(\"audio.backgroundAudio.systemPaused\").length > 0) {\n                if($(\"#contentFrame\").contents().find(\"audio.backgroundAudio.systemPaused\")[0].paused) {\n                    $(\"#contentFrame\").contents().find(\"audio.backgroundAudio.systemPaused\")[0].play();\n                    $(\"#contentFrame\").contents().find(\"audio.backgroundAudio.systemPaused\").removeClass(\"systemPaused\");\n                }\n            }\n        }\n\n        var getNextCategoryTopContent = function() {\n            glossaryFrame.getNextCategoryTopContent();\n\t\t}\n\n\n        var currentContentIsLastContentInCategory = function() {\n            if($(\"#ibForward\").attr(\"isEnabled\") != 'false')\n                return false\n\n            if(glossaryFrame.getNextCategoryLink() == null)\n                return false;\n\n            return true;\n        }\n\n\n\t\tvar lastSetGlobalFontSize = null;\n\t\tvar setGlobalFontSize = function(size) {\n\n\t\t\tlastSetGlobalFontSize = function() { \n\t\t\t\tsetGlobalFontSize(size); \n\t\t\t\tsetTimeout(function() { setGlobalFontSize(size);}, 70);\n\t\t\t\tsetTimeout(function() { setGlobalFontSize(size);}, 140); \n\t\t\t};\n\n\t\t\t$(\"#fontSizeStyle\").remove();\n\t\t\tvar newStyleElement = $(\"<style id='fontSizeStyle'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\");\n\t\t\t$('body').append(newStyleElement);\n\n\t\t\ttry{ window.aboutFrame.setGlobalFontSize(size);\t\t\t} catch(e){ }\n\t\t\ttry{ window.contentFrame.setGlobalFontSize(size);\t\t} catch(e){ }\n\t\t\ttry{ window.notesFrame.setGlobalFontSize(size);\t\t\t} catch(e){ }\n\t\t\ttry{ window.glossaryFrame.setGlobalFontSize(size);\t\t} catch(e){ }\n\t\t\ttry{ window.completeFrame.setGlobalFontSize(size);\t\t} catch(e){ }\n\t\t\ttry{ window.emergencyFrame.setGlobalFontSize(size);\t\t} catch(e){ }\n\t\t}\n\t</script>\n\n</head>  \n<body");

WriteLiteral(" style=\"padding:0px; margin:0px; background-color:#fff;\"");

WriteLiteral(">\n\n    <div");

WriteLiteral(" id=\"phoneDetector\"");

WriteLiteral("></div>\n\t\t\n");


            
            #line 1474 "LearningCourseMainViewBase.cshtml"
     if(WelrodexShared.IsDebug) {
            
            #line default
            #line hidden
WriteLiteral("\t\t<div");

WriteLiteral(" style=\"color:red;font-size:0.9em;position:absolute;bottom:0;right:0;z-index:9999999" +
"999;text-shadow: none;\"");

WriteLiteral(">DEBUG BUILD</div>\n");


            
            #line 1476 "LearningCourseMainViewBase.cshtml"
	}
            
            #line default
            #line hidden

WriteLiteral("\t\t\n\t<div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" id=\"mainPage\"");

WriteLiteral(" class=\"ui-responsive-panel\"");

WriteLiteral(">\n    \n\t\t<div");

WriteLiteral(" data-theme=\"b\"");

WriteLiteral(" data-role=\"header\"");

WriteLiteral(" id=\"mainHeaderBar\"");

WriteLiteral(">\n\t\t\t<table");

WriteLiteral(" style=\"width:100%;table-layout:fixed;height:100%;\"");

WriteLiteral(" cellspacing=\"0\"");

WriteLiteral(" >\n\t\t\t\t<tr>\n\t\t\t\t\t<td");

WriteLiteral(" id=\"leftHeaderButtons\"");

WriteLiteral(">\n");


            
            #line 1485 "LearningCourseMainViewBase.cshtml"
						string cornerLogoLocation = string.Empty;
						string secondaryLogoLocation = string.Empty;
						bool hasSecondaryLogol = false;

						if(!string.IsNullOrEmpty(ApplicationSettings.CourseLogoImageLocation))
						{
							cornerLogoLocation = "." + ApplicationSettings.CourseLogoImageLocation;
						}
						else 
						{
							cornerLogoLocation = "./images/GMT/Default_Logo.png";
						}

						if(!string.IsNullOrEmpty(ApplicationSettings.CourseSecondaryLogoImageLocation))
						{
							secondaryLogoLocation = "." + ApplicationSettings.CourseSecondaryLogoImageLocation;
							hasSecondaryLogol = true;
						}
			

            
            #line default
            #line hidden
WriteLiteral("\n\n\n\t\t\t\t\t\t<img");

WriteLiteral(" id=\"cornerAppLogoImage\"");

WriteAttribute("src", " src=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)cornerLogoLocation, false)});


WriteLiteral(" style=\"vertical-align:middle;\"");

WriteLiteral(">\n\n");


            
            #line 1511 "LearningCourseMainViewBase.cshtml"
						int leftHeaderButtonWidth = 50;

						if(hasSecondaryLogol)
						{
							leftHeaderButtonWidth += 60;
							

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t\t<img");

WriteLiteral(" id=\"secondaryAppLogoImage\"");

WriteAttribute("src", " src=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)secondaryLogoLocation, false)});


WriteLiteral(" style=\"vertical-align:middle;\"");

WriteLiteral(">\n");


            
            #line 1516 "LearningCourseMainViewBase.cshtml"
						
            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t\t<style>\n\t\t\t\t\t\t\t\t\ttd#leftHeaderButtons {\n\t\t\t\t\t\t\t\t\t\twidth: ");


            
            #line 1519 "LearningCourseMainViewBase.cshtml"
                         Write(leftHeaderButtonWidth);

            
            #line default
            #line hidden
WriteLiteral("px;\n\t\t\t\t\t\t\t\t\t}\n\t\t\t\t\t\t\t\t</style>\n");


            
            #line 1521 "LearningCourseMainViewBase.cshtml"
						}
			

            
            #line default
            #line hidden
WriteLiteral("\n\n");


            
            #line 1524 "LearningCourseMainViewBase.cshtml"
     		if(!string.IsNullOrEmpty(ApplicationSettings.HelpPageLocation))
     		{
				string iconLocation = "." + ApplicationSettings.HelpPageIconLocation;
				if(string.IsNullOrEmpty(ApplicationSettings.HelpPageIconLocation))
				{
					iconLocation = "./images/icons/help-white.png";
				}

				string iconPathWithoutDot = iconLocation.Substring(0, iconLocation.LastIndexOf("."));
				string iconPathDotJpg = iconLocation.Substring(iconLocation.LastIndexOf("."));
				string iconPathUp = iconPathWithoutDot + "_hover" + iconPathDotJpg;

				leftHeaderButtonWidth += 60;

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t<style>\n\t\t\t\t\t\t\t\t.ui-icon-helpPageIcon::after{background-image:url('");


            
            #line 1538 "LearningCourseMainViewBase.cshtml"
                                             Write(iconLocation);

            
            #line default
            #line hidden
WriteLiteral("');}\n\t\t\t\t\t\t\t\t.ui-icon-helpPageIcon.ui-btn-active::after{background-image:url(\'" +
"");


            
            #line 1539 "LearningCourseMainViewBase.cshtml"
Write(iconPathUp);

            
            #line default
            #line hidden
WriteLiteral("\') !important;}\n\t\t\t\t\t\t\t\t.ui-icon-helpPageIconTablet::after{background-size: 45px;}\n\t\t\t\t\t\t\t\t" +
".ui-icon-helpPageIconPhone::after{background-size: 30px;}\n\t\t\t\t\t\t\t\t#ibHelp" +
"PageTablet { \n\t\t\t\t\t\t\t\t\tmargin-left:10px; \n\t\t\t\t\t\t\t\t\twidth:45px;\n\t\t\t\t\t\t\t\t" +
"\theight:45px;\n\t\t\t\t\t\t\t\t}\n\n");


            
            #line 1547 "LearningCourseMainViewBase.cshtml"
			        if(ApplicationSettings.PhoneStyleHomeButtonForTablets)
			        {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t\t\t");

WriteLiteral("\n\t\t\t\t\t\t\t\t\t\t#rightHeaderButtons { width:110px !important;}\n\n\t\t\t\t\t\t\t" +
"\t\t\t.headerNavControlButton\n\t\t\t\t\t\t\t\t\t\t{\n\t\t\t\t\t\t\t\t\t\t\twidth:30px !imp" +
"ortant;\n\t\t\t\t\t\t\t\t\t\t\theight:30px !important;\n\t\t\t\t\t\t\t\t\t\t}\n\n\t\t\t\t\t\t\t\t\t\t" +
".headerNavControlButton::after\n\t\t\t\t\t\t\t\t\t\t{\n\t\t\t\t\t\t\t\t\t\t\twidth: 30px;\n\t\t\t\t\t" +
"\t\t\t\t\t\theight: 30px;\n\t\t\t\t\t\t\t\t\t\t\tmargin-left: -15px;\n\t\t\t\t\t\t\t\t\t\t\tmargin-top" +
": -15px;\n\t\t\t\t\t\t\t\t\t\t\tbackground-size: 30px;\n\t\t\t\t\t\t\t\t\t\t}\n\t\t\t\t\t\t\t\t\t\t#ibPrev" +
"ious\n\t\t\t\t\t\t\t\t\t\t{\n\t\t\t\t\t\t\t\t\t\t\tmargin-right:0px !important;\n\t\t\t\t\t\t\t\t\t\t}\n\t" +
"\t\t\t\t\t\t\t\t\t\t#ibHelpPageTablet\n\t\t\t\t\t\t\t\t\t\t{\n\t\t\t\t\t\t\t\t\t\t\tdisplay:none !impor" +
"tant;\n\t\t\t\t\t\t\t\t\t\t}\n\t\t\t\t\t\t\t\t\t");

WriteLiteral("\n");


            
            #line 1580 "LearningCourseMainViewBase.cshtml"
			        } else {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t\t\t");

WriteLiteral("\n\t\t\t\t\t\t\t\t\t\t");

WriteLiteral("@media all and (max-width: 599px)   and (orientation : portrait), (max-width: 899p" +
"x)  and (orientation : landscape) \n\t\t\t\t\t\t\t\t\t\t{\n\t\t\t\t\t\t\t\t\t\t\t#rightHeaderButtons" +
" { width:110px !important;}\n\n\t\t\t\t\t\t\t\t\t\t\t.headerNavControlButton\n\t\t\t\t\t\t\t\t\t\t\t{" +
"\n\t\t\t\t\t\t\t\t\t\t\t\twidth:30px !important;\n\t\t\t\t\t\t\t\t\t\t\t\theight:30px !important;\n" +
"\t\t\t\t\t\t\t\t\t\t\t}\n\n\t\t\t\t\t\t\t\t\t\t\t.headerNavControlButton::after\n\t\t\t\t\t\t\t\t\t\t\t{" +
"\n\t\t\t\t\t\t\t\t\t\t\t\twidth: 30px;\n\t\t\t\t\t\t\t\t\t\t\t\theight: 30px;\n\t\t\t\t\t\t\t\t\t\t\t\tmargin" +
"-left: -15px;\n\t\t\t\t\t\t\t\t\t\t\t\tmargin-top: -15px;\n\t\t\t\t\t\t\t\t\t\t\t\tbackground-size: 30px;" +
"\n\t\t\t\t\t\t\t\t\t\t\t}\n\t\t\t\t\t\t\t\t\t\t\t#ibPrevious\n\t\t\t\t\t\t\t\t\t\t\t{\n\t\t\t\t\t\t\t\t\t\t\t\tmargin" +
"-right:0px !important;\n\t\t\t\t\t\t\t\t\t\t\t}\n\n\t\t\t\t\t\t\t\t\t\t}\n\t\t\t\t\t\t\t\t\t\t");

WriteLiteral("@media all and (min-width: 900px) and (orientation : landscape), (min-width: 600p" +
"x) and (orientation : portrait) \n\t\t\t\t\t\t\t\t\t\t{\n\t\t\t\t\t\t\t\t\t\t\ttd#leftHeaderButtons { wi" +
"dth:");


            
            #line 1615 "LearningCourseMainViewBase.cshtml"
                                                                                         Write(leftHeaderButtonWidth);

            
            #line default
            #line hidden
WriteLiteral("px !important;}\n\t\t\t\t\t\t\t\t\t\t}\n\t\t\t\t\t\t\t\t\t");

WriteLiteral("\n");


            
            #line 1616 "LearningCourseMainViewBase.cshtml"
			        }

            
            #line default
            #line hidden

WriteLiteral("\t\t\t\t\t\t\t</style>\n");

WriteLiteral("\t    \t\t\t\t\t<a");

WriteLiteral(" id=\"ibHelpPageTablet\"");

WriteLiteral(@" class=""tabletContent headerButton ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-helpPageIcon ui-icon-helpPageIconTablet ui-btn-icon-notext ui-btn-b ui-btn-inline""");

WriteLiteral("></a>\n");


            
            #line 1619 "LearningCourseMainViewBase.cshtml"
				}
			

            
            #line default
            #line hidden

WriteLiteral("\t\t\t\t\t</td>\n\t\t\t\t\t<td");

WriteLiteral(" id=\"headerPageTitleArea\"");

WriteLiteral(" style=\"text-align:center;overflow:hidden;position:relative;\"");

WriteLiteral(">\n\t\t\t\t\t\t<div");

WriteLiteral(" id=\"pageTitle\"");

WriteLiteral(" class=\"dynamicFontSizeElement\"");

WriteLiteral(">\n");

WriteLiteral("\t\t\t\t\t\t\t");


            
            #line 1623 "LearningCourseMainViewBase.cshtml"
                       Write(ApplicationSettings.CourseTitle);

            
            #line default
            #line hidden

WriteLiteral("\n\t\t\t\t\t\t</div>\n\t\t\t\t\t\t<div");

WriteLiteral(" id=\"glossaryTitle\"");

WriteLiteral(" class=\"rcrumbs\"");

WriteLiteral(">\t\t\t\t\t\t\t\n\t\t\t\t\t\t</div>\n\t\t\t\t\t</td>\n\t\t\t\t\t<td");

WriteLiteral(" id=\"rightHeaderButtons\"");

WriteLiteral(" >\n\t\t\t\t\t\t<div");

WriteLiteral(" id=\"indexNavigationArea\"");

WriteLiteral(" style=\"display:none;\"");

WriteLiteral(">\n\t\t\t\t\t\t\t<div");

WriteLiteral(" id=\"navigationIndexPlaceIndicator\"");

WriteLiteral("></div>\n\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"navigationPercentageIndicator\"");

WriteLiteral("></div>\n");


            
            #line 1628 "LearningCourseMainViewBase.cshtml"
			        if(ApplicationSettings.UsePercentageForNavigationIndex) 
			        {

            
            #line default
            #line hidden
WriteLiteral("\t\t        \t\t\t\t<style>\n\t\t        \t\t\t\t\t#navigationIndexPlaceIndicator\n\t\t        " +
"\t\t\t\t\t{\n\t\t        \t\t\t\t\t\tdisplay:none !important;\n\t\t        \t\t\t\t\t}\n\t\t        \t\t" +
"\t\t\t\t</style>\n");


            
            #line 1638 "LearningCourseMainViewBase.cshtml"
			        } else {

            
            #line default
            #line hidden
WriteLiteral("\t\t        \t\t\t\t<style>\n\t\t        \t\t\t\t\t.navigationPercentageIndicator\n\t\t        " +
"\t\t\t\t\t{\n\t\t        \t\t\t\t\t\tdisplay:none !important;\n\t\t        \t\t\t\t\t}\n\t\t        \t\t" +
"\t\t\t\t</style>\n");


            
            #line 1648 "LearningCourseMainViewBase.cshtml"
			        }

            
            #line default
            #line hidden

WriteLiteral("\n\t\t\t\t\t\t\t<a");

WriteLiteral(" id=\"ibPrevious\"");

WriteLiteral(" isEnabled=\"false\"");

WriteLiteral(" style=\"margin-right:5px;display:none;\"");

WriteLiteral(" class=\"headerButton headerNavControlButton ui-btn ui-nodisc-icon ui-shadow ui-cor" +
"ner-all ui-icon-previous-arrow ui-btn-icon-notext ui-btn-b ui-btn-inline\"");

WriteLiteral("></a>\n\n\n");


            
            #line 1652 "LearningCourseMainViewBase.cshtml"
						if(!string.IsNullOrEmpty(ApplicationSettings.HelpPageLocation))
						{
							string aditionalClass = ApplicationSettings.PhoneStyleHomeButtonForTablets ? "" : "phoneContent";

            
            #line default
            #line hidden
WriteLiteral("\t    \t\t\t\t\t\t<a");

WriteLiteral(" id=\"ibHelpPagePhone\"");

WriteLiteral(" style=\"width:30px !important;\"");

WriteAttribute("class", " class=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)aditionalClass, false)
, System.Tuple.Create<string, object, bool>(" ", (object)"headerButton", true)
, System.Tuple.Create<string, object, bool>("  ", (object)"ui-btn", true)
, System.Tuple.Create<string, object, bool>(" ", (object)"ui-nodisc-icon", true)
, System.Tuple.Create<string, object, bool>(" ", (object)"ui-shadow", true)
, System.Tuple.Create<string, object, bool>(" ", (object)"ui-corner-all", true)
, System.Tuple.Create<string, object, bool>(" ", (object)"ui-icon-helpPageIcon", true)
, System.Tuple.Create<string, object, bool>(" ", (object)"ui-icon-helpPageIconPhone", true)
, System.Tuple.Create<string, object, bool>(" ", (object)"ui-btn-icon-notext", true)
, System.Tuple.Create<string, object, bool>(" ", (object)"ui-btn-b", true)
, System.Tuple.Create<string, object, bool>(" ", (object)"ui-btn-inline", true)});


WriteLiteral("></a>\t\n");


            
            #line 1655 "LearningCourseMainViewBase.cshtml"
    			}
			

            
            #line default
            #line hidden
WriteLiteral("\n\t\t\t\t\t\t\t<a");

WriteLiteral(" id=\"ibForward\"");

WriteLiteral(" isEnabled=\"false\"");

WriteLiteral(" style=\"display:none;\"");

WriteLiteral(" class=\"headerButton headerNavControlButton ui-btn ui-nodisc-icon ui-shadow ui-cor" +
"ner-all ui-icon-next-arrow ui-btn-icon-notext ui-btn-b ui-btn-inline\"");

WriteLiteral("></a>\n\t\t\t\t\t\t</div>\n\t\t\t\t\t\t<div");

WriteLiteral(" id=\"startCourseButtonArea\"");

WriteLiteral(">\n\t\t\t\t\t\t\t<div");

WriteLiteral(" id=\"initialPercentIndicator\"");

WriteLiteral(" class=\"navigationPercentageIndicator\"");

WriteLiteral(" style=\"display:none;\"");

WriteLiteral("></div>\n\n");


            
            #line 1661 "LearningCourseMainViewBase.cshtml"
							if(!ApplicationSettings.HideBeginCourseButton)
							{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t\t<a");

WriteLiteral(" id=\"ibContinueCourse\"");

WriteLiteral(" class=\"linkItems ui-btn ui-icon-none ui-btn-icon-right\"");

WriteLiteral(" style=\"display:none;padding-right:5px !important;padding-left:5px !important;widt" +
"h:80px;\"");

WriteLiteral(">Continue</a>\n");

WriteLiteral("\t\t\t\t\t\t\t\t<a");

WriteLiteral(" id=\"ibBeginCourse\"");

WriteLiteral(" class=\"linkItems ui-btn ui-icon-none ui-btn-icon-right\"");

WriteLiteral(">Begin Course</a>\n");


            
            #line 1668 "LearningCourseMainViewBase.cshtml"
							}
			

            
            #line default
            #line hidden

WriteLiteral("\n\t\t\t\t\t\t</div>\n\t\t\t\t\t</td>\n\t\t\t\t</tr>\n\t\t\t</table>\n\t\t</div>\n\n\n\n\t\t<div");

WriteLiteral(" data-role=\"panel\"");

WriteLiteral(" id=\"mainOptionsPanel\"");

WriteLiteral(" data-display=\"overlay\"");

WriteLiteral(" data-theme=\"b\"");

WriteLiteral(">\n\n\t\t\t<div");

WriteLiteral(" data-role=\"tabs\"");

WriteLiteral(" id=\"mainPageTabs\"");

WriteLiteral(">\n\n\t\t\t\t<div");

WriteLiteral(" class=\"contentTab contentTabHidden\"");

WriteLiteral(" id=\"infoTab\"");

WriteLiteral(" style=\"display:none;\"");

WriteLiteral(">\n\t\t\t\t\t<object");

WriteLiteral(" id=\"aboutFrame\"");

WriteLiteral(" type=\"text/html\"");

WriteLiteral(" name=\"aboutFrame\"");

WriteLiteral(" data=\"eDivo://LoadLearningCourseInfoPage\"");

WriteLiteral(" class=\"tabbedContentFrame\"");

WriteLiteral(" onload=\"javascript:onContentFrameLoad(this);\"");

WriteLiteral(" ></object>\n\t\t\t\t</div>\n\n\t\t\t\t<div");

WriteLiteral(" class=\"contentTab\"");

WriteLiteral(" id=\"glossaryTab\"");

WriteLiteral(">\n\t\t\t\t\t<object");

WriteLiteral(" id=\"glossaryFrame\"");

WriteLiteral(" type=\"text/html\"");

WriteLiteral(" name=\"glossaryFrame\"");

WriteLiteral(" data=\"eDivo://LoadMainCategoryPage\"");

WriteLiteral(" class=\"tabbedContentFrame\"");

WriteLiteral(" onload=\"javascript:onContentFrameLoad(this);\"");

WriteLiteral(" ></object>\n\t\t\t\t</div> \n\n");


            
            #line 1692 "LearningCourseMainViewBase.cshtml"
				if(ApplicationSettings.EnableNotes)
				{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" class=\"contentTab contentTabHidden\"");

WriteLiteral(" id=\"notesTab\"");

WriteLiteral(" style=\"display:none;\"");

WriteLiteral(">\n\t\t\t\t\t\t<iframe");

WriteLiteral(" id=\"notesFrame\"");

WriteLiteral(" type=\"text/html\"");

WriteLiteral(" name=\"notesFrame\"");

WriteLiteral(" src=\"eDivo://LoadEmptyNotesPage\"");

WriteLiteral(" class=\"tabbedContentFrame\"");

WriteLiteral(" onload=\"javascript:onContentFrameLoad(this);\"");

WriteLiteral(" sandbox=\"allow-top-navigation allow-scripts allow-same-origin allow-popups allow-f" +
"orms\"");

WriteLiteral("></iframe>\n\t\t\t\t\t</div> \n");


            
            #line 1699 "LearningCourseMainViewBase.cshtml"
				}
			

            
            #line default
            #line hidden

WriteLiteral("\n");


            
            #line 1701 "LearningCourseMainViewBase.cshtml"
				if(ApplicationSettings.EnableCourseCompletion)
				{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" class=\"contentTab contentTabHidden\"");

WriteLiteral(" id=\"completeTab\"");

WriteLiteral(" style=\"display:none;\"");

WriteLiteral(">\n\t\t\t\t\t\t<object");

WriteLiteral(" id=\"completeFrame\"");

WriteLiteral(" type=\"text/html\"");

WriteLiteral(" name=\"completeFrame\"");

WriteLiteral(" data=\"eDivo://LoadLearningCourseCompletionPage\"");

WriteLiteral(" class=\"tabbedContentFrame\"");

WriteLiteral(" onload=\"javascript:onContentFrameLoad(this);\"");

WriteLiteral(" ></object>\n\t\t\t\t\t</div>\n");


            
            #line 1707 "LearningCourseMainViewBase.cshtml"
				}
			

            
            #line default
            #line hidden

WriteLiteral("\n");


            
            #line 1709 "LearningCourseMainViewBase.cshtml"
				if(CategoryLib.EmergencyCategoryExists())
				{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" class=\"contentTab contentTabHidden\"");

WriteLiteral(" id=\"emergencyTab\"");

WriteLiteral(" style=\"display:none;\"");

WriteLiteral(">\n\t\t\t\t\t\t<object");

WriteLiteral(" id=\"emergencyFrame\"");

WriteLiteral(" type=\"text/html\"");

WriteLiteral(" name=\"emergencyFrame\"");

WriteLiteral(" data=\"eDivo://LoadEmergencyPage\"");

WriteLiteral(" class=\"tabbedContentFrame\"");

WriteLiteral(" onload=\"javascript:onContentFrameLoad(this);\"");

WriteLiteral(" ></object>\n\t\t\t\t\t</div>\n");


            
            #line 1715 "LearningCourseMainViewBase.cshtml"
				}
			

            
            #line default
            #line hidden

WriteLiteral("\n\t\t\t\t<style>\n\t\t\t\t\t.tabbedContentFrame\n\t\t\t\t\t{\n\t\t\t\t\t\tmin-height:100%;\n\t\t\t\t\t" +
"}\n\t\t\t\t</style>\n\t\t\t</div>\n\n\t\t</div>\n\n\n\n\n\t\t<div");

WriteLiteral(" id=\"mainContentContainer\"");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(" data-role=\"content\"");

WriteLiteral(" data-theme=\"b\"");

WriteLiteral(">\n");


            
            #line 1728 "LearningCourseMainViewBase.cshtml"
			string contentFrameLocation = "." + ApplicationSettings.HelpPageLocation;

            
            #line default
            #line hidden
WriteLiteral("\n\t\t\t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\t\t\t\tvar mainContentDefaultPath = \"");


            
            #line 1730 "LearningCourseMainViewBase.cshtml"
                      Write(contentFrameLocation);

            
            #line default
            #line hidden
WriteLiteral("\";\n\t\t\t</script>\n\t\t\t<object");

WriteLiteral(" id=\"contentFrame\"");

WriteAttribute("data", " data=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)contentFrameLocation, false)});


WriteLiteral(" type=\"text/html\"");

WriteLiteral(" name=\"contentFrame\"");

WriteLiteral(" onload=\"javascript:onContentFrameLoad(this);\"");

WriteLiteral("  ></object>\n\n\t\t</div>\n\n\n");


            
            #line 1738 "LearningCourseMainViewBase.cshtml"
	  		var toggleUiDisplayStyle = ApplicationSettings.EnableToggleUIButton ? "" : "display:none;";

            
            #line default
            #line hidden
WriteLiteral("\n\n\t\t\t\n    \t<div");

WriteLiteral(" id=\"fullScreenUiButtonsContainer\"");

WriteAttribute("style", " style=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)toggleUiDisplayStyle, false)});


WriteLiteral(" >\n\n\t\t\t<a");

WriteLiteral(" id=\"fullScreenMenuButtonPhone\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(" class=\"fullScreenUiButton staticCornerUiButton ui-btn ui-nodisc-icon ui-shadow ui" +
"-corner-all ui-icon-ellipsis-vertical ui-btn-icon-notext ui-btn-a ui-btn-inline" +
"\"");

WriteLiteral(" >menu</a>\n\n\t    \t<a");

WriteLiteral(" id=\"toggleUIButton\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(" class=\"fullScreenUiButton shown staticCornerUiButton ui-btn ui-nodisc-icon ui-sha" +
"dow ui-corner-all ui-icon-full-screen ui-btn-icon-notext ui-btn-a ui-btn-inline" +
"\"");

WriteLiteral(" >Hide UI</a>\n\n\t\t\t<div");

WriteLiteral(" id=\"fullScreenUiNavigationButtons\"");

WriteLiteral(">\n\t\t\t\t<a");

WriteLiteral(" id=\"fullScreenForwardNavButton\"");

WriteLiteral(" style=\"display:none;\"");

WriteLiteral(" buttonTarget=\"ibForward\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(" class=\"fullScreenUiButton ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-ar" +
"row-r ui-btn-icon-notext ui-btn-a ui-btn-inline\"");

WriteLiteral(" >Next</a>\n\t\t\t\t<a");

WriteLiteral(" id=\"fullScreenBackNavButton\"");

WriteLiteral(" style=\"display:none;\"");

WriteLiteral(" buttonTarget=\"ibPrevious\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(" class=\"fullScreenUiButton ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-ar" +
"row-l ui-btn-icon-notext ui-btn-a ui-btn-inline\"");

WriteLiteral(" >Previous</a>\n\t\t\t</div>\n\n\t\t\t<a");

WriteLiteral(" id=\"fullScreenMenuButton\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(" class=\"fullScreenUiButton staticCornerUiButton ui-btn ui-nodisc-icon ui-shadow ui" +
"-corner-all ui-icon-ellipsis ui-btn-icon-notext ui-btn-a ui-btn-inline\"");

WriteLiteral(" >menu</a>\n\n\n\n\t\t\t<div");

WriteLiteral(" id=\"fullScreenUiMiscMenuButtons\"");

WriteLiteral(">\n");


            
            #line 1762 "LearningCourseMainViewBase.cshtml"
				if(CategoryLib.EmergencyCategoryExists())
				{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<a");

WriteLiteral(" id=\"fullScreenEmergencyButton\"");

WriteLiteral(" buttonTarget=\"emergencyNavBarTabButton\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(" class=\"fullScreenUiButton ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-" +
"emergency ui-btn-icon-notext ui-btn-a ui-btn-inline\"");

WriteLiteral(" >emergency</a>\n");


            
            #line 1765 "LearningCourseMainViewBase.cshtml"
				}
			

            
            #line default
            #line hidden
WriteLiteral("\n");


            
            #line 1767 "LearningCourseMainViewBase.cshtml"
			    if(ApplicationSettings.EnableCourseCompletion)
				{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<a");

WriteLiteral(" id=\"fullScreenCompleteButton\"");

WriteLiteral(" buttonTarget=\"completeNavBarTabButton\"");

WriteLiteral(" isDisabled=\"true\"");

WriteLiteral(" class=\"fullScreenUiButton ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-" +
"check ui-btn-icon-notext ui-btn-a ui-btn-inline\"");

WriteLiteral(" >emergency</a>\n");


            
            #line 1770 "LearningCourseMainViewBase.cshtml"
				}
			

            
            #line default
            #line hidden
WriteLiteral("\n");


            
            #line 1772 "LearningCourseMainViewBase.cshtml"
			    if(ApplicationSettings.EnableNotes)
				{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<a");

WriteLiteral(" id=\"fullScreenNotesButton\"");

WriteLiteral(" buttonTarget=\"notesNavBarTabButton\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(" class=\"fullScreenUiButton ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-" +
"edit ui-btn-icon-notext ui-btn-a ui-btn-inline\"");

WriteLiteral(" >notes</a>\n");


            
            #line 1775 "LearningCourseMainViewBase.cshtml"
				}
			

            
            #line default
            #line hidden

WriteLiteral("\n\t\t\t\t<a");

WriteLiteral(" id=\"fullScreenTopicsButton\"");

WriteLiteral(" buttonTarget=\"glossaryNavBarTabButton\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(" class=\"fullScreenUiButton ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-" +
"bars ui-btn-icon-notext ui-btn-a ui-btn-inline\"");

WriteLiteral(" >topics</a>\n\n\t\t\t\t<a");

WriteLiteral(" id=\"fullScreenInfoButton\"");

WriteLiteral(" buttonTarget=\"infoNavBarTabButton\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(" class=\"fullScreenUiButton ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-" +
"info ui-btn-icon-notext ui-btn-a ui-btn-inline\"");

WriteLiteral(" >info</a>\n\n");


            
            #line 1779 "LearningCourseMainViewBase.cshtml"
				if(HtmlResourcesHelper.activeNumberOfInterfaces > 1)
				{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<a");

WriteLiteral(" id=\"fullScreenBackButton\"");

WriteLiteral(" buttonTarget=\"backNavBarTabButton\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(" class=\"fullScreenUiButton ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-" +
"back ui-btn-icon-notext ui-btn-a ui-btn-inline\"");

WriteLiteral(" >back</a>\n");


            
            #line 1782 "LearningCourseMainViewBase.cshtml"
				}

            
            #line default
            #line hidden

WriteLiteral("\t\t\t</div>\n\n\t\t\t\t\n\t\t</div>\n\n\n\t\t<div");

WriteLiteral(" data-theme=\"b\"");

WriteLiteral(" data-role=\"footer\"");

WriteLiteral(" id=\"mainFooterBar\"");

WriteLiteral(">\n\t\t\t<div");

WriteLiteral(" navbar=''");

WriteLiteral(" id=\"mainNavBar\"");

WriteLiteral(">\n\t\t\t\t<table");

WriteLiteral(" id=\"navbarFooterTable\"");

WriteLiteral(" cellpadding=\"0\"");

WriteLiteral(" cellspacing=\"0\"");

WriteLiteral(">\n\t\t\t\t\t<tr>\n");


            
            #line 1797 "LearningCourseMainViewBase.cshtml"
						if(HtmlResourcesHelper.activeNumberOfInterfaces > 1  || ApplicationSettings.UseMCM && !(((RemoteAppInstaller)App.installer).CurrentConfiguration.IsDefaultConfiguration))
						{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t<td");

WriteLiteral(" id=\"backNavBarTabButton\"");

WriteLiteral(" class=\"navBarTab\"");

WriteLiteral(" active=\"false\"");

WriteLiteral(" target=\"App://PopCurrentInterface\"");

WriteLiteral(" targetAsHref=\"true\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(">\n\t\t\t\t\t\t\t\t<a");

WriteLiteral(" class=\"navBarButtonImage ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-ba" +
"ck ui-btn-icon-notext ui-btn-b ui-btn-inline\"");

WriteLiteral("></a>\n\t\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"navBarButtonTitle\"");

WriteLiteral(">");


            
            #line 1800 "LearningCourseMainViewBase.cshtml"
                                                      Write(ApplicationSettings.BackButtonText);

            
            #line default
            #line hidden

WriteLiteral("</div>\n\t\t\t\t\t\t\t</td>\n");


            
            #line 1802 "LearningCourseMainViewBase.cshtml"
						}
			

            
            #line default
            #line hidden

WriteLiteral("\n\n");


            
            #line 1805 "LearningCourseMainViewBase.cshtml"
                        if(HtmlResourcesHelper.activeNumberOfInterfaces <= 1 && ApplicationSettings.UseMCM && ((RemoteAppInstaller)App.installer).CurrentConfiguration.IsDefaultConfiguration)
						{
							string iconLocation = ApplicationSettings.MCMConfigurationSelectionIcon;


            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t<style>                     \n                                    ." +
"ui-icon-configurations::after\n\t\t\t\t\t\t\t\t    {\n\t\t\t\t\t\t\t\t\t\tbackground-image:url(\'" +
"");


            
            #line 1809 "LearningCourseMainViewBase.cshtml"
                                                  Write(iconLocation);

            
            #line default
            #line hidden
WriteLiteral("\'); \n\t\t\t\t\t\t\t\t\t\tbackground-size:25px\n\t\t\t\t\t\t\t\t\t}\n\t\t\t\t\t\t\t</style>\n");

WriteLiteral("                            <td");

WriteLiteral(" id=\"configurationsNavBarTabButton\"");

WriteLiteral(" class=\"navBarTab\"");

WriteLiteral(" active=\"false\"");

WriteLiteral(" target=\"App://LoadConfigurationSelectionView\"");

WriteLiteral(" targetAsHref=\"true\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(">\n                                <a");

WriteLiteral(" class=\"navBarButtonImage ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-co" +
"nfigurations ui-btn-icon-notext ui-btn-b ui-btn-inline\"");

WriteLiteral("></a>\n                                <div");

WriteLiteral(" class=\"navBarButtonTitle\"");

WriteLiteral(">");

            
            #line 1814 "LearningCourseMainViewBase.cshtml"
                                                                                                              Write(ApplicationSettings.MCMConfigurationLabel);

            
            #line default
            #line hidden

WriteLiteral("</div>\n                            </td>\n");


            
            #line 1815 "LearningCourseMainViewBase.cshtml"
						} 
			

            
            #line default
            #line hidden

WriteLiteral("\t\t\t\t\t\t\t\n\t\t\t\t\t\t<td");

WriteLiteral(" id=\"infoNavBarTabButton\"");

WriteLiteral(" class=\"navBarTab\"");

WriteLiteral(" active=\"false\"");

WriteLiteral(" target=\"infoTab\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(">\n\t\t\t\t\t\t\t<a");

WriteLiteral(" class=\"navBarButtonImage ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-i" +
"nfo ui-btn-icon-notext ui-btn-b ui-btn-inline\"");

WriteLiteral("></a>\n\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"navBarButtonTitle\"");

WriteLiteral(">Info</div>\n\t\t\t\t\t\t</td>\n\t\t\t\t\t\t<td");

WriteLiteral(" id=\"glossaryNavBarTabButton\"");

WriteLiteral(" class=\"navBarTab\"");

WriteLiteral(" active=\"false\"");

WriteLiteral(" target=\"glossaryTab\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(" default=\"true\"");

WriteLiteral(">\n\t\t\t\t\t\t\t<a");

WriteLiteral(" class=\"navBarButtonImage ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-b" +
"ars ui-btn-icon-notext ui-btn-b ui-btn-inline\"");

WriteLiteral("></a>\n\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"navBarButtonTitle\"");

WriteLiteral(">Topics</div>\n\t\t\t\t\t\t</td>\n\n");


            
            #line 1827 "LearningCourseMainViewBase.cshtml"
						if(ApplicationSettings.EnableNotes)
						{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t<td");

WriteLiteral(" id=\"notesNavBarTabButton\"");

WriteLiteral(" class=\"navBarTab\"");

WriteLiteral(" active=\"false\"");

WriteLiteral(" target=\"notesTab\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(">\n\t\t\t\t\t\t\t\t<a");

WriteLiteral(" class=\"navBarButtonImage ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-e" +
"dit ui-btn-icon-notext ui-btn-b ui-btn-inline\"");

WriteLiteral("></a>\n\t\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"navBarButtonTitle\"");

WriteLiteral(">Notes</div>\n\t\t\t\t\t\t\t</td>\n");


            
            #line 1833 "LearningCourseMainViewBase.cshtml"
						}
			

            
            #line default
            #line hidden

WriteLiteral("\n");


            
            #line 1835 "LearningCourseMainViewBase.cshtml"
						if(ApplicationSettings.EnableCourseCompletion)
						{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t<td");

WriteLiteral(" id=\"completeNavBarTabButton\"");

WriteLiteral(" class=\"navBarTab\"");

WriteLiteral(" active=\"false\"");

WriteLiteral(" target=\"completeTab\"");

WriteLiteral(" isDisabled=\"true\"");

WriteLiteral(">\n\t\t\t\t\t\t\t\t<a");

WriteLiteral(" class=\"navBarButtonImage ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-c" +
"heck ui-btn-icon-notext ui-btn-b ui-btn-inline\"");

WriteLiteral("></a>\n\t\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"navBarButtonTitle\"");

WriteLiteral(">Complete</div>\n\t\t\t\t\t\t\t</td>\n");


            
            #line 1841 "LearningCourseMainViewBase.cshtml"
						}
			

            
            #line default
            #line hidden

WriteLiteral("\n");


            
            #line 1844 "LearningCourseMainViewBase.cshtml"
       		if(CategoryLib.EmergencyCategoryExists())
			{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t\t<td");

WriteLiteral(" id=\"emergencyNavBarTabButton\"");

WriteLiteral(" class=\"navBarTab\"");

WriteLiteral(" active=\"false\"");

WriteLiteral(" target=\"emergencyTab\"");

WriteLiteral(" isDisabled=\"false\"");

WriteLiteral(">\n\t\t\t\t\t\t\t\t<a");

WriteLiteral(" class=\"navBarButtonImage ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-e" +
"mergency ui-btn-icon-notext ui-btn-b ui-btn-inline\"");

WriteLiteral("></a>\n\t\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"navBarButtonTitle\"");

WriteLiteral(">Emergency</div>\n\t\t\t\t\t\t\t</td>\n");


            
            #line 1851 "LearningCourseMainViewBase.cshtml"
			}
			

            
            #line default
            #line hidden


WriteLiteral("\t\t\t\t\t</tr>\n\t\t\t\t</table>\n\t\t\t</div>\n\t\t</div>\n\n\n      \t<div");

WriteLiteral(" data-role=\"popup\"");

WriteLiteral(" id=\"loadingPopup\"");

WriteLiteral(" class=\"loadingPopup\"");

WriteLiteral(" data-overlay-theme=\"b\"");

WriteLiteral(" data-corners=\"false\"");

WriteLiteral(" data-tolerance=\"30,15\"");

WriteLiteral(">\n    \t\t<a");

WriteLiteral(" id=\"spiningLoadingImage\"");

WriteLiteral(" class=\"ui-btn ui-corner-all ui-shadow ui-btn-b ui-btn-icon-notext ui-btn-right\"");

WriteLiteral("></a>\n\t\t</div>\n\n      \t<div");

WriteLiteral(" class=\"secondaryContentPopUp\"");

WriteLiteral(" data-role=\"popup\"");

WriteLiteral(" id=\"alertPopUp\"");

WriteLiteral(" data-overlay-theme=\"b\"");

WriteLiteral(" data-corners=\"false\"");

WriteLiteral(" data-tolerance=\"30,15\"");

WriteLiteral(">\n    \t\t<div");

WriteLiteral(" id=\"alertTitle\"");

WriteLiteral("></div>\n\t\t\t<div");

WriteLiteral(" id=\"alertBody\"");

WriteLiteral("></div>\n\t\t\t<div");

WriteLiteral(" id=\"alertControls\"");

WriteLiteral(" style=\"width:100%;\"");

WriteLiteral(">\n\t\t\t\t<table");

WriteLiteral(" style=\"width:100%;\"");

WriteLiteral(" cellpadding=\"0px\"");

WriteLiteral(" cellspacing=\"0px\"");

WriteLiteral(" ><tr");

WriteLiteral(" style=\"width:100%;\"");

WriteLiteral(">\n\t\t\t\t<td");

WriteLiteral(" style=\"width:50%;\"");

WriteLiteral(" id=\"alertCancelContainer\"");

WriteLiteral("><a");

WriteLiteral(" id=\"alertCancel\"");

WriteLiteral(" class=\"ui-btn\"");

WriteLiteral(" style=\"margin:0;border:0;\"");

WriteLiteral(">Cancel</a></td>\n\t\t\t\t<td");

WriteLiteral(" style=\"width:50%;\"");

WriteLiteral("><a");

WriteLiteral(" id=\"alertOk\"");

WriteLiteral(" class=\"ui-btn\"");

WriteLiteral(" style=\"margin:0;border:0;\"");

WriteLiteral(">Ok</a></td>\n\t\t\t\t</tr></table>\n\t\t\t</div>\n\t\t</div>\n\n\n      \t<div");

WriteLiteral(" class=\"secondaryContentPopUp\"");

WriteLiteral(" data-role=\"popup\"");

WriteLiteral(" id=\"glossaryPopUp\"");

WriteLiteral(" data-overlay-theme=\"b\"");

WriteLiteral(" data-corners=\"false\"");

WriteLiteral(" data-tolerance=\"30,15\"");

WriteLiteral(">\n    \t\t<div");

WriteLiteral(" id=\"glossaryTermBoxTitle\"");

WriteLiteral("></div>\n\t\t\t<div");

WriteLiteral(" id=\"glossaryTermBoxBody\"");

WriteLiteral("></div>\n\t\t\t<div");

WriteLiteral(" id=\"glossaryTermBoxControls\"");

WriteLiteral(" style=\"width:100%;\"");

WriteLiteral(">\n\t\t\t\t<table");

WriteLiteral(" style=\"width:100%;\"");

WriteLiteral(" cellpadding=\"0px\"");

WriteLiteral(" cellspacing=\"0px\"");

WriteLiteral(" ><tr");

WriteLiteral(" style=\"width:100%;\"");

WriteLiteral(">\n\t\t\t\t<td");

WriteLiteral(" style=\"width:50%;border-right:1px solid white\"");

WriteLiteral("><a");

WriteLiteral(" id=\"glossaryTermBoxOpenGlossaryButton\"");

WriteLiteral(" class=\"ui-btn\"");

WriteLiteral(" style=\"margin:0;border:0;\"");

WriteLiteral(">Open Glossary</a></td>\n\t\t\t\t<td");

WriteLiteral(" style=\"width:50%;\"");

WriteLiteral("><a");

WriteLiteral(" id=\"glossaryTermBoxCloseButton\"");

WriteLiteral(" class=\"ui-btn\"");

WriteLiteral(" style=\"margin:0;border:0;\"");

WriteLiteral(">Close</a></td>\n\t\t\t\t</tr></table>\n\t\t\t</div>\n\t\t</div>\n\n\t</div>\n\n</body>\n</" +
"html>");

        }
    }
}
