using Welrodex.Models.ContentDatabase;
using Welrodex.Models.GlobalDatabase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.GlobalDatabase;

/// <summary>
/// Interface that provides methods for accessing and manipulating data in the global database for the AppConfiguration table.
/// </summary>
public interface IAppConfigurationService
{
    /// <summary>
    /// Asynchronously gets a list entries in the AppConfiguration table in the global SQLite database.
    /// </summary>
    /// <returns>Returns a list of AppConfiguration objects.</returns>
    Task<List<AppConfiguration>> GetAsync();

    /// <summary>
    /// Gets the AppConfiguration object for the firebase emergency default content.
    /// </summary>
    /// <returns></returns>
    AppConfiguration GetDefaultAppConfiguration();

    /// <summary>
    /// Asynchronously gets the default app configuration from the local database.
    /// </summary>
    /// <returns></returns>
    Task<AppConfiguration> GetDefaultAppConfigurationAsync();

    /// <summary>
    /// Asynchronously gets AppConfiguration object from the database using the AppConfigurationID
    /// </summary>
    /// <param name="appConfigurationId">The unique ID for an app configuration in the global database.</param>
    /// <returns></returns>
    Task<AppConfiguration> GetByAppConfigurationIdAsync(Guid appConfigurationId);

    /// <summary>
    /// Gets the AppConfiguration object from the database using the AppConfigurationID
    /// </summary>
    /// <param name="appConfigurationId">The unique ID for an app configuration in the global database.</param>
    /// <returns></returns>
    AppConfiguration GetByAppConfigurationId(Guid appConfigurationId);

    /// <summary>
    /// Gets the app configuration entry given the file key.
    /// </summary>
    /// <param name="fileKey">The file key for an app configuration.</param>
    /// <returns></returns>
    Task<AppConfiguration> GetByFileKeyAsync(string fileKey);

    /// <summary>
    /// Adds or Updates the AppConfiguration entry in the global database's AppConfiguration table.
    /// </summary>
    /// <param name="appConfiguration">The AppConfiguration object to be added or updated in the global database.</param>
    Task AddUpdateAsync(AppConfiguration appConfiguration);

    /// <summary>
    /// Deletes the AppConfiguration entry in the global database's AppConfiguration table.
    /// </summary>
    /// <param name="appConfiguration">The AppConfiguration object to be deleted from the global database.</param>
    Task DeleteAsync(AppConfiguration appConfiguration);

    /// <summary>
    /// Sets an AppConfiguration object in the global database.
    /// </summary>
    /// <param name="appConfiguration">The AppConfiguration object to be set in the global database.</param>
    void Set(AppConfiguration appConfiguration);

    /// <summary>
    /// Adds an update to an app configuration in the global database, returns the app configuration global database ID.
    /// </summary>
    /// <param name="appConfiguration">The AppConfiguration object to be added or updated in the global database.</param>
    /// <returns>Returns the global database ID for the app configuration</returns>
    Task<Guid> AddUpdateAppConfigurationAsync(AppConfiguration appConfiguration);

    /// <summary>
    /// Checks that the global database and app configuration data have not been updated or overwritten
    /// outside of the app's internal processes.
    /// </summary>
    /// <param name="appConfiguration">The app configuration to be validated.</param>
    /// <param name="displayAlert">Indicates whether alert messages should display upon completion.</param>
    /// <returns></returns>
    Task<bool> ValidateCurrentInstallation(AppConfiguration appConfiguration, bool displayAlert = true);

    /// <summary>
    /// Validates the file key for an incoming app configuration.
    /// </summary>
    /// <param name="fileKey">The file key for an app configuration.</param>
    void ValidateFileKey(string fileKey);

    /// <summary>
    /// Verify that the downloaded content from the emergency bucket in S3 has been extracted into the correct 
    /// directory path.
    /// </summary>
    Task VerifyDownloadedContent(string downloadFileLocation, AppConfiguration appConfiguration);

    /// <summary>
    /// Copies progress database and user data folder to temp data folders when 
    /// the user is downloading a newer version of an app configuration.
    /// </summary>
    /// <param name="appConfiguration">The app configuration being updated.</param>
    Task CopyProgressToTempFolders(AppConfiguration appConfiguration);

    /// <summary>
    /// Copies favorites database and user data folder to temp data folders when 
    /// the user is downloading a newer version of an app configuration.
    /// </summary>
    /// <param name="appConfiguration">The app configuration being updated.</param>
    Task CopyFavoritesToTempFolders(AppConfiguration appConfiguration);

    /// <summary>
    /// Gets the database directory for an app conifguration and removes it from the disk.
    /// </summary>
    /// <param name="appConfiguration">The app configuration being updated.</param>
    /// <returns></returns>
    Task DeleteConfigurationAsync(AppConfiguration appConfiguration);

    /// <summary>
    /// Searches the app configuration list for any fileKey matches.
    /// </summary>
    /// <param name="confList">The app configuration list to be compared.</param>
    /// <param name="group">The awsGroup object to search for fileKey matches.</param>
    /// <returns>A list of app configurations matching the matching fileKey.</returns>
    List<AppConfiguration> GetAppConfigurationsByFileKeyMatch(List<AppConfiguration> confList, Group group);

    /// <summary>
    /// Checks if an older version may exist on the device.
    /// </summary>
    /// <returns>If the supplied guid does not match the app configuration stored</returns>
    Task<bool> DoesOldDefaultConfigurationExistAsync();

    /// <summary>
    /// Gets the old default app configuration from the global database 
    /// table, to be compared against the new default.
    /// </summary>
    /// <returns></returns>
    Task<AppConfiguration> GetOldDefaultConfigurationAsync();

    /// <summary>
    /// Copies favorites database and user data folder to temp data folders comparing which is  newer for the 
    /// default app configuration.
    /// </summary>
    /// <param name="newDefaultConfiguration">The new default app configuration being updated.</param>
    /// <param name="oldDefaultConfiguration">The old default app configuration.</param>
    Task CopyFavoritesToTempFolders(AppConfiguration newDefaultConfiguration, AppConfiguration oldDefaultConfiguration);

    /// <summary>
    /// Copies progress database and user data folder to temp data folders comparing which is  newer for the 
    /// default app configuration.
    /// </summary>
    /// <param name="newDefaultConfiguration">The new default app configuration being updated.</param>
    /// <param name="oldDefaultConfiguration">The old default app configuration.</param>
    Task CopyProgressToTempFolders(AppConfiguration newDefaultConfiguration, AppConfiguration oldDefaultConfiguration);
    
    /// <summary>
    /// Gets the last booted app configuration
    /// </summary>
    /// <returns>Returns an app configuration</returns>
    AppConfiguration GetLastBootedAppConfiguration();
}
