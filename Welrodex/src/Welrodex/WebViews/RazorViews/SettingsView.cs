#pragma warning disable 1591

namespace WELRODEX.WebViews.RazorViews
{
    using WELRODEX.Forms;
    using System;
    using System.IO;
    using WELRODEX.Settings;
    using WELRODEX.Utilities;
    using Xamarin.Forms;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class SettingsView : SettingsViewBase
    {

        public override void Execute()
        {
WriteLiteral("\n\n");


  
	string slideEffect = ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Tabs ? "none" : "slide";

WriteLiteral("\n\n<html>\n<head>  \n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryVersion, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.allowCrossDomi" +
"nPages = true;\n        });\n    </script>\n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMobileVersion, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral(" ></script>\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/css/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMobileVersion, false), System.Tuple.Create<string, object, bool>("", (object)".css", true)});

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n");


 if(App.IncludeJqeryMigrationAgent) { 

WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMigrationAgent, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");


 } 

WriteLiteral("\n    <meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width, initial-scale=1\"");

WriteLiteral(" >\n\n\t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./EventCalendar/eventCalendar.css\"");

WriteLiteral(">\n\t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./EventCalendar/eventCalendar_theme_responsive.css\"");

WriteLiteral(">\n\t<script");

WriteLiteral(" src=\"./EventCalendar/jquery-eventCalendar.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n\n\t");

WriteLiteral("\n");


 if(WelrodexShared.IsAndroid) { 

WriteLiteral("\t\t<script");

WriteLiteral(" src=\"./hammerjs/hammer-min.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n");


}

WriteLiteral("     \n");


  switch(ApplicationSettings.AppType) {
    	case ApplicationSettings.ApplicationType.Modular: 

WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");


    		break;
    	case ApplicationSettings.ApplicationType.LearningCourse: 

WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");


    		break;
    	case ApplicationSettings.ApplicationType.Tabs: 

WriteLiteral("        <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/tabbedInterface.css\"");

WriteLiteral(" >\n");


    		break;
    }

WriteLiteral("\n");


