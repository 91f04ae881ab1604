#pragma warning disable 1591

namespace WELRODEX.WebViews.RazorViews
{
    #line 1 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
using WELRODEX.Data.Models;
    
    #line default
    #line hidden
    
    #line 2 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
using WELRODEX.Forms;
    
    #line default
    #line hidden
    
    #line 3 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
using WELRODEX.Settings;
    
    #line default
    #line hidden
    
    #line 4 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
using WELRODEX.Utilities;
    
    #line default
    #line hidden
    
    #line 5 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
using System;
    
    #line default
    #line hidden
    
    #line 6 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
using XLabs.Forms.Mvvm;
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class QuestionnaireView : QuestionnaireViewBase
    {
        
        #line hidden
        public Questionnaire Model
        {
            get;
            set;
        }
public override void Execute()
{



WriteLiteral("\n");


WriteLiteral("\n");




WriteLiteral("<html>\n");


WriteLiteral("<head>  \n    <meta");


WriteLiteral(" name=\"viewport\"");


WriteLiteral(" content=\"width=device-width, initial-scale=1\"");


WriteLiteral(" >\n\n    <script");


WriteAttribute("src", " src=\"", "\"", 
new System.Tuple<string, object, bool>("", "./jquery/", true)
, new System.Tuple<string, object, bool>("", App.jQueryVersion,  false)
, new System.Tuple<string, object, bool>("", ".js",  true)
);


WriteLiteral(" type=\"text/javascript\"");


WriteLiteral(" id=\"jqueryScript\"");


WriteLiteral(" ></script>\n    <script");


WriteLiteral(" type=\"text/javascript\"");


WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.all" +
"owCrossDomainPages = true;\n        });\n    </script>\n    <script");


WriteAttribute("src", " src=\"", "\"", 
new System.Tuple<string, object, bool>("", "./jquery/", true)
, new System.Tuple<string, object, bool>("", App.jQueryMobileVersion,  false)
, new System.Tuple<string, object, bool>("", ".js",  true)
);


WriteLiteral(" type=\"text/javascript\"");


WriteLiteral("  id=\"jqueryMobileScript\"");


WriteLiteral(" ></script>\n    <link");


WriteLiteral(" rel=\"stylesheet\"");


WriteAttribute("href", " href=\"", "\"", 
new System.Tuple<string, object, bool>("", "./jquery/css/", true)
, new System.Tuple<string, object, bool>("", App.jQueryMobileVersion,  false)
, new System.Tuple<string, object, bool>("", ".css",  true)
);


WriteLiteral(" type=\"text/css\"");


WriteLiteral(" >\n");


    
    #line 25 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
      
        if(App.IncludeJqeryMigrationAgent)
        { 
    
    #line default
    #line hidden

WriteLiteral("        <script");


WriteAttribute("src", " src=\"", "\"", 
new System.Tuple<string, object, bool>("", "./jquery/", true)
, new System.Tuple<string, object, bool>("", App.jQueryMigrationAgent,  false)
, new System.Tuple<string, object, bool>("", ".js",  true)
);


WriteLiteral(" type=\"text/javascript\"");


WriteLiteral("  id=\"jqueryMigrationScript\"");


WriteLiteral("></script>\n");


    
    #line 29 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
         
        }
    
    #line default
    #line hidden

WriteLiteral("\n\n");


WriteLiteral("\t<script");


WriteLiteral(" src=\"./fastclick/fastclick.js\"");


WriteLiteral(" type=\"text/javascript\"");


WriteLiteral(" ></script>\n\n");


    
    #line 37 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
    
    if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Reference)
    { 
    
    #line default
    #line hidden

WriteLiteral("    \t<link");


WriteLiteral(" rel=\"stylesheet\"");


WriteLiteral(" href=\"./css/reference.css\"");


WriteLiteral(" >\n");


    
    #line 39 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
    
    }
    else if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse)
    { 
    
    #line default
    #line hidden

WriteLiteral("    \t<link");


WriteLiteral(" rel=\"stylesheet\"");


WriteLiteral(" href=\"./css/learningcourse.css\"");


WriteLiteral(" >\n");


    
    #line 41 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
    }
    
    #line default
    #line hidden

