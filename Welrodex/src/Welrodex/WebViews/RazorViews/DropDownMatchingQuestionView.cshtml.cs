using System;
using WELRODEX.Data.Models;
using WELRODEX.Settings;
using System.Collections.Generic;
using WELRODEX.Utilities;
using System.IO;
using WELRODEX.Forms;
using System.Linq;
using WELRODEX.Constants;
namespace WELRODEX.WebViews.RazorViews
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class DropDownMatchingQuestionView : DropDownMatchingQuestionViewBase
    {
        public WELRODEX.Data.Models.QuestionnaireQuestion Model { get; set; }

        public override void Execute()
        {
            WriteLiteral("\n");

 
// Populate useful values
string questionnaireName = Model.questionnaire.QuestionnaireName;
int currentQuestionNumber = Model.questionPosition;
int totalNumberOfQuestions = Model.totalQuestions;
string currentQuestionPage = "Question " + currentQuestionNumber + " of " + totalNumberOfQuestions;
string nextDestination = string.Empty;

string pageId = "questionPage" + Model.question.QuestionId;
string previousButtonStyle = Model.questionPosition == 1 || Model.questionnaire.QuestionnairePreventBackwardNavigation ? "display:none;" : "";
string nextButtonText = Model.questionPosition == Model.totalQuestions ? "Finish" : "Next";
string previousButtonDestination = "talraFen://LoadQuestionPage?QuestionnaireId=" + Model.questionnaire.QuestionnaireId 
 + "&QuestionPlace=" + (currentQuestionNumber - 1) + "&NumQuestions=" + totalNumberOfQuestions + "&QuestionsSignature=" + Model.questionsSignature + Model.question.QuestionId + "::";

string indicatorDestination = "talraFen://LoadQuestionPage?QuestionnaireId=" + Model.questionnaire.QuestionnaireId
+ "&QuestionPlace=x&NumQuestions=" + totalNumberOfQuestions + "&QuestionsSignature=" + Model.questionsSignature + Model.question.QuestionId + "::";

WriteLiteral("\n\n");

 if(Model.IsLastQuestion)
{ 

    nextDestination = "talraFen://LoadQuestionnaireResultPage?QuestionnaireId=" + Model.questionnaire.QuestionnaireId;
} 
else
{ 
    nextDestination = "talraFen://LoadQuestionPage?QuestionnaireId=" + Model.questionnaire.QuestionnaireId
    + "&QuestionPlace=" + (currentQuestionNumber + 1) + "&NumQuestions=" + (totalNumberOfQuestions) + "&QuestionsSignature=" + Model.questionsSignature + Model.question.QuestionId + "::";
}

WriteLiteral("\n\n<html>\n<head>  \n    <meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width, initial-scale=1\"");

WriteLiteral(" >\n\n    <script");

WriteAttribute("src", " src=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", "./jquery/", true)
, System.Tuple.Create<string, object, bool>("", WELRODEX.Forms.App.jQueryVersion, false)
, System.Tuple.Create<string, object, bool>("", ".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.allowCrossDomainPages = true;\n        });\n    </script>\n    <script");

WriteAttribute("src", " src=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", "./jquery/", true)
, System.Tuple.Create<string, object, bool>("", WELRODEX.Forms.App.jQueryMobileVersion, false)
, System.Tuple.Create<string, object, bool>("", ".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral(" ></script>\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", "./jquery/css/", true)
, System.Tuple.Create<string, object, bool>("", WELRODEX.Forms.App.jQueryMobileVersion, false)
, System.Tuple.Create<string, object, bool>("", ".css", true)});

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n");
 if (WELRODEX.Forms.App.IncludeJqeryMigrationAgent) { 
        WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", "./jquery/", true)
, System.Tuple.Create<string, object, bool>("", WELRODEX.Forms.App.jQueryMigrationAgent, false)
, System.Tuple.Create<string, object, bool>("", ".js", true)});

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");
 } 
WriteLiteral("\n");
 if(WELRODEX.Settings.ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Reference)
       {
    WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");
       }
       else if (ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse)
       { 
    WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");
 } 
WriteLiteral("\n");

 if (!string.IsNullOrEmpty(ApplicationSettings.MainCssFile))
 { 
	    WriteLiteral("\t    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", "." + ApplicationSettings.MainCssFile, false)});

WriteLiteral(" > \n");
 } 
