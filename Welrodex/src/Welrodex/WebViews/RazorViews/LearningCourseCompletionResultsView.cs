#pragma warning disable 1591

namespace WELRODEX.WebViews.RazorViews
{
    using System;
    using System.Net.Http;
    
    
    #line 1 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
    using WELRODEX.Forms;
    
    #line default
    #line hidden
    using WELRODEX.WebViews.RazorViews.Models;
    using WELRODEX.Data.Models;
    using WELRODEX.Settings;
    using WELRODEX.Utilities;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    #line 6 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class LearningCourseCompletionResultsView : LearningCourseCompletionResultsViewBase
    {
#line hidden

#line 7 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
 public CourseCompletionResultsViewModel Model {get;set;}
#line default
#line hidden

        public override void Execute()
        {

WriteLiteral("\n\n");

WriteLiteral("<html>\n<head>  \n    <meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width, initial-scale=1\"");

WriteLiteral(" >\n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[] {
System.Tuple.Create<string, object, bool>("", (object) "./jquery/", true), 
System.Tuple.Create<string, object, bool>("", (object) App.jQueryVersion, false), 
System.Tuple.Create<string, object, bool>("", (object) ".js", true)}
);

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.all" +
"owCrossDomainPages = true;\n        });\n    </script>\n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[] {
System.Tuple.Create<string, object, bool>("", (object) "./jquery/", true), 
System.Tuple.Create<string, object, bool>("", (object) App.jQueryMobileVersion, false), 
System.Tuple.Create<string, object, bool>("", (object) ".js", true)}
);

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral(" ></script>\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[] {
System.Tuple.Create<string, object, bool>("", (object) "./jquery/css/", true), 
System.Tuple.Create<string, object, bool>("", (object) App.jQueryMobileVersion, false), 
System.Tuple.Create<string, object, bool>("", (object) ".css", true)}
);

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n");

#line 17 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
    
    if(App.IncludeJqeryMigrationAgent){
     
#line default
#line hidden
WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[] {
System.Tuple.Create<string, object, bool>("", (object) "./jquery/", true), 
System.Tuple.Create<string, object, bool>("", (object) App.jQueryMigrationAgent, false), 
System.Tuple.Create<string, object, bool>("", (object) ".js", true)}
);

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");

#line 18 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
    }
    

#line default
#line hidden
WriteLiteral("\n");

#line 20 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
    
    if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.RefGuide){
     
#line default
#line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");

#line 22 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
    }else if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse){
     
#line default
#line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");

#line 23 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
    }
    
#line default
#line hidden
WriteLiteral("\n");

#line 25 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
    if(!string.IsNullOrEmpty(ApplicationSettings.MainCssFile ))
    {              
        var cssFile = "." + ApplicationSettings.MainCssFile;
      
#line default
#line hidden
WriteLiteral("\t    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[] {
System.Tuple.Create<string, object, bool>("", (object) cssFile, false)}
);

WriteLiteral(" > \n");

#line 28 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
    }
    
#line default
#line hidden

WriteLiteral("\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\t\t$(document).on(\'pagechange\', function (e) {\n\t\t\tsetButtonHighlights();\n" +
"\t\t});\n\n\n\t\tvar alert = function(e) {\n\t\t\twindow.parent.alert(e);\n\t\t}\n\n\t\tvar" +
" setButtonHighlights = function()\n\t\t{\n    \t\tvar uiButtons = $(\'.ui-page-active" +
" .ui-btn\');\n    \t\tuiButtons.off();\n            uiButtons.removeClass(\'ui-btn-tap" +
"\'); \n\t\t\tuiButtons.on(\'touchstart\', function() {\n                $(this).addCl" +
"ass(\'ui-btn-tap\');\n\t\t\t});\n\t\t\tuiButtons.on(\'touchend\', function() {\n        " +
"        $(this).removeClass(\'ui-btn-tap\');\n\t\t\t});\n\t\t}\n\n\t\tvar showExternalPage" +
" = function(pathToPage, doReverse) {\n\t\t\tvar transitionType = doReverse == \'non" +
"e\' ? \'none\' : \'slide\';\n\t\t\t$.mobile.changePage(pathToPage, {\n\t\t    \ttransiti" +
"on: transitionType,\n\t\t    \treverse: doReverse,\n  \t\t\t\tchangeHash: true,\n\t" +
"\t    \treloadPage: true\n\t\t\t});\n\t\t}\n\n\t\tvar baseInternalPageUrl = \'\';\n    " +
"    $(window).load(function () {  \n        \tbaseInternalPageUrl = window.location" +
".pathname;\n        \tsetClearAppEvents();\n        });\n\n\n\t\t$(document).on(\'pagec" +
"hange\', function (e) {\n        \tsetClearAppEvents();\n\t\t});\n\n        var setCl" +
"earAppEvents = function() {\n        \t$(\".liClearAppClass\").off(\'click\').click(function() {\n" +
"        \t\tvar targetHref = $(this).attr(\"targetHref\");\n\t        \tvar okAction" +
" = function() {\n\t        \t\twindow.parent.goToDefaultPage();\n\t\t\t\t\twindow.loca" +
"tion.href = targetHref;\n\t\t\t\t};\n\t        \twindow.parent.presentConfirmDialog(\"" +
"Are you sure you want to reset the course?\", \"");

