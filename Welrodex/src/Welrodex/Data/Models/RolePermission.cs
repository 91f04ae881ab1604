/*
 * Stores one link between a RoleId and a TargetId as a SQLite row, and saves it through
 * RolePermissionLib.
 */
using System;
using SQLite;
using WELRODEX.Data.Lib;
using System.Threading.Tasks;

namespace WELRODEX.Data.Models
{
    public class RolePermission
    {
        [SQLite.PrimaryKey]
        public Guid RolePermissionId { get ; set; }
        public Guid RoleId { get ; set; } 
        /// <summary>
        /// Holds the id of whatever item the role is granted; this class does not restrict its
        /// kind.
        /// </summary>
        public Guid TargetId { get ; set; }

        public Guid Add()
        {
            return RolePermissionLib.AddRolePermission (this);
        }

        public async Task<Guid> AddAsync()
        {
            return await RolePermissionLib.AddRolePermissionAsync (this);
        }
    }
}
