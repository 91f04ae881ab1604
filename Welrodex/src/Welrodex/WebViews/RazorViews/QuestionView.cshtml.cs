using System;
using System.Collections.Generic;
using System.IO;

using WELRODEX.Data.Models;
using WELRODEX.Forms;
using WELRODEX.Utilities;
using WELRODEX.Settings;
using WELRODEX.Constants;

namespace WELRODEX.WebViews.RazorViews 
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
	public class QuestionView : QuestionViewBase
	{
		public QuestionnaireQuestion Model { get; set; }

        private static Tuple<string, object, bool>[] AttributeValue(object value)
        {
            return new[] { Tuple.Create<string, object, bool>("", value, false) };
        }

        private static Tuple<string, object, bool>[] WrappedAttributeValue(string prefix, object value, string suffix)
        {
            return new[]
            {
                Tuple.Create<string, object, bool>("", prefix, true),
                Tuple.Create<string, object, bool>("", value, false),
                Tuple.Create<string, object, bool>("", suffix, true)
            };
        }

        public static Action<TextWriter> buildQuestionChoice(string strQuestionId, string strQuestionText, string strQuestionPlace, string strQuestionRealPlace, string strCorrectAnswer, int questionPosition)
        {
            return __razor_helper_writer =>
            {
                if(!string.IsNullOrEmpty(strQuestionText))
                {
                    var id = "answer_" + strQuestionId + "_" + strQuestionRealPlace;
                    var correctAnswers = strCorrectAnswer.Split(';');
                    string value = "wrong";
                    int questionPerPoints = correctAnswers.Length;
                    var strQuestionPointValue = (questionPerPoints > 0 ? (1.0f / questionPerPoints) : 0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    foreach(var correctAnswer in correctAnswers) 
                    {
                        if(strQuestionRealPlace.Equals(correctAnswer))
                        {
                            value = "correct";
                            break;
                        }
                    }

                    string decodedString = WelrodexShared.HtmlDecode(strQuestionText);

                    WriteLiteralTo(__razor_helper_writer, "        <input type=\"radio\"");
                    WriteAttributeTo(__razor_helper_writer, "name", " name=\"", "\"", AttributeValue(id));
                    WriteAttributeTo(__razor_helper_writer, "id", " id=\"", "\"", AttributeValue(id));
                    WriteAttributeTo(__razor_helper_writer, "value", " value=\"", "\"", AttributeValue(value));
                    WriteAttributeTo(__razor_helper_writer, "pointValue", " pointValue=\"", "\"", AttributeValue(strQuestionPointValue));
                    WriteAttributeTo(__razor_helper_writer, "realValue", " realValue=\"", "\"", AttributeValue(strQuestionRealPlace));
                    WriteAttributeTo(__razor_helper_writer, "numberOfAnswers", " numberOfAnswers=\"", "\"", AttributeValue(questionPerPoints));
                    WriteLiteralTo(__razor_helper_writer, ">\n        <label");
                    WriteAttributeTo(__razor_helper_writer, "for", " for=\"", "\"", AttributeValue(id));
                    WriteLiteralTo(__razor_helper_writer, " class=\"questionChoiceButton\"");
                    WriteAttributeTo(__razor_helper_writer, "choiceValue", " choiceValue=\"", "\"", AttributeValue(value));
                    WriteLiteralTo(__razor_helper_writer, " isSelected=\"false\">\n        \t<div class=\"questionChoiceLetter\">");
                    WriteTo(__razor_helper_writer, strQuestionPlace);
                    WriteLiteralTo(__razor_helper_writer, "</div>\n");
                    WriteLiteralTo(__razor_helper_writer, decodedString);
                    WriteLiteralTo(__razor_helper_writer, "\n        </label>\n    \t<script type=\"text/javascript\">\n    \t\tif(window.parent.questionnaireAnswersText[");
                    WriteTo(__razor_helper_writer, questionPosition);
                    WriteLiteralTo(__razor_helper_writer, "] == null)\n    \t\t\twindow.parent.questionnaireAnswersText[");
                    WriteTo(__razor_helper_writer, questionPosition);
                    WriteLiteralTo(__razor_helper_writer, "] = [];\n\t\t\t\n    \t\tif(window.parent.questionnaireChoicesTexts[");
                    WriteTo(__razor_helper_writer, questionPosition);
                    WriteLiteralTo(__razor_helper_writer, "] == null)\n    \t\t\twindow.parent.questionnaireChoicesTexts[");
                    WriteTo(__razor_helper_writer, questionPosition);
                    WriteLiteralTo(__razor_helper_writer, "] = [];\n\n\t\t\twindow.parent.questionnaireAnswersText[");
                    WriteTo(__razor_helper_writer, questionPosition);
                    WriteLiteralTo(__razor_helper_writer, "].push({\"place\": \"");
                    WriteTo(__razor_helper_writer, strQuestionRealPlace);
                    WriteLiteralTo(__razor_helper_writer, "\", \"text\" : \"");
                    WriteTo(__razor_helper_writer, JsFunctions.EscapeJsString(strQuestionText));
                    WriteLiteralTo(__razor_helper_writer, "\"});\n\t\t\twindow.parent.questionnaireChoicesTexts[");
                    WriteTo(__razor_helper_writer, questionPosition);
                    WriteLiteralTo(__razor_helper_writer, "].push({\"place\": \"");
                    WriteTo(__razor_helper_writer, strQuestionRealPlace);
                    WriteLiteralTo(__razor_helper_writer, "\", \"text\" : \"");
                    WriteTo(__razor_helper_writer, JsFunctions.EscapeJsString(strQuestionText));
                    WriteLiteralTo(__razor_helper_writer, "\"});\n    \t</script>\n");
                }
            };
        }

        public override void Execute()
        {
            WriteLiteral("\n \n");

            string questionnaireTitle = Model.questionnaire.QuestionnaireName;
            var questionPlace = Model.questionPosition;
            var numOfQuestions = Model.totalQuestions;

            string questionPosition ="Question " + questionPlace.ToString() + " of " + numOfQuestions.ToString();

            string cachedHref = String.Empty;
            var pageId= "questionPage" + Model.question.QuestionId.ToString();
            var nextButtonDisplay = (Model.questionPosition == 1 || Model.questionnaire.QuestionnairePreventBackwardNavigation) ? "display:none;" : "";
            string nextButtonText = (Model.questionPosition == Model.totalQuestions) ? "Finish" : "Next";

            var previousQuestionHref = "talraFen://LoadQuestionPage?QuestionnaireId=" + Model.questionnaire.QuestionnaireId.ToString() + "&QuestionPlace=" + (questionPlace - 1).ToString() + "&NumQuestions=" + numOfQuestions.ToString() + "&QuestionsSignature=" + Model.questionsSignature + Model.question.QuestionId.ToString() + "::";
            var stationaryQuestionHref = "talraFen://LoadQuestionPage?QuestionnaireId=" + Model.questionnaire.QuestionnaireId.ToString() + "&QuestionPlace=x&NumQuestions=" + numOfQuestions.ToString() + "&QuestionsSignature=" + Model.questionsSignature + Model.question.QuestionId.ToString() + "::";

            WriteLiteral("\n\n");

            if (Model.IsLastQuestion)
            { 
                cachedHref = "talraFen://LoadQuestionnaireResultPage?QuestionnaireId=" + Model.questionnaire.QuestionnaireId.ToString();
            }
            else
            {
                cachedHref = "talraFen://LoadQuestionPage?QuestionnaireId=" + Model.questionnaire.QuestionnaireId.ToString() + "&QuestionPlace=" + (questionPlace + 1).ToString() + "&NumQuestions=" + numOfQuestions.ToString() + "&QuestionsSignature=" + Model.questionsSignature + Model.question.QuestionId.ToString() + "::";
            }

            WriteLiteral("\n\n<html>\n<head>  \n    <meta name=\"viewport\" content=\"width=device-width, initial-scale=1\" >\n\n    <script");
            WriteAttribute("src", " src=\"", "\"", WrappedAttributeValue("./jquery/", App.jQueryVersion, ".js"));
            WriteLiteral(" type=\"text/javascript\" id=\"jqueryScript\" ></script>\n    <script type=\"text/javascript\">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.allowCrossDomainPages = true;\n        });\n    </script>\n    <script");
            WriteAttribute("src", " src=\"", "\"", WrappedAttributeValue("./jquery/", App.jQueryMobileVersion, ".js"));
            WriteLiteral(" type=\"text/javascript\"  id=\"jqueryMobileScript\" ></script>\n    <link rel=\"stylesheet\"");
            WriteAttribute("href", " href=\"", "\"", WrappedAttributeValue("./jquery/css/", App.jQueryMobileVersion, ".css"));
            WriteLiteral(" type=\"text/css\" >\n");
            if(App.IncludeJqeryMigrationAgent)
            {
                WriteLiteral("        <script");
                WriteAttribute("src", " src=\"", "\"", WrappedAttributeValue("./jquery/", App.jQueryMigrationAgent, ".js"));
                WriteLiteral(" type=\"text/javascript\"  id=\"jqueryMigrationScript\"></script>\n");
            }
            WriteLiteral("\n");

            if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Reference)
            {
                WriteLiteral("    \t<link rel=\"stylesheet\" href=\"./css/reference.css\" >\n");
            }
            else if (ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse)
            {
                WriteLiteral("    \t<link rel=\"stylesheet\" href=\"./css/learningcourse.css\" >\n");
            }
            WriteLiteral("\n");

            //this includes the common css file located where the various client configuration src.
            if(!String.IsNullOrEmpty(ApplicationSettings.MainCssFile))
            {
                string fullCssFileName = "." + ApplicationSettings.MainCssFile;
                WriteLiteral("\t    <link rel=\"stylesheet\"");
                WriteAttribute("href", " href=\"", "\"", AttributeValue(fullCssFileName));
                WriteLiteral(" > \n");
            }

            WriteLiteral("\n    <style>\n        div.ui-page-active, #contentFrame\n        {\n            min-height: 100% !important;\n            height: 100% !important;\n            position:absolute;\n            top:0;\n            bottom:0;\n            left:0;\n            right:0;\n        }\n\n    </style>\n        \n    <script type=\"text/javascript\"> \n\t\tvar setQuestionnaireButtonHighlights = function()\n\t\t{\n    \t\tvar uiButtons = $('.questionnaireUiButton, #numQuestionsSelect-button');\n    \t\tuiButtons.off(); \n            uiButtons.removeClass('questionnaireUiButton_tap'); \n\t\t\tuiButtons.on('touchstart', function() {\n                $(this).addClass('questionnaireUiButton_tap');\n\t\t\t});\n\t\t\tuiButtons.on('touchend touchcancel', function() {\n                $(this).removeClass('questionnaireUiButton_tap');\n\t\t\t});\n\t\t}\n\n\t\tvar navigationBlocked = true;\n       function navigationIsBlocked()\n       {\n       \t\treturn navigationBlocked;\n       }\n\n\n\t\tvar setGlobalFontSize = function(size) {\n\t\t\t$(\"#fontSizeStyle\").remove();\n\t\t\tvar newStyleElement = $(\"<style id='fontSizeStyle'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\");\n\t\t\t$('body').append(newStyleElement);\n\t\t}\n\n\n        function showPopUpDialogWithElement(element)\n        {\n            element = $(element);\n            element.width(\"100%\");\n            $(\"#emptyPopupCloseButton\").show();\n            $(\"#topLevelEmptyPopUp-popup\").show();\n            var popUp = $(\"#topLevelEmptyPopUp\");\n            var xButton = $(\"#topLevelEmptyPopUp .popupBackButton\");\n            xButton.detach();\n            xButton.off().on('touchstart', hidePopUpDialog);\n\n            popUp.empty();\n            popUp.append(element);\n            popUp.append(xButton);\n\n            popUp.off();\n            popUp.on({\n                popupbeforeposition: function() {\n                    var maxHeight = $( window ).height() - 60 + \"px\";\n                    $( \".photopopup img\" ).css( \"max-height\", maxHeight );\n                }\n            });\n\n            popUp.popup( {history: false} );\n            popUp.popup(\"open\", {transition: \"fade\"});\n        }\n\n        function hidePopUpDialog(e)\n        {\n            e.stopPropagation();\n            var popUp = $(\"#topLevelEmptyPopUp\");\n            popUp.popup(\"close\");\n            return false;\n        }\n    </script>\n\n</head>\n<body id=\"documentBody\" style=\"background-color:#222;width:100%;\">\n\n");

            var pageClass = "fullScreenPage";
            if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse)
            {
                pageClass = "fullScreenPage-dark";
            }

            WriteLiteral("\n<div data-role=\"page\"");
            WriteAttribute("id", " id=\"", "\"", AttributeValue(pageId));
            WriteAttribute("class", " class=\"", "\"", new[]
            {
                Tuple.Create<string, object, bool>("", pageClass, false),
                Tuple.Create<string, object, bool>(" ", "ui-page-theme-c", true)
            });
            WriteLiteral(" >\n    <div role=\"main\" class=\"ui-content\">\n    \t\n    \t<div  id=\"questionnaireWrapper\">\n\t    \t<div id=\"navigationBlocker\"></div>\n\t    \t<div id=\"breadcrumbNavigationBlocker\"></div>\n\n\t\t\t<div id=\"questionnaireHeader\">\n\n");

            if(ApplicationSettings.AppType != ApplicationSettings.ApplicationType.LearningCourse)
            {
                WriteLiteral("\t\t\t\t\t<div id=\"questionnaireTitle\">");
                Write(questionnaireTitle);
                WriteLiteral("</div>\n");
            }
            WriteLiteral("\n");

            if(Model.questionnaire.QuestionnairePreventBackwardNavigation) 
            {
                WriteLiteral("\t\t\t\t\t<div id=\"questionPlaceTitle\">");
                Write(questionPosition);
                WriteLiteral("</div>\n");
            }
            else 
            {
                WriteLiteral("\t\t\t\t\t<div id=\"questionPlaceTitle\">\n\t\t\t\t\t\t#:\n");
                for(int i = 1; i <= numOfQuestions; i++) 
                {
                    var active = (i == questionPlace).ToString();
                    WriteLiteral("\t\t\t\t\t\t\t<a class=\"questionnaireQuestionNumberIndicator\"");
                    WriteAttribute("active", " active=\"", "\"", AttributeValue(active));
                    WriteAttribute("cachedHref", " cachedHref=\"", "\"", AttributeValue(stationaryQuestionHref));
                    WriteAttribute("position", " position=\"", "\"", AttributeValue(i));
                    WriteLiteral(">");
                    Write(i);
                    WriteLiteral("</a>\n");
                }
                WriteLiteral("\t\t\t\t\t</div>\n\t\t\t\t\t<div class=\"questionnaireBlankSpace\" />\n");
            }
            WriteLiteral("\n\t\t\t</div>\n\n\n");

            if(!String.IsNullOrEmpty(Model.question.QuestionImage))
            {
                WriteLiteral("                    <div id=\"questionnaireDiagram\">\n                        <a class=\"ui-btn ui-corner-all ui-shadow ui-btn-inline\">\n                            <img id=\"questionDiagramImage\"");
                WriteAttribute("src", " src=\"", "\"", AttributeValue(Model.question.QuestionImageFullPath));
                WriteAttribute("relativeSource", " relativeSource=\"", "\"", AttributeValue(Model.question.QuestionImage));
                WriteLiteral(" />\n                        </a>\n                    </div>\n");
            }

            WriteLiteral("\n\n\t    \t<fieldset data-role=\"controlgroup\" id=\"answersFieldSet\"> \n\t\t\t    <legend>");
            WriteLiteral(Model.question.QuestionText);
            WriteLiteral("</legend>\n");

            if(Model.question.CorrespondingMultipleChoiceQuestion != null)
            {
                var mcQuestion = Model.question.CorrespondingMultipleChoiceQuestion;
                if(Model.questionnaire.RandomAnswers && !Model.question.QuestionPreventAnswerRandomization)
                {
                    var letters = new List<string>() { "A", "B", "C", "D", "E", "F" };
                    var targets = new List<string>() { "A", "B", "C", "D", "E", "F" };

                    //simple shuffle of answers
                    var random = new Random();
                    for (int i = 0; i < targets.Count; i++) 
                    {
                        var temp = targets[i];
                        int randomIndex = random.Next(i, targets.Count);
                        targets[i] = targets[randomIndex];
                        targets[randomIndex] = temp;
                    }

                    int j = 0;
                    int x = 0;
                    for (; j < targets.Count; j++) 
                    {
                        string answerText = string.Empty;
                        switch(targets[j])
                        {
                            case "A":
                                answerText = mcQuestion.MultipleChoiceQuestionAnswerA;
                            break;
                            case "B":
                                answerText = mcQuestion.MultipleChoiceQuestionAnswerB;
                            break;
                            case "C":
                                answerText = mcQuestion.MultipleChoiceQuestionAnswerC;
                            break;
                            case "D":
                                answerText = mcQuestion.MultipleChoiceQuestionAnswerD;
                            break;
                            case "E":
                                answerText = mcQuestion.MultipleChoiceQuestionAnswerE;
                            break;
                            case "F":
                                answerText = mcQuestion.MultipleChoiceQuestionAnswerF;
                            break;
                        }

                        if(!string.IsNullOrEmpty(answerText))
                        {
                            Write(buildQuestionChoice(Model.question.QuestionId.ToString(), answerText, letters[x++], targets[j], mcQuestion.MultipleChoiceQuestionCorrectAnswer, Model.questionPosition));
                        }
                    }
                }
                else
                {
                    Write(buildQuestionChoice(Model.question.QuestionId.ToString(), mcQuestion.MultipleChoiceQuestionAnswerA, "A", "A", mcQuestion.MultipleChoiceQuestionCorrectAnswer, Model.questionPosition));
                    Write(buildQuestionChoice(Model.question.QuestionId.ToString(), mcQuestion.MultipleChoiceQuestionAnswerB, "B", "B", mcQuestion.MultipleChoiceQuestionCorrectAnswer, Model.questionPosition));
                    Write(buildQuestionChoice(Model.question.QuestionId.ToString(), mcQuestion.MultipleChoiceQuestionAnswerC, "C", "C", mcQuestion.MultipleChoiceQuestionCorrectAnswer, Model.questionPosition));
                    Write(buildQuestionChoice(Model.question.QuestionId.ToString(), mcQuestion.MultipleChoiceQuestionAnswerD, "D", "D", mcQuestion.MultipleChoiceQuestionCorrectAnswer, Model.questionPosition));
                    Write(buildQuestionChoice(Model.question.QuestionId.ToString(), mcQuestion.MultipleChoiceQuestionAnswerE, "E", "E", mcQuestion.MultipleChoiceQuestionCorrectAnswer, Model.questionPosition));
                    Write(buildQuestionChoice(Model.question.QuestionId.ToString(), mcQuestion.MultipleChoiceQuestionAnswerF, "F", "F", mcQuestion.MultipleChoiceQuestionCorrectAnswer, Model.questionPosition));
                }
            }
            WriteLiteral("\t\t\t</fieldset>\n\n");

            if(Model.questionnaire.QuestionnaireProvideFeedback)
            {
                if(!string.IsNullOrEmpty(Model.question.QuestionCorrectFeedback))
                {
                    WriteLiteral("\t\t\t\t\t<div id=\"questionCorrectFeedbackDiv\" class=\"questionFeedbackText\" style=\"display:none;\" >\n\t\t\t\t\t\t");
                    Write(Model.question.QuestionCorrectFeedback);
                    WriteLiteral("\n\t\t\t\t\t</div>\n");
                }

                if(!string.IsNullOrEmpty(Model.question.QuestionIncorrectFeedback))
                {
                    WriteLiteral("\t\t\t\t\t<div id=\"questionIncorrectFeedbackDiv\" class=\"questionFeedbackText\" style=\"display:none;\" >\n\t\t\t\t\t\t");
                    Write(Model.question.QuestionIncorrectFeedback);
                    WriteLiteral("\n\t\t\t\t\t</div>\n");
                }
            }
            WriteLiteral("\n");

            if(!string.IsNullOrEmpty(Model.question.QuestionQuestionType.QuestionTypeHint))
            {
                WriteLiteral("\t\t\t\t<div id=\"questionHint\" >\n\t\t\t\t\t");
                Write(Model.question.QuestionQuestionType.QuestionTypeHint);
                WriteLiteral("\n\t\t\t\t</div>\n");
            }
            WriteLiteral("\t\t\t");
            if(!string.IsNullOrEmpty(Model.question.QuestionQuestionType.QuestionTypeIncompleteHint))
            {
                WriteLiteral("\t\t\t\t<div id=\"incompleteQuestionHint\" style=\"display:none;\">\n\t\t\t\t\t");
                Write(Model.question.QuestionQuestionType.QuestionTypeIncompleteHint);
                WriteLiteral("\n\t\t\t\t</div>\n");
            }
            WriteLiteral("\t\t\t");
            if(!string.IsNullOrEmpty(Model.question.QuestionQuestionType.QuestionTypeCompleteHint))
            {
                WriteLiteral("\t\t\t\t<div id=\"completeQuestionHint\" style=\"display:none;\">\n\t\t\t\t\t");
                Write(Model.question.QuestionQuestionType.QuestionTypeCompleteHint);
                WriteLiteral("\n\t\t\t\t</div>\n");
            }

            WriteLiteral("\n\t\t\t<div id=\"questionnaireNavigation\">\n\t\t\t\t<table cellpadding=\"0px\" cellspacing=\"0px\" style=\"width:100%;\">\n\t\t\t\t\t<tr>\n\t\t\t\t\t\t<td style=\"width:50%;\">\n\t\t\t\t\t\t\t<a id=\"questionnairePreviousButton\"");
            WriteAttribute("cachedHref", " cachedHref=\"", "\"", AttributeValue(previousQuestionHref));
            WriteLiteral(" class=\"ui-btn ui-corner-all questionnaireUiButton\"");
            WriteAttribute("style", " style=\"", "\"", AttributeValue(nextButtonDisplay));
            WriteLiteral(">Previous</a>\n\t\t\t\t\t\t</td>\n\t\t\t\t\t\t<td style=\"width:50%;\">\n\t\t\t\t\t\t\t<a id=\"questionnaireNextButton\"");
            WriteAttribute("cachedHref", " cachedHref=\"", "\"", AttributeValue(cachedHref));
            WriteLiteral(" class=\"ui-btn ui-corner-all questionnaireUiButton questionnaireNextButton\">");
            Write(nextButtonText);
            WriteLiteral("</a>\n\t\t\t\t\t\t</td>\n\t\t\t\t\t</tr>\n\t\t\t\t</table>\n\t\t\t</div>\n\n\t\t<script>\n\t\t\tvar storeValuesForEvaluation = function() {\n\t\t\t\tvar selectedValues = [];\n\t\t\t\tvar selectedAnswers = $(\".questionChoiceButton[isReadyForGrading='true']\");\n\t\t\t\tselectedAnswers.each(function() {\n\t\t\t\t\tvar correspondingInput = $(\"#\" + $(this).attr(\"for\"));\n\t    \t\t\tvar letterValue = correspondingInput.attr('realValue');\n\n\t    \t\t\tif(selectedValues.indexOf(letterValue) < 0) {\n\t    \t\t\t\tselectedValues.push(letterValue);\n\t    \t\t\t}\n\t\t\t\t});\n    \t\t\twindow.parent.questionnaireSelectedAnswers[");
            Write(questionPlace);
            WriteLiteral("] = selectedValues;\n\n\n\t\t\t\tvar strCorrectAnswers = \"");
            Write(Model.question.CorrespondingMultipleChoiceQuestion != null ? Model.question.CorrespondingMultipleChoiceQuestion.MultipleChoiceQuestionCorrectAnswer : string.Empty);
            WriteLiteral("\";\n\t\t\t\tvar correctAnswers = strCorrectAnswers.split(\";\");\n    \t\t\twindow.parent.questionnaireCorrectAnswers[");
            Write(questionPlace);
            WriteLiteral("] = correctAnswers;\n\t\t\t}\n\t\t</script>\n\n    \t</div>\n\n");

            if(Model.questionnaire.QuestionnaireProvideFeedback)
            {
                WriteLiteral("\t    \t<script type=\"text/javascript\">\n\n\t\t\t\tfunction answerTrigger()\n\t\t\t\t{\n\t\t    \t\tvar choiceValue = $(this).attr('value');\n\t\t    \t\tvar pointValue = parseFloat($(this).attr(\"pointValue\"));\n\t\t    \t\tvar hasMultipleAnswers = pointValue < 1;\n\t\t    \t\tvar input = $(\"label[for='\" + $(this).attr('id') + \"']\");\n\t\t    \t\tif(choiceValue == \"correct\") {\n\t\t    \t\t\tinput.addClass(\"questionChoiceButton_Correct\");\n\t\t    \t\t\tif(input.attr(\"disabled\") != \"disabled\") {\n\t\t    \t\t\t\tinput.html(input.html() + \"<br /><span style='color:#005C00;'>Correct!</span>\");\n\t\t    \t\t\t\tif(!answerLocked) {\n\n\t\t    \t\t\t\t\tinput.attr(\"isReadyForGrading\", 'true');\n\t\t    \t\t\t\t\tinput.attr(\"hasImmediateFeedback\", 'true');\n\t\t    \t\t\t\t\tcurrentTotalForQuestion += pointValue;\n\t\t    \t\t\t\t\t//NOTE:questionnaireCorrectQuestions and questionnaireTotalQuestions held in CategoryView for refrence interface\n\t\t    \t\t\t\t\t//and on main view for learning course interfaces\n\t\t    \t\t\t\t\ttry{\n\t\t    \t\t\t\t\t\tquestionnaireCorrectQuestions += pointValue;\n\t\t    \t\t\t\t\t} catch(e) {\n\t\t    \t\t\t\t\t\twindow.parent.questionnaireCorrectQuestions += pointValue;\n\t\t    \t\t\t\t\t}\n\t\t    \t\t\t\t\tanswerLocked = currentTotalForQuestion == 1;\n\t\t\t\t\t\t\t\tif(answerLocked) {\n\t\t\t\t\t\t\t\t\t$(\"#questionCorrectFeedbackDiv\").show();\n\t\t\t\t\t\t\t\t\t$(\"#questionHint\").hide();\n\t\t\t\t\t\t\t\t\t$(\"#incompleteQuestionHint\").hide();\n\t\t\t\t\t\t\t\t\t$(\"#completeQuestionHint\").show();\n\t\t\t\t\t\t\t\t}\n\t\t    \t\t\t\t}\n\t\t    \t\t\t}\n\t\t    \t\t\tinput.attr(\"disabled\", \"disabled\");\n\t\t    \t\t} else {\n\t\t\t\t\t\tif(answerLocked) return;\n\n\t\t    \t\t\tinput.attr(\"isReadyForGrading\", 'true');\n\t\t    \t\t\tinput.attr(\"hasImmediateFeedback\", 'true');\n\t\t\t\t\t\t$(\"#questionIncorrectFeedbackDiv\").show();\n\t\t    \t\t\tinput.addClass(\"questionChoiceButton_Wrong\");\n\t\t    \t\t\tif(input.attr(\"disabled\") != \"disabled\") {\n\t\t    \t\t\t\tinput.html(input.html() + \"<br /><span style='color:#CC0000;'>Incorrect</span>\");\n\t\t\t\t\t\t\tanswerLocked = true;\n\t\t    \t\t\t\t$(\"input[value='correct']:radio\").trigger('change');\n\t\t\t\t\t\t\t$(\"#questionHint\").hide();\n\t\t\t\t\t\t\t$(\"#incompleteQuestionHint\").hide();\n\t\t\t\t\t\t\t$(\"#completeQuestionHint\").show();\n\t\t    \t\t\t}\n\t\t    \t\t\tinput.attr(\"disabled\", \"disabled\");\n\t\t    \t\t}\n\n\t\t\t\t\tstoreValuesForEvaluation();\n\t\t\t\t}\n\n\t\t\t\tfunction questionnaireNextButtonClick(e)\n\t\t\t\t{\n\t\t\t\t\te.stopPropagation();\n\n\t\t\t\t\t//if we haven't finished the question then don't allow the user to continue\n\t\t\t\t\tif(!answerLocked) {\n\t\t\t\t\t\t$(\"#questionHint\").hide();\n\t\t\t\t\t\t$(\"#completeQuestionHint\").hide();\n\t\t\t\t\t\t$(\"#incompleteQuestionHint\").show();\n\t\t\t\t\t\treturn;\n\t\t\t\t\t}\n\n\t\t\t\t\t//unlock setting a new page on the contentframe of the main interface\n\t\t\t\t\tnavigationBlocked = false;\n\n\t\t\t\t\tvar cachedHref = $(this).attr(\"cachedHref\");\n\t\t\t\t\twindow.location.href = cachedHref;\n\t\t\t\t}\n\n\t\t\t\tfunction questionnairePreviousButtonClick(e){}\n\t\t\t\tfunction questionnaireQuestionNumberIndicatorClick(e){}\n\t    \t</script>\n");
            }
            else
            {
                WriteLiteral("\t    \t<script type=\"text/javascript\">\n\n\t\t\t\tvar lastDeselect = null;\n\t\t\t\tfunction answerTrigger()\n\t\t\t\t{\n\t\t    \t\tvar choiceValue = $(this).attr('value');\n\t\t    \t\tvar pointValue = parseFloat($(this).attr(\"pointValue\"));\n\t\t    \t\tvar numberOfAnswers = parseInt($(this).attr(\"numberOfAnswers\"));\n\t\t    \t\tvar realAnswer = $(this).attr('realvalue');\n\t\t    \t\tvar hasMultipleAnswers = pointValue < 1;\n\t\t    \t\tvar input = $(\"label[for='\" + $(this).attr('id') + \"']\");\n\t\t    \t\tvar numberOfCurrentlySelectedOptions = $(\".questionChoiceButton[isSelected='true']\").length;\n\t\t    \t\tvar isCurrentlySelected = input.attr(\"isSelected\").toLowerCase() == \"true\";\n\n\t\t\t\t\tvar selectedValues = window.parent.questionnaireSelectedAnswers[");
                Write(questionPlace);
                WriteLiteral("];\n\t\t\t\t\tif(!selectedValues) selectedValues = [];\n\n\t\t\t\t\t//console.log(\"numberOfCurrentlySelectedOptions: \" + numberOfCurrentlySelectedOptions);\n\t\t\t\t\t//console.log(\"numberOfAnswers: \" + numberOfAnswers);\n\t\t\t\t\t//console.log(\"isCurrentlySelected: \" + isCurrentlySelected);\n\t\t\t\t\t\n\t\t    \t\tif(!isCurrentlySelected && numberOfCurrentlySelectedOptions >= numberOfAnswers) {\n\t\t    \t\t\tvar lastSelectedAnswer = selectedValues[0];\n\t\t    \t\t\tvar targetSelectedInput = $(\"div.ui-page-active input[realvalue='\" + lastSelectedAnswer + \"']\");\n\t\t    \t\t\tvar targetDeselectingLabel = targetSelectedInput.parent().find(\"label.questionChoiceButton\");\n\n\t\t\t\t\t//console.log(\"lastSelectedAnswer: \" + lastSelectedAnswer);\n\t\t\t\t\t//console.log(targetDeselectingLabel);\n\n\t\t\t\t\t\tlastDeselect = function() { targetDeselectingLabel.attr(\"isSelected\", false); };\n\t\t    \t\t\ttargetDeselectingLabel.attr(\"isSelected\", false);\n\t\t    \t\t\ttargetDeselectingLabel.attr(\"isReadyForGrading\", 'false');\n\n\t\t    \t\t\t//anything below iOS 9.0 will still show the styles as selected unless with give it a wake up kick.\n\t\t\t\t\t\ttargetDeselectingLabel.hide().show();\n\t\t\t\t\t\n\t\t    \t\t\tselectedValues.splice(0, 1);\n\t\t    \t\t}\n\n\t\t\t\t\tif(isCurrentlySelected) {\n\t\t    \t\t\tselectedValues.splice(selectedValues.indexOf(realAnswer), 1);\n\t\t\t\t\t}\n\n\n\t\t    \t\tinput.attr(\"isSelected\", !isCurrentlySelected);\n\t\t    \t\tinput.attr(\"isReadyForGrading\", !isCurrentlySelected);\n\n\t\t\t\t\t//same kick for iOS < 9.0\n\t\t\t\t\tinput.hide().show();\n\t\t\t\t\t\n\t\t\t\t\tstoreValuesForEvaluation();\n\n\t\t\t\t}\n\n\t\t\t\tfunction questionnaireNextButtonClick(e)\n\t\t\t\t{\n\t\t\t\t\te.stopPropagation();\n                    \n                    if($(\".questionChoiceButton[isSelected='true']\").length < 1) {\n                        $(\"#questionHint\").hide();\n                        $(\"#completeQuestionHint\").hide();\n                        $(\"#incompleteQuestionHint\").show();\n                        return;\n                    }\n\n\t\t\t\t\t//unlock setting a new page on the contentframe of the main interface\n\t\t\t\t\tnavigationBlocked = false;\n\n        \t\t\t//we need to give priority to the already saved ones since new instances can randomize answers\n\t        \t\tvar savedHref = window.parent.questionnairePageLocations[");
                Write(questionPlace);
                WriteLiteral(" + 1];\n\t        \t\tif(savedHref && savedHref.length > 0) {\n\t        \t\t\twindow.location.href = savedHref;\n\t        \t\t\treturn;\n\t        \t\t}\n\n\t\t\t\t\tvar cachedHref = $(this).attr(\"cachedHref\");\n\t\t\t\t\twindow.location.href = cachedHref;\n\t\t\t\t}\n\n\t\t\t\tfunction questionnairePreviousButtonClick(e)\n\t\t\t\t{\n\t\t\t\t\te.stopPropagation();\n\t\t\t\t\t//unlock setting a new page on the contentframe of the main interface\n\t\t\t\t\tnavigationBlocked = false;\n\n\t        \t\tvar savedHref = window.parent.questionnairePageLocations[");
                Write(questionPlace);
                WriteLiteral(" - 1];\n\t        \t\tif(savedHref && savedHref.length > 0) {\n\t        \t\t\twindow.location.href = savedHref;\n\t        \t\t\treturn;\n\t        \t\t}\n\n\t\t\t\t\tvar cachedHref = $(this).attr(\"cachedHref\");\n\t\t\t\t\twindow.location.href = cachedHref;\n\t\t\t\t}\n\n\t\t\t\tfunction questionnaireQuestionNumberIndicatorClick(e)\n\t\t\t\t{\n\n\t\t\t\t\te.stopPropagation();\n\t\t\t\t\t//unlock setting a new page on the contentframe of the main interface\n\t\t\t\t\tnavigationBlocked = false;\n\n\t\t\t\t\tvar position = $(this).attr(\"position\");\n\t        \t\tvar savedHref = window.parent.questionnairePageLocations[position];\n\t        \t\tif(savedHref && savedHref.length > 0) {\n\t        \t\t\twindow.location.href = savedHref;\n\t        \t\t\treturn;\n\t        \t\t}\n\n\t\t\t\t\tvar cachedHref = $(this).attr(\"cachedHref\");\n\t\t\t\t\tcachedHref = cachedHref.replace(\"QuestionPlace=x\", \"QuestionPlace=\" + position);\n\n\n\t\t\t\t\twindow.location.href = cachedHref;\n\t\t\t\t}\n\t    \t</script>\n");
            }

            WriteLiteral("\n\t\t<script type=\"text/javascript\">\n\t\t\tsetQuestionnaireButtonHighlights();\n\t\t\ttry{\n\t    \t\tquestionnaireTotalQuestions = ");
            Write(numOfQuestions.ToString());
            WriteLiteral(";\n\t    \t\twindow.parent.questionnaireTotalQuestions = ");
            Write(numOfQuestions.ToString());
            WriteLiteral(";\n\t    \t} catch(e) {}\n        \twindow.parent.questionnaireQuestionTexts[");
            Write(questionPlace);
            WriteLiteral("] = \"");
            Write(JsFunctions.EscapeJsString(Model.question.QuestionText));
            WriteLiteral("\";\n\n\t    \tvar answerLocked = false;\n\t    \tvar currentTotalForQuestion = 0;\n\n\t    \t$(\"input:radio\").change(answerTrigger);\n\t\t\t$(\"#questionnaireNextButton, .questionnaireNextButton\").click(questionnaireNextButtonClick);\n\t\t\t$(\"#questionnairePreviousButton\").click(questionnairePreviousButtonClick);\n\t\t\t$(\".questionnaireQuestionNumberIndicator\").click(questionnaireQuestionNumberIndicatorClick);\n\n\n\t\t\t$(\"#questionnaireDiagram a\").click(diagramTap);\n\t\t\tfunction diagramTap(e)\n\t\t\t{\n\t\t\t\te.stopPropagation();\n\n                var relativeSource = $(\"#questionDiagramImage\").attr(\"relativeSource\");\n                window.location.href = 'image://' + relativeSource + '?Modal=true';\n                    \n\t\t\t\t//var popUpContents = $(\"#questionDiagramImage\").clone();\n\t\t\t\t//window.parent.showPopUpDialogWithElement(popUpContents);\n\t\t\t\treturn false;\n\t\t\t}\n\n\t    \ttry{\n\t        \twindow.parent.questionnairePageLocations[");
            Write(questionPlace);
            WriteLiteral("] = window.location.pathname;\n\n\t        \tvar currentSelectedAnswers = window.parent.questionnaireSelectedAnswers[");
            Write(questionPlace);
            WriteLiteral("];\n\t        \tif(currentSelectedAnswers && currentSelectedAnswers.length > 0) {\n\t\t\t\t\tfor(var i = 0; i < currentSelectedAnswers.length; i++) {\n\t    \t\t\t\t$(\"input:radio[realValue='\" + currentSelectedAnswers[i] + \"']\").trigger(\"change\");\n\t\t\t\t\t}\n\t        \t}\n\t    \t} catch(e){ console.log(e); } //don't interrupt, but still inform\n\n\t    \t//handle automatic resizing of containing frame\n            var MutationObserver = window.MutationObserver || window.WebKitMutationObserver;\n            if (MutationObserver){\n                var target = document.querySelector('#questionnaireWrapper'),\n\n                    config = {\n                        attributes            : true,\n                        attributeOldValue     : false,\n                        characterData         : true,\n                        characterDataOldValue : false,\n                        childList             : true,\n                        subtree               : true\n                    },\n\n                    observer = new MutationObserver(function(mutations) {\n                        window.parent.adjustActiveFrameToContents($(\"#questionnaireWrapper\").height());\n                    });\n\n                observer.observe(target, config);\n            }\n\t\t</script>\n    </div>\n</div>\n\n\n\n        <div data-role=\"popup\" id=\"topLevelEmptyPopUp\" class=\"emptyPopUp\" data-overlay-theme=\"b\" data-corners=\"false\" data-tolerance=\"30,15\">\n            <a id=\"emptyPopupCloseButton\" style=\"display:none;\" class=\"popupBackButton ui-btn ui-corner-all ui-shadow ui-btn-b ui-icon-delete ui-btn-icon-notext ui-btn-right\">Close</a>\n        </div>\n    </body>\n</html>\n");
        }
    }
}