WriteLiteral("\n    <style>\n        div.ui-page-active, #contentFrame\n        {\n            min-height: 100% !important;\n            height: 100% !important;\n            position:absolute;\n            top:0;\n            bottom:0;\n            left:0;\n            right:0;\n        }\n\n    </style>\n        \n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("> \n\t\tvar setQuestionnaireButtonHighlights = function()\n\t\t{\n    \t\tvar uiButtons = $(\'.questionnaireUiButton, #numQuestionsSelect-button\');\n    \t\tuiButtons.off(); \n            uiButtons.removeClass(\'questionnaireUiButton_tap\'); \n\t\t\tuiButtons.on(\'touchstart\', function() {\n                $(this).addClass(\'questionnaireUiButton_tap\');\n\t\t\t});\n\t\t\tuiButtons.on(\'touchend touchcancel\', function() {\n                $(this).removeClass(\'questionnaireUiButton_tap\');\n\t\t\t});\n\t\t}\n\n\t\tvar navigationBlocked = true;\n       function navigationIsBlocked()\n       {\n       \t\treturn navigationBlocked;\n       }\n\n\n\t\tvar setGlobalFontSize = function(size) {\n\t\t\t$(\"#fontSizeStyle\").remove();\n\t\t\tvar newStyleElement = $(\"<style id=\'fontSizeStyle\'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\");\n\t\t\t$(\'body\').append(newStyleElement);\n\t\t}\n    </script>\n\n</head>\n<body");

WriteLiteral(" id=\"documentBody\"");

WriteLiteral(" style=\"background-color:#222;width:100%;\"");

WriteLiteral(">\n\n");

 var pageClass = "fullScreenPage"; if (ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse){ pageClass += "-dark";} 
WriteLiteral("\n<div");

WriteLiteral(" data-role=\"page\"");

WriteAttribute("id", " id=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", pageId, false)});

WriteAttribute("class", " class=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", pageClass, false)
, System.Tuple.Create<string, object, bool>(" ", "ui-page-theme-c", true)});

WriteLiteral(" >\n    <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(">\n    \t\n    \t<div");

WriteLiteral("  id=\"questionnaireWrapper\"");

WriteLiteral(">\n\t    \t<div");

WriteLiteral(" id=\"navigationBlocker\"");

WriteLiteral("></div>\n\t    \t<div");

WriteLiteral(" id=\"breadcrumbNavigationBlocker\"");

WriteLiteral("></div>\n");


WriteLiteral("\n\t\t\t<div");

WriteLiteral(" id=\"questionnaireHeader\"");

WriteLiteral(">\n\n");

 if(WELRODEX.Settings.ApplicationSettings.AppType != ApplicationSettings.ApplicationType.LearningCourse)
{

WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" id=\"questionnaireTitle\"");

WriteLiteral(">");

Write(questionnaireName);

WriteLiteral("</div>\n");

}

WriteLiteral("\n");

 if(Model.questionnaire.QuestionnairePreventBackwardNavigation)
{

WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" id=\"questionPlaceTitle\"");

WriteLiteral(">");

Write(currentQuestionPage);

WriteLiteral("</div>\n");

} else {

WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" id=\"questionPlaceTitle\"");

WriteLiteral(">\n\t\t\t\t\t\t#:\n");


 for(var i = 1; i <= totalNumberOfQuestions; i++) { 
WriteLiteral("\t\t\t\t\t\t\t<a");

WriteLiteral(" class=\"questionnaireQuestionNumberIndicator\"");

WriteAttribute("active", " active=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", (i == currentQuestionNumber).ToString(), false)});

WriteAttribute("cachedHref", " cachedHref=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", indicatorDestination, false)});

WriteAttribute("position", " position=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", i, false)});

WriteLiteral(">");

Write(i);

WriteLiteral("</a>\n");

            }

WriteLiteral("\t\t\t\t\t</div>\n");


WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" class=\"questionnaireBlankSpace\"");

WriteLiteral(" />\n");

}

WriteLiteral("\n\t\t\t</div>\n\n");

 if (!string.IsNullOrEmpty(Model.question.QuestionImage))
 { 
 WriteLiteral("                    <div");

WriteLiteral(" id=\"questionnaireDiagram\"");

WriteLiteral(">\n                        <a");

WriteLiteral(" class=\"ui-btn ui-corner-all ui-shadow ui-btn-inline\"");

WriteLiteral(">\n                            <img");

WriteLiteral(" id=\"questionDiagramImage\"");

WriteAttribute("src", " src=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", Model.question.QuestionImageFullPath, false)});

WriteLiteral(" />\n                        </a>\n                    </div>\n");
 
 } 

WriteLiteral("\n\n\t    \t<fieldset");

WriteLiteral(" data-role=\"controlgroup\"");

