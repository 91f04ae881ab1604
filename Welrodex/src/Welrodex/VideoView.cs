namespace WELRODEX
{
#pragma warning disable 1591

	using System;
	using System.IO;
	using System.Net.Http;
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("RazorTemplatePreprocessor", "2.6.0.0")]
	public class VideoView : WELRODEX.VideoViewBase
	{
#line hidden

public WELRODEX.Data.Models.Video Model { get; set; }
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
            Tuple.Create<string, object, bool>("", "./jquery/", true), 
            Tuple.Create<string, object, bool>("", Forms.App.jQueryVersion, false), 
            Tuple.Create<string, object, bool>("", ".js", true));

            WriteLiteral(" type=\"text/javascript\"");

            WriteLiteral(" id=\"jqueryScript\"");

            WriteLiteral("></script>\n    <script");

            WriteLiteral(" type=\"text/javascript\"");

            WriteLiteral(">$(document).bind(\"mobileinit\", function () {\n            $.mobile.allowCrossDomainPages = true;\n        });</script>\n");

            if (Forms.App.IncludeJqeryMigrationAgent)
            {
                WriteLiteral("        <script");

                WriteAttribute("src", " src=\"", "\"", 
                Tuple.Create<string, object, bool>("", "./jquery/", true), 
                Tuple.Create<string, object, bool>("", Forms.App.jQueryMigrationAgent, false), 
                Tuple.Create<string, object, bool>("", ".js", true));

                WriteLiteral(" type=\"text/javascript\"");

                WriteLiteral(" id=\"jqueryMigrationScript\"");

                WriteLiteral("></script>\n");

            }

            WriteLiteral("\n<style");

            WriteLiteral(" type=\"text/css\"");

            WriteLiteral(">\n        html, body {\n            height: 100vh;\n            width: 100%;\n            margin: 0;\n            padding: 0;\n            font-family: sans-serif;\n            background-color: rgba(0, 0, 0, 0.5);\n        }\n\n        .page-container {\n            display: flex;\n            flex-direction: column;\n            align-items: center;\n            justify-content: flex-start;\n            height: 100%;\n        }\n\n        video {\n            width: 100%;\n            box-shadow: 0 5px 5px rgba(0, 0, 0, 0.5);\n        }\r\n\r\n    .video-container {\r\n        position: relative;\r\n        display: flex;\r\n        flex-direction: column;\r\n        align-items: center;\r\n        justify-content: center;\r\n        padding-top: 5rem;\r\n    }\n\n            .video-container #play-pause-button {\n                position: absolute;\n                filter: drop-shadow(2px 4px 6px black);\n                z-index: 99;\n            }\n\n                #play-pause-button.play {\n                    content: url(./jquery/images/play-button.png);\n                }\n\n                #play-pause-button.pause {\n                    content: url(./jquery/images/pause-button.png);\n                }\n\n                #play-pause-button.transitioning-to-playing {\n                    transition-property: opacity;\n                    transition-duration: 2s;\n                    transition-timing-function: ease-out;\n                    transition-delay: 0;\n                    opacity: 0;\n                }\n\n                #play-pause-button.transitioning-to-paused {\n                    transition-property: opacity;\n                    transition-duration: 0.5s;\n                    transition-timing-function: ease-in;\n                    transition-delay: 0;\n                    opacity: 1;\n                }\r\n\r\n    .video-progress {\r\n        position: relative;\r\n        bottom: unset;\r\n        display: flex;\r\n        flex-direction: row;\r\n        align-items: center;\r\n        justify-content: center;\r\n        width: 100%;\r\n        padding: 1.25rem 0;\r\n        background-color: #ffffff;\r\n        opacity: 1;\r\n    }\n\n            .video-progress #progress-bar {\n                width: 50%;\n                height: 20px;\n                margin: 0 1.25rem;\n                background-color: #eee;\n                border-radius: 50px;\n            }\n\n        progress[value]::-webkit-progress-bar {\n            background-color: #eee;\n            border-radius: 50px;\n            box-shadow: 0 2px 5px rgba(0, 0, 0, 0.25) inset;\n        }\n\n        progress[value]::-webkit-progress-value {\n            background-image: -webkit-linear-gradient(-45deg, transparent 33%, rgba(0, 0, 0, .1) 33%, rgba(0,0, 0, .1) 66%, transparent 66%),\n                              -webkit-linear-gradient(top, rgba(255, 255, 255, .25), rgba(0, 0, 0, .25)),\n                              -webkit-linear-gradient(left, #035789, #449dd1);\n            border-radius: 50px;\n            background-size: 35px 20px, 100% 100%, 100% 100%;\n        }\n\n        ");

            WriteLiteral("@media (orientation: landscape) {\n            .video-progress {\n                opacity: 0;\n                position: absolute;\n                bottom: 0;\n            }\n\n            .page-container {\n                max-height: 100vh;\n                width: 100%;\n                justify-content: center;\n                margin: 0;\n            }\n\n            .page-container .video-container {\n                padding: 0;\n                height: 100%;\n            }\n\n                .page-container .video-container video {\n                    height: 100%;\n                }\n        }\n</style>\n\n</head>\n<body>\n\n");

            string videoPath = string.Empty;

            if (Model != null)
            {
                videoPath = Model.FullPath;
            }

            WriteLiteral("\n\n    <script");

            WriteLiteral(" type=\"text/javascript\"");

            WriteLiteral(">var aspectRatio = 40 / 31;\n\n        var isAndroid = function () {\n            var ua = navigator.userAgent.toLowerCase();\n            var isAndroid = ua.indexOf(\"android\") > -1;\n            return isAndroid;\n        }\n\n        var isLandscape = function () {\n            try {\n                return parent.window.innerHeight < parent.window.innerWidth;\n            } catch (e) {\n                return window.innerHeight < window.innerWidth\n            }\n        }\n\n        var getAndroidVersion = function () {\n            var ua = navigator.userAgent.toLowerCase();\n            var match = ua.match(/android\\s([0-9\\.]*)/);\n            return match ? match[1] : false;\n        }\n\n        var triggerSavedOrientationChangeEvents;\n        var setUpOrientationChangeEvents = function (stageSelector) {\n\n            var eventType = isAndroid() ? \"resize\" : \"orientationchange\";\n\n            $(window).on(eventType, function () {\n                executeOrientationChangeResize(stageSelector);\n            });\n            triggerSavedOrientationChangeEvents = function () {\n                executeOrientationChangeResize(stageSelector);\n            }\n        }\n\n        var executeOrientationChangeResize = function (stageSelector) {\n            if (!isLandscape()) {\n                $(stageSelector).css({ 'height': \"\" });\n                $(stageSelector).css({ 'width': \"100%\" });\n                var w = $(stageSelector).width();\n                $(stageSelector).css({ 'height': w / aspectRatio + 'px' });\n                var documentHeight = $(document).height();\n                var elementHeight = $(stageSelector).height();\n                $(stageSelector).css({ 'top': (documentHeight - elementHeight) / 2 + 'px' });\n                $(stageSelector).css({ 'margin': \"\" });\n            }\n            else {\n                $(stageSelector).css({ 'top': \"\" });\n                $(stageSelector).css({ 'width': \"\" });\n                $(stageSelector).css({ 'height': \"100%\" });\n                var h = $(stageSelector).height();\n                $(stageSelector).css({ 'width': h * aspectRatio + 'px' });\n                $(stageSelector).css({ 'margin': \"auto\" });\n            }\n        }</script>\n\n    <div");

            WriteLiteral(" class=\"page-container\"");

            WriteLiteral(">\n        <div");

            WriteLiteral(" id=\"play-pause-toggle\"");

            WriteLiteral(" class=\"video-container\"");

            WriteLiteral(">\n            <video");

            WriteLiteral(" id=\"mainVideo\"");

            WriteAttribute("src", "\n                   src=\"", "\"", 
            Tuple.Create<string, object, bool>("", videoPath, false));

            WriteLiteral("\n                   width=\"100%\"");

            WriteLiteral("\n                   height=\"unset\"");

            WriteLiteral("\n                   playsinline=\"\"");

            WriteLiteral("\n                   webkit-playsinline=\"\"");

            WriteLiteral("\n                   ");

            Write(Model.VideoShowsControls ? "controls" : "");

            WriteLiteral("></video>\n            <div");

            WriteLiteral(" id=\"play-pause-button\"");

            WriteLiteral("></div>\n        </div>\n\n        <div");

            WriteLiteral(" id=\"video-progress\"");

            WriteLiteral(" class=\"video-progress\"");

            WriteLiteral(">\n            <time");

            WriteLiteral(" id=\"time-elapsed\"");

            WriteLiteral(">00:00</time>\n            <progress");

            WriteLiteral(" id=\"progress-bar\"");

            WriteLiteral(" value=\"0\"");

            WriteLiteral(" min=\"0\"");

            WriteLiteral("></progress>\n            <time");

            WriteLiteral(" id=\"duration\"");

            WriteLiteral(">00:00</time>\n        </div>\n    </div>\n\n    <img");

            WriteLiteral(" src=\"./jquery/images/play-button.png\"");

            WriteLiteral(" style=\"display: none;\"");

            WriteLiteral(" />\n    <img");

            WriteLiteral(" src=\"./jquery/images/pause-button.png\"");

            WriteLiteral(" style=\"display: none;\"");

            WriteLiteral(" />\n\n    <div");

            WriteLiteral(" id=\"stagingArea\"");

            WriteLiteral(" style=\"display:none;position:absolute;top:0;bottom:0;left:0;right:0;\"");

            WriteLiteral(">\n    </div>\n\n    <script");

            WriteLiteral(" type=\"text/javascript\"");

            WriteLiteral(">\n        var video = document.getElementById('mainVideo');\n        var videoControls = document.getElementById('video-controls');\n        var playPauseToggle = document.getElementById('play-pause-toggle');\n        var playPauseButton = document.getElementById('play-pause-button');\n        var timeElapsed = document.getElementById('time-elapsed');\n        var duration = document.getElementById('duration');\n        var progressBar = document.getElementById('progress-bar');\n\n        var showNativeControls = ");

            Write(Model.VideoShowsControls.ToString().ToLower());

            WriteLiteral(";\n        var promptsContinuationAtStart = ");

            Write(Model.VideoTrackTimeWatched.ToString().ToLower());

            WriteLiteral(" && ");

            Write(Model.HasSavedTimestamp.ToString().ToLower());

            WriteLiteral(";\n        var autoPlay = ");

            Write(Model.VideoAutoPlay.ToString().ToLower());

            WriteLiteral(" && !promptsContinuationAtStart;\n\n        //on Android, selecting an option form the native actionsheet when prompting the user to rewatch a video\n        //has the unintended consequence of leaking the touch event to the player and triggering a play/pause action\n        //we need to disable it until after we prompt the user or decide not to\n        var suspendTouchPlayPause = promptsContinuationAtStart;\n\n        $(\"#mainVideo\").on(\"touchstart\", function () {\n            if (suspendTouchPlayPause)\n                return;\n        });\n\n        var afterLoadAction = function() {\n\n            console.log(\"afterLoadAction\");\n            var video = document.getElementById(\"mainVideo\");\n\n            if (autoPlay)\n                video.play();\n            else if (!showNativeControls && $(\"#mainVideo\")[0].paused)\n                video.pause();\n        }\n        var continueWatchingVideo = function(timestamp) {\n            var video = document.getElementById(\"mainVideo\");\n            video.currentTime = timestamp;\n            video.play();\n\n        }\n        var restartVideo = function() {\n            var video = document.getElementById(\"mainVideo\");\n            video.currentTime = 0;\n            video.play();\n        }\n\n        var androidVersion = getAndroidVersion();\n\n        ");

            WriteLiteral("\n\n        //Add play/plause method to only iOS and android 4.4+ cuz native Android browser(<4.4) has it's own pause/play method on click.\n        //if(!showNativeControls && (androidVersion == false || parseFloat(androidVersion) >= 4.4))\n    \t    //setUpPlayPause(\"#mainVideo\");\n\n        //NOTE ON iOS BLACK SCREEN BUG:\n        //The bug was eventually found out to be caused by\n        //the webview trying to play the video before all bytes in it have been loaded.\n        //To solve this we use the fact that canplaythrough executes\n        //after all of the video has been loaded into memory\n        //so that the player will not have to buffer the video while playing\n        //the lifecycle of playing a video goes like this\n        //1. loadstart\n        //2. durationchange\n        //3. loadedmetadata\n        //4. loadeddata\n        //5. progress\n        //6. canplay\n        //7. canplaythrough <---- we play the video here\n\n\t    $(\"#mainVideo\").on(\"ended\", function(e) {\n            window.parent.location.href = \"");

            Write(Model.AfterPlayHref);

            WriteLiteral("\";\n            $(this).off(\"ended\");\n        });\n\n        $(\"#mainVideo\").on(\"error\", function(e) {\n            console.log(\"VIDEO ERROR: \");\n            console.log(e);\n            alert(\"Video playback error has occurred. Please contact support.\\n\\n\" + $(this).attr(\"src\"));\n            $(this).off(\"error\");\n            var source = $(this).attr(\"src\");\n            $(this).attr(\"src\", \"\");\n            $(this).attr(\"src\", source);\n            $(this).get(0).load();\n        });\n\t\t$(\"#mainVideo\").on(\"canplaythrough\", function(e) {\n\t\t\tsetTimeout(afterLoadAction, 100); /*100 ms timeout just to be absolutely, 100%, no bs, safe*/\n\t\t});\n\n        $(\"#mainVideo\")[0].load();\n        playPauseButton.classList.add('pause');\n        playPauseButton.classList.add('transitioning-to-playing');\n\n        video.addEventListener('loadedmetadata', initializeVideo);\n        video.addEventListener('timeupdate', updateProgress);\n        playPauseToggle.addEventListener('click', togglePlay);\n        video.addEventListener('timeupdate', updateTimeElapsed);\n\n        function togglePlay() {\n            if (video.paused || video.ended) {\n                video.play();\n                playPauseButton.classList.remove('transitioning-to-paused');\n                playPauseButton.classList.add('transitioning-to-playing');\n                playPauseButton.classList.remove('play');\n                playPauseButton.classList.add('pause');\n                if (window.innerWidth > window.innerHeight) {\n                    $('#video-progress').css('width', '100%');\n                    $('#video-progress').css('opacity', '0');\n                }\n            } else {\n                video.pause();\n                playPauseButton.classList.remove('transitioning-to-playing');\n                playPauseButton.classList.add('transitioning-to-paused');\n                playPauseButton.classList.remove('pause');\n                playPauseButton.classList.add('play');\n                if (window.innerWidth > window.innerHeight) {\n                    $('#video-progress').css('width', $('.video-container').width());\n                    $('#video-progress').css('opacity', '0.85');\n                }\n            }\n        }\n\n        function formatTime(timeInSeconds) {\n            var result = new Date(timeInSeconds * 1000).toISOString().substr(11, 8);\n\n            return {\n                minutes: result.substr(3, 2),\n                seconds: result.substr(6, 2),\n            };\n        };\n\n        function initializeVideo() {\n            var videoDuration = Math.round(video.duration);\n            progressBar.setAttribute('max', videoDuration);\n            var time = formatTime(videoDuration);\n            duration.innerText = `${time.minutes}:${time.seconds}`;\n            duration.setAttribute('datetime', `${time.minutes}m ${time.seconds}s`);\n        }\n\n        function updateTimeElapsed() {\n            var time = formatTime(Math.round(video.currentTime));\n            timeElapsed.innerText = `${time.minutes}:${time.seconds}`;\n            timeElapsed.setAttribute('datetime', `${time.minutes}m ${time.seconds}s`)\n        }\n\n        function updateProgress() {\n            progressBar.value = Math.floor(video.currentTime);\n        }\n    </script>\n\n\n\n");

            if (Model.VideoTrackTimeWatched && !Utilities.Common.GetApplicationProperty("hasVideoEnded"))
            {
                WriteLiteral("        <script");

                WriteLiteral(" type=\"text/javascript\"");

                WriteLiteral(">\n            var lastSecondSaved = 0;\n            document.getElementById(\"mainVideo\").addEventListener('timeupdate', function() {\n                var time = this.currentTime;\n                var totalDuration = this.duration;\n                if (time == totalDuration) {                    \n                    //XYZ (06/14/2022) - revmoed because it was throwing an error in the VideoView\n                    //$(\"#ibForward\")[0].click();\n                    console.log(\"Current time is equal to duration and playback has ended.\");\n                    return;\n                }\n\n                if (time >= totalDuration - 2) {\n                    //reset time watched\n                    window.location.href = \"app://LogVideoPlayTime?VideoId=");

                Write(Model.VideoId);

                WriteLiteral("&TargetTimestamp=0\";\n                    return;\n                }\n\n                var currentSecond = parseInt(time);\n                if(lastSecondSaved + 2 <= currentSecond) {\n                    lastSecondSaved = currentSecond;\n                    window.location.href = \"app://LogVideoPlayTime?VideoId=");

                Write(Model.VideoId);

                WriteLiteral("&TargetTimestamp=\" + time;\n                }\n            });\n\n        </script>\n");

            }

            WriteLiteral("</body>\n\n</html>");

        }
    }
}
#pragma warning restore 1591
