/*
 * Maps the shared permission types to Android runtime permissions and turns the callback-style
 * request into an awaitable result. CheckAndRequestPermission maps a type to manifest strings and
 * calls CheckPermissionStatus, which returns true at once if the first string is granted, or else
 * stores a new TaskCompletionSource, asks MainActivity to request the permissions and awaits that
 * source. OnRequestPermissionsResult completes the pending source when one is open, or passes the
 * result to Plugin.Permissions. A denial of the required-permission request gets one explained
 * retry, and a second denial closes the app.
 */
using System;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using WELRODEX.Utilities;
using Plugin.Permissions;

namespace WELRODEX.Droid
{
    public static class PermissionsManager
    {
        /// <summary>
        /// Set by the first denial of the required-permission request and cleared by any grant; it
        /// chooses between retrying and shutting down.
        /// </summary>
        private static bool secondRequestForRequiredPermission = false;
        /// <summary>
        /// Holds the single request in flight; each CheckPermissionStatus call that has to ask the
        /// user replaces it.
        /// </summary>
        private static TaskCompletionSource<bool> permissionRequestTaskCompletionSource;

        /// <summary>
        /// Storage and Location map to two strings, Camera and Photos to one; any other value
        /// throws.
        /// </summary>
        public static string[] PermissionEnumToManifestArray(Utilities.PermissionsManager.PermissionType permissionType)
        {
            switch (permissionType)
            {
                case Utilities.PermissionsManager.PermissionType.Storage:
                    return new[]
                    {
                        global::Android.Manifest.Permission.ReadExternalStorage,
                        global::Android.Manifest.Permission.WriteExternalStorage
                    };
                case Utilities.PermissionsManager.PermissionType.Calendar:
                    return new[]
                    {
                        global::Android.Manifest.Permission.ReadCalendar,
                        global::Android.Manifest.Permission.WriteCalendar
                    };
                case Utilities.PermissionsManager.PermissionType.Camera:
                    return new[]
                    {
                        global::Android.Manifest.Permission.Camera
                    };
                case Utilities.PermissionsManager.PermissionType.Photos:
                    return new[]
                    {
                        global::Android.Manifest.Permission.ReadExternalStorage
                    };
                case Utilities.PermissionsManager.PermissionType.Location:
                    return new[]
                    {
                        global::Android.Manifest.Permission.AccessFineLocation,
                        global::Android.Manifest.Permission.AccessCoarseLocation
                    };
                default:
                    throw new Exception("Unrecognized Permission");

            }
        }

        public static async Task<bool> CheckAndRequestPermission(Utilities.PermissionsManager.PermissionType permissionType, int requestId)
        {
            return await CheckPermissionStatus(PermissionEnumToManifestArray(permissionType), requestId);
        }

        public static async Task<bool> CheckPermissionStatus(string[] permissions, int requestId)
        {
            // Only permissions[0] is checked, so for Storage a granted read permission returns
            // true without checking write.
            if ((int)MainActivity.Instance.CheckSelfPermission(permissions[0]) == (int)Permission.Granted)
                return true;

            else
            {
                permissionRequestTaskCompletionSource = new TaskCompletionSource<bool>();

                MainActivity.Instance.RequestPermissions(permissions, requestId);

                // ConfigureAwait(false) lets the caller resume off the UI thread once
                // OnRequestPermissionsResult sets the result.
                return await permissionRequestTaskCompletionSource.Task.ConfigureAwait(false);
            }

        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Only the first result decides, and an empty array counts as a denial.
            if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
            {
                secondRequestForRequiredPermission = false;

                // A pending source takes the grant and the plugin is skipped; with none pending,
                // the grant goes to Plugin.Permissions.
                if (permissionRequestTaskCompletionSource != null && !permissionRequestTaskCompletionSource.Task.IsCompleted)
                {
                    permissionRequestTaskCompletionSource.SetResult(true);
                    return;
                }

                PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            else
            {
                // For the required-permission id the pending source is not completed on denial; it
                // stays open while the user retries and is completed only by a later grant.
                if (requestCode == Utilities.PermissionsManager.RequiredPermissionRequestId)
                {
                    if (secondRequestForRequiredPermission == true)
                    {
                        const string permissionDeniedExplanation = "Access to the device storage is required to use this " +
                                                                   "application. If you wish to use this " +
                                                                   "application, permission must be given to the " +
                                                                   "application to support this function.";

                        // After the second denial, the dialog's callback finishes the activity and
                        // kills the process.
                        MainActivity.Instance.CreateAndDisplayAlertDialog("Required Permission", permissionDeniedExplanation, () =>
                        {
                            MainActivity.Instance.Finish();
                            global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
                        });
                    }
                    else
                    {
                        const string permissionDeniedExplanation = "Access to the device storage is required to continue " +
                                                                   "the installation process. If you wish to continue the " +
                                                                   "installation, permission must be given to the " +
                                                                   "application to support this function.";
                        // Set before the dialog is shown, so a denial of the retried request takes
                        // the shutdown branch.
                        secondRequestForRequiredPermission = true;

                        MainActivity.Instance.CreateAndDisplayAlertDialog("Required Permission", permissionDeniedExplanation, () =>
                        {
                            // Reuses the same permissions and request code, so the retried result
                            // comes back through this method.
                            MainActivity.Instance.RequestPermissions(permissions, requestCode);
                        });
                    }
                }
                else
                {
                    // Other request ids complete a pending source with false, or pass the denial
                    // to the plugin when none is pending.
                    if (permissionRequestTaskCompletionSource != null && !permissionRequestTaskCompletionSource.Task.IsCompleted)
                    {
                        permissionRequestTaskCompletionSource.SetResult(false);
                        return;
                    }

                    PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                }
            }            
        }
    }
}
