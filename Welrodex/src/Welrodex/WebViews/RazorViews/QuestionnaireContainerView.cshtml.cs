#pragma warning disable 1591
using System;
namespace WELRODEX.WebViews.RazorViews
{
    using WELRODEX.Utilities;
    using WELRODEX.Settings;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class QuestionnaireContainerView : QuestionnaireContainerViewBase
    {
        public string Model
        {
            get;
            set;
        }
        public override void Execute()
        {
WriteLiteral("\n");
WriteLiteral("\n\n<html>\n    <head>\n        <meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width,initial-scale=1,maximum-scale=1,user-scalable=no\"");

WriteLiteral(">\n        <meta");

WriteLiteral(" http-equiv=\"X-UA-Compatible\"");

WriteLiteral(" content=\"IE=edge,chrome=1\"");

WriteLiteral(">\n        <meta");

WriteLiteral(" name=\"HandheldFriendly\"");

WriteLiteral(" content=\"true\"");

WriteLiteral(">\n\n\n        <style>\n            div.ui-page-active, #contentFrame\n            {\n                min-height: 100% !important;\n                height: 100% !important;\n                position:absolute;\n                top:0;\n                bottom:0;\n                left:0;\n                right:0;\n            }\n\n        </style>\n        \n        <script");

WriteAttribute("src", " src=\"", "\"", new Tuple<string, object, bool>[]
            {
                Tuple.Create<string, object, bool>("", "./jquery/", true),
                Tuple.Create<string, object, bool>("", WELRODEX.Forms.App.jQueryVersion, false),
                Tuple.Create<string, object, bool>("", ".js", true)
            });

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n        \n");

            if (WELRODEX.Forms.App.IncludeJqeryMigrationAgent)
            {

WriteLiteral("            <script");

WriteAttribute("src", " src=\"", "\"", new Tuple<string, object, bool>[]
            {
                Tuple.Create<string, object, bool>("", "./jquery/", true),
                Tuple.Create<string, object, bool>("", WELRODEX.Forms.App.jQueryMigrationAgent, false),
                Tuple.Create<string, object, bool>("", ".js", true)
            });

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");

            }

WriteLiteral(@"        <script>

            var questionnaireCorrectQuestions = 0;
            var questionnaireTotalQuestions = 0;
            var questionnairePageLocations = [];
            var questionnaireSelectedAnswers = [];
            var questionnaireCorrectAnswers = [];

            var questionnaireQuestionTexts = [];
            var questionnaireAnswersText = [];
            var questionnaireMatchingQuestions = [];
            var questionnaireChoicesTexts = [];

            var currentContentIsLastContentInCategory = function() { 
                return true; 
            }

            var getNextCategoryTopContent = function() {
                window.location.href = ""app://GetNextCategoryTopContent"";
            }

            var doExplicitCompleteTabClick = function() {
                window.location.href = ""app://OpenCourseCompletionPage"";
            }

            var transitionUrlOnFrame = function(url, transitionType, resetHistory, title)
            {
                loadUrlOnContentFrame(url);

            }


            var loadUrlOnContentFrame = function(url) {
                $('#contentFrame').attr('data', url);
");

                if (WELRODEX.Utilities.WelrodexShared.IsAndroid)
                {

WriteLiteral(@"                    ");

WriteLiteral(@"
                        $('#contentFrame').hide();
                        $('#contentFrame').show();
                    ");

WriteLiteral("\n");

                }

WriteLiteral(@"            }

            $( window ).on( ""orientationchange"", function( event ) {
              if(lastExecutedContentFrameLoad) lastExecutedContentFrameLoad();
              onContentFrameLoad($(""#contentFrame""));
            });
            
            var lastExecutedContentFrameLoad = null;
            var onContentFrameLoad = function(sender) {

                var targetFrame = $(sender);

                //so that we can repeat this on orientation change
                lastExecutedContentFrameLoad = function() { onContentFrameLoad(sender); };


                //always reset the height at the begining aka time 0 on our race conditions
                targetFrame.height(""100%"");

                var execute = function() {
                    targetFrame.height(""100%"");
                    var fullHeight = targetFrame.parent().height();
                    var document = targetFrame.contents();
                    var documentHeight = document.height();

                    var targetHeight = fullHeight > documentHeight ? fullHeight : documentHeight;

                    targetFrame.height(targetHeight + ""px"");
                }

                //50 ms delay to give time for percentages height adjustments on the 
                //inside document that won't reflect until resized
                setTimeout(execute, 50);

                targetFrame.parent().css(""overflow"", ""hidden"");
                targetFrame.parent().scrollTop(0);

");

            if (WELRODEX.Utilities.WelrodexShared.IsAndroid)
            {
                if(WELRODEX.Utilities.WelrodexShared.AndroidApi >= 19)
                {

WriteLiteral("targetFrame.parent().css(\"overflow\", \"visible\");");

                }
                else
                {

WriteLiteral("targetFrame.parent().css(\"overflow\", \"scroll\");");

                }
            }
            else
            {

WriteLiteral("targetFrame.parent().css(\"overflow\", \"scroll\");");

            }

WriteLiteral(@"
                targetFrame.parent().css(""height"", ""auto"");

                setTimeout(function() { targetFrame.parent().scrollTop(0);}, 500);


                //set the background color to the background of the containing element
                //this way we get 'smoother' transitions to other pages so the background doesn't 'flash'
                //if we have a jquery page chances are we set the backgound on the page object so grab it there
                var existingPageObject = targetFrame.contents().find(""#backgroundPositioningMainScreenHolder"");
                if(existingPageObject.length <= 0) existingPageObject = targetFrame.contents().find(""div[data-role='page']"");
                if(existingPageObject.length <= 0) existingPageObject = targetFrame.contents().find(""html"");

                var targetBackground = existingPageObject.css(""background"");

                targetFrame.parent().css(""background"", targetBackground);
            }

            //we don't need any of the functionality here because the whole frame should always take the whole screen
            var adjustActiveFrameToContents = function(desiredHeight) {}
            var adjustFrameToContents = function(frameId, desiredHeight) {}


            function showPopUpDialogWithElement(element) {
                contentFrame.showPopUpDialogWithElement(element);
            }
        </script>
    </head>

    <body");

WriteLiteral(" style=\"margin:0\"");

WriteLiteral(">\n        \n        <object");

WriteLiteral(" id=\"contentFrame\"");

WriteAttribute("data", " data=\"", "\"", new Tuple<string, object, bool>[]
            {
                Tuple.Create<string, object, bool>("", Model, false)
            });

WriteLiteral(" type=\"text/html\"");

WriteLiteral(" name=\"contentFrame\"");

WriteLiteral(" onload=\"javascript:onContentFrameLoad(this);\"");

WriteLiteral(" style=\"width:100%;height:100%;\"");

WriteLiteral(" ></object>\n    </body>\n</html>\n");

        }
    }
}
#pragma warning restore 1591
