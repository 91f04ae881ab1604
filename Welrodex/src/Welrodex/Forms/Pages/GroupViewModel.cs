using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Data.Models;

namespace WELRODEX.Forms.Pages
{
    /// <summary>
    /// GroupViewModel for a list of AppConfigurationGroups.
    /// </summary>
    public class GroupViewModel : ObservableCollection<AppConfigurationGroup>
    {

        private List<AppConfiguration> _confList;
        private Grouping _grouping;
        private Array _configurationEnumValues;

        /// <summary>
        /// Private constructor so empty view models cannot be instantiated.
        /// </summary>
        private GroupViewModel()
        {
        }

        /// <summary>
        /// Default constructor for GroupViewModel.
        /// </summary>
        /// <param name="confList">list of configurations to group on</param>
        /// <param name="grouping">grouping by which to base groups on</param>
        public GroupViewModel(List<AppConfiguration> confList, Grouping grouping)
        {
            _confList = confList;
            _grouping = grouping;
        }

        /// <summary>
        /// Loads AppConfigurationGroups based on _grouping filekeys or on the config file types.
        /// </summary>
        /// <returns>async Task</returns>
        public async Task Load()
        {
            await _updateAsync();
        }

        /// <summary>
        /// Cached list of ConfigurationsTypeEnums.
        /// </summary>
        private Array ConfigurationEnumValues
        {
            get
            {
                if (_configurationEnumValues != null)
                {
                    return _configurationEnumValues;
                }

                _configurationEnumValues = Enum.GetValues(typeof(ConfigurationType));
                return _configurationEnumValues;
            }
        }

        /// <summary>
        /// Updates the group view model, loading items into groups either by model info or filetype.
        /// </summary>
        /// <returns>async task</returns>
        private async Task _updateAsync()
        {
            // if no model
            if (_grouping == null || _grouping.Id == Guid.Empty)
            {
                //use file type
                _updateGroupHeadersByFileType(_confList);
            }
            else
            {
                await _updateGroupHeadersByFilekeyGroupingAsync(_confList, _grouping);
            }
        }

        /// <summary>
        /// Update header grouping of stratification based on a list of groups and file information
        /// </summary>
        /// <param name="confList">list of conf items</param>
        /// <param name="grouping">grouping whose groups to stratify by</param>
        private async Task _updateGroupHeadersByFilekeyGroupingAsync(List<AppConfiguration> confList, Grouping grouping)
        {
            // get the groups
            var groups = await grouping.GetGroupsAsync();

            foreach (Group itemGroup in groups)
            {
                // find matches
                var matches = _getMatches(confList, itemGroup);

                // generate the grouping
                _generateGrouping(matches, itemGroup);
            }

            //merge similar items and delete items
            var allItemsInModel =
            from appConfiguationGroupItems
                in this
            from appConfigurationGroupItem
                in appConfiguationGroupItems
            select appConfigurationGroupItem;

            // generate "Other" heading for items not in a group
            if (confList.Count() > allItemsInModel.Distinct().Count() && grouping.HideUngroupedItems == false)
            {
                _addMissingItems(confList, allItemsInModel);
            }

            _mergeIdenticalGroups();

            _sortAllGroupItems();

            OnPropertyChanged(new PropertyChangedEventArgs("Items"));
        }

        /// <summary>
        /// Gets a list of configurations that share the same key as the group.
        /// </summary>
        /// <param name="confList">list of configurations</param>
        /// <param name="group">specific group with filekey to match with</param>
        /// <returns></returns>
        private List<AppConfiguration> _getMatches(List<AppConfiguration> confList, Group group)
        {
            return confList.FindAll(obj =>
            {
                var objFileIndex = obj.FileKey.LastIndexOf(@"/", StringComparison.Ordinal);
                var groupFileIndex = group.Filekey.LastIndexOf(@"/", StringComparison.Ordinal);

                // if the group is a file, substring that file, otherwise get its parent
                if (group.Filekey.Substring(groupFileIndex + 1).Contains("."))
                    return obj.FileKey.Equals(group.Filekey);

                var objKey = obj.FileKey.Substring(0, Math.Max(objFileIndex, 0));

                return group.Filekey.Equals(objKey);
            });
        }

