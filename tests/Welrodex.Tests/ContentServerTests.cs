/*
 * Starts the content server in-process for each test class and checks the app's content client
 * against it. The tests cover listing the sample package, downloading and installing it, refusing
 * a package whose bytes changed after it was listed, and reading metadata for a present and an
 * absent object. ServedPhone starts the server in its constructor and points WELRODEX_REST_URL at
 * it. It stops the server before the base fixture deletes its folder, so the cache folder lasts
 * only as long as the fixture.
 */
using Welrodex.ContentServer;
using Welrodex.Exceptions;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Welrodex.Tests;

/// <summary>
/// A fresh phone and the content server stand-in on a free 127.0.0.1 port, with WELRODEX_REST_URL pointing at it;
/// the server packs the sample into this fixture's cache folder.
/// </summary>
public sealed class ServedPhone : PhoneFixture
{
	public readonly string Cache;
	private readonly WebApplication _server;

	public ServedPhone()
	{
		Cache = Path.Combine(Folder, "cache");
		// Port 0 lets the OS pick a free port. The data folder is shared by every fixture, but
		// each fixture gets its own cache folder for packed packages.
		_server = Program.Start(["--port", "0", "--data", DataFolder, "--cache", Cache]);
		// The bound address is only known once Start has returned, so the URL is read back from
		// Urls here. RestBase is appended so clients reach the REST root.
		Environment.SetEnvironmentVariable("WELRODEX_REST_URL", _server.Urls.First() + Program.RestBase);
	}

	public override void Dispose()
	{
		// Stopped before base.Dispose, so the server no longer serves from the cache folder that
		// base.Dispose deletes.
		_server.StopAsync().GetAwaiter().GetResult();
		base.Dispose();
	}
}

// Listing, downloading and installing configurations from the content server.
[Collection(PhoneCollection.Name)]
public sealed class ContentServerTests(ServedPhone phone) : IClassFixture<ServedPhone>
{
	/// <summary>
	/// Resolved on each use, but every service is registered as a singleton, so each call returns
	/// the same instance.
	/// </summary>
	IEmcmsService Emcms => phone.Get<IEmcmsService>();

	[Fact]
	public async Task SampleIsListedDownloadedAndInstalled()
	{
		var configuration = (await Emcms.GetAppConfigurationsAsync()).Single(c => c.FileKey == PhoneFixture.SampleFileKey);
		Assert.Equal((PhoneFixture.SampleFileKey, "Sample Configuration", "1.0"), (configuration.FileKey, configuration.DisplayTitle, configuration.Version));

		// With rethrow: true a failure throws instead of only returning false. The next test
		// relies on that; here the call must succeed.
		Assert.True(await Emcms.BeginDownloadTasksAsync(configuration, false, CancellationToken.None, null, rethrow: true));
		// The download alone does not make the sample the booted configuration. BootSample records
		// it before the content services below are queried.
		phone.BootSample();

		var stored = await phone.Get<IAppConfigurationService>().GetByFileKeyAsync(configuration.FileKey);
		// The installed version is recorded as the listing's ETag, not as the display version
		// "1.0".
		Assert.Equal(configuration.ETag, stored.CurrentlyInstalledVersion);
		Assert.Equal(["Getting Started", "Contact"], (await phone.Get<ICategoryService>().GetAsync()).Select(c => c.CategoryTitle).Take(2));
		Assert.True(File.Exists(Path.Combine(phone.Get<IFileAccessService>().CurrentConfigAssetsLocation, "html", "welcome.html")));
	}

	[Fact]
	public async Task PackageChangedAfterListingIsRefused()
	{
		var configuration = (await Emcms.GetAppConfigurationsAsync()).Single(c => c.FileKey == PhoneFixture.SampleFileKey);
		// Kept so the test can show that the refused download leaves the stored installed version
		// as it was.
		var installedBefore = configuration.CurrentlyInstalledVersion;
		var package = Path.Combine(phone.Cache, configuration.FileKey);
		var original = File.ReadAllBytes(package);
		// Appending changes the served package after it was listed, which the download must
		// detect.
		File.AppendAllText(package, "changed");
		try
		{
			await Assert.ThrowsAsync<EmcmsObjectValidationException>(() =>
				Emcms.BeginDownloadTasksAsync(configuration, false, CancellationToken.None, null, rethrow: true));
			// The same refusal reported through BeginDownloadProcess comes back as false instead
			// of an exception.
			Assert.False(await Emcms.BeginDownloadProcess(configuration, CancellationToken.None));

			var stored = await phone.Get<IAppConfigurationService>().GetByFileKeyAsync(configuration.FileKey);
			Assert.Equal(installedBefore, stored.CurrentlyInstalledVersion);
			// No partial download is left in the temp folder under the configuration's file name.
			Assert.False(File.Exists(Path.Combine(phone.Get<IFileAccessService>().TempLocation, configuration.FileName)));
		}
		finally
		{
			// Restored in finally because the cache belongs to the class fixture, and the other
			// tests in the class use the same package.
			File.WriteAllBytes(package, original);
		}
	}

	[Fact]
	public async Task MissingObjectIsOfferedDisabled()
	{
		var sample = await Emcms.GetAwsFileMetadataAsync(PhoneFixture.SampleFileKey);
		Assert.Equal((true, "1.0"), (sample.ConfigurationEnabled, sample.ConfigurationVersion));

		// A key with no object behind it still yields metadata, disabled and with size "N/A",
		// rather than an error.
		var missing = await Emcms.GetAwsFileMetadataAsync("YOUR_REST_APP_ID/7_0/missing.zip");
		Assert.Equal((false, "N/A"), (missing.ConfigurationEnabled, missing.ConfigurationSize));
	}
}
