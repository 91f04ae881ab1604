/*
 * Shows a course video in a web view page. On the first appearance only, if the video tracks watch
 * time and has a positive stored position, the page asks whether to continue or restart and runs
 * the matching script. It then turns touch play and pause back on. On leaving, the page pauses the
 * video and shows the play icon by script.
 */
using WELRODEX.WebViews;
using WELRODEX.WebViews.Constants;
using WELRODEX.Constants;
using Xamarin.Forms;
using SDictionary = System.Collections.Generic.Dictionary<string, string>;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading.Tasks;
using WELRODEX.Utilities;
using System;
using WELRODEX.Data.Models;

namespace WELRODEX.Forms.Pages
{
    public class LearningCourseVideoPage : LearningCourseNavigationInterfacePage
	{
        /// <summary>
        /// Set after the first-appearance handling, so later appearances skip the prompt and the
        /// touch script.
        /// </summary>
        private bool ready = false;

        private Video video
        {
            get;
            set;
        }
		public LearningCourseVideoPage (string src, Video video = null) : base(src)
		{
            this.video = video;
		}

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await Task.Delay(100);

            // Only do this first time
            if (!this.ready)
            {
                // If video was watched previously offer to return to that place
                float timeWatched;
                // A missing, non-numeric or zero timestamp such as "0" skips the prompt and leaves
                // the video where it starts.
                if (video != null && video.VideoTrackTimeWatched && float.TryParse(video.LastTimestampWatched, out timeWatched)
                    && timeWatched > 0)
                {
                    var result = await DisplayActionSheet("Continue from last placed watched?", "Cancel", null, "Continue Watching", "Restart");

                    // Cancel, or dismissing the sheet, falls to default, so no script runs and
                    // playback is left as it is.
                    switch (result)
                    {
                        case "Continue Watching":
                            await WebView.EvaluateJavaScriptAsync(JsFunctions.continueWatchingVideo(timeWatched));
                            break;
                        case "Restart":
                            await WebView.EvaluateJavaScriptAsync(JsFunctions.restartVideo());
                            break;
                        default:
                            break;
                    }

                    await Task.Delay(100);
                }

                // Runs whatever the prompt's outcome, and also when no prompt was shown.
                await WebView.EvaluateJavaScriptAsync("suspendTouchPlayPause = false;");

                this.ready = true;
            }
        }

        protected override async void OnDisappearing()
        {
            // Pause the video
            string pauseScript = "document.getElementById(\"mainVideo\").pause();";

            // Show the big play button so the video doesn't re-start itself without user input
            if (WelrodexShared.IsAndroid)
            {
                pauseScript += "document.getElementById(\"playTransIcon\").style.display=\"block\";";
                pauseScript += "document.getElementById(\"playTransIcon\").style.opacity=1;";
            }
            else
            {
                // Shows the same icon as the Android branch, found with querySelector instead of
                // getElementById.
                pauseScript += "document.querySelector(\"#playTransIcon\").style.display=\"block\";document.querySelector(\"#playTransIcon\").style.opacity=1;";
            }

            try
            {
                WebView.EvaluateJsOnWebView(pauseScript);
            }
            catch (Exception)
            {
                // Can crash if the Webview doesn't exist, or gets disposed while being called (such as the app closing)
            }

            // Still reached when the script call throws, because the catch swallows the exception.
            base.OnDisappearing();
        }
	}
}
