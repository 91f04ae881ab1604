#pragma warning disable 1591

namespace WELRODEX.WebViews.RazorViews
{
	#line 1 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
using System;
	
	#line default
	#line hidden
	
	#line 2 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
	
	#line default
	#line hidden
	
	#line 3 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
	
	#line default
	#line hidden
	
	#line 4 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
	
	#line default
	#line hidden
	
	#line 5 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
	
	#line default
	#line hidden
	
	#line 6 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
using WELRODEX.Data.Models;
	
	#line default
	#line hidden
	
	#line 7 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
using WELRODEX.Forms;
	
	#line default
	#line hidden
	
	#line 8 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
using WELRODEX.Settings;
	
	#line default
	#line hidden
	
	#line 9 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
using Newtonsoft.Json;
	
	#line default
	#line hidden
	
using WELRODEX.Utilities;
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
	public class QuestionnaireResultsView : QuestionnaireResultsViewBase
	{
#line hidden

#line 10 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
     public Questionnaire Model { get; set; }

#line default
#line hidden
  
        public override void Execute()
        {
WriteLiteral("\n");

WriteLiteral("\n");

WriteLiteral("<html>\n" +
"<head>  \n" +
"    <meta name=\"viewport\" content=\"width=device-width, initial-scale=1\" >\n" +
"\n" +
"    <script src=\"./jquery/");

#line 34 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
            Write(App.jQueryVersion);

#line default
#line hidden
WriteLiteral(".js\" type=\"text/javascript\" id=\"jqueryScript\" ></script>\n" +
"    <script type=\"text/javascript\">\n" +
"        $( document ).bind( \"mobileinit\", function() {\n" +
"            $.mobile.allowCrossDomainPages = true;\n" +
"        });\n" +
"    </script>\n" +
"    <script src=\"./jquery/");

#line 40 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
           Write(App.jQueryMobileVersion);

#line default
#line hidden
WriteLiteral(".js\" type=\"text/javascript\"  id=\"jqueryMobileScript\" ></script>\n" +
"    <link rel=\"stylesheet\" href=\"./jquery/css/");

#line 41 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                           Write(App.jQueryMobileVersion);

#line default
#line hidden
WriteLiteral(".css\" type=\"text/css\" >\n");

#line 42 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
    
            
#line default
#line hidden
#line 42 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
     if (App.IncludeJqeryMigrationAgent)
    {

#line default
#line hidden
WriteLiteral("        <script src=\"./jquery/");

#line 44 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                Write(App.jQueryMigrationAgent);

#line default
#line hidden
WriteLiteral(".js\" type=\"text/javascript\"  id=\"jqueryMigrationScript\"></script>\n");

#line 45 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
            
        }

#line default
#line hidden
WriteLiteral("\n");

#line 47 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
     if (ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Reference)
    {

#line default
#line hidden
WriteLiteral("    \t<link rel=\"stylesheet\" href=\"./css/reference.css\" >\n");

#line 49 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
            
        }
        else if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse)
        {

#line default
#line hidden
WriteLiteral("    \t<link rel=\"stylesheet\" href=\"./css/learningcourse.css\" >\n");

#line 52 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
            
        }

#line default
#line hidden
WriteLiteral("\n");

#line 54 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
    
