/*
 * Reads and writes Role rows through two paths: synchronous calls on DataAccess.Instance, each
 * wrapped in a lock on its shared locker object, and async calls on DataAccessAsync.Instance,
 * which take no lock here. Lists come back ordered by RoleOrder, except GetAllRolesAsync, which
 * returns table order. Saving is keyed on RoleId, and an empty RoleId always gets a new Guid
 * before the insert.
 */
using WELRODEX.Data.Models;

using System;
using System.Threading.Tasks;
using SQLite;
using System.Collections.Generic;
using System.Linq;

namespace WELRODEX.Data.Lib {

  public class RoleLib {

    #region Role
    public static List<Role> GetAllRole() {
      lock (DataAccess.Instance.locker) {
        
          return (from i in DataAccess.Instance.Table<Role>()
                  select i).OrderBy(x => x.RoleOrder).ToList();
        
      }
    }

    public static async Task<List<Role>> GetAllRolesAsync() {
      return await DataAccessAsync.Instance.Table<Role>().ToListAsync();
    }

    public static List<Role> GetRolesByRoleType(string roleType) {
      return GetRolesByRoleTypes(new string[] { roleType });
    }

    /// <summary>
    /// Builds one parameterized WHERE clause with an OR between types; for example, {"A","B"} gives
    /// "r.RoleType = ? OR r.RoleType = ? " with args A and B. Null or empty input returns null
    /// rather than an empty list.
    /// </summary>
    public static List<Role> GetRolesByRoleTypes(string[] roleTypes) {
      lock (DataAccess.Instance.locker) {
        if (roleTypes != null && roleTypes.Length != 0) {
          var _args = new List<object>();
          string _sql = @"SELECT r.* FROM " + "Role" + @" r WHERE ";
          for (int i = 0; i < roleTypes.Length; i++) {
            var role = roleTypes[i];
            _sql = _sql + "r.RoleType = ? ";
            _args.Add(role);
            if (i < roleTypes.Length - 1) {
              _sql = _sql + "OR ";
            }
          }

          return (from i in DataAccess.Instance.Query<Role>(_sql, _args.ToArray())
                  select i).OrderBy(x => x.RoleOrder).ToList();
        } else {
          return null;
        }
      }
    }

    /// <summary>
    /// Any exception from the query is swallowed and reported as null, so callers must tell null
    /// apart from an empty list of children.
    /// </summary>
    public static List<Role> GetChildrenRolesOfRoleById(Guid gdParentRoleId) {
      lock (DataAccess.Instance.locker) {
        try {
          return (from r in DataAccess.Instance.Table<Role>()
                  where (r.RoleParentId == gdParentRoleId)
                  orderby r.RoleOrder
                  select r).ToList();
        }
        catch(Exception e) {
          return null;
        }
      }
    }

    public static async Task<List<Role>> GetChildrenRolesOfRoleByIdAsync(Guid gdParentRoleId) {
      try {
        return await DataAccessAsync.Instance.Table<Role>().Where(r => r.RoleParentId == gdParentRoleId).OrderBy(x => x.RoleOrder).ToListAsync();
      }
      catch {
        return null;
      }
    }

    /// <summary>
    /// Deletes every Role row, then calls CreateTableAsync so the table exists for the Role
    /// mapping.
    /// </summary>
    public static async Task TruncateTable() {
      await DataAccessAsync.Instance.DeleteAllAsync<Role>();
      await DataAccessAsync.Instance.CreateTableAsync<Role>();
    }

    public static Role GetRole(Guid id) {
      lock (DataAccess.Instance.locker) {
        
          return DataAccess.Instance.Table<Role>().FirstOrDefault(x => x.RoleId == id);
        
      }
    }

    public static async Task<Role> GetRoleAsync(Guid id) {
      return await DataAccessAsync.Instance.Table<Role>().Where(x => x.RoleId == id).FirstOrDefaultAsync();
    }

    /// <summary>
    /// This acts as a save: a non-empty RoleId is treated as an existing row and updated, never
    /// inserted.
    /// </summary>
    public static Guid AddRole(Role role) {
      lock (DataAccess.Instance.locker) {
        var returnValue = role.RoleId;
        if (returnValue.Equals(Guid.Empty)) {
          role.RoleId = Guid.NewGuid();
          DataAccess.Instance.Insert(role);
        } else {
          DataAccess.Instance.Update(role);
        }

        returnValue = role.RoleId;
        return returnValue;
      }
    }

    public static async Task UpdateRoleAsync(Role role) {
      await DataAccessAsync.Instance.UpdateAsync(role);
    }

    /// <summary>
    /// Unlike AddRole, a caller-supplied id is first looked up in the table, so a known id is
    /// updated and an unknown one is inserted as a new row.
    /// </summary>
    public static async Task<Guid> AddRoleAsync(Role role) {
      if (role.RoleId.Equals(Guid.Empty)) {
        role.RoleId = Guid.NewGuid();
      }

      var _matchingRole = await GetMatchingRoleAsync(role);
      if (_matchingRole != null) {
        role.RoleId = _matchingRole.RoleId;
        await DataAccessAsync.Instance.UpdateAsync(role);
      } else {
        await DataAccessAsync.Instance.InsertAsync(role);
      }

      return role.RoleId;
    }

    public static async Task<Role> GetMatchingRoleAsync(Role role) {
      return await DataAccessAsync.Instance.Table<Role>().Where(x => x.RoleId == role.RoleId).FirstOrDefaultAsync();
    }
    #endregion
  }

}
