namespace Welrodex.Interfaces.Generic;

/// <summary>
/// Implements an interface of methods to support zip extraction during the app configuration downloading process.
/// </summary>
public interface IZipExtractorService
{
    /// <summary>
    /// Extracts an archive of contents from an input zip-formatted filename and moves the contents from a temporary staging directory to a target destination.
    /// </summary>
    /// <param name="fileName">The .zip archive to be extracted.</param>
    /// <param name="tempDestination">The temporary directory/staging directory to be leveraged to isolate the process of in-flight moves that can lead to failures.</param>
    /// <param name="finalDestination">The actual destination of the archive contents, post-extraction.</param>
    /// <param name="move">An optional determiner of whether the archive contents should copy or move to the final destination.</param>
    void ExtractFile(string fileName, string tempDestination, string finalDestination, bool move = true);

    /// <summary>
    /// Moves a directory to a new location
    /// </summary>
    /// <param name="source">The input directory path</param>
    /// <param name="target">The output directory path</param>
    void MoveDirectory(string source, string target);
}
