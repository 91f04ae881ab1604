/*
 * Saves RolePermission rows by id, synchronously under the DataAccess lock or asynchronously
 * without it: an empty RolePermissionId gets a new Guid and an insert, and any other id gets an
 * update.
 */
using WELRODEX.Data.Models;

using System;
using System.Threading.Tasks;
using SQLite;

namespace WELRODEX.Data.Lib {
  public static class RolePermissionLib {
    #region RolePermission
    public static Guid AddRolePermission(RolePermission rolePermission) {
       lock (DataAccess.Instance.locker) {
        var returnValue = rolePermission.RolePermissionId;
        if (returnValue.Equals(Guid.Empty)) {
          rolePermission.RolePermissionId = Guid.NewGuid();
          DataAccess.Instance.Insert(rolePermission);
        } else {
          DataAccess.Instance.Update(rolePermission);
        }

        returnValue = rolePermission.RolePermissionId;
        return returnValue;
      }
    }

    public static async Task<Guid> AddRolePermissionAsync(RolePermission rolePermission) {
        // No existence check is made, so a non-empty id with no stored row goes to UpdateAsync
        // rather than being inserted; the id returned is the one on the passed object.
        var returnValue = rolePermission.RolePermissionId;
        if (returnValue.Equals(Guid.Empty)) {
          rolePermission.RolePermissionId = Guid.NewGuid();
          await DataAccessAsync.Instance.InsertAsync(rolePermission);
        } else {
          await DataAccessAsync.Instance.UpdateAsync(rolePermission);
        }

        return rolePermission.RolePermissionId;
      
    }
    #endregion
  }

}
