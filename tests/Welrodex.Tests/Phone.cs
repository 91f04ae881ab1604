using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Maui.Networking;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Services.Generic;
using Xunit;

namespace Welrodex.Tests;

/// <summary>
/// The phone stand-in's Essentials are process-wide, so the classes that use them run one at a time.
/// </summary>
[CollectionDefinition(Name)]
public sealed class PhoneCollection
{
	public const string Name = "Phone";
}

/// <summary>
/// A fresh phone (its own data folder) with the app's services, each registered under its I-interface
/// as one instance, built by their own constructors.
/// </summary>
public abstract class PhoneFixture : IDisposable
{
	public static readonly string DataFolder = FindUp(Path.Combine("stubs", "ContentServer", "data"));
	public const string SampleFileKey = "YOUR_REST_APP_ID/7_0/sample.zip";

	protected readonly string Folder = Directory.CreateTempSubdirectory("welrodex-tests-").FullName;
	private readonly ServiceProvider _services;

	protected PhoneFixture()
	{
		Phone.Device.Output = _ => { };
		Phone.Device.Install(Path.Combine(Folder, "phone"), Path.Combine(Folder, "package"));
		Microsoft.Maui.Controls.Application.Current = null; // no app of an earlier test shows (and awaits) the services' alerts

		var services = new ServiceCollection()
			.AddSingleton<System.IO.Abstractions.IFileSystem, System.IO.Abstractions.FileSystem>()
			.AddSingleton(Connectivity.Current)
			.AddSingleton<IMessenger>(WeakReferenceMessenger.Default)
			.AddSingleton(typeof(ILogger<>), typeof(NullLogger<>));
		foreach (var type in typeof(EmcmsService).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract))
		foreach (var contract in type.GetInterfaces().Where(i => i.Name == "I" + type.Name))
			services.AddSingleton(contract, type);
		_services = services.BuildServiceProvider();
	}

	public T Get<T>() => _services.GetRequiredService<T>();

	/// <summary>
	/// Makes the installed sample the configuration the app boots, as the app does after installing it.
	/// </summary>
	public void BootSample() =>
		Get<IAppConfigurationService>().Set(new AppConfiguration { FileKey = SampleFileKey, FileName = "sample.zip" });

	public virtual void Dispose()
	{
		Get<IContentDatabaseAccessService>().CleanupAndShutdown();
		_services.Dispose();
		Directory.Delete(Folder, recursive: true);
	}

	private static string FindUp(string relative)
	{
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			if (Directory.Exists(Path.Combine(dir.FullName, relative)))
				return Path.Combine(dir.FullName, relative);
		}

		throw new DirectoryNotFoundException(relative);
	}
}