WriteLiteral(" id=\"answersFieldSet\"");

WriteLiteral("> \n\t\t\t    <legend>");

WriteLiteral(Model.question.QuestionText);

WriteLiteral("</legend>\n\n");


var qaPairs = new List<KeyValuePair<string, string>>();
var colAnswers = new List<KeyValuePair<string, string>>();
foreach(MatchingQuestionChoice pair in Model.question.MatchingQuestionChoices)
{
    qaPairs.Add(new KeyValuePair<string, string>(pair.MatchingQuestionChoiceId.ToString(), pair.MatchingQuestionChoiceText));
    colAnswers.Add(new KeyValuePair<string, string>(pair.MatchingQuestionChoiceId.ToString(), pair.MatchingQuestionChoiceAnswer));
}

WriteLiteral("\t\t\t\t\t<script>\n\t\t\t\t\t\t//mapping have to happen before we shuffle our answers or our options to mantain references\n\t\t\t\t\t\t//we\'ll use this array later on to \'member our values when we rebuild all options\n\t\t\t\t\t\tvar valuesArray = [];\n\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\t\t\t\t\t</script>\n");


 for (int i = 0; i < qaPairs.Count; i++) {
 	var questionText = WelrodexShared.HtmlDecode(qaPairs[i].Value);
 	var answerText = WelrodexShared.HtmlDecode(colAnswers[i].Value);
 WriteLiteral("\t\t\t    \t\t<script>\n\t\t\t\t    \t\tif(window.parent.questionnaireAnswersText[");

 Write(currentQuestionNumber);

 WriteLiteral("] == null)\n\t\t\t\t    \t\t\twindow.parent.questionnaireAnswersText[");

 Write(currentQuestionNumber);

 WriteLiteral("] = [];\n\n\t\t\t\t    \t\tif(window.parent.questionnaireChoicesTexts[");

 Write(currentQuestionNumber);

 WriteLiteral("] == null)\n\t\t\t\t    \t\t\twindow.parent.questionnaireChoicesTexts[");

 Write(currentQuestionNumber);

 WriteLiteral("] = [];\n\n\t\t\t\t\t\t\twindow.parent.questionnaireAnswersText[");

 Write(currentQuestionNumber);

 WriteLiteral("].push({\"place\": \"");

 Write(WelrodexShared.MapIntToUpperLetter(i));

 WriteLiteral("\", \"text\" : \"");

 Write(JsFunctions.EscapeJsString(answerText));

 WriteLiteral("\"});\n\t\t\t\t\t\t\twindow.parent.questionnaireChoicesTexts[");

 Write(currentQuestionNumber);

 WriteLiteral("].push({\"place\": \"");

 Write(WelrodexShared.MapIntToUpperLetter(i));

 WriteLiteral("\", \"text\" : \"");

 Write(JsFunctions.EscapeJsString(questionText));

 WriteLiteral("\"});\n\n\n\t\t\t\t\t\t\tvaluesArray.push(\'");

 Write(WelrodexShared.MapIntToUpperLetter(i));

 WriteLiteral("\');\n\t\t\t\t\t\t</script>\n");

 } 

 qaPairs = WelrodexShared.Shuffle(qaPairs);
 WriteLiteral("\t\t\t    \t<table");

WriteLiteral(" class=\"matchingQuestionTable\"");

WriteLiteral(" cellpadding=\"0\"");

WriteLiteral(" cellspacing=\"0\"");

WriteLiteral(" >\n");

 for (var i = 0; i < qaPairs.Count; i++) {
var questionText = WelrodexShared.HtmlDecode(qaPairs[i].Value);
var answerText = WelrodexShared.HtmlDecode(colAnswers[i].Value);
WriteLiteral("\t\t\t    \t\t<tr>\n\t\t\t\t\t\t\t<td");

WriteLiteral(" style=\"width:30px;display:none;\"");

WriteLiteral(" class=\"correctAnswerTd\"");

WriteAttribute("for", " for=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", qaPairs[i].Key, false)});

WriteLiteral(">\n\t\t\t\t\t\t\t\t\n\t\t\t\t\t\t\t</td>\n\t\t\t    \t\t\t<td");

WriteLiteral(" style=\"width:60px;\"");

WriteLiteral(">\n\t\t\t\t\t\t        <select");

WriteLiteral(" class=\"matchingQuestionSelect\"");

WriteLiteral(" value=\"\"");

WriteAttribute("index", " index=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", i, false)});

WriteAttribute("realValue", " realValue=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", qaPairs[i].Key, false)});

