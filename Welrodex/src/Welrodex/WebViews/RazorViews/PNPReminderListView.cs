using System;
using System.Collections.Generic;
using WELRODEX.Settings;
using System.CodeDom.Compiler;
using WELRODEX.Forms;

namespace WELRODEX.WebViews.RazorViews
{
	[GeneratedCodeAttribute( "RazorTemplatePreprocessor", "2.6.0.0" )]
	public class PNPReminderListView : PNPReminderListViewBase
	{
		public override void Execute()
		{
WriteLiteral("\n");


WriteLiteral("\n");


WriteLiteral("<html>\n<head>  \n    <script");

WriteAttribute("src", " src=\"", "\"", new Tuple<string, object, bool>[] {
              Tuple.Create<string, object, bool>("", "./jquery/", true)
            , Tuple.Create<string, object, bool>("", WELRODEX.Forms.App.jQueryVersion, false)
            , Tuple.Create<string, object, bool>("", ".js", true)
});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.allowCrossD" +
"omainPages = true;\n        });\n    </script>\n    <script");

WriteAttribute("src", " src=\"", "\"", new Tuple<string, object, bool>[] {
              Tuple.Create<string, object, bool>("", "./jquery/", true)
            , Tuple.Create<string, object, bool>("", WELRODEX.Forms.App.jQueryMobileVersion, false)
            , Tuple.Create<string, object, bool>("", ".js", true)
});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral(" ></script>\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new Tuple<string, object, bool>[] {
              Tuple.Create<string, object, bool>("", "./jquery/css/", true)
            , Tuple.Create<string, object, bool>("", WELRODEX.Forms.App.jQueryMobileVersion, false)
            , Tuple.Create<string, object, bool>("", ".css", true)
});

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n");

	if ( WELRODEX.Forms.App.IncludeJqeryMigrationAgent )
	{
WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", new Tuple<string, object, bool>[] {
              Tuple.Create<string, object, bool>("", "./jquery/", true)
            , Tuple.Create<string, object, bool>("", WELRODEX.Forms.App.jQueryMigrationAgent, false)
            , Tuple.Create<string, object, bool>("", ".js", true)
});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");

	}
WriteLiteral("\n");


	if ( ApplicationSettings.AppType == ApplicationSettings.ApplicationType.eWELRODEX )
	{

WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");


	}
	else if ( ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse )
	{

WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");


	}
WriteLiteral("\n");


	if ( ! String.IsNullOrEmpty( ApplicationSettings.MainCssFile ) )
	{
		string fileName = "." + ApplicationSettings.MainCssFile;

WriteLiteral("\t    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new Tuple<string, object, bool>[] {
              Tuple.Create<string, object, bool>("", fileName, false)
});

WriteLiteral(" > \n");


	}

WriteLiteral("\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\t\t$(document).on('pagechange', function (e) {\n\t\t\tsetButtonHighlights();\n\n\t\t}" +
");\n\t\t \n\n\t\tvar alert = function(e) {\n\t\t\twindow.parent.alert(e);\n\t\t}\n\n\t\tvar setBut" +
"tonHighlights = function()\n\t\t{\n    \t\tvar uiButtons = $(\'.ui-page-active .ui-btn\');\n " +
"   \t\tuiButtons.off();\n            uiButtons.removeClass(\'ui-btn-tap\'); \n\t\t\tuiBut" +
"tons.on(\'touchstart\', function() {\n                $(this).addClass(\'ui-btn-tap\');\n\t" +
"\t\t});\n\t\t\tuiButtons.on(\'touchend touchcancel\', function() {\n                $(this).r" +
"emoveClass(\'ui-btn-tap\');\n\t\t\t});\n\t\t}\n\n\t\tvar showExternalPage = function(pathToPage, do" +
"Reverse) {\n\t\t\tvar transitionType = doReverse == \'none\' ? \'none\' : \'slide\';\n\t\t\t$.mobi" +
"le.changePage(pathToPage, {\n\t\t    \ttransition: transitionType,\n\t\t    \treverse: doRevers" +
"e,\n  \t\t\t\tchangeHash: true,\n\t\t    \treloadPage: true\n\t\t\t});\n\t\t}\n\n\t\tvar baseIntern" +
"alPageUrl = \'\';\n        $(window).load(function () {  \n        \tbaseInternalPageUrl = wi" +
"ndow.location.pathname;\n        });\n\n\t\tvar setGlobalFontSize = function(size) {\n\t\t\t$(\"#fo" +
"ntSizeStyle\").remove();\n\t\t\tvar newStyleElement = $(\"<style id=\'fontSizeStyle\'>.dynamicFon" +
"tSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\");\n\t\t\t$(\'body\').append(new" +
"StyleElement);\n\t\t}\n    </script>\n</head>\n\n<body>\n\n<div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" id=\"addReminderPage\"");

