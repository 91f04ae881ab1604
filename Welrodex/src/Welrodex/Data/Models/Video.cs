/*
 * Represents a playable video row and opens it when it is clicked. OnClick first downloads the
 * video on demand when VideoSource maps to a storage key, and caches the app configuration so that
 * FullPath switches to its download location. It then checks the path, renders a VideoView to a
 * temporary HTML file in the install location, reports completion through SetComplete and
 * navigates to a video page. An empty path or a missing file reports failure, then shows an alert
 * on the calling page, or throws if there is no page.
 */
using System;
using WELRODEX.Data.Lib;
using WELRODEX.Forms;
using WELRODEX.Forms.Pages;
using WELRODEX.WebViews;
using PCLStorage;
using WELRODEX.WebViews.RazorViews;
using WELRODEX.WebServices;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;
using System.Threading.Tasks;
using WELRODEX.Settings;
using WELRODEX.Utilities;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// The Video class represents a video resource
    /// </summary>
    public class Video : WelrodexClickListener
    {
        [PrimaryKey]
        public Guid VideoId { get; set; }

        public string VideoTitle { get; set; }
        public string VideoSource { get; set; }
        public bool VideoMarkViewedOnOpen { get; set; }
        public bool VideoLoadNextContentOnFinished { get; set; }
        public bool VideoLoadHelpPageOnFinished { get; set; }
        public bool VideoAutoPlay { get; set; }
        public bool VideoShowsControls { get; set; }
        public bool VideoTrackTimeWatched { get; set; }
        public string LastTimestampWatched { get; set; }

        public string FullPath
        {
            get
            {
                // Until OnClick loads a configuration, this resolves VideoSource to a full local
                // path; afterwards it returns the configured download location instead.
                if (EMCMSConfiguration != null) return EMCMSConfiguration.DownloadLocation;
                else return WelrodexShared.RelativePathToFullPath(VideoSource, false);
            }
        }

        public bool HasSavedTimestamp
        {
            get
            {
                float timestamp;
                // A missing or unparsable value counts as no timestamp: "12.5" gives true, while
                // "0" gives false.
                if (!float.TryParse(LastTimestampWatched, out timestamp)) return false;
                return timestamp > 0;
            }
        }

        /// <summary>
        /// Returns a URL that can be used to indicate what should happen after 
        /// a video has been completed, such as setting it viewed or loading a
        /// help page.
        /// </summary>
        public string AfterPlayHref
        {
            get
            {
                // The help-page flag is checked first, so it wins over
                // VideoLoadNextContentOnFinished when both are set.
                if (VideoLoadHelpPageOnFinished) return "app://SetLastActiveContentAsViewedAndLoadHelpPage?StandAlone=false";
                if (!VideoLoadNextContentOnFinished) return "app://SetLastActiveContentAsViewed";
                else return "app://SetLastActiveContentAsViewedAndGetNextContent";
            }
        }

        /// <summary>
        /// Marked Ignore so this derived key is not stored as a column; it is recomputed from
        /// VideoSource on each read.
        /// </summary>
        [Ignore]
        public string EMCMSKey
        {
            get { return WelrodexShared.UrlToS3Key(VideoSource); }
        }

        private AppConfiguration EMCMSConfiguration { get; set; }

        public async Task Update()
        {
            await VideoLib.UpdateVideo(this);
        }

        public async Task Add()
        {
            await VideoLib.AddVideo(this);
        }

        public override string DefaultTitleOverride { get { return VideoTitle; } }

        public override async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete, bool presentedModally = false)
        {
            if (!string.IsNullOrEmpty(EMCMSKey))
            {
                // The configuration must be set before FullPath is read on the next line, so the
                // download goes to the configured location; the ?? keeps a configuration already
                // loaded.
                EMCMSConfiguration = EMCMSConfiguration ?? await AppConfigurationLib.GetAppConfigurationByS3Key(EMCMSKey);
                var result = await new EMCMSService().DownloadAdHocS3Object(EMCMSKey, FullPath, "video", titleOverride, callingPage, null);
                // A failed download marks the content incomplete and stops before any page is
                // built.
                if (!result)
                {
                    await SetComplete(false);
                    return;
                }
            }

            if (string.IsNullOrEmpty(FullPath))
            {
                await SetComplete(false);
                var error = "The path of the video requested must not be empty. ";
                // Debug builds add the VideoId so the row can be traced, while other builds ask
                // the user to contact support.
                if (WelrodexShared.IsDebug) error += String.Format("VideoId: {0}", VideoId.ToString());
                else error += "Please contact support.";

                if (callingPage != null)
                {
                    await callingPage.DisplayAlert("Video Path is empty", error, "Ok");
                    return;
                }
                else
                {
                    throw new Exception(error);
                }
            }

            var existsFile = await FileSystem.Current.LocalStorage.CheckExistsAsync(FullPath);
            // A source starting with http passes this check even when no local file is found.
            if (existsFile != ExistenceCheckResult.NotFound || VideoSource.StartsWith("http"))
            {
                var model = this;

                // The file name includes the VideoId, so each video renders to its own cached page
                // file.
                var filename = "tempcache.content_" + model.VideoId + ".htm";
                var pathToHtml =
                    await
                        HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(
                            new VideoView {Model = model}.GenerateString(),
                            filename, App.installer.InstallLocation);

                // Completion is reported before navigation, and it is true only when
                // VideoMarkViewedOnOpen is set.
                await SetComplete(VideoMarkViewedOnOpen);

                ContentPage page;
                // Learning-course apps that use the Xamarin.Forms interface get
                // LearningCourseVideoPage, and every other case gets VideoPage.
                if (await ApplicationSettings.GetAppTypeAsync() == ApplicationSettings.ApplicationType.LearningCourse &&
                    ApplicationSettings.UseXamarinFormsInterface)
                    page = new LearningCourseVideoPage(pathToHtml, model) {Title = titleOverride};
                else page = new VideoPage(pathToHtml, model) {Title = titleOverride};

                // Without a navigation callback, the page is built but never shown.
                if (onNavigation != null) await onNavigation(page);
            }
            else
            {
                await SetComplete(false);
                var error = "The requested video could not be found. ";
                if (WelrodexShared.IsDebug) error += String.Format("Path: {0}", VideoSource);
                else error += "Please contact support.";

                // With no page to alert on, the error reaches the caller as an exception.
                if (callingPage != null)
                {
                    await callingPage?.DisplayAlert("Video Not Found", error, "Ok");
                }
                else
                {
                    throw new Exception(error);
                }
            }
        }
    }
}
