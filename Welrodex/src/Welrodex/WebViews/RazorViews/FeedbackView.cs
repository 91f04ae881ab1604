namespace WELRODEX.WebViews.RazorViews
{
	using System;
	using WELRODEX.Forms;
	using WELRODEX.Settings;
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
	public class FeedbackView : FeedbackViewBase
	{
public bool Model {get;set;}

public override void Execute()
{
WriteLiteral("\n");

WriteLiteral("<html>\n<head>  \n    <meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width, initial-scale=1\"");

WriteLiteral(" >\n    <script");

WriteAttribute("src", " src=\"", "\"", new Tuple<string, object, bool>[] {
	Tuple.Create<string, object, bool>("", "./jquery/", true),
	Tuple.Create<string, object, bool>("", App.jQueryVersion, false),
	Tuple.Create<string, object, bool>("", ".js", true) });

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile." +
"allowCrossDomainPages = true;\n        });\n    </script>\n    <script");

WriteAttribute("src", " src=\"", "\"", new Tuple<string, object, bool>[] {
	Tuple.Create<string, object, bool>("", "./jquery/", true),
	Tuple.Create<string, object, bool>("", App.jQueryMobileVersion, false),
	Tuple.Create<string, object, bool>("", ".js", true) });

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral(" ></script>\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new Tuple<string, object, bool>[] {
	Tuple.Create<string, object, bool>("", "./jquery/css/", true),
	Tuple.Create<string, object, bool>("", App.jQueryMobileVersion, false),
	Tuple.Create<string, object, bool>("", ".css", true) });

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n");

            
            #line 23 "..\..\WebViews\RazorViews\FeedbackView.cshtml"
	if(App.IncludeJqeryMigrationAgent) 
	{
	
            
            #line default
            #line hidden
WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", new Tuple<string, object, bool>[] {
	Tuple.Create<string, object, bool>("", "./jquery/", true),
	Tuple.Create<string, object, bool>("", App.jQueryMigrationAgent, false),
	Tuple.Create<string, object, bool>("", ".js", true) });

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");

            
            #line 26 "..\..\WebViews\RazorViews\FeedbackView.cshtml"
	}
	
            
            #line default
            #line hidden
WriteLiteral("\n\n");

            
            #line 29 "..\..\WebViews\RazorViews\FeedbackView.cshtml"
	if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Reference) 
	{
	
            
            #line default
            #line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");

            
            #line 31 "..\..\WebViews\RazorViews\FeedbackView.cshtml"
	} 
	else if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse)
	{
	
            
            #line default
            #line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");

            
            #line 34 "..\..\WebViews\RazorViews\FeedbackView.cshtml"
	} 


            
            #line default
            #line hidden
WriteLiteral("\n");

            
            #line 37 "..\..\WebViews\RazorViews\FeedbackView.cshtml"
   	if(!string.IsNullOrEmpty(ApplicationSettings.MainCssFile))
   	{
   		var mainCssPath = "." + ApplicationSettings.MainCssFile;
		
            
            #line default
            #line hidden
WriteLiteral("\t    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new Tuple<string, object, bool>[] {
	Tuple.Create<string, object, bool>("", mainCssPath, false) });

WriteLiteral(" > \n");

            
            #line 40 "..\..\WebViews\RazorViews\FeedbackView.cshtml"
   	}
	
            
            #line default
            #line hidden
