using Welrodex.Models.Generic;

namespace Welrodex.Interfaces.Generic;

/// <summary>
/// An interface that implements external file access methods.
/// </summary>
public interface IFileService
{
    /// <summary>
    /// Checks for the external storage directory and creates it when it does not exist.
    /// </summary>
    void CheckAndCreateExternalDirectory();
}
