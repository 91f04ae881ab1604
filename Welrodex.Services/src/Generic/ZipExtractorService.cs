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
            using (var archive = ArchiveFactory.OpenArchive(fileName, null))
            {
                switch (archive.Type)
                {
                    case ArchiveType.Rar:
                        using (var reader = RarArchive.OpenArchive(fileName))
                        {
                            reader.WriteToDirectory(tempDestination, new ExtractionOptions { Overwrite = true, ExtractFullPath = true });
                        }
                        break;
                    case ArchiveType.Zip:
                        using (var archive2 = ZipArchive.OpenArchive(fileName))
                        {
                            archive2.WriteToDirectory(tempDestination, new ExtractionOptions { Overwrite = true, ExtractFullPath = true });
                        }
                        break;
                    case ArchiveType.Tar:
                        using (var archive3 = TarArchive.OpenArchive(fileName))
                        {
                            archive3.WriteToDirectory(tempDestination, new ExtractionOptions { Overwrite = true, ExtractFullPath = true });
                        }
                        break;
                    case ArchiveType.SevenZip:
                        using (var archive4 = SevenZipArchive.OpenArchive(fileName))
                        {
                            archive4.WriteToDirectory(tempDestination, new ExtractionOptions { Overwrite = true, ExtractFullPath = true });
                        }
                        break;
                    case ArchiveType.GZip:
                        using (var archive5 = GZipArchive.OpenArchive(fileName))
                        {
                            archive5.WriteToDirectory(tempDestination, new ExtractionOptions { Overwrite = true, ExtractFullPath = true });
                        }
                        break;
                    default:
                        throw new Exception();
                }
            }
            if (_fileAccessService.FileExists(fileName))
            {
                _fileAccessService.DeleteFile(fileName);
            }
            if (move)
            {
                MoveDirectory(tempDestination, finalDestination);
            }
        }
        catch (InvalidFormatException ex)
        {
            LoggerExtensions.LogError(_logger, "InvalidFormatException: [{e.Message}]", ex.Message);
            throw;
        }
        catch (Exception ex4)
        {
            LoggerExtensions.LogError(_logger, "Error during extraction: [{e.Message}]", ex4.Message);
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
            string text = source.TrimEnd('\\', ' ');
            string text2 = target.TrimEnd('\\', ' ');
            foreach (IGrouping<string, string> item in _fileAccessService.EnumerateAndGroupFiles(text))
            {
                if (item.Key != null)
                {
                    string text3 = item.Key.Replace(text, text2);
                    _fileAccessService.CreateDirectory(text3);
                    foreach (string item2 in item)
                    {
                        string text4 = _fileAccessService.CombinePaths(text3, _fileAccessService.GetFileName(item2));
                        if (_fileAccessService.FileExists(text4))
                        {
                            _fileAccessService.DeleteFile(text4);
                        }
                        _fileAccessService.MoveFile(item2, text4);
                    }
                }
            }
            _fileAccessService.DeleteDirectory(source, true);
        }
        catch (Exception ex)
        {
            _alertService.DisplayAlert("Error", ex.Message, "OK");
            throw;
        }
    }
}
