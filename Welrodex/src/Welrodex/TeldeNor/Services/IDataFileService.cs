/*
 * Declares a single async operation, BuildShellCache, which takes no input and returns no result.
 */
using Welrodex.Helpers;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Services.ContentDatabase;
using Welrodex.Services.Generic;
using Welrodex.Models.GlobalDatabase;

namespace Welrodex.TeldeNor.Services;

public interface IDataFileService
{
    Task BuildShellCache();
}
