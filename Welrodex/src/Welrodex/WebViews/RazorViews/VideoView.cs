#pragma warning disable 1591

namespace WELRODEX.WebViews.RazorViews
{
    #line 2 "..\..\WebViews\RazorViews\VideoView.cshtml"
    using System;
    
    #line default
    #line hidden
    using WELRODEX.Data.Models;
    
    #line 3 "..\..\WebViews\RazorViews\VideoView.cshtml"
    using WELRODEX.Forms;
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
    public class VideoView : VideoViewBase
    {
        #line 1 "..\..\WebViews\RazorViews\VideoView.cshtml"
         public Video Model { get; set; }
    
        #line default
        #line hidden

#line hidden

        public override void Execute()
        {
WriteLiteral("\n");


WriteLiteral("<html>\n<head>\n    <meta");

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
new System.Tuple<string, object, bool>("", "./jquery/", true), 
new System.Tuple<string, object, bool>("", App.jQueryVersion, false),
new System.Tuple<string, object, bool>("", ".js", true)
);

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(" id=\"jqueryScript\"");

WriteLiteral(" ></script>\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n        $( document ).bind( \"mobileinit\", function() {\n            $.mobile." +
"allowCrossDomainPages = true;\n        });\n    </script>\n");


            
            #line 21 "..\..\WebViews\RazorViews\VideoView.cshtml"
    if (App.IncludeJqeryMigrationAgent) {

            
            #line default
            #line hidden
WriteLiteral("        <script");

WriteAttribute("src", " src=\"", "\"", 
new System.Tuple<string, object, bool>("", "./jquery/", true), 
new System.Tuple<string, object, bool>("", App.jQueryMigrationAgent, false),
new System.Tuple<string, object, bool>("", ".js", true)
);

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral("  id=\"jqueryMigrationScript\"");

WriteLiteral("></script>\n");


            
            #line 23 "..\..\WebViews\RazorViews\VideoView.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("\n</head>\n<body>\n\n");



            
            #line 28 "..\..\WebViews\RazorViews\VideoView.cshtml"
 string path = string.Empty; if(Model != null){ path = Model.FullPath; }

            
            #line default
            #line hidden
WriteLiteral("\n     \n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\n\t\tvar aspectRatio = 40/31;\n\n\t\tvar isAndroid = function() {\n\t\t\tvar ua = nav" +
"igator.userAgent.toLowerCase();\n\t\t\tvar isAndroid = ua.indexOf(\"android\") > -" +
"1;\n\t\t\treturn isAndroid;\n\t\t}\n\n\t\tvar isLandscape = function() {\n\t\t\ttry{\n\t\t\t\t" +
"return parent.window.innerHeight < parent.window.innerWidth;\n\t\t\t} catch(e) {" +
"\n\t\t\t\treturn window.innerHeight < window.innerWidth\n\t\t\t}\n\t\t}\n\n\t\tvar getAnd" +
"roidVersion = function() {\n\t\t\tvar ua = navigator.userAgent.toLowerCase();\n\t" +
"\t\tvar match = ua.match(/android\\s([0-9\\.]*)/);\n\t\t\treturn match ? match[1] " +
": false;\n\t\t}\n\n\t\tvar triggerSavedOrientationChangeEvents;\n\t\tvar setUpOrien" +
"tationChangeEvents = function(stageSelector) {\n\n\t\t\tvar eventType = isAndroid(" +
") ? \"resize\" : \"orientationchange\";\n\n\t\t    $(window).on(eventType, function(" +
") {\n\t\t\t\texecuteOrientationChangeResize(stageSelector);\n\t\t    });\n\t\t    trigg" +
"erSavedOrientationChangeEvents = function() {\n\t\t\t\texecuteOrientationChangeRe" +
"size(stageSelector);\n\t\t\t}\n\t\t}\n\n\t\tvar executeOrientationChangeResize = funct" +
"ion(stageSelector) {\n\t\t\tif(!isLandscape())\n\t\t\t{\n\t    \t\t$(stageSelector).cs" +
"s({\'height\':\"\"});\n\t    \t\t$(stageSelector).css({\'width\':\"100%\"});\n\t    \t\tvar w" +
" = $(stageSelector).width();\n\t    \t\t$(stageSelector).css({\'height\':w/aspectRat" +
"io+\'px\'});\n\t    \t\tvar documentHeight = $(document).height();\n\t    \t\tvar eleme" +
"ntHeight = $(stageSelector).height();\n\t    \t\t$(stageSelector).css({\'top\':(docu" +
"mentHeight-elementHeight)/2+\'px\'});\n\t    \t\t$(stageSelector).css({\'margin\':\"\"" +
"});\n\t\t\t}\n\t\t\telse \n\t\t\t{\n\t    \t\t$(stageSelector).css({\'top\':\"\"});\n\t    \t\t$(" +
"stageSelector).css({\'width\':\"\"});\n\t    \t\t$(stageSelector).css({\'height\':\"100" +
"%\"});\n\t    \t\tvar h = $(stageSelector).height();\n\t    \t\t$(stageSelector).css(" +
"{\'width\':h*aspectRatio+\'px\'});\n\t    \t\t$(stageSelector).css({\'margin\':\"auto\"" +
"});\n\t\t\t}\n\t\t}\n\n    </script>\n\n    <style>\n\t    body, div[data-role=\'page\']\n" +
"\t\t{\n\t\t\tmargin:0px;\n\t\t\tbackground:transparent !important;\n\t\t}\n\n\t\tvideo" +
"\n\t\t{\n\t\t\tbackground:transparent no-repeat url(\'./images/ajax_loader_gray_512" +
".gif\');\n\t\t\tbackground-size: 5%;\n\t\t\tbackground-position: center;\n\t\t}\n\n\t\t#p" +
"layTransIcon\n\t\t{\n\t\t\tposition: absolute;\n\t\t\ttop: 50%;\n\t\t\tleft: 50%;\n\t\t\twi" +
"dth: 100px;\n\t\t\theight: 100px;\n\t\t\tmargin-top: -50px;\n\t\t\tmargin-left: -50px;\n" +
"\t\t\tz-index: 9999999;\n\t\t\tbackground: transparent no-repeat url(\'./images/play" +
"-transparent.png\');\n\t\t\tbackground-size:100%;\n\t\t\tbackground-position: cent" +
"er;\n\t\t}\n    </style>\n\t\t\n    <div");

WriteLiteral(" style=\"height:100%; width:100%;\"");

WriteLiteral(">\n        <video");

WriteLiteral(" \n            id=\"mainVideo\"");

WriteAttribute("src", " \n            src=\"", "\"", 
new System.Tuple<string, object, bool>("", 
#line 163 "..\..\WebViews\RazorViews\VideoView.cshtml"
  path

#line default
#line hidden
, false));

WriteLiteral(" \n            width=\"100%\"");

WriteLiteral(" \n            height=\"100%\"");

WriteLiteral("  \n            playsinline=\"\"");

WriteLiteral(" \n            webkit-playsinline=\"\"");

WriteLiteral(" \n            poster=\"data:image/gif,AAAA\"");

WriteLiteral(" \n            ");


            
            #line 168 "..\..\WebViews\RazorViews\VideoView.cshtml"
       Write(Model.VideoShowsControls ? "controls" : "");

            
            #line default
            #line hidden
WriteLiteral(" />\n    </div> \n\n    <div");

WriteLiteral(" id=\"stagingArea\"");

WriteLiteral(" style=\"display:none;position:absolute;top:0;bottom:0;left:0;right:0;\"");

WriteLiteral(">\n    </div>\n\t\t\n    <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n    \t\n        var showNativeControls = ");


            
            #line 178 "..\..\WebViews\RazorViews\VideoView.cshtml"
                           Write(Model.VideoShowsControls.ToString().ToLower());

            
            #line default
            #line hidden
WriteLiteral(";\n        var promptsContinuationAtStart = ");


            
            #line 179 "..\..\WebViews\RazorViews\VideoView.cshtml"
                                    Write(Model.VideoTrackTimeWatched.ToString().ToLower());

            
            #line default
            #line hidden
WriteLiteral(" && ");


            
            #line 179 "..\..\WebViews\RazorViews\VideoView.cshtml"
                                                                                            Write(Model.HasSavedTimestamp.ToString().ToLower());

            
            #line default
            #line hidden
WriteLiteral(";\n        var autoPlay = ");


            
            #line 180 "..\..\WebViews\RazorViews\VideoView.cshtml"
                         Write(Model.VideoAutoPlay.ToString().ToLower());

            
            #line default
            #line hidden
WriteLiteral(" && !promptsContinuationAtStart;\n\n        //on Android, selecting an op" +
"tion form the native actionsheet when prompting the user to rewatch a video\n     " +
"   //has the unintended consequence of leaking the touch event to the player an" +
"d triggering a play/pause action\n        //we need to disable it until after we" +
" prompt the user or decide not to\n        var suspendTouchPlayPause = promptsCo" +
"ntinuationAtStart;\n\n        var afterLoadAction = function() {\n\n            con" +
"sole.log(\"afterLoadAction\");\n\n            if(autoPlay)\n                $(\"#mainVi" +
"deo\")[0].play();\n            else if (!showNativeControls && $(\"#mainVideo\")[0]." +
"paused)\n                $(\"#playTransIcon\").show().fadeTo(250, 1);\n        }\n   " +
"     var continueWatchingVideo = function(timestamp) {\n            var video = " +
"document.getElementById(\"mainVideo\");\n            video.currentTime = timestam" +
"p;\n            video.play();\n            $(\"#playTransIcon\").hide();\n            " +
"\n        }\n        var restartVideo = function() {\n            var video = docum" +
"ent.getElementById(\"mainVideo\");\n            video.currentTime = 0;\n           " +
" video.play();\n            $(\"#playTransIcon\").hide();\n        }\n        \n      " +
"  var androidVersion = getAndroidVersion();\n\n        var setUpPlayPause = funct" +
"ion(selector) {\n\n\n            var playIcon = $(\"<div id=\'playTransIcon\'></div>\");\n" +
"            playIcon.on(\"touchstart\", function() { $(\"#mainVideo\").trigger(\"touch" +
"start\");});\n\n            $(\"#mainVideo\").parent().append(playIcon.fadeTo(0, 0).h" +
"ide());\n            $(\"#mainVideo\").on(\"touchstart\", function() {  \n               " +
" if(suspendTouchPlayPause)\n                    return;\n\n                console.log" +
"(\"video touchstart\");\n                var video = $(this).get(0);\n                " +
"if(video.ended) {\n                    playIcon.hide();\n                } else if" +
"(video.paused){\n                    video.play();\n                    playIcon.hide(" +
").fadeTo(0, 0);\n                } else {\n                    video.pause();\n       " +
"             playIcon.show().fadeTo(250, 1);\n                }\n            }); \n " +
"       }\n        \n        //Add play/plause method to only iOS and android 4.4+ c" +
"uz native Android browser(<4.4) has it\'s own pause/play method on click.\n      " +
"  if(!showNativeControls && (androidVersion == false || parseFloat(androidVersio" +
"n) >= 4.4))\n    \t    setUpPlayPause(\"#mainVideo\");\n        \n        //NOTE ON iO" +
"S BLACK SCREEN BUG:\n        //The bug was eventually found out to be caused by " +
"\n        //the webview trying to play the video before all bytes in it have be" +
"en loaded.\n        //To solve this we use the fact that canplaythrough executes" +
" \n        //after all of the video has been loaded into memory\n        //so that" +
" the player will not have to buffer the video while playing\n        //the lifecy" +
"cle of playing a video goes like this\n        //1. loadstart\n        //2. durati" +
"onchange\n        //3. loadedmetadata\n        //4. loadeddata\n        //5. progre" +
"ss\n        //6. canplay\n        //7. canplaythrough <---- we play the video here" +
"\n\n\t    $(\"#mainVideo\").on(\"ended\", function(e) {\n\t    \twindow.parent.location" +
".href = \"");


            
            #line 267 "..\..\WebViews\RazorViews\VideoView.cshtml"
Write(Model.AfterPlayHref);

            
            #line default
            #line hidden
WriteLiteral("\";\n\t    \t$(this).off(\"ended\");\n\t    });\n        $(\"#mainVideo\").on(\"erro" +
"r\", function(e) {\n            console.log(\"VIDEO ERROR: \");\n            console." +
"log(e);\n            var source = $(this).attr(\"src\");\n            $(this).attr" +
"(\"src\", \"\");\n            $(this).attr(\"src\", source);\n            $(this).get(0" +
").load();\n        });\n\t\t$(\"#mainVideo\").on(\"canplaythrough\", function(e) {\n\t\t\tse" +
"tTimeout(afterLoadAction, 100); //100 ms timeout just to be absolutely, 100%, n" +
"o bs, safe\n\t\t});\n        \n        $(\"#mainVideo\")[0].load();\n    </script>\n\n\n " +
"   \n");


            
            #line 286 "..\..\WebViews\RazorViews\VideoView.cshtml"
    if(Model.VideoTrackTimeWatched) {

            
            #line default
            #line hidden
WriteLiteral("        <script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n            var lastSecondSaved = 0;\n            document.getElementById(\"" +
"mainVideo\").addEventListener(\'timeupdate\', function() {\n                var time" +
" = this.currentTime;\n                var totalDuration = this.duration;\n         " +
"       if(time >= totalDuration - 2) {\n                    //reset time watched" +
"\n                    window.location.href = \"app://LogVideoPlayTime?VideoId=");


            
            #line 292 "..\..\WebViews\RazorViews\VideoView.cshtml"
                                                                       Write(Model.VideoId);

            
            #line default
            #line hidden
WriteLiteral("&TargetTimestamp=0\";\n                    return;\n                }\n\n  " +
"              var currentSecond = parseInt(time);\n                if(lastSecond" +
"Saved + 2 <= currentSecond) {\n                    lastSecondSaved = currentSec" +
"ond;\n                    window.location.href = \"app://LogVideoPlayTime?VideoId" +
"=");


            
            #line 298 "..\..\WebViews\RazorViews\VideoView.cshtml"
                                                                                 Write(Model.VideoId);

            
            #line default
            #line hidden
WriteLiteral("&TargetTimestamp=\" + time;\n                }\n            });\n\n        </scrip" +
"t>\n");


            
            #line 303 "..\..\WebViews\RazorViews\VideoView.cshtml"
    }

            
            #line default
            #line hidden
WriteLiteral("</body>\n\n</html>             \n");


        }
    }
}
#pragma warning restore 1591