#line 80 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
                                                Write(ApplicationSettings.CourseTitle);

#line default
#line hidden
WriteLiteral("\", okAction);\n\t            return false;\n        \t});\n        }\n\n\t\tvar" +
" setGlobalFontSize = function(size) {\n\t\t\t$(\"#fontSizeStyle\").remove();\n\t\t\tva" +
"r newStyleElement = $(\"<style id=\'fontSizeStyle\'>.dynamicFontSizeElement{-webk" +
"it-text-size-adjust: \" + size + \"%;}</style>\");\n\t\t\t$(\'body\').append(newStyle" +
"Element);\n\t\t}\n    </script>\n</head>\n<body");

WriteLiteral(" style=\"background-color:#222;width:100%;\"");

WriteLiteral(">\n<div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");

WriteLiteral(">\n\n\t\n\t <div");

WriteLiteral(" class=\"modularPageTitle\"");

WriteLiteral("  data-role=\"header\"");

WriteLiteral(" >\n\n");

#line 110 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"

if(!Model.SuccessfulCompletionEmail)
{
 
#line default
#line hidden
WriteLiteral("\t \t\t<a");

WriteLiteral(" href=\"javascript:goToMainPage();\"");

WriteLiteral(" role=\"button\"");

WriteLiteral(" class=\"forcedBackButton ui-btn ui-corner-all ui-shadow ui-btn-left ui-toolbar" +
"-back-btn ui-icon-carat-l ui-btn-icon-left\"");

WriteLiteral(" >Back</a>\n");

#line 112 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
}

#line default
#line hidden

