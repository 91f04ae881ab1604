namespace WELRODEX.WebViews.RazorViews
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.IO;
	using WELRODEX.Constants;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
	public class DragMatchingQuestionView : DragMatchingQuestionViewBase
	{
		#line hidden
		public WELRODEX.Data.Models.QuestionnaireQuestion Model
		{
			get;
			set;
		}

		public override void Execute()
		{
WriteLiteral("\n");

#line 5 "WebViews/Views/DragMatchingQuestionView.cshtml"
  

	var questionnaireTitle = Model.questionnaire.QuestionnaireName;
	var questionPosition = Model.questionPosition;
	var questionTotal = Model.totalQuestions;
	var questionPlaceTitle = string.Format("Question {0} of {1}", questionPosition, questionTotal); 

	
	var nextButtonHref = string.Empty;

	var nextPageId = "questionPage" + Model.question.QuestionId;
	var backDisplayStyle = Model.questionPosition == 1 || Model.questionnaire.QuestionnairePreventBackwardNavigation ? "display:none;" : "";
	var nextDisplayStyle = Model.questionPosition == Model.totalQuestions ? "Finish" : "Next";

	var normalBackButtonHref = "talraFen://LoadQuestionPage?QuestionnaireId=" + Model.questionnaire.QuestionnaireId + "&QuestionPlace=" + (questionPosition - 1) + "&NumQuestions=" + questionTotal + "&QuestionsSignature=" + Model.questionsSignature + Model.question.QuestionId + "::"; 

	var indexIndicatorHref = "talraFen://LoadQuestionPage?QuestionnaireId=" + Model.questionnaire.QuestionnaireId + "&QuestionPlace=x" + "&NumQuestions=" + questionTotal + "&QuestionsSignature=" + Model.questionsSignature + Model.question.QuestionId + "::"; 
	
#line default
#line hidden
WriteLiteral("\n\n");

#line 24 "WebViews/Views/DragMatchingQuestionView.cshtml"
  
	if(Model.IsLastQuestion)
	{
		nextButtonHref = "talraFen://LoadQuestionnaireResultPage?QuestionnaireId=" + Model.questionnaire.QuestionnaireId;
	}
	else
	{
		nextButtonHref = "talraFen://LoadQuestionPage?QuestionnaireId=" + Model.questionnaire.QuestionnaireId + "&QuestionPlace=" + (questionPosition + 1) + "&NumQuestions=" + questionTotal + "&QuestionsSignature=" + Model.questionsSignature + Model.question.QuestionId + "::"; 
	}

#line default
#line hidden
WriteLiteral("\n\n<html>\n<head>  \n    <meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width, initial-scale=1\"");

WriteLiteral(" >\n\n    <script");

WriteAttribute("src", " src=\"", "\""
, Tuple.Create<string, object, bool>("", "./jquery/", true)

#line 38 "WebViews/Views/DragMatchingQuestionView.cshtml"
   , Tuple.Create<string, object, bool>("", WELRODEX.Forms.App.jQueryVersion, false)
	   , Tuple.Create<string, object, bool>("", ".js", true)
);

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.allowCr" +
"ossDomainPages = true;\n        });\n    </script>\n    <script");

WriteAttribute("src", " src=\"", "\""
, Tuple.Create<string, object, bool>("", "./jquery/", true)

#line 43 "WebViews/Views/DragMatchingQuestionView.cshtml"
   , Tuple.Create<string, object, bool>("", WELRODEX.Forms.App.jQueryMobileVersion, false)
	   , Tuple.Create<string, object, bool>("", ".js", true)
);

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral(" ></script>\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\""
, Tuple.Create<string, object, bool>("", "./jquery/css/", true)

#line 44 "WebViews/Views/DragMatchingQuestionView.cshtml"
       , Tuple.Create<string, object, bool>("", WELRODEX.Forms.App.jQueryMobileVersion, false)
	   , Tuple.Create<string, object, bool>("", ".css", true)
);

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n");

#line 45 "WebViews/Views/DragMatchingQuestionView.cshtml"
    
	   if(WELRODEX.Forms.App.IncludeJqeryMigrationAgent)
	   {

#line default
#line hidden
WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\""
, Tuple.Create<string, object, bool>("", "./jquery/", true)

#line 47 "WebViews/Views/DragMatchingQuestionView.cshtml"
   , Tuple.Create<string, object, bool>("", WELRODEX.Forms.App.jQueryMigrationAgent, false)
	   , Tuple.Create<string, object, bool>("", ".js", true)
);

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");

#line 48 "WebViews/Views/DragMatchingQuestionView.cshtml"
	   }

#line default
#line hidden
WriteLiteral("\n\n");

#line 51 "WebViews/Views/DragMatchingQuestionView.cshtml"
if(WELRODEX.Settings.ApplicationSettings.AppType == WELRODEX.Settings.ApplicationSettings.ApplicationType.Reference) {

#line default
#line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");

#line 52 "WebViews/Views/DragMatchingQuestionView.cshtml"
} else if(WELRODEX.Settings.ApplicationSettings.AppType == WELRODEX.Settings.ApplicationSettings.ApplicationType.LearningCourse) {

#line default
#line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");

#line 53 "WebViews/Views/DragMatchingQuestionView.cshtml"
}

#line default
#line hidden
WriteLiteral("\n");

#line 55 "WebViews/Views/DragMatchingQuestionView.cshtml"
if(!string.IsNullOrEmpty(WELRODEX.Settings.ApplicationSettings.MainCssFile)) { 
		var cssFile = string.Format(".{0}", WELRODEX.Settings.ApplicationSettings.MainCssFile);

#line default
#line hidden
WriteLiteral("\t    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\""
, Tuple.Create<string, object, bool>("", cssFile, false)
);

WriteLiteral(" > \n");

#line 58 "WebViews/Views/DragMatchingQuestionView.cshtml"
}

