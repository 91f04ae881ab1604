/*
 * Gets a photo for a form answer from the camera or the album and keeps it in the
 * WelrodexFormPhotos folder of the app data location, named by the current UTC file time.
 * TakeNewPhoto falls back to the album picker when the camera cannot be used, so both paths end
 * with the file in DirectoryLocation. SelectAndExecutePhotoSelectionActionsWithPermissions asks
 * for camera and photo permission and offers only the sources that were granted. It then runs
 * the caller's callback for the chosen action on the main thread.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;

namespace Welrodex.Utilities;

/// <summary>
/// A stored form photo: its file and its content as a data url for an &lt;img&gt; preview.
/// </summary>
public sealed class FormPhotoResult
{
    public string FilePath { get; init; }

    public string Base64DataUrl { get; init; }
}

public static class FormPhotoUtility
{
    public static string DirectoryLocation => Path.Combine(FileSystem.AppDataDirectory, "WelrodexFormPhotos");

    public static async Task<FormPhotoResult> TakeNewPhoto()
    {
        if (!MediaPicker.Default.IsCaptureSupported)
        {
            return await SelectNewPhoto(); //Pass through
        }

        var file = await MediaPicker.Default.CapturePhotoAsync();
        return file == null ? null : await SavePhotoToFormPhotoFolder(file);
    }

    public static async Task<FormPhotoResult> SelectNewPhoto()
    {
        var file = await MediaPicker.Default.PickPhotoAsync();
        return file == null ? null : await SavePhotoToFormPhotoFolder(file);
    }

    /// <summary>
    /// Reads a photo saved earlier; null when the file is gone.
    /// </summary>
    public static async Task<FormPhotoResult> LoadSavedPhotoFromFilePath(string filePath)
    {
        if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
        {
            return null;
        }

        var bytes = await File.ReadAllBytesAsync(filePath);
        return new FormPhotoResult { FilePath = filePath, Base64DataUrl = ToDataUrl(bytes, Path.GetExtension(filePath)) };
    }

    /// <summary>
    /// Names come from DateTime.Now.ToFileTimeUtc, so each new photo gets its own file.
    /// </summary>
    private static async Task<FormPhotoResult> SavePhotoToFormPhotoFolder(FileResult file)
    {
        Directory.CreateDirectory(DirectoryLocation);
        var extension = Path.GetExtension(file.FileName);
        var filePath = Path.Combine(DirectoryLocation, DateTime.Now.ToFileTimeUtc() + (string.IsNullOrEmpty(extension) ? ".jpg" : extension));

        await using (var photoStream = await file.OpenReadAsync())
        await using (var outStream = File.Create(filePath))
        {
            await photoStream.CopyToAsync(outStream);
        }

        return await LoadSavedPhotoFromFilePath(filePath);
    }

    private static string ToDataUrl(byte[] bytes, string extension)
    {
        var mime = extension?.TrimStart('.').ToLowerInvariant() switch
        {
            "png" => "image/png",
            "gif" => "image/gif",
            "bmp" => "image/bmp",
            "webp" => "image/webp",
            "heic" => "image/heic",
            _ => "image/jpeg",
        };

        return $"data:{mime};base64,{Convert.ToBase64String(bytes)}";
    }

    /// <summary>
    /// When no permission is granted and deleting is not offered, only onPermissionsDenied runs.
    /// Otherwise an action sheet offers the granted sources (and "Delete" when allowed) and the
    /// callback of the chosen button runs on the main thread; Cancel runs nothing.
    /// </summary>
    public static async Task SelectAndExecutePhotoSelectionActionsWithPermissions(Microsoft.Maui.Controls.Page page, bool allowDestroyOption, Func<Task> onTakePhoto, Func<Task> onSelectPhoto, Func<Task> onDeletePhoto, Func<Task> onPermissionsDenied)
    {
        var takePhotoPermissionGranted = await MainThread.InvokeOnMainThreadAsync(Permissions.RequestAsync<Permissions.Camera>) == PermissionStatus.Granted;
        var selectFromAlbumPermissionGranted = await MainThread.InvokeOnMainThreadAsync(Permissions.RequestAsync<Permissions.Photos>) == PermissionStatus.Granted;

        if (!takePhotoPermissionGranted && !selectFromAlbumPermissionGranted && !allowDestroyOption)
        {
            await MainThread.InvokeOnMainThreadAsync(onPermissionsDenied);
            return;
        }

        var optionsList = new List<string>();
        if (takePhotoPermissionGranted)
            optionsList.Add("Take Photo");
        if (selectFromAlbumPermissionGranted)
            optionsList.Add("Select From Album");

        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            var result = await page.DisplayActionSheet("Select Photo", "Cancel", allowDestroyOption ? "Delete" : null, optionsList.ToArray());

            switch (result)
            {
                case "Take Photo":
                    await onTakePhoto();
                    break;

                case "Select From Album":
                    await onSelectPhoto();
                    break;

                case "Delete":
                    await onDeletePhoto();
                    break;
            }
        });
    }
}
