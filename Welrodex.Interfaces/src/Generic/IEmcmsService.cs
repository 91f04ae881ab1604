using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Welrodex.Models.Generic;
using Welrodex.Models.GlobalDatabase;

namespace Welrodex.Interfaces.Generic
{
    /// <summary>
    /// An interface that implements methods for interacting with AWS and the app configuration downloading lifecycle.
    /// </summary>
    public interface IEmcmsService
    {
        /// <summary>
        /// Gets the local app configurations from the global database.
        /// </summary>
        /// <returns>Returns a list of app configurations.</returns>
        List<AppConfiguration> GetAppConfigurations();

        /// <summary>
        /// Asynchronously gets the local app configurations from the local database asynchronously.
        /// </summary>
        /// <returns>Returns a task of app configurations.</returns>
        Task<List<AppConfiguration>> GetAppConfigurationsAsync();

        /// <summary>
        /// Parses json into app configurations
        /// </summary>
        /// <param name="jsonString">Json to be parsed into app configurations.</param>
        /// <returns>Returns a list of app configurations.</returns>
        List<AppConfiguration> ParseConfiguration(string jsonString);

        /// <summary>
        /// Gets the file size of a file from the AWS S3 bucket
        /// </summary>
        /// <param name="fileKey">The ocxFileKey for an object in an S3 bucket.</param>
        /// <returns></returns>
        Task<long> GetAwsFileSizeAsync(string fileKey);

        /// <summary>
        /// Gets an AWS file content using the ocxFileKey and the default bucket.
        /// </summary>
        /// <param name="fileKey">The ocxFileKey for an object in an S3 bucket.</param>
        /// <returns></returns>
        Task<Stream> StreamAwsObject(string fileKey);

        /// <summary>
        /// Gets the user metadata from an AWS S3 bucket object.
        /// </summary>
        /// <param name="fileKey">The ocxFileKey for an object in an S3 bucket.</param>
        /// <returns></returns>
        Task<InitializationConfiguration> GetAwsFileMetadataAsync(string fileKey);

        /// <summary>
        /// Returns a boolean value, validating whether an app configuration has an update available.
        /// </summary>
        /// <param name="appConfiguration">The app configuration being validated.</param>
        /// <returns></returns>
        Task<bool> CheckAppConfigurationForUpdate(AppConfiguration appConfiguration);

        /// <summary>
        /// Begins downloading and extracting necessary content for an app configuration.
        /// </summary>
        /// <param name="appConfiguration">The configuration to be downloaded</param>
        /// <param name="cancellationToken">A cancellation token for process cancellation</param>
        /// <param name="connectivityChecked">An optional parameter, indicating if the network has already been checked for connectivity. Used to avoid unnecessary passes of connectivity checking.</param>
        /// <returns></returns>
        Task<bool> BeginDownloadProcess(AppConfiguration appConfiguration, CancellationToken cancellationToken, bool connectivityChecked = false);

        /// <summary>
        /// Begins downloading and extracting necessary content for an app configuration with progress reporting.
        /// </summary>
        /// <param name="appConfiguration">The configuration to be downloaded</param>
        /// <param name="cancellationToken">A cancellation token for process cancellation</param>
        /// <param name="progress">An IProgress object to report download progress</param>
        /// <param name="connectivityChecked">An optional parameter, indicating if the network has already been checked for connectivity. Used to avoid unnecessary passes of connectivity checking.</param>
        /// <returns></returns>
        Task<bool> BeginDownloadProcess(AppConfiguration appConfiguration, CancellationToken cancellationToken, IProgress<DownloadProgressInfo> progress, bool connectivityChecked = false);

        /// <summary>
        /// Downloads, verifies and installs an app configuration; the download queue calls it for each queued item.
        /// </summary>
        /// <param name="appConfiguration">The configuration to be downloaded</param>
        /// <param name="isUpdate">Indicates if the configuration replaces an installed version.</param>
        /// <param name="cancellationToken">A cancellation token for process cancellation</param>
        /// <param name="progress">Receives the download progress</param>
        /// <param name="rethrow">Throw failures instead of reporting them and returning false.</param>
        /// <returns></returns>
        Task<bool> BeginDownloadTasksAsync(AppConfiguration appConfiguration, bool isUpdate, CancellationToken cancellationToken, Action<DownloadProgressInfo> progress, bool rethrow = false);

        /// <summary>
        /// Removes existing content and updates an app configuration with an available update.
        /// </summary>
        /// <param name="appConfiguration">The configuration to be updated</param>
        /// <param name="token">A cancellation token for process cancellation</param>
        /// <returns></returns>
        Task OnUpdateConfiguration(AppConfiguration appConfiguration, CancellationToken token);

        /// <summary>
        /// Removes existing content and updates an app configuration with an available update.
        /// </summary>
        /// <param name="appConfiguration">The configuration to be updated</param>
        /// <param name="token">A cancellation token for process cancellation</param>
        /// <param name="progress">An IProgress object to report download progress</param>
        /// <returns></returns>
        Task OnUpdateConfiguration(AppConfiguration appConfiguration, CancellationToken token, IProgress<DownloadProgressInfo> progress);

        /// <summary>
        /// Deletes an app configuration and its content.
        /// </summary>
        /// <param name="appConfiguration">The app configuration being deleted.</param>
        /// <param name="isCancelled">Indicates if the the configuration was cancelled during the download process.</param>
        /// <param name="overrideAlert">Indicates if alerts should be overriden or not.</param>
        /// <returns></returns>
        Task OnDeleteConfiguration(AppConfiguration appConfiguration, bool isCancelled = false, bool overrideAlert = false);
    }
}