WriteLiteral("\n");


    
    #line 43 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
    
    if(!String.IsNullOrEmpty(ApplicationSettings.MainCssFile))
    { 
    
    #line default
    #line hidden

WriteLiteral("\t    <link");


WriteLiteral(" rel=\"stylesheet\"");


WriteAttribute("href", " href=\"", "\"", 
new System.Tuple<string, object, bool>("", ("." + ApplicationSettings.MainCssFile),  false)
);


WriteLiteral(" > \n");


    
    #line 44 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
    
    }

    
    #line default
    #line hidden

WriteLiteral("\n    <style>\n        div.ui-page-active, #contentFrame\n        {\n            min" +
"-height: 100% !important;\n            height: 100% !important;\n            p" +
"osition:absolute;\n            top:0;\n            bottom:0;\n            left:0" +
";\n            right:0;\n        }\n\n    </style>\n        \n");


WriteLiteral("    <script");


WriteLiteral(" type=\"text/javascript\"");


WriteLiteral("> \n\n\t\t$(function() {\n\t\t    FastClick.attach(document.body);\n\t\t});\n\n\t\tvar setQuestionnaireButtonHighlights = function()\n\t\t{\n    \t\tvar uiButtons = $('.questionnaireUiButton, #numQuestionsSelect-button');\n    \t\tuiButtons.off(); \n            uiButtons.removeClass('questionnaireUiButton_tap'); \n\t\t\tuiButtons.on('touchstart', function() {\n                $(this).addClass('questionnaireUiButton_tap');\n\t\t\t});\n\t\t\tuiButtons.on('touchend touchcancel', function() {\n                $(this).removeClass('questionnaireUiButton_tap');\n\t\t\t});\n\t\t}\n\n\t\tvar setGlobalFontSize = function(size) {\n\t\t\t$(\"#fontSizeStyle\").remove();\n\t\t\tvar newStyleElement = $(\"<style id='fontSizeStyle'>.dynamicFontSizeElement{-webkit-text-size-adjust: \" + size + \"%;}</style>\");\n\t\t\t$('body').append(newStyleElement);\n\t\t}\n    </script>\n\n");


WriteLiteral("</head>\n");


WriteLiteral("<body");


WriteLiteral(" id=\"documentBody\"");


WriteLiteral(" style=\"background-color:#222;width:100%;\"");


WriteLiteral(">\n\n");


    
    #line 102 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
  
var dynPageClass = "fullScreenPage";
if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse)
{
    dynPageClass = "fullScreenPage-dark";
}

    
    #line default
    #line hidden

WriteLiteral("\n<div");


WriteLiteral(" data-role=\"page\"");


WriteLiteral(" id=\"pagePage\"");


WriteAttribute("class", " class=\"", "\"", 
new System.Tuple<string, object, bool>("", dynPageClass,  false)
, new System.Tuple<string, object, bool>(" ", "ui-page-theme-c",  true)
);


WriteLiteral(" style=\"height:100% !important;\"");


WriteLiteral(">\n    <div");


WriteLiteral(" role=\"main\"");


WriteLiteral(" class=\"ui-content\"");


WriteLiteral(" style=\"min-height:100%;\"");


WriteLiteral(">\n\n");


    
    #line 113 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
    
    var numQuestions = Model.QuestionnaireMaxQuestions;
    var minQuestions = Model.QuestionnaireMinQuestions;
    if(minQuestions <= 0) { minQuestions = 1; }
    if(numQuestions <= minQuestions) { numQuestions = minQuestions; }

    var questionnaireName = Model.QuestionnaireName;
    string questionnaireId = Model.QuestionnaireId.ToString();
    string beginLink = ("talraFen://LoadQuestionPage?QuestionnaireId=" + questionnaireId + "&QuestionPlace=1&NumQuestions=x&QuestionsSignature=null");

    
    #line default
    #line hidden

WriteLiteral("\n    \t<div");


WriteLiteral(" id=\"questionnaireWrapper\"");


