/*
 * Declares only ProcessDataFile, the parameterless async operation shared by the TeldeNor
 * services.
 */
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.TeldeNor.Interfaces;
using Welrodex.Services.ContentDatabase;
using Welrodex.Services.Generic;
using Welrodex.Utilities;
using Welrodex.Controls.ContentWebView;
using Welrodex.Models.TeldeNor.Credential;

namespace Welrodex.TeldeNor.Services;

public interface IJobService
{
    public Task ProcessDataFile();
}
