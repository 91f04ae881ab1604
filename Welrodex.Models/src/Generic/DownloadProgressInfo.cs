/*
 * Carries one file's download percent and status text.
 */
namespace Welrodex.Models.Generic
{
    public sealed record DownloadProgressInfo(
        string FileKey,
        int Percent,
        string Status);
}
