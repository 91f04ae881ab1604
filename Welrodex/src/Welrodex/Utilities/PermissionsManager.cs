/*
 * Maps the app's own PermissionType values onto the Plugin.Permissions Permission enum and asks
 * the OS for one permission at a time through CrossPermissions.Current. RequestPermissionAsync
 * checks the current status first and prompts only when the permission is not yet granted; the
 * per-type wrappers just forward to it, and every path resolves to a plain true or false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace WELRODEX.Utilities
{
    /// <summary> 
    /// Wrapper class used to abstract access to permission utility methods used when requesting runtime OS permissions from the user.
    /// </summary>
    public static class PermissionsManager
    {
        /// <summary>
        /// Get-only properties with initializers, so these request identifiers cannot be changed at
        /// run time.
        /// </summary>
        public static int RequiredPermissionRequestId { get; } = 0;
        public static int OptionalPermissionRequestId { get; } = 1;

        public enum PermissionType
        {
            Storage, Calendar, Camera, Photos, Location
        }

        public static Permission WelrodexPermissionToPluginPermission(PermissionType permissionType)
        {
            switch (permissionType)
            {
                case PermissionType.Storage:
                    return Permission.Storage;
                case PermissionType.Calendar:
                    return Permission.Calendar;
                case PermissionType.Camera:
                    return Permission.Camera;
                case PermissionType.Photos:
                    return Permission.Photos;
                case PermissionType.Location:
                    return Permission.Location;
                // Reached only for a value outside the five named members, such as one produced by
                // casting an int.
                default:
                    return Permission.Unknown;
            }
        }

        /// <summary>
        /// Rrequests an OS permission from the user.
        /// </summary>
        /// <param name="permissionType">The permission to request from the user. </param>
        /// <returns>Returns True if the user successfully grants the permission, false otherwise.</returns>
        public static async Task<bool> RequestPermissionAsync(PermissionType permissionType)
        {
            var desiredPermission = WelrodexPermissionToPluginPermission(permissionType);

            var permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(desiredPermission);
            // Only Granted skips the prompt; any other status, including denied or unknown, leads
            // to a request.
            if (permissionStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new Permission[] { desiredPermission });

                // The result dictionary is searched for the one permission that was asked for, and
                // its status must be exactly Granted to return true.
                foreach (var key in results.Keys)
                {
                    if (key.Equals(desiredPermission))
                    {
                        return results[key].Equals(Plugin.Permissions.Abstractions.PermissionStatus.Granted);
                    }
                }

                // If the plugin's results lack the requested permission, it counts as not granted.
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Each wrapper awaits the shared method with its fixed type and returns its result
        /// unchanged.
        /// </summary>
        public static async Task<bool> RequestStoragePermissionAsync()
        {
            return await RequestPermissionAsync(PermissionType.Storage);
        }

        public static async Task<bool> RequestCalendarPermissionAsync()
        {
            return await RequestPermissionAsync(PermissionType.Calendar);
        }

        public static async Task<bool> RequestCameraPermissionAsync()
        {
            return await RequestPermissionAsync(PermissionType.Camera);
        }

        public static async Task<bool> RequestPhotosPermissionAsync()
        {
            return await RequestPermissionAsync(PermissionType.Photos);
        }

        public static async Task<bool> RequestLocationPermissionAsync()
        {
            return await RequestPermissionAsync(PermissionType.Location);
        }
    }
}