WriteAttribute("numberOfAnswers", " numberOfAnswers=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", qaPairs.Count, false)});

WriteLiteral(">\n");


WriteLiteral("\t\t\t\t\t\t\t\t\t<option></option>\n");


  for (int j = 0; j < qaPairs.Count; j++) 
								{ 
									var letter = WelrodexShared.MapIntToUpperLetter(j);

WriteLiteral("<option");

WriteAttribute("value", " value=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", letter, false)});

WriteLiteral(">\n");


WriteLiteral("\t\t\t\t\t\t\t\t\t\t\t");

 Write(letter);

WriteLiteral("\n\t\t\t\t\t\t\t\t\t\t</option>\n");

 } 

WriteLiteral("\t\t\t\t\t\t\t\t</select>\n\t\t\t\t\t\t\t</td>\n\t\t\t    \t\t\t<td");

WriteLiteral(" style=\"padding-left:10px;\"");

WriteLiteral(" >\n\t\t\t\t\t\t        <label");

WriteAttribute("for", " for=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", qaPairs[i].Key, false)});

WriteLiteral(" class=\"questionChoiceButton\"");

WriteLiteral(" >\n");

WriteLiteral(questionText);

WriteLiteral("\n\t\t\t\t\t\t        </label>\n\t\t\t\t\t\t\t</td>\n\t\t\t\t\t\t\t<td");

WriteLiteral(" style=\"width:20px;text-align:center;font-weight:bold;\"");

WriteLiteral(" >\n\t\t\t\t\t\t        <span> ");

 Write(WelrodexShared.MapIntToUpperLetter(i));

WriteLiteral(" </span>\n\t\t\t\t\t\t\t</td>\n\t\t\t\t\t\t\t<td");

WriteLiteral(" style=\"padding-left:10px;padding-right:10px;\"");

WriteLiteral(" >\n\t\t\t\t\t\t\t\t<label");

WriteAttribute("for", " for=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", colAnswers[i].Key, false)});

WriteLiteral(" class=\"questionChoiceButton answerLabel\"");

WriteAttribute("letterValue", " letterValue=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", WelrodexShared.MapIntToUpperLetter(i), false)});

WriteAttribute("choiceValue", " choiceValue=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", colAnswers[i].Key, false)});

WriteLiteral(" isSelected=\"false\"");

WriteLiteral(">\n\t\t\t\t\t\t        \t<span>");

WriteLiteral(answerText);

WriteLiteral("</span>\n\t\t\t\t\t\t        </label>\n\t\t\t\t\t\t\t</td>\n\t\t\t\t\t\t</tr>\n");

 } 

WriteLiteral("\t\t\t\t\t</table>\n");


WriteLiteral("\n\t\t\t</fieldset>\n\n");

 if (!string.IsNullOrEmpty(Model.question.QuestionQuestionType.QuestionTypeHint))
 { 
WriteLiteral("\t\t\t\t<div");

WriteLiteral(" id=\"questionHint\"");

WriteLiteral(" >\n");


WriteLiteral("\t\t\t\t\t");

Write(Model.question.QuestionQuestionType.QuestionTypeHint);

WriteLiteral("\n\t\t\t\t</div>\n");

 } 
WriteLiteral("\t\t\t");

 if (!string.IsNullOrEmpty(Model.question.QuestionQuestionType.QuestionTypeIncompleteHint))
 { 
WriteLiteral("\t\t\t\t<div");

WriteLiteral(" id=\"incompleteQuestionHint\"");

WriteLiteral(" style=\"display:none;\"");

WriteLiteral(">\n");


WriteLiteral("\t\t\t\t\t");

Write(Model.question.QuestionQuestionType.QuestionTypeIncompleteHint);

WriteLiteral("\n\t\t\t\t</div>\n");

 } 
WriteLiteral("\t\t\t");

 if (!string.IsNullOrEmpty(Model.question.QuestionQuestionType.QuestionTypeCompleteHint))
 { 
WriteLiteral("\t\t\t\t<div");

WriteLiteral(" id=\"completeQuestionHint\"");

WriteLiteral(" style=\"display:none;\"");

WriteLiteral(">\n");


WriteLiteral("\t\t\t\t\t");

Write(Model.question.QuestionQuestionType.QuestionTypeCompleteHint);

WriteLiteral("\n\t\t\t\t</div>\n");

 } 

WriteLiteral("\n\t\t\t<div");

WriteLiteral(" id=\"questionnaireNavigation\"");

WriteLiteral(">\n\t\t\t\t<table");

