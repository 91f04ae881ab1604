namespace WELRODEX.WebViews.RazorViews
{
    using System;
    
    #line 1 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    using WELRODEX;
    
    #line default
    #line hidden
    
    #line 2 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    using WELRODEX.Utilities;

#line default
#line hidden
    
    #line 3 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    using WELRODEX.Settings;
    
    #line default
    #line hidden
    
    #line 4 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    using WELRODEX.Installation;
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class LearningCourseInfoView : LearningCourseInfoViewBase
    {
        public override void Execute()
        {
WriteLiteral("\n\n<html>\n<head>  \n    <meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width, initial-scale=1\"");

WriteLiteral(" >\n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[] {
new System.Tuple<string, object, bool>("", (object)"./jquery/", true),
new System.Tuple<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryVersion, false), 
new System.Tuple<string, object, bool>("", (object)".js", true)
});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.allowC" +
"rossDomainPages = true;\n        });\n    </script>\n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[] {
new System.Tuple<string, object, bool>("", (object)"./jquery/", true),
new System.Tuple<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMobileVersion, false), 
new System.Tuple<string, object, bool>("", (object)".js", true)
});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral(" ></script>\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[] {
new System.Tuple<string, object, bool>("", (object)"./jquery/css/", true),
new System.Tuple<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMobileVersion, false), 
new System.Tuple<string, object, bool>("", (object)".css", true)
});

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n");

    
    #line 19 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    
    
    #line default
    #line hidden
    
    #line 19 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
      
        if (WELRODEX.Forms.App.IncludeJqeryMigrationAgent)
        {


    
    #line default
    #line hidden
WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[] {
new System.Tuple<string, object, bool>("", (object)"./jquery/", true),
new System.Tuple<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMigrationAgent, false), 
new System.Tuple<string, object, bool>("", (object)".js", true)
});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");

    
    #line 24 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
        }
    
    
    #line default
    #line hidden
    
    #line 25 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
      

    
    #line default
    #line hidden
WriteLiteral("\n\n\t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./EventCalendar/eventCalendar.css\"");

WriteLiteral(">\n\t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./EventCalendar/eventCalendar_theme_responsive.css\"");

WriteLiteral(">\n\t<script");

WriteLiteral(" src=\"./EventCalendar/jquery-eventCalendar.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n\n\n\t");

