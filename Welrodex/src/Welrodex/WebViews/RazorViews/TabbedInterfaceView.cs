namespace WELRODEX.WebViews.RazorViews
{
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class TabbedInterfaceView : TabbedInterfaceViewBase
    {
#line 1 "TabbedInterfaceView.cshtml"

#line default
#line hidden






#line 234 "TabbedInterfaceView.cshtml"
  

#line default
#line hidden
#line 55 "TabbedInterfaceView.cshtml"
            


    public override void Execute()
    {
WriteLiteral("\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF\uFEFF");

WriteLiteral("\n<html>\n\t<head>\n\t\t<meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width,initial-scale=1,maximum-scale=1,user-scalable=no\"");

WriteLiteral(">\n\t\t<meta");

WriteLiteral(" http-equiv=\"X-UA-Compatible\"");

WriteLiteral(" content=\"IE=edge,chrome=1\"");

WriteLiteral(">\n\t\t<meta");

WriteLiteral(" name=\"HandheldFriendly\"");

WriteLiteral(" content=\"true\"");

WriteLiteral(">\n\n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryVersion, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.allowCrossDomainPages = true;\n        });\n    </script>\n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMobileVersion, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral(" ></script>\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/css/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMobileVersion, false), System.Tuple.Create<string, object, bool>("", (object)".css", true)});

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n");

#line 23 "TabbedInterfaceView.cshtml"
     if (WELRODEX.Forms.App.IncludeJqeryMigrationAgent)
    {

WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMigrationAgent, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");

#line 26 "TabbedInterfaceView.cshtml"
    }        

#line default
#line hidden

WriteLiteral("\n\t\t<script");

WriteLiteral(" src=\"./fastclick/fastclick.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n\n    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/tabbedInterface.css\"");

WriteLiteral(" > \n\n");

#line 32 "TabbedInterfaceView.cshtml"
     if (!string.IsNullOrEmpty(WELRODEX.Settings.ApplicationSettings.MainCssFile)) {
         string mainCssFile = "." + WELRODEX.Settings.ApplicationSettings.MainCssFile;

#line default
#line hidden

WriteLiteral("\t\t    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)mainCssFile, false)});

WriteLiteral(" > \n");

#line 34 "TabbedInterfaceView.cshtml"
     }

#line default
#line hidden

WriteLiteral("         \n\t    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" >\n\t\t\t$(function() {\n\t\t\t    FastClick.attach(document.body); \n\t\t\t}); \n\n\t\t\tvar" +
" contentTrail = [];\n\t\t\tvar sequentiallyRestrictedCategories = [];\n\n\t\t\tvar setNe" +
"wActiveCategoryId = function(catId){};\n\t\t\tvar loadNotesPage = function(a){};" +
"\n\n\t\t\t//default breadcrubs to be able to load title before the page is loa" +
"ded\n\t        var breadCrumbs = {\t\"emergencyFrame\": [{\"title\":\"Emergency\"" +
"}], \n\t        \t\t\t\t\t\"referenceFrame\": [{\"title\": \"Reference\"}]}; \n\n\t " +
"       var historyCrumbs = {}; \n\n\t        var activeBreadCrumbs = function" +
"() { \n\t        \tif(breadCrumbs[getActiveFrameId()] == null)\n\t        \t\tbrea" +
"dCrumbs[getActiveFrameId()] = []; \n\t        \treturn breadCrumbs[getActiveFram" +
"eId()]; \n\t        }\n\t        var activeHistoryCrumbs = function() { \n\t      " +
"  \tif(historyCrumbs[getActiveFrameId()] == null)\n\t        \t\thistoryCrumbs[ge" +
"tActiveFrameId()] = [];\n\t        \treturn historyCrumbs[getActiveFrameId()]; \n" +
"\t        }\n\n\t        var doBackHistory = function(){\n\t        \tvar firstC" +
"rumb = activeBreadCrumbs().pop(); //pop the identity crum so we can look at th" +
"e last history\n\t        \tvar crum = activeBreadCrumbs().pop();\n\t        \tif(" +
"!crum) {\n\t        \t\tactiveBreadCrumbs().push(firstCrumb);\n\t        \t} else {\n" +
"\t\t\t\t\tgetActiveFrame().transitionUrlOnFrame(crum.href, true);\n\t        \t\ta" +
"ctiveBreadCrumbs().push(crum);\n\t\t\t\t\tbuildBreadcrumbs();\n\t\t\t\t}\n\t        }\n\n\t" +
"        var doForwardHistory = function(){\n\n\t\t\t\tif(activeBreadCrumbs().lengt" +
"h >= activeHistoryCrumbs().length) return;\n\n\t\t\t\tvar forwardCrumb = activeH" +
"istoryCrumbs()[activeBreadCrumbs().length];\n\t\t\t\tvar currentCrumb = activeB" +
"readCrumbs().length == 0 ? null : activeHistoryCrumbs()[activeBreadCrumbs().le" +
"ngth - 1]\n\n\t\t\t\tif(forwardCrumb.href == \"#pagePage\"){\n\t\t\t\t\tforwardCrum" +
"b.href = lastKnownTransitionedUrl;\n\t\t\t\t}\n\n\t\t\t\tgetActiveFrame().transit" +
"ionUrlOnFrame(forwardCrumb.href, false);\n\t\t\t\tactiveBreadCrumbs().push(forw" +
"ardCrumb);\n\n\t\t\t\tbuildBreadcrumbs();\n\t        }\n\n\t        var historyLock =" +
" false;\n\t\t\tvar pushToHistory = function(href, title) {\n\n\t        \tif(histo" +
"ryLock) {\n\t        \t\treturn false;\n\t        \t} else {\n\t        \t\thistoryLoc" +
"k = true;\n\t        \t\tsetTimeout(function() { historyLock = false; }, 600);\n" +
"\t        \t} \n\n\t        \tvar crum = {\n\t        \t\t\"href\":href,\n\t        \t\t\"" +
"title\":title\n\t        \t}\n\n\t        \tactiveBreadCrumbs().push(crum);\n\t\t\t\thi" +
"storyCrumbs[getActiveFrameId()] = activeBreadCrumbs().slice(0); \n\t\t\t\tbuildB" +
"readcrumbs();\n\t\t\t\treturn true;\n\t\t\t}; \n\n\t\t\tvar buildBreadcrumbsWithCru" +
"mbs = function(crumbs) {\n\t\t\t\tif(!crumbs || crumbs.length < 1) \n\t\t\t\t\treturn;" +
"\n\n\t\t\t\t$(\"#headerTitle\").html(crumbs[crumbs.length - 1].title);\n\n\t\t\t\tif(c" +
"rumbs.length > 1) \n\t\t\t\t\t$(\"#mainHeaderBackButton\").show();\n\t\t\t\telse\n\t\t\t\t" +
"\t$(\"#mainHeaderBackButton\").hide();\n\t\t\t}\n\t        var buildBreadcrumbs = fun" +
"ction()\n\t        {\n\t        \tbuildBreadcrumbsWithCrumbs(activeBreadCrumbs());" +
"\n\t        }\n\n\t\t\tvar SetActiveFavorites = function(favoritesList, newFavorite" +
"sHref) {\n\t\t\t\tif(newFavoritesHref && newFavoritesHref.length > 0 && activeBre" +
"adCrumbs()[0] && activeBreadCrumbs()[0].title.toLowerCase().indexOf(\"favorites" +
"\") >= 0) {\n\t\t\t\t\tactiveBreadCrumbs()[0].href = newFavoritesHref;\n\t\t\t\t}\n\t\t\t\tw" +
"indow.referenceFrame.SetActiveFavorites(favoritesList);\n\t\t\t};\n\t\t\tvar setV" +
"iewedContent = function(viewedContentList) {\n\t\t\t\twindow.referenceFrame.setVi" +
"ewedContent(viewedContentList);\n\t\t\t};\n\n\t\t\tvar getCurrentSearchQuery = func" +
"tion() {\n\t\t\t\t\n\t\t\t\t//only get an active query if our root of content is th" +
"e search page\n\t\t\t\tif(!activeBreadCrumbs() || activeBreadCrumbs().length <= " +
"0 || activeBreadCrumbs()[0].title != 'Search') return null;\n\n\t\t\t\treturn nul" +
"l;\n\t\t\t};\n\n\t        var lastKnownTransitionedUrl = '';\n\t\t\tfunction transiti" +
"onUrlOnFrame(url, transitionType, resetHistory, title)\n\t\t\t{\n\t\t\t\tlastKnown" +
"TransitionedUrl = url;\n\t\t\t\tif(resetHistory)\n\t\t\t\t{\n\t\t\t\t\tbreadCrumb" +
"s[getActiveFrameId()] = [];\n\t\t\t\t\thistoryCrumbs[getActiveFrameId()] = [];\n\t\t\t\t\tpushToHistory(url, title);" +
"\n\n\t\t\t\t\t//we are mechanically altering history so there is no user interac" +
"tion to mess our history\n\t\t\t\t\thistoryLock = false;\n\t\t\t\t}\n\n\t\t\t\tgetActi" +
"veFrame().transitionUrlOnFrame(url, false, transitionType);\n\t\t\t\t//refreshS" +
"econdaryFrameBackfaceVisibility(); \n                 \n\t\t\t\tif(lastSetGlobalFon" +
"tSize) lastSetGlobalFontSize();\n\t\t\t}\n\n\t\t\tvar getActiveFrameId = function(" +
") {\n\t\t\t\treturn $(\"div.ui-tabs-panel[aria-expanded='true'][aria-hidden='fals" +
"e']>iframe\").attr(\"id\");\n\t\t\t}\n\t\t\tvar getActiveFrame = function() {\n\t\t\t\tre" +
"turn $(\"div.ui-tabs-panel[aria-expanded='true'][aria-hidden='false']>iframe\")" +
"[0].contentWindow;\n\t\t\t}\n\t\t\t \n\t        var lastSetGlobalFontSize = null;\n" +
"\t        var setGlobalFontSize = function(size) {\n\t            lastSetGlobalFon" +
"tSize = function() { setGlobalFontSize(size);};\n\n\t            $(\"#fontSizeStyl" +
"e\").remove();\n\t            var newStyleElement = $(\"<style id='fontSizeStyle'>." +
"dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\");\n\t " +
"           $('body').append(newStyleElement);\n\n\t            try{ window.aboutF" +
"rame.setGlobalFontSize(size);     } catch(e){ console.log(e); }\n\t            t" +
"ry{ window.settingsFrame.setGlobalFontSize(size);  } catch(e){ console.log(e);" +
" }\n\t            try{ window.homeFrame.setGlobalFontSize(size);   } catch(e){ c" +
"onsole.log(e); }\n\n\t        }\n\n\n\t        var clearCachedDocumentsListItems = f" +
"unction() {\n\t\t\t\twindow.settingsFrame.clearCachedDocumentsListItems();\n\t      " +
"  }\n\n\t        var isPhone = function () {\n\t            return $('#phoneDetector" +
"').css('display') == 'none' || /iPhone|iPod|BlackBerry|IEMobile|Opera Mini/i.te" +
"st(navigator.userAgent);\n\t        }\n\t\t\tvar isAndroid = function() {\n\t\t\t    re" +
"turn /Android/i.test(navigator.userAgent);\n\t\t\t}\n\t        var getAndroidApiLev" +
"el = function() {\n\t        \treturn ");

#line 211 "TabbedInterfaceView.cshtml"
                            Write(WELRODEX.Utilities.WelrodexShared.AndroidApi);

#line default
#line hidden

WriteLiteral(";\n\t        }\n\n\t\t\tvar PageManager = function(options) {\n\n\t\t\t\tvar pageLoa" +
"ded = false;\n\t\t\t\tthis.showPage = function(pathToPage)\n\t\t\t\t{   \n\t\t\t\t\tif(!pageL" +
"oaded) {\n\t\t\t\t\t\t$(options.container).hide();\n\t\t\t\t\t\t$(options.container)." +
"attr('src', pathToPage);\n\t\t\t\t\t\t$(options.container).show();\n\t\t\t\t\t\tpageLoad" +
"ed = true;\n\t\t\t\t\t}   \n\t\t\t\t\tif(lastSetGlobalFontSize) lastSetGlobalFontSize(" +
");\n\t\t\t\t}\n\n\t\t\t\tthis.showExternalPageOnFrame = function(pathToPage, revers" +
"e) {\n\t\t\t\t\ttry {\n\t\t\t\t\t\t$(options.container)[0].contentWindow.showExternalP" +
"age(pathToPage, reverse);\n\t\t\t\t\t\tif(lastSetGlobalFontSize) lastSetGlobalFontS" +
"ize();\n\t\t\t\t\t} catch(e) { console.log(e); }\n\t\t\t\t}\n\n\t        \t$(window).load" +
"(function () { $(options.button).on('click', function() {\n        \t\t\t\tif(!pa" +
"geLoaded) setTimeout(function(){ window.location.href = options.call; }, 50); \n\t" +
"\t\t\t\t});\n\t        \t}); \n        \t};\n\t        var aboutPageManager = \t\tnew Pa" +
"geManager({container: \"#aboutFrame\", \t\tbutton: \"#aboutTabButton\", \t\tcall: \"app://Lo" +
"adAboutPage\"});\n\t        var settingsPageManager = \tnew PageManager({container: \"" +
"#settingsFrame\", \tbutton: \"#settingsTabButton\", \tcall: \"app://LoadSettingsPage\"});\n" +
"\t        var referencePageManager = \tnew PageManager({container: \"#referenceFrame" +
"\", \tbutton: \"#referenceTabButton\", \tcall: \"app://LoadMainCategoryPage\"});\n\t        v" +
"ar emergencyPageManager = \tnew PageManager({container: \"#emergencyFrame\", \tbutto" +
"n: \"#emergencyTabButton\", \tcall: \"app://LoadEmergencyPage\"});\n\n\t        var sho" +
"wAboutPage = \t\taboutPageManager.showPage;\n\t        var showSettingsPage = \t\tse" +
"ttingsPageManager.showPage;\n\n\t        var showExternalPageOnSettingsFrame = \tse" +
"ttingsPageManager.showExternalPageOnFrame;\n\t        var showExternalPageOnAbou" +
"tFrame = \t\taboutPageManager.showExternalPageOnFrame;\n\n\n\t        var showEmerg" +
"encyPage = function(url) {\n\t        \temergencyPageManager.showPage(url);\n\n\t  " +
"      \tvar crum = {\n\t        \t\t\"href\":url,\n\t        \t\t\"title\":\"Emergency\"\n\t " +
"       \t}\n\n\t\t\t\tbreadCrumbs[\"emergencyFrame\"] = [crum];\n\t\t\t\thistoryCrumbs[\"em" +
"ergencyFrame\"] = [crum];\n\t        };\n\t        var showMainCategoryPage =  funct" +
"ion(url) {\n\t        \treferencePageManager.showPage(url);\n\n\t        \tvar crum =" +
" {\n\t        \t\t\"href\":url,\n\t        \t\t\"title\":\"References\"\n\t        \t}\n\n\t\t\t\tb" +
"readCrumbs[\"referenceFrame\"] = [crum];\n\t\t\t\thistoryCrumbs[\"referenceFrame\"] " +
"= [crum];\n\t        };\n\n\t        $(window).load(function () {  \n\n\t            //" +
"lets make sure that all of our font sizes are playing ball on start\n\t         " +
"   setGlobalFontSize(\"");

#line 298 "TabbedInterfaceView.cshtml"
                  Write(WELRODEX.Utilities.WelrodexShared.UserFontSize);

#line default
#line hidden

WriteLiteral("\");\n\n\t\t\t    $(\".navTabButton\").on('click', onNavTabButtonTap);\n\n\t\t\t\t$(\"#m" +
"ainHeaderBackButton\").on(\"click\", doBackHistory); \n\n\t\t\t\tsetTimeout(function(){ \n\t" +
"\t\t\t\twindow.location.href = \"app://RecordDeviceType?DeviceType=\" + (isPhone() " +
"? \"phone\" : \"tablet\");\n\t\t\t\t}, 300);\n\t\t\t});\n\n            var onNavTabButto" +
"nTap = function(button) {\n                var hasHeader = $(this).attr(\"hasHe" +
"ader\") == \"true\";\n\t\t\t\n\t\t\t    if(!hasHeader) {\n                    $(\"#mainPa" +
"geContent, #mainPageHeader\").removeClass(\"noHeader\");\n                    va" +
"r crumbs = breadCrumbs[$($(this).attr(\"href\")).find(\"iframe\").attr(\"id\")];\n\t  " +
"      \t\tbuildBreadcrumbsWithCrumbs(crumbs);\n\t\t\t    } \n\t\t\t    else \n        " +
"            $(\"#mainPageContent, #mainPageHeader\").addClass(\"noHeader\");\n\n       " +
"         fixTabsLockup();\n\t\t\t} \n\n\t\t\tvar fixTabsLockup = function() {\n\t\t\t\t$(" +
"\".interfaceTabbedFrame\").css(\"-webkit-transform\", \"translate3d(0px,1px,0px)\");" +
"\n\t\t\t\tsetTimeout(function() {\n\t\t\t\t\t$(\".interfaceTabbedFrame\").css(\"-webkit-t" +
"ransform\", \"translate3d(0px,0px,0px)\");\n\t\t\t\t}, 1);\n\t\t\t} \n\n\t\t\tvar refreshSe" +
"condaryFrameBackfaceVisibility = function() {\n\t\t\t\t$(\".interfaceTabbedFrame\"" +
").css(\"-webkit-backface-visibility\", \"\").css(\"-webkit-backface-visibility\", \"hid" +
"den\");\n\n\t\t\t\tsetTimeout(function() { $(\".interfaceTabbedFrame\").css(\"-webkit-" +
"backface-visibility\", \"\");\n\t\t\t\tsetTimeout(function() { $(\".interfaceTabbedFra" +
"me\").css(\"-webkit-backface-visibility\", \"hidden\");\n\t\t\t\t}, 20);}, 600);\n\t\t\t} " +
"\n\n\t\t\tvar refreshCalendar = function(remindersJson) {\n\t\t\t\ttry { window.sett" +
"ingsFrame.refreshCalendar(remindersJson); }\n\t\t\t\tcatch(e){}\n\t\t\t}\n\n\n\t\t\t//ov" +
"erride regular alert to our cool new thingy\n\t\t\tfunction alert(e) {\n\t\t\t\trais" +
"eApplicationErrorOnClient(e);\n\t\t\t}\n\t\t\tfunction raiseApplicationErrorOnCli" +
"ent(error){\n\t\t\t\tpresentConfirmDialog(error, \"Alert\", null, true);\n\t\t\t}\n\n\t\t" +
"\tfunction presentConfirmDialog(message, title, onOk, hideCancel)\n\t\t\t{\n\t\t\t\t//" +
"alert boxes are forcing back navigation on some pages on the about view and s" +
"ettings view\n\t\t\t\t//so just use the native alerts, much cleaner too.\n\t\t\t\twin" +
"dow.location.href = \"App://RaiseNativeAlert?title=\" + encodeURIComponent(title) + \"&message=\" + encodeURIComponent(me" +
"ssage) + \"&hideCancel=\" + (hideCancel ? \"true\" : \"false\");\n\t\t\t\talertOnOk = null" +
";\n\t\t\t\talertOnOk = onOk;\n\t\t\t}\n\t\t\tvar alertOnOk = null;\n\t\t\tfunction execut" +
"eAlertOnOk() {\n\t\t\t\talertOnOk && alertOnOk();\n\t\t\t\talertOnOk = null;\n\t\t\t}" +
"\n\n\t\t\tfunction trimActivePopUpWidth() {\n\t\t\t\t$(\"div.ui-popup-active\").width(" +
"Math.floor($(\"div.ui-popup-active\").width()));\n\t\t\t}\n\t\t\tfunction showLoadin" +
"g() {\n\n\t\t\t\tvar popUp = $(\"#loadingPopup\");\n\t\t\t\tpopUp.popup( \"option\", \"dis" +
"missible\", false );\n\t\t\t\tpopUp.popup(\"open\", {transition: \"none\"});\n\t\t\t}\n\t\t\t" +
"function hideLoading() {\n\t\t\t\tvar popUp = $(\"#loadingPopup\");\n\t\t\t\tpopUp.p" +
"opup(\"close\");\n\t\t\t}\n\n\t\t\t\n\t\t\tfunction scrollContentToTop() {\n\t\t\t\t$(\"#ref" +
"erenceTab\").scrollTop(0);\n\t\t\t}\n\n\t\t\tvar buildFeedbackOptions = function(optio" +
"nsData) {\n\t\t\t\twindow.aboutFrame.buildFeedbackOptions(optionsData);\n\t\t\t}\n\n\t\t" +
"</script>\n\n\t\t<style>\n\t\t\t    .navTabButton.ui-btn,\n                #mainPageHe" +
"ader\n\t\t\t    {\n                    background-color: ");

#line 367 "TabbedInterfaceView.cshtml"
                                 Write(WELRODEX.Settings.ApplicationSettings.NavigationBarColor);

#line default
#line hidden

WriteLiteral(";\n\t\t\t    }\n            \n\t\t</style>\n\t</head>\n\n\t<body>\n\n    \t<div");

WriteLiteral(" id=\"phoneDetector\"");

WriteLiteral("></div>\n\n\t\t<div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" id=\"mainPage\"");

WriteLiteral(" class=\"ui-responsive-panel\"");

WriteLiteral(">\n\n\t      \t<div");

WriteLiteral(" data-role=\"header\"");

WriteLiteral(" id=\"mainPageHeader\"");

WriteLiteral("  class=\"noHeader\"");

WriteLiteral(">\n\t \t \t\t<a");

WriteLiteral(" id=\"mainHeaderBackButton\"");

WriteLiteral(" role=\"button\"");

WriteLiteral(" class=\"forcedBackButton ui-btn ui-corner-all ui-shadow ui-btn-left ui-toolbar-back-" +
"btn ui-icon-carat-l ui-btn-icon-left\"");

WriteLiteral(" >Back</a>\n\t\t\t\t<h1");

WriteLiteral(" id=\"headerTitle\"");

WriteLiteral("></h1> \n\t\t\t</div>\n\n\t\t\t<div");

WriteLiteral(" data-role=\"content\"");

WriteLiteral(" id=\"mainPageContent\"");

WriteLiteral(" class=\"noHeader\"");

WriteLiteral(">\n\t\t\t\t<div");

WriteLiteral(" data-role=\"tabs\"");

WriteLiteral(" class=\"ui-tabs\"");

WriteLiteral(">\n\t\t\t\t\t<div");

WriteLiteral(" id=\"homeTab\"");

WriteLiteral(" class=\"interfaceTab ui-tabs-panel\"");

WriteLiteral(">               \n");

#line 415 "TabbedInterfaceView.cshtml"
                   string homePath = "." + WELRODEX.Settings.ApplicationSettings.HelpPageLocation;

#line default
#line hidden

WriteLiteral("\n\n\t\t\t            <script>\n\t\t\t            \t$(window).load(function() {" +
"\n\t\t\t            \t\t$(\"#homeFrame\").attr(\"src\", \"");

#line 418 "TabbedInterfaceView.cshtml"
                                               Write(homePath);

#line default
#line hidden

WriteLiteral("\").hide().show();\n\t\t\t            \t}) \n\t\t\t            </script>\n\t\t" +
"\t\t\t\t<iframe");

WriteLiteral(" class=\"interfaceTabbedFrame\"");

WriteLiteral(" id=\"homeFrame\"");

WriteLiteral(" name=\"homeFrame\"");

WriteLiteral("></iframe>\n\t\t\t\t\t</div>\n\t\t\t\t\t<div");

WriteLiteral(" id=\"aboutTab\"");

WriteLiteral(" class=\"interfaceTab ui-tabs-panel\"");

WriteLiteral(">\n\t\t\t\t\t\t<iframe");

WriteLiteral(" class=\"interfaceTabbedFrame\"");

WriteLiteral(" id=\"aboutFrame\"");

WriteLiteral(" name=\"aboutFrame\"");

WriteLiteral("></iframe>\n\t\t\t\t\t</div>\n\t\t\t\t\t<div");

WriteLiteral(" id=\"emergencyTab\"");

WriteLiteral(" class=\"interfaceTab ui-tabs-panel\"");

WriteLiteral(">\n\t\t\t\t\t\t<iframe");

WriteLiteral(" class=\"interfaceTabbedFrame\"");

WriteLiteral(" id=\"emergencyFrame\"");

WriteLiteral(" name=\"emergencyFrame\"");

WriteLiteral("></iframe>\n\t\t\t\t\t</div>\n\t\t\t\t\t<div");

WriteLiteral(" id=\"referenceTab\"");

WriteLiteral(" class=\"interfaceTab ui-tabs-panel\"");

WriteLiteral(">\n\t\t\t\t\t\t<iframe");

WriteLiteral(" class=\"interfaceTabbedFrame\"");

WriteLiteral(" id=\"referenceFrame\"");

WriteLiteral(" name=\"referenceFrame\"");

WriteLiteral("></iframe>\n\t\t\t\t\t</div>\n\t\t\t\t\t<div");

WriteLiteral(" id=\"settingsTab\"");

WriteLiteral(" class=\"interfaceTab ui-tabs-panel\"");

WriteLiteral(">\n\t\t\t\t\t\t<iframe");

WriteLiteral(" class=\"interfaceTabbedFrame\"");

WriteLiteral(" id=\"settingsFrame\"");

WriteLiteral(" name=\"settingsFrame\"");

WriteLiteral("></iframe>\n\t\t\t\t\t</div>\n\t\t\t\t\t<div");

WriteLiteral(" data-role=\"navbar\"");

WriteLiteral(" id=\"mainNavBar\"");

WriteLiteral(">\n\t\t\t\t\t\t<ul>\n\t\t\t\t\t\t\t<li><a");

WriteLiteral(" id=\"homeTabButton\"");

WriteLiteral(" class=\"navTabButton\"");

WriteLiteral(" href=\"#homeTab\"");

WriteLiteral(" data-ajax=\"false\"");

WriteLiteral(" data-icon=\"home\"");

WriteLiteral(" hasHeader=\"true\"");

WriteLiteral("></a></li>\n\t\t\t\t\t\t\t<li><a");

WriteLiteral(" id=\"aboutTabButton\"");

WriteLiteral(" class=\"navTabButton\"");

WriteLiteral(" href=\"#aboutTab\"");

WriteLiteral(" data-ajax=\"false\"");

WriteLiteral(" data-icon=\"info\"");

WriteLiteral(" hasHeader=\"true\"");

WriteLiteral("></a></li>\n\t\t\t\t\t\t\t<li><a");

WriteLiteral(" id=\"emergencyTabButton\"");

WriteLiteral(" class=\"navTabButton\"");

WriteLiteral(" href=\"#emergencyTab\"");

WriteLiteral(" data-ajax=\"false\"");

WriteLiteral(" data-icon=\"emergency\"");

WriteLiteral(" hasHeader=\"false\"");

WriteLiteral("></a></li>\n\t\t\t\t\t\t\t<li><a");

WriteLiteral(" id=\"referenceTabButton\"");

WriteLiteral(" class=\"navTabButton\"");

WriteLiteral(" href=\"#referenceTab\"");

WriteLiteral(" data-ajax=\"false\"");

WriteLiteral(" data-icon=\"reference\"");

WriteLiteral(" hasHeader=\"false\"");

WriteLiteral("></a></li>\n\t\t\t\t\t\t\t<li><a");

WriteLiteral(" id=\"settingsTabButton\"");

WriteLiteral(" class=\"navTabButton\"");

WriteLiteral(" href=\"#settingsTab\"");

WriteLiteral(" data-ajax=\"false\"");

WriteLiteral(" data-icon=\"gear\"");

WriteLiteral(" hasHeader=\"true\"");

WriteLiteral("></a></li>\n\t\t\t\t\t\t</ul>\n\t\t\t\t\t</div>\n\t\t\t\t</div>\n\t\t\t</div>\n\t\t\t" +
"\n\n\t      \t<div");

WriteLiteral(" data-role=\"popup\"");

WriteLiteral(" id=\"loadingPopup\"");

WriteLiteral(" class=\"loadingPopup\"");

WriteLiteral(" data-overlay-theme=\"b\"");

WriteLiteral(" data-corners=\"false\"");

WriteLiteral(" data-tolerance=\"30,15\"");

WriteLiteral(">\n\t    \t\t<a");

WriteLiteral(" id=\"spiningLoadingImage\"");

WriteLiteral(" class=\"ui-btn ui-corner-all ui-shadow ui-btn-b ui-btn-icon-notext ui-btn-right\"");

WriteLiteral("></a>\n\t\t\t</div>\n\n\t      \t<div");

WriteLiteral(" class=\"secondaryContentPopUp dynamicFontSizeElement\"");

WriteLiteral(" data-role=\"popup\"");

WriteLiteral(" id=\"alertPopUp\"");

WriteLiteral(" data-overlay-theme=\"b\"");

WriteLiteral(" data-corners=\"false\"");

WriteLiteral(" data-tolerance=\"30,15\"");

WriteLiteral(">\n\t    \t\t<div");

WriteLiteral(" id=\"alertTitle\"");

WriteAttribute("style", "  style=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"background-color:", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Settings.ApplicationSettings.NavigationBarColor, false), System.Tuple.Create<string, object, bool>(" ", (object)"!important;", true)});

WriteLiteral("></div>\n\t\t\t\t<div");

WriteLiteral(" id=\"alertBody\"");

WriteLiteral("></div>\n\t\t\t\t<div");

WriteLiteral(" id=\"alertControls\"");

WriteLiteral(" style=\"width:100%;\"");

WriteLiteral(">\n\t\t\t\t\t<table");

WriteLiteral(" style=\"width:100.25%;\"");

WriteLiteral(" cellpadding=\"0px\"");

WriteLiteral(" cellspacing=\"0px\"");

WriteLiteral(" ><tr");

WriteLiteral(" style=\"width:100%;\"");

WriteLiteral(">\n\t\t\t\t\t<td");

WriteLiteral(" style=\"width:50%;\"");

WriteLiteral(" id=\"alertCancelContainer\"");

WriteLiteral("><a");

WriteLiteral(" id=\"alertCancel\"");

WriteLiteral(" class=\"ui-btn\"");

WriteLiteral(" style=\"margin:0;border:0;\"");

WriteLiteral(">Cancel</a></td>\n\t\t\t\t\t<td");

WriteLiteral(" style=\"width:50%;\"");

WriteLiteral("><a");

WriteLiteral(" id=\"alertOk\"");

WriteLiteral(" class=\"ui-btn\"");

WriteLiteral(" style=\"margin:0;border:0;\"");

WriteLiteral(">Ok</a></td>\n\t\t\t\t\t</tr></table>\n\t\t\t\t</div>\n\t\t\t</div>\n\t\t</div>\n\t</body>" +
"\n</html>");

    }
    }
}
#pragma warning restore 1591