        if(!string.IsNullOrEmpty(ApplicationSettings.MainCssFile))
        {
            string path = "." + ApplicationSettings.MainCssFile;
            

#line default
#line hidden
WriteLiteral("\t    <link rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new Tuple<string, object, bool>[]
{
    Tuple.Create<string, object, bool>("", path, false)
});

WriteLiteral(" > \n");

#line 57 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
           
        }

#line default
#line hidden
WriteLiteral("\n" +
"    <style>\n" +
"        div.ui-page-active\n" +
"        {\n" +
"            min-height: 0 !important;\n" +
"            height:100% !important;\n" +
"        }\n" +
"\n" +
"    </style>\n" +
"        \n" +
"    <script type=\"text/javascript\"> \n" +
"\n" +
"\n" +
"\n" +
"            \n" +
"\t\tvar setQuestionnaireButtonHighlights = function()\n" +
"\t\t{\n" +
"    \t\tvar uiButtons = $('.questionnaireUiButton, #numQuestionsSelect-button');\n" +
"    \t\tuiButtons.off(); \n" +
"            uiButtons.removeClass('questionnaireUiButton_tap'); \n" +
"\t\t\tuiButtons.on('touchstart', function() {\n" +
"                $(this).addClass('questionnaireUiButton_tap');\n" +
"\t\t\t});\n" +
"\t\t\tuiButtons.on('touchend touchcancel', function() {\n" +
"                $(this).removeClass('questionnaireUiButton_tap');\n" +
"\t\t\t});\n" +
"\t\t}\n" +
"\n" +
"\t\tvar setGlobalFontSize = function(size) {\n" +
"\t\t\t$(\"#fontSizeStyle\").remove();\n" +
"\t\t\tvar newStyleElement = $(\"<style id='fontSizeStyle'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\");\n" +
"\t\t\t$('body').append(newStyleElement);\n" +
"\t\t}\n" +
"\n" +
"\n" +
"\n" +
"        var mutationObserver = null;\n" +
"        var MutationObserver = window.MutationObserver || window.WebKitMutationObserver;\n" +
"            \n" +
"\t\t$(document).on('pagechange', function (e) {\n" +
"\t\t\t$(\".ui-page-active .forcedBackButton\").off();\n" +
"\t\t\t$(\".ui-page-active .forcedBackButton\").on('touchstart', goToMainPage);\n" +
"\n" +
"\n" +
"            if (MutationObserver){\n" +
"\n" +
"                var target = document.querySelector(\"div.ui-page-active\");\n" +
"                mutationObserver != null && mutationObserver.disconnect();\n" +
"                mutationObserver = new MutationObserver(function(mutations) {\n" +
"                    window.parent.adjustActiveFrameToContents($(\"div.ui-page-active\").height());\n" +
"                });\n" +
"\n" +
"                mutationObserver.observe(target, {\n" +
"                    attributes            : true,\n" +
"                    attributeOldValue     : false,\n" +
"                    characterData         : true,\n" +
"                    characterDataOldValue : false,\n" +
"                    childList             : true,\n" +
"                    subtree               : true\n" +
"                });\n" +
"            } \n" +
"\n" +
"            \n" +
"\t\t});\n" +
"\n" +
"\t\tvar goToMainPage = function() {\n" +
"\t\t\t$.mobile.changePage(\"#pagePage\", {\n" +
"\t\t    \ttransition: 'slide',\n" +
"\t\t    \treverse: true\n" +
"\t\t\t});\n" +
"\t\t}\n" +
"    </script>\n" +
"\n" +
"</head>\n" +
"<body id=\"documentBody\" style=\"background-color:#222;width:100%;\">\n" +
"\n");

#line 148 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
 
    var pageTooltip = "fullScreenPage";
    if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse){
        pageTooltip = "fullScreenPage-dark";
    }

#line default
#line hidden
WriteLiteral("\n");

WriteLiteral("<div data-role=\"page\" id=\"pagePage\"");

WriteAttribute("class", " class=\"", "\"", new Tuple<string, object, bool>[]
{
    Tuple.Create<string, object, bool>("", pageTooltip, false),
    Tuple.Create<string, object, bool>(" ", "ui-page-theme-c", true)
});

WriteLiteral("  style=\"min-height:0 !important;\">\n    <div role=\"main\" class=\"ui-content\" >\n    " +
"\t<div id=\"navigationBlocker\"></div>\n\n");

#line 157 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
    
        var questionnaireTitle = Model.QuestionnaireName;

#line default
#line hidden
WriteLiteral("\n\n    \t<div id=\"questionnaireWrapper\" style=\"text-align:center;\" >\n\n");

#line 162 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
            
            
#line default
#line hidden
#line 162 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
             if (ApplicationSettings.AppType != ApplicationSettings.ApplicationType.LearningCourse)
            {
        

#line default
#line hidden
WriteLiteral("    \t\t\t<div id=\"questionnaireTitle\" class=\"questionnaireTitle-NoBorder\">");

#line 164 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                                                         Write(questionnaireTitle);

#line default
#line hidden
WriteLiteral("</div>\n");

#line 165 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                    
            }
        

#line default
#line hidden
WriteLiteral("\t\t\t\t\t\n\t    \t<div id=\"questionnaireSummaryLabel\">Summary</div>\n\t    \t<div id=\"ques" +
"tionnaireSummaryPercent\"></div>\n\t    \t<div id=\"questionnaireSummaryDetail\"></div" +
">\n\n\t    \t");

WriteLiteral("\n");

#line 172 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
              
