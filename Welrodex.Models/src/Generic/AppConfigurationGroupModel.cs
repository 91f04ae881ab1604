using System.Collections.Generic;
using System.Collections.ObjectModel;
using Welrodex.Models.GlobalDatabase;

namespace Welrodex.Models.Generic;

/// <summary>
/// The configurations of one group, listed under the group's title.
/// </summary>
public sealed class AppConfigurationGroupModel : ObservableCollection<AppConfiguration>
{
    public string GroupTitle { get; set; }

    public AppConfigurationGroupModel() { }

    public AppConfigurationGroupModel(string groupTitle, IEnumerable<AppConfiguration> configurations) : base(configurations)
    {
        GroupTitle = groupTitle;
    }
}
