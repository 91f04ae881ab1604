#pragma warning disable 1591

namespace WELRODEX.WebViews.RazorViews
{
    using System;
    using System.Net.Http;
    

    #line 1 "..\..\WebViews\RazorViews\ImageView.cshtml"
    using WELRODEX.Forms;
    
    #line default
    #line hidden
    using WELRODEX.Data.Models;
    using WELRODEX.Settings;
    using WELRODEX.Utilities;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    #line 7 "..\..\WebViews\RazorViews\ImageView.cshtml"
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class ImageView : ImageViewBase
    {
#line hidden

#line 8 "..\..\WebViews\RazorViews\ImageView.cshtml"
 public WELRODEX.Data.Models.Image Model {get;set;}
#line default
#line hidden

        public override void Execute()
        {

WriteLiteral("\n");

WriteLiteral("<html>\n<head>\n\n            \n    <meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width, initial-scale=1\"");

WriteLiteral(" >\n\n    <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[] {
System.Tuple.Create<string, object, bool>("", (object) "./jquery/", true), 
System.Tuple.Create<string, object, bool>("", (object) App.jQueryVersion, false), 
System.Tuple.Create<string, object, bool>("", (object) ".js", true)}
);

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile.all" +
"owCrossDomainPages = true;\n        });\n    </script>\n");

#line 20 "..\..\WebViews\RazorViews\ImageView.cshtml"
      
      if(App.IncludeJqeryMigrationAgent){
     
#line default
#line hidden
WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", new System.Tuple<string, object, bool>[] {
System.Tuple.Create<string, object, bool>("", (object) "./jquery/", true), 
System.Tuple.Create<string, object, bool>("", (object) App.jQueryMigrationAgent, false), 
System.Tuple.Create<string, object, bool>("", (object) ".js", true)}
);

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");

#line 21 "..\..\WebViews\RazorViews\ImageView.cshtml"
    }
  
#line default
#line hidden

WriteLiteral("        <link");

WriteLiteral(" href=\"./css/imageviewer.css\"");

WriteLiteral("  rel=\"stylesheet\"");

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" />\n        <script");

WriteLiteral(" src=\"./js/imageviewer-min.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n\n    <script");

WriteLiteral(" src=\"./fastclick/fastclick.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n\n");

#line 26 "..\..\WebViews\RazorViews\ImageView.cshtml"
      
if(!ApplicationSettings.UseXamarinFormsInterface){ 
  if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.RefGuide){
   
#line default
#line hidden
WriteLiteral("            <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");

#line 28 "..\..\WebViews\RazorViews\ImageView.cshtml"
  }else if(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse){
   
#line default
#line hidden
WriteLiteral("            <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");

#line 29 "..\..\WebViews\RazorViews\ImageView.cshtml"
  }
  
  if(!string.IsNullOrEmpty(ApplicationSettings.MainCssFile ))
  {              
      var cssFile = "." + ApplicationSettings.MainCssFile;
    
#line default
#line hidden
WriteLiteral("            <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", new System.Tuple<string, object, bool>[] {
System.Tuple.Create<string, object, bool>("", (object) cssFile, false)}
);

WriteLiteral(" > \n");

#line 34 "..\..\WebViews\RazorViews\ImageView.cshtml"
  }
  
  if(WelrodexShared.IsAndroid &&  WelrodexShared.AndroidApi < 22)
  {
     
#line default
#line hidden
WriteLiteral("    \t\t<script");

WriteLiteral(" src=\"./hammerjs/hammer-min.js\"");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" ></script>\n");

WriteLiteral("    \t    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("> \n    \t    \t//jquery swipes don\'t work on android 4.3 and up because of chromium" +
" so use a custom library\n    \t\t\tvar swipeRecognizer;\n    \t\t\tfunction setUpS" +
"wipeNav() {\n    \t\t      \tvar swipeEle = $(\".ui-page-active\").get(0);\n\n    \t\t\t" +
"\tswipeRecognizer = new Hammer(swipeEle);\n\n                    swipeRecognizer" +
".get(\'swiperight\').set({ threshold: ");

#line 49 "..\..\WebViews\RazorViews\ImageView.cshtml"
                                      Write(ApplicationSettings.WebviewSwipeThreshold);

#line default
#line hidden
WriteLiteral(" });\n                    swipeRecognizer.get(\'swipeleft\').set({ threshold: ");

#line 50 "..\..\WebViews\RazorViews\ImageView.cshtml"
                                      Write(ApplicationSettings.WebviewSwipeThreshold);

#line default
#line hidden
WriteLiteral(" });\n    \t\t\t\n    \t\t\t\tswipeRecognizer.on(\"swiperight\", function(ev) {\n    \t" +
"\t       \t\tif(!navigationIsBlocked()) window.parent.doBackHistory(); \n    \t\t\t" +
"\t});\n    \t\t\t\tswipeRecognizer.on(\"swipeleft\", function(ev) {\n    \t\t       " +
"\t\tif(!navigationIsBlocked()) window.parent.doForwardHistory(); \n    \t\t\t\t});" +
"\n    \t\t\t}\n    \t    </script>\n");

#line 57 "..\..\WebViews\RazorViews\ImageView.cshtml"
   
  }
  else
  {
     
#line default
#line hidden
WriteLiteral("    \t    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("> \n            \n                $.event.special.swipe.horizontalDistanceThr" +
"eshold = ");

#line 61 "..\..\WebViews\RazorViews\ImageView.cshtml"
                                                                      Write(ApplicationSettings.WebviewSwipeThreshold);

#line default
#line hidden
WriteLiteral(";\n    \t\t\t\n    \t       $(document).swiperight(function () { \n    \t       \t\tif(!" +
"navigationIsBlocked()) window.parent.doBackHistory(); \n    \t       });\n    \t  " +
"     $(document).swipeleft(function () {\n    \t       \t\tif(!navigationIsBlocked(" +
")) window.parent.doForwardHistory(); \n    \t       });\n\n    \t\t\tfunction setUpS" +
"wipeNav() {\n    \t\t\t\treturn;\n    \t\t\t}\n    \t    </script>\n");

#line 70 "..\..\WebViews\RazorViews\ImageView.cshtml"
   
  }
 }
 
#line default
#line hidden
WriteLiteral("\n");

#line 73 "..\..\WebViews\RazorViews\ImageView.cshtml"
          
var baseImagePath = string.Empty;

if (Model != null){
  baseImagePath = WelrodexShared.RelativePathToFullPath(Model.ImageSource, false);
}
 
#line default
#line hidden
WriteLiteral("\n        \n    <script>\n\n        $(function() {\n            FastClick.attach" +
"(document.body);\n        });\n            \n        $(window).load(function() {\n" +
"\n            var viewer = ImageViewer(); \n            viewer.show(\'");

#line 94 "..\..\WebViews\RazorViews\ImageView.cshtml"
   Write(baseImagePath);

#line default
#line hidden
WriteLiteral("\'); \n\n            $(\"#iv-container\").on(\"click\", function(e) { \n             " +
"   window.location.href = \"app://DismissPopUp\"; \n            });\n        })\n  " +
"  </script>\n\n        <style>\n            .iv-close\n            {\n          " +
"      display:none !important;\n            }\n\n            #iv-container\n    " +
"        {\n                background:transparent !important;\n            }\n" +
"        </style>\n\n</head>\n<body>\n\n\n</body>\n</html>");

        }
    }
    #line default
    #line hidden
}