#line default
#line hidden
WriteLiteral("\n    <style>\n        div.ui-page-active, #contentFrame\n        {\n            min-heigh" +
"t: 100% !important;\n            height: 100% !important;\n            position:absol" +
"ute;\n            top:0;\n            bottom:0;\n            left:0;\n            right" +
":0;\n        }\n\n    </style>\n        \n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("> \n\t\tvar setQuestionnaireButtonHighlights = function()\n\t\t{\n    \t\tvar uiButtons =" +
" $(\'.questionnaireUiButton, #numQuestionsSelect-button\');\n    \t\tuiButtons.off(); " +
"\n            uiButtons.removeClass(\'questionnaireUiButton_tap\'); \n\t\t\tuiButtons." +
"on(\'touchstart\', function() {\n                $(this).addClass(\'questionnaireUiB" +
"utton_tap\');\n\t\t\t});\n\t\t\tuiButtons.on(\'touchend touchcancel\', function() {\n   " +
"             $(this).removeClass(\'questionnaireUiButton_tap\');\n\t\t\t});\n\t\t}\n\n\t\tv" +
"ar navigationBlocked = true;\n       function navigationIsBlocked()\n       {\n    " +
"   \t\treturn navigationBlocked;\n       }\n\n\n\t\tvar setGlobalFontSize = function(s" +
"ize) {\n\t\t\t$(\"#fontSizeStyle\").remove();\n\t\t\tvar newStyleElement = $(\"<style i" +
"d=\'fontSizeStyle\'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + " +
"\"%;}</style>\");\n\t\t\t$(\'body\').append(newStyleElement);\n\t\t}\n    </script>\n\n</he" +
"ad>\n<body");

WriteLiteral(" id=\"documentBody\"");

WriteLiteral(" style=\"background-color:#222;width:100%;\"");

WriteLiteral(">\n\n");

#line 101 "WebViews/Views/DragMatchingQuestionView.cshtml"
 
	var pageClassString = "fullScreenPage";
	if(WELRODEX.Settings.ApplicationSettings.AppType == WELRODEX.Settings.ApplicationSettings.ApplicationType.LearningCourse) {
		pageClassString = "fullScreenPage-dark";
	}


#line default
#line hidden
WriteLiteral("\n<div");

WriteLiteral(" data-role=\"page\"");

WriteAttribute("id", " id=\"", "\""
, Tuple.Create<string, object, bool>("", nextPageId, false)
);

WriteAttribute("class", " class=\"", "\""
, Tuple.Create<string, object, bool>("", pageClassString, false)
, Tuple.Create<string, object, bool>(" ", "ui-page-theme-c", true)
);

WriteLiteral(" >\n    <div");

WriteLiteral(" role=\"main\"");

WriteLiteral(" class=\"ui-content\"");

WriteLiteral(">\n\n    \t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" src=\"./jquery/jquery-ui-min.js\"");

WriteLiteral("></script> \n    \t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" src=\"./jquery/jquery-ui-touch-punch-min.js\"");

WriteLiteral("></script>\n    \t<div");

WriteLiteral("  id=\"questionnaireWrapper\"");

WriteLiteral(">\n\t    \t<div");

WriteLiteral(" id=\"navigationBlocker\"");

WriteLiteral("></div>\n\t    \t<div");

WriteLiteral(" id=\"breadcrumbNavigationBlocker\"");

WriteLiteral("></div>\n\n\t\t\t<div");

WriteLiteral(" id=\"questionnaireHeader\"");

WriteLiteral(">\n\n");

#line 122 "WebViews/Views/DragMatchingQuestionView.cshtml"
				if(WELRODEX.Settings.ApplicationSettings.AppType != WELRODEX.Settings.ApplicationSettings.ApplicationType.LearningCourse) {

#line default
#line hidden
WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" id=\"questionnaireTitle\"");

WriteLiteral(">");

#line 123 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(questionnaireTitle);

#line default
#line hidden
WriteLiteral("</div>\n");

#line 124 "WebViews/Views/DragMatchingQuestionView.cshtml"
				}

#line default
#line hidden
WriteLiteral("\n");

#line 126 "WebViews/Views/DragMatchingQuestionView.cshtml"
				if(Model.questionnaire.QuestionnairePreventBackwardNavigation) {

#line default
#line hidden
WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" id=\"questionPlaceTitle\"");

WriteLiteral(">");

#line 127 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(questionPlaceTitle);

#line default
#line hidden
WriteLiteral("</div>\n");

#line 128 "WebViews/Views/DragMatchingQuestionView.cshtml"
				} else {

#line default
#line hidden
WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" id=\"questionPlaceTitle\"");

WriteLiteral(">\n\t\t\t\t\t\t#:\n");

#line 131 "WebViews/Views/DragMatchingQuestionView.cshtml"
							for(var i = 1; i <= questionTotal; i++) {
								var activeClass = (i == questionPosition).ToString();

#line default
#line hidden
WriteLiteral("\t\t\t\t\t\t\t<a");

WriteLiteral(" class=\"questionnaireQuestionNumberIndicator\"");

WriteAttribute("active", " active=\"", "\""
, Tuple.Create<string, object, bool>("", activeClass, false)
);

WriteAttribute("cachedHref", " cachedHref=\"", "\""
, Tuple.Create<string, object, bool>("", indexIndicatorHref, false)
);

WriteAttribute("position", " position=\"", "\""
, Tuple.Create<string, object, bool>("", i, false)
);

WriteLiteral(">");

#line 133 "WebViews/Views/DragMatchingQuestionView.cshtml"
										Write(i);

#line default
#line hidden
WriteLiteral("</a>\n");

#line 134 "WebViews/Views/DragMatchingQuestionView.cshtml"
							}

#line default
#line hidden
WriteLiteral("\t\t\t\t\t</div>\n");

WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" class=\"questionnaireBlankSpace\"");

WriteLiteral(" />\n");

#line 136 "WebViews/Views/DragMatchingQuestionView.cshtml"
				}

#line default
#line hidden
WriteLiteral("\n\t\t\t</div>\n\n");

#line 140 "WebViews/Views/DragMatchingQuestionView.cshtml"
	if(!string.IsNullOrEmpty(Model.question.QuestionImage)) {  

#line default
#line hidden
WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" id=\"questionnaireDiagram\"");

WriteLiteral(">\n\t\t\t\t\t\t<a");

WriteLiteral(" class=\"ui-btn ui-corner-all ui-shadow ui-btn-inline\"");

WriteLiteral(">\n\t\t\t\t\t\t\t<img");

WriteLiteral(" id=\"questionDiagramImage\"");

WriteAttribute("src", " src=\"", "\""
, Tuple.Create<string, object, bool>("", Model.question.QuestionImageFullPath, false)
);

WriteLiteral(" />\n\t\t\t\t\t\t</a>\n\t\t\t\t\t</div>\n");

#line 145 "WebViews/Views/DragMatchingQuestionView.cshtml"
	}

