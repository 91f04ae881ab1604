namespace WELRODEX.WebViews.RazorViews
{
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class TutorialVideoView : TutorialVideoViewBase
    {
#line hidden

        public override void Execute()
        {

WriteLiteral("\n<html>\n<head>\n    <meta");

WriteLiteral(" name=\"viewport\"");

WriteLiteral(" content=\"width=device-width,initial-scale=1,maximum-scale=1,user-scalable=no\"");

WriteLiteral(">\n    <meta");

WriteLiteral(" http-equiv=\"X-UA-Compatible\"");

WriteLiteral(" content=\"IE=edge,chrome=1\"");

WriteLiteral(">\n    <meta");

WriteLiteral(" name=\"HandheldFriendly\"");

WriteLiteral(" content=\"true\"");

WriteLiteral(">\n\n    <script");

WriteAttribute("src", " src=\"", "\"", 
      new System.Tuple<System.String, System.Object, System.Boolean>("", "./jquery/", true)
      , new System.Tuple<System.String, System.Object, System.Boolean>("", WELRODEX.Forms.App.jQueryVersion, false)
      , new System.Tuple<System.String, System.Object, System.Boolean>("", ".js", true));

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $." +
"mobile.allowCrossDomainPages = true;\n        });\n    </script>\n    <script");

WriteAttribute("src", " src=\"", "\"", 
      new System.Tuple<System.String, System.Object, System.Boolean>("", "./jquery/", true)
      , new System.Tuple<System.String, System.Object, System.Boolean>("", WELRODEX.Forms.App.jQueryMobileVersion, false)
      , new System.Tuple<System.String, System.Object, System.Boolean>("", ".js", true));

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMobileScript\"");

WriteLiteral(" ></script>\n    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", 
      new System.Tuple<System.String, System.Object, System.Boolean>("", "./jquery/css/", true)
      , new System.Tuple<System.String, System.Object, System.Boolean>("", WELRODEX.Forms.App.jQueryMobileVersion, false)
      , new System.Tuple<System.String, System.Object, System.Boolean>("", ".css", true));

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" >\n");

            
            #line 27 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\TutorialVideo.cshtml"
 if(WELRODEX.Forms.App.IncludeJqeryMigrationAgent)
{

            
            #line default
            #line hidden
WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", 
      new System.Tuple<System.String, System.Object, System.Boolean>("", "./jquery/", true)
      , new System.Tuple<System.String, System.Object, System.Boolean>("", WELRODEX.Forms.App.jQueryMigrationAgent, false)
      , new System.Tuple<System.String, System.Object, System.Boolean>("", ".js", true));

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");

            
            #line 29 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\TutorialVideo.cshtml"
}

            
            #line default
            #line hidden
WriteLiteral("\n");

            
            #line 31 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\TutorialVideo.cshtml"
     if(WELRODEX.Settings.ApplicationSettings.AppType == WELRODEX.Settings.ApplicationSettings.ApplicationType.Reference)
    {
        

            
            #line default
            #line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/reference.css\"");

WriteLiteral(" >\n");

            
            #line 34 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\TutorialVideo.cshtml"
    } else if (WELRODEX.Settings.ApplicationSettings.AppType == WELRODEX.Settings.ApplicationSettings.ApplicationType.LearningCourse)
    {
        

            
            #line default
            #line hidden
WriteLiteral("    \t<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" href=\"./css/learningcourse.css\"");

WriteLiteral(" >\n");

            
            #line 37 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\TutorialVideo.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("\n");

            
            #line 39 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\TutorialVideo.cshtml"
     if(!string.IsNullOrEmpty(WELRODEX.Settings.ApplicationSettings.MainCssFile))
     {
        var mainCssFile = "." + WELRODEX.Settings.ApplicationSettings.MainCssFile; 

            
            #line default
            #line hidden
WriteLiteral("\t    <link");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", " href=\"", "\"", 
      new System.Tuple<System.String, System.Object, System.Boolean>("", mainCssFile, false));

WriteLiteral(" > \n");

            
            #line 41 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\TutorialVideo.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("\n    <style>\n        body\n        {\n            padding: 0px;\n            m" +
"argin: 0px;\n            position: relative;\n            width:100% !importan" +
"t;\n            height:100% !important;\n        }\n\n        html \n        " +
"{\n          height: 100%;\n        }\n\n        #exitButtonTablet\n        {\n  " +
"          position:absolute;\n            top:50%;\n            right:0px;\n     " +
"       padding:0px;\n            background: url(\"./tutorials/images/SideClos" +
"eTab.png\");\n\t\t\t-webkit-transform: translate(0, -50%);\n            z-index:9" +
"9999999;\n            width:45px;\n            height:150px;\n        }     " +
"\n\n        #exitButtonPhone\n        {\n            position:absolute;\n       " +
"     top:50%; \n            right:0px;\n            padding:0px;\n            b" +
"ackground: url(\"./tutorials/images/SideCloseTab.png\");\n\t\t \tbackground-size:" +
" 35px 120px;\n\t\t\t-webkit-transform: translate(0, -50%);\n            z-index:99" +
"999999;\n         \twidth:35px;\n         \theight:120px;\n        }\n\n        .ui-p" +
"age, .ui-mobile body, .ui-mobile\n        {\n            height:100% !importan" +
"t;\n            background-color:black;\n        }  \n\n    </style>\n</head>\n" +
"<body");

WriteLiteral(" class=\"touch\"");

WriteLiteral(">\n\n    <div");

WriteLiteral(" id=\"phoneDetector\"");

WriteLiteral("></div>\n\n    <div");

WriteLiteral(" style=\"height:100%; width:100%;\"");

