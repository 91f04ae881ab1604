/*
 * Extracts an archive into a temporary directory, deletes the source archive and, when asked,
 * moves the extracted tree into its final directory. ExtractFile opens the file once to detect its
 * format, reopens it with the matching SharpCompress reader to write every entry, and ends by
 * calling MoveDirectory. MoveDirectory gets files grouped by directory from the file access
 * service, recreates each directory under the target, replaces files already there, and then
 * deletes the source tree. Errors are logged or shown as an alert, then rethrown to the caller.
 */
using Welrodex.Interfaces.Generic;
using Microsoft.Extensions.Logging;
using SharpCompress.Archives;
using SharpCompress.Archives.GZip;
using SharpCompress.Archives.Rar;
using SharpCompress.Archives.SevenZip;
using SharpCompress.Archives.Tar;
using SharpCompress.Archives.Zip;
using SharpCompress.Common;
using System;
using System.Linq;

namespace Welrodex.Services.Generic;

/// <summary>
/// Service for handling zip file extraction
/// </summary>
public sealed class ZipExtractorService(
    IAlertService alertService,
    IFileAccessService fileAccessService,
    ILogger<ZipExtractorService> logger) : IZipExtractorService
{
    private IAlertService _alertService = alertService;

    private IFileAccessService _fileAccessService = fileAccessService;

    private ILogger<ZipExtractorService> _logger = logger;

    /// <summary>
    /// Extract a file to the file system
    /// </summary>
    /// <param name="fileName">Source file</param>
    /// <param name="tempDestination">Temporary destination to extract to</param>
    /// <param name="finalDestination">Final destination to extract to</param>
    /// <param name="move">Whether or not to force move the extracted archive to its final destination</param>
    /// <exception cref="InvalidFormatException">An attempt to handle unknown archive format</exception>
    /// <exception cref="Exception">Something went wrong when extracting the archive</exception>
    public void ExtractFile(string fileName, string tempDestination, string finalDestination, bool move = true)
    {
        try
        {
            // ArchiveFactory is used only to detect the format; it stays open while the
            // type-specific archive below reopens the same file.
            using (var archive = ArchiveFactory.OpenArchive(fileName, null))
            {
                switch (archive.Type)
                {
                    case ArchiveType.Rar:
                        using (var rarArchive = RarArchive.OpenArchive(fileName))
                        {
                            // ExtractFullPath keeps each entry's folder structure, and Overwrite
                            // replaces files already present in tempDestination.
                            rarArchive.WriteToDirectory(tempDestination, new ExtractionOptions { Overwrite = true, ExtractFullPath = true });
                        }
                        break;
                    case ArchiveType.Zip:
                        using (var zipArchive = ZipArchive.OpenArchive(fileName))
                        {
                            zipArchive.WriteToDirectory(tempDestination, new ExtractionOptions { Overwrite = true, ExtractFullPath = true });
                        }
                        break;
                    case ArchiveType.Tar:
                        using (var tarArchive = TarArchive.OpenArchive(fileName))
                        {
                            tarArchive.WriteToDirectory(tempDestination, new ExtractionOptions { Overwrite = true, ExtractFullPath = true });
                        }
                        break;
                    case ArchiveType.SevenZip:
                        using (var sevenZipArchive = SevenZipArchive.OpenArchive(fileName))
                        {
                            sevenZipArchive.WriteToDirectory(tempDestination, new ExtractionOptions { Overwrite = true, ExtractFullPath = true });
                        }
                        break;
                    case ArchiveType.GZip:
                        using (var gZipArchive = GZipArchive.OpenArchive(fileName))
                        {
                            gZipArchive.WriteToDirectory(tempDestination, new ExtractionOptions { Overwrite = true, ExtractFullPath = true });
                        }
                        break;
                    default:
                        // Any format other than the five listed throws a plain Exception, which
                        // the general catch below logs and rethrows.
                        throw new Exception();
                }
            }
            // The archive is deleted only after extraction succeeds; a failure above skips this,
            // so the archive stays in place.
            if (_fileAccessService.FileExists(fileName))
            {
                _fileAccessService.DeleteFile(fileName);
            }
            // With move false, the extracted files remain in tempDestination for the caller to
            // handle.
            if (move)
            {
                MoveDirectory(tempDestination, finalDestination);
            }
        }
        catch (InvalidFormatException ex)
        {
            _logger.LogError("InvalidFormatException: [{e.Message}]", ex.Message);
            // The bare throw rethrows the original exception; this catch exists only to log format
            // errors with their own message.
            throw;
        }
        catch (Exception ex)
        {
            _logger.LogError("Error during extraction: [{e.Message}]", ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Move a directory
    /// </summary>
    /// <param name="source">Source directory</param>
    /// <param name="target">Target directory</param>
    public void MoveDirectory(string source, string target)
    {
        try
        {
            // Trailing backslashes and spaces are trimmed so both paths have the same form before
            // the Replace below, e.g. "tmp\x\" becomes "tmp\x".
            string sourceDirectory = source.TrimEnd('\\', ' ');
            string targetDirectory = target.TrimEnd('\\', ' ');
            foreach (IGrouping<string, string> directoryFiles in _fileAccessService.EnumerateAndGroupFiles(sourceDirectory))
            {
                // Groups with a null key are skipped, so their files are not moved.
                if (directoryFiles.Key != null)
                {
                    // Maps a source directory to the target by string replacement, e.g. key
                    // "tmp\a\img" with source "tmp\a" and target "out" gives "out\img".
                    string targetSubdirectory = directoryFiles.Key.Replace(sourceDirectory, targetDirectory);
                    _fileAccessService.CreateDirectory(targetSubdirectory);
                    foreach (string sourceFile in directoryFiles)
                    {
                        string targetFile = _fileAccessService.CombinePaths(targetSubdirectory, _fileAccessService.GetFileName(sourceFile));
                        // A file already at the target is deleted first, so the moved file
                        // replaces it.
                        if (_fileAccessService.FileExists(targetFile))
                        {
                            _fileAccessService.DeleteFile(targetFile);
                        }
                        _fileAccessService.MoveFile(sourceFile, targetFile);
                    }
                }
            }
            // Deletes the untrimmed source path recursively once all grouped files have been
            // moved.
            _fileAccessService.DeleteDirectory(source, true);
        }
        catch (Exception ex)
        {
            // The user sees the alert, and the exception is still rethrown, so ExtractFile's catch
            // also logs it.
            _alertService.DisplayAlert("Error", ex.Message, "OK");
            throw;
        }
    }
}