#line default
#line hidden
WriteLiteral("\n\n\t\t\t<style>\n\n\t\t\t    .draggableBracket\n\t\t\t    {\n\t\t\t\t\tpadding: 3px;\n\t\t" +
"\t\t\tposition: relative;\n\t\t\t\t\twidth:35%;\n\t\t\t\t\tdisplay:inline-block;\n\t\t\t\t\theig" +
"ht:100%;\n\t\t\t\t\tvertical-align: middle;\n\t\t\t\t\tcolor: #333;\n\t\t\t\t\tbackground: #d" +
"dd;\n\t\t\t    }\n\n\t\t\t    .draggableBracketContent\n\t\t\t    {\n\t\t\t\t\tposition: re" +
"lative;\n\t\t\t\t\theight: 100%;\n\t\t\t\t\tvertical-align: middle;\n\t\t\t\t\tpadding: 10px" +
" 15px 10px 10px;\n\t\t\t    }\n\n\n\t\t\t    .draggableBracketMale[active=\"false\"]\n\t\t\t " +
"   {\n\t\t\t    \tmargin-left: 10px;\n\t\t\t    }\n\n\t\t\t    .draggableBracketMale[active" +
"=\"true\"]\n\t\t\t    {\n\t\t\t    \tmargin-left: -20px;\n\t\t\t    }\n\n\t\t\t    .draggableB" +
"racketMale\n\t\t\t    {\n\t\t\t\t\tborder: solid 3px #333;\n\t\t\t    }\n\t\t\t\t\t\t\n\t\t\t    ." +
"draggableBracketFemale\n\t\t\t    {\n\t\t\t\t\tborder: dotted 3px #ccc;\n\t\t\t\t\twidth:20%;" +
"\n\t\t\t\t\tbackground: transparent !important;\n\t\t\t\t\theight:90%;\n\t\t\t    }\n\n\t\t\t  " +
"  #draggableTable td\n\t\t\t    {\n\t\t\t\t\tvertical-align: middle;\n\t\t\t\t\ttext-align: " +
"center;\n\t\t\t    }\n\n\t\t\t\t.begginingBracket\n\t\t\t\t{\n\t\t\t\t\theight: auto;\n\t\t\t\t}" +
"\n\n\t\t\t\ttable.matchingDraggingQuestionTable\n\t\t\t\t{\n\t\t\t\t\twidth: 100%;\n\t\t\t\t\ttex" +
"t-align: center;\n\t\t\t\t}\n\n\t\t\t\ttd.matchingContainer.correct div.draggableBracke" +
"t.draggableBracketMale\n\t\t\t\t{\n\t\t\t\t\tcolor: #005C00;\n\t\t\t\t\tbackground: #adefad !" +
"important;\n\t\t\t\t}\n\n\n\t\t\t\ttd.matchingContainer.incorrect div.draggableBracket.d" +
"raggableBracketMale\n\t\t\t\t{\n\t\t\t\t\tcolor: #990000;\n\t\t\t\t\tbackground: #ff8d8d !imp" +
"ortant;\n\t\t\t\t}\n\n\t\t\t\t");

WriteLiteral("@media all and (max-width: 400px)   and (orientation : portrait), (max-width: 600px)  and (orientation : landscape) " +
"\n\t\t\t\t{\n\n\t\t\t\t    div.draggableBracket\n\t\t\t\t    {\n\t\t\t\t\t\tfont-size: 0.6em;\n\t\t\t\t    }" +
"\n\n\t\t\t    \t.draggableBracketFemale\n\t\t\t\t\t{\n\t\t\t\t\t\twidth:10%;\n\t\t\t\t\t}\n\t\t\t\t}" +
"\n\t\t\t</style>\n\t\t\t\t\t\n\t    \t<fieldset");

WriteLiteral(" data-role=\"controlgroup\"");

WriteLiteral(" id=\"answersFieldSet\"");

WriteLiteral("> \n\t\t\t    <legend>");

#line 264 "WebViews/Views/DragMatchingQuestionView.cshtml"
			       WriteLiteral(Model.question.QuestionText);

#line default
#line hidden
WriteLiteral("</legend>\n\n");

#line 266 "WebViews/Views/DragMatchingQuestionView.cshtml"
 
				var mappedListPrunes = new List<KeyValuePair<string, string>>(); 
				var mappedListValues = new List<KeyValuePair<string, string>>(); 
				foreach (var matchingQuestionChoice in Model.question.MatchingQuestionChoices)
				{
					mappedListPrunes.Add(new KeyValuePair<string, string>(matchingQuestionChoice.MatchingQuestionChoiceId.ToString(), matchingQuestionChoice.MatchingQuestionChoiceText));
					mappedListValues.Add(new KeyValuePair<string, string>(matchingQuestionChoice.MatchingQuestionChoiceId.ToString(), matchingQuestionChoice.MatchingQuestionChoiceAnswer));
				}

#line default
#line hidden
WriteLiteral("\t\t\t\t\t<script>\n\t\t\t\t\t\t//mapping have to happen before we shuffle our answers or our" +
" options to mantain references\n\t\t\t\t\t\t//we\'ll use this array later on to \'mem" +
"ber our values when we rebuild all options\n\t\t\t\t\t\tvar valuesArray = [];\n\t\t\t\t\t" +
"\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\t\t\t\t\t</script>\n");

#line 285 "WebViews/Views/DragMatchingQuestionView.cshtml"
   
					for(var i = 0; i < mappedListPrunes.Count; i++) {
						string mappedListPruneString = WELRODEX.Utilities.WelrodexShared.HtmlDecode(mappedListPrunes[i].Value);
						string mappedListValueString = WELRODEX.Utilities.WelrodexShared.HtmlDecode(mappedListValues[i].Value);  

#line default
#line hidden
WriteLiteral("\t\t\t    \t\t<script>\n\t\t\t\t    \t\tif(window.parent.questionnaireAnswersText[");

#line 288 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(questionPosition);

#line default
#line hidden
WriteLiteral("] == null)\n\t\t\t\t    \t\t\twindow.parent.questionnaireAnswersText[");

#line 289 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(questionPosition);

#line default
#line hidden
WriteLiteral("] = [];\n\n\t\t\t\t    \t\tif(window.parent.questionnaireChoicesTexts[");

#line 292 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(questionPosition);

#line default
#line hidden
WriteLiteral("] == null)\n\t\t\t\t    \t\t\twindow.parent.questionnaireChoicesTexts[");

#line 293 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(questionPosition);

#line default
#line hidden
WriteLiteral("] = [];\n\n\t\t\t\t\t\t\twindow.parent.questionnaireAnswersText[");

#line 295 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(questionPosition);

#line default
#line hidden
WriteLiteral("].push({\"place\": \"");

#line 295 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(WELRODEX.Utilities.WelrodexShared.MapIntToUpperLetter(i));

#line default
#line hidden
WriteLiteral("\", \"text\" : \"");

#line 295 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(JsFunctions.EscapeJsString(mappedListValueString));

#line default
#line hidden
WriteLiteral("\"});\n\t\t\t\t\t\t\twindow.parent.questionnaireChoicesTexts[");

#line 296 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(questionPosition);

#line default
#line hidden
WriteLiteral("].push({\"place\": \"");

#line 296 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(WELRODEX.Utilities.WelrodexShared.MapIntToUpperLetter(i));

#line default
#line hidden
WriteLiteral("\", \"text\" : \"");

#line 296 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(JsFunctions.EscapeJsString(mappedListPruneString));

#line default
#line hidden
WriteLiteral("\"});\n\n\n\t\t\t\t\t\t\tvaluesArray.push(\'");

#line 299 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(WELRODEX.Utilities.WelrodexShared.MapIntToUpperLetter(i));

#line default
#line hidden
WriteLiteral("\');\n\t\t\t\t\t\t</script>\n");

#line 300 "WebViews/Views/DragMatchingQuestionView.cshtml"
					}