 if(!String.IsNullOrEmpty(ApplicationSettings.MainCssFile)) { 

 string path = "." + ApplicationSettings.MainCssFile; 

WriteLiteral("\t    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(path), false)});

WriteLiteral(" > \n");


 } 

WriteLiteral("\n    <script");

WriteLiteral(" src=\"./fastclick/fastclick.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n        \n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\t   $.event.special.tap.emitTapOnTaphold = false;\n\n        $(function() {\n     " +
"       FastClick.attach(document.body);\n        });\n\t\t\t\n\t\t$(document).on(\'pagechange\', " +
"function (e) {\n\t\t\tsetButtonHighlights();\n\t\t\t$(\".ui-page-active .forcedBackButton\").off();\n\t\t" +
"\t$(\".ui-page-active .forcedBackButton\").on(\'touchstart\', goToMainPage);\n\n\t\t\ttry{$(\".documentD" +
"eleteButton\").click(onDocumentDeleteButtonClick);} catch(e){}\n\n\t\t\twindow.parent.refreshSecondar" +
"yFrameBackfaceVisibility();\n\t\t});\n\n\t\tvar goToMainPage = function() {\n\t\t\tvar fullPath = baseIn" +
"ternalPageUrl + \"#settingsPage\";\n\t\t\t$.mobile.changePage(fullPath, {\n\t\t    \ttransition: \'");

	                    	Write(slideEffect);

WriteLiteral("\',\n\t\t    \treverse: true\n\t\t\t});\n\t\t}\n\n\t\tvar alert = function(e) {\n\t\t\twindow.pare" +
"nt.alert(e);\n\t\t}\n\n\t\tvar setButtonHighlights = function()\n\t\t{\n    \t\tvar uiButtons = $(\'.ui" +
"-page-active .ui-btn\');\n    \t\tuiButtons.off();\n            uiButtons.removeClass(\'ui-btn-tap\'); " +
"\n\t\t\tuiButtons.on(\'touchstart\', function() {\n                $(this).addClass(\'ui-btn-tap\');\n\t" +
"\t\t});\n\t\t\tuiButtons.on(\'touchend\', function() {\n                $(this).removeClass(\'ui-btn-ta" +
"p\');\n\t\t\t});\n\t\t}\n\n\t\tvar showExternalPage = function(pathToPage, doReverse) {\n\t\t\tvar transi" +
"tionType = doReverse == \'none\' ? \'none\' : \'");


	                                          Write(slideEffect);

WriteLiteral("\';\n\t\t\t$.mobile.changePage(pathToPage, {\n\t\t    \ttransition: transitionType,\n\t\t    \treve" +
"rse: doReverse,\n  \t\t\t\tchangeHash: true,\n\t\t    \treloadPage: true\n\t\t\t});\n\t\t}\n\n\t\tvar baseInterna" +
"lPageUrl = \'\';\n        $(window).load(function () {  \n        \tbaseInternalPageUrl = window.loca" +
"tion.pathname;\n        \tfixHeaderBgColor();\n        });\n\n        $(window).on( \"pagecontainerbefor" +
"eshow\", function(e) {\n        \tfixHeaderBgColor();\n\t\t\twindow.parent.refreshSecondaryFrameBackfac" +
"eVisibility();\n        } );\n\n\t\tvar fixHeaderBgColor = function() {\n        \t$(\".modularPageTitle\")." +
"addClass(window.parent.isPhone() ? \"modularPageTitle-phone\" : \"modularPageTitle-tablet\");\n\n      " +
"  \tif(!window.parent.isPhone() || ");


                                 Write(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Tabs ? "true" : "false");

WriteLiteral(") {\n        \t\t$(\"head\").append($(\"<style>.modularPageTitle{background-color:");


                                                                                          Write(ApplicationSettings.NavigationBarColor);

WriteLiteral(" !important;}</style>\"));\n        \t}\n        \telse {\n        \t\t$(\"head\").append($(\"" +
"<style>.modularPageTitle{background-color:#333 !important;}</style>\"));\n        \t}\n\t\t}\n\n\t\t" +
"var setGlobalFontSize = function(size) {\n\t\t\t$(\"#fontSizeStyle\").remove();\n\t\t\tvar newStyleEleme" +
"nt = $(\"<style id=\'fontSizeStyle\'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}<" +
"/style>\");\n\t\t\t$(\'body\').append(newStyleElement);\n\t\t}\n\n    </script>\n</head>\n<body");

WriteLiteral(" style=\"width:100%;\"");

WriteLiteral(">\n    <div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" id=\"settingsPage\"");

WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");

WriteLiteral(">\n    \t <div");

WriteLiteral(" class=\"modularPageTitle\"");

WriteLiteral("  data-role=\"header\"");

WriteLiteral(" data-add-back-btn=\"true\"");

WriteLiteral(">\n    \t\t<p>Settings</p>\n    \t </div>\n    \t <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(">\n\n    \t \t<ul");

WriteLiteral(" id=\"ulReminder\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n    \t \t\t<li><a");

WriteLiteral(" id=\"liReminders\"");

WriteLiteral(" href=\"App://LoadReminderPage?Reverse=false\"");

WriteLiteral(" data-transition=\"");


                                            Write(slideEffect);

WriteLiteral("\"");

WriteLiteral(" class=\"solidButton dynamicFontSizeElement\"");

WriteLiteral(">Reminders</a></li>\n    \t \t</ul>\n\n");


 if(ApplicationSettings.EnableTutorials) { 

WriteLiteral("        \t \t<ul");

WriteLiteral(" id=\"ulTutorials\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n        \t \t\t<li><a");

WriteLiteral(" id=\"liTutorials\"");

WriteLiteral(" href=\"App://LoadTutorialPage?Reverse=false\"");

WriteLiteral(" data-transition=\"");


                                              Write(slideEffect);

WriteLiteral("\"");

WriteLiteral(" class=\"solidButton dynamicFontSizeElement\"");

WriteLiteral(">Tutorials</a></li>\n        \t \t</ul>\n");


 } 

WriteLiteral("\n    \t \t<ul");

WriteLiteral(" id=\"ulManageCache\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n    \t \t\t<li><a");

WriteLiteral(" id=\"liManageCache\"");

WriteLiteral(" href=\"App://ManageCachedDocuments\"");

WriteLiteral(" data-transition=\"");


                                              Write(slideEffect);

WriteLiteral("\"");

WriteLiteral(" class=\"solidButton dynamicFontSizeElement\"");

WriteLiteral(">Manage Cached Documents</a></li>\n    \t \t</ul>\n\n");


 if(ApplicationSettings.FilterContentByRoles && !ApplicationSettings.RolesAsRatings) { 

WriteLiteral("\t    \t \t<ul");

WriteLiteral(" id=\"ulRoles\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n\t    \t \t\t<li><a");

WriteLiteral(" id=\"liRoles\"");

WriteLiteral(" href=\"eDivo://LoadRoleSelectionView\"");

WriteLiteral(" data-transition=\"");


                                               Write(slideEffect);

WriteLiteral("\"");

WriteLiteral(" class=\"solidButton dynamicFontSizeElement\"");

WriteLiteral(">Change ");


                                                                                                                              Write(ApplicationSettings.RoleLabel);

WriteLiteral("</a></li>\n\t    \t \t</ul>\n");


 } 

WriteLiteral("\n");


 if(ApplicationSettings.UseMCM) { 

WriteLiteral("                <ul");

WriteLiteral(" id=\"ulConfigurations\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n                    <li><a");

WriteLiteral(" id=\"liRoles\"");

WriteLiteral(" href=\"App://LoadConfigurationSelectionView\"");

WriteLiteral(" data-transition=\"");


                                                          Write(slideEffect);

WriteLiteral("\"");

WriteLiteral(" class=\"solidButton dynamicFontSizeElement\"");

WriteLiteral(">Change ");


                                                                                                                                                                       Write(ApplicationSettings.MCMConfigurationLabel);

WriteLiteral("</a></li>\n                </ul>\n");


 } 

WriteLiteral("    \t </div>\n    </div>\n\n</body>\n</html>");

        }
    }
}
#pragma warning restore 1591
