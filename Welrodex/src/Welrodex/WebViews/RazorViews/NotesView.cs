namespace WELRODEX.WebViews.RazorViews
{
    using System;
    using System.IO;

    using WELRODEX.Utilities;
    using WELRODEX.Settings;
    using WELRODEX.Forms;

using PCLStorage;
using Xamarin.Forms;
using static WELRODEX.Settings.ApplicationSettings;
    
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class NotesView : NotesViewBase
    {
        #line hidden
        
        public string Model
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
            
            #line 40 "..\..\WebViews\RazorViews\NotesView.cshtml"
     if (WELRODEX.Forms.App.IncludeJqeryMigrationAgent) {
			
            
            #line default
            #line hidden
            WriteLiteral("        <script");
            WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)WELRODEX.Forms.App.jQueryMigrationAgent, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});
            WriteLiteral(" type=\"text/javascript\"");
            WriteLiteral("  id=\"jqueryMigrationScript\"");
            WriteLiteral("></script>\n");
            
            #line 42 "..\..\WebViews\RazorViews\NotesView.cshtml"
    }
            
            #line default
            #line hidden
            WriteLiteral("\n");
            
            #line 43 "..\..\WebViews\RazorViews\NotesView.cshtml"
      if(AppType == ApplicationType.Info) {

            
            #line default
            #line hidden
            WriteLiteral("    \t<link");
            WriteLiteral(" rel=\"stylesheet\"");
            WriteLiteral(" href=\"./css/reference.css\"");
            WriteLiteral(" >\n");
            
            #line 45 "..\..\WebViews\RazorViews\NotesView.cshtml"
    } else if(AppType == ApplicationType.LearningCourse) {

            
            #line default
            #line hidden
            WriteLiteral("    \t<link");
            WriteLiteral(" rel=\"stylesheet\"");
            WriteLiteral(" href=\"./css/learningcourse.css\"");
            WriteLiteral(" >\n");
            
            #line 47 "..\..\WebViews\RazorViews\NotesView.cshtml"
      }

            
            #line default
            #line hidden
            WriteLiteral("\n");
            
            #line 49 "..\..\WebViews\RazorViews\NotesView.cshtml"
    var cssFilePath = "." + ApplicationSettings.MainCssFile;

            
            #line default
            #line hidden
            WriteLiteral("\n    <link");
            WriteLiteral(" rel=\"stylesheet\"");
            WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)cssFilePath, false)});
            WriteLiteral(" > \n\n    <script");
            WriteLiteral(" type=\"text/javascript\"");
            WriteLiteral(">\n\n\t\t$(document).on('pagechange', function (e) {\n\t\t\tsetButtonHighlights();\n\t\t});\n\n\t\tvar alert = function(e) {\n\t\t\twindow.parent.alert(e);\n\t\t}\n\n\t\tvar setButtonHighlights = function()\n\t\t{\n    \t\tvar uiButtons = $('.ui-page-active .ui-btn');\n    \t\tuiButtons.off();\n            uiButtons.removeClass('ui-btn-tap'); \n\t\t\tuiButtons.on('touchstart', function() {\n                $(this).addClass('ui-btn-tap');\n\t\t\t});\n\t\t\tuiButtons.on('touchend touchcancel', function() {\n                $(this).removeClass('ui-btn-tap');\n\t\t\t});\n\t\t}\n\n\t\tvar lastSetGlobalFontSize = null;\n\t\tvar setGlobalFontSize = function(size) {\n\t\t\t$(\"#fontSizeStyle\").remove();\n\t\t\tvar newStyleElement = $(\"<style id='fontSizeStyle'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\");\n\t\t\t$('body').append(newStyleElement);\n\n\t\t\ttry{\n\t\t\t\twindow.notesFrame && window.notesFrame.setGlobalFontSize(size);\n\t\t\t} catch(e){ console.log(e); }\n\t\t}\n        \t\n    </script>\n\n    <style>\n\n    \t#notesFrame \n    \t{\n    \t\twidth: 100%;\n    \t\theight: 100%;\n\t\t\tmin-height: 100%;\n\t\t\tborder: 0;\n    \t}\n\n\t\t#notesPage\n\t\t{\n\t\t\tmin-height:100% !important;\n\t\t}\n\n    </style>\n</head>\n<body");
            WriteLiteral(" style=\"background-color:#222;width:100%;\"");
            WriteLiteral(">\n    <div");
            WriteLiteral(" data-role=\"page\"");
            WriteLiteral(" id=\"notesPage\"");
            WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");
            WriteLiteral(">\n    \t <div");
            WriteLiteral(" class=\"modularPageTitle\"");
            WriteLiteral("  data-role=\"header\"");
            WriteLiteral(" data-add-back-btn=\"true\"");
            WriteLiteral(">\n    \t\t<p>Notes</p>\n    \t </div>\n    \t <div");
            WriteLiteral(" role=\"main\"");
            WriteLiteral(" class=\"ui-content\"");
            WriteLiteral(">\n");
            
            #line 120 "..\..\WebViews\RazorViews\NotesView.cshtml"
    		if(String.IsNullOrEmpty(Model)) { 

            
            #line default
            #line hidden
            WriteLiteral("    \t \t\t<div");
            WriteLiteral(" id=\"emptyNotesDiv\"");
            WriteLiteral(" > No notes found for current content</div>\n");
            
            #line 122 "..\..\WebViews\RazorViews\NotesView.cshtml"
		    } else { 


            
            #line default
            #line hidden
            WriteLiteral("        \t\t<iframe");
            WriteLiteral(" id=\"notesFrame\"");
            WriteLiteral(" name=\"notesFrame\"");
            WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)Model, false)});
            WriteLiteral(" onload=\"javascript:onNotesFrameLoad(this);\"");
            WriteLiteral(" ></iframe>\n");
            WriteLiteral("        \t<script>\n        \t    var lastExecutedContentFrameLoad = null;\n\n        \t    var assertFontSizeFunctionality = function() {\n        \t    \tvar appendScript = function(selector) {\n\n\t        \t    \tvar script = $(selector);\n\t        \t    \tvar absSrc = script[0].src;\n\n        \t    \t\tvar textFunction = \"var s = document.createElement('script');\";\n        \t    \t\ttextFunction += \"s.src = '\" + absSrc + \"';\";\n        \t    \t\ttextFunction += \"document.getElementsByTagName('body')[0].appendChild(s);\";\n\n\t\t\t\t\t\tnotesFrame.window.eval(textFunction);\n        \t    \t}\n\n\t\t\t\t\tvar docHasJquery = !(notesFrame.window.$ === undefined);\n\t\t\t\t\tif(!docHasJquery) {\n\t        \t    \tappendScript(\"#jqueryScript\");\n\t        \t    }\n\n\n\t\t\t\t\tvar textFunction = \"var setGlobalFontSize = function(size) {\";\n\t\t\t\t\ttextFunction += \"\t$('#fontSizeStyle').remove();\";\n\t\t\t\t\ttextFunction += \"\tvar newStyleElement = $(\\\"<style id='fontSizeStyle'> *{-webkit-text-size-adjust: \\\" + size + \\\"%;}</style>\\\");\";\n\t\t\t\t\ttextFunction += \"\t$('body').append(newStyleElement);\";\n\t\t\t\t\ttextFunction += \"}\";\n\n\t\t\t\t\tnotesFrame.window.eval(textFunction);\n\n        \t    }\n\n\t\t        var onNotesFrameLoad = function(sender) {\n\n\t\t        \ttry{\n\t\t        \t\tassertFontSizeFunctionality();\n\t\t        \t} catch(e){}\n\n\t       \t\t\tif(lastSetGlobalFontSize) lastSetGlobalFontSize();\n\t\t\t\t\t\n\t\t        }\n\n\t\t    </script>\n");
            
            #line 188 "..\..\WebViews\RazorViews\NotesView.cshtml"
		}

            
            #line default
            #line hidden
            WriteLiteral("    \t </div>\n    </div>\n</body>\n</html>");
        }
    }
}
