/*
 * Async CareerArea queries: a list per category, a single area by integer id, and the Moc list for
 * an area, plus ProcessDataFile.
 */
using Welrodex.Helpers;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.TeldeNor.CareerArea;
using Welrodex.TeldeNor.Interfaces;
using Welrodex.Services.ContentDatabase;
using Welrodex.Services.Generic;
using Welrodex.Utilities;
using Welrodex.Controls.ContentWebView;
using Welrodex.Models.TeldeNor;
using Welrodex.Services.GlobalDatabase;

namespace Welrodex.TeldeNor.Services;

public interface ICareerAreaService
{

    public Task<List<CareerArea>> GetCareerAreaList(CareerAreaCategory category);
    /// <summary>
    /// The result type is non-nullable, unlike the single-item lookups on the sibling TeldeNor
    /// services.
    /// </summary>
    public Task<CareerArea> GetCareerArea(int target);
    public Task<List<Moc>> GetMocListByCareerArea(int careerArea);
    public Task ProcessDataFile();
}