WriteLiteral(" class=\"modularPage fullScreenPage ui-page-theme-b\"");

WriteLiteral(">\n\t <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(">\n\t\t<div");

WriteLiteral(" class=\"modularPageWrapper\"");

WriteLiteral(">\n\n\t\t\t<div> Create Pregnancy Reminder List </div>\n\n\t\t \t<div");

WriteLiteral(" class=\"modularPageInputLabel\"");

WriteLiteral(" labelForId=\"dateReminder\"");

WriteLiteral(">\n\t\t \t\tDate:\n\t\t \t</div>\n\n\t\t \t<input");

WriteLiteral(" type=\"date\"");

WriteLiteral(" id=\"dateReminder\"");

WriteLiteral("  class=\"modularPageInput\"");

WriteLiteral(" requiredInput=\"true\"");

WriteLiteral("/>\n\n\t\t \t<div");

WriteLiteral(" class=\"modularPageInputLabel\"");

WriteLiteral(" labelForId=\"timeReminder\"");

WriteLiteral(">\n\t\t \t\tTime:\n\t\t \t</div>\n\n\t\t \t<input");

WriteLiteral(" type=\"time\"");

WriteLiteral(" id=\"timeReminder\"");

WriteLiteral("  class=\"modularPageInput\"");

WriteLiteral(" requiredInput=\"true\"");

WriteLiteral("/>\n\n\n");


string reminderListId = "f71fc667-919c-4971-af81-00a7b9adca5a";

WriteLiteral("\n\n    \t \t<ul");

WriteLiteral(" id=\"ulAddReminder\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n    \t \t\t<li><a");

WriteLiteral(" id=\"liAddReminder\"");

WriteAttribute("targetHref", " targetHref=\"", "\"", new Tuple<string, object, bool>[] {
              Tuple.Create<string, object, bool>("", "eDivo://CreateAndShowReminderList?ReminderListId=", true)
            , Tuple.Create<string, object, bool>("", reminderListId, false)
            , Tuple.Create<string, object, bool>("", "&TimeStamp=x", true)
});

WriteLiteral(" >Create</a></li>\n    \t \t</ul>\n\t\t</div>\n\t\t\t\n    \t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n    \t\tsetTimeout(function(){\n    \t\t\t$(\"input[requiredInput=\'true\']\").change(che" +
"ckRequiredInput);\n    \t\t\t\n\t    \t\t$(\"#liAddReminder\").on(\'touchstart\', function() {\n\t  " +
"  \t\t\tif(!checkAllRequiredInputs()) {\n\t    \t\t\t\talert(\'please fill all required inputs " +
"highlighted in red.\');\n\t    \t\t\t\treturn false;\n\t    \t\t\t}\n\t    \t\t\tvar href = $(this)." +
"attr(\'targetHref\');\n\t    \t\t\tvar reminderDate = $(\"#dateReminder\").val();\n\t    \t\t\tvar " +
"reminderTime = $(\"#timeReminder\").val();\n\n\t    \t\t\t//date and time type inputs will alw" +
"ays return a utc date according to w3c standards\n\t    \t\t\tvar utcDate = new Date(reminde" +
"rDate + \'T\' + reminderTime + \'Z\');\n\t\t\t\t\tvar utcMs = utcDate.getTime();\n\n\t    \t\t\thref =" +
" href.replace(\'TimeStamp=x\', \'TimeStamp=\' + utcMs);\n\n\t    \t\t\twindow.location.href = hre" +
"f;\n\t\t\t\t});\n\t\t\t}, 500);\n\n\t\t\tvar checkAllRequiredInputs = function() {\n    \t\t\t$(\"inp" +
"ut[requiredInput=\'true\']\").trigger(\'change\');\n    \t\t\tvar numMissingInputs = $(\".missingR" +
"equiredInput\").length;\n    \t\t\treturn numMissingInputs <= 0;\n\t\t\t}\n\n\t\t\tvar checkRequire" +
"dInput = function() {\n\t    \t\tvar value = $(this).val();\n\t    \t\tif(!value || value.length" +
" <= 0) {\n\t    \t\t\t$(this).addClass(\'missingRequiredInput\');\n\t    \t\t\t$(\'div[labelForId=\"" +
"\' + $(this).attr(\'id\') + \'\"]\').addClass(\'missingRequiredInputLabel\');\n\t    \t\t\treturn f" +
"alse;\n\t    \t\t}\n    \t\t\t$(this).removeClass(\'missingRequiredInput\');\n    \t\t\t$(\'div[labe" +
"lForId=\"\' + $(this).attr(\'id\') + \'\"]\').removeClass(\'missingRequiredInputLabel\');\n\t    \t\tre" +
"turn true;\n\t\t\t}\n\n\t\t</script>\n\t </div>\n</div>\n\n</body>\n</html>");

		}

		public PNPReminderListView()
		{
		}
	}
}