#line 301 "WebViews/Views/DragMatchingQuestionView.cshtml"
   
				mappedListPrunes = WELRODEX.Utilities.WelrodexShared.Shuffle<KeyValuePair<string, string>>(mappedListPrunes);
				 

#line default
#line hidden
WriteLiteral("\t\t\t    \t<table");

WriteLiteral(" class=\"matchingDraggingQuestionTable\"");

WriteLiteral(" cellpadding=\"0\"");

WriteLiteral(" cellspacing=\"0\"");

WriteLiteral(" >\n");

#line 308 "WebViews/Views/DragMatchingQuestionView.cshtml"
 
					for(var i = 0; i < mappedListPrunes.Count; i++) {
						var mappedListPruneString = WELRODEX.Utilities.WelrodexShared.HtmlDecode(mappedListPrunes[i].Value);
						var mappedListValueString = WELRODEX.Utilities.WelrodexShared.HtmlDecode(mappedListValues[i].Value);  


#line default
#line hidden
WriteLiteral("\t\t\t\t\t\t<tr>\n\t\t\t\t\t\t\t<td");

WriteLiteral(" class=\"matchingContainer\"");

WriteLiteral(">\n\t\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"draggableBracket draggableBracketMale \"");

WriteLiteral(" >\n\t\t\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"draggableBracketContent\"");

WriteLiteral("> ");

#line 314 "WebViews/Views/DragMatchingQuestionView.cshtml"
											WriteLiteral(mappedListPruneString);

#line default
#line hidden
WriteLiteral(" </div> \n\t\t\t\t\t\t\t\t</div>  \n\t\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"draggableBracket draggableBracketFemale droppable\"");

WriteAttribute("correctAnswer", " \n\t\t\t\t\t\t\t\t\tcorrectAnswer=\"", "\""
, Tuple.Create<string, object, bool>("", mappedListPrunes[i].Key, false)
);

WriteLiteral(" \n\t\t\t\t\t\t\t\t\tcurrentAnswer=\"\"");

WriteLiteral(" \n\t\t\t\t\t\t\t\t\tletterValue=\"\"");

WriteAttribute("index", " \n\t\t\t\t\t\t\t\t\tindex=\"", "\""
, Tuple.Create<string, object, bool>("", i, false)
);

WriteAttribute("realValue", "\n\t\t\t\t\t\t\t\t\trealValue=\"", "\""
, Tuple.Create<string, object, bool>("", mappedListPrunes[i].Key, false)
);

WriteAttribute("numberOfAnswers", " \n\t\t\t\t\t\t\t\t\tnumberOfAnswers=\"", "\""
, Tuple.Create<string, object, bool>("", mappedListPrunes.Count, false)
);

WriteLiteral(" >\n\t\t\t\t\t\t\t\t\t\t\n\t\t\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"draggableBracketContent\"");

WriteLiteral("> </div> \n\t\t\t\t\t\t\t\t</div> \n\t\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"draggableBracket draggableBracketMale draggable\"");

WriteLiteral(" active=\"true\"");

WriteLiteral(" style=\"display:none;\"");

WriteLiteral(">\n\t\t\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"draggableBracketContent\"");

WriteLiteral("></div> \n\t\t\t\t\t\t\t\t</div>  \n\t\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"draggableBracket begginingBracket draggableBracketMale draggable\"");

WriteAttribute("for", " \n\t\t\t\t\t\t\t\t\tfor=\"", "\""
, Tuple.Create<string, object, bool>("", mappedListValues[i].Key, false)
);

WriteAttribute("letterValue", " \n\t\t\t\t\t\t\t\t\tletterValue=\"", "\""
, Tuple.Create<string, object, bool>("", WELRODEX.Utilities.WelrodexShared.MapIntToUpperLetter(i), false)
);

WriteAttribute("choiceValue", " \n\t\t\t\t\t\t\t\t\tchoiceValue=\"", "\""
, Tuple.Create<string, object, bool>("", mappedListValues[i].Key, false)
);

WriteLiteral(" \n\t\t\t\t\t\t\t\t\tactive=\"false\"");

WriteAttribute("answer", " \n\t\t\t\t\t\t\t\t\tanswer=\"", "\""
, Tuple.Create<string, object, bool>("", mappedListValues[i].Key, false)
);

WriteLiteral(" >\n\t\t\t\t\t\t\t\t\t\t\n\t\t\t\t\t\t\t\t\t<div");

WriteLiteral(" class=\"draggableBracketContent\"");

WriteLiteral("> ");

#line 322 "WebViews/Views/DragMatchingQuestionView.cshtml"
											WriteLiteral(mappedListValueString);

#line default
#line hidden
WriteLiteral("</div> \n\t\t\t\t\t\t\t\t</div>\t\n\t\t\t\t\t\t\t</td>\n\t\t\t\t\t\t</tr>\n");

#line 325 "WebViews/Views/DragMatchingQuestionView.cshtml"
					}

#line default
#line hidden
WriteLiteral("\t\t\t\t\t</table>\n");

WriteLiteral("\n\t\t\t</fieldset>\n\n");

#line 332 "WebViews/Views/DragMatchingQuestionView.cshtml"
 
					if(!string.IsNullOrEmpty(Model.question.QuestionQuestionType.QuestionTypeHint))
					{

#line default
#line hidden
WriteLiteral("\t\t\t\t<div");

WriteLiteral(" id=\"questionHint\"");

WriteLiteral(" >\n");

WriteLiteral("\t\t\t\t\t");

#line 335 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(Model.question.QuestionQuestionType.QuestionTypeHint);

#line default
#line hidden
WriteLiteral("\n\t\t\t\t</div>\n");

#line 337 "WebViews/Views/DragMatchingQuestionView.cshtml"
				}

#line default
#line hidden
WriteLiteral("\t\t\t");

#line 338 "WebViews/Views/DragMatchingQuestionView.cshtml"
 
				if(!string.IsNullOrEmpty(Model.question.QuestionQuestionType.QuestionTypeIncompleteHint))
					{

#line default
#line hidden
WriteLiteral("\t\t\t\t<div");

WriteLiteral(" id=\"incompleteQuestionHint\"");

WriteLiteral(" style=\"display:none;\"");

WriteLiteral(">\n");

WriteLiteral("\t\t\t\t\t");

#line 341 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(Model.question.QuestionQuestionType.QuestionTypeIncompleteHint);

#line default
#line hidden
WriteLiteral("\n\t\t\t\t</div>\n");

#line 343 "WebViews/Views/DragMatchingQuestionView.cshtml"
				}

#line default
#line hidden
WriteLiteral("\t\t\t");

