namespace WELRODEX.WebViews.RazorViews
{
using System;
using System.Linq;
using WELRODEX.WebViews.RazorViews.Models;
using WELRODEX.Utilities;

using Xamarin.Forms;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Settings;
using System.IO;
using Newtonsoft.Json;
using PCLStorage;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class MainView : MainViewBase
    {
        public WELRODEX.WebViews.RazorViews.Models.MainViewModel Model { get; set;}

        public override void Execute()
        {

WriteLiteral(@"
<html>
<head>
	<meta name=""viewport"" content=""width=device-width,initial-scale=1,maximum-scale=1,user-scalable=no"">
	<meta http-equiv=""X-UA-Compatible"" content=""IE=edge,chrome=1"">
	<meta name=""HandheldFriendly"" content=""true"">

    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("./jquery/"), true), System.Tuple.Create<string, object, bool>("", (object)(WELRODEX.Forms.App.jQueryVersion), false), System.Tuple.Create<string, object, bool>("", (object)(".js"), true)});

WriteLiteral(@" type=""text/javascript"" id=""jqueryScript"" ></script>
    <script type=""text/javascript"">
        $( document ).bind( ""mobileinit"", function() {
            $.mobile.allowCrossDomainPages = true;
        });
    </script>
    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("./jquery/"), true), System.Tuple.Create<string, object, bool>("", (object)(WELRODEX.Forms.App.jQueryMobileVersion), false), System.Tuple.Create<string, object, bool>("", (object)(".js"), true)});

WriteLiteral(@" type=""text/javascript""  id=""jqueryMobileScript"" ></script>
    <link rel=""stylesheet""");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("./jquery/css/"), true), System.Tuple.Create<string, object, bool>("", (object)(WELRODEX.Forms.App.jQueryMobileVersion), false), System.Tuple.Create<string, object, bool>("", (object)(".css"), true)});

WriteLiteral(" type=\"text/css\" >\n");

         if (WELRODEX.Forms.App.IncludeJqeryMigrationAgent)
        {
WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("./jquery/"), true), System.Tuple.Create<string, object, bool>("", (object)(WELRODEX.Forms.App.jQueryMigrationAgent), false), System.Tuple.Create<string, object, bool>("", (object)(".js"), true)});

WriteLiteral(" type=\"text/javascript\"  id=\"jqueryMigrationScript\"></script>\n");

        }

WriteLiteral("    \n\t<script src=\"./breadcrumbs/jquery-rcrumbs.js\" type=\"text/javascript\" ></script>\n\t<link"
+ " rel=\"stylesheet\" href=\"./breadcrumbs/jquery-rcrumbs-min.css\" type=\"text/css\" />\n\n\t<scrip" +
"t src=\"./fastclick/fastclick.js\" type=\"text/javascript\" ></script>\n\n");

     if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Reference)
    {
WriteLiteral("    \t<link rel=\"stylesheet\" href=\"./css/reference.css\" >\n");

    }
    else if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse)
    {
WriteLiteral("    \t<link rel=\"stylesheet\" href=\"./css/learningcourse.css\" >\n");

    }

WriteLiteral("\n");

     if(!string.IsNullOrEmpty(ApplicationSettings.MainCssFile))
	    {
			var href = "." + ApplicationSettings.MainCssFile;
WriteLiteral("\t    <link rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(href), false)});

WriteLiteral(" > \n");

	    }

WriteLiteral(@"
	<style>

		#backCover
		{
			width: 100%;
			height: 100%;  
			position: fixed;
			top: 0;
			left: 0;
			bottom: 0;
			right: 0;
			z-index: 0;
		}

		#mainPage, #backCover 
		{
			background: url(""");

Write(Model.BackgroundImageFile);

