// Installs a downloaded configuration package (a zip of Assets/ and Databases/) into its configuration's folder.
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;
using PCLStorage;
using WELRODEX.Abstractions;
using WELRODEX.Data.Models;
using WELRODEX.Utilities;
using XLabs.Ioc;

namespace WELRODEX.Installation
{
    public class RemoteAppInstaller : AppInstaller
    {
        public AppConfiguration CurrentConfiguration { get; private set; }

        public override AppConfiguration Configuration => CurrentConfiguration;

        public RemoteAppInstaller(AppConfiguration configuration)
        {
            CurrentConfiguration = configuration;
            InstallLocation = configuration.AssetsFolderLocation;
        }

        /// <summary>
        /// Makes sure the folder the package downloads into exists.
        /// </summary>
        public override Task InitializeAsync()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(CurrentConfiguration.DownloadLocation));
            return Task.CompletedTask;
        }

        public override Task InstallAsync(Action<int> onPercentUpdate) => InstallAsync(onPercentUpdate, null, null);

        /// <summary>
        /// Unpacks the package (the given one, else the configuration's download) over the required assets in the
        /// temporary folder, carries the learner's progress over when the configuration asks for it, then replaces
        /// the installed folder with it.
        /// </summary>
        public override async Task InstallAsync(Action<int> onPercentUpdate, object cancellationToken, IFile installationPackage = null)
        {
            // Anything other than a CancellationToken, null included, falls back to None, and the
            // install then runs to the end.
            CancellationToken token = cancellationToken is CancellationToken given ? given : CancellationToken.None;
            // A null callback becomes a no-op, so the progress calls below need no check.
            OnPercentUpdate = onPercentUpdate ?? ((int percent) => { });
            // A package passed in takes precedence over the configuration's download location.
            string packagePath = installationPackage?.Path ?? CurrentConfiguration.DownloadLocation;
            string tempFolder = CurrentConfiguration.TempUnzipLocation;

            ICustomFunctionality customFunctionality = Resolver.Resolve<ICustomFunctionality>();
            if (customFunctionality != null)
            {
                await customFunctionality.PreInstallationProcedure(CurrentConfiguration);
            }

            // Whatever an earlier run left in the temporary folder is removed first, so none of it
            // ends up in the installed folder.
            if (Directory.Exists(tempFolder))
            {
                Directory.Delete(tempFolder, true);
            }
            // The required assets go in before extraction, so a package entry at the same path
            // overwrites them; cancellation is checked through the callback while copying.
            await WelrodexShared.CopyRequiredAssetsToFolder(CurrentConfiguration.TempAssetsFolderLocation, () => token.ThrowIfCancellationRequested());

            // The trailing separator keeps a sibling folder whose name merely starts with the temp
            // folder's name from passing the prefix test below; an entry such as ../x resolves
            // outside the folder and is skipped.
            string tempRoot = Path.GetFullPath(tempFolder) + Path.DirectorySeparatorChar;
            using (ZipArchive archive = ZipFile.OpenRead(packagePath))
            {
                int extracted = 0;
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    token.ThrowIfCancellationRequested();
                    string target = Path.GetFullPath(Path.Combine(tempFolder, entry.FullName));
                    // An empty Name means the entry is a folder, which needs no file; folders are
                    // created for each file's parent instead.
                    if (target.StartsWith(tempRoot) && !string.IsNullOrEmpty(entry.Name))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        entry.ExtractToFile(target, true);
                    }
                    // Skipped entries still count. Scaled to 99 so that 100 is only reported once
                    // everything is in place: the 3rd of 4 entries gives 3 * 99 / 4 = 74 by
                    // integer division.
                    OnPercentUpdate(++extracted * 99 / archive.Entries.Count);
                }
            }

            // Progress is carried over only when a version was already installed and the
            // configuration keeps viewed progress on update.
            if (!string.IsNullOrEmpty(CurrentConfiguration.CurrentlyInstalledVersion) && CurrentConfiguration.RetainViewedProgressOnConfigurationUpdate)
            {
                await CurrentConfiguration.CopyProgressToTempFolders();
            }

            // Last cancellation point: after it the old installed folder is deleted, because
            // Directory.Move requires that its destination not exist.
            token.ThrowIfCancellationRequested();
            if (Directory.Exists(CurrentConfiguration.InstallLocation))
            {
                Directory.Delete(CurrentConfiguration.InstallLocation, true);
            }
            Directory.Move(tempFolder, CurrentConfiguration.InstallLocation);

            if (customFunctionality != null)
            {
                await customFunctionality.ParseAdditionalData(CurrentConfiguration);
            }
            OnPercentUpdate(100);
        }
    }
}
