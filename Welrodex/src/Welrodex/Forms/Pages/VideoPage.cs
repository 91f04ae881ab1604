// A video outside a learning course: the Razor VideoView's HTML at src, in a web view page. As LearningCourseVideoPage does, its
// first appearance offers to continue a video that kept its play time (the HTML leaves that offer to the page).
using System.Threading.Tasks;
using WELRODEX.Data.Models;
using WELRODEX.Constants;

namespace WELRODEX.Forms.Pages
{
    public class VideoPage : GenericInterfacePage
    {
        private readonly Video video;
        private bool ready = false;

        public VideoPage(string src, Video video) : base(src)
        {
            this.video = video;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await Task.Delay(100);
            if (this.ready)
                return;
            this.ready = true;
            float timeWatched;
            if (video.VideoTrackTimeWatched && float.TryParse(video.LastTimestampWatched, out timeWatched) && timeWatched > 0)
            {
                switch (await DisplayActionSheet("Continue from last placed watched?", "Cancel", null, "Continue Watching", "Restart"))
                {
                    case "Continue Watching":
                        await WebView.EvaluateJavaScriptAsync(JsFunctions.continueWatchingVideo(timeWatched));
                        break;
                    case "Restart":
                        await WebView.EvaluateJavaScriptAsync(JsFunctions.restartVideo());
                        break;
                }
            }
            await WebView.EvaluateJavaScriptAsync("suspendTouchPlayPause = false;");
        }
    }
}