WriteLiteral("\t \t<p>Submission</p>\n\t </div>\n\n\t <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(" style=\'text-align:center\'");

WriteLiteral(">\n\t\t<div");

WriteLiteral(" class=\"modularPageWrapper\"");

WriteLiteral(">\n\n");

#line 121 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"

string iconSrc = "./images/" + (Model.SuccessfulCompletionEmail?"success":"error") + "-icon.png";

 
#line default
#line hidden
WriteLiteral("\n\n    \t \t<div");

WriteLiteral(" id=\"feedbackResultImageContainer\"");

WriteLiteral(">\n    \t \t\t<img");

WriteLiteral(" id=\"feedbackResultImage\"");

WriteLiteral(" /> \n    \t \t\t<style>\n    \t \t\t\t#feedbackResultImage\n    \t \t\t\t{\n\t\t\t\t\t\tcon" +
"tent:url(");

#line 128 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
Write(iconSrc);

#line default
#line hidden
WriteLiteral(");\n    \t \t\t\t}\n    \t \t\t</style>\n    \t \t</div> \n    \t \t \n\t\t\t<div");

WriteLiteral(" class=\"dynamicFontSizeElement\"");

WriteLiteral(">\n");

#line 133 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"

				if(Model.SuccessfulCompletionEmail)
				{

 
#line default
#line hidden
WriteLiteral("\t\t\t\t\t<span>\n\t\t\t\t\t\tThank you.\n\t\t\t\t\t\t<br /> \n\t\t\t\t\t\tYou have compl" +
"eted the course.\n\t\t\t\t\t</span>\n");

#line 139 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
				}
				else
				{

 
#line default
#line hidden
WriteLiteral("\t\t\t\t\t<span>\n\t\t\t\t\t\tYour completion could not be sent at this time. \n\t\t\t\t\t" +
"\t<br /> \n\t\t\t\t\t\tPlease try again later.\n\t\t\t\t\t</span>\n");

#line 146 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"

				}
			

#line default
#line hidden
WriteLiteral("\t\t\t</div>\n\n\n    \t \t<div");

WriteLiteral("  id=\"printCertificateAreaNonExisting\"");

WriteLiteral(" data-role=\"collapsibleset\"");

WriteLiteral(" data-theme=\"b\"");

WriteLiteral(" data-inset=\"false\"");

WriteLiteral(" class=\"modularPageCollapsibleSet\"");

WriteLiteral("  style=\"padding-top:20px;font-size: 1.2em\"");

WriteLiteral(">\n\t\t\t    <div");

WriteLiteral(" data-role=\"collapsible\"");

WriteLiteral(" data-inset=\"false\"");

WriteLiteral(" data-iconpos=\"right\"");

WriteLiteral(" data-collapsed-icon=\"carat-d\"");

WriteLiteral(" data-expanded-icon=\"carat-u\"");

WriteLiteral(">\n\t\t\t        <h2");

WriteLiteral(" class=\"collapsibleHeading  dynamicFontSizeElement\"");

WriteLiteral(">Print Completion Certificate</h2>\n\t\t\t    \t<div>\n\n\t \t\t\t\t\t<input");

WriteLiteral(" type=\"text\"");

WriteLiteral(" id=\"tbCompletionCertName\"");

WriteLiteral(" class=\"modularPageInput\"");

WriteLiteral(" requiredInput=\"true\"");

WriteLiteral(" placeholder=\"Your Full Name\"");

WriteLiteral(" />\n\n\t\t\t\t\t\t<a");

WriteLiteral(" id=\"liPrintCompletionCertificate\"");

WriteLiteral(" href=\"javascript: onPrintCourseCompletionClick(this);\"");

WriteLiteral(" class=\"linkItems ui-btn ui-icon-none ui-btn-icon-right\"");

WriteLiteral(" style=\"font-size: 1em\"");

WriteLiteral(">Print</a>\n\n\t\t\t\t\t\t<div");

WriteLiteral(" id=\"errorBox\"");

WriteLiteral(" style=\'display:none;color:red;padding:10px;\'");

WriteLiteral("></div>\n\t\t\t    \t</div>\n\t\t\t    </div>\n\t\t\t</div>\n\n\t\t\t<style>\n\t\t\t\th2.coll" +
"apsibleHeading>a, a#liPrintCompletionCertificate.linkItems.ui-btn.ui-icon-none" +
".ui-btn-icon-right\n\t\t\t\t{\n\t\t\t\t\ttext-align:center !important;\n\t\t\t\t}\n\t\t\t\t." +
"modularPageCollapsibleSet>div[data-role=\'collapsible\']>div.ui-collapsible-cont" +
"ent.ui-body-inherit\n\t\t\t\t{\n\t\t\t\t\tbackground: transparent !important;\n\t\t\t\t}\n" +
"\t\t\t\tdiv.ui-collapsible-content.ui-body-inherit\n\t\t\t\t{\n\t\t\t\t\tpadding: 0;\n\t\t" +
"\t\t}\n\n\t\t\t</style>\n\n\t    \t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\t    \t\tsetTimeout(function(){\n\t    \t\t\t$(\"[requiredInput=\'true\']\").change(chec" +
"kRequiredInput);\n\t\t\t\t}, 500);\n\n\t\t\t\tvar onPrintCourseCompletionClick = functio" +
"n(sender) {\n\t    \t\t\tif(!checkAllRequiredInputs()) {\n\t    \t\t\t\tvar error = \'pl" +
"ease fill out the required inputs highlighted in red.\';\n\t\t    \t\t\tshowError(err" +
"or);\n\t\t    \t\t\talert(error);\n\t    \t\t\t\treturn false;\n\t    \t\t\t} else {\n\t    " +
"\t\t\t\thideError();\n\t    \t\t\t}\n\n    \t\t\t\tvar fullName = $(\"#tbCompletionCertN" +
"ame\").val();\n\t    \t\t\tvar href = \'eDivo://PrintCourseCompletionCertificate?Fu" +
"llName=\' + encodeURIComponent(fullName);\n\t    \t\t\twindow.location.href = href;\n\n\t\t\t\t}\n\n\t\t\t\tvar" +
" checkAllRequiredInputs = function() {\n\t    \t\t\t$(\"div.ui-page-active [requiredI" +
"nput=\'true\']\").trigger(\'change\');\n\t    \t\t\tvar numMissingInputs = $(\"div.ui-pa" +
"ge-active .missingRequiredInput\").length;\n\t    \t\t\treturn numMissingInputs <= " +
"0;\n\t\t\t\t}\n\n\t\t\t\tvar checkRequiredInput = function() {\n\t\t    \t\tvar value = $(" +
"this).val();\n\t\t    \t\tif(!value || value.length <= 0) {\n\t\t    \t\t\t$(this).addCl" +
"ass(\'missingRequiredInput\');\n\t\t    \t\t\t$(\'div[labelForId=\"\' + $(this).attr(\'i" +
"d\') + \'\"]\').addClass(\'missingRequiredInputLabel\');\n\t\t    \t\t\tshowError(\'pleas" +
"e fill out the required inputs highlighted in red.\');\n\t\t    \t\t\treturn false;" +
"\n\t\t    \t\t}\n\t    \t\t\t$(this).removeClass(\'missingRequiredInput\');\n\t    \t\t\t$(\'div" +
"[labelForId=\"\' + $(this).attr(\'id\') + \'\"]\').removeClass(\'missingRequiredInput" +
"Label\');\n\t    \t\t\thideError();\n\t\t    \t\treturn true;\n\t\t\t\t}\n\n\t\t\t\tvar showE" +
"rror = function(e) {\n\t\t\t\t\tvar errorBox = $(\'#errorBox\');\n\t\t\t\t\terrorBox.show" +
"();\n\t\t\t\t\terrorBox.html(e);\n\t\t\t\t}\n\n\t\t\t\tvar hideError = function() {\n\t\t\t\t" +
"\tvar errorBox = $(\'#errorBox\');\n\t\t\t\t\terrorBox.hide();\n\t\t\t\t}\n\n\t\t\t\tvar loc" +
"kPrintCompletionCertificateNameField = function() {\n\t\t\t\t\t$(\"#printCertificate" +
"AreaExisting\").show();\n\t\t\t\t\t$(\"#printCertificateAreaNonExisting\").hide();\n\t\t" +
"\t\t\t}\n\n\t\t\t</script>\n\n\t\t\t<div");

WriteLiteral(" style=\"padding-top:20px;\"");

WriteLiteral(" id=\"printCertificateAreaExisting\"");

WriteLiteral(" >\n\t\t\t\t<a");

WriteLiteral(" id=\"liReprintCompletionCertificate\"");

WriteLiteral(" href=\"eDivo://RePrintCompletionCertificate\"");

WriteLiteral(" class=\"  dynamicFontSizeElement linkItems ui-btn ui-icon-none ui-btn-icon-righ" +
"t\"");

WriteLiteral(" style=\"font-size: 1.2em\"");

WriteLiteral(">Print Completion Certificate</a>\n\t\t\t</div>\n\n\n");

#line 227 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
if(Model.CertificateHasPrintedOnce){
  
#line default
#line hidden
WriteLiteral("\t\t\t\t<style>\n\t\t\t\t\t#printCertificateAreaNonExisting\n\t\t\t\t\t{\n\t\t\t\t\t\tdispl" +
"ay:none;\n\t\t\t\t\t}\n\t\t\t\t</style>\n");

#line 233 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
}
else{
  
#line default
#line hidden
WriteLiteral("\t\t\t\t<style>\n\t\t\t\t\t#printCertificateAreaExisting\n\t\t\t\t\t{\n\t\t\t\t\t\tdisplay:no" +
"ne;\n\t\t\t\t\t}\n\t\t\t\t</style>\n");

#line 239 "..\..\WebViews\RazorViews\LearningCourseCompletionResultsView.cshtml"
}

#line default
#line hidden

WriteLiteral("\n\t\t\t<div");

WriteLiteral(" style=\"padding-top:20px;\"");

WriteLiteral(">\n\t\t\t\t<a");

WriteLiteral(" id=\"liResendCompletion\"");

WriteLiteral(" href=\"eDivo://ResendCourseCompletion\"");

WriteLiteral(" class=\"linkItems  dynamicFontSizeElement ui-btn ui-icon-none ui-btn-icon-right\"");

WriteLiteral(" style=\"font-size: 1.2em\"");

WriteLiteral(">Resend Completion Certificate</a>\n\t\t\t</div>\n\n\t\t\t<div");

WriteLiteral(" style=\"padding-top:20px;\"");

WriteLiteral(">\n\t\t\t\t<a");

WriteLiteral(" id=\"liClearApp\"");

WriteLiteral(" targetHref=\"eDivo://ClearAllViewedContent\"");

WriteLiteral(" class=\"liClearAppClass linkItems  dynamicFontSizeElement ui-btn ui-icon-none ui-b" +
"tn-icon-right\"");

WriteLiteral(" style=\"font-size: 1.2em\"");

WriteLiteral(">Reset the course</a>\n\t\t\t</div>\n\n\n\t\t</div>\n\t </div>\n\n</div>\n\n\n</body>\n<" +
"/html>");

        }
    }
    #line default
    #line hidden
}