WriteLiteral(" cellpadding=\"0px\"");

WriteLiteral(" cellspacing=\"0px\"");

WriteLiteral(" style=\"width:100%;\"");

WriteLiteral(">\n\t\t\t\t\t<tr>\n");


 if(!Model.questionnaire.QuestionnaireProvideFeedback)
 { 
WriteLiteral("\t\t\t\t\t\t\t<td");

WriteLiteral(" style=\"width:50%;\"");

WriteLiteral(" class=\"questionnaireControlButton\"");

WriteLiteral(">\n\t\t\t\t\t\t\t\t<a");

WriteLiteral(" id=\"questionnairePreviousButton\"");

WriteAttribute("cachedHref", " cachedHref=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", previousButtonDestination, false)});

WriteLiteral(" class=\"ui-btn ui-corner-all questionnaireUiButton\"");

WriteAttribute("style", " style=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", previousButtonStyle, false)});

WriteLiteral(">Previous</a>\n\t\t\t\t\t\t\t</td>\n");

 } else { 
WriteLiteral("\t\t\t\t\t\t\t<td");

WriteLiteral(" style=\"width:50%;\"");

WriteLiteral(" class=\"questionnaireControlButton\"");

WriteLiteral(" id=\"questionnaireCheckAnswersButtonContainer\"");

WriteLiteral(">\n\t\t\t\t\t\t\t\t<a");

WriteLiteral(" id=\"questionnaireCheckAnswertButton\"");

WriteLiteral("  class=\"ui-btn ui-corner-all questionnaireUiButton\"");

WriteLiteral(">Check Answer</a>\n\t\t\t\t\t\t\t</td>\n");

 } 

WriteLiteral("\t\t\t\t\t\t");


var maybeHideNext = Model.questionnaire.QuestionnaireProvideFeedback ? "display:none;" : string.Empty;

WriteLiteral("\n\t\t\t\t\t\t<td");

WriteLiteral(" id=\"questionnaireNextButtonContainer\"");

WriteAttribute("style", " style=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", "width:50%;", true)
, System.Tuple.Create<string, object, bool>("", maybeHideNext, false)});

WriteLiteral(" class=\"questionnaireControlButton\"");

WriteLiteral(">\n\t\t\t\t\t\t\t<a");

WriteLiteral(" id=\"questionnaireNextButton\"");

WriteAttribute("cachedHref", " cachedHref=\"", "\"", 
new System.Tuple<string, object, bool>[]{System.Tuple.Create<string, object, bool>("", nextDestination, false)});

WriteLiteral(" class=\"ui-btn ui-corner-all questionnaireUiButton questionnaireNextButton\"");

WriteLiteral(">");

Write(nextButtonText);

WriteLiteral("</a>\n\t\t\t\t\t\t</td>\n\t\t\t\t\t</tr>\n\t\t\t\t</table>\n\t\t\t</div>\n\n\t    \t");

WriteLiteral("<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\t    \t\tvar selectChange = function() {\n\t\t\t\t\tvar that = this;\n\n\n\t\t\t\t\t//don\'t want to get into an infinite loop\n    \t\t\t\t$(\"select\").off(\'change\', selectChange);\n\n\t\t\t\t\t//get all selected values\n\t\t\t\t\tvar correctValues = [];\n\t\t\t\t\tvar currentlySelectedValues = [];\n\t\t\t\t\tvar currentlySelectedGradingValues = [];\n\t\t\t\t\t$(\"select\").each(function() {\n\n\t\t\t\t\t\tvar currVal = $(this).val();\n\t\t\t\t\t\tcurrentlySelectedValues.push(currVal);\n\t\t\t\t\t\tcurrentlySelectedGradingValues.push(\"{{{MATCHING}}}\" + currVal);\n\n\t\t\t\t\t\t//get all correct values to grade later\n\t\t\t\t\t\tvar key = $(this).attr(\'realValue\');\n\t\t\t\t\t\tvar matchingLabel = $(\"label.answerLabel[for=\'\" + key + \"\']\");\n\t\t\t\t\t\tvar correctValue = matchingLabel.attr(\'lettervalue\');\n\t\t\t\t\t\tcorrectValues.push(correctValue);\n\t\t\t\t\t});\n\n\t\t\t\t\t\t\n\t\t\t\t\t//rebuild our options\n\t\t\t\t\t$(\"select\").each(function() {\n\t\t\t\t\t\tvar currVal = $(this).val();\n\t\t\t\t\t\t$(this).find(\"option\").remove();\n\t\t\t\t\t\t//add the empty option\n\t\t\t\t\t\t$(this).append(\"<option value=\'\'></option>\");\n\t\t\t\t\t\tfor(var i = 0; i < valuesArray.length; i++) {\n\t\t\t\t\t\n\t\t\t\t\t\t\tif(currentlySelectedValues.indexOf(valuesArray[i]) < 0 || valuesArray[i] == currVal) {\n\t\t\t\t\t\t\t\t$(this).append(\"<option value=\'\" + valuesArray[i] + \"\'>\" + valuesArray[i] + \"</option>\");\n\t\t\t\t\t\t\t}\n\t\t\t\t\t\t}\n\n\t\t\t\t\t\t$(this).val(currVal).attr(\'value\', currVal);\n\t\t\t\t\t});\n\t    \t\t\t$(\"select\").change(selectChange);\n\n\n        \t\t\twindow.parent.questionnaireSelectedAnswers[");

