/*
 * Declares only ProcessDataFile. The same parameterless async member appears on every other
 * TeldeNor service interface here, so a caller can await it but gets no result back.
 */
using Welrodex.Helpers;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.TeldeNor.Credential;
using Welrodex.TeldeNor.Interfaces;
using Welrodex.Services.ContentDatabase;
using Welrodex.Services.Generic;
using Welrodex.Utilities;
using Welrodex.Controls.ContentWebView;
using Microsoft.Maui.Controls.Shapes;

namespace Welrodex.TeldeNor.Services;

public interface ICareerService
{
    public Task ProcessDataFile();
}
