namespace WELRODEX.WebViews.RazorViews
{
    using System;
    using System.Linq;
using WELRODEX.Forms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using WELRODEX.Settings;
    using System.IO;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class LearningCourseCompletionView : LearningCourseCompletionViewBase
    {
        public override void Execute()
        {
WriteLiteral("\n<html>\n<head>  \n    <meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width, initial-scale=1\"");

WriteLiteral(" >\n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)
                                      WELRODEX.Forms.App.jQueryVersion, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.allowCrossDomainPag" +
"es = true;\n        });\n    </script>\n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)
                                           WELRODEX.Forms.App.jQueryMobileVersion, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral(" ></script>\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/css/", true), System.Tuple.Create<string, object, bool>("", (object)
                                    WELRODEX.Forms.App.jQueryMobileVersion, false), System.Tuple.Create<string, object, bool>("", (object)".css", true)});

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n");

        if(WELRODEX.Forms.App.IncludeJqeryMigrationAgent)
        {

WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)"./jquery/", true), System.Tuple.Create<string, object, bool>("", (object)
                                          WELRODEX.Forms.App.jQueryMigrationAgent, false), System.Tuple.Create<string, object, bool>("", (object)".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");

        }

WriteLiteral("\n");

    if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Reference) 
    {

WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");

	} 
    else if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse) 
    {

WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");

	}