Write(currentQuestionNumber);

WriteLiteral("] = currentlySelectedGradingValues;\n        \t\t\twindow.parent.questionnaireCorrectAnswers[");

Write(currentQuestionNumber);

WriteLiteral("] = correctValues;\n\t\t\t\t}\n\n\t    \t</script>\n\n");

 if(Model.questionnaire.QuestionnaireProvideFeedback)
{

WriteLiteral("\t\t    \t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\t\t    \tvar isGraded = false;\n\t\t\t\t\t\t\n\t\t\t\tvar checkAnswers = function() {\n\n\t\t\t\t\t");


WriteLiteral("//check if complete and deal with question hints");

WriteLiteral("\n\t\t\t\t\t$(\"#questionHint\").hide();\n\t\t\t\t\tif($(\"select[value=\'\']\").length > 0) {\n\t\t\t\t\t\t$(\"#incompleteQuestionHint\").show();\n\t\t\t\t\t\treturn;\n\t\t\t\t\t} else {\n\t\t\t\t\t\t$(\"#incompleteQuestionHint\").hide();\n\t\t\t\t\t\t$(\"#completeQuestionHint\").show();\n\t\t\t\t\t\t$(\"#questionnaireNextButtonContainer\").show();\n\t\t\t\t\t}\n\n\t\t\t\t\t\t\n\t\t\t\t\t");


WriteLiteral("//grade and get score");

WriteLiteral("\n\t\t\t\t\tvar numAnswers = 0;\n\t\t\t\t\tvar numCorrectAnswers = 0;\n\t\t\t\t\t$(\"select\").each(function() {\n\t\t\t\t\t\tnumAnswers++;\n\t\t\t\t\t\tvar key = $(this).attr(\'realValue\');\n\t\t\t\t\t\tvar matchingLabel = $(\"label.answerLabel[for=\'\" + key + \"\']\");\n\t\t\t\t\t\tvar selectedValue = $(this).val();\n\t\t\t\t\t\tvar correctValue = matchingLabel.attr(\'lettervalue\');\n\t\t\t\t\t\tvar isCorrect = selectedValue == correctValue;\n\t\t\t\t\t\tisCorrect && numCorrectAnswers++; \n\n\t\t\t\t\t\t");


WriteLiteral("//display correct answers");

WriteLiteral("\n\t\t\t\t\t\tvar cell = $(\"td.correctAnswerTd[for=\'\" + key + \"\']\");\n\t\t\t\t\t\tcell.html(correctValue).addClass(isCorrect ? \"correct\" : \"incorrect\").show();\n\t\t\t\t\t});\n\t\t\t\t\tvar points = numCorrectAnswers / numAnswers;\n\n\t\t\t\t\t");


WriteLiteral("//record score");

WriteLiteral("\n\t\t\t\t\tconsole.log(points);\n\t\t\t\t\ttry{\n\t\t\t\t\t\tquestionnaireCorrectQuestions += points;\n\t\t\t\t\t} catch(e) {\n\t\t\t\t\t\twindow.parent.questionnaireCorrectQuestions += points;\n\t\t\t\t\t}\n\n\t\t\t\t\tisGraded = true;\n\t\t\t\t\t\t\n\t\t\t\t\t");


WriteLiteral("//display");

WriteLiteral("\n\t\t\t\t\t$(\"select\").attr(\"disabled\", \"disabled\");\n\t\t\t\t\t$(\"#questionnaireCheckAnswersButtonContainer\").hide();\n\t\t\t\t\t\t\n\t\t\t\t}\n\n\t\t\t\tfunction questionnaireNextButtonClick(e)\n\t\t\t\t{\n\t\t\t\t\te.stopPropagation();\n\n\t\t\t\t\t");


WriteLiteral("//don\'t allow forward if answer is not complete");

WriteLiteral("\n\t\t\t\t\tif(!isGraded) {\n\t\t\t\t\t\t$(\"#questionHint\").hide();\n\t\t\t\t\t\t$(\"#completeQuestionHint\").hide();\n\t\t\t\t\t\t$(\"#incompleteQuestionHint\").show();\n\t\t\t\t\t\treturn;\n\t\t\t\t\t}\n\n\t\t\t\t\t");


WriteLiteral("//unlock setting a new page on the contentframe of the main interface");

WriteLiteral("\n\t\t\t\t\tnavigationBlocked = false;\n\n\t\t\t\t\tvar cachedHref = $(this).attr(\"cachedHref\");\n\t\t\t\t\twindow.location.href = cachedHref;\n\t\t\t\t}\n\n\t\t\t\tfunction questionnairePreviousButtonClick(e){}\n\t\t\t\tfunction questionnaireQuestionNumberIndicatorClick(e){}\n\t\t    \t</script>\n");

}
else
{
 
WriteLiteral("\t\t    \t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\t\t\t\t\tvar checkAnswers = function() {}\n\t\t\t\t\t\t\n\t\t\t\t\tfunction questionnaireNextButtonClick(e)\n\t\t\t\t\t{\n\t\t\t\t\t\te.stopPropagation();\n\n\t\t\t\t\t\t");


WriteLiteral("//unlock setting a new page on the contentframe of the main interface");

WriteLiteral("\n\t\t\t\t\t\tnavigationBlocked = false;\n\n\t");


WriteLiteral("        \t\t\t");


WriteLiteral("//we need to give priority to the already saved ones since new instances can randomize answe" +
"rs");

WriteLiteral("\n\t\t        \t\tvar savedHref = window.parent.questionnairePageLocations[");

 Write(currentQuestionNumber);

 WriteLiteral(" + 1];\n\t\t        \t\tif(savedHref && savedHref.length > 0) {\n\t\t        \t\t\twindow.l" +
"ocation.href = savedHref;\n\t\t        \t\t\treturn;\n\t\t        \t\t}\n\n\t\t\t\t\t\tvar cachedHref =" +
" $(this).attr(\"cachedHref\");\n\t\t\t\t\t\twindow.location.href = cachedHref;\n\t\t\t\t\t}\n\n\t\t\t\t\tfunct" +
"ion questionnairePreviousButtonClick(e)\n\t\t\t\t\t{\n\t\t\t\t\t\te.stopPropagation();\n\t\t\t\t\t\t");


WriteLiteral("//unlock setting a new page on the contentframe of the main interface");

WriteLiteral("\n\t\t\t\t\t\tnavigationBlocked = false;\n\n\t\t        \t\tvar savedHref = window.parent.questionnairePageLocations[");

 Write(currentQuestionNumber);

 WriteLiteral(" - 1];\n\t\t        \t\tif(savedHref && savedHref.length > 0) {\n\t\t        \t\t\twindow.location.href = savedHref;\n\t\t        \t\t\treturn;\n\t\t        \t\t}\n\n\t\t\t\t\t\tvar cachedHref = $(this).attr(\"cachedHref\");\n\t\t\t\t\t\twindow.location.href = cachedHref;\n\t\t\t\t\t}\n\n\t\t\t\t\tfunction questionnaireQuestionNumberIndicatorClick(e)\n\t\t\t\t\t{\n\n\t\t\t\t\t\te.stopPropagation();\n\t\t\t\t\t\t");


WriteLiteral("//unlock setting a new page on the contentframe of the main interface");

WriteLiteral("\n\t\t\t\t\t\tnavigationBlocked = false;\n\n\t\t\t\t\t\tvar position = $(this).attr(\"position\");\n\t\t        \t\tvar savedHref = window.parent.questionnairePageLocations[position];\n\t\t        \t\tif(savedHref && savedHref.length > 0) {\n\t\t        \t\t\twindow.location.href = savedHref;\n\t\t        \t\t\treturn;\n\t\t        \t\t}\n\n\t\t\t\t\t\tvar cachedHref = $(this).attr(\"cachedHref\");\n\t\t\t\t\t\tcachedHref = cachedHref.replace(\"QuestionPlace=x\", \"QuestionPlace=\" + position);\n\n\n\t\t\t\t\t\twindow.location.href = cachedHref;\n\t\t\t\t\t}\n\t\t    \t</script>\n");

}