#line 344 "WebViews/Views/DragMatchingQuestionView.cshtml"
 
				if(!string.IsNullOrEmpty(Model.question.QuestionQuestionType.QuestionTypeCompleteHint))
					{

#line default
#line hidden
WriteLiteral("\t\t\t\t<div");

WriteLiteral(" id=\"completeQuestionHint\"");

WriteLiteral(" style=\"display:none;\"");

WriteLiteral(">\n");

WriteLiteral("\t\t\t\t\t");

#line 347 "WebViews/Views/DragMatchingQuestionView.cshtml"
						Write(Model.question.QuestionQuestionType.QuestionTypeCompleteHint);

#line default
#line hidden
WriteLiteral("\n\t\t\t\t</div>  \n");

#line 349 "WebViews/Views/DragMatchingQuestionView.cshtml"
				}

#line default
#line hidden
WriteLiteral("\n\t\t\t<div");

WriteLiteral(" id=\"questionnaireNavigation\"");

WriteLiteral(">\n\t\t\t\t<table");

WriteLiteral(" cellpadding=\"0px\"");

WriteLiteral(" cellspacing=\"0px\"");

WriteLiteral(" style=\"width:100%;\"");

WriteLiteral(">\n\t\t\t\t\t<tr>\n");

#line 355 "WebViews/Views/DragMatchingQuestionView.cshtml"
                        if(!Model.questionnaire.QuestionnaireProvideFeedback)
                        {

#line default
#line hidden
WriteLiteral("                            <td");

WriteLiteral(" style=\"width:50%;\"");

WriteLiteral(" class=\"questionnaireControlButton\"");

WriteLiteral(">\n                                <a");

WriteLiteral(" id=\"questionnairePreviousButton\"");

WriteAttribute("cachedHref", " cachedHref=\"", "\""
, Tuple.Create<string, object, bool>("", normalBackButtonHref, false)
);

WriteLiteral(" class=\"ui-btn ui-corner-all questionnaireUiButton\"");

WriteAttribute("style", " style=\"", "\""
, Tuple.Create<string, object, bool>("", backDisplayStyle, false)
);

WriteLiteral(">Previous</a>\n                            </td>\n");

#line 358 "WebViews/Views/DragMatchingQuestionView.cshtml"
                        } else {

#line default
#line hidden
WriteLiteral("\t\t\t\t\t\t\t<td");

WriteLiteral(" style=\"width:50%;\"");

WriteLiteral(" class=\"questionnaireControlButton\"");

WriteLiteral(" id=\"questionnaireCheckAnswersButtonContainer\"");

WriteLiteral(">\n\t\t\t\t\t\t\t\t<a");

WriteLiteral(" id=\"questionnaireCheckAnswertButton\"");

WriteLiteral("  class=\"ui-btn ui-corner-all questionnaireUiButton\"");

WriteLiteral(">Check Answer</a>\n\t\t\t\t\t\t\t</td>\n");

#line 363 "WebViews/Views/DragMatchingQuestionView.cshtml"
                        }

#line default
#line hidden
WriteLiteral("\t\t\t\t\t\t");

#line 364 "WebViews/Views/DragMatchingQuestionView.cshtml"
 
                        var hideIfFeedbackIsEnabled = Model.questionnaire.QuestionnaireProvideFeedback ? "display:none;" : string.Empty;

#line default
#line hidden
WriteLiteral("\n\t\t\t\t\t\t<td");

WriteLiteral(" id=\"questionnaireNextButtonContainer\"");

WriteAttribute("style", " style=\"", "\""
, Tuple.Create<string, object, bool>("", "width:50%;", true)
, Tuple.Create<string, object, bool>("", hideIfFeedbackIsEnabled, false)
);

WriteLiteral(" class=\"questionnaireControlButton\"");

WriteLiteral(">\n\t\t\t\t\t\t\t<a");

WriteLiteral(" id=\"questionnaireNextButton\"");

WriteAttribute("cachedHref", " cachedHref=\"", "\""
, Tuple.Create<string, object, bool>("", nextButtonHref, false)
);

WriteLiteral(" class=\"ui-btn ui-corner-all questionnaireUiButton questionnaireNextButton\"");

WriteLiteral(">");

#line 366 "WebViews/Views/DragMatchingQuestionView.cshtml"
							 Write(nextDisplayStyle);

