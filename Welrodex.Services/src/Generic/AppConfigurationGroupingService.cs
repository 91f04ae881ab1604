/*
 * Sorts downloadable configurations into titled groups for the configuration manager. With a
 * grouping from the content database, each of its groups (in GroupOrder) takes the configurations
 * whose file key matches the group's: a group key naming a file ("a/b/c.zip") takes that file, a
 * group key naming a folder ("a/b") takes the files directly in it. Configurations in no group go
 * under "Other". Without a grouping the configurations are grouped by their kind
 * (AppConfigurationGroup). Groups with the same title are merged, and each group lists its
 * configurations by title.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.Generic;
using Welrodex.Models.GlobalDatabase;

namespace Welrodex.Services.Generic;

public class AppConfigurationGroupingService(
    IGroupingService groupingService,
    IGroupService groupService)
    : IAppConfigurationGroupingService
{
    public async Task<List<AppConfigurationGroupModel>> GetAppConfigurationGroupsAsync(List<AppConfiguration> configurations, Guid groupingId)
    {
        var grouping = groupingId == Guid.Empty ? null : await groupingService.GetGroupingByIdAsync(groupingId);

        var groups = new List<(string Title, List<AppConfiguration> Configurations)>();
        if (grouping is null)
        {
            groups.AddRange(configurations
                .GroupBy(configuration => configuration.AppConfigurationGroup)
                .Select(group => (group.Key, group.ToList())));
        }
        else
        {
            foreach (var group in await groupService.GetChildrenByParentIdAsync(grouping.GroupingId) ?? [])
            {
                var matches = configurations.FindAll(configuration => FileKeyMatches(configuration.FileKey, group.GroupFileKey));
                if (matches.Count > 0)
                {
                    groups.Add((group.GroupName, matches));
                }
            }

            var ungrouped = configurations.Where(configuration => !groups.Any(group => group.Configurations.Contains(configuration))).ToList();
            if (ungrouped.Count > 0 && !grouping.GroupingHideUngroupedItems)
            {
                groups.Add(("Other", ungrouped));
            }
        }

        // merge the groups of the same title into the first of them, then sort each group's items
        return groups
            .GroupBy(group => group.Title)
            .Select(sameTitle => new AppConfigurationGroupModel(sameTitle.Key,
                sameTitle.SelectMany(group => group.Configurations).OrderBy(configuration => configuration.DisplayTitle)))
            .ToList();
    }

    private static bool FileKeyMatches(string configurationFileKey, string groupFileKey)
    {
        if (string.IsNullOrEmpty(configurationFileKey) || string.IsNullOrEmpty(groupFileKey))
        {
            return false;
        }

        // if the group is a file, match that file, otherwise match the configuration's folder
        if (groupFileKey.Substring(groupFileKey.LastIndexOf('/') + 1).Contains('.'))
        {
            return configurationFileKey.Equals(groupFileKey);
        }

        var folderIndex = configurationFileKey.LastIndexOf('/');
        return folderIndex >= 0 && groupFileKey.Equals(configurationFileKey.Substring(0, folderIndex));
    }
}
