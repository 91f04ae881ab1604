/*
 * Reads Group rows through the asynchronous data access instance, either one by Id or all children
 * of a parent. The children path loads the whole table, filters it in memory by ParentId, then
 * rewrites the %CURRENT_ENV% token in each child's Filekey to the current app/environment path
 * before returning the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Data.Models;
using WELRODEX.Settings;

namespace WELRODEX.Data.Lib
{
    public static class GroupLib
    {
        /// <summary>
        /// Built once when the class is first used, as RESTAppId and MCMEnvironmentId joined by a
        /// slash, so later changes to those settings are not picked up.
        /// </summary>
        private static readonly string _currentEnvironment = $"{ApplicationSettings.RESTAppId}/{ApplicationSettings.MCMEnvironmentId}";

        /// <summary>
        /// Returns the group with the given GroupId
        /// </summary>
        /// <param name="GroupId"></param>
        /// <returns></returns>
        /// <exception cref="Exception">An error has occured.</exception>
        public static async Task<Group> GetGroupByIdAsync(Guid GroupId)
        {
            Group group = await DataAccessAsync.Instance.Table<Group>().Where(x => x.Id == GroupId).FirstOrDefaultAsync();

            // A missing Id raises an exception rather than returning null.
            if(group == null)
            {
                throw new Exception("An error has occured.");
            }

            return group;
        }
        
        private static async Task<List<Group>> _getGroupAsListAsync()
        {
            return await DataAccessAsync.Instance.Table<Group>().ToListAsync();
        }

        public static async Task<List<Group>> GetChildrenByParentIdAsync(Guid ParentId)
        {
            var assessmentsListAll = await _getGroupAsListAsync();
            var assessmentsListFiltered = assessmentsListAll.Where(items => items.ParentId == ParentId);
            return _updateFilekey(assessmentsListFiltered).ToList();
        }

        private static IEnumerable<Group> _updateFilekey(IEnumerable<Group> groupList)
        {
            foreach (Group item in groupList)
            {
                if (item.Filekey.Contains("%CURRENT_ENV%"))
                {
                    item.Filekey = item.Filekey.Replace("%CURRENT_ENV%", _currentEnvironment);
                }
            }
            return groupList;
        }

    }
}