WriteLiteral(">\n\n");


    
    #line 126 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
      if(Model.AllowSetNumberQuestions)
    { 
    
    #line default
    #line hidden

WriteLiteral("\t\t    \t<div> \n\t\t    \t\tSelect the number of questions:\n\t\t    \t</div>\n");


    
    #line 130 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
    }
    else if(!String.IsNullOrEmpty(Model.QuestionnaireInstructionsLocation))
    { 
    
    #line default
    #line hidden

WriteLiteral("\t\t\t\t<style>\n\t\t\t\t\t\t#pagePage{\n\t\t\t\t\t\t    min-height: 0 !important;\n\t\t" +
"\t\t\t\t}\n\n\t\t\t\t\t\tbody {\n\t\t\t\t\t\t    height: auto !important;\n\t\t\t\t\t\t}\n" +
"\t\t\t\t</style>\n");


WriteLiteral("\t\t\t\t<script>\n\n                    var adjustActiveFrameToContents = function(desiredHeight) {\n                        $(\"#instructionsFrame\").height(desiredHeight);\n\n                        //ios implementation of scrolling after the height is modified is extremly crappy\n                        //so we need to do ductape crap like the next four lines\n                        $(\"#instructionsFrame\").parent().css(\"-webkit-overflow-scrolling\", \"\");\n                        $(\"#instructionsFrame\").parent().css(\"-webkit-overflow-scrolling\", \"touch\");\n                        $(\"#instructionsFrame\").css(\"-webkit-transform\", \"initial\");\n                        setTimeout(function() { $(\"#contentFrame\").css(\"-webkit-transform\", \"translate3d(0, 0, 0)\"); }, 50);\n                    }\n\n\n                $(window).on( '");

                                                
                                                    Write(WelrodexShared.IsAndroid ? "resize" : "orientationchange");
                                                
                                                
WriteLiteral("', function( event ) {\n                  if(lastExecutedContentFrameLoad) lastExecutedContentFrameLoad();\n                  onContentFrameLoad($(\"#instructionsFrame\"));\n                });\n\n                    var onContentFrameLoad = function(sender) {\n\n                       var targetFrame = $(sender);\n\n                       //so that we can repeat this on orientation change\n                       lastExecutedContentFrameLoad = function() { onContentFrameLoad(sender); };\n\n\n                        try{if(lastSetGlobalFontSize) lastSetGlobalFontSize();}catch(e){}\n\n                        var execute = function() {\n                            targetFrame.height(\"1%\");\n                            var fullHeight = targetFrame.parent().height();\n                            console.log(fullHeight);\n                            var documentContent = targetFrame.contents();\n                            var documentHeight = documentContent.height();\n                            console.log(documentHeight);\n\n\t\t\t\t\t\t    if(documentHeight && documentHeight > 0) {\n\n                                var targetHeight = documentHeight + 1;\n                                console.log(targetHeight);\n\n                                adjustActiveFrameToContents(targetHeight + \"px\");\n\t\t\t\t\t\t    }\n\n\t\t\t\t\t\t    window.parent.adjustActiveFrameToContents(\"100%\");\n                        }\n\n                        setTimeout(execute, 5);\n\n                        var fixScrollLock = function() {\n                            targetFrame.parent().css(\"overflow\", \"hidden\");\n                            targetFrame.parent().scrollTop(0);\n");


    
    #line 200 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
                           
                            if(WelrodexShared.IsAndroid)
                            {
                                if(WelrodexShared.AndroidApi >= 19)
                                {

    
    #line default
    #line hidden

WriteLiteral("targetFrame.parent().css(\"overflow\", \"visible\");");


    
    #line 205 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
                               
                                }
                                else
                                {

    
    #line default
    #line hidden

WriteLiteral("targetFrame.parent().css(\"overflow\", \"scroll\");");


    
    #line 209 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
                               
                                }
                            }
                            else
                            {

    
    #line default
    #line hidden

WriteLiteral("targetFrame.parent().css(\"overflow\", \"scroll\");");


    
    #line 214 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
                           
                            }
                            
    
    #line default
    #line hidden

WriteLiteral("\n                            //targetFrame.parent().css(\"height\", \"100%\");\n                        };\n                        fixScrollLock();\n                        setTimeout(fixScrollLock, 40);\n                        setTimeout(fixScrollLock, 80);\n                        setTimeout(function() { targetFrame.parent().scrollTop(0);}, 400);\n                    }\n                </script>\n");


WriteLiteral("                <iframe");


WriteLiteral(" id=\"instructionsFrame\"");


WriteLiteral(" name=\"instructionsFrame\"");


WriteAttribute("src", " src=\"", "\"", 
new System.Tuple<string, object, bool>("", Model.FullInstructionsLocation,  false)
);


WriteLiteral(" style=\"width:100%;border:none;\"");


WriteLiteral(" onload=\"javascript:onContentFrameLoad(this);\"");


WriteLiteral("></iframe>\n");


    
    #line 225 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
    }
    else
    { 
    
    #line default
    #line hidden

WriteLiteral("\t\t    \t<div");


WriteLiteral(" id=\"questionnaireNumQuestionsLabel\"");


WriteLiteral("> \n\t\t    \t\tNumber of questions in this assessment:\n\t\t    \t</div>\n");


    
    #line 230 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
    }
    
    #line default
    #line hidden

