// Stand-in for CommunityToolkit.Maui.MediaElement (not served here): a player that shows no picture; it opens the source (reading an MP4's duration), and Play, Pause and SeekTo change its state and position and raise the player's events.
using System.Buffers.Binary;
using CommunityToolkit.Maui.Core.Primitives;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Views;

public class MediaElement : View
{
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(MediaSource), typeof(MediaElement), null,
        propertyChanged: (bindable, _, _) => ((MediaElement)bindable).OnSourceChanged());

    public static readonly BindableProperty ShouldAutoPlayProperty = BindableProperty.Create(nameof(ShouldAutoPlay), typeof(bool), typeof(MediaElement), false);

    public static readonly BindableProperty ShouldShowPlaybackControlsProperty = BindableProperty.Create(nameof(ShouldShowPlaybackControls), typeof(bool), typeof(MediaElement), true);

    static readonly BindablePropertyKey PositionPropertyKey = BindableProperty.CreateReadOnly(nameof(Position), typeof(TimeSpan), typeof(MediaElement), TimeSpan.Zero);

    public static readonly BindableProperty PositionProperty = PositionPropertyKey.BindableProperty;

    static readonly BindablePropertyKey DurationPropertyKey = BindableProperty.CreateReadOnly(nameof(Duration), typeof(TimeSpan), typeof(MediaElement), TimeSpan.Zero);

    public static readonly BindableProperty DurationProperty = DurationPropertyKey.BindableProperty;

    static readonly BindablePropertyKey CurrentStatePropertyKey = BindableProperty.CreateReadOnly(nameof(CurrentState), typeof(MediaElementState), typeof(MediaElement), MediaElementState.None);

    public static readonly BindableProperty CurrentStateProperty = CurrentStatePropertyKey.BindableProperty;

    public event EventHandler? MediaEnded;

    public event EventHandler<MediaPositionChangedEventArgs>? PositionChanged;

    public event EventHandler<MediaStateChangedEventArgs>? StateChanged;

    public MediaSource? Source
    {
        get => (MediaSource?)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public bool ShouldAutoPlay
    {
        get => (bool)GetValue(ShouldAutoPlayProperty);
        set => SetValue(ShouldAutoPlayProperty, value);
    }

    public bool ShouldShowPlaybackControls
    {
        get => (bool)GetValue(ShouldShowPlaybackControlsProperty);
        set => SetValue(ShouldShowPlaybackControlsProperty, value);
    }

    public TimeSpan Position => (TimeSpan)GetValue(PositionProperty);

    public TimeSpan Duration => (TimeSpan)GetValue(DurationProperty);

    public MediaElementState CurrentState => (MediaElementState)GetValue(CurrentStateProperty);

    bool IsAtEnd => Duration > TimeSpan.Zero && Position >= Duration;

    /// <summary>
    /// Play never advances Position here, unlike the toolkit's player, which moves it as the media
    /// plays; playback only ends, stopping and raising MediaEnded, when Position already reaches
    /// Duration, as after a SeekTo to the end.
    /// </summary>
    public void Play()
    {
        if (Source is null)
        {
            return;
        }

        SetState(MediaElementState.Playing);
        if (IsAtEnd)
        {
            End();
        }
    }

    public void Pause()
    {
        if (CurrentState == MediaElementState.Playing)
        {
            SetState(MediaElementState.Paused);
        }
    }

    public Task SeekTo(TimeSpan position, CancellationToken token = default)
    {
        token.ThrowIfCancellationRequested();

        if (position < TimeSpan.Zero)
        {
            position = TimeSpan.Zero;
        }
        else if (Duration > TimeSpan.Zero && position > Duration)
        {
            position = Duration;
        }

        SetPosition(position);
        if (CurrentState == MediaElementState.Playing && IsAtEnd)
        {
            End();
        }

        return Task.CompletedTask;
    }

    void OnSourceChanged()
    {
        SetPosition(TimeSpan.Zero);
        // Duration comes from the movie header of a file source only; other sources, and files
        // without such a header, give zero here, where the toolkit's player takes the duration
        // from the platform.
        SetValue(DurationPropertyKey, Source is FileMediaSource { Path: { } path } ? ReadMp4Duration(path) : TimeSpan.Zero);
        SetState(Source is null ? MediaElementState.None : MediaElementState.Stopped);

        if (Source is not null && ShouldAutoPlay)
        {
            Play();
        }
    }

    void End()
    {
        SetState(MediaElementState.Stopped);
        MediaEnded?.Invoke(this, EventArgs.Empty);
    }

    void SetPosition(TimeSpan position)
    {
        if (position == Position)
        {
            return;
        }

        SetValue(PositionPropertyKey, position);
        PositionChanged?.Invoke(this, new MediaPositionChangedEventArgs(position));
    }

    void SetState(MediaElementState state)
    {
        var previous = CurrentState;
        if (previous == state)
        {
            return;
        }

        SetValue(CurrentStatePropertyKey, state);
        StateChanged?.Invoke(this, new MediaStateChangedEventArgs(previous, state));
    }

    /// <summary>The duration in an MP4/MOV file's movie header (moov/mvhd); zero when the file is missing or has none.</summary>
    static TimeSpan ReadMp4Duration(string path)
    {
        if (!File.Exists(path))
        {
            return TimeSpan.Zero;
        }

        try
        {
            using var stream = File.OpenRead(path);
            return FindMovieHeaderDuration(stream, stream.Length);
        }
        catch (IOException)
        {
            return TimeSpan.Zero;
        }
    }

    static TimeSpan FindMovieHeaderDuration(Stream stream, long end)
    {
        Span<byte> header = stackalloc byte[8];
        while (stream.Position + 8 <= end)
        {
            var boxStart = stream.Position;
            stream.ReadExactly(header);
            long size = BinaryPrimitives.ReadUInt32BigEndian(header);
            var type = System.Text.Encoding.ASCII.GetString(header[4..]);
            if (size == 1)
            {
                stream.ReadExactly(header);
                size = (long)BinaryPrimitives.ReadUInt64BigEndian(header);
            }
            else if (size == 0)
            {
                size = end - boxStart;
            }

            if (size < 8)
            {
                return TimeSpan.Zero;
            }

            var boxEnd = boxStart + size;
            if (type == "moov")
            {
                return FindMovieHeaderDuration(stream, boxEnd);
            }

            if (type == "mvhd")
            {
                var version = stream.ReadByte();
                Span<byte> fields = stackalloc byte[version == 1 ? 31 : 19];
                stream.ReadExactly(fields);
                // After 3 flag bytes: creation and modification times, then time scale and duration (64-bit times in version 1).
                var timeScale = BinaryPrimitives.ReadUInt32BigEndian(version == 1 ? fields[19..] : fields[11..]);
                var duration = version == 1 ? BinaryPrimitives.ReadUInt64BigEndian(fields[23..]) : BinaryPrimitives.ReadUInt32BigEndian(fields[15..]);
                return timeScale == 0 ? TimeSpan.Zero : TimeSpan.FromSeconds((double)duration / timeScale);
            }

            stream.Position = boxEnd;
        }

        return TimeSpan.Zero;
    }
}
