// Stand-in for Plugin.Permissions (not served here): every permission is granted, as the phone grants them.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        static readonly Lazy<IPermissions> current = new Lazy<IPermissions>(() => new GrantingPermissions());

        public static IPermissions Current => current.Value;
    }

    class GrantingPermissions : IPermissions
    {
        /// <summary>
        /// Always answers Granted without asking anyone, whereas the real plugin reports the
        /// permission's actual state on the device.
        /// </summary>
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(PermissionStatus.Granted);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
                results[permission] = PermissionStatus.Granted;
            return Task.FromResult(results);
        }
    }
}