WriteLiteral("\n");

    
    #line 33 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    
    
    #line default
    #line hidden
    
    #line 33 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
      
    if (WelrodexShared.IsAndroid && WelrodexShared.AndroidApi < 22)
    {


    
    #line default
    #line hidden
WriteLiteral("\t\t<script");

WriteLiteral(" src=\"./hammerjs/hammer-min.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n");

    
    #line 38 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    }

    
    #line default
    #line hidden
WriteLiteral("\n");

    
    #line 50 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    
    
    #line default
    #line hidden
    
    #line 50 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
      
    if (ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Reference)
    {


    
    #line default
    #line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");

    
    #line 54 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    }
    else if (ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse)
    {


    
    #line default
    #line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");

    
    #line 57 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    }

    
    #line default
    #line hidden
WriteLiteral("\n");

    
    #line 59 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    
    
    #line default
    #line hidden
    
    #line 59 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
      var url = "." + ApplicationSettings.MainCssFile;

    
    #line default
    #line hidden
WriteLiteral("\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[] {
new System.Tuple<string, object, bool>("", (object)url, false)
});

WriteLiteral(" > \n\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\t\t$(document).on(\'pagechange\', function (e) {\n\t\t\tsetButtonHighlights();\n\t" +
"\t\t$(\".ui-page-active .forcedBackButton\").off();\n\t\t\t$(\".ui-page-active .forcedBac" +
"kButton\").on(\'touchstart\', goToMainPage);\n\n\n\t\t\t//listen for expansions to adjust " +
"container of this document\n\t\t\ttry {\n\t\t\t\tvar collapsibles = $(\"div[data-role=\'c" +
"ollapsible\']\");\n\t\t\t\tvar activePage = $(\"div.ui-page-active\");\n\t\t\t\tvar htmlAndBod" +
"y = $(\"html, body\");\n\t\t\t\tvar exec = function() { \n\t\t\t\t\tvar currentFrameId = win" +
"dow.parent.getCurrentActiveFrameId();\n\t\t\t\t\t//the main height is never really updated" +
" for some weird reason, so update it\n\t\t\t\t\tvar desiredHeight = activePage.height();" +
"\n\t\t\t\t\thtmlAndBody.height(desiredHeight);\n\t\t\t\t\tconsole.log(\"adjusting height for frame" +
"x: \" + currentFrameId + \" \" + desiredHeight);\n\t\t\t\t\twindow.parent.adjustFrameToConte" +
"nts(currentFrameId, desiredHeight); \n\t\t\t\t};\n\n\t\t\t\t//the collapsiblecollapse event" +
" happens before the contents are collapsed so we need to persist on our resizing\n\t\t\t\tv" +
"ar execOnSteroids = function() { \n\t\t\t\t\texec(); \n\t\t\t\t\tfor(var i = 0; i < 3; i++) {" +
"\n\t\t\t\t\t\tsetTimeout(exec, 200 * i);\n\t\t\t\t\t}\n\t\t\t\t}\n\t\t\t\tcollapsibles.on(\"co" +
"llapsibleexpand\", exec);\n\t\t\t\tcollapsibles.on(\"collapsiblecollapse\", execOnSteroids);" +
"\n\t\t\t} catch(e){}\n\t\t});\n\n\t\tvar goToMainPage = function() {\n\t\t\tvar fullPath " +
"= baseInternalPageUrl + \"#aboutPage\";\n\t\t\t$.mobile.changePage(fullPath, {\n\t\t    \ttran" +
"sition: \'slide\',\n\t\t    \treverse: true\n\t\t\t});\n\t\t}\n\n\t\tvar alert = function(e) " +
"{\n\t\t\twindow.parent.alert(e);\n\t\t}\n\n\t\tvar setButtonHighlights = function()\n\t\t{" +
"\n    \t\tvar uiButtons = $(\'.ui-page-active .ui-btn\');\n    \t\tuiButtons.off();\n       " +
"     uiButtons.removeClass(\'ui-btn-tap\'); \n\t\t\tuiButtons.on(\'touchstart\', function() {\n  " +
"              $(this).addClass(\'ui-btn-tap\');\n\t\t\t});\n\t\t\tuiButtons.on(\'touchend touchca" +
"ncel\', function() {\n                $(this).removeClass(\'ui-btn-tap\');\n\t\t\t});\n\t\t}\n\n\t\tva" +
"r showExternalPage = function(pathToPage, doReverse) {\n\t\t\tvar transitionType = doReverse " +
"== \'none\' ? \'none\' : \'slide\';\n\t\t\t$.mobile.changePage(pathToPage, {\n\t\t    \ttransition: " +
"transitionType,\n\t\t    \treverse: doReverse,\n  \t\t\t\tchangeHash: true,\n\t\t    \treloadPage" +
": true\n\t\t\t});\n\t\t}\n\n\t\tvar baseInternalPageUrl = \'\';\n        $(window).load(functi" +
"on () {  \n        \tbaseInternalPageUrl = window.location.pathname;\n        });\n\n\n\t\t" +
"var setGlobalFontSize = function(size) {\n\t\t\t$(\"#fontSizeStyle\").remove();\n\t\t\tvar newSty" +
"leElement = $(\"<style id=\'fontSizeStyle\'>.dynamicFontSizeElement{-webkit-text-size-adjust:" +
" \" + size + \"%;}</style>\");\n\t\t\t$(\'body\').append(newStyleElement);\n\t\t}\n    </script>" +
"\n</head>\n<body");

WriteLiteral(" style=\"background-color:#222;width:100%;\"");

WriteLiteral(">\n    <div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" id=\"aboutPage\"");

WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");

WriteLiteral(">\n    \t <div");

WriteLiteral(" class=\"modularPageTitle\"");

WriteLiteral("  data-role=\"header\"");

WriteLiteral(" data-add-back-btn=\"true\"");

WriteLiteral(">\n    \t\t<p>Information</p>\n    \t </div>\n    \t <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(">\n    \t \t<div");

WriteLiteral(" data-role=\"collapsibleset\"");

WriteLiteral(" data-theme=\"b\"");

WriteLiteral(" data-inset=\"false\"");

WriteLiteral(" class=\"modularPageCollapsibleSet\"");

WriteLiteral(">\n\t\t\t    <div");

WriteLiteral(" data-role=\"collapsible\"");

WriteLiteral(" data-inset=\"false\"");

WriteLiteral(" data-iconpos=\"right\"");

WriteLiteral(" data-collapsed-icon=\"carat-d\"");

WriteLiteral(" data-expanded-icon=\"carat-u\"");

WriteLiteral(">\n\t\t\t        <h2");

WriteLiteral(" class=\"collapsibleHeading  dynamicFontSizeElement\"");

WriteLiteral(">Version</h2>\n\t\t\t    \t<div>\n\t\t\t    \t \t<div");

WriteLiteral(" id=\"versionAppImage\"");

WriteLiteral(">\n");

    
    #line 230 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    
    
    #line default
    #line hidden
    
    #line 230 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
      var appImage = ApplicationSettings.AppVersionIconPath;

    
    #line default
    #line hidden
WriteLiteral("\n\t\t\t    \t \t\t<img");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[] {
new System.Tuple<string, object, bool>("", (object)appImage, false)
});

WriteLiteral(" />\n\t\t\t    \t \t</div>\n\t\t\t\t\t\t<div");

WriteLiteral(" style=\"text-align:center;\"");

WriteLiteral(" class=\"dynamicFontSizeElement\"");

WriteLiteral(" >\n");

    
    #line 234 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    
    
    #line default
    #line hidden
    
    #line 234 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
      var mainVersion = WelrodexShared.AppVersion;
							var appName = WelrodexShared.AppName;

    
    #line default
    #line hidden
WriteLiteral("\n\t\t\t\t\t\t\t<h1");

WriteLiteral(" style=\"line-height:100%\"");

WriteLiteral(">");

    
    #line 237 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
                                            Write(appName);

    
    #line default
    #line hidden
WriteLiteral("</h1>\n\t\t\t\t\t\t\t<p");

WriteLiteral(" style=\"margin-bottom:0;padding-bottom: 0px;font-size: 1.3em;line-height:100%;\"");

WriteLiteral(">App Version: ");

    
    #line 238 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
                                                                                         Write(mainVersion);

    
    #line default
    #line hidden
WriteLiteral("</p>\n\n");

    
    #line 240 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
                            
                                if (ApplicationSettings.UseMCM && !string.IsNullOrEmpty(((RemoteAppInstaller)WELRODEX.Forms.App.installer).CurrentConfiguration.Version))
                                {


    
    #line default
    #line hidden
    
    #line 243 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
                                  
                                        var contentVerion = ((RemoteAppInstaller)WELRODEX.Forms.App.installer).CurrentConfiguration.Version; 
	

    
    #line default
    #line hidden
WriteLiteral("                                    <p");

WriteLiteral(" style=\"margin-bottom:0;padding-bottom: 0px;font-size: 1.3em;line-height:100%;\"");

WriteLiteral(">Content Version: ");

    
    #line 248 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
                                                                                             Write(contentVerion);

    
    #line default
    #line hidden
WriteLiteral("</p>\n");

    
    #line 249 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
                                  
                                }

    
    #line default
    #line hidden
WriteLiteral("                                \n\t\t\t\t\t\t\t<p");

WriteLiteral(" style=\"margin-bottom:0;padding-bottom: 20px;font-size: 1.2em;line-height:100%;\"");

WriteLiteral(">©");

    
    #line 253 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
                                                                                          Write(ApplicationSettings.CopyrightYear);

    
    #line default
    #line hidden
WriteLiteral(" Example Publishing Group. All right" +
"s reserved.</p>\n\t\t\t\t\t\t</div>\n\t\t\t    \t</div>\n\t\t\t    </div>\n\t\t\t    <div");

WriteLiteral(" data-role=\"collapsible\"");

WriteLiteral(" data-inset=\"false\"");

WriteLiteral(" data-iconpos=\"right\"");

WriteLiteral(" data-collapsed-icon=\"carat-d\"");

WriteLiteral(" data-expanded-icon=\"carat-u\"");

WriteLiteral(">\n\t\t\t        <h2");

WriteLiteral(" class=\"collapsibleHeading  dynamicFontSizeElement\"");

WriteLiteral(">Disclaimer</h2>\n\t\t\t\t\t<div");

WriteLiteral(" id=\"disclaimerContents\"");

WriteLiteral("  class=\"dynamicFontSizeElement\"");

WriteLiteral(">\n\t\t\t\t\t\t<div> \n");

    
    #line 266 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
       WriteLiteral(WelrodexShared.GetEmbeddedResourceTextContent("disclaimer.htm"));

    
    #line default
    #line hidden
WriteLiteral("\n\t\t\t\t\t\t</div>\n\t\t\t\t\t</div>\n\t\t\t    </div>\n\t\t\t</div>\n\n\n    " +
"\t \t<ul");

WriteLiteral(" id=\"ulReminder\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n    \t \t\t<li><a");

WriteLiteral(" id=\"liReminders\"");

WriteLiteral(" href=\"App://LoadReminderPage?Reverse=false\"");

WriteLiteral(" data-transition=\"slide\"");

WriteLiteral(" class=\"linkItems  dynamicFontSizeElement ui-btn ui-icon-carat-r ui-btn-icon-right" +
"\"");

WriteLiteral(">Reminders</a></li>\n    \t \t</ul>\n\n    \t \t<ul");

WriteLiteral(" id=\"ulAboutFeedback\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n    \t \t\t<li><a");

WriteLiteral(" id=\"liAboutFeedback\"");

WriteLiteral(" href=\"App://LoadFeedbackPage?Reverse=false\"");

WriteLiteral(" data-transition=\"slide\"");

WriteLiteral("  class=\"linkItems  dynamicFontSizeElement ui-btn ui-icon-carat-r ui-btn-icon-right" +
"\"");

WriteLiteral(">Feedback</a></li>\n    \t \t</ul>\n\n    \t \t<ul");

WriteLiteral(" id=\"ulAboutRateTheApp\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n    \t \t\t<li><a");

WriteLiteral(" id=\"liAboutRateTheApp\"");

WriteLiteral(" href=\"App://DoAppRatingPrompt\"");

WriteLiteral(" data-transition=\"slide\"");

WriteLiteral("  class=\"linkItems  dynamicFontSizeElement ui-btn ui-icon-carat-r ui-btn-icon-right" +
"\"");

WriteLiteral(">Rate App</a></li>\n    \t \t</ul>\n\n");

    
    #line 289 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    
    
    #line default
    #line hidden
    
    #line 289 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
      
        if (ApplicationSettings.EnableTutorials)
        {

    
    #line default
    #line hidden
WriteLiteral("        \t \t<ul");

WriteLiteral(" id=\"ulHelp\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n        \t \t\t<li><a");

WriteLiteral(" id=\"liTutorials\"");

WriteLiteral(" href=\"App://LoadTutorialPage?Reverse=false\"");

WriteLiteral(" data-transition=\"slide\"");

WriteLiteral("  class=\"linkItems  dynamicFontSizeElement ui-btn ui-icon-carat-r ui-btn-icon-right" +
"\"");

WriteLiteral(">Tutorials</a></li>\n        \t \t</ul>\n");

    
    #line 296 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    
    
    #line default
    #line hidden
    
    #line 296 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
      
        }

    
    #line default
    #line hidden
WriteLiteral("\n    \t \t<ul");

WriteLiteral(" id=\"ulManageCache\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n    \t \t\t<li><a");

WriteLiteral(" id=\"liManageCache\"");

WriteLiteral(" href=\"eDivo://ManageCachedDocuments\"");

WriteLiteral(" data-transition=\"slide\"");

WriteLiteral(" class=\"linkItems dynamicFontSizeElement ui-btn ui-icon-carat-r ui-btn-icon-right" +
"\"");

WriteLiteral(">Manage Cached Documents</a></li>\n    \t \t</ul>\n\n");

    
    #line 304 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    
    
    #line default
    #line hidden
    
    #line 304 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    if (ApplicationSettings.FilterContentByRoles && !ApplicationSettings.RolesAsRatings)
            {

    
    #line default
    #line hidden
WriteLiteral("                <ul");

WriteLiteral(" id=\"ulRoles\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n                    <li><a");

WriteLiteral(" id=\"liRoles\"");

WriteLiteral(" href=\"App://LoadRoleSelectionView\"");

WriteLiteral(" data-transition=\"slide\"");

WriteLiteral(" class=\"solidButton dynamicFontSizeElement\"");

WriteLiteral(">Change ");

    
    #line 307 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
                                                                                                          Write(ApplicationSettings.RoleLabel);

    
    #line default
    #line hidden
WriteLiteral("</a></li>\n                </ul>\n");

    
    #line 309 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
            }

    
    #line default
    #line hidden
WriteLiteral("\n");

    
    #line 311 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
    
    
    #line default
    #line hidden
    
    #line 311 "..\..\RazorTemplates\LearningCourseInfoView.cshtml"
       var showSettingsForm = ApplicationSettings.UseMCM;

    
    #line default
    #line hidden
WriteLiteral("    \t </div>\n    </div>\n</body>\n</html>");

        }
    }
}