WriteLiteral("\n\t    \t<div>\n\n");


    
    #line 233 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
				
			    if(Model.AllowSetNumberQuestions)
			    {
    
    #line default
    #line hidden

WriteLiteral("\t\t\t\t\t<div");


WriteLiteral(" class=\"ui-field-contain\"");


WriteLiteral(" style=\"border:none;margin-left:auto;margin-right:auto;\"");


WriteLiteral(">\n\t\t\t\t\t    <input");


WriteLiteral(" class=\"slider\"");


WriteLiteral(" type=\"range\"");


WriteLiteral(" name=\"numQuestionsSelect\"");


WriteLiteral(" id=\"numQuestionsSelect\"");


WriteLiteral(" data-highlight=\"true\"");


WriteAttribute("min", " min=\"", "\"", 
new System.Tuple<string, object, bool>("", minQuestions,  false)
);


WriteAttribute("max", " max=\"", "\"", 
new System.Tuple<string, object, bool>("", numQuestions,  false)
);


WriteLiteral(" value=\"10\"");


WriteLiteral(">\n\t\t\t\t\t</div>\n");


    
    #line 239 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
			    }
    else
    {
        if(String.IsNullOrEmpty(Model.QuestionnaireInstructionsLocation))
        {
    
    #line default
    #line hidden

WriteLiteral("    \t\t    \t    <div");


WriteLiteral(" id=\"questionnaireNumQuestionsNumberLabel\"");


WriteLiteral("> \n");


WriteLiteral("                            ");


            Write(numQuestions);

            
            #line default
            #line hidden
WriteLiteral("\n                        </div>\n");


    
    #line 246 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
        }
    
    
    #line default
    #line hidden

WriteLiteral("\t\t\t    \t<input");


WriteLiteral(" type=\"hidden\"");


WriteLiteral(" name=\"numQuestionsSelect\"");


WriteLiteral(" id=\"numQuestionsSelect\"");


WriteAttribute("value", " value=\"", "\"", 
new System.Tuple<string, object, bool>("", numQuestions,  false)
);


WriteLiteral(" style=\"display:none;\"");


WriteLiteral("/>\n");


    
    #line 247 "..\..\WebViews\RazorViews\QuestionnaireView.cshtml"
    }
    
    #line default
    #line hidden

WriteLiteral("\n\t\t\t\t<div>\n\t\t\t\t\t<a");


WriteLiteral(" id=\"questionnaireGoButton\"");


WriteAttribute("targetHref", " targetHref=\"", "\"", 
new System.Tuple<string, object, bool>("", beginLink,  false)
);


WriteLiteral(" class=\"ui-btn ui-corner-all questionnaireUiButton\"");


WriteLiteral(">Begin</a>\n\t\t\t\t</div>\n\n\t        \t<script");


WriteLiteral(" type=\"text/javascript\"");


WriteLiteral(">\n\t        \t</script>\n\t        \t<script");


WriteLiteral(" type=\"text/javascript\"");