WriteLiteral("\n\t\t\t<script>\n\t\t\t\tsetQuestionnaireButtonHighlights();\n\n\t\t\t\ttry{\n\t\t    \t\tquestionnaireTotalQuestions = ");

Write(Model.totalQuestions.ToString());

WriteLiteral(";\n\t\t    \t\twindow.parent.questionnaireTotalQuestions = ");

Write(Model.totalQuestions.ToString());

WriteLiteral(";\n\t\t    \t} catch(e) {}\n        \t\twindow.parent.questionnaireQuestionTexts[");

Write(currentQuestionNumber);

WriteLiteral("] = \"");

Write(JsFunctions.EscapeJsString(Model.question.QuestionText));

WriteLiteral("\";\n\t\t\t\t\t\t\n\t\t\t\t$(\"#questionnaireCheckAnswertButton\").click(checkAnswers);\n\t\t\t\t$(\"#questi" +
"onnaireNextButton, .questionnaireNextButton\").click(questionnaireNextButtonClick);\n\t\t\t\t$(\"#ques" +
"tionnairePreviousButton\").click(questionnairePreviousButtonClick);\n\t\t\t\t$(\".questionnaireQues" +
"tionNumberIndicator\").click(questionnaireQuestionNumberIndicatorClick);\n\n\t\t\t\t$(\"#questionnaireD" +
"iagram a\").click(diagramTap);\n\t\t\t\tfunction diagramTap(e)\n\t\t\t\t{\n\t\t\t\t\te.stopPropagation();\n\t" +
"\t\t\t\tvar popUpContents = $(\"#questionDiagramImage\").clone();\n\t\t\t\t\twindow.parent.showPopUpDial" +
"ogWithElement(popUpContents);\n\t\t\t\t\treturn false;\n\t\t\t\t}\n\n\t\t    \ttry{\n\t\t        \twindow.paren" +
"t.questionnairePageLocations[");

