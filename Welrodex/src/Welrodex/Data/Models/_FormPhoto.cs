/*
 * Gets a photo for a form answer from the camera or the album and keeps it in the
 * WelrodexFormPhotos folder of the install location, named by the current UTC file time.
 * TakeNewPhoto falls back to the album picker when the camera cannot be used, so both paths end
 * with the file in DirectoryLocation. SelectAndExecutePhotoSelectionActionsWithPermissions asks
 * for camera and storage permission and offers only the sources that were granted. It then runs
 * the caller's callback for the chosen action on the main thread.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using WELRODEX.Utilities;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using PCLStorage;

using FileAccess = PCLStorage.FileAccess;
using WELRODEX.Forms;

namespace WELRODEX.Data.Models
{
    public class FormPhoto
    {
        public static async Task<IFile> TakeNewPhoto()
        {
            // Initialize must complete before the availability flags are read.
            await CrossMedia.Current.Initialize();
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                return await SelectNewPhoto(); //Pass through
            }
            // The camera writes a temporary "TempPhoto" file, which is then moved into the photo
            // folder under a new time-based name; cancelling the camera returns null.
            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                Name = "TempPhoto" + NewPhotoGenericName(".jpg"),
                PhotoSize = PhotoSize.Small,
            });

            if (file == null)
                return null;

            var photoFile = await FileSystem.Current.GetFileFromPathAsync(file.Path);

            await FileSystem.Current.LocalStorage.CreateFolderAsync(DirectoryLocation, CreationCollisionOption.OpenIfExists);
            await photoFile.MoveAsync(Path.Combine(DirectoryLocation, NewPhotoGenericName(Path.GetExtension(photoFile.Path))), NameCollisionOption.ReplaceExisting);

            return photoFile;

        }

        public static async Task<IFile> SelectNewPhoto()
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                return null;
            }
            var file = await CrossMedia.Current.PickPhotoAsync();

            if (file == null)
                return null;

            return await SavePhotoStreamToFormPhotoFolder(file.GetStream(), Path.GetExtension(file.Path));
        }

        public static string DirectoryLocation
        {
            get
            {
                return Path.Combine(App.installer.InstallLocation, "WelrodexFormPhotos");
            }
        }

        /// <summary>
        /// Names come from DateTime.Now.ToFileTimeUtc, a count of 100-nanosecond ticks, so two
        /// names made in the same tick are equal and the later file replaces the earlier one.
        /// </summary>
        public static string NewPhotoGenericName(string extension = ".jpg")
        {
            return DateTime.Now.ToFileTimeUtc() + extension;
        }

        /// <summary>
        /// Creates the folder if needed, copies the whole stream into a new file and marks that
        /// file to be skipped by iOS backup.
        /// </summary>
        public static async Task<IFile> SavePhotoStreamToFormPhotoFolder(Stream photoStream, string extension = ".jpg")
        {
            var folder = await FileSystem.Current.LocalStorage.CreateFolderAsync(DirectoryLocation, CreationCollisionOption.OpenIfExists);

            var filename = DateTime.Now.ToFileTimeUtc() + extension;

            var file = await folder.CreateFileAsync(filename, CreationCollisionOption.ReplaceExisting);

            Stream outStream = await file.OpenAsync(FileAccess.ReadAndWrite);
            WelrodexShared.ReadWriteStream(photoStream, outStream);


            WelrodexShared.conditionals.SetSkipBackupAttrForIOS(file.Path);

            return file;
        }

        /// <summary>
        /// Returns once the sheet is queued, before the user answers. When no permission is granted
        /// and deleting is not offered, only onPermissionsDenied runs.
        /// </summary>
        public static async Task SelectAndExecutePhotoSelectionActionsWithPermissions(ContentPage page, bool allowDestoryOption, Func<Task> onTakePhoto, Func<Task> onSelectPhoto, Func<Task> onDeletePhoto, Func<Task> onPermissionsDenied)
        {
            var takePhotoPermissionGranted = await PermissionsManager.RequestCameraPermissionAsync();
            var selectFromAlbumPermissionGranted = await PermissionsManager.RequestStoragePermissionAsync();

            if (!takePhotoPermissionGranted && !selectFromAlbumPermissionGranted && !allowDestoryOption)
            {
                Device.BeginInvokeOnMainThread(async () => await onPermissionsDenied());
                return;

            }

            var optionsList = new System.Collections.Generic.List<string>();
            if (takePhotoPermissionGranted)
                optionsList.Add("Take Photo");
            if (selectFromAlbumPermissionGranted)
                optionsList.Add("Select From Album");

            Device.BeginInvokeOnMainThread(async () =>
            {


                // "Delete" appears as the destructive button only when allowed. The result is
                // matched by button text, so Cancel or a dismissed sheet falls to default and
                // nothing runs.
                var result = await page.DisplayActionSheet("Select Photo", "Cancel", allowDestoryOption ? "Delete" : null, optionsList.ToArray());

                try
                {
                    switch (result)
                    {
                        case "Take Photo":
                            // Each callback is posted as its own main-thread work item, so the
                            // surrounding try does not catch exceptions thrown inside the
                            // callbacks.
                            Device.BeginInvokeOnMainThread(async () => await onTakePhoto());

                            break;

                        case "Select From Album":
                            Device.BeginInvokeOnMainThread(async () => await onSelectPhoto());
                            break;

                        case "Delete":
                            Device.BeginInvokeOnMainThread(async () => await onDeletePhoto());
                            break;

                        default:
                            break;
                    }
                }
                catch(Exception)
                {
                }
            });
        }
    }
}