WriteLiteral("\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n     \n\t   $.event.special.tap.emitTapOnTaphold = false;\n\n\t\t$(document).on(\'pagecha" +
"nge\', function (e) {\n\t\t\tsetButtonHighlights();\n\t\t\tresetFeedbackForm();\n\t\t\t$(\".ui" +
"-page-active .forcedBackButton\").off();\n\t\t\t$(\".ui-page-active .forcedBackButton\")" +
".on(\'touchstart\', goToMainPage);\n\t\t});\n\n\t\tvar goToMainPage = function() {\n\t\t\tvar fu" +
"llPath = baseInternalPageUrl + \"#feedbackPage\";\n\t\t\t$.mobile.changePage(fullPath, {" +
"\n\t\t    \ttransition: \'slide\',\n\t\t    \treverse: true\n\t\t\t});\n\t\t}\n\n\t\tvar alert = fun" +
"ction(e) {\n\t\t\twindow.parent.alert(e);\n\t\t}\n\n        function presentConfirmDialog(messa" +
"ge, title, onOk, hideCancel) {\n            window.parent.presentConfirmDialog(message, title, onOk, hideCancel);\n" +
"        }\n\n\t\tvar setButtonHighlights = functi" +
"on()\n\t\t{\n    \t\tvar uiButtons = $(\'.ui-page-active .ui-btn\');\n    \t\tuiBu" +
"ttons.off();\n            uiButtons.removeClass(\'ui-btn-tap\'); \n\t\t\tuiButtons.on(\'touchstart" +
"\', function() {\n                $(this).addClass(\'ui-btn-tap\');\n\t\t\t});\n\t\t\tuiButtons.on(" +
"\'touchend\', function() {\n                $(this).removeClass(\'ui-btn-tap\');\n\t\t\t});\n\t\t}\n\n\t\tvar s" +
"howExternalPage = function(pathToPage, doReverse) {\n\t\t\tvar transitionType = doReverse =" +
"= \'none\' ? \'none\' : \'slide\';\n\t\t\t$.mobile.changePage(pathToPage, {\n\t\t    \ttransition: tran" +
"sitionType,\n\t\t    \treverse: doReverse,\n  \t\t\t\tchangeHash: true,\n\t\t    \treloadPage: true" +
"\n\t\t\t});\n\t\t}\n\n\t\tvar baseInternalPageUrl = \'\';\n        $(window).load(function () {  \n   " +
"     \tbaseInternalPageUrl = window.location.pathname;\n        });\n\n        var resetFeedbackF" +
"orm = function() {\n\t\t\t$(\"#liAddFeedback\").removeClass(\'solidButton-light\'); \n\t\t\t$(\"#liAddFee" +
"dback\").html(\'Submit\');\n\t\t\t$(\"#liAddFeedback\").addClass(\'solidButton\');\n\n\t\t\t$(\"#nameFee" +
"dback\").val(\"\");\n\t\t\t$(\"#emailFeedback\").val(\"\");\n\t\t\t$(\"#titleFeedback\").val(\"\");\n\t\t\t$(\"" +
"#descriptionFeedback\").val(\"\");\n        }\n        \t\n\n\t\tvar setGlobalFontSize = function(" +
"size) {\n\t\t\t$(\"#fontSizeStyle\").remove();\n\t\t\tvar newStyleElement = $(\"<style id=\'fontSize" +
"Style\'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\");\n\t\t\t$(\'" +
"body\').append(newStyleElement);\n\t\t}\n    </script>\n</head>\n<body");

WriteLiteral(" style=\"background-color:#222;width:100%;\"");

WriteLiteral(">\n<div");

WriteLiteral(" data-role=\"page\"");

WriteLiteral(" id=\"feedbackPage\"");

WriteLiteral(" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\"");

WriteLiteral(">\n\n\t\n\t <div");

WriteLiteral(" class=\"modularPageTitle\"");

WriteLiteral("  data-role=\"header\"");

WriteLiteral(" >\n");

            
            #line 107 "..\..\WebViews\RazorViews\FeedbackView.cshtml"
 if(!Model) { 
	
            
            #line default
            #line hidden
WriteLiteral("\t \t\t<a");

WriteLiteral(" href=\"javascript:goToMainPage();\"");

WriteLiteral(" role=\"button\"");

WriteLiteral(" class=\"forcedBackButton ui-btn ui-corner-all ui-shadow ui-btn-left ui-toolbar-back-" +
"btn ui-icon-carat-l ui-btn-icon-left\"");

WriteLiteral(" >Back</a>\n");

            
            #line 109 "..\..\WebViews\RazorViews\FeedbackView.cshtml"
	} 
	
            
            #line default
            #line hidden
