using System.Reflection;
using Plugin.Settings;
using SQLite;
using WELRODEX.Abstractions;
using WELRODEX.Data;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Forms;
using WELRODEX.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using XLabs.Ioc;
using Xunit;

namespace WELRODEX.Tests;

[CollectionDefinition(Name, DisableParallelization = true)]
public sealed class ContentDatabaseCollection { public const string Name = "content database"; }

// A fresh content database (the tables of DataAccess.SchemaTypes) on a temp file for one test, over an app data
// folder of the test run (WELRODEX_DATA) whose default database is emptied; the app's statics are put back on Dispose.
public sealed class ContentDatabase : IDisposable
{
	static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "welrodex-tests-" + Guid.NewGuid().ToString("N"));

	static ContentDatabase()
	{
		Environment.SetEnvironmentVariable("WELRODEX_DATA", DataFolder);
		AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(DataFolder, true);
		Device.PlatformServices = DispatchProxy.Create<IPlatformServices, Platform>();
		DependencyService.RegisterSingleton(DispatchProxy.Create<INativeOperations, Platform>());
		Resolver.SetResolver(new SimpleContainer().Register<ICustomFunctionality>(new VanillaFunctionality()).GetResolver());
		Directory.CreateDirectory(DataAccess.DatabasesFolder);
		new DataAccess(DefaultDataAccess.DatabaseFilePath).Close();
	}

	readonly string path = Path.Combine(DataFolder, Guid.NewGuid().ToString("N") + ".db");

	public ContentDatabase()
	{
		Reset();
		DefaultDataAccess.Instance.DeleteAll<ApplicationSetting>();
		DataAccess.OverrideDatabaseFilePath(path);
		// A shipped content database's ContentLink has the order column that ContentLib sorts by; the model doesn't declare it.
		Db.Execute("ALTER TABLE ContentLink ADD COLUMN ContentLinkOrder integer");
	}

	public static SQLiteConnection Db => DataAccess.Instance;

	public static void Setting(SQLiteConnection db, string name, string value) =>
		db.Insert(new ApplicationSetting { SettingId = Guid.NewGuid(), SettingName = name, SettingValue = value });

	public static Link Link(Guid parent, int order, string text, bool hidden = false)
	{
		var link = new Link { LinkId = Guid.NewGuid(), LinkParentId = parent, LinkOrder = order, LinkText = text, LinkIsHidden = hidden };
		Db.Insert(link);
		return link;
	}

	static void Reset()
	{
		Task.Run(DataAccessAsync.ResetInstance).Wait();
		App.installer = null;
		ApplicationSettingLib.ResetCache();
		CrossSettings.Current.Clear();
		WelrodexShared.SkipRoleFilteringForContent = false;
	}

	public void Dispose()
	{
		DataAccess.PopLasOverridingDbFilePath();
		Reset();
		File.Delete(path);
	}
}

// The few platform answers (Xamarin.Forms' platform services, INativeOperations) that the question pages ask for; defaults elsewhere.
public class Platform : DispatchProxy
{
	protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
	{
		"get_RuntimePlatform" => Device.Android,
		"GetAssemblies" => AppDomain.CurrentDomain.GetAssemblies(),
		"BeginInvokeOnMainThread" => Run((Action)args[0]),
		"get_AppPackageId" => "com.welrodex.tests",
		_ => method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null,
	};

	static object Run(Action action) { action(); return null; }
}
