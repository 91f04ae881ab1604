/*
 * Writes the HTML of one content page for a web view frame, in a fixed order. The head loads
 * jQuery, jQuery Mobile and their stylesheet, then extra scripts and stylesheets chosen from app
 * settings, then swipe navigation and page scripts; after that the body is filled from Model. The
 * page scripts call into window.parent for history, search queries, the loading display and frame
 * sizing, so the page relies on a parent frame defining those functions. The body shows a stored
 * page when Model.TargetId is set, otherwise a generic page for Model.url, and stays empty when
 * neither yields content.
 */
namespace WELRODEX.WebViews.RazorViews
{
using System;

#line 2 "..\..\WebViews\RazorViews\ContentView.cshtml"

#line default
#line hidden

#line 4 "..\..\WebViews\RazorViews\ContentView.cshtml"
using WELRODEX.Settings;

#line default
#line hidden



#line 8 "..\..\WebViews\RazorViews\ContentView.cshtml"
using Xamarin.Forms;

#line default
#line hidden

#line 9 "..\..\WebViews\RazorViews\ContentView.cshtml"
using System.IO;

#line default
#line hidden

#line 10 "..\..\WebViews\RazorViews\ContentView.cshtml"
using Xamarin.Forms.Xaml;

#line default
#line hidden

#line 11 "..\..\WebViews\RazorViews\ContentView.cshtml"
using WELRODEX;

#line default
#line hidden

#line 12 "..\..\WebViews\RazorViews\ContentView.cshtml"
using WELRODEX.Data.Lib;

#line default
#line hidden

#line 13 "..\..\WebViews\RazorViews\ContentView.cshtml"
using WELRODEX.Utilities;

#line default
#line hidden

#line 14 "..\..\WebViews\RazorViews\ContentView.cshtml"
using WELRODEX.WebViews.RazorViews;

#line default
#line hidden

#line 15 "..\..\WebViews\RazorViews\ContentView.cshtml"
using WELRODEX.WebViews.RazorViews.Models;

#line default
#line hidden

