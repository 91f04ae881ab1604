using System.Net;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.Generic;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Settings;
using Welrodex.Utilities;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Welrodex.Services.Generic;

/// <summary>
/// Lists the configurations the EMCMS server offers this app and environment, keeps them in the global
/// database, and downloads, verifies (MD5 against the ETag) and installs their S3 objects.
/// </summary>
public sealed class EmcmsService(
    IAlertService alertService,
    IAppConfigurationService appConfigurationService,
    IAwsService awsService,
    IConnectivityService connectivityService,
    IFileAccessService fileAccessService,
    IInstallerService installerService,
    IRestService restService,
    ILogger<EmcmsService> logger) : IEmcmsService
{
    private readonly IAlertService _alertService = alertService;
    private readonly IAppConfigurationService _appConfigurationService = appConfigurationService;
    private readonly IAwsService _awsService = awsService;
    private readonly IConnectivityService _connectivityService = connectivityService;
    private readonly IFileAccessService _fileAccessService = fileAccessService;
    private readonly IInstallerService _installerService = installerService;
    private readonly IRestService _restService = restService;
    private readonly ILogger<EmcmsService> _logger = logger;

    #region Configuration list

    /// <summary>
    /// Refreshes the global database from the server (when connected) and returns its configurations.
    /// </summary>
    public List<AppConfiguration> GetAppConfigurations()
    {
        return Task.Run(GetAppConfigurationsAsync).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Refreshes the global database from the server (when connected) and returns its configurations.
    /// Configurations the server no longer offers are dropped unless installed; installed ones are marked
    /// for deletion, so deleting their content also removes them.
    /// </summary>
    public async Task<List<AppConfiguration>> GetAppConfigurationsAsync()
    {
        if (_connectivityService.IsConnected)
        {
            try
            {
                var serverConfigurations = ParseConfiguration((await GetServerConfigurationsAsync()).ToString());
                var localConfigurations = await _appConfigurationService.GetAsync();

                foreach (var localConfiguration in localConfigurations)
                {
                    if (serverConfigurations.Any(x => x.FileKey == localConfiguration.FileKey))
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(localConfiguration.CurrentlyInstalledVersion))
                    {
                        await _appConfigurationService.DeleteAsync(localConfiguration);
                    }
                    else if (!localConfiguration.IsScheduledForDeletion)
                    {
                        localConfiguration.IsScheduledForDeletion = true;
                        await _appConfigurationService.AddUpdateAsync(localConfiguration);
                    }
                }

                foreach (var serverConfiguration in serverConfigurations)
                {
                    // The server knows nothing of the local selection flag; keep it.
                    serverConfiguration.IsInitializationSelectionConfiguration = localConfigurations
                        .FirstOrDefault(x => x.FileKey == serverConfiguration.FileKey)?.IsInitializationSelectionConfiguration ?? false;

                    await _appConfigurationService.AddUpdateAppConfigurationAsync(serverConfiguration);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("Exception: {message}", ex.Message);
            }
        }

        return await _appConfigurationService.GetAsync();
    }

    /// <summary>
    /// Parses the GetAppConfigurations answer: {"d": "&lt;HTML-encoded {"Items": [...]}&gt;"}.
    /// </summary>
    public List<AppConfiguration> ParseConfiguration(string jsonString)
    {
        var payload = WebUtility.HtmlDecode(JToken.Parse(jsonString).SelectToken("d").Value<string>());
        var items = JToken.Parse(payload).SelectToken("Items");

        return items?.ToObject<List<AppConfiguration>>(JsonSerializer.Create(new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        })) ?? [];
    }

    /// <summary>
    /// Asks the server whether the configuration has a newer version (a new ETag) and records what it says.
    /// </summary>
    public async Task<bool> CheckAppConfigurationForUpdate(AppConfiguration appConfiguration)
    {
        if (!_connectivityService.IsConnected)
        {
            return appConfiguration.ServerUpdateAvailable;
        }

        var serverConfiguration = ParseConfiguration((await GetServerConfigurationsAsync()).ToString())
            .FirstOrDefault(x => x.FileKey == appConfiguration.FileKey);

        if (serverConfiguration == null)
        {
            return false;
        }

        if (serverConfiguration.ETag != appConfiguration.ETag)
        {
            appConfiguration.ETag = serverConfiguration.ETag;
            appConfiguration.Version = serverConfiguration.Version;
            appConfiguration.Size = serverConfiguration.Size;
            appConfiguration.LastModified = serverConfiguration.LastModified;
            await _appConfigurationService.AddUpdateAsync(appConfiguration);
        }

        return appConfiguration.ServerUpdateAvailable;
    }

    private async Task<object> GetServerConfigurationsAsync()
    {
        var parameters = new Dictionary<string, object>
        {
            { "AppId", BuildSettings.RestAppId },
            { "EnvironmentId", BuildSettings.EmcmsEnvironmentId }
        };

        return await _restService.ExecuteGetServiceForJsonResult("GetAppConfigurations", parameters);
    }

    #endregion

    #region S3 objects

    public async Task<long> GetAwsFileSizeAsync(string fileKey)
    {
        var (client, bucketName) = await GetS3ClientAsync();
        using (client)
        {
            return (await client.GetObjectMetadataAsync(bucketName, fileKey)).ContentLength;
        }
    }

    /// <summary>
    /// Opens the object's content; the caller owns and disposes the stream.
    /// </summary>
    public async Task<Stream> StreamAwsObject(string fileKey)
    {
        var (client, bucketName) = await GetS3ClientAsync();
        var response = await client.GetObjectAsync(bucketName, fileKey);
        return response.ResponseStream;
    }

    /// <summary>
    /// Describes an object for the initialization selection: its size, version (x-amz-meta-version) and ETag.
    /// A missing object gives size "N/A" and a disabled entry.
    /// </summary>
    public async Task<InitializationConfiguration> GetAwsFileMetadataAsync(string fileKey)
    {
        var initializationConfiguration = new InitializationConfiguration();

        var (client, bucketName) = await GetS3ClientAsync();
        using (client)
        {
            try
            {
                var metadata = await client.GetObjectMetadataAsync(bucketName, fileKey);

                initializationConfiguration.ConfigurationSize = metadata.ContentLength.ToString();
                initializationConfiguration.ConfigurationDisplayDownloadSize = BytesToStringUtility.BytesToString(metadata.ContentLength);
                initializationConfiguration.ConfigurationVersion = metadata.Metadata["version"];
                initializationConfiguration.ConfigurationETag = metadata.ETag?.Trim('"');
                initializationConfiguration.ConfigurationEnabled = true;
            }
            catch (AmazonS3Exception ex) when (ex.StatusCode == HttpStatusCode.NotFound)
            {
                _logger.LogError("No S3 object for {fileKey}", fileKey);
                initializationConfiguration.ConfigurationSize = "N/A";
                initializationConfiguration.ConfigurationDisplayDownloadSize = "N/A";
                initializationConfiguration.ConfigurationEnabled = false;
            }
        }

        return initializationConfiguration;
    }

    /// <summary>
    /// A client for the bucket the AWS environment names: its own endpoint (path style) when it gives one,
    /// anonymous unless it carries an access key.
    /// </summary>
    private async Task<(AmazonS3Client Client, string BucketName)> GetS3ClientAsync()
    {
        var awsConfiguration = await _awsService.GetAwsConfigItem();

        var config = new AmazonS3Config { AuthenticationRegion = awsConfiguration.Region };
        if (string.IsNullOrEmpty(awsConfiguration.ServiceUrl))
        {
            config.RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(awsConfiguration.Region);
        }
        else
        {
            config.ServiceURL = awsConfiguration.ServiceUrl;
            config.ForcePathStyle = true;
        }

        AWSCredentials credentials = string.IsNullOrEmpty(awsConfiguration.AccessKey)
            ? new AnonymousAWSCredentials()
            : new BasicAWSCredentials(awsConfiguration.AccessKey, awsConfiguration.SecretKey);

        return (new AmazonS3Client(credentials, config), awsConfiguration.BucketName);
    }

    #endregion

    #region Download, update, delete

    public async Task<bool> BeginDownloadProcess(AppConfiguration appConfiguration, CancellationToken cancellationToken, bool connectivityChecked = false)
    {
        return await BeginDownloadProcess(appConfiguration, cancellationToken, null, connectivityChecked);
    }

    /// <summary>
    /// Downloads and installs the configuration; false when it could not (the user has been told why).
    /// A cancellation is thrown as <see cref="OperationCanceledException"/>.
    /// </summary>
    public async Task<bool> BeginDownloadProcess(AppConfiguration appConfiguration, CancellationToken cancellationToken, IProgress<DownloadProgressInfo> progress, bool connectivityChecked = false)
    {
        if (!connectivityChecked && !_connectivityService.IsConnected)
        {
            await _alertService.DisplayConnectivityAlertAsync();
            return false;
        }

        return await BeginDownloadTasksAsync(appConfiguration, false, cancellationToken, info => progress?.Report(info));
    }

    public async Task OnUpdateConfiguration(AppConfiguration appConfiguration, CancellationToken token)
    {
        await OnUpdateConfiguration(appConfiguration, token, null);
    }

    /// <summary>
    /// Downloads the newer version; once it is verified, the installed content is replaced by it.
    /// Failures are thrown to the caller.
    /// </summary>
    public async Task OnUpdateConfiguration(AppConfiguration appConfiguration, CancellationToken token, IProgress<DownloadProgressInfo> progress)
    {
        await BeginDownloadTasksAsync(appConfiguration, true, token, info => progress?.Report(info), rethrow: true);
    }

    /// <summary>
    /// The download itself: the S3 object goes to the temp folder, its MD5 must equal the configuration's ETag,
    /// then an archive (.zip/.dpk) is installed by the installer and any other file is moved to StorageLocation/FileKey.
    /// The configuration is recorded as installed at that ETag and version.
    /// </summary>
    /// <param name="isUpdate">An update cannot be cancelled once installing has begun, so the old content is never half replaced.</param>
    /// <param name="rethrow">Throw failures instead of telling the user and returning false.</param>
    public async Task<bool> BeginDownloadTasksAsync(AppConfiguration appConfiguration, bool isUpdate, CancellationToken cancellationToken, Action<DownloadProgressInfo> progress, bool rethrow = false)
    {
        var fileKey = appConfiguration.FileKey;
        var tempLocation = _fileAccessService.TempLocation;
        var downloadFileLocation = _fileAccessService.CombinePaths(tempLocation, appConfiguration.FileName);

        try
        {
            _logger.LogInformation("Downloading {fileKey}", fileKey);

            // The installer moves the whole temp folder into place, so it must hold nothing but this download.
            if (_fileAccessService.DirectoryExists(tempLocation))
            {
                _fileAccessService.DeleteDirectory(tempLocation, true);
            }

            _fileAccessService.CreateDirectory(tempLocation);

            await DownloadAsync(fileKey, downloadFileLocation, progress, cancellationToken);

            progress?.Invoke(new DownloadProgressInfo(fileKey, 100, "Verifying…"));
            await _appConfigurationService.VerifyDownloadedContent(downloadFileLocation, appConfiguration);

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Invoke(new DownloadProgressInfo(fileKey, 100, "Installing…"));

            var extension = _fileAccessService.GetFileExtension(appConfiguration.FileName);
            if (extension is ".zip" or ".dpk")
            {
                await _installerService.InstallAsync(appConfiguration, isUpdate ? CancellationToken.None : cancellationToken);
            }
            else
            {
                var targetLocation = _fileAccessService.CombinePaths(_fileAccessService.StorageLocation, fileKey);
                _fileAccessService.CreateDirectory(Path.GetDirectoryName(targetLocation));

                if (_fileAccessService.FileExists(targetLocation))
                {
                    _fileAccessService.DeleteFile(targetLocation);
                }

                _fileAccessService.MoveFile(downloadFileLocation, targetLocation);
            }

            if (!isUpdate)
            {
                cancellationToken.ThrowIfCancellationRequested();
            }

            appConfiguration.CurrentlyInstalledVersion = appConfiguration.ETag;
            appConfiguration.CurrentlyInstalledVersionLabel = appConfiguration.Version;
            appConfiguration.IsScheduledForDeletion = false;

            // Clears the installed version again when the content did not arrive where it belongs.
            if (!await _appConfigurationService.ValidateCurrentInstallation(appConfiguration, false))
            {
                throw new Exceptions.InstallException($"\"{appConfiguration.DisplayTitle}\" could not be installed.");
            }

            await _appConfigurationService.AddUpdateAsync(appConfiguration);

            progress?.Invoke(new DownloadProgressInfo(fileKey, 100, "Complete"));
            _logger.LogInformation("Installed {fileKey} at {eTag}", fileKey, appConfiguration.ETag);

            return true;
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            _logger.LogInformation("Download of {fileKey} cancelled", fileKey);
            DeleteDownload(downloadFileLocation);
            throw;
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            DeleteDownload(downloadFileLocation);

            if (rethrow)
            {
                throw;
            }

            await _alertService.DisplayAlert("Download Error",
                $"Failed to download {appConfiguration.DisplayTitle}. Please try again later.", "OK");
            return false;
        }
    }

    /// <summary>
    /// Copies the S3 object to the given file, reporting the percentage received.
    /// </summary>
    private async Task DownloadAsync(string fileKey, string downloadFileLocation, Action<DownloadProgressInfo> progress, CancellationToken cancellationToken)
    {
        progress?.Invoke(new DownloadProgressInfo(fileKey, 0, "Downloading: 0%"));

        var totalBytes = await GetAwsFileSizeAsync(fileKey);

        await using var source = await StreamAwsObject(fileKey);
        await using var target = _fileAccessService.CreateAndReplaceFile(downloadFileLocation);

        var buffer = new byte[81920];
        long receivedBytes = 0;
        var lastPercent = 0;
        int read;

        while ((read = await source.ReadAsync(buffer, cancellationToken)) > 0)
        {
            await target.WriteAsync(buffer.AsMemory(0, read), cancellationToken);
            receivedBytes += read;

            var percent = totalBytes > 0 ? (int)(receivedBytes * 100 / totalBytes) : 0;
            if (percent != lastPercent)
            {
                lastPercent = percent;
                progress?.Invoke(new DownloadProgressInfo(fileKey, percent, $"Downloading: {percent}%"));
            }
        }
    }

    private void DeleteDownload(string downloadFileLocation)
    {
        if (_fileAccessService.FileExists(downloadFileLocation))
        {
            _fileAccessService.DeleteFile(downloadFileLocation);
        }
    }

    /// <summary>
    /// Removes a configuration's content. After a cancelled download only the partial download goes (the
    /// installed content, if any, is still the old one). Otherwise, once the user agrees (unless overrideAlert),
    /// the installed folder or file is deleted and the configuration is kept as not installed, or dropped if
    /// the server no longer offers it.
    /// </summary>
    public async Task OnDeleteConfiguration(AppConfiguration appConfiguration, bool isCancelled = false, bool overrideAlert = false)
    {
        var tempLocation = _fileAccessService.TempLocation;

        if (isCancelled)
        {
            if (_fileAccessService.DirectoryExists(tempLocation))
            {
                _fileAccessService.DeleteDirectory(tempLocation, true);
            }

            return;
        }

        if (!overrideAlert && !await _alertService.DisplayConfirmationAlert(
                $"Are you sure you want to delete {appConfiguration.DisplayTitle}?", "Delete"))
        {
            return;
        }

        var installedLocation = _fileAccessService.CombinePaths(_fileAccessService.StorageLocation, appConfiguration.FileKey);
        var extension = _fileAccessService.GetFileExtension(appConfiguration.FileName);

        if (extension is ".zip" or ".dpk")
        {
            var installedFolder = _fileAccessService.GetFilePathWithoutExtension(installedLocation);
            if (_fileAccessService.DirectoryExists(installedFolder))
            {
                _fileAccessService.DeleteDirectory(installedFolder, true);
            }
        }
        else if (_fileAccessService.FileExists(installedLocation))
        {
            _fileAccessService.DeleteFile(installedLocation);
        }

        _logger.LogInformation("Deleted the content of {fileKey}", appConfiguration.FileKey);

        if (appConfiguration.IsScheduledForDeletion)
        {
            await _appConfigurationService.DeleteAsync(appConfiguration);
            return;
        }

        appConfiguration.CurrentlyInstalledVersion = null;
        appConfiguration.CurrentlyInstalledVersionLabel = null;
        appConfiguration.HasBooted = false;
        await _appConfigurationService.AddUpdateAsync(appConfiguration);
    }

    #endregion
}