#line default
#line hidden
WriteLiteral("</a>\n\t\t\t\t\t\t</td>\n\t\t\t\t\t</tr>\n\t\t\t\t</table>\n\t\t\t</div>\n\n\n\t    \t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\n\t\t\t\t\tvar dropLock = false;\n\t\t\t        $(\".draggable\").draggable();\n\t\t\t" +
"    \t$(\".droppable\").droppable({\n\t\t\t    \t\tdrop: function(event, ui) {\n\t\t\t\t\t\t\n" +
"\t\t\t    \t\t\tvar selectedDraggable = $(ui.draggable);\n" +
"\t\t\t    \t\t\tvar selectedDroppable = $(this);\n" +
"\t\t\t    \t\t\tdoDraggableDroppableInteraction(selectedDraggable, selectedDroppable);\n" +
"\t\t\t\t    \t}\n\t\t\t    \t});\n\n\n" +
"\t\t\t\t\tvar doDraggableDroppableInteraction = function(selectedDraggable, selectedDroppable) {\n" +
"\t\t\t\t\t\tdropLock = true;\n" +
"\t\t    \t\t\tvar currentAnswer = selectedDroppable.attr(\"currentAnswer\");\n\n\n" +
"\t    \t\t\t\tvar draggableParent = selectedDraggable.parent();\n" +
"\t    \t\t\t\tvar droppableParent = selectedDroppable.parent();\n\n" +
"\t\t\t\t\t\t//we are dragging it to the same place, don\'t do anything\n" +
"\t    \t\t\t\tif(draggableParent.is(droppableParent) && currentAnswer && currentAnswer.length > 0) {\n" +
"\t    \t\t\t\t\tsetTimeout(function() { dropLock = false; }, 100);\n" +
"\t\t\t\t\t\t\treturn;\n" +
"\t\t\t\t\t\t}\n\n" +
"\t    \t\t\t\t//we always have to point selectedDraggable to the inactive one. We\'ll sync these anyway upon placement\n" +
"    \t\t\t\t\tselectedDraggable = draggableParent.find(\".draggableBracketMale[active=\'false\']\");\n\n\n" +
"\t    \t\t\t\t//if we\'ve dragged an already \"docked\" draggable then find it\'s previous location and hide it\n" +
"\t\t\t\t\t\t//also show it\'s droppable so we can dock another draggable in the future\n" +
"\t\t\t\t\t\t//this also works with non-docked ones since it\'s asummed it started on a reseted state anyway\n" +
"\t\t    \t\t\tvar selectedDraggableActiveVersion = draggableParent.find(\".draggableBracketMale[active=\'true\']\");\n" +
"\t\t    \t\t\tvar selectedDraggableDroppable = draggableParent.find(\".draggableBracketFemale\");\n" +
"\t\t    \t\t\tselectedDraggableActiveVersion.hide();\n" +
"\t\t    \t\t\tselectedDraggableDroppable.show();\n\n\n\n" +
"\t    \t\t\t\t//find the \"docked\" draggable container for this dropable and then show it and set its content to our draggable contents\n" +
"\t    \t\t\t\tvar targetDraggableActiveVersion = droppableParent.find(\".draggableBracketMale[active=\'true\']\");\n" +
"\t    \t\t\t\tvar draggableContents = selectedDraggable.find(\".draggableBracketContent\").html();\n" +
"\t    \t\t\t\ttargetDraggableActiveVersion.show();\n" +
"\t    \t\t\t\ttargetDraggableActiveVersion.find(\".draggableBracketContent\").html(draggableContents);\n" +
"\t\t\t\t\t\n\t\t\t\t\t\t\n" +
"\t    \t\t\t\tvar targetDraggable = droppableParent.find(\".draggableBracketMale[active=\'false\']\");\n" +
"\t    \t\t\t\ttargetDraggable.show();\n\n" +
"\t    \t\t\t\tselectedDraggable.hide();\n" +
"\t\t\t\t\t\tselectedDroppable.hide();\n\n" +
"\t\t\t\t\t\t//swap them to save space\n" +
"\t    \t\t\t\tdraggableParent.append(targetDraggable.detach());\n" +
"\t    \t\t\t\tdroppableParent.append(selectedDraggable.detach());\n\n" +
"\t\t    \t\t\tdraggableParent.find(\".draggableBracketFemale\").attr(\"currentAnswer\", \"\");\n" +
"\t    \t\t\t\tselectedDroppable.attr(\"currentAnswer\", selectedDraggable.attr(\"answer\"));\n\n" +
"\t\t    \t\t\tdraggableParent.find(\".draggableBracketFemale\").attr(\"letterValue\", \"\");\n" +
"\t    \t\t\t\tselectedDroppable.attr(\"letterValue\", selectedDraggable.attr(\"letterValue\"));\n\n" +
"\t    \t\t\t\trecordAnswers();\n" +
"\t\t\t\t\t\t\n" +
"\t    \t\t\t\tsetTimeout(function() { dropLock = false; }, 100);\n" +
"\t\t\t\t\t}\n\n" +
"\t\t\t\t\tvar recordAnswers = function() {\n\n" +
"\t\t\t\t\t\tvar correctValues = [];\n" +
"\t\t\t\t\t\tvar currentlySelectedValues = [];\n" +
"\t\t\t\t\t\t$(\"td.matchingContainer\").each(function() {\n" +
"\t\t\t\t\t\t\tvar answerContainer = $(this).find(\"div.draggableBracketFemale\");\n" +
"\t\t\t\t\t\t\tvar selectedLetterValue = answerContainer.attr(\'letterValue\');\n" +
"\t\t\t\t\t\t\tcurrentlySelectedValues.push(\"{{{MATCHING}}}\" + selectedLetterValue);\n\n" +
"\t\t\t\t\t\t\tvar correctLetterValue = $(\"div.draggableBracket[for=\'\" + answerContainer.attr(\'correctAnswer\') + \"\']\").attr(\'letterValue\');\n" +
"\t\t\t\t\t\t\tcorrectValues.push(correctLetterValue);\n" +
"\t\t\t\t\t\t});\n\n\n" +
"\t        \t\t\twindow.parent.questionnaireSelectedAnswers[");

#line 427 "WebViews/Views/DragMatchingQuestionView.cshtml"
		                                         Write(questionPosition);

#line default
#line hidden
WriteLiteral("] = currentlySelectedValues;\n\t        \t\t\twindow.parent.questionnaireCorrectAnswe" +
"rs[");

#line 428 "WebViews/Views/DragMatchingQuestionView.cshtml"
		                                         Write(questionPosition);

#line default
#line hidden
WriteLiteral("] = correctValues;\n\t\t\t\t\t}\n\n\n\t\t\t\t\t//handle deselecting an option\n\t\t\t    \t$(\"#" +
"answersFieldSet\").droppable({\n\t\t\t    \t\tdrop: function(event, ui) {\n\t\t\t\t\t\t\tif(dr" +
"opLock) return;\n\n\t\t\t    \t\t\tvar selectedDraggable = $(ui.draggable);\n\n\t\t    \t\t\t\tva" +
"r draggableParent = selectedDraggable.parent();\n\n\t\t\t    \t\t\tvar selectedDraggable" +
"InActiveVersion = draggableParent.find(\".draggableBracketMale[active=\'false\']\");\n\t" +
"\t\t    \t\t\tvar selectedDraggableActiveVersion = draggableParent.find(\".draggableB" +
"racketMale[active=\'true\']\");\n\t\t\t    \t\t\tvar selectedDraggableDroppable = draggable" +
"Parent.find(\".draggableBracketFemale\");\n\n\t\t\t\t\t\t\tselectedDraggableDroppable.sho" +
"w();\n\t\t\t\t\t\t\tselectedDraggableInActiveVersion.show();\n\t\t    \t\t\t\tselectedDragga" +
"bleActiveVersion.find(\".draggableBracketContent\").html(\"\");\n\t\t\t\t\t\t\tselectedDra" +
"ggableActiveVersion.hide();\n\t\t\t\t\t\t\tselectedDraggableDroppable.attr(\"currentAnswe" +
"r\", \"\");\n\t\t\t\t\t\t\tselectedDraggableDroppable.attr(\"letterValue\", \"\");\n\n\n\t    " +
"\t\t\t\t\trecordAnswers();\n\t\t\t\t\t\t}\n\t\t\t    \t});\n\n\t\t\t\t    $(\".draggable\").on(\'" +
"touchstart\', function() {\n\t\t\t    \t\t$(this).css(\"z-index\", 999999999);\n\t\t\t    \t\tla" +
"stDocumentPosition = { top: $(this).css(\"top\"), left : $(this).css(\"left\")};\n\t\t\t" +
"    \t});\n\n\t\t\t\t    $(\".draggable\").on(\'touchend touchcancel\', function() {\n\t\t\t\t\t" +
"\t\t\n\t\t\t    \t\t$(this).css({\n\t\t\t    \t\t\t\"left\": lastDocumentPosition.left, \n\t" +
"\t\t    \t\t\t\"top\" : lastDocumentPosition.top,\n\t\t\t    \t\t\t\"z-index\": 0\n\t\t" +
"\t    \t\t});\n\t\t\t\t    });\n\t\t\t</script>\n\n");