WriteLiteral("\t\t<p>Feedback</p>\n\t </div>\n\n\t <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(" style=\'text-align:center\'");

WriteLiteral(">\n\n\t\t<div");

WriteLiteral(" class=\"modularPageWrapper\"");

WriteLiteral(">\n\n\t\t \t<input");

WriteLiteral(" type=\"text\"");

WriteLiteral(" id=\"nameFeedback\"");

WriteLiteral(" class=\"modularPageInput\"");

WriteLiteral("  placeholder=\"Your Name\"");

WriteLiteral(" />\n\n\t\t \t<input");

WriteLiteral(" type=\"email\"");

WriteLiteral(" id=\"emailFeedback\"");

WriteLiteral(" class=\"modularPageInput\"");

WriteLiteral(" requiredInput=\"true\"");

WriteLiteral(" placeholder=\"Email address\"");

WriteLiteral(" />\n\n\t\t \t<input");

WriteLiteral(" type=\"text\"");

WriteLiteral(" id=\"titleFeedback\"");

WriteLiteral(" class=\"modularPageInput\"");

WriteLiteral(" requiredInput=\"true\"");

WriteLiteral(" placeholder=\"Subject\"");

WriteLiteral(" />\n\n\t\t \t<select");

WriteLiteral(" id=\"categorySelect\"");

WriteLiteral(">\n\t\t \t\t<option");

WriteLiteral(" value=\"\"");

WriteLiteral(">Updating. Please wait....</option>\n\t\t \t</select>\n\n\t\t\t<textarea");

WriteLiteral(" id=\"descriptionFeedback\"");

WriteLiteral(" data-autogrow=\"false\"");

WriteLiteral(" requiredInput=\"true\"");

WriteLiteral(" class=\"modularPageInput\"");

WriteLiteral("  style=\'padding-top:20px;height:25%;\'");

WriteLiteral(" placeholder=\"Type questions/comments here.\"");

WriteLiteral("></textarea>\n\n\t\t\t<div");

WriteLiteral(" id=\"errorBox\"");

WriteLiteral(" style=\'display:none;color:red;\'");

WriteLiteral("></div>\n\n    \t \t<ul");

WriteLiteral(" id=\"ulAddFeedback\"");

WriteLiteral(" data-role=\"listview\"");

WriteLiteral(" data-inset=\"true\"");

WriteLiteral(">\n    \t \t\t<li><a");

WriteLiteral(" id=\"liAddFeedback\"");

WriteLiteral(" href=\"javascript: onFeedbackSubmitClick(this);\"");

WriteLiteral("  class=\"ui-btn ui-corner-all solidButton\"");

WriteLiteral(" style=\"padding-top:15px;margin-left:auto;margin-right:auto;text-align:center;\"");

WriteLiteral(">Submit</a></li>\n    \t \t</ul>\n\t\t</div>\n\t\t\t\n\t </div>\n\n    \t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\n    \t\tsetTimeout(function(){\n" +
"    \t\t\t$(\"[requiredInput='true']\").change(checkRequiredInput);\n" +
"    \t\t\t$(\"#emailFeedback\").change(checkEmailField);\n" +
"\t\t\t}, 500);\n\n" +
"\t\t\tsetTimeout(function() {\n" +
"\t\t\t\twindow.location.href = \"talraFen://RequestZendeskFeedbackCategories\";\n" +
"\t\t\t}, 600);\n\n" +
"\t\t\tvar testData;\n" +
"    \t\tvar buildFeedbackOptions = function(optionsData) {\n" +
"    \t\t\ttry{\n" +
"\t    \t\t\tvar options = optionsData.ticket_field.custom_field_options;\n" +
"\t    \t\t\tif(options.length <= 0) {\n" +
"\t    \t\t\t\tthrow new Error();\n" +
"\t    \t\t\t}\n\n" +
"\t    \t\t\t$(\"#categorySelect\").empty();\n" +
"    \t\t\t\tvar defaultOption = $(\"<option value='' id='-1'>Select a Category</option>\");\n" +
"    \t\t\t\t$(\"#categorySelect\").append(defaultOption);\n\n" +
"\t    \t\t\tfor(var i = 0; i < options.length; i++) {\n" +
"\t    \t\t\t\tvar option = options[i];\n" +
"\t    \t\t\t\toption = $(\"<option value='\" + option.value + \"' id='\" + option.id + \"'>\" + option.name + \"</option>\");\n" +
"\t    \t\t\t\t$(\"#categorySelect\").append(option);\n" +
"\t    \t\t\t}\n\n" +
"\t    \t\t\t$(\"#categorySelect\").selectmenu(\"refresh\", true);\n" +
"    \t\t\t} catch(e) {\n" +
"    \t\t\t\t$(\"#categorySelect\").empty().hide();\n" +
"    \t\t\t}\n" +
"    \t\t}\n\n" +
"\t\t\tvar onFeedbackSubmitClick = function(sender) {\n\n" +
"    \t\t\tif(!checkAllRequiredInputs()) {\n" +
"    \t\t\t\tvar error = 'please fill out the required inputs highlighted in red.';\n" +
"\t    \t\t\tshowError(error);\n" +
"\t    \t\t\tpresentConfirmDialog(error, \"Validation Error\");\n" +
"    \t\t\t\treturn false;\n" +
"    \t\t\t} else {\n" +
"    \t\t\t\thideError();\n" +
"    \t\t\t}\n\n" +
"    \t\t\tif(!checkEmailField()) {\n" +
"    \t\t\t\tvar error = 'please enter a valid email address.';\n" +
"\t    \t\t\tshowError(error);\n" +
"                    presentConfirmDialog(error, \"Validation Error\");\n" +
"    \t\t\t\treturn false;\n" +
"    \t\t\t} else {\n" +
"    \t\t\t\thideError();\n" +
"    \t\t\t}\n\n" +
"\t\t\t\tsetFeedbackStyleToLoading($('#liAddFeedback'));\n\n" +
"\t\t\t\t//timeout to give time for the button to go into submitting state\n" +
"\t\t\t\tsetTimeout(function() {\n\n" +
"\t    \t\t\tvar feedbackTitle = $(\"#titleFeedback\").val();\n" +
"\t    \t\t\tvar feedbackDescription = $(\"#descriptionFeedback\").val();\n" +
"\t    \t\t\tvar feedbackName = $(\"#nameFeedback\").val();\n" +
"\t    \t\t\tvar feedbackEmail = $(\"#emailFeedback\").val();\n" +
"\t    \t\t\tvar feedbackCategory = $(\"#categorySelect\").val();\n\n" +
"\t    \t\t\tvar href = 'talraFen://AddFeedback?Name=' + encodeURIComponent(feedbackName) + '&Email=' + encodeURIComponent(feedbackEmail) + '&Title=' + encodeURIComponent(feedbackTitle) + '&Description=' + encodeURIComponent(feedbackDescription) + '&Category=' + encodeURIComponent(feedbackCategory);\n\n" +
"\t    \t\t\twindow.location.href = href;\n" +
"    \t\t\t}, 200);\n" +
"\t\t\t}\n\n\n" +
"\t\t\tvar setFeedbackStyleToLoading = function(sender) {\n" +
"\t\t\t\tsender = $(sender);\n" +
"\t\t\t\tsender.removeClass('solidButton'); //if we don't do this the backgrounf color will never change\n" +
"\t\t\t\tsender.html('Submitting....');\n" +
"\t\t\t\tsender.addClass('solidButton-light');\n" +
"\t\t\t}\n\n" +
"\t\t\tvar setFeedbackStyleToNormal = function(sender) {\n" +
"\t            sender = $(sender);\n" +
"\t            sender.removeClass('solidButton-light'); \n" +
"\t            sender.html('Submit');\n" +
"\t            sender.addClass('solidButton');\n" +
"\t        }\t\n\n" +
"\t\t\tvar checkAllRequiredInputs = function() {\n" +
"    \t\t\t$(\"[requiredInput='true']\").trigger('change');\n" +
"    \t\t\tvar numMissingInputs = $(\".missingRequiredInput\").length;\n" +
"    \t\t\treturn numMissingInputs <= 0;\n" +
"\t\t\t}\n\n" +
"\t\t\tvar checkRequiredInput = function() {\n" +
"\t    \t\tvar value = $(this).val();\n" +
"\t    \t\tif(!value || value.length <= 0) {\n" +
"\t    \t\t\t$(this).addClass('missingRequiredInput');\n" +
"\t    \t\t\t$('div[labelForId=\"' + $(this).attr('id') + '\"]').addClass('missingRequiredInputLabel');\n" +
"\t    \t\t\tshowError('please fill out the required inputs highlighted in red.');\n" +
"\t    \t\t\treturn false;\n" +
"\t    \t\t}\n" +
"    \t\t\t$(this).removeClass('missingRequiredInput');\n" +
"    \t\t\t$('div[labelForId=\"' + $(this).attr('id') + '\"]').removeClass('missingRequiredInputLabel');\n" +
"    \t\t\thideError();\n" +
"\t    \t\treturn true;\n" +
"\t\t\t}\n" +
"\t\t\t \n" +
"\t\t\tvar checkEmailField = function() {\n" +
"\t    \t\tvar value = $(\"#emailFeedback\").val();\n" +
"\t    \t\tvar emailRegex = /^([\\w-]+(?:\\.[\\w-]+)*)");
            
            #line 181 "..\..\WebViews\RazorViews\FeedbackView.cshtml"
                         Write('@');

            
            #line default
            #line hidden
WriteLiteral("((?:[\\w-]+\\.)*\\w[\\w-]{0,66})\\.([a-z]{2,6}(?:\\.[a-z]{2})?)$/i;;\n" +
"\t    \t\tif(!emailRegex.test(value)) {\n" +
"\t    \t\t\t$(\"#emailFeedback\").addClass('missingRequiredInput');\n" +
"\t    \t\t\t$('div[labelForId=\"' + $(\"#emailFeedback\").attr('id') + '\"]').addClass('missingRequiredInputLabel');\n" +
"\t    \t\t\tvar error = 'please enter a valid email address.';\n" +
"\t    \t\t\tshowError(error);\n" +
"\t    \t\t\treturn false;\n" +
"\t    \t\t}\n" +
"\t    \t\treturn true;\n" +
"\t\t\t}\n\n" +
"\t\t\tvar showError = function(e) {\n" +
"\t\t\t\tvar errorBox = $('#errorBox');\n" +
"\t\t\t\terrorBox.show();\n" +
"\t\t\t\terrorBox.html(e);\n" +
"\t\t\t}\n\n" +
"\t\t\tvar hideError = function() {\n" +
"\t\t\t\tvar errorBox = $('#errorBox');\n" +
"\t\t\t\terrorBox.hide();\n" +
"\t\t\t}\n\n\n" +
"\t\t</script>\n</div>\n\n</body>\n</html>");

        }
	}
}
