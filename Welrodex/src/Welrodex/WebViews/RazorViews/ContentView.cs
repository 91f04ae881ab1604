namespace WELRODEX.WebViews.RazorViews
{
using System;

#line 2 "..\..\WebViews\RazorViews\ContentView.cshtml"

#line default
#line hidden

#line 4 "..\..\WebViews\RazorViews\ContentView.cshtml"
using WELRODEX.Settings;

#line default
#line hidden



#line 8 "..\..\WebViews\RazorViews\ContentView.cshtml"
using Xamarin.Forms;

#line default
#line hidden

#line 9 "..\..\WebViews\RazorViews\ContentView.cshtml"
using System.IO;

#line default
#line hidden

#line 10 "..\..\WebViews\RazorViews\ContentView.cshtml"
using Xamarin.Forms.Xaml;

#line default
#line hidden

#line 11 "..\..\WebViews\RazorViews\ContentView.cshtml"
using WELRODEX;

#line default
#line hidden

#line 12 "..\..\WebViews\RazorViews\ContentView.cshtml"
using WELRODEX.Data.Lib;

#line default
#line hidden

#line 13 "..\..\WebViews\RazorViews\ContentView.cshtml"
using WELRODEX.Utilities;

#line default
#line hidden

#line 14 "..\..\WebViews\RazorViews\ContentView.cshtml"
using WELRODEX.WebViews.RazorViews;

#line default
#line hidden

#line 15 "..\..\WebViews\RazorViews\ContentView.cshtml"
using WELRODEX.WebViews.RazorViews.Models;

#line default
#line hidden

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public partial class ContentView : ContentViewBase
    {
#line hidden

#line 17 "..\..\WebViews\RazorViews\ContentView.cshtml"

    public IContentViewModel Model { get; set; }
    
    
    /*
    UTILITY FUNCTIONS
    */
    /** Generates a razor action tree to output page content 
    *   This action can be written to according to its type Action<TextWriter>
    *   eg:
    *   var result = new StringWriter();
    *   string url = "file://thisFile.html"
    *   var page = CreateInternalGenericPageForUrl(url);
    *   page(result);
    *
    *   Make sure to have your models assigned to this property of this class: 
    *       Model = [contains data for the page, check IContentViewModel for structure];
    *   otherwise it will throw a not-null exception
    */

#line default
#line hidden


        public static System.Action<System.IO.TextWriter> CreateInternalGenericPageForUrl(
    string url)
        {
            return new System.Action<System.IO.TextWriter>(writer =>
            {
WriteLiteralTo(writer, "\t    <div data-role=\"page\" id=\"pagePage\" class=\"fullScreenPage ui-page-theme-c\" style=\"background:transparent\">\n" +
"        \t<object id=\"contentFrame\" name=\"contentFrame\"");

WriteAttributeTo(writer, "data", " data=\"", "\"", new Tuple<string, object, bool>[] { Tuple.Create("", (object)url, false) });

WriteAttributeTo(writer, "baseContentPath", " baseContentPath=\"", "\"", new Tuple<string, object, bool>[] { Tuple.Create("", (object)url, false) });

WriteLiteralTo(writer, " onload=\"javascript:onContentFrameLoad(this);\" ></object>\n\n" +
"        \t<script>\n" +
"        \t    var lastExecutedContentFrameLoad = null;\n\n");

            if (WelrodexShared.IsAndroid) {
                if (WelrodexShared.AndroidApi >= 19) {
WriteLiteralTo(writer, "$(\"#pagePage\").css(\"overflow\", \"visible\");");
WriteLiteralTo(writer, "$(\"#pagePage\").css(\"overflow-x\", \"visible\");");
                }
                else {
WriteLiteralTo(writer, "$(\"#pagePage\").css(\"overflow\", \"scroll\");");
                }
            } else {
WriteLiteralTo(writer, "$(\"#pagePage\").css(\"overflow\", \"scroll\");");
            }

WriteLiteralTo(writer, "\n\n" +
"        \t    var assertJqueryAndSwipeFunctionality = function() {\n\n\n" +
"        \t    \tvar appendScript = function(selector) {\n\n" +
"\t        \t    \tvar script = $(selector);\n" +
"\t        \t    \tvar absSrc = script[0].src;\n\n" +
"        \t    \t\tvar textFunction = \"var s = document.createElement('script');\";\n" +
"        \t    \t\ttextFunction += \"s.src = '\" + absSrc + \"';\";\n" +
"        \t    \t\ttextFunction += \"document.getElementsByTagName('body')[0].appendChild(s);\";\n\n" +
"\t\t\t\t\t\tcontentFrame.window.eval(textFunction);\n" +
"        \t    \t}\n\n" +
"\t\t\t\t\tvar docHasJquery = !(contentFrame.window.$ === undefined);\n" +
"\t\t\t\t\tif(!docHasJquery) {\n" +
"\t        \t    \tappendScript(\"#jqueryScript\");\n" +
"\t        \t    \tappendScript(\"#jqueryMobileScript\");\n" +
"\t        \t    }\n\n" +
"\t\t\t\t\tvar textFunction = \" var sse = function() { try{\";\n");

            if (WelrodexShared.IsAndroid && WelrodexShared.AndroidApi < 22) {
WriteLiteralTo(writer, "\t\t\t\t\t\t\n\n" +
"        \t    \t\t\tappendScript(\"#hammerScript\");\n" +
"\t\t\t\t\n" +
"\t\t\t\t\t\t\ttextFunction +=\t\t\"var swipeRecognizer = new Hammer($(\\\"div[data-role='page']\\\").get(0)); \";\n" +
"                            textFunction +=     \"swipeRecognizer.get('swipe').set({ threshold: ");

WriteTo(writer, ApplicationSettings.WebviewSwipeThreshold);

WriteLiteralTo(writer, " });\";\n" +
"            \n" +
"\t\t\t\t\t\t\ttextFunction += \t\t\"swipeRecognizer.on('swiperight', function(ev) { \";\n" +
"\t\t\t\t\t\t\ttextFunction +=        \t\"\twindow.parent.doSwipeRight();  \";\n" +
"\t\t\t\t\t\t\ttextFunction +=\t\t\"}); \";\n" +
"\t\t\t\t\t\t\ttextFunction += \t\t\"swipeRecognizer.on('swipeleft', function(ev) { \";\n" +
"\t\t\t\t\t\t\ttextFunction +=        \"\twindow.parent.doSwipeLeft();  \";\n" +
"\t\t\t\t\t\t\ttextFunction +=\t\t\"});  \";\n" +
"\t\t\t\t\t\t\n");
            } else {
WriteLiteralTo(writer, "\t\t\t\t\t\t\n" +
"                            textFunction +=        \"$.event.special.swipe.horizontalDistanceThreshold = ");

WriteTo(writer, ApplicationSettings.WebviewSwipeThreshold);

WriteLiteralTo(writer, "; \";\n" +
"\t\t\t\t\t\t\ttextFunction +=        \"$(document).swiperight(function () {  \";\n" +
"\t\t\t\t\t\t\ttextFunction +=       \"\twindow.parent.doSwipeRight();  \";\n" +
"\t\t\t\t\t\t\ttextFunction +=       \"}); \";\n" +
"\t\t\t\t\t\t\ttextFunction +=        \"$(document).swipeleft(function () { \";\n" +
"\t\t\t\t\t\t\ttextFunction +=       \"\twindow.parent.doSwipeLeft();  \";\n" +
"\t\t\t\t\t\t\ttextFunction +=       \" }); \";\n" +
"\t\t\t\t\t\t\n");
            }

WriteLiteralTo(writer, "\t\t\t\t\ttextFunction += \"} catch(e) {}}; setTimeout(sse, 500);\";\n\n\n" +
"\t\t\t\t\ttextFunction += \"var setGlobalFontSize = function(size) {\";\n" +
"\t\t\t\t\ttextFunction += \"\t$('#fontSizeStyle').remove();\";\n" +
"\t\t\t\t\ttextFunction += \"\tvar newStyleElement = $(\\\"<style id='fontSizeStyle'> *{-webkit-text-size-adjust: \\\" + size + \\\"%;}</style>\\\");\";\n" +
"\t\t\t\t\ttextFunction += \"\t$('body').append(newStyleElement);\";\n" +
"\t\t\t\t\ttextFunction += \"}\";\n\n\n" +
"\t\t\t\t\tcontentFrame.window.eval(textFunction);\n\n" +
"        \t    }\n\n" +
"\t\t        var adjustActiveFrameToContents = function(desiredHeight) {\n" +
"\t\t        \t$(\"#contentFrame\").height(desiredHeight);\n\n" +
"\t\t        \t//ios implementation of scrolling after the height is modified is extremly crappy\n" +
"\t\t        \t//so we need to do ductape crap like the next four lines\n" +
"\t\t        \t$(\"#contentFrame\").parent().css(\"-webkit-overflow-scrolling\", \"\");\n" +
"\t\t        \t$(\"#contentFrame\").parent().css(\"-webkit-overflow-scrolling\", \"touch\");\n" +
"\t\t        \t$(\"#contentFrame\").css(\"-webkit-transform\", \"initial\");\n" +
"\t\t        \tsetTimeout(function() { $(\"#contentFrame\").css(\"-webkit-transform\", \"translate3d(0, 0, 0)\"); }, 50);\n" +
"\t\t        }\n\n" +
"\t\t        var onContentFrameLoad = function(sender) {\n\n" +
"\t\t        \ttry{\n" +
"\t\t        \t\tassertJqueryAndSwipeFunctionality();\n" +
"\t\t        \t} catch(e){}\n\n" +
"\t\t\t       var targetFrame = $(sender);\n\n" +
"\t\t\t       //so that we can repeat this on orientation change\n" +
"\t\t\t       lastExecutedContentFrameLoad = function() { onContentFrameLoad(sender); };\n\n\n" +
"\t       \t\t\ttry{if(lastSetGlobalFontSize) lastSetGlobalFontSize();}catch(e){}\n\n" +
"\t\t        \tvar execute = function() {\n" +
"\t\t\t        \ttargetFrame.height(\"100%\"); //stops growing bug for documents with relative-only heights\n" +
"\t\t\t        \tvar fullHeight = targetFrame.parent().height();\n" +
"\t\t\t        \tconsole.log(fullHeight);\n" +
"\t\t\t        \tvar documentContent = targetFrame.contents();\n" +
"\t\t\t        \tvar documentHeight = documentContent.height();\n" +
"\t\t\t        \tconsole.log(documentHeight);\n\n" +
"\t\t\t        \tvar targetHeight = fullHeight > documentHeight ? fullHeight : documentHeight + 1;\n" +
"\t\t\t        \tconsole.log(targetHeight);\n\n" +
"\t\t\t        \tadjustActiveFrameToContents(targetHeight + \"px\");\n" +
"\t\t        \t}\n\n" +
"\t\t        \t//50 ms delay to give time for percentages height adjustments on the \n" +
"\t\t        \t//inside document that won't reflect until resized\n" +
"\t\t        \tsetTimeout(execute, 50);\n\n" +
"\t\t        \tvar fixScrollLock = function() {\n" +
"\t\t\t        \ttargetFrame.parent().css(\"overflow\", \"hidden\");\n" +
"\t\t\t        \ttargetFrame.parent().scrollTop(0);\n");

            if (WelrodexShared.IsAndroid) {
                if (WelrodexShared.AndroidApi >= 19) {
WriteLiteralTo(writer, "targetFrame.parent().css(\"overflow\", \"visible\");");
                } else {
WriteLiteralTo(writer, "targetFrame.parent().css(\"overflow\", \"scroll\");");
                }
            } else {
WriteLiteralTo(writer, "targetFrame.parent().css(\"overflow\", \"scroll\");");
            }

WriteLiteralTo(writer, "\n" +
"\t\t\t        \ttargetFrame.parent().css(\"height\", \"100%\");\n" +
"\t\t        \t};\n" +
"\t\t        \tfixScrollLock();\n" +
"\t\t        \tsetTimeout(fixScrollLock, 40);\n" +
"\t\t        \tsetTimeout(function() { targetFrame.parent().scrollTop(0);}, 400);\n" +
"\t\t        }\n\n" +
"\t\t        $(window).on( '");

WriteTo(writer, WelrodexShared.IsAndroid ? "resize" : "orientationchange");

WriteLiteralTo(writer, "', function( event ) {\n" +
"\t\t\t\t  if(lastExecutedContentFrameLoad) lastExecutedContentFrameLoad();\n" +
"\t\t\t\t  onContentFrameLoad($(\"#contentFrame\"));\n" +
"\t\t\t\t});\n\n" +
"\t\t       var doSwipeLeft = function() {\n" +
"\t\t\t       \twindow.parent.doForwardHistory(); \n" +
"\t\t       }\n" +
"\t\t       var doSwipeRight = function() {\n" +
"\t\t\t       \twindow.parent.doBackHistory(); \n" +
"\t\t       }\n\n\n" +
"\t\t\t\tvar scrollContentToTop = function() {\n" +
"\t\t\t\t\t$(\"div[data-role='page']\").scrollTop(0);\n" +
"\t\t\t\t}\n\n" +
"\t\t\t\t//Below are functions exposed to our front-end devs\n" +
"\t\t\t\tvar goForward \t\t\t\t\t= function() \t{ return window.parent.goForward(); }\n" +
"\t\t\t\tvar goBackwards \t\t\t\t= function() \t{ return window.parent.goBackwards(); }\n" +
"\t\t\t\tvar TapCompleteTab \t\t\t\t= function() \t{ return window.parent.TapCompleteTab(); }\n" +
"\t\t\t\tvar tapDataElementWithId \t\t= function(id) \t{ return window.parent.tapDataElementWithId(id); }\n" +
"\t\t\t\tvar elementWithIdHasBeenViewed  = function(id) \t{ return window.parent.elementWithIdHasBeenViewed(id); }\n" +
"\t\t\t\tvar showHelpPage \t\t\t\t= function() \t{ return window.parent.showHelpPage(); }\n" +
"\t\t\t\tvar courseIsComplete \t\t\t= function() \t{ return window.parent.courseIsComplete(); }\n" +
"\t\t\t\tvar getCourseTitle\t\t\t\t= function() \t{ return window.parent.getCourseTitle(); }\n" +
"\t\t    </script>\n" +
"\t    </div>\n");
            });
        }
        
        public static System.Action<System.IO.TextWriter> CreatePagePage(
    Data.Models.Page page) {
            return new System.Action<System.IO.TextWriter>(writer =>
            {
WriteLiteralTo(writer, "\t    <div data-role=\"page\" id=\"pagePage\" class=\"fullScreenPage ui-page-theme-c\">\n" +
"\t    \t\n");

			    string targetPageSource = page.PageSource;
			    string displayStyle = string.Empty;
			    string icon = string.Empty;

			    if (string.IsNullOrEmpty(targetPageSource))
			    {
			        displayStyle = "display:none";
			    }
			    else
			    {
			        Guid guid;
			        if (Guid.TryParse(targetPageSource, out guid))
			        {
			            targetPageSource = "talraFen://LoadDocument?DocumentId=" + guid + "";
			            icon = "file";
			        }
			        else
			        {
			            Uri uri;
			            if (!Uri.TryCreate(targetPageSource, UriKind.Absolute, out uri))
			            {
			                targetPageSource = "javascript:alert('Error, url is invalid: \n" + EscapeJavaScriptString(targetPageSource) + "');";
			            }
			            icon = "globe-blue";
			        }
			    }

WriteLiteralTo(writer, "\n\n");

            string platformStyle = "fixedButton-" + (WelrodexShared.IsAndroid ? "android" : "ios");

WriteLiteralTo(writer, "\n\n\t    \t<a");

WriteAttributeTo(writer, "href", " href=\"", "\"", new Tuple<string, object, bool>[] { Tuple.Create("", (object)targetPageSource, false) });

WriteLiteralTo(writer, " rel=\"external\"");

WriteAttributeTo(writer, "style", " style=\"", "\"", new Tuple<string, object, bool>[] { Tuple.Create("", (object)displayStyle, false) });

WriteLiteralTo(writer, " id=\"contentViewCornerButton\"");

WriteAttributeTo(writer, "class", " class=\"", "\"", new Tuple<string, object, bool>[] {
    Tuple.Create("", (object)platformStyle, false),
    Tuple.Create(" ", (object)"ui-btn", true),
    Tuple.Create(" ", (object)"ui-nodisc-icon", true),
    Tuple.Create(" ", (object)"ui-shadow", true),
    Tuple.Create(" ", (object)"ui-corner-all", true),
    Tuple.Create(" ", (object)"ui-icon-", true),
    Tuple.Create("", (object)icon, false),
    Tuple.Create(" ", (object)"ui-btn-icon-notext", true),
    Tuple.Create(" ", (object)"ui-btn-a", true),
    Tuple.Create(" ", (object)"ui-btn-inline", true)
});

WriteLiteralTo(writer, " >Go to page </a>\n" +
"\t        \t\n" +
"\t        <div role=\"main\" class=\"ui-content\" >\n" +
"\t        \t<div id=\"pageRawHtmlContent\"  class=\"dynamicFontSizeElement\" > ");

WriteLiteralTo(writer, page.PageText);

WriteLiteralTo(writer, "</div>\n\n" +
"\t        \t<script type=\"text/javascript\"> \n" +
"\t        \t\t$(\"#pageRawHtmlContent table\").wrap(\"<div style='overflow:scroll;'></div>\");\n" +
"\t        \t\t$(\"#pageRawHtmlContent table\").swiperight(function (e) { e.stopPropagation();});\n" +
"\t\t\t\t\t$(\"#pageRawHtmlContent table\").swipeleft (function (e) { e.stopPropagation();});\n" +
"\t        \t</script>\n\n");

            if (WelrodexShared.IsAndroid)
            {
WriteLiteralTo(writer, "\t\t        \t<script type=\"text/javascript\"> \n" +
"\t\t\t\t\t\t//wrap any http requests on a custom protocol for Android so that we can intercept the\n" +
"\t\t\t\t\t\t//request and redirect it into a custom webview\n" +
"\t\t\t\t\t\t//note: not necessary on iOS\n" +
"\t\t\t\t\t\t$(\"a\").each(function() {\n" +
"\t\t\t\t\t\t\tvar href = $(this).attr('href');\n" +
"\t\t\t\t\t\t\tif(!href || href.indexOf(\"http\") != 0) return;\n" +
"\t\t\t\t\t\t\thref = \"talraFen://LoadUrl?Url=\" + href;\n" +
"\t\t\t\t\t\t\t$(this).attr('href', href);\n" +
"\t\t\t\t\t\t});\n" +
"\t\t        \t</script>\n");
            }

WriteLiteralTo(writer, "\n\t        </div>\n\t    </div>\n");
            });
        }

        private static string EscapeJavaScriptString(string value)
        {
            var builder = new System.Text.StringBuilder(value.Length * 6);
            foreach (char c in value)
            {
                if (c < 128 && char.IsLetterOrDigit(c))
                {
                    builder.Append(c);
                }
                else
                {
                    builder.Append("\\u").Append(((int)c).ToString("x4"));
                }
            }
            return builder.ToString();
        }
        
        
        #line 292 "..\..\WebViews\RazorViews\ContentView.cshtml"
        
        #line default
        #line hidden
    }
}