#line 594 "WebViews/Views/DragMatchingQuestionView.cshtml"
			if(Model.questionnaire.QuestionnaireProvideFeedback)
			{

#line default
#line hidden
WriteLiteral("\t\t    \t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\t\t    \tvar isGraded = false;\n\t\t\t\t\t\t\n\t\t\t\tvar checkAnswers = function() {" +
"\n\n\t\t\t\t\t//check if complete and deal with question hints\n\t\t\t\t\t$(\"#questionHint\")." +
"hide();\n\t\t\t\t\tif($(\"div.draggableBracketFemale[currentanswer=\'\']\").length > 0) {" +
"\n\t\t\t\t\t\t$(\"#incompleteQuestionHint\").show();\n\t\t\t\t\t\treturn;\n\t\t\t\t\t} else {\n\t" +
"\t\t\t\t\t$(\"#incompleteQuestionHint\").hide();\n\t\t\t\t\t\t$(\"#completeQuestionHint\").s" +
"how();\n\t\t\t\t\t\t$(\"#questionnaireNextButtonContainer\").show();\n\t\t\t\t\t}\n\n\n\t\t\t\t\t/" +
"/grade and get score\n\t\t\t\t\tvar numAnswers = 0;\n\t\t\t\t\tvar numCorrectAnswers = 0;\n\t" +
"\t\t\t\t$(\"td.matchingContainer\").each(function() {\n\t\t\t\t\t\tnumAnswers++;\n\n\t\t\t\t\t\t" +
"var answerContainer = $(this).find(\"div.draggableBracketFemale\");\n\t\t\t\t\t\tvar corr" +
"ectAnswer = answerContainer.attr(\'correctAnswer\');\n\t\t\t\t\t\tvar currentAnswer = an" +
"swerContainer.attr(\'currentAnswer\');\n\n\t\t\t\t\t\tvar isCorrect = correctAnswer == cu" +
"rrentAnswer;\n\t\t\t\t\t\t\n\t\t\t\t\t\tisCorrect && numCorrectAnswers++; \n\n\t\t\t\t\t\t//displ" +
"ay correct answers\n\t\t\t\t\t\t$(this).addClass(isCorrect ? \"correct\" : \"incorrect\")" +
";\n\t\t\t\t\t});\n\t\t\t\t\tvar points = numCorrectAnswers / numAnswers;\n\n\t\t\t\t\t//record " +
"score\n\t\t\t\t\ttry{\n\t\t\t\t\t\tquestionnaireCorrectQuestions += points;\n\t\t\t\t\t} catch(" +
"e) {\n\t\t\t\t\t\twindow.parent.questionnaireCorrectQuestions += points;\n\t\t\t\t\t}\n\n\t\t\t\t" +
"\tisGraded = true;\n\t\t\t\t\t$(\".draggable\").draggable( \"option\", \"disabled\", true );" +
"\n\t\t\t\t\t$(\"#questionnaireCheckAnswersButtonContainer\").hide();\n\t\t\t\t}\n\t\t\t\t\t\t" +
"\n\n\t\t\t\tfunction questionnaireNextButtonClick(e)\n\t\t\t\t{\n\t\t\t\t\te.stopPropagation" +
"();\n\n\t\t\t\t\t//don\'t allow forward if answer is not complete\n\t\t\t\t\tif(!isGraded) {" +
"\n\t\t\t\t\t\t$(\"#questionHint\").hide();\n\t\t\t\t\t\t$(\"#completeQuestionHint\").hide();" +
"\n\t\t\t\t\t\t$(\"#incompleteQuestionHint\").show();\n\t\t\t\t\t\treturn;\n\t\t\t\t\t}\n\n\t\t\t\t\t" +
"//unlock setting a new page on the contentframe of the main interface\n\t\t\t\t\tnavig" +
"ationBlocked = false;\n\n\t\t\t\t\tvar cachedHref = $(this).attr(\"cachedHref\");\n\t\t\t\t" +
"\twindow.location.href = cachedHref;\n\t\t\t\t}\n\n\t\t\t\tfunction questionnairePreviousB" +
"uttonClick(e){}\n\t\t\t\tfunction questionnaireQuestionNumberIndicatorClick(e){}\n\t\t" +
"    \t</script>\n");

#line 639 "WebViews/Views/DragMatchingQuestionView.cshtml"
			}
			else
			{

#line default
#line hidden
WriteLiteral("\t\t    \t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\t\t\t\t\tvar checkAnswers = function() {}\n\t\t\t\t\t\t\n\t\t\t\t\tfunction questionnaireNe" +
"xtButtonClick(e)\n\t\t\t\t\t{\n\t\t\t\t\t\te.stopPropagation();\n\n\t\t\t\t\t\t//unlock setting a new" +
" page on the contentframe of the main interface\n\t\t\t\t\t\tnavigationBlocked = false;" +
"\n\n\t        \t\t\t//we need to give priority to the already saved ones since new instances can r" +
"andomize answers\n\t\t        \t\tvar savedHref = window.parent.questionnairePageLocations[");

#line 650 "WebViews/Views/DragMatchingQuestionView.cshtml"
							Write(Model.questionPosition);

#line default
#line hidden
WriteLiteral(" + 1];\n\t\t        \t\tif(savedHref && savedHref.length > 0) {\n" +
"\t\t        \t\t\twindow.location.href = savedHref;\n" +
"\t\t        \t\t\treturn;\n" +
"\t\t        \t\t}\n\n" +
"\t\t\t\t\t\tvar cachedHref = $(this).attr(\"cachedHref\");\n" +
"\t\t\t\t\t\twindow.location.href = cachedHref;\n" +
"\t\t\t\t\t}\n\n" +
"\t\t\t\t\tfunction questionnairePreviousButtonClick(e)\n" +
"\t\t\t\t\t{\n" +
"\t\t\t\t\t\te.stopPropagation();\n" +
"\t\t\t\t\t\t//unlock setting a new page on the contentframe of the main interface\n" +
"\t\t\t\t\t\tnavigationBlocked = false;\n\n" +
"\t\t        \t\tvar savedHref = window.parent.questionnairePageLocations[");

#line 666 "WebViews/Views/DragMatchingQuestionView.cshtml"
							Write(Model.questionPosition);

#line default
#line hidden
WriteLiteral(" - 1];\n\t\t        \t\tif(savedHref && savedHref.length > 0) {\n" +
"\t\t        \t\t\twindow.location.href = savedHref;\n" +
"\t\t        \t\t\treturn;\n" +
"\t\t        \t\t}\n\n" +
"\t\t\t\t\t\tvar cachedHref = $(this).attr(\"cachedHref\");\n" +
"\t\t\t\t\t\twindow.location.href = cachedHref;\n" +
"\t\t\t\t\t}\n\n" +
"\t\t\t\t\tfunction questionnaireQuestionNumberIndicatorClick(e)\n" +
"\t\t\t\t\t{\n\n" +
"\t\t\t\t\t\te.stopPropagation();\n" +
"\t\t\t\t\t\t//unlock setting a new page on the contentframe of the main interface\n" +
"\t\t\t\t\t\tnavigationBlocked = false;\n\n" +
"\t\t\t\t\t\tvar position = $(this).attr(\"position\");\n" +
"\t\t        \t\tvar savedHref = window.parent.questionnairePageLocations[position];\n" +
"\t\t        \t\tif(savedHref && savedHref.length > 0) {\n" +
"\t\t        \t\t\twindow.location.href = savedHref;\n" +
"\t\t        \t\t\treturn;\n" +
"\t\t        \t\t}\n\n" +
"\t\t\t\t\t\tvar cachedHref = $(this).attr(\"cachedHref\");\n" +
"\t\t\t\t\t\tcachedHref = cachedHref.replace(\"QuestionPlace=x\", \"QuestionPlace=\" + position);\n\n\n" +
"\t\t\t\t\t\twindow.location.href = cachedHref;\n" +
"\t\t\t\t\t}\n" +
"\t\t    \t</script>\n");

#line 700 "WebViews/Views/DragMatchingQuestionView.cshtml"
			}