        if(Model.QuestionnaireEnableMissedQuestionsReport)
        {

#line default
#line hidden
WriteLiteral("\t    \t\t<a id=\"missedQuestionReportLink\" href=\"#missedQuestionReportPage\" data-tra" +
"nsition=\"slide\" >View Missed Questions</a>\n");

#line 175 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
        }

#line default
#line hidden
WriteLiteral("\n\t    \t<div id=\"questionnaireSummaryResults\"></div>\n\n            <div id=\"questionnaireAtte" +
"mptsReport\"></div>\n\n\n\t\t\t<div>\n\n");

#line 181 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
             if (ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Reference)
            {

#line default
#line hidden
WriteLiteral("\t\t\t\t\t<a id=\"questionnaireGoButton\" href=\"javascript:window.parent.doBackHistory();" +
"\" class=\"ui-btn ui-corner-all questionnaireUiButton\">Exit</a>\n");

#line 183 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                    
            }
            else if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse)
            {
                
                var tryAgainButtonHref = @"App://LoadQuestionnaire?QuestionnaireId=" + Model.QuestionnaireId.ToString();

#line default
#line hidden
WriteLiteral("<a id=\"questionnaireSecondGoButton\" style=\"display:none;margin-bottom" +
":10px;\" href=\"javascript:window.parent.doExplicitCompleteTabClick();\" class=\"ui-bt" +
"n learningCourseButton ui-corner-all questionnaireUiButton\">Send Completion</a>\n" +
"\t\t\t\t\t<a id=\"questionnaireGoButton\" style=\"margin-bottom:10px;\" href=\"");

#line 189 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                                                                                                                        Write(tryAgainButtonHref);

#line default
#line hidden
WriteLiteral("\" class=\"ui-btn learningCourseButton ui-corner-all questionnaireUiButton\">Try Again<" +
"/a>\n                    <a id=\"questionnaireGoNextCatButton\" style=\"display:none;ma" +
"rgin-bottom:10px;\" href=\"javascript:window.parent.getNextCategoryTopContent();\" c" +
"lass=\"ui-btn learningCourseButton ui-corner-all questionnaireUiButton\">Continue Co" +
"urse</a>\n");

#line 190 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                    
            }

#line default
#line hidden
WriteLiteral("\t\t\t</div>\n\n");

#line 193 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
            
            
#line default
#line hidden
#line 193 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
             if(Model.QuestionnaireProvideFeedback)
            {

#line default
#line hidden
WriteLiteral("\t        \t<script type=\"text/javascript\">\n" +
"\t        \t\tvar correctQuestions;\n" +
"\t        \t\tvar totalQuestions;\n" +
"\t        \t\ttry{\n" +
"\t\t        \t\tcorrectQuestions = questionnaireCorrectQuestions;\n" +
"\t\t        \t\ttotalQuestions = questionnaireTotalQuestions;\n" +
"\t        \t\t} catch(e) {\n" +
"\t\t        \t\tcorrectQuestions = window.parent.questionnaireCorrectQuestions;\n" +
"\t\t        \t\ttotalQuestions = window.parent.questionnaireTotalQuestions;\n" +
"\t        \t\t}\n" +
"\n" +
"\t        \t</script>\n");

#line 204 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                
            }
            else
            {

#line default
#line hidden
WriteLiteral("\t        \t<script type=\"text/javascript\">\n" +
"\n" +
"\t        \t\tvar correctQuestions = 0;\n" +
"\t        \t\tvar totalQuestions;\n" +
"\t        \t\ttry{\n" +
"\t\t        \t\ttotalQuestions = questionnaireTotalQuestions;\n" +
"\t        \t\t} catch(e) {\n" +
"\t\t        \t\ttotalQuestions = window.parent.questionnaireTotalQuestions;\n" +
"\t        \t\t}\n" +
"\n" +
"\n" +
"\t\t\t\t\tvar questionnaireSelectedAnswers = window.parent.questionnaireSelectedAnswers;\n" +
"\t\t\t\t\tvar questionnaireCorrectAnswers = window.parent.questionnaireCorrectAnswers;\n" +
"\n" +
"\n" +
"\t\t\t\t\tfor(var i = 1; i < questionnaireCorrectAnswers.length; i++) {\n" +
"\t\t\t\t\t\tvar currentSelectedAnswers = questionnaireSelectedAnswers[i];\n" +
"\t\t\t\t\t\tvar currentCorrectAnswers = questionnaireCorrectAnswers[i];\n" +
"\n" +
"\t\t\t\t\t\t//no answer, no score\n" +
"\t\t\t\t\t\tif(!currentSelectedAnswers || !currentCorrectAnswers) continue;\n" +
"\n" +
"\t\t\t\t\t\tvar valuePerChoice = 1.0 / currentCorrectAnswers.length;\n" +
"\n" +
"\t\t\t\t\t\tfor(var j = 0; j < currentSelectedAnswers.length; j++) {\n" +
"\t\t\t\t\t\t\tvar currVal = currentSelectedAnswers[j];\n" +
"\n" +
"\t\t\t\t\t\t\tvar matching = false;\n" +
"\t\t\t\t\t\t\tif(currVal.indexOf(\"{{{MATCHING}}}\") >= 0) {\n" +
"\t\t\t\t\t\t\t\tcurrVal = currVal.replace(\"{{{MATCHING}}}\", \"\");\n" +
"\t\t\t\t\t\t\t\tmatching = true;\n" +
"\t\t\t\t\t\t\t}\n" +
"\n" +
"\t\t\t\t\t\t\tif(!matching) {\n" +
"\t\t\t\t\t\t\t\tif(currentCorrectAnswers.indexOf(currVal) >= 0) {\n" +
"\t\t\t\t\t\t\t\t\tcorrectQuestions += valuePerChoice;\n" +
"\t\t\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\t\t} else {\n" +
"\t\t\t\t\t\t\t\tif(currentCorrectAnswers[j] == currVal) {\n" +
"\t\t\t\t\t\t\t\t\tcorrectQuestions += valuePerChoice;\n" +
"\t\t\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\t}\n" +
"\t\t\t\t\t}\n" +
"\n" +
"\t        \t</script>\n");

#line 251 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
            }
        

