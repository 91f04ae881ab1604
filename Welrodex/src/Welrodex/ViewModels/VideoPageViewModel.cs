/*
 * Drives a video screen: when the page appears it marks the lesson as opened, resolves the local
 * video file and subscribes to the player's end, position and state events, and when it disappears
 * it removes those same handlers. Position updates feed a 0–1 progress value and, when enabled, a
 * saved resume timestamp in ticks that ResumeVideoHandler later seeks to. Completion is written
 * through ViewedContentHandler, which re-reads the owning link's viewed status so the back and
 * forward commands can be re-enabled. InitializeOwnerLinkForVideoAsync sets OwnerLink, which the
 * navigation checks depend on, and also loads the lesson's notes. Play/pause state drives the
 * fading overlay.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Helpers;
using Welrodex.Interfaces;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.Generic;
using Welrodex.Services.Generic;
using Welrodex.Utilities;
using Welrodex.ViewModels.Flyout;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;

namespace Welrodex.ViewModels
{
    public sealed partial class VideoPageViewModel : ViewModelBase
    {
        private readonly IAlertService _alertService;
        private readonly IFileAccessService _fileAccessService;
        private readonly IVideoService _videoService;
        private readonly IViewedContentService _viewedContentService;
        private readonly ILinkNavigationService _linkNavigationService;
        private readonly ILogger<VideoPageViewModel> _logger;
        private readonly INotesService _notesService;

        public VideoPageViewModel(
            IAppSettingsService appSettingsService,
            IAlertService alertService,
            IFileAccessService fileAccessService,
            IVideoService videoService,
            IViewedContentService viewedContentService,
            ILinkNavigationService linkNavigationService,
            ILogger<VideoPageViewModel> logger,
            INotesService notesService)
        {
            _alertService = alertService;
            _fileAccessService = fileAccessService;
            _videoService = videoService;
            _viewedContentService = viewedContentService;
            _logger = logger;
            _linkNavigationService = linkNavigationService;
            _notesService = notesService;

            _video = new Video();
            _mediaElement = new();

            // Read once at construction; later changes to the app settings are not picked up by
            // this instance.
            _appIsLearningCourse = appSettingsService.AppType == ApplicationSetting.ApplicationType.LearningCourse;

            PauseIcon = new FontImageSource
            {
                Color = ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ?? Microsoft.Maui.Graphics.Colors.White,
                Glyph = "\uF4BF",
                Size = 100d
            };
            PlayIcon = new FontImageSource
            {
                Color = ResourceDictionaryHelper.GetXamlResourceColor("TextLight") ?? Microsoft.Maui.Graphics.Colors.White,
                Glyph = "\uF4F0",
                Size = 100d
            };
        }

        public FontImageSource PauseIcon { get; set; }
        public FontImageSource PlayIcon { get; set; }

        [RelayCommand]
        [SuppressMessage("ReSharper", "AsyncVoidLambda")]
        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalseAccordingToNullableAPIContract")]
        private void Appearing()
        {
            // A plain Exception is thrown when the player or the video source is not set, so Video
            // must be filled in before the page appears.
            if (MediaElement == null || Video.VideoSource == null)
            {
                throw new Exception();
            }

            // Records an open. When VideoMarkViewedOnOpen is false this writes an incomplete view,
            // which ViewedContentHandler never lets overwrite an earlier completion.
            ViewedContentHandlerCommand.Execute(Video.VideoMarkViewedOnOpen);

            MediaElement.ShouldShowPlaybackControls = Video.VideoShowsControls;

            // Sources with this prefix are converted with UrlToS3KeyUtility.UrlToS3Key and flagged
            // as downloaded, so they resolve against StorageLocation instead of the config assets
            // folder.
            if (Video.VideoSource.StartsWith("emcms://"))
            {
                Video.AppConfigurationDownload = true;
                Video.VideoSource = UrlToS3KeyUtility.UrlToS3Key(Video.VideoSource);
            }

            var baseDir = Video.AppConfigurationDownload
                ? _fileAccessService.StorageLocation
                : _fileAccessService.CurrentConfigAssetsLocation;

            // Leading separators are stripped because Path.Combine drops the base directory when
            // the second part is rooted. For example, "/videos/a.mp4" becomes "videos/a.mp4" and
            // ends up under baseDir.
            var trimmed = (Video.VideoSource ?? throw new InvalidOperationException()).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // The ??= sets the source only on the first appearance, so coming back to the page
            // does not reload the file.
            MediaElement.Source ??= MediaSource.FromFile(Path.Combine(baseDir, trimmed));


            // Each Appearing adds these handlers again, so Disappearing must run between
            // appearances or every event is handled twice.
            MediaElement.MediaEnded += MediaEndedHandler;
            MediaElement.PositionChanged += PositionChangedHandler;
            MediaElement.StateChanged += StateChangedHandler;
        }

        [RelayCommand]
        private void Disappearing()
        {
            if (MediaElement == null || Video == null)
            {
                throw new Exception();
            }

            MediaElement.MediaEnded -= MediaEndedHandler;
            MediaElement.PositionChanged -= PositionChangedHandler;
            MediaElement.StateChanged -= StateChangedHandler;
        }

        [ObservableProperty] private MediaElement _mediaElement;
        [ObservableProperty] private Microsoft.Maui.Controls.Grid? _playPauseOverlay;
        [ObservableProperty] Video _video;
        [ObservableProperty] double _progress;
        [ObservableProperty] private bool _appIsLearningCourse;

        [RelayCommand]
        private async Task ResumeVideoHandler(long timestamp)
        {
            if (MediaElement == null)
            {
                throw new Exception();
            }
            var selection = await _alertService.DisplayActionSheet(
                "Resume Video",
                "Cancel",
                null,
                "Continue",
                "Restart");

            // Cancel, or any other result that matches neither case, leaves the player unchanged.
            switch (selection)
            {
                case "Continue":
                    // The timestamp is a tick count, because the one-argument TimeSpan constructor
                    // takes ticks. This matches LastTimestampWatched, which is saved as
                    // Position.Ticks; for example, 50,000,000 ticks seeks to 5 seconds.
                    await MediaElement.SeekTo(new TimeSpan(timestamp));
                    MediaElement.Play();
                    break;
                case "Restart":
                    await MediaElement.SeekTo(TimeSpan.Zero);
                    MediaElement.Play();
                    break;
            }
        }

        [RelayCommand]
        private async Task ViewedContentHandler(bool isComplete)
        {
            try
            {
                var videoLinkId = await _videoService.GetLinkIdByVideoIdAsync(Video.VideoId);
                // With no linked content there is nothing to record, and the call returns quietly.
                if (videoLinkId is not { } linkId || linkId == Guid.Empty)
                {
                    return;
                }

                var existing = await _viewedContentService
                    .GetViewedContentForLink(new Link { LinkId = linkId });

                // Completion is never downgraded: an incomplete view arriving after a completed
                // one is ignored.
                if (!isComplete && existing?.ViewedContentIsComplete == true)
                {
                    return;
                }

                // When marking complete, an existing completion date is kept and the current UTC
                // time is used only the first time. An incomplete view with no earlier completion
                // gets a null date.
                var newViewedContent = new ViewedContent
                {
                    LinkId = linkId,
                    ViewedContentIsComplete = isComplete,
                    DateCompleted = isComplete
                        ? existing?.DateCompleted ?? DateTime.UtcNow
                        : existing?.ViewedContentIsComplete == true
                            ? existing.DateCompleted
                            : null,
                };

                if (existing != null)
                {
                    // Reusing the existing id makes the save update the record instead of adding a
                    // second one for the same link.
                    newViewedContent.ViewedContentId = existing.ViewedContentId;
                }

                await _viewedContentService.AddOrUpdateViewedContentAsync(newViewedContent);
                // Re-reads the link status right away so that forward navigation can unlock once
                // the lesson is complete.
                await RefreshAndUpdateNavStateAsync();
                MainThread.BeginInvokeOnMainThread((() =>
                {
                    // The flyout menu is notified on the UI thread so its viewed indicator can
                    // update.
                    FlyoutPageMenuViewModel.RaiseViewedStatusUpdated(linkId);
                }));
            }
            catch (Exception ex)
            {
                // Failures are logged by message only and are not rethrown, so callers cannot tell
                // that nothing was saved.
                _logger.LogError("Exception: {message}", ex.Message);
            }
        }

        [RelayCommand]
        public async Task InitializeOwnerLinkForVideoAsync()
        {
            try
            {
                var linkIdNullable = await _videoService.GetLinkIdByVideoIdAsync(Video.VideoId);
                if (linkIdNullable is not { } linkId || linkId == Guid.Empty)
                {
                    return;
                }

                // The link service is resolved from the app-wide container at call time, not
                // injected through the constructor.
                var linkService = App.ServiceProvider.GetRequiredService<ILinkService>();
                var owner = await linkService.GetLinkContextByIdAsync(linkId, _viewedContentService);

                if (owner == null)
                {
                    return;
                }

                // OwnerLink has to be set before UpdateNavStateAsync, which disables both
                // directions while it is null.
                OwnerLink = owner;

                await UpdateNavStateAsync();

                var note = await _notesService.GetNotesByTargetId(linkId);
                if (note != null)
                {
                    if (!string.IsNullOrWhiteSpace(note.NotesSource)
                        || !string.IsNullOrWhiteSpace(note.NotesHtml))
                    {
                        HasNotes = true;

                        if (!string.IsNullOrWhiteSpace(note.NotesHtml))
                        {
                            var notesDir = Path.Combine(_fileAccessService.StorageLocation, "notes");
                            Directory.CreateDirectory(notesDir);
                            var htmlPath = Path.Combine(notesDir, $"{linkId}.html");
                            await _fileAccessService.WriteAllTextAsync(htmlPath, note.NotesHtml);
                            NoteViewSource = $"file://{htmlPath}";
                        }
                        else if (!string.IsNullOrWhiteSpace(note.NotesSource))
                        {
                            // Separators are trimmed for the same Path.Combine reason as the video
                            // path. The result is resolved inside the current config assets
                            // folder.
                            var trimmed = note.NotesSource.TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                            var ph = Path.Combine(_fileAccessService.CurrentConfigAssetsLocation, trimmed);
                            NoteViewSource = $"file://{ph}";
                        }
                    }
                    else
                    {
                        // A note with both fields blank is treated the same as having no note, and
                        // any notes view left from earlier is hidden and cleared.
                        HasNotes = false;
                        NoteViewIsVisible = false;
                        NoteViewSource = null;
                    }
                }
                else
                {
                    HasNotes = false;
                    NoteViewIsVisible = false;
                    NoteViewSource = null;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("Exception: {message}", ex.Message);
            }
        }

        private async Task UpdateNavStateAsync()
        {
            if (OwnerLink == null)
            {
                CanGoBack = false;
                CanGoForward = false;
            }
            else
            {
                var prev = await _linkNavigationService.GetOlderSiblingConsideringCategories(OwnerLink.Link);
                var next = await _linkNavigationService.GetYoungerSiblingConsideringCategories(OwnerLink.Link);

                CanGoBack = prev != null;

                var forwardAllowed = next != null;

                // For videos not marked viewed on open, the user cannot move forward until the
                // link's status is Viewed, which normally happens when playback ends.
                if (!Video.VideoMarkViewedOnOpen && OwnerLink.ViewedStatus != ViewedContentStatus.Viewed)
                {
                    forwardAllowed = false;
                }

                CanGoForward = forwardAllowed;
            }

            // The commands are told to re-query CanExecute so that buttons bound to them pick up
            // the new flags.
            BackwardActionButtonCommand.NotifyCanExecuteChanged();
            ForwardActionButtonCommand.NotifyCanExecuteChanged();
        }



        private async Task RefreshAndUpdateNavStateAsync()
        {
            try
            {
                if (OwnerLink != null)
                {
                    // OwnerLink.ViewedStatus is cached from initialization, so it is fetched fresh
                    // before the forward rule is checked again.
                    var fresh = await _viewedContentService.GetLinkViewedStatus(OwnerLink.Link);
                    OwnerLink.ViewedStatus = fresh;
                }

                await UpdateNavStateAsync();
            }
            catch (Exception ex)
            {
                _logger.LogError("Exception: {message}", ex.Message);
            }
        }

        /// <summary>
        /// This handler is async void, so the caller cannot await it or see its exceptions; the
        /// try/catch keeps failures inside and logs them.
        /// </summary>
        private async void MediaEndedHandler(object? sender, EventArgs eventArgs)
        {
            try
            {
                // Completion is saved first so that the refresh below sees the Viewed status and
                // can allow forward navigation.
                await ViewedContentHandler(isComplete: true);

                // Returning to the welcome page takes priority over loading the next item when
                // both flags are set.
                if (Video.VideoLoadHelpPageOnFinished)
                {
                    ReturnToWelcomeCommand.Execute(null);
                    return;
                }

                if (!Video.VideoLoadNextContentOnFinished)
                {
                    return;
                }

                await RefreshAndUpdateNavStateAsync();

                if (CanGoForward)
                {
                    // The forward command is sent to the UI thread because this runs after awaits,
                    // inside a player event.
                    MainThread.BeginInvokeOnMainThread(() =>
                        ForwardActionButtonCommand.Execute(null));
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("Exception: {message}", ex.Message);
            }
        }

        private void PositionChangedHandler(object? sender, MediaPositionChangedEventArgs eventArgs)
        {
            var durationTicks = MediaElement.Duration.Ticks;
            // Duration can be zero before the media has loaded; the check avoids a division that
            // would produce NaN or infinity. For example, 30 s of 120 s gives 0.25.
            if (durationTicks > 0)
            {
                Progress = (double)eventArgs.Position.Ticks / durationTicks;
            }

            if (!Video.VideoTrackTimeWatched)
            {
                return;
            }

            // The video is saved on every position change, and the stored tick count becomes the
            // resume point passed to ResumeVideoHandler.
            Video.LastTimestampWatched = eventArgs.Position.Ticks.ToString();
            _videoService.AddUpdateVideo(Video);
        }

        private void StateChangedHandler(object? sender, MediaStateChangedEventArgs eventArgs)
        {
            // States other than these three, such as buffering or opening, leave the overlay as it
            // is.
            switch (MediaElement.CurrentState)
            {
                case MediaElementState.Paused:
                case MediaElementState.Stopped:
                    var opacityAnim = PlayPauseOverlay;
                    // The overlay is null until the view assigns it, and events that arrive before
                    // then are ignored.
                    if (opacityAnim == null)
                    {
                        return;
                    }
                    // The fade is started without waiting for it; a new state change can start
                    // another fade while this one is still running.
                    _ = opacityAnim.FadeTo(1.0f, 250);
                    break;
                case MediaElementState.Playing:
                    var opacityQuick = PlayPauseOverlay;
                    if (opacityQuick == null)
                    {
                        return;
                    }
                    _ = opacityQuick.FadeTo(0.0f, 250);
                    break;
            }
        }

        [RelayCommand]
        private void PlayPause()
        {
            // Only Playing, Paused and Stopped toggle playback; a tap in any other state does
            // nothing.
            switch (MediaElement.CurrentState)
            {
                case MediaElementState.Paused:
                case MediaElementState.Stopped:
                    MediaElement.Play();
                    break;
                case MediaElementState.Playing:
                    MediaElement.Pause();
                    break;
            }
        }
    }
}