WriteLiteral(">\n\t        \t\tsetQuestionnaireButtonHighlights();\n\t        \t\ttry{\n\t        \t\t\tquestionnaireCorrectQuestions = 0;\n\t        \t\t} catch(e) {\n\t        \t\t\twindow.parent.questionnaireCorrectQuestions = 0;\n\t        \t\t}\n\n\t\t\t\t\ttry{\n\t\t\t\t\t\t//new questionnaire, reset values\n\t\t\t\t\t\twindow.parent.questionnaireCorrectQuestions = 0;\n\t\t\t\t\t\twindow.parent.questionnaireTotalQuestions = 0;\n\t\t\t\t\t\twindow.parent.questionnairePageLocations = [];\n\t\t\t\t\t\twindow.parent.questionnaireSelectedAnswers = [];\n\t\t\t\t\t\twindow.parent.questionnaireCorrectAnswers = [];\n\t\t\t\t\t\twindow.parent.questionnaireAnswersText = [];\n\t\t\t\t\t\twindow.parent.questionnaireMatchingQuestions = [];\n\t\t\t\t\t\twindow.parent.questionnaireChoicesTexts = [];\n\t\t\t\t\t} catch(e) {}\n\n\t        \t\t$(\"#questionnaireGoButton\").on('click', function() {\n\t        \t\t\tvar href = $(this).attr('targetHref');\n\t        \t\t\tvar numQuestions = $(\"#numQuestionsSelect\").val();\n\n\t        \t\t\tif(!numQuestions) return;\n\n\t        \t\t\thref = href.replace('NumQuestions=x', 'NumQuestions=' + numQuestions);\n\t        \t\t\twindow.location.href = href;\n\t        \t\t\t//$(this).attr('href', href);\n\t\t\t\t\t});\n\n\t\t\t\t\tsetTimeout(function(){\n\t\t\t\t\t\t//we set the input restrictions manually so change it back to text after initialization\n\t\t\t\t\t\t$(\"#numQuestionsSelect\").attr(\"type\", \"text\");\n\n\t\t\t\t\t\t$(\"#numQuestionsSelect\").change(assertRangedInput);\n\t\t\t\t\t\t$(\"#numQuestionsSelect\").keyup(assertRangedInput);\n\t\t\t\t\t\t$(\"#numQuestionsSelect\").on('focus', function() {              \n\t\t\t\t\t\t    $(this).putCursorAtEnd();\n\t\t\t\t\t\t});\n\t\t\t\t\t}, 500);\n\n\t\t\t\t\tvar assertRangedInput = function() {\n\t\t\t\t\t\tvar tb = $(this); \n\t\t\t\t\t\tvar maxQuestions = parseInt(tb.attr(\"max\"));\n                        var currVal = tb.val().replace(/[^0-9]/g, '');\n                        //make sure we are still in range\n                        if(currVal.length > 0){\n\t                        var intVal = parseInt(currVal);\n\t                        if(intVal > maxQuestions) {\n\t                        \tcurrVal = maxQuestions;\n\t                        } else if(intVal <= 0) {\n\t\t\t\t\t\t\t\tcurrVal = 1;\n\t\t\t\t\t\t\t}\n\t\t\t\t\t\t} else currVal = 1;\n\n                        tb.val(currVal);\n\t\t\t\t\t}\n\n\t\t\t\t\tjQuery.fn.putCursorAtEnd = function() {\n\t\t\t\t\t\treturn this.each(function() {\n\t\t\t\t\t\t\t$(this).focus()\n\t\t\t\t\t\t\tif (this.setSelectionRange) {\n\t\t\t\t\t\t\t\tvar len = $(this).val().length * 2;\n\t\t\t\t\t\t\t\tthis.setSelectionRange(len, len);\n\t\t\t\t\t\t\t} else {\n\t\t\t\t\t\t\t\t$(this).val($(this).val());\n\t\t\t\t\t\t\t}\n\t\t\t\t\t\t});\n\t\t\t\t\t};\n\t        \t</script>\n\t\t\t<div>\n\t\t</div>\n    </div>\n</div>\t\n");


}
}
}

#pragma warning restore 1591