        /// <summary>
        /// add groupings to the group view data
        /// </summary>
        /// <param name="matches"></param>
        /// <param name="group"></param>
        private void _generateGrouping(List<AppConfiguration> matches, Group group)
        {
            // if any matches, create a group and add to collection
            if (matches.Count > 0)
            {
                var appConfigGroup = new AppConfigurationGroup(group.Name);

                foreach (AppConfiguration config in matches)
                    appConfigGroup.Add(config);

                try
                {
                    // add the config to group
                    base.Add(appConfigGroup);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Adda a group item for all items that werent put in any groups
        /// </summary>
        /// <param name="confList"></param>
        /// <param name="allItemsInModel"></param>
        private void _addMissingItems(List<AppConfiguration> confList, IEnumerable<AppConfiguration> allItemsInModel)
        {
            var appConfigGroup = new AppConfigurationGroup(@"Other");

            foreach (AppConfiguration confItem in confList)
            {
                // if it wasnt found. it wasnt found.
                if (
                    (from confItem1 in allItemsInModel where confItem == confItem1 select confItem)
                    .Count() < 1)
                // add it to its proper place
                    appConfigGroup.Add(confItem);
            }

            // add "other" group. 
            if (appConfigGroup.Count > 0)
                base.Add(appConfigGroup);
        }

        /// <summary>
        /// Merges groups that have the same group title.
        /// </summary>
        private void _mergeIdenticalGroups()
        {
            // avoid operation if there's only one item
            if (Items.Count < 2)
                return;

            // consolidate if there are identical items
            if (_containsIdenticalGroups())
            {
                #region Merge similar groups

                for (int i = 0; i < Items.Count(); i++)
                {
                    var appConfigGroup = Items[i];

                    //get this and all similars
                    var mergeCandidates = (from obj in this where obj.GroupTitle.Equals(appConfigGroup.GroupTitle) select obj).ToList();

                    // if its contains others besides this guy
                    if (mergeCandidates.Count > 1)
                    {
                        // merge everything into the first group
                        var mergedGroup = mergeCandidates[0];

                        // while there are still things to merge
                        while (mergeCandidates.Count > 1)
                        {
                            foreach (AppConfiguration dupeItem in
                                (from items in mergeCandidates[1] select items).ToList())
                            {
                                // add merge candidate's item to new group
                                mergedGroup.Add(dupeItem);
                            }

                            // remove the *actual* item so you dont have to manually look for this
                            // item in the same index.
                            Remove(mergeCandidates[1]);

                            // remove this item as a thing to merge. 
                            mergeCandidates.Remove(mergeCandidates[1]);
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Sorts all group items alphabetically
        /// </summary>
        private void _sortAllGroupItems()
        {
            foreach (AppConfigurationGroup appConfigurationGroup in this)
            {
                var sortedItems = (from x in appConfigurationGroup orderby x.DisplayTitle select x).ToList();
                // clear the sub collection

                appConfigurationGroup.Clear();

                // add the sorted ones
                foreach (var item in sortedItems)
                {
                    appConfigurationGroup.Add(item);
                }
            }
        }

        /// <summary>
        /// Checks if same group header appears more than once.
        /// </summary>
        /// <returns>whether or not theres matching header items</returns>
        private bool _containsIdenticalGroups()
        {
            // check if identical
            foreach (var item in from item in Items select item.GroupTitle)
            {
                // count of items with this group
                if (Items.Where(thing => thing.GroupTitle.Equals(item)).Count() > 1)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// create generic, filebased
        /// </summary>
        /// <param name="confList"></param>
        private void _updateGroupHeadersByFileType(List<AppConfiguration> confList)
        {
            foreach (ConfigurationType configType in ConfigurationEnumValues)
            {
                // header title
                var groupHeaderText = ConfigurationTypeMapping.GetName(configType);

                // find config files of this type
                var configs = new List<AppConfiguration>(confList.Where(items => configType == items.ConfigurationType));
                // as long as theres something here, create the grouping
                if (configs.Count > 0)
                {
                    var headerConfig = new AppConfigurationGroup(groupHeaderText);
                    foreach (var config in configs)
                    {
                        headerConfig.Add(config);
                    }
                    // add to the base collection
                    Add(headerConfig);
                }
            }
        }

        /// <summary>
        /// custom implementation since we want to do a deep check
        /// not shallow, like a collection's normal equals is
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            try
            {
                if (!obj.GetType().Equals(typeof(GroupViewModel)))
                    return false;
                var other = (GroupViewModel)obj;

                if (other.Items.Count != this.Items.Count)
                    return false;

                for (var i = 0; i < other.Count; i++)
                {
                    var otherGroup = other.Items[i];
                    var thisGroup = this.Items[i];

                    if (otherGroup.Count != thisGroup.Count)
                        return false;

                    for (var j = 0; j < otherGroup.Count; j++)
                    {
                        if (otherGroup[j] != thisGroup[j])
                            return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

    }
}