WriteLiteral(">\n\n    \t<video");

WriteLiteral(" id=\"tutorialVideo\"");

WriteLiteral(" width=\"100%\"");

WriteLiteral(" height=\"100%\"");

WriteLiteral("  autoplay=\"autoplay\"");

WriteLiteral(" controls=\"controls\"");

WriteLiteral(" webkit-playsinline=\"\"");

WriteLiteral(" > \n    \t\t<source");

WriteLiteral(" src=\"./Videos/tablet_landscape.mp4\"");

WriteLiteral(" type=\"video/mp4\"");

WriteLiteral(" />\n    \t</video>\n\n    </div> \n\n    <a");

WriteLiteral(" id=\"exitButtonTablet\"");

WriteLiteral(" class=\"tabletContent\"");

WriteLiteral("></a>\n    <a");

WriteLiteral(" id=\"exitButtonPhone\"");

WriteLiteral(" class=\"phoneContent\"");

WriteLiteral("></a>     \n\n\n\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" >\n\n        var isPhone = function () {\n            return $(\'#phoneDetector" +
"\').css(\'display\') == \'none\' || /iPhone|iPod|BlackBerry|IEMobile|Opera Mini/i" +
".test(navigator.userAgent);\n        }   \n\n");

            
            #line 191 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\TutorialVideo.cshtml"
        var callbackUrl = "app://CloseTutorials";

            
            #line default
            #line hidden
WriteLiteral("\n\n        $(window).load(function () {\n\n        \t $(\"#exitButtonTablet, " +
"#exitButtonPhone\").on(\'touchstart\', function(){\n                window.locatio" +
"n.href = \"");

            
            #line 195 "..\..\..\welrodex\WELRODEX\WebViews\RazorViews\TutorialVideo.cshtml"
                     Write(callbackUrl);

            
            #line default
            #line hidden
WriteLiteral("\";\n            });\n\n            if(window.orientation == 0 || window.orientation == 180) // Portrait\n" +
"  \t\t\t{\n    \t\t\tif(isPhone()) \n             \t{\n" +
"             \t\t$(\"#tutorialVideo\").attr(\'src\', \'./Videos/phone_portrait.mp4\')\n" +
"             \t}\n             \telse\n             \t{\n" +
"             \t\t$(\"#tutorialVideo\").attr(\'src\', \'./Videos/tablet_portrait.mp4\')\n" +
"             \t}\n  \t\t\t}\n  \t\t\telse // Landscape\n  \t\t\t{\n" +
"    \t\t\tif(isPhone()) \n             \t{\n" +
"             \t\t$(\"#tutorialVideo\").attr(\'src\', \'./Videos/phone_landscape.mp4\')\n" +
"             \t}\n             \telse\n             \t{\n" +
"             \t\t$(\"#tutorialVideo\").attr(\'src\', \'./Videos/tablet_landscape.mp4\')\n" +
"             \t}\n  \t\t\t}\n\n" +
"        $(isPhone() ? \".tabletContent\" : \".phoneContent\").remove();\n\n" +
"\t    $(window).on(\"orientationchange\",function(){\n" +
"\t    \t$(\'#tutorialVideo\').get(0).pause();\n" +
"\t    \tcurrentPosition = $(\'#tutorialVideo\').get(0).currentTime;\n" +
"\t    \tconsole.log(\"\" + currentPosition);\n" +
"  \t\t\tif(window.orientation == 0 || window.orientation == 180) // Portrait\n  \t\t\t{\n" +
"    \t\t\tif(isPhone()) \n             \t{\n" +
"             \t\t$(\"#tutorialVideo\").attr(\'src\', \'./Videos/phone_portrait.mp4\');\n" +
"             \t\twindow.setTimeout(function()\n  \t\t\t\t\t{\n" +
"  \t\t\t\t\t\t$(\'#tutorialVideo\').get(0).currentTime = currentPosition;\n" +
"  \t\t\t\t\t}, 250);\n             \t}\n             \telse\n             \t{\n" +
"             \t\t$(\"#tutorialVideo\").attr(\'src\', \'./Videos/tablet_portrait.mp4\');\n" +
"             \t\twindow.setTimeout(function()\n  \t\t\t\t\t{\n" +
"  \t\t\t\t\t\t$(\'#tutorialVideo\').get(0).currentTime = currentPosition;\n" +
"  \t\t\t\t\t}, 250);\n             \t}\n  \t\t\t}\n" +
"  \t\t\telse // Landscape\n  \t\t\t{\n" +
"    \t\t\tif(isPhone()) \n             \t{\n" +
"             \t\t$(\"#tutorialVideo\").attr(\'src\', \'./Videos/phone_landscape.mp4\');\n" +
"             \t\twindow.setTimeout(function()\n  \t\t\t\t\t{\n" +
"  \t\t\t\t\t\t$(\'#tutorialVideo\').get(0).currentTime = currentPosition;\n" +
"  \t\t\t\t\t}, 250);\n             \t}\n             \telse\n             \t{\n" +
"             \t\t$(\"#tutorialVideo\").attr(\'src\', \'./Videos/tablet_landscape.mp4\');\n" +
"             \t\twindow.setTimeout(function()\n  \t\t\t\t\t{\n" +
"  \t\t\t\t\t\t$(\'#tutorialVideo\').get(0).currentTime = currentPosition;\n" +
"  \t\t\t\t\t}, 250);\n             \t}\n  \t\t\t}\n\n" +
"\t\t});    \n                        \t\t\t\n        });\n\t                \n" +
"    </script>\n</body>\n\n</html>             \n");

        }
    }
}
