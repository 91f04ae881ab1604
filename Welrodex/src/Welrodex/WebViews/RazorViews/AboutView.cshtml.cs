/*
 * Renders the About screen as a single HTML document, written strictly in statement order by
 * Execute through WriteLiteral, WriteAttribute and Write. The document loads jQuery and jQuery
 * Mobile from files named after the versions held by App, adds a stylesheet chosen by
 * ApplicationSettings.AppType, and contains four jQuery Mobile pages: a menu, a disclaimer, a
 * privacy policy and version details. Inline script rebinds tap highlighting and back buttons on
 * every page change, and forwards alert and confirm calls to window.parent. The page therefore has
 * to live in a frame whose parent defines those functions as well as isPhone and
 * refreshSecondaryFrameBackfaceVisibility. One transition name, goBackAnimation, computed at the
 * start, drives every animated navigation.
 */
namespace WELRODEX.WebViews.RazorViews
{
    using System;
    using WELRODEX.Forms;
    using WELRODEX.Utilities;
    using WELRODEX.Settings;
    
    /// <summary>
    /// Output order equals statement order in Execute, so moving any Write call moves its markup in
    /// the emitted document.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class AboutView : AboutViewBase
    {
#line hidden
        public override void Execute()
        {
            WriteLiteral("\n");

// Tabs apps get the transition name none and every other AppType gets slide. The value feeds each
// data-transition attribute and both JavaScript changePage calls, so this one line controls all
// animation on the screen.
var goBackAnimation = ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Tabs ? "none" : "slide";

            
            
            #line default
            #line hidden
WriteLiteral("\n\n<html>\n<head>  \n\t<script");

// Parts flagged true are written as literal text and the App value as a value. The src becomes
// ./jquery/ + version + .js, so a value X yields ./jquery/X.js, and the file must exist under that
// exact name.
WriteAttribute("src", " src=\"", "\"", 
new Tuple<string, object, bool>[] {
Tuple.Create<string, object, bool>("", "./jquery/", true), 
Tuple.Create<string, object, bool>("", 
#line 13 "../../WebViews/RazorViews/AboutView.cshtml"
                    App.jQueryVersion

#line default
#line hidden
, false), 
Tuple.Create<string, object, bool>("", ".js", true), 
});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n\t<script");

WriteLiteral(" type=\"text/javascript\"");

// jQuery Mobile raises mobileinit while it initialises. This handler is therefore written after
// jQuery but before the jQuery Mobile script so that allowCrossDomainPages is set in time;
// reordering these tags would lose the setting.
WriteLiteral(">\n\t\t$( document ).bind( \"mobileinit\", function() {\n\t\t    $.mobile.allowCrossDomainPages" +
" = true;\n\t\t});\n\t</script>\n\t<script");

WriteAttribute("src", " src=\"", "\"", 
new Tuple<string, object, bool>[] {
Tuple.Create<string, object, bool>("", "./jquery/", true), 
Tuple.Create<string, object, bool>("", 
#line 18 "../../WebViews/RazorViews/AboutView.cshtml"
                 App.jQueryMobileVersion

#line default
#line hidden
, false), 
Tuple.Create<string, object, bool>("", ".js", true), 
});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral("></script>\n\t<link");

WriteLiteral(" rel=\"stylesheet\"");

// The stylesheet name reuses jQueryMobileVersion, so the script file and the CSS file have to
// share one version string.
WriteAttribute("href", " href=\"", "\"", 
new Tuple<string, object, bool>[] {
Tuple.Create<string, object, bool>("", "./jquery/css/", true), 
Tuple.Create<string, object, bool>("", 
#line 19 "../../WebViews/RazorViews/AboutView.cshtml"
                                       App.jQueryMobileVersion

#line default
#line hidden
, false), 
Tuple.Create<string, object, bool>("", ".css", true), 
});

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >   \n");

            
            #line 20 "../../WebViews/RazorViews/AboutView.cshtml"
    // The migration script is emitted only when the flag is true. It then loads after both jQuery
    // and jQuery Mobile.
    if (App.IncludeJqeryMigrationAgent)
    {
        
            
            #line default
            #line hidden
WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", 
new Tuple<string, object, bool>[] {
Tuple.Create<string, object, bool>("", "./jquery/", true), 
Tuple.Create<string, object, bool>("", 
#line 22 "../../WebViews/RazorViews/AboutView.cshtml"
                    App.jQueryMigrationAgent

#line default
#line hidden
, false), 
Tuple.Create<string, object, bool>("", ".js", true), 
});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");

            
            #line 23 "../../WebViews/RazorViews/AboutView.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("\n\t\t\n");

            
            #line 26 "../../WebViews/RazorViews/AboutView.cshtml"
    // At most one of three stylesheets is chosen. An AppType outside Reference, LearningCourse and
    // Tabs gets none of them.
    if (ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Reference)
    {
        
            
            #line default
            #line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");

            
            #line 28 "../../WebViews/RazorViews/AboutView.cshtml"
    }
    else if (ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse)
    {
        
            
            #line default
            #line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");

            
            #line 30 "../../WebViews/RazorViews/AboutView.cshtml"
    }
    else if (ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Tabs)
    {
        
            
            #line default
            #line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/tabbedInterface.css\"");

WriteLiteral(" >\n");

            
            #line 32 "../../WebViews/RazorViews/AboutView.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("\n");

            
            #line 34 "../../WebViews/RazorViews/AboutView.cshtml"
    // A null or empty MainCssFile adds no link. Otherwise a leading dot is prepended, so a value
    // such as /css/main.css becomes the relative path ./css/main.css.
    if (!string.IsNullOrEmpty(ApplicationSettings.MainCssFile))
    {
	    var mainCss = "." + ApplicationSettings.MainCssFile;

            
            #line default
            #line hidden
WriteLiteral("\t    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", 
new Tuple<string, object, bool>[] {
Tuple.Create<string, object, bool>("", 
#line 37 "../../WebViews/RazorViews/AboutView.cshtml"
           mainCss

#line default
#line hidden
, false)});

WriteLiteral(" > \n");

            
            #line 38 "../../WebViews/RazorViews/AboutView.cshtml"
        
    }

            
            #line default
            #line hidden
WriteLiteral("\n    <meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width, initial-scale=1\"");

WriteLiteral(" >\n\n    <script");

WriteLiteral(" src=\"./fastclick/fastclick.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n\t\t\n    <script");

WriteLiteral(" type=\"text/javascript\"");

// FastClick attaches once on DOM ready. Every pagechange reruns setButtonHighlights and rebinds
// the forcedBackButton elements of the active page, calling off first so that handlers do not pile
// up on repeat visits. goToMainPage returns to #aboutPage with a reversed transition. It uses
// baseInternalPageUrl, which stays empty until window load, so a tap before then navigates by the
// hash alone.
WriteLiteral(">\n\n        $(function() {\n            FastClick.attach(document.body);\n   " +
"     });\n\t\t\t\n\t\t$(document).on(\'pagechange\', function (e) {\n\t\t\tsetButtonHighlights" +
"();\n\t\t\t$(\".ui-page-active .forcedBackButton\").off();\n\t\t\t$(\".ui-page-active .forcedB" +
"ackButton\").on(\'touchstart\', goToMainPage);\n\t\t\twindow.parent.refreshSecondaryFrameB" +
"ackfaceVisibility();\n\t\t});\n\n\t\tvar goToMainPage = function() {\n\t\t\tvar fullPath" +
" = baseInternalPageUrl + \"#aboutPage\";\n\t\t\t$.mobile.changePage(fullPath, {\n\t\t    \t" +
"transition: \'");

            
            #line 64 "../../WebViews/RazorViews/AboutView.cshtml"
                               // goBackAnimation is written inside a JavaScript string literal, so
                               // it must contain no quote.
                               Write(goBackAnimation);

            
            #line default
            #line hidden
// The page-level alert and presentConfirmDialog only forward to window.parent, which lets
// JsFunctions snippets injected here show host dialogs. setButtonHighlights strips all handlers
// from the active page's buttons before adding ui-btn-tap on touchstart and removing it on
// touchend or touchcancel. In showExternalPage, a doReverse of 'none' selects no transition and
// anything else selects goBackAnimation; the same value is also passed as reverse.
WriteLiteral("\',\n\t\t    \treverse: true\n\t\t\t});\n\t\t}\n\n\t\tvar alert = function(e) {\n\t\t" +
"\twindow.parent.alert(e);\n\t\t}\n\n        function presentConfirmDialog(message, ti" +
"tle, onOk, hideCancel) {\n            window.parent.presentConfirmDialog(message, titl" +
"e, onOk, hideCancel);\n        }\n\n\t\tvar setButtonHighlights = function()\n\t\t{\n    \t\t" +
"var uiButtons = $(\'.ui-page-active .ui-btn\');\n    \t\tuiButtons.off();\n            uiB" +
"uttons.removeClass(\'ui-btn-tap\'); \n\t\t\tuiButtons.on(\'touchstart\', function() {\n       " +
"         $(this).addClass(\'ui-btn-tap\');\n\t\t\t});\n\t\t\tuiButtons.on(\'touchend touchcan" +
"cel\', function() {\n                $(this).removeClass(\'ui-btn-tap\');\n\t\t\t});\n\t\t" +
"}\n\n\t\tvar showExternalPage = function(pathToPage, doReverse) {\n\t\t\tvar transitionTy" +
"pe = doReverse == \'none\' ? \'none\' : \'");

            
            #line 92 "../../WebViews/RazorViews/AboutView.cshtml"
                                          Write(goBackAnimation);

            
            #line default
            #line hidden
// showExternalPage forces reloadPage and changeHash, so each visit fetches the target again and
// adds a history entry.
WriteLiteral("\';\n\t\t\t$.mobile.changePage(pathToPage, {\n\t\t    \ttransition: transitionTy" +
"pe,\n\t\t    \treverse: doReverse,\n  \t\t\t\tchangeHash: true,\n\t\t    \treloadPage: true" +
"\n\t\t\t});\n\t\t}\n\n\t\tvar baseInternalPageUrl = \'\';\n        $(window).load(function" +
" () {  \n        \tbaseInternalPageUrl = window.location.pathname;\n            if" +
"(!window.parent.isPhone() || ");

            
            #line 108 "../../WebViews/RazorViews/AboutView.cshtml"
                      // Emits the JavaScript literal true for Tabs apps, which makes the branch
                      // below take the configured color even on phones.
                      Write(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Tabs ? "true" : "false");

            
            #line default
            #line hidden
WriteLiteral(") {\n        \t\t$(\"head\").append($(\"<style>.modularPageTitle{background-color:");

            
            #line 109 "../../WebViews/RazorViews/AboutView.cshtml"
                                                                       // NavigationBarColor goes unquoted into a CSS rule,
                                                                       // so it must be a valid CSS color such as #1a5fb4.
                                                                       // When the page is on a phone and the app is not
                                                                       // Tabs, the title bar falls back to #333 instead.
                                                                       Write(ApplicationSettings.NavigationBarColor);

            
            #line default
            #line hidden
// setGlobalFontSize removes any earlier #fontSizeStyle before appending a new one, so only one
// size rule is ever active. A size of 120 produces -webkit-text-size-adjust: 120% on every
// .dynamicFontSizeElement.
WriteLiteral(" !important;}</style>\"));\n        \t}\n        \telse {\n        \t\t$(\"head" +
"\").append($(\"<style>.modularPageTitle{background-color:#333 !important;}</style>" +
"\"));\n        \t}\n        });\n\n\n\t\tvar setGlobalFontSize = function(size) {\n\t\t\t" +
"$(\"#fontSizeStyle\").remove();\n\t\t\tvar newStyleElement = $(\"<style id=\'fontSizeStyle" +
"\'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\");\n\t\t\t$" +
"(\'body\').append(newStyleElement);\n\t\t}\n    </script>\n</head>\n\n<body");

WriteLiteral(" style=\"width:100%;\"");

WriteLiteral(">\n    <div");

// jQuery Mobile shows the first data-role page in the document at start, so aboutPage has to stay
// first. Its header uses the framework's own back button, unlike the sub-pages.
WriteLiteral(" data-role=\"page\"");

WriteLiteral(" id=\"aboutPage\"");

WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");

WriteLiteral(">\n    \t <div");

WriteLiteral(" class=\"modularPageTitle\"");

WriteLiteral("  data-role=\"header\"");

WriteLiteral(" data-add-back-btn=\"true\"");

WriteLiteral(">\n    \t\t<p>About</p>\n    \t </div>\n    \t <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(">\n\n    \t \t<ul");

WriteLiteral(" id=\"ulAboutVersion\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n    \t \t\t<li><a");

WriteLiteral(" href=\"#versionPage\"");

// Each menu link animates with goBackAnimation, the same transition the back handler reverses.
WriteLiteral("  data-transition=\"");

            
            #line 150 "../../WebViews/RazorViews/AboutView.cshtml"
                                      Write(goBackAnimation);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(" class=\"solidButton  dynamicFontSizeElement\"");

WriteLiteral(">Version</a></li>\n    \t \t</ul>\n\n    \t \t<ul");

WriteLiteral(" id=\"ulAboutDisclaimer\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n    \t \t\t<li><a");

WriteLiteral(" href=\"#disclaimerPage\"");

WriteLiteral("  data-transition=\"");

            
            #line 155 "../../WebViews/RazorViews/AboutView.cshtml"
                                         Write(goBackAnimation);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("  class=\"solidButton  dynamicFontSizeElement\"");

WriteLiteral(">Disclaimer</a></li>\n    \t \t</ul>\n\n");

            
            #line 158 "../../WebViews/RazorViews/AboutView.cshtml"
            // Only the menu entry depends on EnablePrivacyPolicy. The privacyPolicyPage div
            // further down is written in every case.
            if (ApplicationSettings.EnablePrivacyPolicy)
            {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t<ul");

WriteLiteral(" id=\"ulAboutPrivacyPolicy\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n                <li><a");

WriteLiteral(" href=\"#privacyPolicyPage\"");

WriteLiteral("  data-transition=\"");

            
            #line 160 "../../WebViews/RazorViews/AboutView.cshtml"
                                                        Write(goBackAnimation);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("  class=\"solidButton  dynamicFontSizeElement\"");

WriteLiteral(">Privacy Policy</a></li>\n            </ul>\n");

            
            #line 162 "../../WebViews/RazorViews/AboutView.cshtml"
            }

            
            #line default
            #line hidden
WriteLiteral("\n    \t \t<ul");

WriteLiteral(" id=\"ulAboutFeedback\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n    \t \t\t<li><a");

WriteLiteral(" id=\"liAboutFeedback\"");

// The Feedback and Rate App entries point to a custom URL scheme rather than an in-page anchor.
// Feedback carries Reverse=false as a query parameter.
WriteLiteral(" href=\"talraFen://LoadFeedbackPage?Reverse=false\"");

WriteLiteral(" data-transition=\"");

            
            #line 165 "../../WebViews/RazorViews/AboutView.cshtml"
                                                                               Write(goBackAnimation);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("  class=\"solidButton dynamicFontSizeElement\"");

WriteLiteral(">Feedback</a></li>\n    \t \t</ul>\n\n    \t \t<ul");

WriteLiteral(" id=\"ulAboutRateTheApp\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n    \t \t\t<li><a");

WriteLiteral(" id=\"liAboutRateTheApp\"");

WriteLiteral(" href=\"talraFen://DoAppRatingPrompt\"");

WriteLiteral(" data-transition=\"");

            
            #line 168 "../../WebViews/RazorViews/AboutView.cshtml"
                                                                               Write(goBackAnimation);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("  class=\"solidButton dynamicFontSizeElement\"");

WriteLiteral(">Rate App</a></li>\n    \t \t</ul>\n\n    \t </div>\n    </div>\n\n    <" +
"div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" id=\"disclaimerPage\"");

WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");

WriteLiteral(">\n\t \t <div");

WriteLiteral(" class=\"modularPageTitle\"");

WriteLiteral("  data-role=\"header\"");

WriteLiteral(">\n\t \t \t<a");

WriteLiteral(" role=\"button\"");

// This back button has no href. It only navigates through the touchstart handler bound to
// .forcedBackButton on each pagechange, which always returns to aboutPage.
WriteLiteral(" class=\"forcedBackButton ui-btn ui-corner-all ui-shadow ui-btn-left ui-toolbar-" +
"back-btn ui-icon-carat-l ui-btn-icon-left\"");

WriteLiteral(" >Back</a>\n\t \t \t<p>Disclaimer</p>\n\t \t </div>\n    \t <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(">\n\t\t\t<div");

WriteLiteral(" id=\"disclaimerContents\"");

WriteLiteral(" class=\"dynamicFontSizeElement\"");

WriteLiteral(" >\n\t\t\t\t<div> \n\t\t\t\t\t<p>");

            
            #line 197 "../../WebViews/RazorViews/AboutView.cshtml"
                   // The disclaimer comes from the embedded resource disclaimer.htm and is emitted
                   // with WriteLiteral, so its markup is written as-is inside the paragraph.
                   WriteLiteral(WelrodexShared.GetEmbeddedResourceTextContent("disclaimer.htm"));

            
            #line default
            #line hidden
WriteLiteral("</p>\n\t\t\t\t</div>\n\t\t\t</div>\n    \t </div>\n    </div>\n\n\t<div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" id=\"privacyPolicyPage\"");

WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");

WriteLiteral(">\n         <div");

WriteLiteral(" class=\"modularPageTitle\"");

WriteLiteral("  data-role=\"header\"");

WriteLiteral(">\n            <a");

WriteLiteral(" role=\"button\"");

WriteLiteral(" class=\"forcedBackButton ui-btn ui-corner-all ui-shadow ui-btn-left ui-toolbar-" +
"back-btn ui-icon-carat-l ui-btn-icon-left\"");

WriteLiteral(" >Back</a>\n            <p>Privacy Policy</p>\n         </div>\n        " +
" <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(">\n            <div");

WriteLiteral(" id=\"privacyPolicyContents\"");

WriteLiteral(" class=\"dynamicFontSizeElement\"");

WriteLiteral(" >\n                <div> \n                    <p>");

            
            #line 220 "../../WebViews/RazorViews/AboutView.cshtml"
                   // The privacy policy text is read from the embedded privacy_policy.html and
                   // written as-is, the same way as the disclaimer.
                   WriteLiteral(WelrodexShared.GetEmbeddedResourceTextContent("privacy_policy.html"));

            
            #line default
            #line hidden
WriteLiteral("</p>\n                </div>\n            </div>\n         </div>\n    </div" +
">\n\n    <div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" id=\"versionPage\"");

WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");

WriteLiteral(">\n    \t \t<div");

WriteLiteral(" class=\"modularPageTitle\"");

WriteLiteral("  data-role=\"header\"");

WriteLiteral(" >\n\t \t \t\t<a");

WriteLiteral(" role=\"button\"");

WriteLiteral(" class=\"forcedBackButton ui-btn ui-corner-all ui-shadow ui-btn-left ui-toolbar-" +
"back-btn ui-icon-carat-l ui-btn-icon-left\"");

WriteLiteral(" >Back</a>\n    \t \t\t<p>Version</p>\n\t \t\t</div>\n    \t <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(">\n    \t \t<div");

WriteLiteral(" id=\"versionAppImage\"");

WriteLiteral(">\n");

            
            #line 245 "../../WebViews/RazorViews/AboutView.cshtml"
// AppVersionIconPath becomes the img src as given, so it must be a path or URL the web view can
// resolve from this page.
var appImageSource = ApplicationSettings.AppVersionIconPath;

            
            #line default
            #line hidden
WriteLiteral("\n\t\t\t    <img");

WriteAttribute("src", " src=\"", "\"", 
new Tuple<string, object, bool>[] {
Tuple.Create<string, object, bool>("", 
#line 247 "../../WebViews/RazorViews/AboutView.cshtml"
           appImageSource

#line default
#line hidden
, false)});

WriteLiteral(" />\n    \t \t</div>\n\t\t\t<div");

WriteLiteral(" style=\"text-align:center;\"");

WriteLiteral(" class=\"dynamicFontSizeElement\"");

WriteLiteral(" id=\"aboutViewDetails\"");

WriteLiteral(">\n");

            
            #line 251 "../../WebViews/RazorViews/AboutView.cshtml"
// The name fills the h1 and the version follows the word Version in the paragraph below it.
var version = WelrodexShared.AppVersion;
var name    = WelrodexShared.AppName;

            
            #line default
            #line hidden
WriteLiteral("\n\t\t\t\t<h1>");

            
            #line 255 "../../WebViews/RazorViews/AboutView.cshtml"
                Write(name);

            
            #line default
            #line hidden
WriteLiteral("</h1>\n\t\t\t\t<p");

WriteLiteral(" style=\"margin-bottom:0;\"");

WriteLiteral(">Version ");

            
            #line 256 "../../WebViews/RazorViews/AboutView.cshtml"
                             Write(version);

            
            #line default
            #line hidden
WriteLiteral("</p>\n\t\t\t\t<p");

WriteLiteral(" style=\"margin-bottom:0;\"");

WriteLiteral(">©");

            
            #line 257 "../../WebViews/RazorViews/AboutView.cshtml"
                                             Write(ApplicationSettings.CopyrightYear);

            
            #line default
            #line hidden
WriteLiteral(" Example Holder Organization. All rig" +
"hts reserved.</p>\n\t\t\t</div>\n    \t </div>\n    </div>\n</body>\n</html>");

        }
    }
}
