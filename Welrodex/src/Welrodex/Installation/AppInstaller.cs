using WELRODEX.Abstractions;
using WELRODEX.Data;
using WELRODEX.Data.Models;
using WELRODEX.WebViews;
using PCLStorage;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Ioc;


namespace WELRODEX.Installation
{
    /// <summary>
    /// Defines an installable app's properties and behaviors
    /// </summary>
    public abstract class AppInstaller
    {
        /// <summary>
        /// The location to which the application will install
        /// </summary>
        public string InstallLocation { get; protected set; } = DefaultStaticInstallationLocation;

        /// <summary>
        /// Used to store the callback function for value
        /// updates regarding the progress of the installation procedure
        /// </summary>
        protected Action<int> OnPercentUpdate;

        /// <summary>
        /// The Id of the app to be installed
        /// </summary>
        public string AppId { get; private set; } = DependencyService.Get<INativeOperations>().AppPackageId;

        /// <summary>
        /// Gets a <see cref="AppConfiguration"/> instance that contains
        /// the configuration for this installation
        /// </summary>
        public abstract AppConfiguration Configuration { get; }

        public static string DefaultStaticInstallationLocation => System.IO.Path.Combine(FileSystem.Current.LocalStorage.Path, "_welrodex.embedded.default.configuration", DependencyService.Get<INativeOperations>().AppPackageId);

        /// <summary>
        /// Initialize handling for the installation procedures
        /// </summary>
        /// <returns>The <see cref="Task"/> object that handles
        /// the asynchronous requirement of the initialize procedures.</returns>
        public abstract Task InitializeAsync();

        /// <summary>
        /// Install the app to the designated location
        /// </summary>
        /// <param name="onPercentUpdate">The action to perform upon
        /// receiving an updated percentage value pertaining to the
        /// installation progress.</param>
        /// <returns>The <see cref="Task"/> object that handles
        /// the asynchronous requirement of the installation.</returns>
        public abstract Task InstallAsync(Action<int> onPercentUpdate);

        /// <summary>
        /// Installs a given package (when the installer takes one), observing a boxed CancellationToken.
        /// </summary>
        public virtual Task InstallAsync(Action<int> onPercentUpdate, object cancellationToken, IFile installationPackage = null) => InstallAsync(onPercentUpdate);

        /// <summary>
        /// Install the app to the designated location
        /// </summary>
        /// <param name="onInstallMessageUpdate">The
        /// <see cref="Action{String}"/> to perform upon
        /// receiving an updated informative message pertaining to the
        /// status of the installation.</param>
        /// <returns>The <see cref="Task"/> object that handles
        /// the asynchronous requirement of the installation.</returns>
        public async Task InstallAsync(Action<string> onInstallMessageUpdate)
        {
            Action<int> callback = (int percent) =>
            {
                onInstallMessageUpdate($"Installation {percent}% Complete");
            };
            await InstallAsync(callback);
        }

        /// <summary>
        /// Uninstall the app from the device.
        /// </summary>
        /// <returns>The <see cref="Task"/> object that handles
        /// the asynchronous requirements of the uninstall procedures.</returns>
        public async Task UninstallAsync()
        {
            IFolder folder = await FileSystem.Current.GetFolderFromPathAsync(this.InstallLocation);
            if (folder != null)
            {
                await folder.DeleteAsync();
            }

            INativeOperations nativeOperations = Resolver.Resolve<INativeOperations>();

            var permStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
            if (permStatus.Equals(Plugin.Permissions.Abstractions.PermissionStatus.Granted))
            {
                // remove any files in the external storage folder
                IFolder externalFolder = await FileSystem.Current.GetFolderFromPathAsync(nativeOperations.ExternalStoragePath);
                if (externalFolder == null)
                {
                    return;
                }
                var files = await externalFolder.GetFilesAsync();

                foreach (var file in files)
                {
                    await file.DeleteAsync();
                }
            }
        }

        /// <summary>
        /// Performs procedures required to finish the installation
        /// </summary>
        public async Task PrepareFirstTimeContent()
        {
            await UserFavorites.Instance.SynchronizeFromFileInLocation(this.InstallLocation);
            await CourseCompletionInfo.CurrentCourseInfo.ResetAsync();

            if (!Settings.ApplicationSettings.UseXamarinFormsInterface)
            {
                await Data.Models.Image.CreateImageThumbnails();

                switch (await Settings.ApplicationSettings.GetAppTypeAsync())
                {
                    case Settings.ApplicationSettings.ApplicationType.Reference:
                        {
#pragma warning disable CS4014
                            // Asynchronously update the cached category pages
                            Task.Run(async () =>
                            {
                                await HtmlResourcesHelper.CreateAllCategoryPages(InstallLocation);
                            });
#pragma warning restore CS4014
                            break;
                        }
                    case Settings.ApplicationSettings.ApplicationType.LearningCourse:
                    case Settings.ApplicationSettings.ApplicationType.Tabs:
                        {
                            // Update only the initial category pages
                            await HtmlResourcesHelper.PrepareInitialCategoryViews(InstallLocation);
                            break;
                        }
                }
            }
        }
    }
}
