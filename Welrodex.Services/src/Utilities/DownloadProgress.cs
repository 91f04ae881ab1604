namespace Welrodex.Utilities;

/// <summary>
/// Messenger message carrying the progress of a download: its percent (0 to 100) and a status text.
/// </summary>
public sealed class DownloadProgress(double progressValue, string statusValue)
{
    public double ProgressValue { get; } = progressValue;

    public string StatusValue { get; } = statusValue;
}