WriteLiteral("\");\n\t\t\tbackground-repeat:no-repeat;\n\t\t\tbackground-position: center center;\n\t\t" +
"\t-webkit-background-size: cover;\n\t\t\t-moz-background-size: cover;\n\t\t\t-o-background-si" +
"ze: cover;\n\t\t\tbackground-size: cover;\n\t\t}\n\t\t\t\n\t</style>\n\n");

     if(!WelrodexShared.IsAndroid)
	    {
WriteLiteral(@"	    <style>
			#mainPage
			{
				/*this only works on ios and breaks it on android*/
				background-attachment:fixed;
			}
		</style>
");

		}

WriteLiteral("\n    <script type=\"text/javascript\" >\n" +
"\n" +
"\t\t$(function() {\n" +
"\t\t    FastClick.attach(document.body);\n" +
"\t\t});\n" +
"\n" +
"        var tutorialAnimationDuration = 225;\n" +
"        var breadCrumbs = [];\n" +
"        var historyCrumbs = [];\n" +
"\n" +
"\t\tvar pauseOCATSlides = function() {\n" +
"\t\t\ttry {\n" +
"\t\t\t\twindow.contentFrame.pauseOCATSlides();\n" +
"\t\t\t} catch(e) {}\n" +
"\t\t}\n" +
"\t\tvar resumeOCATSlideFromBackground = function() {\n" +
"\t\t\ttry {\n" +
"\t\t\t\twindow.contentFrame.resumeOCATSlideFromBackground();\n" +
"\t\t\t} catch(e) {}\n" +
"\t\t}\n" +
"\n" +
"\t\tvar completionIsAvailable = function() {\n" +
"\t\t\treturn true;\n" +
"\t\t}\n" +
"\n" +
"        var onContentFrameLoad = function(sender) {}\n" +
"\t\tvar setNewActiveCategoryId = function(id) {}\n" +
"\n" +
"\t\tvar firstCategoryLoaded = false;\n" +
"\n" +
"\t\tvar questionnaireCorrectQuestions = 0;\n" +
"\t\tvar questionnaireTotalQuestions = 0;\n" +
"\t\tvar questionnairePageLocations = [];\n" +
"\t\tvar questionnaireSelectedAnswers = [];\n" +
"\t\tvar questionnaireCorrectAnswers = [];\n" +
"\n" +
"\t\tvar questionnaireQuestionTexts = [];\n" +
"\t\tvar questionnaireAnswersText = [];\n" +
"\t\tvar questionnaireMatchingQuestions = [];\n" +
"\t\tvar questionnaireChoicesTexts = [];\n" +
"\n" +
"\n" +
"\t\tvar setViewedContent = function(viewedContentList){\n" +
"\t\t\twindow.contentFrame.setViewedContent(viewedContentList);\n" +
"\t\t}\n" +
"\t\t\t\n" +
"\t\tvar lastSetGlobalFontSize = null;\n" +
"\t\tvar setGlobalFontSize = function(size) {\n" +
"\t\t\tlastSetGlobalFontSize = function() { \n" +
"\t\t\t\tsetGlobalFontSize(size);\n" +
"\t\t\t\tsetTimeout(function() { setGlobalFontSize(size);}, 70);\n" +
"\t\t\t\tsetTimeout(function() { setGlobalFontSize(size);}, 140); \n" +
"\t\t\t};\n" +
"\n" +
"\t\t\t$(\"#fontSizeStyle\").remove();\n" +
"\t\t\tvar newStyleElement = $(\"<style id='fontSizeStyle'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\");\n" +
"\t\t\t$('body').append(newStyleElement);\n" +
"\n" +
"\t\t\ttry{ window.aboutFrame.setGlobalFontSize(size);\t\t} catch(e){ console.log(e); }\n" +
"\t\t\ttry{ window.settingsFrame.setGlobalFontSize(size);\t} catch(e){ console.log(e); }\n" +
"\t\t\ttry{ window.contentFrame.setGlobalFontSize(size); \t} catch(e){ console.log(e); }\n" +
"\n" +
"\t\t}\n" +
"\n" +
"        var isPhone = function () {\n" +
"            return $('#phoneDetector').css('display') == 'none' || /iPhone|iPod|BlackBerry|IEMobile|Opera Mini/i.test(navigator.userAgent);\n" +
"        }\n" +
"\t\t\n" +
"\t\tvar isAndroid = function() {\n" +
"\t\t    return /Android/i.test(navigator.userAgent);\n" +
"\t\t}\n" +
"\n" +
"        var getAndroidApiLevel = function() {\n" +
"        \treturn ");

Write(WelrodexShared.AndroidApi);

WriteLiteral(";\n" +
"        }\n" +
"\n" +
"\t\t$(document).on('pagebeforeshow', '#mainPage', function(){   \n" +
"\t\t\t$(\"#topLevelEmptyPopUp-popup\").hide();\n" +
"\n" +
"\t  \t\tif(!isAndroid()) { \n" +
"\t\t  \t\tfixFirstTimePopupNavigation();\n" +
"\t  \t\t}\n" +
"\t\t\t$(\"#categoryMenu\").panel(\"open\");\n" +
"\t\t});\n" +
"\n" +
"\t\t//on iPhones 7 plus, the frame will go invisible when we change pages due to an iOS brain fart >=(\n" +
"\t\tvar refreshSecondaryFrameBackfaceVisibility = function() {\n" +
"\t\t\tconsole.log(\"refreshing secondary frames backface visibility\");\n" +
"\t\t\t$(\".secondaryContentFrame\").css(\"-webkit-backface-visibility\", \"\");\n" +
"\t\t\t$(\".secondaryContentFrame\").css(\"-webkit-backface-visibility\", \"hidden\");\n" +
"\n" +
"\t\t\tsetTimeout(function() {\n" +
"\t\t\t\t$(\".secondaryContentFrame\").css(\"-webkit-backface-visibility\", \"\");\n" +
"\t\t\t\tsetTimeout(function() {\n" +
"\t\t\t\t\t$(\".secondaryContentFrame\").css(\"-webkit-backface-visibility\", \"hidden\");\n" +
"\t\t\t\t}, 20);\n" +
"\t\t\t}, 20);\n" +
"\t\t}\n" +
"\t\t\t\n" +
"        $(window).load(function () {  \n" +
"\n" +
"        \t//lets make sure that all of our font sizes are playing ball on start\n" +
"        \tsetGlobalFontSize(\"");

Write(WelrodexShared.UserFontSize);

WriteLiteral("\");\n" +
"\n" +
"\n" +
"        \t//because fastClick library breaks our touch-outside-to-dismiss panel thingy\n" +
"        \t$(\".ui-panel-dismiss\").addClass(\"needsclick \");\n" +
"\n" +
"        \tif(isAndroid()) {\n" +
"\t\t  \t\tfixFirstTimePopupNavigation();\n" +
"        \t}\n" +
"\t\t\t$(\"#topLevelEmptyPopUp\").popup(\"close\");\n" +
"\n" +
"\t\t\t$(\"#searchResultsFilterSwitch\").on(\"change\", onSearchResultsFilterSwitchChange);\n" +
"\t        $(\"#ibSearch\").on('touchstart', toggleSearchBar);\n" +
"\t\t\t$(\"#searchGoButton\").on('touchstart', function(){\n" +
"\t\t\t\tvar query = $.trim($(\"#tbSearch\").val());\n" +
"\t\t\t\tdoSearchQuery(query);\n" +
"\t\t\t});\n" +
"\n" +
"\t\t\t$(\".headerButton\").on('touchstart', function() { $(this).fadeTo(200, .3); });\n" +
"\t\t\t$(\".headerButton\").on('touchend', function() { $(this).stop().fadeTo(200, 1); });\n" +
"\n" +
"\t\t\tsetTimeout(function() {\n" +
"\t        \t$('.navigationTab').click(categoryTabClick);\n" +
"\t        }, 300);\n" +
"\n" +
"\t\t\t$(\"#categoryMenu\").on(\"panelclose\", function() { $('#contentFrame').width(\"100%\"); });\n" +
"\n" +
"        \tif(isPhone()){\n" +
"\n" +
"\t        \t$(\"#phoneInfoButton\").on('click', function(e){\n" +
"\t        \t\tif(!aboutPageLoaded) setTimeout(function(){ window.location.href = \"talraFen://LoadAboutPage\"; }, 50); \n" +
"\t        \t});\n" +
"\t        \t$(\"#phoneSettingsButton\").on('click', function(e){\n" +
"\t        \t\tif(!settingsPageLoaded) setTimeout(function(){ window.location.href = \"talraFen://LoadSettingsPage\"; }, 50); \n" +
"\t        \t});\n" +
"\t        \t$(\"#phoneHelpTabButton\").on('click', function(e){\n" +
"\t        \t\tif(!helpPageLoaded) setTimeout(function(){ window.location.href = \"talraFen://LoadHelpPage?StandAlone=true\"; }, 50); \n" +
"\t        \t});\n" +
"\n" +
"\t\t  \t\t$(\"#phoneSearchButton\").on('click', function(e){\n" +
"\n" +
"\t\t\t\t    e.preventDefault(); \n" +
"\t\t\t\t    e.stopPropagation();\n" +
"\t\t\t\t\t$(\"#searchBar\").css('display', '');\n" +
"\n" +
"\t\t\t\t\tvar cursorAtEnd = function() {\n" +
"\t\t\t\t\t\t$('#tbSearch').focus();\n" +
"\t\t\t\t\t    $(\"#tbSearch\").putCursorAtEnd();\n" +
"\t\t\t\t\t\t$(\"#categoryMenu\").off(\"panelclose\");\n" +
"\t\t\t\t\t}\n" +
"\n" +
"\t\t\t\t\t\t$('#tbSearch').focus();\n" +
"\t\t\t\t\t    $(\"#tbSearch\").putCursorAtEnd();\n" +
"\t\t\t\t\t//$(\"#categoryMenu\").on( \"panelclose\", cursorAtEnd);\n" +
"\t\t\t\n" +
"\t\t  \t\t\t$(\"#categoryMenu\").panel(\"close\");\n" +
"\t\t\t\t\t\n" +
"\n" +
"\t\t  \t\t});\n" +
"\t\t  \t\t$(\"#interfaceBackButton\").on('touchstart', function(){\n" +
"\t\t\t\t\twindow.location.href = \"talraFen://PopCurrentInterface\";\n" +
"\t\t  \t\t});\n" +
"\t\t\t\t$(\"#ibCategories\").on('click', function(e) { e.stopPropagation(); categoryPanelOpenBlockCheck(); return false;});\n" +
"\t\t\t\t$(\"#categoryMenu\").on(\"panelopen\", setSelectedPhoneTabAsSelected);\n" +
"\t\t\t\t$(\"#categoryMenu\").on(\"swipeleft\", function() {\n" +
"\t\t\t\t\tif(firstCategoryLoaded) {\n" +
"\t\t\t\t\t\t$(\"#categoryMenu\").panel(\"close\");\n" +
"\t\t\t\t\t}\n" +
"\t\t\t\t});\n" +
"        \t} else {\n" +
"        \t\t$(\"#contentFrame\").width(\"100%\");\n" +
"\n" +
"\t\t\t\t$(\"#ibCategories\").on('click', function(e) { e.stopPropagation(); toggleCategoryPanel(); return false;});\n" +
"\n" +
"\n" +
"\t        \t$(\"#ibAbout\").off().on('touchstart', function(e){ \n" +
"\t        \t\te.stopPropagation();\n" +
"\t        \t\twindow.location.href = \"talraFen://LoadAboutPage\";\n" +
"\t        \t\treturn false;\n" +
"\t    \t\t});\n" +
"\t        \t$(\"#ibSettings\").off().on('touchstart', function(e){ \n" +
"\t        \t\te.stopPropagation();\n" +
"\t        \t\twindow.location.href = \"talraFen://LoadSettingsPage\";\n" +
"\t        \t\treturn false;\n" +
"\t    \t\t});\n" +
"\t        \t$(\"#ibHelpPage\").off().on('touchstart', function(e){ \n" +
"\t        \t\te.stopPropagation();\n" +
"\t        \t\twindow.location.href = \"talraFen://LoadHelpPage?StandAlone=false\";\n" +
"\t        \t\t$(\".navigationTab\").attr(\"active\", \"false\");\n" +
"\t        \t\treturn false;\n" +
"\t    \t\t});\n" +
"\n" +
"\t\t\t\tsetTimeout(function(){ window.location.href = \"talraFen://LoadFirstCategoryTopContent\"; }, 400);\n" +
"        \t}\n" +
"\n" +
"\t\t\t$(\"#tbSearch\").on('click', function(e) {   \n" +
"\t\t\t    e.preventDefault(); \n" +
"\t\t\t    e.stopPropagation();         \n" +
"\t\t\t    $(this).putCursorAtEnd();\n" +
"\t\t\t});\n" +
"\n" +
"\t\t\t$(\"#tbSearch\").on('keydown', function(e) {\n" +
"\t\t\t\tvar theEvent = e || window.event;\n" +
"\t\t\t\tvar keyPressed = theEvent.keyCode || theEvent.which;\n" +
"\t\t\t\tif(keyPressed == 13) {\n" +
"\t\t\t\t\t$('#searchGoButton').trigger(\"touchstart\");\n" +
"\t\t\t\t\t$(\"#tbSearch\").blur();\n" +
"\t\t\t\t}\n" +
"\t\t\t});\n" +
"\n" +
"\t\t\tsetTimeout(function(){ \n" +
"\t\t\t\twindow.location.href = \"talraFen://RecordDeviceType?DeviceType=\" + (isPhone() ? \"phone\" : \"tablet\");\n" +
"\t\t\t}, 300);\n" +
"\n" +
"        });\n" +
"\n" +
"\t\t$( window ).on( \"orientationchange resize\", function( event ) {\n" +
"\t\t\tbuildBreadcrumbs();\n" +
"\t\t});\n" +
"\n" +
"\t\tvar clearCachedDocumentsListItems = function() {\n" +
"\t\t\tif(isPhone()) {\n" +
"\t\t\t\twindow.settingsFramePhone.clearCachedDocumentsListItems();\n" +
"\t\t\t} else {\n" +
"\t\t\t\twindow.settingsFrame.clearCachedDocumentsListItems();\n" +
"\t\t\t}\n" +
"\t\t}\n" +
"\n" +
"\t\tvar setSelectedPhoneTabAsSelected = function() {\n" +
"\t\t\tvar openTab = $(\"div.menuTabContent[role='tabpanel'][aria-expanded='true'][aria-hidden='false']\");\n" +
"\t\t\tif(openTab.length <= 0) return;\n" +
"\n" +
"\t\t\t$(\".phoneMenuButtons\").removeClass(\"ui-btn-active\");\n" +
"\n" +
"\t\t\tvar targetId = openTab.attr(\"id\");\n" +
"\t\t\tvar targetButton = $(\"a.phoneMenuButtons[href='#\" + targetId + \"']\");\n" +
"\t\t\ttargetButton.addClass(\"ui-btn-active\");\n" +
"\t\t}\n" +
"\n" +
"\t\t//need this so that closing a popup for the first time won't just do a page back instead of a popup close\n" +
"\t\tvar fixFirstTimePopupNavigation = function() {\n" +
"\t\t\t$(\"#topLevelEmptyPopUp-popup\").hide();\n" +
"\t\t\t$(\"#topLevelEmptyPopUp\").popup(\"open\", {transition: \"none\"});\n" +
"\t\t\t$(\"#topLevelEmptyPopUp\").popup(\"close\");\n" +
"\t\t}\n" +
"\n" +
"\n" +
"\t\tvar toggleCategoryPanel = function() {\n" +
"\t\t\t$(\"#categoryMenu\").off( \"panelbeforeclose\").on( \"panelbeforeclose\", function( event, ui ) {\n" +
"\t\t\t\t$(\"#categoryMenuStatic\").show();\n" +
"\t\t\t} );\n" +
"\t\t\t$(\"#categoryMenu\").off( \"panelbeforeopen\").on( \"panelbeforeopen\", function( event, ui ) {\n" +
"\t\t\t\t$(\"#categoryMenuStatic\").show();\n" +
"\t\t\t} );\n" +
"\t\t\t$(\"#categoryMenu\").on( \"panelopen\", function( event, ui ) {\n" +
"\t\t\t\t$(\"#categoryMenuStatic\").hide();\n" +
"\t\t\t} );\n" +
"\n" +
"\t\t\t$(\"#categoryMenu\").panel( \"toggle\" );\n" +
"\t\t}\n" +
"\n" +
"\t\tvar categoryPanelOpenBlockCheck = function() {\n" +
"\n" +
"        \tif(window.contentFrame.breadcrumbNavigationIsBlocked && window.contentFrame.breadcrumbNavigationIsBlocked()) {\n" +
"        \t\tpresentConfirmDialog(\"Are you sure you want to navigate away from this page?\", \"talraFen\", toggleCategoryPanel);\n" +
"        \t}\n" +
"        \telse {\n" +
"        \t\ttoggleCategoryPanel();\n" +
"        \t}\n" +
"            return false;\n" +
"\t\t}\n" +
"\n" +
"\t\tvar aboutPageLoaded = 0;\n" +
"\t\tvar showAboutPage = function(pathToAboutPage)\n" +
"\t\t{\n" +
"\n" +
"\t\t\tvar popUp = $(\"#aboutPopUp\");\n" +
"\n" +
"\t\t\tif(aboutPageLoaded < 1) {\n" +
"\t\t\t\tif(isPhone()) {\n" +
"\t\t\t\t\t$('#aboutFramePhone').hide();\n" +
"\t\t            $('#aboutFramePhone').attr('src', pathToAboutPage);\n" +
"\t\t\t\t\t$('#aboutFramePhone').show();\n" +
"\t\t\t\t} else {\n" +
"\t\t\t\t\t$('#aboutFrame').hide();\n" +
"\t\t            $('#aboutFrame').attr('data', pathToAboutPage);\n" +
"\t\t\t\t\t$('#aboutFrame').show();\n" +
"\t\t\t\t}\n" +
"\t\t\t\taboutPageLoaded++;\n" +
"\t\t\t}\n" +
"\n" +
"\t\t\tif(!isPhone()) {\n" +
"\t\t\t\tpopUp.off(\"popupafteropen\").on( \"popupafteropen\", trimActivePopUpWidth);\n" +
"\t\t\t\tpopUp.popup(\"open\", {transition: \"fade\"});\n" +
"\t\t\t}\n" +
"\n" +
"\t\t\tif(lastSetGlobalFontSize) lastSetGlobalFontSize();\n" +
"\t\t}\n" +
"\n" +
"\t\tvar settingsPageLoaded = 0;\n" +
"\t\tvar showSettingsPage = function(pathToSettingsPage)\n" +
"\t\t{\n" +
"\n" +
"\t\t\tvar popUp = $(\"#settingsPopUp\");\n" +
"\n" +
"\t\t\tif(settingsPageLoaded < 1) {\n" +
"\t\t\t\tif(isPhone()) {\n" +
"\t\t\t\t\t$('#settingsFramePhone').hide();\n" +
"\t\t            $('#settingsFramePhone').attr('src', pathToSettingsPage);\n" +
"\t\t\t\t\t$('#settingsFramePhone').show();\n" +
"\t\t\t\t} else {\n" +
"\t\t\t\t\t$('#settingsFrame').hide();\n" +
"\t\t            $('#settingsFrame').attr('data', pathToSettingsPage);\n" +
"\t\t\t\t\t$('#settingsFrame').show();\n" +
"\t\t\t\t}\n" +
"\t\t\t\tsettingsPageLoaded++;\n" +
"\t\t\t}\n" +
"\n" +
"\t\t\tif(!isPhone()) {\n" +
"\t\t\t\tpopUp.off(\"popupafteropen\").on( \"popupafteropen\", trimActivePopUpWidth);\n" +
"\t\t\t\tpopUp.popup(\"open\", {transition: \"fade\"});\n" +
"\t\t\t}\n" +
"\n" +
"\t\t\tif(lastSetGlobalFontSize) lastSetGlobalFontSize();\n" +
"\t\t}\n" +
"\n" +
"\n" +
"\t\tvar helpPageLoaded = false;\n" +
"\t\tvar loadUrlOnHelpPageFrame = function(url) {\n" +
"\t\t\tif(!helpPageLoaded) {\n" +
"\n" +
"\t\t\t\t$('#helpPageFrame').hide();\n" +
"\t            $('#helpPageFrame').attr('src', url);\n" +
"\t\t\t\t$('#helpPageFrame').show();\n" +
"\n" +
"\t\t\t\thelpPageLoaded = true;\n" +
"\t\t\t}\n" +
"\n" +
"\t\t\tif(lastSetGlobalFontSize) lastSetGlobalFontSize();\n" +
"\t\t}\n" +
"\n" +
"\t\tvar showExternalPageOnSettingsFrame = function(pathToPage, reverse)\n" +
"\t\t{\n" +
"\t\t\tif(isPhone()) {\n" +
"\t\t\t\twindow.settingsFramePhone.showExternalPage(pathToPage, reverse);\n" +
"\t\t\t} else {\n" +
"\t\t\t\twindow.settingsFrame.showExternalPage(pathToPage, reverse);\n" +
"\t\t\t}\n" +
"\n" +
"\t\t\tif(lastSetGlobalFontSize) lastSetGlobalFontSize();\n" +
"\t\t}\n" +
"\n" +
"\t\tvar showExternalPageOnAboutFrame = function(pathToPage, reverse)\n" +
"\t\t{\n" +
"\t\t\tif(isPhone()) {\n" +
"\t\t\t\twindow.aboutFramePhone.showExternalPage(pathToPage, reverse);\n" +
"\t\t\t} else {\n" +
"\t\t\t\twindow.aboutFrame.showExternalPage(pathToPage, reverse);\n" +
"\t\t\t}\n" +
"\n" +
"\t\t\tif(lastSetGlobalFontSize) lastSetGlobalFontSize();\n" +
"\t\t}\n" +
"\n" +
"\t\tvar refreshCalendar = function(remindersJson) {\n" +
"\t\t\ttry{\n" +
"\t\t\t\tif(isPhone()) {\n" +
"\t\t\t\t\twindow.settingsFramePhone.refreshCalendar(remindersJson);\n" +
"\t\t\t\t} else {\n" +
"\t\t\t\t\twindow.settingsFrame.refreshCalendar(remindersJson);\n" +
"\t\t\t\t}\n" +
"\t\t\t}\n" +
"\t\t\tcatch(e){}\n" +
"\t\t}\n" +
"\n" +
"\t\tvar setFeedbackStyleToNormal = function(sender)\n" +
"        {\n" +
"            if(isPhone()) {\n" +
"                window.aboutFramePhone.setFeedbackStyleToNormal(sender);\n" +
"            } else {\n" +
"                window.aboutFrame.setFeedbackStyleToNormal(sender);\n" +
"            }\n" +
"        }\n" +
"\n" +
"        var toggleSearchBar = function(e) \n" +
"        {\n" +
"\t\t\te.stopPropagation();\n" +
"\t\t\tvar searchBar = $(\"#searchBar\");\n" +
"\t\t\tvar searchHidden = searchBar.css('display') == 'none';\n" +
"\n" +
"\t\t\tif(searchHidden) {\n" +
"\t\t\t\tsearchBar.css('display', '');\n" +
"\t\t\t\t$(\"#tbSearch\").focus();        \n" +
"\t\t\t    $(\"#tbSearch\").putCursorAtEnd();\n" +
"\t\t\t\treturn false;\n" +
"\t\t\t}\n" +
"\t\t\telse searchBar.hide();\n" +
"        }\n" +
"\n" +
"\n" +
"        var doSearchQuery = function(query)\n" +
"        {\n" +
"        \tvar okAction = function() {\n" +
"\n" +
"\t\t\t\tvar filterResults = $(\"#searchResultsFilterSwitch\").closest(\"div.ui-flipswitch\").hasClass(\"ui-flipswitch-active\");\n" +
"\n" +
"\t\t\t\tvar href = \"talraFen://LoadSearchPage?Query=\" + encodeURIComponent(query) + \"&FilterResults=\" + filterResults;\n" +
"\n" +
"\t\t\t\tprepareBreadcrumbsForSearch(query);\n" +
"\t\t\t\tshowLoading();\n" +
"\t\t\t\twindow.location.href = href;\n" +
"\n" +
"\t\t\t};\n" +
"\n" +
"        \tif(window.contentFrame.breadcrumbNavigationIsBlocked && window.contentFrame.breadcrumbNavigationIsBlocked()) {\n" +
"        \t\tpresentConfirmDialog(\"Are you sure you want to navigate away from this page?\", \"talraFen\", function() {okAction();});\n" +
"        \t}\n" +
"        \telse {\n" +
"        \t\tokAction();\n" +
"        \t}\n" +
"            return false;\n" +
"\n" +
"        }\n" +
"\n" +
"        var onSearchResultsFilterSwitchChange = function() {\n" +
"        \tsetTimeout(function() {\n" +
"\t\t\t\tvar query = $.trim($(\"#tbSearch\").val());\n" +
"\t\t\t\tif(query && query.length > 0)\n" +
"\t\t\t\t\tdoSearchQuery(query);\n" +
"\t\t\t}, 100);\n" +
"        }\n" +
"            \n" +
"        var tempBreadCrumbs = null;\n" +
"\t\tvar tempHistoryCrumbs = null;\n" +
"\t\tvar currentQuery = null;\n" +
"        var prepareBreadcrumbsForSearch = function(query)\n" +
"\t\t{\n" +
"\t\t\ttempBreadCrumbs = breadCrumbs;\n" +
"\t\t\ttempHistoryCrumbs = historyCrumbs;\n" +
"\t\t\tcurrentQuery = query;\n" +
"        }\n" +
"\n" +
"\t\tvar getCurrentSearchQuery = function()\n" +
"\t\t{\n" +
"\t\t\t//only get an active query if our root of content is the search page\n" +
"\t\t\tif(!breadCrumbs || breadCrumbs.length <= 0 || breadCrumbs[0].title != 'Search') return null;\n" +
"\n" +
"\t\t\treturn currentQuery;\n" +
"\t\t}\n" +
"\n" +
"\t\t//used only when coming back from categories that have only one content that prompts a new view controller or a new activity\n" +
"\t\tvar reselectLastCategoryTabClicked = function() {\n" +
"\t\t\tif(!lastCategoryTabClicked) return;\n" +
"\n" +
"        \t$(\".navigationTab\").attr(\"active\", \"false\");\n" +
"        \tlastCategoryTabClicked.attr(\"active\", \"true\");\n" +
"\t\t}\n" +
"\n" +
"\t\tvar lastCategoryTabClicked = null;\n" +
"        var categoryTabClick = function () {\n" +
"        \tvar tab = this;\n" +
"\n" +
"        \tvar okAction = function() {\n" +
"\n" +
"        \t\tvar currentActiveTab = $(\".navigationTab[active='true']\");\n" +
"        \t\tlastCategoryTabClicked = (currentActiveTab.length > 0) ? currentActiveTab : null ;\n" +
"\n" +
"        \t\t$(\".navigationTab\").attr(\"active\", \"false\");\n" +
"\n" +
"                $(\".navigationTab\").closest(\".navigationTabParent\").attr(\"active\", \"false\");\n" +
"\n" +
"        \t\tvar forId = $(tab).attr(\"forId\");\n" +
"        \t\tif(forId) {\n" +
"        \t\t\t$(\"a[forId='\" + forId + \"']\").attr(\"active\", \"true\");\n" +
"                    $(\"a[forId='\" + forId + \"']\").closest(\".navigationTabParent\").attr(\"active\", \"true\");\n" +
"\t\t            $(\"#searchBar\").hide();\n" +
"\t            }\n" +
"\n" +
"\t\t\t\tvar href = $(tab).attr('href');\n" +
"\t\t\t\tsetTimeout(function(){\n" +
"\t\t\t\t\twindow.location.href = href;\n" +
"\t\t\t\t}, 100);\n" +
"\n" +
"\t            return true;\n" +
"        \t};\n" +
"\n" +
"        \tif(window.contentFrame.breadcrumbNavigationIsBlocked && window.contentFrame.breadcrumbNavigationIsBlocked() && !isPhone()) {\n" +
"        \t\tpresentConfirmDialog(\"Are you sure you want to navigate away from this page?\", \"talraFen\", function() {okAction();});\n" +
"        \t}\n" +
"        \telse {\n" +
"        \t\tokAction();\n" +
"        \t}\n" +
"            return false;\n" +
"        }\n" +
"\n" +
"        var resetHistory = function() {\n" +
"        \tbreadCrumbs = [];\n" +
"\t\t\thistoryCrumbs = [];\n" +
"        }\n" +
"\n" +
"        var pushToHistoryAndResetHistory = function(href, title) {\n" +
"\t\t\t\tbreadCrumbs = [];\n" +
"\t\t\t\thistoryCrumbs = [];\n" +
"\t\t\t\tpushToHistory(href, title);\n" +
"\t\t\t\thistoryLock = false;\n" +
"        }\n" +
"\n" +
"        //if a user taps on several link items really fast then it will mess with our history if we don't lock it for a few ms\n" +
"        var historyLock = false;\n" +
"        var pushToHistory = function(href, title)\n" +
"        {\n" +
"        \tconsole.log(\"historyLock: \" + historyLock);\n" +
"        \tif(historyLock) {\n" +
"        \t\treturn false;\n" +
"        \t} else {\n" +
"        \t\thistoryLock = true;\n" +
"        \t\tsetTimeout(function() { historyLock = false; }, 600);\n" +
"        \t}\n" +
"\n" +
"        \tvar crum = {\n" +
"        \t\t\"href\":href,\n" +
"        \t\t\"title\":title\n" +
"        \t}\n" +
"\n" +
"        \tbreadCrumbs.push(crum);\n" +
"\t\t\thistoryCrumbs = breadCrumbs.slice(0);\n" +
"\t\t\tbuildBreadcrumbs();\n" +
"\t\t\treturn true;\n" +
"        }\n" +
"\n" +
"        var buildBreadcrumbs = function()\n" +
"        {\n" +
"        \tvar list = $('<ul id=\"breadcrumbList\"></ul>');\n" +
"        \t$('#categoryTitle').empty();\n" +
"        \t$('#categoryTitle').append(list);\n" +
"\n" +
"        \tvar items = [];\n" +
"\t\t\tfor(var i = 0; i < breadCrumbs.length; i++) {\n" +
"\t\t\t\tvar crumb = breadCrumbs[i];\n" +
"\t\t\t\tvar isLastCrumb = i >= breadCrumbs.length - 1;\n" +
"\t\t\t\tvar hrefCall = isLastCrumb ? \"\" : \"goToBreadCrumb(\" + i + \");\";\n" +
"\t\t\t\tvar listElement = '<li class=\"breadCrumb ' + (isLastCrumb ? 'ellipsis' : '') + ' show\"><a class=\"breadcrumbLink\" onclick=\"' + hrefCall + '\" ' + (isLastCrumb ? 'style=\"font-weight:bold !important;\"' : '') +' >' + crumb.title + '</a>';\n" +
"\t\t\t\tif(!isLastCrumb) listElement += '<span class=\"divider\">></span>';\n" +
"\t\t\t\tlistElement += '</li>';\n" +
"\t\t\t\tlistElement = $(listElement);\n" +
"\n" +
"\t\t\t\titems.push(listElement);\n" +
"\t\t   \t\tlist.append(listElement);\n" +
"\t\t\t}\n" +
"\n" +
"\t\t\tsetTimeout(function() {\n" +
"\t\t   var plug = $('#breadcrumbList').rcrumbs({\n" +
"\t\t   \t\tellipsis: true,\n" +
"\t\t   \t\twindowResize: true,\n" +
"\t\t   \t\tnbUncollapsableCrumbs: 1,\n" +
"\t\t   \t\toverrideUl: list,\n" +
"\t\t   \t\toverrideLi: $(items)\n" +
"\t\t   });\n" +
"\n" +
"\t\t\t$(\".breadcrumbLink\").on('touchstart', function() { $(this).fadeTo(200, .3); });\n" +
"\t\t\t$(\".breadcrumbLink\").on('touchend', function() { $(this).stop().fadeTo(200, 1); });\n" +
"\t\t\t}, 10);\n" +
"        }\n" +
"\n" +
"\n" +
"        var doBackHistory = function(){\n" +
"        \tvar firstCrumb = breadCrumbs.pop(); //pop the identity crum so we can look at the last history\n" +
"        \tvar crum = breadCrumbs.pop();\n" +
"        \tif(!crum) {\n" +
"        \t\t $('#categoryMenu').panel('open');\n" +
"        \t\tbreadCrumbs.push(firstCrumb);\n" +
"        \t} else {\n" +
"\t\t\t\twindow.contentFrame.transitionUrlOnFrame(crum.href, true);\n" +
"        \t\tbreadCrumbs.push(crum);\n" +
"\t\t\t\tbuildBreadcrumbs();\n" +
"\t\t\t}\n" +
"        }\n" +
"\n" +
"        var doForwardHistory = function(){\n" +
"\n" +
"\t\t\tif(breadCrumbs.length >= historyCrumbs.length) return;\n" +
"\n" +
"\t\t\tvar forwardCrumb = historyCrumbs[breadCrumbs.length];\n" +
"\t\t\tvar currentCrumb = breadCrumbs.length == 0 ? null : historyCrumbs[breadCrumbs.length - 1]\n" +
"\n" +
"\t\t\tif(forwardCrumb.href == \"#pagePage\"){\n" +
"\t\t\t\tforwardCrumb.href = lastKnownTransitionedUrl;\n" +
"\t\t\t}\n" +
"\n" +
"\t\t\twindow.contentFrame.transitionUrlOnFrame(forwardCrumb.href, false);\n" +
"\t\t\tbreadCrumbs.push(forwardCrumb);\n" +
"\n" +
"\t\t\tbuildBreadcrumbs();\n" +
"        }\n" +
"\n" +
"        var goToBreadCrumb = function(crumbIndex){\n" +
"\n" +
"        \tvar okAction = function() {\n" +
"\t        \tvar crum = breadCrumbs[crumbIndex];\n" +
"\t        \tif(!crum) return;\n" +
"\n" +
"\t\t\t\twindow.contentFrame.transitionUrlOnFrame(crum.href, true);\n" +
"\n" +
"\t\t\t\t//reset history to current crum point\n" +
"\t\t\t\twhile(breadCrumbs.length > crumbIndex + 1) \n" +
"\t\t\t\t\tbreadCrumbs.pop();\n" +
"\n" +
"\t\t\t\tbuildBreadcrumbs();\n" +
"\t\t\t};\n" +
"\n" +
"        \tif(window.contentFrame.breadcrumbNavigationIsBlocked && window.contentFrame.breadcrumbNavigationIsBlocked()) {\n" +
"        \t\tpresentConfirmDialog(\"Are you sure you want to navigate away from this page?\", \"talraFen\", function() {okAction();});\n" +
"        \t}\n" +
"        \telse {\n" +
"        \t\tokAction();\n" +
"        \t}\n" +
"            return false;\n" +
"\n" +
"        } \n" +
"\n" +
"        var breadCrumbsAtTopLevel = function() {\n" +
"        \treturn breadCrumbs.length == 1;\n" +
"        }\n" +
"\n" +
"        var lastKnownTransitionedUrl = '';\n" +
"\t\tfunction transitionUrlOnFrame(url, transitionType, resetHistory, title)\n" +
"\t\t{\n" +
"\t\t\tlastKnownTransitionedUrl = url;\n" +
"\t\t\tif(resetHistory)\n" +
"\t\t\t{\n" +
"\t\t\t\tbreadCrumbs = [];\n" +
"\t\t\t\thistoryCrumbs = [];\n" +
"\t\t\t\tpushToHistory(url, title);\n" +
"\n" +
"\t\t\t\t//we are mechanically altering history so there is no user interaction to mess our history\n" +
"\t\t\t\thistoryLock = false;\n" +
"\t\t\t}\n" +
"\n" +
"\t\t\tif($(\"#contentFrame\").attr(\"data\").length <= 0) {\n" +
"\t\t\t\tloadUrlOnContentFrame(url) \n" +
"\t\t\t} else {\n" +
"\t\t\t\twindow.contentFrame.transitionUrlOnFrame(url, false, transitionType);\n" +
"\t\t\t}\n" +
"\n" +
"\t\t\tif(lastSetGlobalFontSize) lastSetGlobalFontSize();\n" +
"\t\t}\n" +
"\n" +
"\t\tvar closeCategoryPanelIfPhone = function() {\n" +
"\t\t\tif (isPhone()) $('#categoryMenu').panel('close');\n" +
"\t\t}\n" +
"\n" +
"\t\tfunction SetActiveFavorites(favoritesList, newFavoritesHref)\n" +
"\t\t{\n" +
"\n" +
"\t\t\tif(newFavoritesHref && newFavoritesHref.length > 0 && breadCrumbs[0].title.toLowerCase().indexOf(\"favorites\") >= 0) {\n" +
"\t\t\t\tbreadCrumbs[0].href = newFavoritesHref;\n" +
"\t\t\t}\n" +
"\n" +
"\t\t\twindow.contentFrame.SetActiveFavorites(favoritesList);\n" +
"\t\t}\n" +
"\n" +
"\t\tvar buildFeedbackOptions = function(optionsData) {\n" +
"\t\t\tif(isPhone()) {\n" +
"\t\t\t\twindow.aboutFramePhone.buildFeedbackOptions(optionsData);\n" +
"\t\t\t} else {\n" +
"\t\t\t\twindow.aboutFrame.buildFeedbackOptions(optionsData);\n" +
"\t\t\t}\n" +
"\t\t}\n" +
"\n" +
"\n" +
"\t\t//need this since popup chaining is not allowed in jquery mobile\n" +
"\t\tfunction checkAndPrepareOpenPopupsForNewPopup(newPopup, openAction) {\n" +
"\t\t\tvar activePopup = $('.ui-popup-active');\n" +
"\t\t\tif(activePopup.length <= 0) {\n" +
"\t\t\t\tif(openAction) openAction();\n" +
"\t\t\t\treturn; //no open popups no need to continue\n" +
"\t\t\t}\n" +
"\t\t\tactivePopup = $(activePopup[0]); //sanity check\n" +
"\t\t\tactivePopup = activePopup.find('.ui-popup');\n" +
"\t\t\tprepareNewPopupForExistingPopup(activePopup, newPopup, openAction);\n" +
"\t\t}\n" +
"\n" +
"\t\tfunction prepareNewPopupForExistingPopup(oldPopUp, newPopUp, afterCloseAction) {\n" +
"\t\t\tnewPopUp.off(\"popupafterclose\");\n" +
"\t\t\tnewPopUp.on({\n" +
"\t\t        popupafterclose: function() {\n" +
"\t\t            setTimeout(function() { \n" +
"\t\t            \toldPopUp.popup( \"open\" ); \n" +
"\t\t\t\t\t\tnewPopUp.off(\"popupafterclose\");\n" +
"\t            \t}, 100 );\n" +
"\t\t        }\n" +
"\t\t    });\n" +
"\n" +
"\t\t\toldPopUp.off(\"popupafterclose\");\n" +
"\t\t\toldPopUp.on({\n" +
"\t\t        popupafterclose: function() {\n" +
"\t\t            setTimeout(function() { \n" +
"\t\t            \tif(afterCloseAction) afterCloseAction();\n" +
"\t\t\t\t\t\toldPopUp.off(\"popupafterclose\");\n" +
"\t            \t}, 100 );\n" +
"\t\t        }\n" +
"\t\t    });\n" +
"\n" +
"\t\t    oldPopUp.popup( \"close\" );\n" +
"\t\t}\n" +
"\n" +
"\t\t//override regular alert to our cool new thingy\n" +
"\t\tfunction alert(e) {\n" +
"\t\t\traiseApplicationErrorOnClient(e);\n" +
"\t\t}\n" +
"\t\tfunction raiseApplicationErrorOnClient(error){\n" +
"\t\t\tpresentConfirmDialog(error, \"Alert\", null, true);\n" +
"\t\t}\n" +
"\n" +
"\t\tfunction presentConfirmDialog(message, title, onOk, hideCancel)\n" +
"\t\t{\n" +
"\t\t\tvar executeAction = function() {\n" +
"\t\t\t\tvar popUp = $(\"#alertPopUp\");\n" +
"\t\t\t\tvar titleEle = popUp.find(\"#alertTitle\");\n" +
"\t\t\t\tvar body = popUp.find(\"#alertBody\");\n" +
"\t\t\t\tvar okButton = popUp.find(\"#alertOk\");\n" +
"\t\t\t\tvar cancelButton = popUp.find(\"#alertCancel\");\n" +
"\t\t\t\tbody.html(message);\n" +
"\t\t\t\ttitleEle.html(title.length > 0 ? title : \"talraFen\");\n" +
"\t\t\t\tokButton.off().on(\"click\", function(e) {\n" +
"\t\t\t\t\te.stopPropagation();\n" +
"\t\t\t\t\tif(onOk) onOk();\n" +
"\t\t\t\t\tpopUp.popup(\"close\");\n" +
"\t\t\t\t});\n" +
"\t\t\t\tcancelButton.off().on(\"click\", function(e) {\n" +
"\t\t\t\t\te.stopPropagation();\n" +
"\t\t\t\t\tpopUp.popup(\"close\");\n" +
"\t\t\t\t});\n" +
"\n" +
"\t\t\t\tif(hideCancel) $(\"#alertCancelContainer\").hide();\n" +
"\t\t\t\telse $(\"#alertCancelContainer\").show();\n" +
"\n" +
"\n" +
"\t\t\t\tpopUp.popup( \"option\", \"dismissible\", false );\n" +
"\t\t\t\tpopUp.popup(\"open\", {transition: \"fade\"});\n" +
"\n" +
"\t\t\t\treturn true;\n" +
"\t\t\t}\n" +
"\n" +
"\t\t\tcheckAndPrepareOpenPopupsForNewPopup($(\"#alertPopUp\"), executeAction);\n" +
"\t\t}\n" +
"\n" +
"\t\tfunction trimActivePopUpWidth() {\n" +
"\t\t\t$(\"div.ui-popup-active\").width(Math.floor($(\"div.ui-popup-active\").width()));\n" +
"\t\t}\n" +
"\n" +
"\t\tfunction showLoading() {\n" +
"\n" +
"\t\t\tvar popUp = $(\"#loadingPopup\");\n" +
"\t\t\tpopUp.popup( \"option\", \"dismissible\", false );\n" +
"\t\t\tpopUp.popup(\"open\", {transition: \"none\"});\n" +
"\t\t}\n" +
"\t\tfunction hideLoading() {\n" +
"\n" +
"\t\t\tvar popUp = $(\"#loadingPopup\");\n" +
"\t\t\tpopUp.popup(\"close\");\n" +
"\t\t}\n" +
"\n" +
"\t\tfunction showPopUpDialogWithElement(element)\n" +
"\t\t{\n" +
"\t\t\telement = $(element);\n" +
"\t\t\telement.width(\"100%\");\n" +
"\t\t\temptyPopupCloseButton\n" +
"\t\t\t$(\"#emptyPopupCloseButton\").show();\n" +
"\t\t\t$(\"#topLevelEmptyPopUp-popup\").show();\n" +
"\t\t\tvar popUp = $(\"#topLevelEmptyPopUp\");\n" +
"\t\t\tvar xButton = $(\"#topLevelEmptyPopUp .popupBackButton\");\n" +
"\t\t\txButton.detach();\n" +
"\t\t\txButton.off().on('touchstart', hidePopUpDialog);\n" +
"\n" +
"\t\t\tpopUp.empty();\n" +
"\t\t\tpopUp.append(element);\n" +
"\t\t\tpopUp.append(xButton);\n" +
"\n" +
"\t\t\tpopUp.off();\n" +
"\t\t\tpopUp.on({\n" +
"\t\t\t    popupbeforeposition: function() {\n" +
"\t\t\t        var maxHeight = $( window ).height() - 60 + \"px\";\n" +
"\t\t\t        $( \".photopopup img\" ).css( \"max-height\", maxHeight );\n" +
"\t\t\t    }\n" +
"\t\t\t});\n" +
"\n" +
"\t\t\tpopUp.popup( {history: false} );\n" +
"\t\t\tpopUp.popup(\"open\", {transition: \"fade\"});\n" +
"\t\t}\n" +
"\t\tfunction hidePopUpDialog(e)\n" +
"\t\t{\n" +
"\t\t\te.stopPropagation();\n" +
"\t\t\tvar popUp = $(\"#topLevelEmptyPopUp\");\n" +
"\t\t\tpopUp.popup(\"close\");\n" +
"\t\t\treturn false;\n" +
"\t\t}\n" +
"\n" +
"\t\tfunction doExplicitFavoritesClick()\n" +
"\t\t{\n" +
"\t\t\t$(\"#favoritesTab\").click();\n" +
"\t\t\twindow.location.href = $(\"#favoritesTab\").attr('href');\n" +
"\t\t}\n" +
"\n" +
"\t\tjQuery.fn.putCursorAtEnd = function() {\n" +
"\t\t\treturn this.each(function() {\n" +
"\t\t\t\t$(this).focus()\n" +
"\t\t\t\tif (this.setSelectionRange) {\n" +
"\t\t\t\t\tvar len = $(this).val().length * 2;\n" +
"\t\t\t\t\tthis.setSelectionRange(len, len);\n" +
"\t\t\t\t} else {\n" +
"\t\t\t\t\t$(this).val($(this).val());\n" +
"\t\t\t\t}\n" +
"\t\t\t});\n" +
"\t\t};\n" +
"\n" +
"\t\tjQuery.fn.redraw = function() {\n" +
"\t\t\treturn this.hide(0, function() {\n" +
"\t\t\t\t$(this).show();\n" +
"\t\t\t});\n" +
"\t\t};\n" +
"\n" +
"\t\t//this can be anything as long as its unique\n" +
"\t\tvar stateDelimiter = \"3.14159265359\";\n" +
"\n" +
"\t\t//state saving for orientation changes on android\n" +
"\t\t//not used anymore, we figured out we don't have to kill the activity on rotation\n" +
"\t\tvar getAppState = function() {\n" +
"\n" +
"\t\t\tif(breadCrumbs.length > 0) {\n" +
"        \t\tvar crum = breadCrumbs[breadCrumbs.length - 1];\n" +
"\t\t\t\tif(crum.href == \"#pagePage\"){\n" +
"\t\t\t\t\tcrum.href = lastKnownTransitionedUrl;\n" +
"\t\t\t\t}\n" +
"        \t}\n" +
"\n" +
"\t\t\tvar breadCrumbJsonString = JSON.stringify(breadCrumbs);\n" +
"\t\t\tvar historyCrumbJsonString = JSON.stringify(historyCrumbs);\n" +
"\t\t\tvar catTabOpen = ($(\"#categoryMenu\").hasClass(\"ui-panel-open\") == true).toString();\n" +
"\n" +
"\t\t\tvar appState = breadCrumbJsonString + stateDelimiter\n" +
"\t\t\t\t\t\t\t+ historyCrumbJsonString + stateDelimiter\n" +
"\t\t\t\t\t\t\t+ catTabOpen;\n" +
"\t\t\t\n" +
"\t\t\treturn appState;\n" +
"\t\t};\n" +
"\n" +
"\t\tvar setAppState = function(appState) {\n" +
"\t\t\tvar states = appState.split(stateDelimiter);\n" +
"\n" +
"\t\t\tvar breadCrumbJsonString = states[0];\n" +
"\t\t\tvar historyCrumbJsonString = states[1];\n" +
"\t\t\tvar catTabOpen = states[2];\n" +
"\n" +
"\t\t\tif(catTabOpen.toLowerCase() == 'true') {\n" +
"        \t\t$(\"#categoryMenu\").panel(\"open\");\n" +
"\t\t\t}\n" +
"\n" +
"\t\t\tbreadCrumbs = JSON.parse(breadCrumbJsonString);\n" +
"\t\t\thistoryCrumbs = JSON.parse(historyCrumbJsonString);\n" +
"\n" +
"        \tvar crum = breadCrumbs[breadCrumbs.length - 1];\n" +
"\n" +
"\t\t\twindow.contentFrame.transitionUrlOnFrame(crum.href, true, 'none');\n" +
"\n" +
"\t\t\tbuildBreadcrumbs();\n" +
"\n" +
"\t\t};\n" +
"\n" +
"\t\tvar loadUrlOnContentFrame = function(url) {\n" +
"\t\t\t$('#contentFrame').hide();\n" +
"            $('#contentFrame').attr('data', url);\n" +
"\t\t\t$('#contentFrame').show();\n" +
"\n" +
"\t\t\tif(lastSetGlobalFontSize) lastSetGlobalFontSize();\n" +
"\t\t\t\n" +
"\t\t\tfirstCategoryLoaded = true;\n" +
"\t\t}\n" +
"\n" +
"\n" +
"\t\t//Below are functions exposed to our front-end devs\n" +
"\t\t//most of these will seem redundant, but it's better for front-ends to undestand them\n" +
"\t\tfunction goForward() {\n" +
"\t\t\tdoForwardHistory();\n" +
"\t\t}\n" +
"\n" +
"\t\tfunction goBackwards() {\n" +
"\t\t\tdoBackHistory();\n" +
"\t\t}\n" +
"\n" +
"\t\tfunction TapCompleteTab() { }\n" +
"\n" +
"\t\tfunction tapDataElementWithId(id) {\n" +
"\t\t\tif(id.indexOf(\"linkItem_\") < 0) id = \"linkItem_\" + id;\n" +
"\t\t\twindow.contentFrame.doExplicitTapOfElementById(id);\n" +
"\t\t}\n" +
"\n" +
"\t\tfunction elementWithIdHasBeenViewed(id) {\n" +
"\t\t\tif(id.indexOf(\"linkItem_\") < 0) id = \"linkItem_\" + id;\n" +
"\t\t\treturn window.contentFrame.elementWithIdHasBeenViewed(id);\n" +
"\t\t}\n" +
"\n" +
"\t\tfunction showHelpPage() {\n" +
"        \twindow.location.href = \"talraFen://LoadHelpPage?StandAlone=false\";\n" +
"\t\t}\n" +
"\n" +
"\t\tfunction courseIsComplete() {\n" +
"\t\t\treturn false;\n" +
"\t\t}\n" +
"\n" +
"\t\tfunction getCourseTitle() {\n" +
"\t\t\treturn \"");

Write(ApplicationSettings.CourseTitle);

WriteLiteral(@""";
		}

		function doBackButtonPressed() {
			var x = 0;
			var open = $('#categoryMenu').hasClass('ui-panel-open');
			if(($('#settingsPopUp-popup').hasClass('ui-popup-active') || $('#aboutPopUp-popup').hasClass('ui-popup-active')) && !isPhone()){
			   x++;
			   var activePopup = $('.ui-popup-active');
			   activePopup = $(activePopup[0]);
			   activePopup = activePopup.find('.ui-popup');
			   activePopup.popup('close');
			}
			else{
			   if(breadCrumbs){
			      if(breadCrumbs.length > 0){
			         x = breadCrumbs.length - 1;
			        doBackHistory();
			      }
			   }
			}
			if(open && x < 1) {
				window.location.href='talraFen://DoNativeBackButton';
			}
		}

		function pauseMedia() {
            if ($(""#contentFrame"").contents().find(""video:not(.unpausable)"").length > 0) { 
                $(""#contentFrame"").contents().find(""video:not(.unpausable)"").each(function() {
                    if(!$(this)[0].paused) {
                        $(this)[0].pause();
                    }
                });
            }
        
            if($(""#contentFrame"").contents().find(""audio.backgroundAudio"").length > 0) {
                if(!$(""#contentFrame"").contents().find(""audio.backgroundAudio"")[0].paused) {
                    $(""#contentFrame"").contents().find(""audio.backgroundAudio"")[0].pause();
                    $(""#contentFrame"").contents().find(""audio.backgroundAudio"").addClass(""systemPaused"");
                }
            }
        }
        
        function resumeMedia() {
            if($(""#contentFrame"").contents().find(""audio.backgroundAudio.systemPaused"").length > 0) {
                if($(""#contentFrame"").contents().find(""audio.backgroundAudio.systemPaused"")[0].paused) {
                    $(""#contentFrame"").contents().find(""audio.backgroundAudio.systemPaused"")[0].play();
                    $(""#contentFrame"").contents().find(""audio.backgroundAudio.systemPaused"").removeClass(""systemPaused"");
                }
            }
        }


		function scrollContentToTop() {
			$(""#contentFrame"").scrollTop(0);
		}

    </script>

</head>  
<body style=""padding:0px; margin:0px; background-color:#fff;"">

");

             if (WelrodexShared.IsDebug)
		    {
WriteLiteral("\t\t<div style=\"color:red;font-size:0.9em;position:absolute;bottom:0;right:0;z-index:" +
"9999999999;text-shadow: none;\">DEBUG BUILD</div>\n");

		}

WriteLiteral("\t\t\n");

     if (WelrodexShared.IsAndroid)
     {
WriteLiteral("    \t<div id=\"backCover\"></div>\n");

    }

WriteLiteral("    <div id=\"phoneDetector\"></div>\n\n    <div data-role=\"page\" id=\"mainPage\" class=\"ui" +
"-responsive-panel\">\n    \n      <div data-theme=\"b\" data-role=\"header\" id=\"mainHeaderBar\"");

WriteAttribute("style", " style=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("background-color:"), true), System.Tuple.Create<string, object, bool>("", (object)(ApplicationSettings.NavigationBarColor), false), System.Tuple.Create<string, object, bool>("", (object)(";"), true)});

WriteLiteral(">\n        <!-- The #menu is the ID of the navigation panel element -->\n\n        <" +
"table style=\"width:100%;table-layout:fixed;\" cellspacing=\"0\" >\n        \t<tr>\n        \t\t<td s" +
"tyle=\"text-align:left;width:50px;\" id=\"leftHeaderButtons\">\n\t\t            <a id=\"ibCategories\" h" +
"ref=\"#categoryMenu\" class=\"headerButton ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-bar" +
"s ui-btn-icon-notext ui-btn-b ui-btn-inline\"></a>\n        \t\t</td>\n        \t\t<td style=\"text-al" +
"ign:left;overflow:hidden;position:relative;\">\n        \t\t\t<div id=\"categoryTitle\" class=\"rcrumb" +
"s\">\n\t            \t</div>\n        \t\t</td>\n\n");

	string leftHeaderButtonWidth = !string.IsNullOrEmpty(ApplicationSettings.HelpPageLocation) ? "185px" : "130px";

WriteLiteral("\n\n        \t\t<td id=\"tabletMenuButtons\"");

WriteAttribute("style", " style=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("text-align:right;width:"), true), System.Tuple.Create<string, object, bool>("", (object)(leftHeaderButtonWidth), false), System.Tuple.Create<string, object, bool>("", (object)(";"), true)});

WriteLiteral(">\n");

 		if(!string.IsNullOrEmpty(ApplicationSettings.HelpPageLocation))
 		{
			var helpPageIcon = "." + ApplicationSettings.HelpPageIconLocation;

			if(string.IsNullOrEmpty(ApplicationSettings.HelpPageIconLocation)) {
				helpPageIcon = "../images/icons/help-white.png";
			}

			var helpHover = helpPageIcon.Substring(0, helpPageIcon.LastIndexOf(".")) + "_hover" 
				+ helpPageIcon.Substring(helpPageIcon.LastIndexOf("."));

WriteLiteral(@"						<style>
							.ui-icon-helpPageIcon::after{background-image:url('");

Write(helpPageIcon);

WriteLiteral("');background-size: 28px;}\n\t\t\t\t\t\t\t.ui-icon-helpPageIcon.ui-btn-active::after{bac" +
"kground-image:url(\'");

Write(helpHover);

WriteLiteral("\') !important;}\n\t\t\t\t\t\t</style>\n");

WriteLiteral("    \t\t\t\t\t<a id=\"ibHelpPage\" class=\"headerButton ui-btn ui-nodisc-icon ui-shadow ui" +
"-corner-all ui-icon-helpPageIcon ui-btn-icon-notext ui-btn-b ui-btn-inline\"></a>\n");

	    }

WriteLiteral("    \t\t\t\t<a id=\"ibSettings\" class=\"headerButton ui-btn ui-nodisc-icon ui-shadow ui-" +
"corner-all ui-icon-gear ui-btn-icon-notext ui-btn-b ui-btn-inline\"></a>\n\t\t            <a id=" +
"\"ibAbout\" class=\"headerButton ui-btn ui-nodisc-icon ui-shadow ui-corner-all ui-icon-info ui-btn-i" +
"con-notext ui-btn-b ui-btn-inline\"></a>\n        \t\t\t<a id=\"ibSearch\" class=\"headerButton ui-btn ui" +
"-nodisc-icon ui-shadow ui-corner-all ui-icon-search ui-btn-icon-notext ui-btn-b ui-btn-inline\"></" +
"a>\n        \t\t</td>\n        \t</tr>\n        </table>\n\n      </div>\n\n    <div id=\"categoryMenuSta" +
"tic\" class=\"tabletContent dynamicFontSizeElement\"");

WriteAttribute("style", " style=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("background:"), true), System.Tuple.Create<string, object, bool>("", (object)(ApplicationSettings.CategoryPanelColor), false), System.Tuple.Create<string, object, bool>("", (object)(";"), true)});

WriteLiteral(">\n\n\t\t\t<div id=\"tabsTabletStatic\" class=\"tabletContent\">\n\t\t\t\t\n\t          \t\t<div " +
"class=\"categorySideBar\">\n\t          \t\t<div>\n\n");

                 int i = 0;

WriteLiteral("\n\n");

		         foreach(var category in Model.CategoryList) {
		            var safeCatId = "cat" + category.CategoryId.ToString();
					var activeFormatting = "a[forId=\"" + safeCatId + "\"][active=\"true\"]";

					var categoryImageUrl = "." + category.CategoryImageUrl;
					if(string.IsNullOrEmpty(category.CategoryImageUrl)) {
						categoryImageUrl = "./images/emergency.png";
					}

					var extention = categoryImageUrl.Substring(0, categoryImageUrl.LastIndexOf("."));
					var mime = categoryImageUrl.Substring(categoryImageUrl.LastIndexOf("."));

					var hover = extention + "_hover" + mime;

                    var safe_file_name = "#" + HtmlResourcesHelper.GetSafeHtmlFileNameFromCategoryId(category.CategoryId);
					var active = i++ == 0 ? "true" : "false";
					var href = "talraFen://FetchCategoryContent?CategoryId=" + category.CategoryId.ToString();

WriteLiteral("\t\t                <div class=\"navigationTabParent\">\n\t\t\t                <a");

WriteAttribute("forId", "  forId=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(safeCatId), false)});

WriteLiteral("\n\t\t\t                \tclass=\"navigationTab navigationTabTablet ui-btn\"");

WriteAttribute("href", " \n\t\t\t                \thref=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(href), false)});

WriteAttribute("categoryTitle", " \n\t\t\t                \tcategoryTitle=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(category.CategoryTitle), false)});

WriteAttribute("historyHref", " \n\t\t\t                \thistoryHref=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(safe_file_name), false)});

WriteAttribute("active", "\n\t\t\t                \tactive=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(active), false)});

WriteLiteral(">\n\n\t\t\t                \t<table cellpadding=\"0px\" cellspacing=\"0px\" ><tr>\n" +
"\t\t\t\t                \t<td>\n" +
"\t\t\t\t\t                \t<img");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(categoryImageUrl), false)});

WriteLiteral(" width=\"50px\" height=\"50px\"/>\n" +
"\t\t\t\t\t                </td>\n" +
"\t\t\t\t\t                <td style=\"width:0;opacity:0;\">\n" +
"\t\t\t\t\t                \t<h2 class=\"navigationTabTitle\">");

Write(category.CategoryTitle);

WriteLiteral("</h2>\n\t\t\t\t                \t</td>\n\t\t\t                \t</tr></table>\n\n\t\t\t            " +
"\t</a>\n\t\t\t            \t<style>\n");

WriteLiteral(activeFormatting);

WriteLiteral(" img\n\t\t\t            \t\t{\n\t\t\t            \t\t\tcontent:url(\"");

Write(hover);

WriteLiteral("\");\n\t\t\t            \t\t}\n\t\t\t            \t</style>\n\t\t            \t</div>  \n");

		        }

WriteLiteral("\t\t\t\t\t</div>\n\t\t\t\t\t \n");

			        if(ApplicationSettings.EnableFavorites)
					{
						var favoritesIcon = "." + ApplicationSettings.FavoritesCategoryIconLocation;
						if(string.IsNullOrEmpty(ApplicationSettings.FavoritesCategoryIconLocation)) {
							favoritesIcon = "./images/favorites.png";
						}

						var favHover = favoritesIcon.Substring(0, favoritesIcon.LastIndexOf(".")) + "_hover" 
							+ favoritesIcon.Substring(favoritesIcon.LastIndexOf("."));

WriteLiteral("\t\t\t\t\t\t<div>\n" +
"\t\t\t                <div class=\"navigationTabParent\">\n" +
"\t\t\t\t                <a  forId=\"favoritesTab\"\n" +
"\t\t\t\t                \tclass=\"navigationTab navigationTabTablet ui-btn\" \n" +
"\t\t\t\t                \thref=\"talraFen://ShowFavorites\" \n" +
"\t\t\t\t                \tcategoryTitle=\"Favorites\" \n" +
"\t\t\t\t                \thistoryHref=\"#favoritesPage\">\n" +
"\n" +
"\t\t\t\t                \t<table cellpadding=\"0px\" cellspacing=\"0px\" >\n" +
"\t\t\t\t\t                \t<tr>\n" +
"\t\t\t\t\t\t                \t<td>\n" +
"\t\t\t\t\t                \t\t\t<img");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(favoritesIcon), false)});

WriteLiteral(" width=\"50px\" height=\"50px\"/>\n" +
"\t\t\t\t\t\t\t                </td>\n" +
"\t\t\t\t\t                \t</tr>\n" +
"\t\t\t\t                \t</table>\n" +
"\n" +
"\t\t\t\t            \t</a>\n" +
"\n" +
"\t\t\t\t            \t<style>\n" +
"\t\t\t\t            \t\ta[forId=\"favoritesTab\"][active=\"true\"] img\n" +
"\t\t\t\t            \t\t{\n" +
"\t\t\t\t            \t\t\tcontent:url(\"");

Write(favHover);

WriteLiteral("\");\n\t\t\t\t            \t\t}\n\t\t\t\t            \t</style>\n\t\t\t            \t</div>\n\t\t\t\t\t\t" +
"</div>\n");

			        }

WriteLiteral("\t      \t\t\t\n\t      \t\t\t</div>\n\t\t\t</div>\n    </div>\n    \n\t<div data-role=\"panel\" id=\"ca" +
"tegoryMenu\" data-display=\"push\" data-theme=\"b\" data-swipe-close=\"false\">\n\n    \t\t<div data-role" +
"=\"tabs\" id=\"tabsPhone\">\n\t    \t\t\n\t\t\t\t<div data-role=\"navbar\" id=\"navbarPhone\"");

WriteAttribute("style", "  style=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("background-color:"), true), System.Tuple.Create<string, object, bool>("", (object)(WELRODEX.Settings.ApplicationSettings.NavigationBarColor), false), System.Tuple.Create<string, object, bool>("", (object)(";"), true)});

WriteLiteral(">\n\t\t\t\t\t<ul style=\"padding-top:5px;\">\n");

				      if(HtmlResourcesHelper.activeNumberOfInterfaces > 1)
					  {
WriteLiteral("\t\t\t\t\t  \t\t<li><a id=\"interfaceBackButton\" data-icon=\"action\" class=\"phoneMenuButtons\"></a></li>\n");

					  }

WriteLiteral("\n\t\t\t\t\t  <li><a id=\"phoneHomeTabButton\" href=\"#homeTab\" data-ajax=\"false\" data-icon=\"home\" " +
"class=\"phoneMenuButtons ui-btn-active\"></a></li>\n\n");

              if(!string.IsNullOrEmpty(ApplicationSettings.HelpPageLocation))
              {
WriteLiteral("\t\t\t\t\t\t<li><a id=\"phoneHelpTabButton\" href=\"#helpPageTab\" data-ajax=\"false\" data-icon=\"helpPageIcon\" " +
"class=\"phoneMenuButtons\"></a></li>\n");

              }

WriteLiteral("\n\t\t\t\t\t  <li><a id=\"phoneSettingsButton\" href=\"#settingsTab\" data-ajax=\"false\" data-icon=\"gear\" " +
"class=\"phoneMenuButtons\"></a></li>\n" +
"\t\t\t\t\t  <li><a id=\"phoneInfoButton\" href=\"#infoTab\" data-ajax=\"false\" data-icon=\"info\" " +
"class=\"phoneMenuButtons\"></a></li>\n" +
"\n" +
"\n" +
"\t\t\t\t\t  <li><a id=\"phoneSearchButton\" data-icon=\"search\" class=\"phoneMenuButtons\"></a></li>\n" +
"\t\t\t\t\t</ul>\n" +
"\t\t\t\t</div>\n" +
"\n" +
"\t\t\t\t\t\n");

	int numCategories = Model.CategoryList.Count;
	bool hasMCMS = ApplicationSettings.UseMCM && AppConfigurationLib.GetConfigurationCount() > 1;

WriteLiteral("\t\t\t\t\t\t<style>\n\t\t\t\t\t\t\t");
WriteLiteral("@media all and (min-width: 900px) and (orientation : landscape), (min-width: 600px) and (orientation : portrait) \n" +
"\t\t\t\t\t\t\t{\n" +
"\n" +
"\t\t\t\t\t\t\t\t/*=================================*/\n" +
"\t\t\t\t\t\t\t\t/* to get rid of the static category menu on tablets\n" +
"\t\t\t\t\t\t\t\t\tbecause the scrolling of the tablets totally messes up the illusion of integrity*/\n" +
"\t\t\t\t\t\t\t\tdiv#categoryMenuStatic\n" +
"\t\t\t\t\t\t\t\t{\n" +
"\t\t\t\t\t\t\t\t\tdisplay:none !important;\n" +
"\t\t\t\t\t\t\t\t}\n" +
"\n" +
"\t\t\t\t\t\t\t\t#mainPage .ui-panel-wrapper\n" +
"\t\t\t\t\t\t\t\t{\n" +
"\t\t\t\t\t\t\t\t\tmargin-left:0px;\n" +
"\t\t\t\t\t\t\t\t}\n" +
"\n" +
"\t\t\t\t\t\t\t\t.ui-panel-animate.ui-panel-page-content-position-left \n" +
"\t\t\t\t\t\t\t\t{\n" +
"\t\t\t\t\t\t\t\t\t-webkit-transform: translate3d(200px,0,0);\n" +
"\t\t\t\t\t\t\t\t\t-moz-transform: translate3d(200px,0,0);\n" +
"\t\t\t\t\t\t\t\t\ttransform: translate3d(200px,0,0);\n" +
"\t\t\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\t\t\t.ui-panel-animate.ui-panel-position-left.ui-panel-display-overlay, .ui-panel-animate.ui-panel-position-left.ui-panel-display-push\n" +
"\t\t\t\t\t\t\t\t{\n" +
"\t\t\t\t\t\t\t\t\t-webkit-transform: translate3d(-200px,0,0);\n" +
"\t\t\t\t\t\t\t\t\t-moz-transform: translate3d(-200px,0,0);\n" +
"\t\t\t\t\t\t\t\t\ttransform: translate3d(-200px,0,0);\n" +
"\t\t\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\t\t\t.ui-responsive-panel .ui-panel-page-content-open.ui-panel-page-content-position-left\n" +
"\t\t\t\t\t\t\t\t{\n" +
"\t\t\t\t\t\t\t\t\tmargin-right: 200px;\n" +
"\t\t\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\t\t\t/*=================================*/\n" +
"\t\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\t</style>\n");

WriteLiteral("\n\n");

             var numHomeButtons = numCategories + 1f;

            if(ApplicationSettings.FilterContentByRoles) {
            	numHomeButtons += 1.5f + .25f; //1.5 for role button panel height and .25 for layout
            }
            if(hasMCMS) {
            	numHomeButtons += 1.5f + .25f; //1.5 for configuration button panel height and .25 for layout
            }

            string categoryBtnMinHeight = numHomeButtons <= 6 ? ((100.0f / numHomeButtons).ToString(System.Globalization.CultureInfo.InvariantCulture) + "%") : "20%";

WriteLiteral("\n\n\n\n\t  \t\t\t<div id=\"homeTab\" class=\"menuTabContent  dynamicFontSizeElement\">\n\t\t\t\t" +
"\t<div style=\"height:100%;width:100%;\">\n\n\n");

		 if(ApplicationSettings.FilterContentByRoles) {
		     var role = RoleLib.GetRole(new Guid(UserSettings.CurrentlySelectedRoleId));
			 string roleImage;
			 if(!string.IsNullOrEmpty(ApplicationSettings.OccupationSearchIconLocation)) {
			 	roleImage = "." + ApplicationSettings.OccupationSearchIconLocation;
			 } else if(!string.IsNullOrEmpty(role.RoleImagePath)) {
			 	roleImage = role.RoleImagePath; 
			 } else {
			 	roleImage = "./images/icons/home-white.svg";
		 	}

WriteLiteral("\t\t\t            \t<div id=\"roleTitle\" >\n");

WriteLiteral("\t\t\t            \t\t");

Write(role.RoleName);

WriteLiteral("\n\t\t\t            \t</div>\n");

WriteLiteral("\t\t\t\t\t\t\t<div>\n" +
"\t\t\t\t\t\t\t\t<a  id=\"rateSelectionPhoneButton\"\n" +
"\t\t\t                \t\thref=\"App://LoadRoleSelectionView\" \n" +
"\t\t\t\t                \tclass=\"navigationTab navigationTabPhone\" \n" +
"\t\t\t\t                \tactive=\"false\">\n" +
"\t\t\t\t\t\t\t\t\t\t<table");

WriteAttribute("style", " style=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("min-height:"), true), System.Tuple.Create<string, object, bool>("", (object)(categoryBtnMinHeight), false), System.Tuple.Create<string, object, bool>("", (object)(";width:100%;padding-left:5px;padding-right:35px;background-color:rgba(0,0,0,.5);border-bottom:"), true), System.Tuple.Create<string, object, bool>(" ", (object)("1px"), true), System.Tuple.Create<string, object, bool>(" ", (object)("solid"), true), System.Tuple.Create<string, object, bool>(" ", (object)("white;"), true)});

WriteLiteral(">\n" +
"\t\t\t\t\t\t\t\t\t\t\t<tr>\n" +
"\t\t\t\t\t\t\t\t\t\t\t\t<td style=\"width:60px;\">\n" +
"\t\t\t\t                \t\t\t\t\t<img style=\"width:60px;\"");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(roleImage), false)});

WriteLiteral(" />\n" +
"\t\t\t\t\t\t\t\t\t\t\t\t</td>\n" +
"\t\t\t\t\t\t\t\t\t\t\t\t<td>\n" +
"\t\t\t\t                \t\t\t\t\t<h2 style=\"font-size:1.2em;margin:0;\">");

Write(ApplicationSettings.RoleLabel);

WriteLiteral(" Search</h2>\n" +
"\t\t\t\t\t\t\t\t\t\t\t\t</td>\n" +
"\t\t\t\t\t\t\t\t\t\t\t</tr>\n" +
"\t\t\t\t\t\t\t\t\t\t</table>\n" +
"\t\t\t\t            \t</a>\n" +
"\t\t\t\t\t\t\t</div> \n");

		}

WriteLiteral("\n\n");

             if(hasMCMS){
                var configToUse = AppConfigurationLib.GetAppConfigurationById(new Guid(UserSettings.LastBootedAppConfigurationId));
                string mcmIcon = ApplicationSettings.MCMConfigurationSelectionIcon;

WriteLiteral("                            <div id=\"configurationTitle\" >\n");

WriteLiteral("                                ");

Write(configToUse.Title);

WriteLiteral("\n                            </div>\n");

WriteLiteral("                            <div>\n" +
"                                <a  id=\"configurationSelectionPhoneButton\"\n" +
"                                    href=\"App://LoadConfigurationSelectionView\" \n" +
"                                    class=\"navigationTab navigationTabPhone\" \n" +
"                                    active=\"false\">\n" +
"                                        <table");

WriteAttribute("style", " style=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("min-height:"), true), System.Tuple.Create<string, object, bool>("", (object)(categoryBtnMinHeight), false), System.Tuple.Create<string, object, bool>("", (object)(";width:100%;padding-left:5px;padding-right:35px;background-color:rgba(0,0,0,.5);border-bottom:"), true), System.Tuple.Create<string, object, bool>(" ", (object)("1px"), true), System.Tuple.Create<string, object, bool>(" ", (object)("solid"), true), System.Tuple.Create<string, object, bool>(" ", (object)("white;"), true)});

WriteLiteral(">\n" +
"                                            <tr>\n" +
"                                                <td style=\"width:60px;\">\n" +
"                                                    <img style=\"width:60px;\"");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(mcmIcon), false)});

WriteLiteral(" />\n" +
"                                                </td>\n" +
"                                                <td>\n" +
"                                                    <h2 style=\"font-size:1.2em;margin:0;\">");

Write(ApplicationSettings.MCMConfigurationLabel);

WriteLiteral(" Selection</h2>\n" +
"                                                </td>\n" +
"                                            </tr>\n" +
"                                        </table>\n" +
"                                </a>\n" +
"                            </div> \n");

		}

WriteLiteral("\n\n");

			i = 0;

WriteLiteral("\n");

			foreach(var category in Model.CategoryList) {
	            var safeCatId = "cat" + category.CategoryId.ToString();

				var categoryImageUrl = "." + category.CategoryImageUrl;
				if(string.IsNullOrEmpty(category.CategoryImageUrl)) {
					categoryImageUrl = "./images/emergency.png";
				}

                var safe_file_name = "#" + HtmlResourcesHelper.GetSafeHtmlFileNameFromCategoryId(category.CategoryId);
				
				var href = "talraFen://FetchCategoryContent?CategoryId=" + category.CategoryId.ToString();

WriteLiteral("\t\t\t\t\t\t\t<div>\n\t\t\t\t\t\t\t\t<a");

WriteAttribute("forId", "  forId=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(safeCatId), false)});

WriteAttribute("href", "\n\t\t\t\t                \thref=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(href), false)});

WriteLiteral(" \n\t\t\t\t                \tclass=\"navigationTab navigationTabPhone\"");

WriteAttribute("categoryTitle", " \n\t\t\t\t                \tcategoryTitle=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(category.CategoryTitle), false)});

WriteAttribute("historyHref", " \n\t\t\t\t                \thistoryHref=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(safe_file_name), false)});

WriteLiteral("\n\t\t\t\t                \tactive=\"false\">\n\t\t\t\t\t\t\t\t\t\t<table");

WriteAttribute("style", " style=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("min-height:"), true), System.Tuple.Create<string, object, bool>("", (object)(categoryBtnMinHeight), false), System.Tuple.Create<string, object, bool>("", (object)(";width:100%;padding-left:5px;padding-right:35px;background-color:rgba(0,0,0,.5);border-bottom:"), true), System.Tuple.Create<string, object, bool>(" ", (object)("1px"), true), System.Tuple.Create<string, object, bool>(" ", (object)("solid"), true), System.Tuple.Create<string, object, bool>(" ", (object)("white;"), true)});

WriteLiteral(">\n" +
"\t\t\t\t\t\t\t\t\t\t\t<tr>\n" +
"\t\t\t\t\t\t\t\t\t\t\t\t<td style=\"width:60px;\">\n" +
"\t\t\t\t                \t\t\t\t\t<img style=\"width:60px;\"");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(categoryImageUrl), false)});

WriteLiteral(" />\n" +
"\t\t\t\t\t\t\t\t\t\t\t\t</td>\n" +
"\t\t\t\t\t\t\t\t\t\t\t\t<td>\n" +
"\t\t\t\t                \t\t\t\t\t<h2 style=\"font-size:1.2em;margin:0;\">");

Write(category.CategoryTitle);

WriteLiteral("</h2>\n" +
"\t\t\t\t\t\t\t\t\t\t\t\t</td>\n" +
"\t\t\t\t\t\t\t\t\t\t\t</tr>\n" +
"\t\t\t\t\t\t\t\t\t\t</table>\n" +
"\t\t\t\t            \t</a>\n" +
"\t\t\t\t\t\t\t</div> \n");

		    	}

WriteLiteral("\n");

             if(ApplicationSettings.EnableFavorites)
				{
					var favoritesIcon = "." + ApplicationSettings.FavoritesCategoryIconLocation;

					if(string.IsNullOrEmpty(ApplicationSettings.FavoritesCategoryIconLocation)) {
						favoritesIcon = "./images/favorites.png";
					}

					var favHover = favoritesIcon.Substring(0, favoritesIcon.LastIndexOf(".")) + "_hover" 
						+ favoritesIcon.Substring(favoritesIcon.LastIndexOf("."));

WriteLiteral("\t\t\t\t\t\t\t\t<div>\n" +
"\t\t\t\t\t\t\t\t\t<a  forId=\"phoneFavoritesButton\"\n" +
"\t\t\t\t\t\t                href=\"App://ShowFavorites\" \n" +
"\t\t\t\t\t                \tclass=\"navigationTab navigationTabPhone\" \n" +
"\t\t\t\t\t                \tcategoryTitle=\"Favorites\" \n" +
"\t\t\t\t\t\t                historyHref=\"#favoritesPage\"\n" +
"\t\t\t\t\t                \tactive=\"false\">\n" +
"\t\t\t\t\t\t\t\t\t\t\t<table");

WriteAttribute("style", " style=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("min-height:"), true), System.Tuple.Create<string, object, bool>("", (object)(categoryBtnMinHeight), false), System.Tuple.Create<string, object, bool>("", (object)(";width:100%;padding-left:5px;padding-right:35px;background-color:rgba(0,0,0,.5);border-bottom:"), true), System.Tuple.Create<string, object, bool>(" ", (object)("1px"), true), System.Tuple.Create<string, object, bool>(" ", (object)("solid"), true), System.Tuple.Create<string, object, bool>(" ", (object)("white;"), true)});

WriteLiteral(">\n" +
"\t\t\t\t\t\t\t\t\t\t\t\t<tr>\n" +
"\t\t\t\t\t\t\t\t\t\t\t\t\t<td style=\"width:60px;\">\n" +
"\t\t\t\t\t                \t\t\t\t\t<img style=\"width:60px;\"");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(favoritesIcon), false)});

WriteLiteral(" />\n" +
"\t\t\t\t\t\t\t\t\t\t\t\t\t</td>\n" +
"\t\t\t\t\t\t\t\t\t\t\t\t\t<td>\n" +
"\t\t\t\t\t                \t\t\t\t\t<h2 style=\"font-size:1.2em;margin:0;\">Favorites</h2>\n" +
"\t\t\t\t\t\t\t\t\t\t\t\t\t</td>\n" +
"\t\t\t\t\t\t\t\t\t\t\t\t</tr>\n" +
"\t\t\t\t\t\t\t\t\t\t\t</table>\n" +
"\t\t\t\t\t            \t</a>\n" +
"\t\t\t\t\t            \t<style>\n" +
"\t\t\t\t\t            \t\ta[forId=\"phoneFavoritesButton\"]:hover img\n" +
"\t\t\t\t\t            \t\t{\n" +
"\t\t\t\t\t            \t\t\tcontent:url(\"");

Write(favHover);

WriteLiteral("\");\n" +
"\t\t\t\t\t            \t\t}\n" +
"\t\t\t\t\t            \t</style>\n" +
"\t\t\t\t\t\t\t\t</div> \n");

	               		}

WriteLiteral("\t\t          \t</div>\n\t          \t</div>\n\n");

              if(!string.IsNullOrEmpty(ApplicationSettings.HelpPageLocation))
              {
WriteLiteral("\t\t          \t<div id=\"helpPageTab\" class=\"menuTabContent phoneContent\">\n\t\t\t\t\t\t<if" +
"rame class=\"secondaryContentFrame phoneContent\" id=\"helpPageFrame\" name=\"helpPageFrame\"></ifram" +
"e>\n\t\t          \t</div>\n");

              }

WriteLiteral("\n\t          \t<div id=\"settingsTab\" class=\"menuTabContent phoneContent\">\n    \t\t\t\t<i" +
"frame class=\"secondaryContentFrame phoneContent\" id=\"settingsFramePhone\" name=\"settingsFramePh" +
"one\" ></iframe>\n\t          \t</div>\n\t          \t<div id=\"infoTab\" class=\"menuTabContent phone" +
"Content\">\n    \t\t\t\t<iframe class=\"secondaryContentFrame phoneContent\" id=\"aboutFramePhone\" name" +
"=\"aboutFramePhone\"></iframe>\n\t          \t</div>\n\n");

	         if(WelrodexShared.IsAndroid)
	        {
WriteLiteral(@"	          		<style>
	          			.secondaryContentFrame
	          			{
	          				border:none !important;
	          			}
	          		</style>
");

	    	}

WriteLiteral("\n  \t\t\t</div>\n\t\t\t\n\t\t\t<div id=\"tabsTablet\" class=\"tabletContent dynamicFontSizeElement\"");

WriteAttribute("style", "   style=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("background:"), true), System.Tuple.Create<string, object, bool>("", (object)(ApplicationSettings.CategoryPanelColor), false), System.Tuple.Create<string, object, bool>("", (object)(";"), true)});

WriteLiteral(">\n\t\t\t\t\n\t          \t<div class=\"categorySideBar\">\n");

				      if(HtmlResourcesHelper.activeNumberOfInterfaces > 1)
					  {
WriteLiteral("\t \t \t\t\t\t\t<a role=\"button\" href=\"talraFen://PopCurrentInterface\" style=\"background-col" +
"or:transparent;border:none;position:relative;width:50px;\" class=\"forcedBackButton ui-btn ui-corne" +
"r-all ui-shadow ui-btn-left ui-toolbar-back-btn ui-icon-carat-l ui-btn-icon-left\" >Back</a>\n");

					  }

WriteLiteral("\t          \t\t<div>\n\n");

		      		  if(ApplicationSettings.FilterContentByRoles)
					  {
WriteLiteral("\t\t\t                <div class=\"navigationTabParent\" style=\"padding-bottom:35px;text-align" +
":center;\">\n\n");

				        var role = RoleLib.GetRole(new Guid(UserSettings.CurrentlySelectedRoleId));
						string roleImage;
						if(!string.IsNullOrEmpty(ApplicationSettings.OccupationSearchIconLocation)) {
						 	roleImage = "." + ApplicationSettings.OccupationSearchIconLocation;
						 } else if(!string.IsNullOrEmpty(role.RoleImagePath)) {
						 	roleImage = role.RoleImagePath; 
						 } else {
						 	roleImage = "./images/icons/home-white.svg";
					 	}

WriteLiteral("\n\t\t\t\t            \t<div id=\"roleTitle\">\n");

WriteLiteral("\t\t\t\t            \t\t");

Write(role.RoleName);

WriteLiteral("\n" +
"\t\t\t\t            \t</div>\n" +
"\t\t\t\t                <a  class=\"navigationTab navigationTabTablet ui-btn\" \n" +
"\t\t\t\t                \thref=\"talraFen://LoadRoleSelectionView\" \n" +
"\t\t\t\t                \tactive=\"false\">\n" +
"\t\t\t\t                \t<table cellpadding=\"0px\" cellspacing=\"0px\" >\n" +
"\t\t\t\t\t                \t<tr>\n" +
"\t\t\t\t\t\t                \t<td style=\"width:60px\">\n" +
"\t\t\t\t\t\t\t                \t<img");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(roleImage), false)});

WriteLiteral(" width=\"50px\" height=\"50px\"/>\n" +
"\t\t\t\t\t\t\t                </td><td>\n" +
"\t\t\t\t\t\t\t                \t<h2 class=\"navigationTabTitle\">");

Write(ApplicationSettings.RoleLabel);

WriteLiteral(" Search</h2>\n" +
"\t\t\t\t\t\t                \t</td>\n" +
"\t\t\t\t\t                \t</tr>\n" +
"\t\t\t\t                \t</table>\n" +
"\t\t\t\t            \t</a>\n" +
"\t\t\t            \t</div>  \n");

WriteLiteral("\t\t\t            \t<hr style=\"width:70%;\"/>\n");

					  }

WriteLiteral("\n");

                     if(hasMCMS){
                        var configToUse = AppConfigurationLib.GetAppConfigurationById(new Guid(UserSettings.LastBootedAppConfigurationId));
                        string mcmIcon = ApplicationSettings.MCMConfigurationSelectionIcon;

WriteLiteral("                            <div class=\"navigationTabParent\" style=\"padding-bottom:35px;text-align:center;\">\n" +
"\n" +
"                                <div id=\"roleTitle\">\n");

WriteLiteral("                                    ");

Write(configToUse.Title);

WriteLiteral("\n" +
"                                </div>\n" +
"                                <a  class=\"navigationTab navigationTabTablet ui-btn\" \n" +
"                                    href=\"talraFen://LoadConfigurationSelectionView\" \n" +
"                                    active=\"false\">\n" +
"                                    <table cellpadding=\"0px\" cellspacing=\"0px\" >\n" +
"                                        <tr>\n" +
"                                            <td style=\"width:60px\">\n" +
"                                                <img");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(mcmIcon), false)});

WriteLiteral(" width=\"50px\" height=\"50px\"/>\n" +
"                                            </td><td>\n" +
"                                                <h2 class=\"navigationTabTitle\">");

Write(ApplicationSettings.MCMConfigurationLabel);

WriteLiteral(" Selection</h2>\n" +
"                                            </td>\n" +
"                                        </tr>\n" +
"                                    </table>\n" +
"                                </a>\n" +
"                            </div>  \n");

WriteLiteral("                            <hr style=\"width:70%;\"/>\n");

					  }

WriteLiteral("\n\n\n");

		    	if(ApplicationSettings.FilterContentByRoles || HtmlResourcesHelper.activeNumberOfInterfaces > 1 || hasMCMS) {
WriteLiteral("\t\t\t            \t<style> \n\t\t\t\t\t\t\t\t.categorySideBar\n\t\t\t\t\t\t\t\t{\n\t\t\t\t\t\t\t\t\ttop: " +
"10px !important;\n\t\t\t\t\t\t\t\t}\n\t\t\t\t\t\t\t\t#tabsTablet\n\t\t\t\t\t\t\t\t{\n\t\t\t\t\t\t\t\t\tpaddin" +
"g-top:0px;\n\t\t\t\t\t\t\t\t}\n\t\t\t            \t</style>\n");

		    	}

WriteLiteral("\t\t\t\t\t\t \n");

			i = 0;

WriteLiteral("\n\n");

			foreach(var category in Model.CategoryList) {
	            var safeCatId = "cat" + category.CategoryId.ToString();

				var categoryImageUrl = "." + category.CategoryImageUrl;
				if(string.IsNullOrEmpty(category.CategoryImageUrl)) {
					categoryImageUrl = "./images/emergency.png";
				}

                var safeFileName = "#" + HtmlResourcesHelper.GetSafeHtmlFileNameFromCategoryId(category.CategoryId);
				var active = i++ == 0 ? "true" : "false";
				var href = "talraFen://FetchCategoryContent?CategoryId=" + category.CategoryId.ToString();

WriteLiteral("\t\t                <div class=\"navigationTabParent\">\n\t\t\t                <a");

WriteAttribute("forId", "  forId=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(safeCatId), false)});

WriteLiteral("\n\t\t\t                \tclass=\"navigationTab navigationTabTablet ui-btn\"");

WriteAttribute("href", " \n\t\t\t                \thref=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(href), false)});

WriteAttribute("categoryTitle", " \n\t\t\t                \tcategoryTitle=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(category.CategoryTitle), false)});

WriteAttribute("historyHref", " \n\t\t\t                \thistoryHref=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(safeFileName), false)});

WriteAttribute("active", "\n\t\t\t                \tactive=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(active), false)});

WriteLiteral(">\n\n\t\t\t                \t<table cellpadding=\"0px\" cellspacing=\"0px\" ><tr>\n                     " +
"               <td style=\"width:60px\">\n\t\t\t\t\t                \t<img");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(categoryImageUrl), false)});

WriteLiteral(" width=\"50px\" height=\"50px\"/>\n\t\t\t\t\t                </td><td>\n\t\t\t\t\t                \t<h2 class=\"na" +
"vigationTabTitle\">");

Write(category.CategoryTitle);

WriteLiteral("</h2>\n\t\t\t\t                \t</td>\n\t\t\t                \t</tr></table>\n\n\t\t\t            " +
"\t</a>\n\t\t            \t</div>  \n");

		    	}

WriteLiteral("\t\t\t\t\t</div>\n\n\n");

			        if(ApplicationSettings.EnableFavorites)
					{
						var favoritesIcon = "." + ApplicationSettings.FavoritesCategoryIconLocation;

						if(string.IsNullOrEmpty(ApplicationSettings.FavoritesCategoryIconLocation)) {
							favoritesIcon = "./images/favorites.png";
						}

WriteLiteral("\t\t\t\t\t\t<div>\n" +
"\t\t\t                <div class=\"navigationTabParent\">\n" +
"\t\t\t\t                <a  forId=\"favoritesTab\"\n" +
"\t\t\t\t                \tclass=\"navigationTab navigationTabTablet ui-btn\" \n" +
"\t\t\t\t                \thref=\"talraFen://ShowFavorites\" \n" +
"\t\t\t\t                \tcategoryTitle=\"Favorites\" \n" +
"\t\t\t\t                \thistoryHref=\"#favoritesPage\">\n" +
"\n" +
"\t\t\t\t                \t<table cellpadding=\"0px\" cellspacing=\"0px\" ><tr>\n" +
"                                        <td style=\"width:60px\">\n" +
"\t\t\t\t                \t\t\t<img");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(favoritesIcon), false)});

WriteLiteral(" width=\"50px\" height=\"50px\"/>\n" +
"\t\t\t\t\t\t                </td><td>\n" +
"\t\t\t                \t\t\t\t<h2 class=\"navigationTabTitle\">Favorites</h2>\n" +
"\t\t\t\t\t                \t</td>\n" +
"\t\t\t\t                \t</tr></table>\n" +
"\n" +
"\t\t\t\t            \t</a>\n" +
"\t\t\t            \t</div>\n" +
"\t\t\t\t\t\t</div>\n");

			        }

WriteLiteral("\t      \t\t\t\n\t      \t\t\t</div>\n\t\t\t</div>\n\n\t</div>\n\n         <div class=\"mainPageIfra" +
"meJQMContentContainer dynamicFontSizeElement\" data-role=\"content\" data-theme=\"b\" >\n         " +
"\t<table cellpadding=\"0px\" cellspacing=\"0px\" style=\"width:100%;height:100%;\">\n         \t\t<tr" +
" id=\"searchBar\" style=\"display:none;\">\n         \t\t\t<td>\n\t\t        \t\t<div style=\"text-align" +
":center;\">\n\t\t\t\t            <div class=\"ui-input-search ui-body-inherit ui-corner-all ui-sha" +
"dow-inset ui-input-has-clear\" style=\"max-width:60%;width:60%;\">\n\t\t\t\t                <input ty" +
"pe=\"text\" data-type=\"search\" data-enhanced=\"true\" name=\"tbSearch\" id=\"tbSearch\" value=\"\" pla" +
"ceholder=\"Search...\" data-theme=\"b\" />\n\t\t\t\t                <a href=\"#\" class=\"ui-input-clear " +
"ui-btn ui-icon-delete-gray ui-btn-icon-notext ui-corner-all\" title=\"Clear text\" style=\"display:bl" +
"ock !important;\">Clear text</a>\n\t\t\t\t            </div>\n\t\t\t\t\t\t\t<div id=\"searchGoButtonCon" +
"tainer\">\n\t\t\t\t\t\t\t\t<a id=\"searchGoButton\" class=\"ui-btn ui-corner-all questionnaireUiButton" +
"\">Search</a>\n\t\t\t\t\t\t\t    <script type=\"text/javascript\">\n\t\t\t\t\t\t    \t\tvar uiButtons = $(" +
"\'#searchGoButton\');\n\t\t\t\t\t\t    \t\tuiButtons.off();\n\t\t\t\t\t\t            uiButtons.removeClass(\'" +
"questionnaireUiButton_tap\'); \n\t\t\t\t\t\t\t\t\tuiButtons.on(\'touchstart\', function() {\n\t\t\t\t\t\t   " +
"             $(this).addClass(\'questionnaireUiButton_tap\');\n\t\t\t\t\t\t\t\t\t});\n\t\t\t\t\t\t\t\t\tui" +
"Buttons.on(\'touchend touchcancel\', function() {\n\t\t\t\t\t\t                $(this).removeClass(\'qu" +
"estionnaireUiButton_tap\');\n\t\t\t\t\t\t\t\t\t});\n\t\t\t\t\t\t\t    </script>\n\n\t\t\t\t\t\t\t</div>\n\t\t" +
"\t\t\t\t</div>\n\n");

				     if(ApplicationSettings.FilterContentByRoles)
				    {
WriteLiteral("\t\t\t\t\t\t<table cellpadding=\"0\" cellspacing=\"0\" style=\"width:100%\">\n\t\t\t\t\t\t\t<tr>\n\t" +
"\t\t\t\t\t\t\t<td style=\"text-align: right;width:50%;padding-right:20px;color:#fff;\">\n\t\t\t\t\t\t" +
"\t\t\tFilter search by ");

Write(ApplicationSettings.RoleLabel.ToLower());

WriteLiteral(":\n\t\t\t\t\t\t\t\t</td>\n\t\t\t\t\t\t\t\t<td style=\"text-align:left;\">\n    \t\t\t\t\t\t\t\t<input " +
"type=\"checkbox\" data-role=\"flipswitch\" name=\"searchResultsFilterSwitch\" id=\"searchResultsFilte" +
"rSwitch\">\n\t\t\t\t\t\t\t\t</td>\n\t\t\t\t\t\t\t</tr>\n\t\t\t\t\t\t</table>\n");

				    }

WriteLiteral("         \t\t\t</td>\n     \t\t\t</tr>\n     \t\t\t<tr>\n\n         \t\t\t<td style=\"width:100%;hei" +
"ght:100%;\">\n                \t\t<object style=\"width:0px;\" id=\"contentFrame\" name=\"contentFrame" +
"\" data=\"\" ></object>\n         \t\t\t</td>\n         \t\t</tr>\n         \t</table>\n\n        </div>" +
"\n      \n\n      \t<div class=\"secondaryContentPopUp\" data-role=\"popup\" id=\"aboutPopUp\" data-over" +
"lay-theme=\"b\" data-corners=\"false\" data-tolerance=\"30,15\">\n    \t\t<object class=\"secondaryConte" +
"ntFrame\" id=\"aboutFrame\" name=\"aboutFrame\"  onload=\"if(lastSetGlobalFontSize)lastSetGlobalFontSi" +
"ze();\"></object>\n\t\t</div>\n\n      \t<div class=\"secondaryContentPopUp\"  data-role=\"popup\" id=\"se" +
"ttingsPopUp\" data-overlay-theme=\"b\" data-corners=\"false\" data-tolerance=\"30,15\">\n    \t\t<object" +
" class=\"secondaryContentFrame\" id=\"settingsFrame\" name=\"settingsFrame\"  onload=\"if(lastSetGlobal" +
"FontSize)lastSetGlobalFontSize();\"></object>\n\t\t</div>\n\n      \t<div data-role=\"popup\" id=\"topL" +
"evelEmptyPopUp\" class=\"emptyPopUp\" data-overlay-theme=\"b\" data-corners=\"false\" data-tolerance=\"" +
"30,15\">\n    \t\t<a id=\"emptyPopupCloseButton\" style=\"display:none;\" class=\"popupBackButton ui-btn" +
" ui-corner-all ui-shadow ui-btn-b ui-icon-delete ui-btn-icon-notext ui-btn-right\">Close</a>\n\t\t</d" +
"iv>\n\n      \t<div data-role=\"popup\" id=\"loadingPopup\" class=\"loadingPopup\" data-overlay-theme=" +
"\"b\" data-corners=\"false\" data-tolerance=\"30,15\">\n    \t\t<a id=\"spiningLoadingImage\" class=\"ui-" +
"btn ui-corner-all ui-shadow ui-btn-b ui-btn-icon-notext ui-btn-right\"></a>\n\t\t</div>\n\n      \t<div" +
" class=\"secondaryContentPopUp dynamicFontSizeElement\" data-role=\"popup\" id=\"alertPopUp\" data-over" +
"lay-theme=\"b\" data-corners=\"false\" data-tolerance=\"30,15\">\n    \t\t<div id=\"alertTitle\"");

WriteAttribute("style", "  style=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)("background-color:"), true), System.Tuple.Create<string, object, bool>("", (object)(ApplicationSettings.NavigationBarColor), false), System.Tuple.Create<string, object, bool>(" ", (object)("!important;"), true)});

WriteLiteral("></div>\n\t\t\t<div id=\"alertBody\"></div>\n\t\t\t<div id=\"alertControls\" style=\"width:100%" +
";\">\n\t\t\t\t<table style=\"width:100.25%;\" cellpadding=\"0px\" cellspacing=\"0px\" ><tr style=\"width" +
":100%;\">\n\t\t\t\t<td style=\"width:50%;\" id=\"alertCancelContainer\"><a id=\"alertCancel\" class=\"ui-bt" +
"n\" style=\"margin:0;border:0;\">Cancel</a></td>\n\t\t\t\t<td style=\"width:50%;\"><a id=\"alertOk\" class" +
"=\"ui-btn\" style=\"margin:0;border:0;\">Ok</a></td>\n\t\t\t\t</tr></table>\n\t\t\t</div>\n\t\t</div>\n\n    " +
"</div>\n\n</body>\n</html>");

        }
    }
}