Write(currentQuestionNumber);

WriteLiteral("] = window.location.pathname;\n\n\t\t\t\t\tif(window.parent.questionnaireMatchingQuestions.in" +
"dexOf(");

Write(currentQuestionNumber);

WriteLiteral(") < 0){\n        \t\t\t\twindow.parent.questionnaireMatchingQuestions.push(");

Write(currentQuestionNumber);

WriteLiteral(");\n\t\t\t\t\t}\n\n\t\t        \tvar currentSelectedAnswers = window.parent.questionnaireSelec" +
"tedAnswers[");

Write(currentQuestionNumber);

WriteLiteral("];\n\t\t        \tif(currentSelectedAnswers && currentSelectedAnswers.length > 0) {\n\t\t\t\t\t" +
"\tfor(var i = 0; i < currentSelectedAnswers.length; i++) {\n\t\t\t\t\t\t\tvar currentAnswer = currentS" +
"electedAnswers[i].replace(\"{{{MATCHING}}}\", \"\");\n\t\t\t\t\t\t\tvar targetSelect = $(\"select[index=\'\" +" +
" i + \"\']\");\n\t\t\t\t\t\t\ttargetSelect.val(currentAnswer).attr(\'value\', currentAnswer);\n\t\t\t\t\t\t}\n" +
"\t\t        \t}\n\t\t    \t} catch(e){ console.log(e); } ");
WriteLiteral("//don\'t interrupt, but still inform");
WriteLiteral("\n\n\t    \t\t$(\"select\").change(selectChange);\n\t\t\t\t$(\"select\").trigger(\"change\");\n\n\n\t\t " +
"   \t");
WriteLiteral("//handle automatic resizing of containing frame");

WriteLiteral("\n\t            var MutationObserver = window.MutationObserver || window.WebKitMutationObse" +
"rver;\n\t            if (MutationObserver){\n\t                var target = document.querySelector(\'#q" +
"uestionnaireWrapper\'),\n\n\t                    config = {\n\t                        attributes       " +
"     : true,\n\t                        attributeOldValue     : false,\n\t                        char" +
"acterData         : true,\n\t                        characterDataOldValue : false,\n\t                " +
"        childList             : true,\n\t                        subtree               : true\n\t       " +
"             },\n\n\t                    observer = new MutationObserver(function(mutations) {\n\t     " +
"                   window.parent.adjustActiveFrameToContents($(\"#questionnaireWrapper\").height());\n" +
"\t                    });\n\n\t                observer.observe(target, config);\n\t            }\n\t\t\t</s" +
"cript>\n    \t</div>\n    </div>\n</div>\n\n</body>\n</html>");

        }
    }
}
