using Welrodex.Interfaces.Generic;

namespace Welrodex.Services.Generic;

/// <summary>
/// External file access: the storage directory that exported files (e.g. CSV exports) are written to.
/// </summary>
public class FileService(IFileAccessService fileAccessService) : IFileService
{
    public void CheckAndCreateExternalDirectory()
    {
        if (!fileAccessService.DirectoryExists(fileAccessService.StorageLocation))
        {
            fileAccessService.CreateDirectory(fileAccessService.StorageLocation);
        }
    }
}
