using WELRODEX.Abstractions;
using System;
using System.Threading.Tasks;
using XLabs.Ioc;


namespace WELRODEX.Installation
{
    public class LocalAppInstaller : AppInstaller
    {
        public override Data.Models.AppConfiguration Configuration => new Data.Models.AppConfiguration();

        /// <summary>
        /// Initializes handling for the installation procedures
        /// </summary>
        /// <returns>The <see cref="Task"/> object that handles
        /// the asynchronous requirement of the initialize procedures.</returns>
        public async override Task InitializeAsync()
        {
            await Data.DataAccess.DestroyAllDatabases();
            await Data.DataAccess.InitDatabase();

            if (Settings.ApplicationSettings.UseMCM)
            {
                InstallLocation = System.IO.Path.Combine(PCLStorage.FileSystem.Current.LocalStorage.Path, Settings.ApplicationSettings.RESTAppId, Settings.ApplicationSettings.MCMEnvironmentId, "defaultTempUnzipLocation", "Assets");
            }
        }

        /// <summary>
        /// Installs custom file resources to the designated location
        /// </summary>
        /// <param name="onPercentUpdate">The action to perform upon
        /// receiving an updated percentage value pertaining to the
        /// installation progress.</param>
        /// <returns>The <see cref="Task"/> object that handles
        /// the asynchronous requirement of the installation.</returns>
        public override async Task InstallAsync(Action<int> onPercentUpdate)
        {
            ICustomFunctionality customFunctionality = Resolver.Resolve<ICustomFunctionality>();
            if (customFunctionality != null)
            {
                await customFunctionality.PreInstallationProcedure(this.InstallLocation);
            }

            // Store the percentage update callback
            this.OnPercentUpdate = onPercentUpdate ?? ((int obj) => { });

            // Calculate the file count total
            int totalNumberOfFiles = Utilities.WelrodexShared.GetNumberOfInstallationFiles();

            // Install the files, tracking the
            // status of the installation
            int filesInstalled = 0;
            Action OnFileInstall = () =>
            {
                int percent = (filesInstalled++ * 100 / totalNumberOfFiles) - 2;                
                
                percent = percent < 0 ? 0 : percent;

                OnPercentUpdate(percent);
            };

            // Perform the copy operations
            await Utilities.WelrodexShared.CopyRequiredAssetsToFolder(this.InstallLocation, OnFileInstall);
            await Utilities.WelrodexShared.CopyStreamingAssetsToFolder(this.InstallLocation, OnFileInstall);
            await Utilities.WelrodexShared.CopyExpansionToFolder(this.InstallLocation, OnFileInstall);

            // Perform first-time setup procedures
            await this.PrepareFirstTimeContent();

            if (customFunctionality != null)
            {
                await customFunctionality.ParseAdditionalData(this.InstallLocation);
            }

            // Final percentage: 100
            OnPercentUpdate(100);
        }
    }
}
