using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using WELRODEX.Data.Models;
using WELRODEX.Forms;
using WELRODEX.Installation;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebServices;

using PCLStorage;

namespace WELRODEX.Data.Lib
{
    public static class AppConfigurationLib
    {
        /// <summary>
        /// Gets the stored configuration with the same file key.
        /// </summary>
        /// <returns>The matching configuration.</returns>
        /// <param name="configuration">Configuration.</param>
        public async static Task<AppConfiguration> GetMatchingConfigurationAsync(AppConfiguration configuration)
        {
            return await GlobalDataAccessAsync.Instance.Table<AppConfiguration>()
                          .Where(x => x.FileKey == configuration.FileKey).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Adds the update app configuration.
        /// </summary>
        /// <returns>The update app configuration.</returns>
        /// <param name="configuration">Configuration.</param>
        public async static Task<Guid> AddUpdateAppConfigurationAsync(AppConfiguration configuration)
        {
            if (configuration.AppConfigurationId.Equals(Guid.Empty))
            {
                configuration.AppConfigurationId = Guid.NewGuid();
            }

            AppConfiguration match = await GetMatchingConfigurationAsync(configuration);
            if (match != null)
            {
                configuration.AppConfigurationId = match.AppConfigurationId;
                if (string.IsNullOrEmpty(configuration.CurrentlyInstalledVersion))
                {
                    configuration.CurrentlyInstalledVersion = match.CurrentlyInstalledVersion;
                    configuration.CurrentlyInstalledVersionLabel = match.CurrentlyInstalledVersionLabel;
                    configuration.UsingExternalStorage = match.UsingExternalStorage;
                }
				if (match.HasBooted) {
					configuration.HasBooted = true;
				}
				await GlobalDataAccessAsync.Instance.UpdateAsync (configuration);
            }
            else
            {
				await GlobalDataAccessAsync.Instance.InsertAsync (configuration);
            }
            return configuration.AppConfigurationId;
        }

        /// <summary>
        /// Updates the app configuration async.
        /// </summary>
        /// <returns>The app configuration async.</returns>
        /// <param name="configuration">Configuration.</param>
        public async static Task UpdateAppConfigurationAsync(AppConfiguration configuration)
        {
			await GlobalDataAccessAsync.Instance.UpdateAsync (configuration);
        }

        /// <summary>
        /// Updates the available configuration information.
        /// </summary>
        /// <returns>The available configuration information.</returns>
        public async static Task UpdateAvailableConfigurationInformation()
        {
            if (!WelrodexShared.ValidInternetConectionExists ()) { return; }
            EMCMSService service = new EMCMSService ();
            AppConfigurationList configurations = await service.GetApplicationConfigurations ();
            if (configurations.Count() <= 0)
            {
                throw new EMCMSNoAvailableConfigurationsException ();
            }

            List<AppConfiguration> selectableConfigurations = await GetAllSelectableConfigurations ();
            foreach (AppConfiguration conf in selectableConfigurations)
            {
                AppConfiguration match = configurations.FirstOrDefault (x => 
                    x.FileKey == conf.FileKey && x.FileName == conf.FileName && x.AppName == conf.AppName);

                if (match == null)
                {
                    conf.IsScheduledForDeletion = true;
                    await conf.Update ();
                }

                if (configurations.Contains (conf) == false && string.IsNullOrEmpty (conf.CurrentlyInstalledVersion))
                {
                    await AppConfigurationLib.DeleteConfigurationAsync (conf);
                }
            }

            foreach (AppConfiguration configuration in configurations)
			{
                //Default Configurations need to be updated here as well
                if (configuration.FileKey.ToLower ().EndsWith ("default.zip", StringComparison.CurrentCulture))
                {
                    if (AppConfiguration.DefaultConfiguration != null && !AppConfiguration.DefaultConfiguration.Equals(configuration))
                    {
                        //we do not need this copy of the default configuration or the update procedures that have been run
                        await GlobalDataAccessAsync.Instance.ExecuteAsync ("DELETE FROM AppConfiguration WHERE LOWER(FileName) LIKE 'default%' ");
                    }
                }

                AppConfiguration selectConfig = selectableConfigurations.FirstOrDefault (x => 
                    x.FileKey == configuration.FileKey && x.FileName == configuration.FileName && x.AppName == configuration.AppName);
                       
                if (selectConfig == null || selectConfig.ETag != configuration.ETag)
                {
                    await configuration.AddUpdate ();

                    if (typeof(RemoteAppInstaller).Equals(App.installer.GetType()))
                    {                           
                        if(App.installer != null && ((RemoteAppInstaller)App.installer).CurrentConfiguration.Equals(configuration))
                        {
                            App.installer = new RemoteAppInstaller (configuration);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the app configuration by identifier async.
        /// </summary>
        /// <returns>The app configuration.</returns>
        /// <param name="appConfigurationId">App configuration identifier.</param>
		public async static Task<AppConfiguration> GetAppConfigurationByIdAsync(Guid appConfigurationId)
        {
			return await GlobalDataAccessAsync.Instance.Table<AppConfiguration>()
                          .Where(x => x.AppConfigurationId == appConfigurationId).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Gets the app configuration by identifier.
        /// </summary>
        /// <returns>The app configuration by identifier.</returns>
        /// <param name="appConfigurationId">App configuration identifier.</param>
        public static AppConfiguration GetAppConfigurationById(Guid appConfigurationId)
        {
			lock (GlobalDataAccess.Instance.locker)
			{
				return GlobalDataAccess.Instance.Table<AppConfiguration>()
					.Where(x => x.AppConfigurationId == appConfigurationId).FirstOrDefault();
			}
        }

        /// <summary>
        /// Gets the app configuration by S3 key.
        /// </summary>
        /// <returns>The app configuration by S3 key.</returns>
        /// <param name="s3Key">S3 key.</param>
        public async static Task<AppConfiguration> GetAppConfigurationByS3Key(string s3Key)
        {
            return await GlobalDataAccessAsync.Instance.Table<AppConfiguration>()
                .Where(x => x.FileKey == s3Key).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Gets the last booted app configuration async
        /// </summary>
        /// <returns>The last booted app configuration async.</returns>
        public async static Task<AppConfiguration> GetLastBootedAppConfigurationAsync()
        {
            AppConfiguration configuration = null;
            if (!Guid.Empty.ToString().Equals (UserSettings.LastBootedAppConfigurationId))
            {
                configuration = await GetAppConfigurationByIdAsync (new Guid (UserSettings.LastBootedAppConfigurationId));
            }
            return configuration == null ? AppConfiguration.DefaultConfiguration : configuration;
        }

        /// <summary>
        /// Gets the default configuration for the device
        /// </summary>
        /// <returns>The device configuration.</returns>
        public static AppConfiguration GetDefaultConfiguration()
        {
			lock (GlobalDataAccess.Instance.locker)
			{
				return GlobalDataAccess.Instance.
					FindWithQuery<AppConfiguration>("SELECT ac.* FROM AppConfiguration ac WHERE LOWER(ac.FileName) LIKE 'default%' ");
			}
        }

        /// <summary>
        /// Gets the default configuration async.
        /// </summary>
        /// <returns>The default configuration async.</returns>
        public async static Task<AppConfiguration> GetDefaultConfigurationAsync()
        {
			return await GlobalDataAccessAsync.Instance.
                FindWithQueryAsync<AppConfiguration>("SELECT ac.* FROM AppConfiguration ac WHERE LOWER(ac.FileName) LIKE 'default%' ");
        }

        /// <summary>
        /// This returns all the configurations that should be show in an application's configuration selector
        /// </summary>
        /// <returns>The app configurations.</returns>
        public static async Task<List<AppConfiguration>> GetAllSelectableConfigurations(bool excludeCurrentConfiguration = true)
        {
			string sqlStatement = "SELECT ac.* FROM AppConfiguration ac WHERE LOWER(ac.FileName) NOT LIKE 'default%' ";
			List<object> parameters = new List<object>();
			if (excludeCurrentConfiguration && App.installer.Configuration != null)
			{
				sqlStatement += "AND ac.AppConfigurationId <> ?";
				parameters.Add(App.installer.Configuration.AppConfigurationId);
			}
            return await GlobalDataAccessAsync.Instance.
                 QueryAsync<AppConfiguration>(sqlStatement, parameters.ToArray());
		}

		public static bool IsConfigurationAlreadyInstalled(string fileName, string version)
		{
			lock (GlobalDataAccess.Instance.locker)
			{
				return GlobalDataAccess.Instance.Table<AppConfiguration>()
					.Where(x => x.FileName == fileName && x.CurrentlyInstalledVersionLabel == version && x.CurrentlyInstalledVersion != null && x.CurrentlyInstalledVersion != "").FirstOrDefault() != null;
			}
		}

		/// <summary>
		/// This returns all the configurations that are bootable at the current moment
		/// </summary>
		/// <returns>The bootable configurations.</returns>
		public static async Task<List<AppConfiguration>> GetAllBootableConfigurations()
		{
			List<AppConfiguration> configurations = await GlobalDataAccessAsync.Instance.
                QueryAsync<AppConfiguration>("SELECT ac.* FROM AppConfiguration ac WHERE LOWER(ac.FileName) NOT LIKE 'default%' AND ac.CurrentlyInstalledVersion <> ''");
            
			//We cannot allow a booting of a configuration that isn't actually installed yet. We need to check for that here
			for (int i = 0; i < configurations.Count; i++)
			{
				AppConfiguration configuration = configurations[i];
				IFolder folder = await FileSystem.Current.GetFolderFromPathAsync(configuration.InstallLocation);
				if (folder == null)
				{
					//This configuration doesn't actually exist, so we're going to make it look like it's not installed anymore
					configuration.CurrentlyInstalledVersion = string.Empty;
                    configuration.HasBooted = false;
					await configuration.AddUpdate();
					i--;
				    configurations.Remove(configuration);
				}
			}
			return configurations;
		}

		/// <summary>
		/// Gets the configuration count async.
		/// </summary>
		/// <returns>The configuration count async.</returns>
		public async static Task<int> GetConfigurationCountAsync()
		{
            return await GlobalDataAccessAsync.Instance.ExecuteScalarAsync<int>("select count(*) from AppConfiguration");
		}

		/// <summary>
		/// Gets the configuration count.
		/// </summary>
		/// <returns>The configuration count.</returns>
		public static int GetConfigurationCount()
		{
			return GlobalDataAccess.Instance.ExecuteScalar<int>("select count(*) from AppConfiguration");
		}

		/// <summary>
		/// Deletes the configuration async.
		/// </summary>
		/// <returns>The configuration async.</returns>
		/// <param name="configuration">Configuration.</param>
		public async static Task DeleteConfigurationAsync(AppConfiguration configuration)
		{
			await GlobalDataAccessAsync.Instance.DeleteAsync(configuration);
		}

        internal static async Task UpdateAvailbleConfigurationInformation(string fileKey)
        {
            EMCMSService service = new EMCMSService();
            await AppConfigurationLib.AddUpdateAppConfigurationAsync(await service.GetSingleAppConfigMeta(fileKey));
        }
    }
}
