namespace WELRODEX.WebViews.RazorViews
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    
    #line 1 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
    using System;
    
    #line default
    #line hidden
    using PCLStorage;
    
    #line 8 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
    using System.IO;

    using System.Linq;
    using WELRODEX.Settings;
    using WELRODEX.Utilities;
    using WELRODEX.Forms;

    #line default
    #line hidden
    
    #line 14 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
    using Xamarin.Forms;

    #line default
    #line hidden
    
    #line 11 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
    using WELRODEX.Utilities;

    #line default
    #line hidden
    
    #line 9 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"

    #line default
    #line hidden
    
    #line 15 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
    using WELRODEX.Forms;

    #line default
    #line hidden
    
    #line 10 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
    using WELRODEX.WebViews.RazorViews;

    #line default
    #line hidden
    
    #line 12 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
    using static WELRODEX.Settings.ApplicationSettings;

    #line default
    #line hidden
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class ManageCacheView : ManageCacheViewBase
    {
        #line hidden
        
        public IList<global::PCLStorage.IFile> Model
        {
            get;
            set;
        }
        
        public override void Execute()
        {
            WriteLiteral("\n");
            WriteLiteral("\n<html>\n<head>  \n    <meta");
            WriteLiteral(" name=\"viewport\"");
            WriteLiteral(" content=\"width=device-width, initial-scale=1\"");
            WriteLiteral(" >\n    <script");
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
            
            #line 34 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
     if (WELRODEX.Forms.App.IncludeJqeryMigrationAgent) {

            
            #line default
            #line hidden
            WriteLiteral("        <script");
            WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMigrationAgent, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});
            WriteLiteral(" type=\"text/javascript\"");
            WriteLiteral("  id=\"jqueryMigrationScript\"");
            WriteLiteral("></script>\n");
            
            #line 36 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
    }

            
            #line default
            #line hidden
            WriteLiteral("\n\n");
            
            #line 38 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
      if(AppType == ApplicationType.Info) {

            
            #line default
            #line hidden
            WriteLiteral("    \t<link");
            WriteLiteral(" rel=\"stylesheet\"");
            WriteLiteral(" href=\"./css/reference.css\"");
            WriteLiteral(" >\n");
            
            #line 40 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
    } else if(AppType == ApplicationType.LearningCourse) {

            
            #line default
            #line hidden
            WriteLiteral("    \t<link");
            WriteLiteral(" rel=\"stylesheet\"");
            WriteLiteral(" href=\"./css/learningcourse.css\"");
            WriteLiteral(" >\n");
            
            #line 42 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
      } else if(AppType == ApplicationType.Tabs) {

            
            #line default
            #line hidden
            WriteLiteral("        <link");
            WriteLiteral(" rel=\"stylesheet\"");
            WriteLiteral(" href=\"./css/tabbedInterface.css\"");
            WriteLiteral(" >\n");
            
            #line 44 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
    }

            
            #line default
            #line hidden
            WriteLiteral("\n");
            
            #line 46 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
    if(!string.IsNullOrEmpty(ApplicationSettings.MainCssFile)) { 
		    var cssFilePath = "." + ApplicationSettings.MainCssFile;

            
            #line default
            #line hidden
            WriteLiteral("\t    <link");
            WriteLiteral(" rel=\"stylesheet\"");
            WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)cssFilePath, false)});
            WriteLiteral(" > \n");
            
            #line 49 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
    }

            
            #line default
            #line hidden
            WriteLiteral("\n    <script");
            WriteLiteral(" type=\"text/javascript\"");
            WriteLiteral(">\n\n\t\t$(document).on('pagechange', function (e) {\n\t\t\tsetButtonHighlights();\n\t\t\t$(\".ui-page-active .forcedBackButton\").off();\n\t\t\t$(\".ui-page-active .forcedBackButton\").on('touchstart', goToMainPage);\n\t\t});\n\n\t\tvar goToMainPage = function() {\n\t\t\tvar fullPath = baseInternalPageUrl + \"#aboutPage\";\n\t\t\t$.mobile.changePage(fullPath, {\n\t\t    \ttransition: 'slide',\n\t\t    \treverse: true\n\t\t\t});\n\t\t}\n\n\t\tvar alert = function(e) {\n\t\t\twindow.parent.alert(e);\n\t\t}\n\n\t\tvar setButtonHighlights = function()\n\t\t{\n    \t\tvar uiButtons = $('.ui-page-active .ui-btn');\n    \t\tuiButtons.off();\n            uiButtons.removeClass('ui-btn-tap'); \n\t\t\tuiButtons.on('touchstart', function() {\n                $(this).addClass('ui-btn-tap');\n\t\t\t});\n\t\t\tuiButtons.on('touchend touchcancel', function() {\n                $(this).removeClass('ui-btn-tap');\n\t\t\t});\n\t\t}\n\n\t\tvar showExternalPage = function(pathToPage, doReverse) {\n\t\t\tvar transitionType = doReverse == 'none' ? 'none' : 'slide';\n\t\t\t$.mobile.changePage(pathToPage, {\n\t\t    \ttransition: transitionType,\n\t\t    \treverse: doReverse,\n  \t\t\t\tchangeHash: true,\n\t\t    \treloadPage: true\n\t\t\t});\n\t\t}\n\n\t\tvar baseInternalPageUrl = '';\n        $(window).load(function () {  \n        \tbaseInternalPageUrl = window.location.pathname;\n        });\n\n\n\t\tvar setGlobalFontSize = function(size) {\n\t\t\t$(\"#fontSizeStyle\").remove();\n\t\t\tvar newStyleElement = $(\"<style id='fontSizeStyle'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\");\n\t\t\t$('body').append(newStyleElement);\n\t\t}\n    </script>\n</head>\n<body");
            WriteLiteral(" style=\"background-color:#222;width:100%;\"");
            WriteLiteral(">\n    <div");
            WriteLiteral(" data-role=\"page\"");
            WriteLiteral(" id=\"manageCachePage\"");
            WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");
            WriteLiteral(">\n\n    \t <div");
            WriteLiteral(" class=\"modularPageTitle\"");
            WriteLiteral("  data-role=\"header\"");
            WriteLiteral(">\n\t \t\t<a");
            WriteLiteral(" href=\"javascript:goToMainPage();\"");
            WriteLiteral(" role=\"button\"");
            WriteLiteral(" class=\"forcedBackButton ui-btn ui-corner-all ui-shadow ui-btn-left ui-toolbar-back-btn ui-icon-carat-l ui-btn-icon-left\"");
            WriteLiteral(" >Back</a>\n    \t\t<p>Downloaded Documents</p>\n \t \t\t<a");
            WriteLiteral(" id=\"ibClearAll\"");
            WriteLiteral(" href=\"eDivo://ClearAllCachedDocuments\"");
            WriteLiteral(" style=\"padding-right:10px;padding:2px;\"");
            WriteLiteral(" role=\"button\"");
            WriteLiteral(" class=\"ui-btn ui-corner-all ui-shadow ui-btn-right ui-toolbar-back-btn ui-icon-none\"");
            WriteLiteral(" >Clear All</a>\n    \t </div>\n    \t <div");
            WriteLiteral(" role=\"main\"");
            WriteLiteral(" class=\"ui-content\"");
            WriteLiteral(">\n\n");
            
            #line 112 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
    #region MasterCount

            
            #line default
            #line hidden
            
            #line 113 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
       int modelCount = Model == null ? 0 : Model.Count;

            
            #line default
            #line hidden
            WriteLiteral("\n\n");
            
            #line 115 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
        foreach ( var documentFile in Model ?? new List<IFile>()) {
            if( documentFile.Name.Equals("eDIVOWorkingPdf.pdf") || documentFile.Name.StartsWith("CompletionCertificate") ) {
                modelCount--;
            }
        }

            
            #line default
            #line hidden
            WriteLiteral("\n");
            
            #line 120 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
        var shouldShowEmptyDisplayMessage = (Model == null || modelCount <= 0);
        var displayEmptyMessageStyle = "display:none;";

            
            #line default
            #line hidden
            WriteLiteral("\n");
            
            #line 123 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
        #endregion

            
            #line default
            #line hidden
            WriteLiteral("\n    \t \t\t<p");
            WriteAttribute("style", " style=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(shouldShowEmptyDisplayMessage ? "" : displayEmptyMessageStyle), false)});
            WriteLiteral(" id=\"emptyDisplayMessage\"");
            WriteLiteral(">There are no documents on the local storage.</p>\n\n\n\t\t    \t<ul");
            WriteAttribute("style", " style=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)(!shouldShowEmptyDisplayMessage ? "" : displayEmptyMessageStyle), false)});
            WriteLiteral(" id=\"ulCachedDocuments\"");
            WriteLiteral(" data-role=\"listview\"");
            WriteLiteral(" data-inset=\"true\"");
            WriteLiteral(">\n");
            
            #line 129 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
    		 foreach (var documentFile in Model ?? new List<IFile>()) {
                //some files are internal or uninteresting to the user
                if( !documentFile.Name.Equals("eDIVOWorkingPdf.pdf") && 
                    !documentFile.Name.StartsWith("CompletionCertificate")  &&
                    !documentFile.Name.EndsWith(".Idk") ) {

                    var iconName = "none";

                    var openDocumentTargetUrl = "eDivo://ViewDocumentAtLocation?FileLocation=" + documentFile.Path;
                    var deleteDocumentTargetUrl = "eDivo://DeleteDocumentAtLocation?FileLocation=" + documentFile.Path;

                    iconName = "file";


            
            #line default
            #line hidden
            WriteLiteral("\t\t\t    \t \t<li");
            WriteLiteral(" class=\"cachedDocumentInfoListItem ui-li-static ui-body-inherit\"");
            WriteLiteral(">\n\t\t\t    \t \t\t<table");
            WriteLiteral(" style=\"width:100%;\"");
            WriteLiteral(" colspan=\"0px\"");
            WriteLiteral(" rowspan=\"0px\"");
            WriteLiteral(" >\n\t\t\t\t    \t \t\t<tr>\n\t\t\t\t\t    \t \t\t<td");
            WriteLiteral(" style=\"width:45px;text-align: left;\"");
            WriteLiteral(">\n\t\t\t\t\t    \t \t\t\t<a");
            WriteLiteral(" role=\"button\"");
            WriteAttribute("class", " class=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"ui-btn", true), System.Tuple.Create<string, object, bool>(" ", (object)"listButton", true), System.Tuple.Create<string, object, bool>(" ", (object)"ui-nodisc-icon", true), System.Tuple.Create<string, object, bool>(" ", (object)"ui-shadow", true), System.Tuple.Create<string, object, bool>(" ", (object)"ui-corner-all", true), System.Tuple.Create<string, object, bool>(" ", (object)"ui-icon-", true), System.Tuple.Create<string, object, bool>("", (object)iconName, false), System.Tuple.Create<string, object, bool>(" ", (object)"ui-btn-icon-notext", true), System.Tuple.Create<string, object, bool>(" ", (object)"ui-btn-a", true), System.Tuple.Create<string, object, bool>(" ", (object)"ui-btn-inline", true)});
            WriteLiteral(" >File</a>\n\t\t\t\t\t    \t \t\t</td>\n\t\t\t\t\t    \t \t\t<td");
            WriteLiteral(" style=\"position:absolute;top:10px;left:60px;right:90px\"");
            WriteLiteral(">\n\t\t\t\t\t    \t \t\t\t<p");
            WriteLiteral(" class=\"dynamicFontSizeElement\"");
            WriteLiteral(" >");
            
            #line 149 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
                              Write(documentFile.Name);

            
            #line default
            #line hidden
            WriteLiteral("</p>\n\t\t\t\t\t    \t \t\t</td>  \n\t\t\t\t\t    \t \t\t<td");
            WriteLiteral(" style=\"width:85px;text-align: right;\"");
            WriteLiteral(">\n\t\t\t\t\t    \t \t\t\t<a");
            WriteLiteral(" role=\"button\"");
            WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)openDocumentTargetUrl, false)});
            WriteLiteral(" class=\"ui-btn listButton ui-nodisc-icon ui-shadow ui-corner-all ui-icon-eye-blue ui-btn-icon-notext ui-btn-a ui-btn-inline\"");
            WriteLiteral(" >Open</a>\n\t\t\t\t\t    \t \t\t\t<a");
            WriteLiteral(" role=\"button\"");
            WriteAttribute("targetHref", " targetHref=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)deleteDocumentTargetUrl, false)});
            WriteLiteral(" class=\"documentDeleteButton ui-btn listButton ui-nodisc-icon ui-shadow ui-corner-all ui-icon-delete-red ui-btn-icon-notext ui-btn-a ui-btn-inline\"");
            WriteLiteral(" >Delete</a>\n\t\t\t\t\t    \t \t\t</td>\n\t\t\t\t    \t \t\t</tr>\n\t\t\t    \t \t\t</table>\n\t\t\t    \t \t</li>\n");
            
            #line 169 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
		    	}
            }

            
            #line default
            #line hidden
            WriteLiteral("\t    \t \t</ul>\n\n    \t </div>\n\n    \t <script");
            WriteLiteral(" type=\"text/javascript\"");
            WriteLiteral(">\n\n\t\t\t\tvar clearCachedDocumentsListItems = function() {\n\t\t\t\t\t$(\"#ulCachedDocuments\").empty();\n\t\t        \t$(\"#ulCachedDocuments\").listview(\"refresh\");\n\t\t\t\t\t$(\"#ulCachedDocuments\").hide();\n\n\t\t\t\t\tforceShowEmptyDisplayMessage();\n\t\t\t\t}\n\n\n\t\t\t\tvar onDocumentDeleteButtonClick = function(e) {\n\t\t    \t\te.stopPropagation();\n\t\t    \t\tvar targetHref = $(this).attr('targetHref');\n\t\t    \t\tvar listElement = $(this).closest(\".cachedDocumentInfoListItem\");\n\n\t\t        \tvar okAction = function() {\n\t\t        \t\tlistElement.remove();\n\t\t        \t\t$(\"#ulCachedDocuments\").listview(\"refresh\");\n\t\t        \t\tif($(\".cachedDocumentInfoListItem\").length <= 0) {\n\t\t\t\t\t\t\t$(\"#ulCachedDocuments\").hide();\n\n\t\t\t\t\t\t\tforceShowEmptyDisplayMessage();\n\t\t        \t\t}\n\t\t    \t\t\twindow.location.href = targetHref;\n\t\t        \t};\n\t\t        \twindow.parent.presentConfirmDialog(\"Are you sure you want to delete this document from the local storage?\", \"");
            
            #line 200 "..\..\WebViews\RazorViews\ManageCacheView.cshtml"
                                                                                                                                 Write(WELRODEX.Utilities.WelrodexShared.AppName);

            
            #line default
            #line hidden
            WriteLiteral("\", okAction);\n\t\t            return false;\n\t\t\t\t}\n\n\t\t\t\t//somehow this event is not triggered on learning courses without a timeout\n\t\t\t\tsetTimeout(function() {\n\t\t\t\t\t$(\".documentDeleteButton\").click(onDocumentDeleteButtonClick);\n\t\t\t\t}, 900);\n\n\t\t\t\tvar forceShowEmptyDisplayMessage = function() {\n\n\t\t\t\t\t$(\"#emptyDisplayMessage\").hide();\n\t\t\t\t\t$(\"#emptyDisplayMessage\").show();\n\t\t\t\t\t//because android is lame\n\t\t\t\t\tvar exec = function() { $(\"#emptyDisplayMessage\").hide().show(10); };\n\t\t\t\t\tfor(var i = 1; i < 7; i ++){setTimeout(exec, 100 * i);}\n\t\t\t\t}\n    \t </script>\n    </div>\n</body>\n</html>");
        }
    }
}