    public partial class ContentView : ContentViewBase
    {
#line hidden
        /// <summary>
        /// Builds the page by appending to the output in document order, so each WriteLiteral or
        /// Write call must stay where it is relative to the markup around it. Model must be set
        /// before this runs, because the body reads Model.TargetId.
        /// </summary>
        public override void Execute()
        {
WriteLiteral("\n");

WriteLiteral("\n<html>\n<head>  \n    <meta name=\"viewport\" content=\"width=device-width, initial-scale=1\" >\n\n    " +
"<script");

            
            #line 28 "..\..\WebViews\RazorViews\ContentView.cshtml"
// In each tuple the true items are literal text and the false item is a runtime value, and the
// pieces join into one src attribute; with a jQueryVersion of "2.0" the tag gets
// src="./jquery/2.0.js".
WriteAttribute("src", " src=\"", "\"", new Tuple<string, object, bool>[] { Tuple.Create("", (object)"./jquery/", true), Tuple.Create("", (object)WELRODEX.Forms.App.jQueryVersion, false), Tuple.Create("", (object)".js", true) });

            
            #line default
            #line hidden
// jQuery Mobile fires mobileinit while it loads, so this handler has to be bound after jQuery and
// before the jQuery Mobile script below. Bound any later, allowCrossDomainPages would stay at its
// default.
WriteLiteral(" type=\"text/javascript\" id=\"jqueryScript\" ></script>\n    <script type=\"te" +
"xt/javascript\">\n        $( document ).bind( \"mobileinit\", function() {\n         " +
"   $.mobile.allowCrossDomainPages = true;\n        });\n    </script>\n    <script");

            
            #line 33 "..\..\WebViews\RazorViews\ContentView.cshtml"
WriteAttribute("src", " src=\"", "\"", new Tuple<string, object, bool>[] { Tuple.Create("", (object)"./jquery/", true), Tuple.Create("", (object)WELRODEX.Forms.App.jQueryMobileVersion, false), Tuple.Create("", (object)".js", true) });

            
            #line default
            #line hidden
WriteLiteral(" type=\"text/javascript\"  id=\"jqueryMobileScript\" ></script>\n    <link" +
" rel=\"stylesheet\"");

            
            #line 34 "..\..\WebViews\RazorViews\ContentView.cshtml"
// The stylesheet path uses the jQuery Mobile version, not the jQuery one, so the jQuery Mobile CSS
// and script are named from the same setting.
WriteAttribute("href", " href=\"", "\"", new Tuple<string, object, bool>[] { Tuple.Create("", (object)"./jquery/css/", true), Tuple.Create("", (object)WELRODEX.Forms.App.jQueryMobileVersion, false), Tuple.Create("", (object)".css", true) });

            
            #line default
            #line hidden
WriteLiteral(" type=\"text/css\" >   \n");

            
            #line 35 "..\..\WebViews\RazorViews\ContentView.cshtml"
    
    // The migration script loads only when this flag is set, and only after jQuery and jQuery
    // Mobile are already in place.
    if (WELRODEX.Forms.App.IncludeJqeryMigrationAgent)
    {

            
            #line default
            #line hidden
WriteLiteral("        <script");

            
            #line 38 "..\..\WebViews\RazorViews\ContentView.cshtml"
WriteAttribute("src", " src=\"", "\"", new Tuple<string, object, bool>[] { Tuple.Create("", (object)"./jquery/", true), Tuple.Create("", (object)WELRODEX.Forms.App.jQueryMigrationAgent, false), Tuple.Create("", (object)".js", true) });

            
            #line default
            #line hidden
WriteLiteral(" type=\"text/javascript\"  id=\"jqueryMigrationScript\"></script>\n");

            
            #line 39 "..\..\WebViews\RazorViews\ContentView.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("\n");

            
            #line 41 "..\..\WebViews\RazorViews\ContentView.cshtml"
    
    // Only the Reference and LearningCourse app types get a type stylesheet; any other type adds
    // none here.
    if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Reference){

            
            #line default
            #line hidden
WriteLiteral("    \t<link rel=\"stylesheet\" href=\"./css/reference.css\" >\n");

            
            #line 43 "..\..\WebViews\RazorViews\ContentView.cshtml"
    }
    else if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse){

            
            #line default
            #line hidden
WriteLiteral("    \t<link rel=\"stylesheet\" href=\"./css/learningcourse.css\" >\n");

            
            #line 45 "..\..\WebViews\RazorViews\ContentView.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("\n");

            
            #line 47 "..\..\WebViews\RazorViews\ContentView.cshtml"
    
    if(!string.IsNullOrEmpty(ApplicationSettings.MainCssFile)) {
        // The leading dot makes the setting relative to this page, so "/css/main.css" becomes
        // "./css/main.css"; an empty or null setting adds no link.
        string path = "." + ApplicationSettings.MainCssFile;

            
            #line default
            #line hidden
WriteLiteral("\t    <link rel=\"stylesheet\"");

            
            #line 49 "..\..\WebViews\RazorViews\ContentView.cshtml"
WriteAttribute("href", " href=\"", "\"", new Tuple<string, object, bool>[] { Tuple.Create("", (object)path, false) });

            
            #line default
            #line hidden
WriteLiteral(" > \n");

            
            #line 50 "..\..\WebViews\RazorViews\ContentView.cshtml"
    }

            
            #line default
            #line hidden
// This plugin supplies the highlight and unhighlight calls that highlightTextOccurencesOnPage
// makes on each pagechange.
WriteLiteral("\n\t<script src=\"./highlight/jquery-highlight.js\" type=\"text/javascript\" ></scrip" +
"t>\n\n\n");

            
            #line 53 "..\..\WebViews\RazorViews\ContentView.cshtml"
    // Android below API 22 handles swipes through Hammer, other platforms through jQuery Mobile
    // swipe events. Both branches define doSwipeLeft, doSwipeRight and setUpSwipeNav, so later
    // script can call them on either platform.
    if(WelrodexShared.IsAndroid && WelrodexShared.AndroidApi < 22){

            
            #line default
            #line hidden
WriteLiteral("\t\t<script src=\"./hammerjs/hammer-min.js\" type=\"text/javascript\"  id=\"hammerScrip" +
"t\"></script>\n");

// setUpSwipeNav attaches Hammer to whichever element is .ui-page-active when it is called, so it
// must run after a page is active and covers that page only. The handlers call
// navigationIsBlocked, which is defined in a later script block; this works because the function
// is only looked up when a swipe happens.
WriteLiteral("\t    <script type=\"text/javascript\"> \n\n\t       var doSwipeLeft = function() " +
"{\n\t\t       \tif(!navigationIsBlocked()) window.parent.doForwardHistory(); \n\t     " +
"  }\n\t       var doSwipeRight = function() {\n\t\t       \tif(!navigationIsBlocked()) " +
"window.parent.doBackHistory(); \n\t       }\n\n\t    \t//jquery swipes don\'t work on an" +
"droid 4.3 and up because of chromium so use a custom library\n\t\t\tvar swipeRecognize" +
"r;\n\t\t\tfunction setUpSwipeNav() {\n\t\t      \tvar swipeEle = $(\".ui-page-active\").ge" +
"t(0);\n\n\t\t\t\tswipeRecognizer = new Hammer(swipeEle);\n\n\n                swipeReco" +
"gnizer.get(\'swipe\').set({ threshold: ");

            
            #line 76 "..\..\WebViews\RazorViews\ContentView.cshtml"
                                                                // The setting is written straight into the script
                                                                // text, so it must render as a plain JavaScript
                                                                // number for the script to parse.
                                                                Write(ApplicationSettings.WebviewSwipeThreshold);

            
            #line default
            #line hidden
WriteLiteral(" });\n\t\t\t\n\t\t\t\tswipeRecognizer.on(\"swiperight\", doSwipeRight);\n\t\t\t\tswipeRec" +
"ognizer.on(\"swipeleft\", doSwipeLeft);\n\t\t\t}\n\t    </script>\n");

            
            #line 82 "..\..\WebViews\RazorViews\ContentView.cshtml"
    }
    else {

            
            #line default
            #line hidden
// The same setting serves as the jQuery Mobile horizontal swipe distance here, so both branches
// use one threshold.
WriteLiteral("\t    <script type=\"text/javascript\"> \n            $.event.special.swipe.horizo" +
"ntalDistanceThreshold = ");

            
            #line 84 "..\..\WebViews\RazorViews\ContentView.cshtml"
                                            Write(ApplicationSettings.WebviewSwipeThreshold);

            
            #line default
            #line hidden
// Here swipes are bound to the whole document as the script loads, so setUpSwipeNav has nothing
// left to do and just returns.
WriteLiteral(";\n\n\t       var doSwipeLeft = function() {\n\t\t       \tif(!navigationIsBlocked()" +
") window.parent.doForwardHistory(); \n\t       }\n\t       var doSwipeRight = functio" +
"n() {\n\t\t       \tif(!navigationIsBlocked()) window.parent.doBackHistory(); \n\t     " +
"  }\n\t       $(document).swiperight(doSwipeRight);\n\t       $(document).swipeleft" +
"(doSwipeLeft);\n\n\t\t\tfunction setUpSwipeNav() {\n\t\t\t\treturn;\n\t\t\t}\n\t    </script" +
">\n");

            
            #line 96 "..\..\WebViews\RazorViews\ContentView.cshtml"
    }

            
            #line default
            #line hidden
// Page content can block navigation by including an element with id navigationBlocker or
// breadcrumbNavigationBlocker. transitionUrlOnFrame prefixes a URL starting with "#" with the path
// saved on window load, so "#p2" on /content.html becomes "/content.html#p2"; a non-string makes
// indexOf throw and is treated as external. On pagechange, search terms are highlighted word by
// word, and html, body and the parent's glossaryFrame are resized to the active page. After a
// collapse the resize reruns every 200 ms up to 1400 ms, because collapsiblecollapse fires before
// the content shrinks.
WriteLiteral("\n    <script type=\"text/javascript\"> \n\n\t   $.event.special.tap.emitTapOnTaph" +
"old = false;\n\n       function navigationIsBlocked()\n       {\n       \t\treturn " +
"$(\"#navigationBlocker\").length > 0;\n       }\n\n       function breadcrumbNaviga" +
"tionIsBlocked()\n       {\n       \t\treturn $(\"#breadcrumbNavigationBlocker\").leng" +
"th > 0;\n       }\n\n       //slide transitions an url into view\n       //NOTE: chan" +
"ge changePage to $.pageContainer.change(to, options) if upgrading to jqm 1.5\n\t\tfunc" +
"tion transitionUrlOnFrame(pageUrl, doReverse, transitionType)\n\t\t{\n\t\t\tif(!transi" +
"tionType) transitionType = \"slide\";\n\t\t\tvar internalPage;\n\t\t\ttry {\n\t\t\t\tinterna" +
"lPage = pageUrl.indexOf(\"#\") == 0;\n\t\t\t} catch(e){\n\t\t\t\tinternalPage = false\n\t" +
"\t\t}\n\n\t\t\tif(internalPage){\n\t\t\t\tpageUrl = baseInternalPageUrl + pageUrl;\n\n\t\t\t\t" +
"$.mobile.changePage(pageUrl, {\n\t\t\t    \ttransition: transitionType,\n\t\t\t    \trever" +
"se: doReverse,\n      \t\t\t\tchangeHash:false\n\t\t\t\t});\n\t\t\t} else {\n\n\t\t\t\t$.mobil" +
"e.changePage(pageUrl, {\n\t\t\t    \ttransition: transitionType,\n\t\t\t    \treverse: " +
"doReverse,\n      \t\t\t\tchangeHash:false\n\t\t\t\t});\n\t\t\t}\n\t\t}\n\t\t\t\n\t\tvar baseIn" +
"ternalPageUrl = \'\';\n        $(window).load(function () {  \n        \tbaseInterna" +
"lPageUrl = window.location.pathname;\n        });\n\n\t\t//main worker to set the nex" +
"t content page and save it to history\n\t\tvar saveAndPresentLinkContent = function" +
"(href, title)\n\t\t{\n\t\t\twindow.parent.pushToHistory(href, title);\n\t\t}\n\n\n\t\t$(doc" +
"ument).on(\'pagechange\', function (e) {\n\n\t\t\t//do highlights\n\t\t\ttry{\n\t\t\t\tvar" +
" activeQuery = window.parent.getCurrentSearchQuery();\n\t\t\t\tif(activeQuery) {\n\t\t" +
"\t\t\thighlightTextOccurencesOnPage(activeQuery);\n\t\t\t\t}\n\t\t\t} catch(e) {}\n\n\t\t\t//" +
"listen for expansions to adjust container of this document\n\t\t\ttry {\n\t\t\t\tvar co" +
"llapsibles = $(\"div[data-role=\'collapsible\']\");\n\t\t\t\tvar exec = function() { \n" +
"\t\t\t\t\t//the main height is never really updated for some weird reason, so update" +
" it\n\t\t\t\t\tvar activePage = $(\"div.ui-page-active\");\n\t\t\t\t\tvar desiredHeight = " +
"activePage.height();\n\t\t\t\t\t$(\"html, body\").height(desiredHeight);\n\n\t\t\t\t\twindo" +
"w.parent.adjustFrameToContents(\"glossaryFrame\", desiredHeight); \n\t\t\t\t};\n\n\t\t\t" +
"\t//the collapsiblecollapse event happens before the contents are collapsed so we" +
" need to persist on our resizing\n\t\t\t\tvar execOnSteroids = function() { \n\t\t\t\t\t" +
"exec(); \n\t\t\t\t\tfor(var i = 1; i < 8; i++) {\n\t\t\t\t\t\tsetTimeout(exec, 200 * i);" +
"\n\t\t\t\t\t}\n\t\t\t\t}\n\t\t\t\tcollapsibles.on(\"collapsibleexpand\", exec);\n\t\t\t\tcolla" +
"psibles.on(\"collapsiblecollapse\", execOnSteroids);\n\t\t\t} catch(e){}\n\t\t}); \n\n\n\n\t" +
"\tvar highlightTextOccurencesOnPage = function (text)\n\t\t{\n\t\t\tvar terms = text.s" +
"plit(\' \');\n\n\t\t\t$(\'.ui-page-active\').unhighlight();\n\t\t\t$(\'.ui-page-active\').high" +
"light(terms);\n\t\t}\n\n\t\tvar showLoading = function() {\n\t\t\twindow.parent.showLoadi" +
"ng();\n\t\t}\n\n\t\tvar lastSetGlobalFontSize = null;\n\t\tvar setGlobalFontSize = funct" +
"ion(size) {\n\n\t\t\tlastSetGlobalFontSize = function() { setTimeout(function() { set" +
"GlobalFontSize(size);}, 70);setTimeout(function() { setGlobalFontSize(size);}, 140" +
"); };\n\n\t\t\t$(\"#fontSizeStyle\").remove();\n\t\t\tvar newStyleElement = $(\"<style i" +
"d=\'fontSizeStyle\'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;" +
"}</style>\");\n\t\t\t$(\'body\').append(newStyleElement);\n\n\t\t\ttry{\n\t\t\t\twindow.conte" +
"ntFrame.setGlobalFontSize(size);\n\t\t\t} catch(e){}\n\t\t}\n    </script>\n\n\n</head>\n" +
"<body id=\"documentBody\" style=\"background-color:#222;width:100%;\">\n\n\n");

            
            #line 219 "..\..\WebViews\RazorViews\ContentView.cshtml"
       
    // A non-empty TargetId takes precedence over Model.url; when PageLib finds no page for it,
    // nothing is written between the body tags.
    if(Model.TargetId != Guid.Empty)
    {
        var page = PageLib.GetPage(Model.TargetId);
        if (page != null)
        {
	        // Stored text is rendered by CreatePagePage. A page with empty text is loaded instead
	        // from PageSource made relative, so "/pages/a.html" becomes "./pages/a.html".
	        if (!string.IsNullOrEmpty(page.PageText))
	        {

            
            #line default
            #line hidden
            
            #line 225 "..\..\WebViews\RazorViews\ContentView.cshtml"
       Write(CreatePagePage(page)); 

            
            #line default
            #line hidden
            
            #line 225 "..\..\WebViews\RazorViews\ContentView.cshtml"
                                  
	        }
	        else
	        {
		        var src = "." + page.PageSource;	        

            
            #line default
            #line hidden
            
            #line 229 "..\..\WebViews\RazorViews\ContentView.cshtml"
       Write(CreateInternalGenericPageForUrl(src)); 

            
            #line default
            #line hidden
            
            #line 229 "..\..\WebViews\RazorViews\ContentView.cshtml"
                                                        
	        }
        }
        
        
    } 
    else if (Model.url != null)
    {


            
            #line default
            #line hidden
            
            #line 236 "..\..\WebViews\RazorViews\ContentView.cshtml"
   // Unlike PageSource, Model.url is passed on without a leading dot.
   Write(CreateInternalGenericPageForUrl(Model.url)); 

            
            #line default
            #line hidden
            
            #line 236 "..\..\WebViews\RazorViews\ContentView.cshtml"
                                                   

    }



            
            #line default
            #line hidden
WriteLiteral("\n\n");

WriteLiteral("\n");

// Any body content sits between the body tag written earlier and these closing tags.
WriteLiteral("\n\n</body>\n</html>\n\n\n");

        }
    }
}
#pragma warning restore 1591