#line default
#line hidden
WriteLiteral("\n\n\t    \t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\t\t\t\tsetQuestionnaireButtonHighlights();\n\n\t\t\t\ttry{\n\t\t    \t\tquestionnaireTotalQu" +
"estions = ");

#line 706 "WebViews/Views/DragMatchingQuestionView.cshtml"
		    			  Write(Model.totalQuestions.ToString());

#line default
#line hidden
WriteLiteral(";\n\t\t    \t\twindow.parent.questionnaireTotalQuestions = ");

#line 707 "WebViews/Views/DragMatchingQuestionView.cshtml"
		    			  Write(Model.totalQuestions.ToString());

#line default
#line hidden
WriteLiteral(";\n\t\t    \t} catch(e) {}\n        \t\twindow.parent.questionnaireQuestionTexts[");

#line 709 "WebViews/Views/DragMatchingQuestionView.cshtml"
				  Write(Model.questionPosition);

#line default
#line hidden
WriteLiteral("] = \"");

#line 709 "WebViews/Views/DragMatchingQuestionView.cshtml"
				  Write(JsFunctions.EscapeJsString(Model.question.QuestionText));

#line default
#line hidden
WriteLiteral("\";\n\n\t\t\t\t$(\"#questionnaireCheckAnswertButton\").click(checkAnswers);\n\t\t\t\t$(\"#questi" +
"onnaireNextButton, .questionnaireNextButton\").click(questionnaireNextButtonClick" +
");\n\t\t\t\t$(\"#questionnairePreviousButton\").click(questionnairePreviousButtonClick);" +
"\n\t\t\t\t$(\".questionnaireQuestionNumberIndicator\").click(questionnaireQuestionNumbe" +
"rIndicatorClick);\n\n\t\t\t\t$(\"#questionnaireDiagram a\").click(diagramTap);\n\t\t\t\tfunct" +
"ion diagramTap(e)\n\t\t\t\t{\n\t\t\t\t\te.stopPropagation();\n\t\t\t\t\tvar popUpContents = $(\"#" +
"questionDiagramImage\").clone();\n\t\t\t\t\twindow.parent.showPopUpDialogWithElement(popU" +
"pContents);\n\t\t\t\t\treturn false;\n\t\t\t\t}\n\n\t\t    \ttry{\n\t\t        \twindow.parent.quest" +
"ionnairePageLocations[");

#line 726 "WebViews/Views/DragMatchingQuestionView.cshtml"
				 Write(Model.questionPosition);

#line default
#line hidden
WriteLiteral("] = window.location.pathname;\n\n\t\t\t\t\tif(window.parent.questionnaireMatchingQuesti" +
"ons.indexOf(");

#line 728 "WebViews/Views/DragMatchingQuestionView.cshtml"
				 Write(Model.questionPosition);

#line default
#line hidden
WriteLiteral(") < 0){\n        \t\t\t\twindow.parent.questionnaireMatchingQuestions.push(");

#line 729 "WebViews/Views/DragMatchingQuestionView.cshtml"
				 Write(Model.questionPosition);

#line default
#line hidden
WriteLiteral(");\n\t\t\t\t\t}\n\n\t\t        \tvar currentSelectedAnswers = window.parent.questionnaireSelectedAnswers[");

#line 732 "WebViews/Views/DragMatchingQuestionView.cshtml"
				 Write(Model.questionPosition);

#line default
#line hidden
WriteLiteral("];\n\t\t        \tif(currentSelectedAnswers && currentSelectedAnswers.length > 0) {\n" +
"\t\t\t\t\t\tfor(var i = 0; i < currentSelectedAnswers.length; i++) {\n" +
"\t\t\t\t\t\t\tvar currentAnswer = currentSelectedAnswers[i].replace(\"{{{MATCHING}}}\", \"\");\n\n" +
"\t\t\t\t\t\t\tvar targetDroppable = $(\"div.draggableBracketFemale[index=\'\" + i + \"\']\");\n" +
"\t\t\t\t\t\t\tvar targetDraggable = $(\"div.draggableBracketMale[active=\'false\'][letterValue=\'\" + currentAnswer + \"\']\");\n" +
"\t\t\t\t\t\t\tif(targetDroppable.length > 0 && targetDraggable.length > 0) {\n" +
"\t\t\t\t\t\t\t\tdoDraggableDroppableInteraction(targetDraggable, targetDroppable);\n" +
"\t\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\t}\n" +
"\t\t        \t}\n" +
"\t\t    \t} catch(e){ console.log(e); } //don\'t interrupt, but still inform\n\n\n" +
"\t\t    \t//handle automatic resizing of containing frame\n" +
"\t            var MutationObserver = window.MutationObserver || window.WebKitMutationObserver;\n" +
"\t            if (MutationObserver){\n" +
"\t                var target = document.querySelector(\'#questionnaireWrapper\'),\n\n" +
"\t                    config = {\n" +
"\t                        attributes            : true,\n" +
"\t                        attributeOldValue     : false,\n" +
"\t                        characterData         : true,\n" +
"\t                        characterDataOldValue : false,\n" +
"\t                        childList             : true,\n" +
"\t                        subtree               : true\n" +
"\t                    },\n\n" +
"\t                    observer = new MutationObserver(function(mutations) {\n" +
"\t\t\t\t\t\t\tconsole.log(\"mutation observed\");\n" +
"\t                        window.parent.adjustActiveFrameToContents($(\"#questionnaireWrapper\").height());\n" +
"\t                    });\n\n" +
"\t                observer.observe(target, config);\n" +
"\t            }\n" +
"\t\t\t</script>\n\n" +
"    \t</div>\n    </div>\n</div>\n\n</body>\n</html>");
		}
	}
}
#pragma warning restore 1591
