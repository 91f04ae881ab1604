// Stand-in for CommunityToolkit.Maui.MediaElement (not served here): a media file for MediaElement.Source.
namespace CommunityToolkit.Maui.Views;

public abstract class MediaSource
{
    public static MediaSource FromFile(string? path) => new FileMediaSource { Path = path };
}

public sealed class FileMediaSource : MediaSource
{
    public string? Path { get; init; }

    public override string ToString() => $"File: {Path}";
}