#line default
#line hidden
WriteLiteral("\n\n        \t<script type=\"text/javascript\">\n        \t\tsetQuestionnaireButtonHighlig" +
"hts();\n\n");

#line 257 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
            
            var passingGrade = WelrodexShared.IsDebug
                ? (Model.QuestionnairePassingScore == -1f ? "-1" : "0")
                : Model.QuestionnairePassingScore.ToString();

#line default
#line hidden
WriteLiteral("\n        \t\tvar passingGrade = ");

#line 263 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                           Write(passingGrade);

#line default
#line hidden
WriteLiteral(";\n" +
"\n" +
"        \t\tvar percentCorrect = totalQuestions == 0 ? 0 : Math.floor((correctQuestions * 100) / totalQuestions);\n" +
"        \t\tvar roundedCorrectQuestions = Math.floor(correctQuestions * 10) / 10; //round to the nearest tenth\n" +
"        \t\tvar details = \"You answered \" + roundedCorrectQuestions + \" out of \" + totalQuestions + \" correctly!\";\n" +
"\n" +
"        \t\tvar passed = passingGrade >= 0 && percentCorrect >= passingGrade;\n" +
"\n" +
"        \t\tvar results = \t\"<span style='color:\" + (passed ? \"#00CC00\" : \"red\") + \"'>\" +\n" +
"        \t\t\t\t\t\t\t\"Assessment \" + (passed ? \"Passed\" : \"Failed\") + \"! <br />\" + \n" +
"        \t\t\t\t\t\t\t\"Passing grade: \" + passingGrade + \"%\" +\n" +
"        \t\t\t\t\t\t\"</span>\";\n" +
"\n" +
"\n" +
"        \t\t$(\"#questionnaireSummaryPercent\").html(percentCorrect + \"%\");\n" +
"        \t\t$(\"#questionnaireSummaryDetail\").html(details);\n" +
"\n" +
"        \t\t//if we have no passing score set just show results and don't 'evaluate'\n" +
"        \t\tif(passingGrade > -1){\n" +
"        \t\t\t$(\"#questionnaireSummaryResults\").html(results);\n" +
"        \t\t}\n" +
"\n" +
"        \t\tif(percentCorrect >= 100 || (percentCorrect <= 0 && (!window.parent.questionnaireSelectedAnswers || window.parent.questionnaireSelectedAnswers.length <= 0))) {\n" +
"        \t\t\t$(\"#missedQuestionReportLink\").hide();\n" +
"        \t\t}\n" +
"\n" +
"\t\t\t    var continueCourseButtonExists = false;\n" +
"\t\t\t\tif(passed && window.parent.currentContentIsLastContentInCategory() && !");

