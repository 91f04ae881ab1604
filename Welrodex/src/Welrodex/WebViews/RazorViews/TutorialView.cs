namespace WELRODEX.WebViews.RazorViews {
    using System;
    using System.Collections.Generic;
    using WELRODEX.WebViews.RazorViews.Models;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class TutorialView : TutorialViewBase
    {
#line hidden
        
        public WELRODEX.WebViews.RazorViews.Models.TutorialsViewModel Model
        {
            get;
            set;
        }

        #pragma warning disable 1998
        #line 19 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
 public static Action<System.IO.TextWriter> getCarouselIndicators(List<string> paths) {
return new Action<System.IO.TextWriter>((__razor_helper_writer) => {

            for(int i = 0; i < paths.Count; i++)
            {

#line default
#line hidden
WriteLiteralTo(__razor_helper_writer, "                <li");

WriteLiteralTo(__razor_helper_writer, " data-target=\"#carousel\"");

WriteLiteralTo(__razor_helper_writer, " data-slide-to=\"");

WriteTo(__razor_helper_writer, i);

WriteLiteralTo(__razor_helper_writer, "\"");


if (i == 0)
WriteLiteralTo(__razor_helper_writer, " class=\"active\"");

WriteLiteralTo(__razor_helper_writer, ">A</li>\n");

#line 21 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
            }

#line default
#line hidden
});
}

        #line default
        #line hidden
        #pragma warning restore 1998

        #pragma warning disable 1998
        #line 25 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
 public static Action<System.IO.TextWriter> getCarouselItems(List<string> paths) {
return new Action<System.IO.TextWriter>((__razor_helper_writer) => {

            

#line default
#line hidden
WriteLiteralTo(__razor_helper_writer, "            <div");

WriteLiteralTo(__razor_helper_writer, " class=\"carousel-item active\"");

WriteLiteralTo(__razor_helper_writer, ">\n                <img");

WriteAttributeTo(__razor_helper_writer, "src", " src=\"", "\"", 
      new System.Tuple<System.String, System.Object, System.Boolean>("", paths[0], false));

WriteLiteralTo(__razor_helper_writer, ">\n            </div>\n");

#line 29 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
            

            for (int i = 1; i < paths.Count; i++)
            {

#line default
#line hidden
WriteLiteralTo(__razor_helper_writer, "                <div");

WriteLiteralTo(__razor_helper_writer, " class=\"carousel-item\"");

WriteLiteralTo(__razor_helper_writer, ">\n                    <img");

WriteAttributeTo(__razor_helper_writer, "src", " src=\"", "\"", 
      new System.Tuple<System.String, System.Object, System.Boolean>("", paths[i], false));

WriteLiteralTo(__razor_helper_writer, ">\n                </div>\n");

#line 33 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
            }

#line default
#line hidden
});
}

        #line default
        #line hidden
        #pragma warning restore 1998
        public override void Execute()
        {
WriteLiteral("\n");

WriteLiteral("<html>\n    <head>\n    \t<meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width,initial-scale=1,maximum-scale=1,user-scalable=no\"");

WriteLiteral(">\n    \t<meta");

WriteLiteral(" http-equiv=\"X-UA-Compatible\"");

WriteLiteral(" content=\"IE=edge,chrome=1\"");

WriteLiteral(">\n    \t<meta");

WriteLiteral(" name=\"HandheldFriendly\"");

WriteLiteral(" content=\"true\"");

WriteLiteral(">\n\n        <!-- jQuery -->\n        <script");

WriteAttribute("src", " src=\"", "\"", 
      new System.Tuple<System.String, System.Object, System.Boolean>("", "./jquery/", true)
      , new System.Tuple<System.String, System.Object, System.Boolean>("", WELRODEX.Forms.App.jQueryVersion, false)
      , new System.Tuple<System.String, System.Object, System.Boolean>("", ".js", true));

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n\n");

            
            #line 48 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
        if(WELRODEX.Forms.App.IncludeJqeryMigrationAgent)
        {

            
            #line default
            #line hidden
WriteLiteral("            <script");

WriteAttribute("src", " src=\"", "\"", 
      new System.Tuple<System.String, System.Object, System.Boolean>("", "./jquery/", true)
      , new System.Tuple<System.String, System.Object, System.Boolean>("", WELRODEX.Forms.App.jQueryMigrationAgent, false)
      , new System.Tuple<System.String, System.Object, System.Boolean>("", ".js", true));

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");

            
            #line 50 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
        }

            
            #line default
            #line hidden
WriteLiteral("\n        <!-- Bootstrap -->\n        <script");

WriteLiteral(" src=\"./bootstrap/js/bootstrap.js\"");

WriteLiteral("></script>\n        <script");

WriteLiteral(" src=\"./bootstrap/carousel-swipe.js\"");

WriteLiteral("></script>\n        <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./bootstrap/css/bootstrap.css\"");

WriteLiteral(">\n        <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./tutorials/bootstrap-override.css\"");

WriteLiteral(">\n\n    \t<!-- <link rel=\"stylesheet\" href=\"./breadcrumbs/jquery-rcrumbs-min.css\" t" +
"ype=\"text/css\" /> -->\n        <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./tutorials/tutorial.css\"");

WriteLiteral(" type=\"text/css\"");

WriteLiteral("/>\n\n        <!-- Not sure if these are still used. Will leave here for now -->\n" +
"");

            
            #line 66 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
         if (WELRODEX.Settings.ApplicationSettings.AppType == WELRODEX.Settings.ApplicationSettings.ApplicationType.LearningCourse)
        {
            

            
            #line default
            #line hidden
WriteLiteral("        \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");

            
            #line 69 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
        } else 
        {
            

            
            #line default
            #line hidden
WriteLiteral("        \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");

            
            #line 72 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
        }

            
            #line default
            #line hidden
WriteLiteral("\n\n");

            
            #line 75 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
     if(!string.IsNullOrEmpty(WELRODEX.Settings.ApplicationSettings.MainCssFile))
     {
        

            
            #line default
            #line hidden
            
            #line 77 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
         var mainCssFile = "." + WELRODEX.Settings.ApplicationSettings.MainCssFile; 

            
            #line default
            #line hidden
WriteLiteral("    \t    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", 
      new System.Tuple<System.String, System.Object, System.Boolean>("", mainCssFile, false));

WriteLiteral(" >\n");

            
            #line 78 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("    </head>\n\n    <body");

WriteLiteral(" style=\"padding:0px; margin:0px;\"");

WriteLiteral(" id=\"pageContent\"");

WriteLiteral(">\n\n");

            
            #line 85 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
        if(WELRODEX.Utilities.WelrodexShared.IsAndroid)
        {

            
            #line default
            #line hidden
WriteLiteral("        \t<div");

WriteLiteral(" id=\"backCover\"");

WriteLiteral("></div>\n");

            
            #line 87 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
        }
            
            #line default
            #line hidden
WriteLiteral("\n        <!-- Carousel Landscape-->\n        <div");

WriteLiteral(" id=\"carousel-landscape\"");

WriteLiteral(" class=\"carousel slide\"");

WriteLiteral(" data-ride=\"carousel\"");

WriteLiteral(" data-interval=\"0\"");

WriteLiteral(" style=\"display: none;\"");

WriteLiteral(">\n            <ol");

WriteLiteral(" class=\"carousel-indicators\"");

WriteLiteral(">\n\n");

            
            #line 97 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
                
                
            
            #line default
            #line hidden
            
            #line 98 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
             if(Model.isPhone)
            {

            
            #line default
            #line hidden
            
            #line 100 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
           Write(getCarouselIndicators(Model.ImagePathsPhoneLandscape));

            
            #line default
            #line hidden
            
            #line 101 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
              
            }
            else
            {

            
            #line default
            #line hidden
            
            #line 104 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
           Write(getCarouselIndicators(Model.ImagePathsTabletLandscape));

            
            #line default
            #line hidden
            
            #line 105 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
                
            }

            
            #line default
            #line hidden
WriteLiteral("\n\n            </ol>\n\n            <div");

WriteLiteral(" class=\"carousel-inner\"");

WriteLiteral(">\n\n");

            
            #line 112 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
                
                
            
            #line default
            #line hidden
            
            #line 113 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
                
                if(Model.isPhone)
            {

            
            #line default
            #line hidden
            
            #line 115 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
           Write(getCarouselItems(Model.ImagePathsPhoneLandscape));

            
            #line default
            #line hidden
            
            #line 116 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
              
            }
            else
            {

            
            #line default
            #line hidden
            
            #line 119 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
           Write(getCarouselItems(Model.ImagePathsTabletLandscape));

            
            #line default
            #line hidden
            
            #line 120 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
                
            }

            
            #line default
            #line hidden
WriteLiteral("\n            </div>\n        </div>\n\n        <!-- Carousel Portrait-->\n" +
"       <div");

WriteLiteral(" id=\"carousel-portrait\"");

WriteLiteral(" class=\"carousel slide\"");

WriteLiteral(" data-ride=\"carousel\"");

WriteLiteral(" data-interval=\"0\"");

WriteLiteral(" style=\"display: none;\"");

WriteLiteral(">\n            <ol");

WriteLiteral(" class=\"carousel-indicators\"");

WriteLiteral(">\n\n");

            
            #line 130 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
                
            
            #line default
            #line hidden
            
            #line 131 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
             if(Model.isPhone)
            {

            
            #line default
            #line hidden
            
            #line 133 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
           Write(getCarouselIndicators(Model.ImagePathsPhonePortrait));

            
            #line default
            #line hidden
            
            #line 134 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
              
            }
            else
            {

            
            #line default
            #line hidden
            
            #line 137 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
           Write(getCarouselIndicators(Model.ImagePathsTabletPortrait));

            
            #line default
            #line hidden
            
            #line 138 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
                
            }

            
            #line default
            #line hidden
WriteLiteral("\n\n            </ol>\n\n            <div");

WriteLiteral(" class=\"carousel-inner\"");

WriteLiteral(">\n");

            
            #line 145 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
                
                
            
            #line default
            #line hidden
            
            #line 146 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
                
                if(Model.isPhone)
            {

            
            #line default
            #line hidden
            
            #line 148 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
           Write(getCarouselItems(Model.ImagePathsPhonePortrait));

            
            #line default
            #line hidden
            
            #line 149 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
              
            }
            else
            {

            
            #line default
            #line hidden
            
            #line 152 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
           Write(getCarouselItems(Model.ImagePathsTabletPortrait));

            
            #line default
            #line hidden
            
            #line 153 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\Tutorial.cshtml"
            }

            
            #line default
            #line hidden
WriteLiteral("\n            }\n            </div>\n        </div>\n\n        <!-- helpers" +
" -->\n");

WriteLiteral("\n");

WriteLiteral("\n        <a");

WriteLiteral(" id=\"exitButtonTablet\"");

WriteLiteral(" class=\"tabletContent\"");

WriteLiteral(" href=\"app://CloseTutorials\"");

WriteLiteral("></a>\n        <a");

WriteLiteral(" id=\"exitButtonPhone\"");

WriteLiteral(" class=\"phoneContent\"");

WriteLiteral(" href=\"app://CloseTutorials\"");

WriteLiteral("></a>\n\n        <!-- prev code here that has been modified & extracted to support" +
" bootstrap carousel -->\n        <script");

WriteLiteral(" src=\"./tutorials/tutorial.js\"");

WriteLiteral("></script>\n\n    </body>\n</html>\n");

        }
    }
}
