/*
 * Declares an asynchronous call that takes a list of app configurations and a grouping id and
 * returns a list of group models.
 */
using Welrodex.Models.Generic;
using Welrodex.Models.GlobalDatabase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Services.Generic
{
    public interface IAppConfigurationGroupingService
    {
        Task<List<AppConfigurationGroupModel>> GetAppConfigurationGroupsAsync(List<AppConfiguration> configurations, Guid groupingId);
    }
}