#line 293 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
               Write(Model.QuestionnaireIsPostTest.ToString().ToLower());

#line default
#line hidden
WriteLiteral(") {\n" +
"                    $(\"#questionnaireGoNextCatButton\").show();\n" +
"\t\t\t\t\tcontinueCourseButtonExists = true;\n" +
"\t\t\t\t}\n" +
"\n" +
"                var usingGoButton = false;\n" +
"\n" +
"\n" +
"                        if(");

#line 303 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                  Write(Model.QuestionnaireIsPreTest.ToString().ToLower());

#line default
#line hidden
WriteLiteral(") {\n" +
"                        \n" +
"                            if(passed) {\n" +
"                                if(!continueCourseButtonExists){\n" +
"\n");

#line 309 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                                     
                                        if(!CourseCompletionInfo.CurrentCourseInfo.PretestTaken){

#line default
#line hidden
WriteLiteral("                                        ");

WriteLiteral("\n                                            window.parent.preTestPassed = true;\n" +
"                                        ");

WriteLiteral("\n");

#line 313 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                                        }
                                        

#line default
#line hidden
WriteLiteral("\n" +
"                                    $(\"#questionnaireSecondGoButton.learningCourseButton\").show();\n" +
"                                }\n" +
"                        \n" +
"                            } else {\n" +
"                        \n" +
"                            }\n" +
"\n" +
"                            $(\"#questionnaireGoButton.learningCourseButton\").html(\"Continue To Course\");\n" +
"                            $(\"#questionnaireGoButton.learningCourseButton\").attr(\"href\" , \"app://SetLastActiveContentAsViewedAndGetNextContent\");\n" +
"\n" +
"                            usingGoButton = true;\n" +
"                        \n" +
"                        } else if(");

#line 325 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                              Write(Model.QuestionnaireIsPostTest.ToString().ToLower());

#line default
#line hidden
WriteLiteral(") {\n                            if(passed) {\n                                //se" +
"t the try again button\n                                //will only affect lea" +
"rning courses\n");

#line 329 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                                 
                                    if (ApplicationSettings.EnableCourseCompletion)
                                    {

#line default
#line hidden
WriteLiteral("                                    ");

WriteLiteral("\n" +
"                                        $(\"#questionnaireGoButton.learningCourseButton\").html(\"Send Completion\");\n" +
"                                        $(\"#questionnaireGoButton.learningCourseButton\").attr(\"href\" , \"javascript:window.parent.doExplicitCompleteTabClick();\");\n" +
"                                    ");

WriteLiteral("\n");

#line 335 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                                    }
                                    else
                                    {

#line default
#line hidden
WriteLiteral("                                    ");

WriteLiteral("\n" +
"                                        $(\"#questionnaireGoButton.learningCourseButton\").html(\"Restart\");\n" +
"                                    ");

WriteLiteral("\n");

#line 339 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                                    }
                                    

#line default
#line hidden
WriteLiteral("                                usingGoButton = true;\n" +
"                            } else {\n" +
"                            }\n" +
"                        } else {\n" +
"                            if(passed) {\n" +
"                                $(\"#questionnaireGoButton.learningCourseButton\").html(\"Continue\");\n" +
"                                $(\"#questionnaireGoButton.learningCourseButton\").attr(\"href\" , \"app://SetLastActiveContentAsViewedAndGetNextContent\");\n" +
"                            } else {\n" +
"                                if(");

#line 348 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                              Write(Model.QuestionnaireMaxFails);

#line default
#line hidden
WriteLiteral(" > 0) {\n" +
"                                    var remainingTriedMessage =   \"<span style='color:red'>\" + \"Attemps remaining: ");

#line 349 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                                                                                                                  Write(Model.GetNumberOfAttemptsRemaining() - 1);

#line default
#line hidden
WriteLiteral("\" + \"</span>\";\n" +
"                                    $(\"#questionnaireAttemptsReport\").html(remainingTriedMessage);\n" +
"                                }\n" +
"                            }\n" +
"                        }\n" +
"            \n" +
"                        \n" +
"                if(!usingGoButton && passed) {\n" +
"                    $(\"#questionnaireGoButton.learningCourseButton\").hide();\n" +
"\t\t\t\t}\n" +
"                    \n" +
"\n" +
"                //send a message to mark questionnaire as viewed\n" +
"                setTimeout(function() {\n" +
"                    window.location.href = \"app://SetLastActiveContentAsViewedAndRecordAssesmentScore?IsPreTest=");

#line 366 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                                                                                                        Write(Model.QuestionnaireIsPreTest);

#line default
#line hidden
WriteLiteral("\" + \n" +
"                                            \"&AssesmentScore=\" + percentCorrect + \n" +
"                                            \"&QuestionnaireId=\" + \"");

#line 368 "..\..\WebViews\RazorViews\QuestionnaireResultsView.cshtml"
                                               Write(Model.QuestionnaireId.ToString());

#line default
#line hidden
WriteLiteral("\" +\n" +
"                                            \"&Passed=\" + passed;\n" +
"                }, 500);\n" +
"\n" +
"\t\t\t\t\n" +
"        \t</script>\n" +
"\t\t</div>\n" +
"    </div>\n" +
"</div>\n" +
"\n" +
"\n" +
"\t\t<div data-role=\"page\" id=\"missedQuestionReportPage\" class=\"modularPage fullScreenPage-has-header ui-page-theme-b\" style=\"min-height:0 !important;\">\n" +
"\t\t \t <div class=\"modularPageTitle\"  data-role=\"header\">\n" +
"\t\t \t \t<a role=\"button\" class=\"forcedBackButton ui-btn ui-corner-all ui-shadow ui-btn-left ui-toolbar-back-btn ui-icon-carat-l ui-btn-icon-left\" >Back</a>\n" +
"\t\t \t \t<p>Missed Questions</p>\n" +
"\t\t \t </div>\n" +
"\t\t\t <div role=\"main\" class=\"ui-content\">\n" +
"\n" +
"\t\t\t \t<style>\n" +
"\t\t\t \t\t#mainTable td, #mainTable table td, #mainTable table th\n" +
"\t\t\t \t\t{\n" +
"\t\t\t \t\t\tborder: solid #666 1px;\n" +
"\t\t\t \t\t\tpadding: 2px;\n" +
"\t\t\t\t\t\tcolor: white;\n" +
"\t\t\t \t\t}\n" +
"\n" +
"\n" +
"\t\t\t \t\t#mainTable li.collapsibleListItem\n" +
"\t\t\t\t\t{\n" +
"\t\t\t\t\t\tpadding-left: 0 !important;\n" +
"\t\t\t\t\t}\n" +
"\n" +
"\t\t\t \t\t.tdHeader\n" +
"\t\t\t \t\t{\n" +
"\t\t\t \t\t\ttext-align: center;\n" +
"\t\t\t\t\t\tfont-weight: bold;\n" +
"\t\t\t \t\t}\n" +
"\n" +
"\t\t\t \t\t.questionAnswerTd\n" +
"\t\t\t \t\t{\n" +
"\t\t\t \t\t\tvertical-align:top;\n" +
"\t\t\t \t\t}\n" +
"\n" +
"\t\t\t \t</style>\n" +
"\n" +
"\n" +
"    \t\t\t<ul id=\"mainTable\" class=\"linkList\" data-role=\"listview\" data-inset=\"true\">\n" +
"\t\t\t\t</ul>\n" +
"\n" +
"\t \t\t\t<script>\n" +
"\t\t\t\t\tvar questionnaireSelectedAnswers = window.parent.questionnaireSelectedAnswers;\n" +
"\t\t\t\t\tvar questionnaireCorrectAnswers = window.parent.questionnaireCorrectAnswers;\n" +
"\t\t\t\t\tvar questionnaireAnswersText = window.parent.questionnaireAnswersText;\n" +
"\t\t\t\t\tvar questionnaireChoicesTexts = window.parent.questionnaireChoicesTexts;\n" +
"\t\t\t\t\tvar questionnaireQuestionsTexts = window.parent.questionnaireQuestionTexts;\n" +
"\n" +
"\t\t\t\t\tvar selectedQuestionNumbers = Object.keys(questionnaireSelectedAnswers);\n" +
"\n" +
"\n" +
"\t\t\t\t\tvar getQuestionTextForNumberAndLetter = function(number, letter) {\n" +
"\t\t\t\t\t\tvar questionAnswers = questionnaireAnswersText[number];\n" +
"\t\t\t\t\t\tif(!questionAnswers) return null;\n" +
"\n" +
"\t\t\t\t\t\tfor(var i = 0, l = questionAnswers.length; i < l; i++) {\n" +
"\t\t\t\t\t\t\tvar currentQuestion = questionAnswers[i];\n" +
"\t\t\t\t\t\t\tif(currentQuestion.place.toLowerCase() == letter.toLowerCase())\n" +
"\t\t\t\t\t\t\t\treturn currentQuestion.text;\n" +
"\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\treturn null;\n" +
"\t\t\t\t\t};\n" +
"\n" +
"\t\t\t\t\tvar getQuestionChoiceTextForNumberAndLetter = function(number, letter) {\n" +
"\t\t\t\t\t\tvar questionChoices = questionnaireChoicesTexts[number];\n" +
"\t\t\t\t\t\tif(!questionChoices) return null;\n" +
"\n" +
"\t\t\t\t\t\tfor(var i = 0, l = questionChoices.length; i < l; i++) {\n" +
"\t\t\t\t\t\t\tvar currentQuestion = questionChoices[i];\n" +
"\t\t\t\t\t\t\tif(currentQuestion.place.toLowerCase() == letter.toLowerCase())\n" +
"\t\t\t\t\t\t\t\treturn currentQuestion.text;\n" +
"\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\treturn null;\n" +
"\t\t\t\t\t};\n" +
"\n" +
"\t\t\t\t\tfor(var i = 0, l = selectedQuestionNumbers.length; i < l; i++) {\n" +
"\t\t\t\t\t\tvar currentQuestionNumber = selectedQuestionNumbers[i];\n" +
"\t\t\t\t\t\tvar selectedAnswer = questionnaireSelectedAnswers[currentQuestionNumber];\n" +
"\t\t\t\t\t\tvar correctAnswer = questionnaireCorrectAnswers[currentQuestionNumber];\n" +
"\n" +
"\n" +
"\t\t\t\t\t\tvar answersAreEmpty = function(answers) {\n" +
"\t\t\t\t\t\t\tif (!answers) return true;\n" +
"\t\t\t\t\t\t\tvar empty = true;\n" +
"\n" +
"\t\t\t\t\t\t\tfor(var n = 0; n < answers.length; n++) {\n" +
"\t\t\t\t\t\t\t\tif( answers[n] && answers[n].replace(\"{{{MATCHING}}}\", \"\").length > 0)\n" +
"\t\t\t\t\t\t\t\t\tempty = false;\n" +
"\t\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\t\treturn empty;\n" +
"\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\n" +
"\t\t\t\t\t\t//no answer, report empty\n" +
"\t\t\t\t\t\tvar emptySet = answersAreEmpty(selectedAnswer) || !correctAnswer;\n" +
"\n" +
"\t\t\t\t\t\tvar valuePerChoice = emptySet ? 0 : 1.0 / correctAnswer.length;\n" +
"\n" +
"\t\t\t\t\t\tvar isMatchingQuestion = false;\n" +
"\t\t\t\t\t\n" +
"\t\t\t\t\t\tvar questionPoints = 0;\n" +
"\t\t\t\t\t\tfor(var j = 0; !emptySet && j < selectedAnswer.length; j++) {\n" +
"\t\t\t\t\t\t\tif(selectedAnswer[j] && selectedAnswer[j].indexOf(\"{{{MATCHING}}}\") >= 0) {\n" +
"\t\t\t\t\t\t\t\tisMatchingQuestion = true;\n" +
"\t\t\t\t\t\t\t\tif(correctAnswer[j] == selectedAnswer[j].replace(\"{{{MATCHING}}}\", \"\")) {\n" +
"\t\t\t\t\t\t\t\t\tquestionPoints += valuePerChoice;\n" +
"\t\t\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\t\t} else if(correctAnswer.indexOf(selectedAnswer[j]) >= 0) {\n" +
"\t\t\t\t\t\t\t\tquestionPoints += valuePerChoice;\n" +
"\t\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\t}\n" +
"\n" +
"\t\t\t\t\t\t//correct answer, no report\n" +
"\t\t\t\t\t\tif(questionPoints >= 1) continue;\n" +
"\n" +
"\t\t\t\t\t\tvar htmlContent = \"<li class='collapsibleListItem' >\";\n" +
"\t\t\t\t\t\t\thtmlContent += '<div data-role=\"collapsible\" data-inset=\"false\" data-iconpos=\"right\" data-collapsed-icon=\"carat-d\" data-expanded-icon=\"carat-u\" >';\n" +
"\t\t\t\t\t\n" +
"\t\t\t\t\t\t\thtmlContent += '<h2 class=\"collapsibleHeading dynamicFontSizeElement\" >';\n" +
"\t\t\t\t\t\t\thtmlContent += currentQuestionNumber + '.   ';\n" +
"\t\t\t\t\t\t\thtmlContent += questionnaireQuestionsTexts[currentQuestionNumber];\n" +
"\t\t\t\t\t\t\thtmlContent += \"</h2>\";\n" +
"\n" +
"\t\t\t\t\t\t\thtmlContent += \"<div>\";\n" +
"\n" +
"\t\t\t\t\t\t\t\tif(!emptySet) {\n" +
"\t\t\t\t\t\t\t\t\thtmlContent += \"<table cellpadding='0' cellspacing='0' style='width:100%;' >\";\n" +
"\n" +
"\t\t\t\t\t\t\t\t\tif(!isMatchingQuestion) {\n" +
"\t\t\t\t\t\t\t\t\t\thtmlContent += \"<tr><th>Correct Answer</th><th>Selected Answer</th></tr>\";\n" +
"\t\t\t\t\t\t\t\t\t\tfor(var n = 0; n < correctAnswer.length; n++) {\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += \"<tr>\";\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += \"<td style='width:50%' >\";\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += correctAnswer[n] + \". \" + getQuestionChoiceTextForNumberAndLetter(currentQuestionNumber, correctAnswer[n]);\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += \"</td>\";\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += \"<td style='width:50%' >\";\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += (!selectedAnswer[n] ? \"<i>No Answer</i>\" : selectedAnswer[n] + \". \" + getQuestionTextForNumberAndLetter(currentQuestionNumber, selectedAnswer[n]));\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += \"</td>\";\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += \"</tr>\";\n" +
"\t\t\t\t\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\t\t\t\t} else {\n" +
"\t\t\t\t\t\t\t\t\t\thtmlContent += \"<tr><th>Choice Text</th><th>Correct Answer</th><th >Selected Answer</th></tr>\";\n" +
"\t\t\t\t\t\t\t\t\t\tfor(var n = 0; n < correctAnswer.length; n++) {\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += \"<tr>\";\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += \"<td style='width:40%' >\";\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += getQuestionChoiceTextForNumberAndLetter(currentQuestionNumber, correctAnswer[n]);\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += \"</td>\";\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += \"<td style='width:30%' >\";\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += correctAnswer[n] + \". \" + getQuestionTextForNumberAndLetter(currentQuestionNumber, correctAnswer[n]);\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += \"</td>\";\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += \"<td style='width:30%' >\";\n" +
"\n" +
"\t\t\t\t\t\t\t\t\t\t\tvar cleanSelectedAnswer = (selectedAnswer[n] || \"\").replace(\"{{{MATCHING}}}\", \"\");\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += (!cleanSelectedAnswer || cleanSelectedAnswer.length <= 0 ? \"<i>No Answer</i>\" : cleanSelectedAnswer + \". \" + getQuestionTextForNumberAndLetter(currentQuestionNumber, cleanSelectedAnswer));\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += \"</td>\";\n" +
"\t\t\t\t\t\t\t\t\t\t\thtmlContent += \"</tr>\";\n" +
"\t\t\t\t\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\t\t\t\t}\n" +
"\t\t\t\t\t\t\t\t\thtmlContent += \"</table>\";\n" +
"\t\t\t\t\t\t\t\t} else {\n" +
"\n" +
"\t\t\t\t\t\t\t\t\thtmlContent += \"<div style='padding:20px' >Question not answered.</div>\";\n" +
"\t\t\t\t\t\t\t\t}\n" +
"\n" +
"\n" +
"\t\t\t\t\t\t\thtmlContent += \"</div>\";\n" +
"\t\t\t\t\t\n" +
"\t\t\t\t\t\t\thtmlContent += \"</div>\";\n" +
"\t\t\t\t\t\thtmlContent += \"</li>\";\n" +
"\n" +
"\t\t\t\t\t\tvar rowObject = $(htmlContent);\n" +
"\t\t\t\t\t\t$(\"#mainTable\").append(rowObject);\n" +
"\t\t\t\t\t}\n" +
"\n" +
"\t\t\t \t</script>\n" +
"\n" +
"\t </div>\n" +
"</div>\n" +
"\n" +
"</body>\n" +
"</html>");

        }
    }
}
#pragma warning restore 1591