WriteLiteral("\n");

     if(!string.IsNullOrEmpty(ApplicationSettings.MainCssFile)) 
    {
	    var theMainStyle = "." + ApplicationSettings.MainCssFile;

WriteLiteral("\t    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (object)theMainStyle, false)});

WriteLiteral(" > \n");

    }

WriteLiteral("\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\t\t$(document).on('pagechange', function (e) {\n\t\t\tsetButtonHighlights();\n\t\t\tresetFo" +
"rm();\n\t\t\tresetSubmitButton();\n\t\t\t$(\".ui-page-active .forcedBackButton\").off();" +
"\n\t\t\t$(\".ui-page-active .forcedBackButton\").on(\'touchstart\', goToMainPage);\n\n " +
"       \t$(\"#liClearApp\").click(function() {\n\n        \t\tvar targetHref = $(this).a" +
"ttr(\"targetHref\");\n\t        \tvar okAction = function() {\n\t        \t\twindow.par" +
"ent.goToDefaultPage();\n\t\t\t\t\twindow.location.href = targetHref;\n\t\t\t\t};\n\n\t     " +
"   \twindow.parent.presentConfirmDialog(\"Are you sure you want to reset the cou" +
"rse?\", \"");

Write(ApplicationSettings.CourseTitle);

WriteLiteral("\", okAction);\n\n\t            return false;\n        \t});\n\t\t});\n\n\t\tvar goToMa" +
"inPage = function() {\n\t\t\tvar fullPath = baseInternalPageUrl + \"#completionPag" +
"e\";\n\t\t\t$.mobile.changePage(fullPath, {\n\t\t    \ttransition: \'slide\',\n\t\t    \treve" +
"rse: true\n\t\t\t});\n\t\t}\n\n\t\tvar alert = function(e) {\n\t\t\twindow.parent.alert(e)" +
";\n\t\t}\n\n\t\tvar setButtonHighlights = function()\n\t\t{\n    \t\tvar uiButtons = $(" +
"\'.ui-page-active .ui-btn\');\n    \t\tuiButtons.off();\n            uiButtons.remo" +
"veClass(\'ui-btn-tap\'); \n\t\t\tuiButtons.on(\'touchstart\', function() {\n           " +
"     $(this).addClass(\'ui-btn-tap\');\n\t\t\t});\n\t\t\tuiButtons.on(\'touchend\', functi" +
"on() {\n                $(this).removeClass(\'ui-btn-tap\');\n\t\t\t});\n\t\t}\n\n\t\tvar" +
" showExternalPage = function(pathToPage, doReverse) {\n\t\t\tvar transitionType = " +
"doReverse == \'none\' ? \'none\' : \'slide\';\n\t\t\t$.mobile.changePage(pathToPage, {\n" +
"\t\t    \ttransition: transitionType,\n\t\t    \treverse: doReverse,\n  \t\t\t\tchangeHa" +
"sh: true,\n\t\t    \treloadPage: true\n\t\t\t});\n\t\t}\n\n\t\tvar baseInternalPageUrl = " +
"\'\';\n        $(window).load(function () {  \n        \tbaseInternalPageUrl = window" +
".location.pathname;\n        });\n\n        var resetSubmitButton = function() {\n\t" +
"\t\t\t$(\"#liSubmit\").removeClass(\'solidButton-light\'); \n\t\t\t$(\"#liSubmit\").html(\'" +
"Submit\');\n\t\t\t$(\"#liSubmit\").addClass(\'solidButton\');\n        }\n\n        var resetF" +
"orm = function() {\n\t\t\t$(\"#tbDODID\").val(\'\'); \n\t\t\t$(\"#tbDODIDConfirm\").val(\'\');\n " +
"   \t\ttry{hideError();} catch(e){}\n        }\n        \t\n\n\t\tvar setGlobalFontSize" +
" = function(size) {\n\t\t\t$(\"#fontSizeStyle\").remove();\n\t\t\tvar newStyleElement =" +
" $(\"<style id=\'fontSizeStyle\'>.dynamicFontSizeElement{-webkit-text-size-adjust: " +
"\" + size + \"%;}</style>\");\n\t\t\t$(\'body\').append(newStyleElement);\n\t\t}\n    </scr" +
"ipt>\n</head>\n<body");

WriteLiteral(" style=\"background-color:#222;width:100%;\"");

WriteLiteral(">\n<div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" id=\"completionPage\"");

WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");

WriteLiteral(">\n\n\t <div");

WriteLiteral(" class=\"modularPageTitle\"");

WriteLiteral("  data-role=\"header\"");

WriteLiteral(" >\n\t\t<p>Complete Course</p>\n\t </div>\n\n\t <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(" style=\'text-align:center\'");

WriteLiteral(">\n\n\t\t<div");

WriteLiteral(" class=\"modularPageWrapper  dynamicFontSizeElement\"");

WriteLiteral(">\n\n\t\t\t<div");

WriteLiteral(" id=\"courseCompletionInstructions\"");

WriteLiteral(">\n\t\t\t\t<b>Sending Completions to FLTMPS:</b>\n\t\t\t\t<ul>\n\t\t\t\t\t<li>\n\t\t\t\t\t\tEnt" +
"er your <b>10-digit DODID number</b> from your Common Access Card (CAC) to ensu" +
"re your completion is correctly posted.\n\t\t\t\t\t</li>\n\t\t\t\t\t<li>\n\t\t\t\t\t\tPlease d" +
"o not alter the email subject line, as this can delay posting of your completi" +
"on.  \n\t\t\t\t\t</li>\n\t\t\t\t\t<li>\n\t\t\t\t\t\tYou will be prompted to select a personal e" +
"mail account associated with your mobile device to send your completion to FLT" +
"MPS. Your device will offer a pop-up screen which identifies available email ac" +
"counts.\n\t\t\t\t\t</li>\n\t\t\t\t\t<li>\n\t\t\t\t\t\tSailors successfully completing training on" +
" the Mobile App can expect completions to be visible in their Electronic Traini" +
"ng Jacket (ETJ) within 2 working days.\n\t\t\t\t\t</li>\n\t\t\t\t\t<li>\n\t\t\t\t\t\tSailors should r" +
"etain course completion e-mails in their mobile device \u2018Sent\u2019 Items folder until" +
" they can verify posting in the ETJ or FLTMPS.\n\t\t\t\t\t</li>\n\t\t\t\t\t<li>\n\t\t\t\t\t\tSailors m" +
"ay also want to forward a copy of their completion notification email to their" +
" supervisor and/or training POC as confirmation of training completion.\n\t\t\t\t" +
"\t</li>\n\n");

     if(WELRODEX.Utilities.WelrodexShared.IsAndroid)
    {

WriteLiteral("\t\t\t\t\t\t<li>\n\t\t\t\t\t\t\tAndroid users who select the Yahoo Mail client to send com" +
"pletion certificate \n\t\t\t\t\t\t\tmay experience an issue with some Android version" +
"s/settings causing your completion certificate attachment to be removed.  \n\t\t" +
"\t\t\t\t\tPlease select another mail client if possible until the issue is resolv" +
"ed.  \n\t\t\t\t\t\t\tIf the SELDENO team finds your submission does not contain the at" +
"tachment, they will contact you to ensure your completion data is captured. \n\t" +
"\t\t\t\t\t</li>\n");

    }

WriteLiteral("\t\t\t\t</ul>\n\t\t\t</div>\n\n\t\t \t<input");

WriteLiteral(" type=\"number\"");

WriteLiteral(" id=\"tbDODID\"");

WriteLiteral(" class=\"modularPageInput passwordInput\"");

WriteLiteral(" requiredInput=\"true\"");

WriteLiteral(" placeholder=\"Your DODID\"");

WriteLiteral(" />\n\n\t\t \t<input");

WriteLiteral(" type=\"number\"");

WriteLiteral(" id=\"tbDODIDConfirm\"");

WriteLiteral(" class=\"modularPageInput passwordInput\"");

WriteLiteral(" requiredInput=\"true\"");

WriteLiteral(" placeholder=\"Confirm DODID\"");

WriteLiteral(" />\n\n\t\t \t\n\n    \t \t<ul");

WriteLiteral(" id=\"ulSubmit\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n    \t \t\t<li><a");

WriteLiteral(" id=\"liSubmit\"");

WriteLiteral(" href=\"javascript: onSubmitClick(this);\"");

WriteLiteral("  class=\"ui-btn ui-corner-all solidButton\"");

WriteLiteral(" style=\"padding-top:15px;margin-left:auto;margin-right:auto;text-align:center;\"");

WriteLiteral(">Submit</a></li>\n    \t \t</ul>\n\n\t\t\t<div");

WriteLiteral(" id=\"errorBox\"");

WriteLiteral(" style=\'display:none;color:red;padding:10px;\'");

WriteLiteral("></div>\n\t\t</div>\n\t\t\t\n\t </div>\n\n    \t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n    \t\tsetTimeout(function(){\n    \t\t\t$(\"[requiredInput=\'true\']\").change(check" +
"RequiredInput);\n    \t\t\t$(\"#tbDODID\").change(checkDODIDInput);\n\t\t\t}, 500);\n\n\t\t\tv" +
"ar onSubmitClick = function(sender) {\n\n    \t\t\tvar DODIDError = checkDODIDInp" +
"ut();\n    \t\t\tif(DODIDError && DODIDError.length > 0) {\n\t    \t\t\tshowError(DODI" +
"DError);\n\t    \t\t\talert(DODIDError);\n    \t\t\t\treturn false;\n    \t\t\t}\n\n    \t" +
"\t\tif(!checkAllRequiredInputs()) {\n    \t\t\t\tvar error = \'please fill out the " +
"required inputs highlighted in red.\';\n\t    \t\t\tshowError(error);\n\t    \t\t\talert(" +
"error);\n    \t\t\t\treturn false;\n    \t\t\t} else {\n    \t\t\t\thideError();\n    \t" +
"\t\t}\n\n    \t\t\t//make sure the dodids match\n\t    \t\tvar DODID = $(\"#tbDODID\").va" +
"l();\n\t    \t\tvar matchingDODID = $(\"#tbDODIDConfirm\").val();\n\t    \t\tif(DODID.value" +
"Of() != matchingDODID.valueOf()) {\n    \t\t\t\tvar error = \'The DODIDs entered d" +
"o not match.\';\n\t    \t\t\tshowError(error);\n\t    \t\t\talert(error);\n    \t\t\t\treturn" +
" false;\n\t    \t\t} else {\n    \t\t\t\thideError();\n    \t\t\t}\n\n    \t\t\t//only acti" +
"vate if higher ups decide its best to send completion through a web service r" +
"ather than through mail controller\n\t    \t\t//var confirmationEmail = $(\"#tbEma" +
"il\").val();\n\n\t\t\t\tsetStyleToLoading($(\'#liSubmit\'));\n\n\t\t\t\t//timeout to give tim" +
"e for the button to go into submitting state\n\t\t\t\tsetTimeout(function() {\n\t   " +
" \t\t\tvar href = \'eDivo://SendCourseCompletion?DODID=\' + DODID + \'&ConfirmationEm" +
"ail=\';\n\n\t    \t\t\twindow.location.href = href;\n    \t\t\t}, 200);\n\t\t\t}\n\n\n\t\t\tvar s" +
"etStyleToLoading = function(sender) {\n\t\t\t\tsender = $(sender);\n\t\t\t\tsender.remo" +
"veClass(\'solidButton\'); //if we don\'t do this the backgrounf color will never ch" +
"ange\n\t\t\t\tsender.html(\'Submitting....\');\n\t\t\t\tsender.addClass(\'solidButton-light" +
"\');\n\t\t\t}\n\n\t\t\tvar checkAllRequiredInputs = function() {\n    \t\t\t$(\"div.ui-page" +
"-active [requiredInput=\'true\']\").trigger(\'change\');\n    \t\t\tvar numMissingInput" +
"s = $(\"div.ui-page-active .missingRequiredInput\").length;\n    \t\t\treturn numMis" +
"singInputs <= 0;\n\t\t\t}\n\n\t\t\tvar checkRequiredInput = function() {\n\t    \t\tvar va" +
"lue = $(this).val();\n\t    \t\tif(!value || value.length <= 0) {\n\t    \t\t\t$(this)" +
".addClass(\'missingRequiredInput\');\n\t    \t\t\t$(\'div[labelForId=\"\' + $(this)." +
"attr(\'id\') + \'\"]\').addClass(\'missingRequiredInputLabel\');\n\t    \t\t\tshowError(" +
"\'please fill out the required inputs highlighted in red.\');\n\t    \t\t\treturn fa" +
"lse;\n\t    \t\t}\n    \t\t\t$(this).removeClass(\'missingRequiredInput\');\n    \t\t\t$(\'di" +
"v[labelForId=\"\' + $(this).attr(\'id\') + \'\"]\').removeClass(\'missingRequiredInpu" +
"tLabel\');\n    \t\t\thideError();\n\t    \t\treturn true;\n\t\t\t}\n\n\t\t\tvar checkDODIDInpu" +
"t = function() {\n\t    \t\tvar value = $(\"#tbDODID\").val();\n\t    \t\tvar integerRege" +
"x = /^\\d+$/;\n\t    \t\tif(!integerRegex.test(value)) {\n\t    \t\t\t$(\"#tbDODID\").addClas" +
"s(\'missingRequiredInput\');\n\t    \t\t\t$(\'div[labelForId=\"\' + $(\"#tbDODID\").attr(\'id\')" +
" + \'\"]\').addClass(\'missingRequiredInputLabel\');\n\t    \t\t\tvar error = \'The DODID " +
"can only contain digits.\';\n\t    \t\t\tshowError(error);\n\t    \t\t\treturn error;\n\t    \t" +
"\t}\n\n\t    \t\tif(!value || value.length < 10 || value.length > 10) {\n\t    \t\t\t$(\"#t" +
"bDODID\").addClass(\'missingRequiredInput\');\n\t    \t\t\t$(\'div[labelForId=\"\' + $(\"#tbD" +
"ODID\").attr(\'id\') + \'\"]\').addClass(\'missingRequiredInputLabel\');\n\t    \t\t\tvar er" +
"ror = \'The DODID cannot be less or greater than 10 digits.\';\n\t    \t\t\tshowError(er" +
"ror);\n\t    \t\t\treturn error;\n\t    \t\t}\n\n    \t\t\t$(\"#tbDODID\").removeClass(\'missingR" +
"equiredInput\');\n    \t\t\t$(\'div[labelForId=\"\' + $(\"#tbDODID\").attr(\'id\') + \'\"]\').removeC" +
"lass(\'missingRequiredInputLabel\');\n    \t\t\thideError();\n\t    \t\treturn null;\n\t\t\t}\n\n" +
"\t\t\tvar showError = function(e) {\n\t\t\t\tvar errorBox = $(\'#errorBox\');\n\t\t\t\terrorBox.s" +
"how();\n\t\t\t\terrorBox.html(e);\n\t\t\t}\n\n\t\t\tvar hideError = function() {\n\t\t\t\tvar errorB" +
"ox = $(\'#errorBox\');\n\t\t\t\terrorBox.hide();\n\t\t\t}\n\n\n\t\t</script>\n</div>\n\n</body>\n</htm" +
"l>");

        }
    }
}
#pragma warning restore 1591
