/*
 * Plays a single video on a page. The constructor gets the view model and logger from the app's
 * service provider and hands the player, the video and the overlay to the view model. It then
 * either resumes from a saved position or applies the video's autoplay setting. Orientation
 * changes resize the notes row. OnAppearing and OnDisappearing pair the display-change and
 * app-backgrounding subscriptions so each handler is attached at most once while the page is
 * visible, and playback pauses when the app is backgrounded or the page unloads.
 */
using CommunityToolkit.Maui.Converters;
using CommunityToolkit.Maui.Core.Primitives;
using Welrodex.Models.ContentDatabase;
using Welrodex.ViewModels;
using Welrodex.Models.Navigation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Microsoft.Maui.Controls.Shapes;
using CommunityToolkit.Maui.Views;
using Welrodex.Pages.Templates;
using Microsoft.Maui.Platform;
using ContentPage = Microsoft.Maui.Controls.ContentPage;

namespace Welrodex.Pages;

public sealed partial class VideoPage : BackgroundImageBase
{
    private readonly VideoPageViewModel _viewModel;
    private readonly ILogger<VideoPage> _logger;

    public VideoPage(Video video, NavigationParameter? parameters = null)
    {
        // need to set this before initcomponent, otherwise accessing GetRequiredService returns a nil reference
        _viewModel = App.ServiceProvider.GetRequiredService<VideoPageViewModel>();
        _logger = App.ServiceProvider.GetRequiredService<ILogger<VideoPage>>();

        InitializeComponent();

        On<iOS>().SetUseSafeArea(true);

        BindingContext = _viewModel;
        Title = parameters?.ContentPageTitle ?? string.Empty;


        // The view model gets the player and the overlay here, before the resume command below is
        // executed.
        _viewModel.MediaElement = MediaElement;
        _viewModel.Video = video;
        _viewModel.PlayPauseOverlay = PlayPauseOverlay;

        DeviceDisplay.MainDisplayInfoChanged += DeviceDisplayOnMainDisplayInfoChanged;
        Unloaded += OnUnloaded;

        MediaElement.ShouldShowPlaybackControls = video.VideoShowsControls;

        //only show play/pause when media element controls are hidden
        if (!video.VideoShowsControls)
        {
            MediaContainer.GestureRecognizers.Add(new TapGestureRecognizer { Command = _viewModel.PlayPauseCommand });
        }

        //if the user has enabled track time watched and has a valid timestamp, resume playback
        if (video.VideoTrackTimeWatched && long.TryParse(video.LastTimestampWatched, out var resumeTimestamp) && resumeTimestamp > 0)
        {
            _viewModel.ResumeVideoHandlerCommand.Execute(resumeTimestamp);
        }
        else
        {
            MediaElement.ShouldAutoPlay = video.VideoAutoPlay;
        }

        // Starts at the portrait height of 300 whatever the current orientation; only a later
        // display change can switch it to 150.
        NotesView.RowDefinitions = new RowDefinitionCollection(
            new RowDefinition
            {
                Height = 300
            });
    }

    private void DeviceDisplayOnMainDisplayInfoChanged(object? sender, DisplayInfoChangedEventArgs eventArgs)
    {
        NotesView.RowDefinitions = eventArgs.DisplayInfo.Orientation switch
        {
            DisplayOrientation.Portrait => new RowDefinitionCollection(new RowDefinition { Height = 300 }),
            DisplayOrientation.Landscape => new RowDefinitionCollection(new RowDefinition { Height = 150 }),
            _ => NotesView.RowDefinitions,
        };
    }

    void OnAppBackgrounded(object? sender, EventArgs e)
    {
        MediaElement.Pause();
    }

    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();

            // Removing before adding keeps a single subscription, including the one made in the
            // constructor, when the page appears again.
            DeviceDisplay.MainDisplayInfoChanged -= DeviceDisplayOnMainDisplayInfoChanged;
            DeviceDisplay.MainDisplayInfoChanged += DeviceDisplayOnMainDisplayInfoChanged;

            // Cast to tracking ViewModel and call appearing logic
            if (BindingContext is not VideoPageViewModel viewModel)
            {
                // Returning here also skips the backgrounding subscription below.
                return;
            }

            // This is awaited before CurrentPage and the navigation state are set. Because the
            // method is async void, the catch below is the only place its exceptions are handled.
            await viewModel.InitializeOwnerLinkForVideoAsync();
            viewModel.CurrentPage = this;
            viewModel.UpdateNavigationState();

            viewModel.AppearingCommand.Execute(null);


            App.AppBackgrounded -= OnAppBackgrounded;
            App.AppBackgrounded += OnAppBackgrounded;
        }
        catch (Exception exception)
        {
            // Only the message is logged, at information level, and the rest of the appearing
            // logic is skipped.
            _logger.LogInformation("Exception: {message}", exception.Message);
        }
    }

    protected override void OnDisappearing()
    {
        // Cast to tracking ViewModel and call disappearing logic
        if (BindingContext is VideoPageViewModel viewModel)
        {
            viewModel.DisappearingCommand.Execute(null);
        }

        base.OnDisappearing();
        // After this, a hidden page no longer pauses on backgrounding or reacts to orientation
        // changes.
        App.AppBackgrounded -= OnAppBackgrounded;
        DeviceDisplay.MainDisplayInfoChanged -= DeviceDisplayOnMainDisplayInfoChanged;
    }

    private void OnUnloaded(object? sender, EventArgs eventArgs)
    {
        //make sure the video is paused when leaving the page
        MediaElement.Pause();
    }
}
