/*
 * Checks the content database rules through CategoryLib, ApplicationSettings and the Favorite and
 * UserFavorites calls, each test inside a fresh ContentDatabase whose statically imported Db, Link
 * and Setting helpers insert its rows. The using of a new ContentDatabase must come first, since
 * its constructor points DataAccess at a new temp file and resets cached settings, and its Dispose
 * puts those statics back.
 */
using WELRODEX.Data;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Settings;
using Xunit;
using static WELRODEX.Tests.ContentDatabase;

namespace WELRODEX.Tests;

// The content database rules that the menus, the settings and the favorites rest on.
[Collection(ContentDatabaseCollection.Name)]
public sealed class ContentLibTests
{
	[Fact]
	public void ACategoryListsItsVisibleLinksInOrderAndOnlyTheSelectedRolesWhenContentIsFilteredByRoles()
	{
		using var db = new ContentDatabase();
		var category = new Category { CategoryId = Guid.NewGuid(), CategoryTitle = "Basics" };
		Db.Insert(category);
		var third = Link(category.CategoryId, 3, "Third");
		// Links are inserted out of LinkOrder, with a hidden one and one under another parent, so
		// the result checks sorting and filtering together.
		Link(category.CategoryId, 2, "Hidden", hidden: true);
		var first = Link(category.CategoryId, 1, "First");
		Link(Guid.NewGuid(), 0, "Elsewhere");
		var role = Guid.NewGuid();
		// Only Third gets a permission for the role, so selecting it leaves Third, and an unknown
		// role leaves nothing.
		Db.Insert(new RolePermission { RolePermissionId = Guid.NewGuid(), RoleId = role, TargetId = third.LinkId });
		Setting(Db, "FilterContentByRoles", "True");

		// No role is selected yet, so every visible link comes back despite the filter setting.
		Assert.Equal(new[] { "First", "Third" }, CategoryLib.GetRootLinks(category).Select(l => l.LinkText));
		UserSettings.CurrentlySelectedRoleId = role.ToString();
		Assert.Equal(new[] { "Third" }, CategoryLib.GetRootLinks(category).Select(l => l.LinkText));
		UserSettings.CurrentlySelectedRoleId = Guid.NewGuid().ToString();
		Assert.Empty(CategoryLib.GetRootLinks(category));
	}

	[Fact]
	public void ApplicationSettingsAreReadFromTheSettingRowsWithTheirDefaults()
	{
		using var db = new ContentDatabase();
		Setting(Db, "AppType", "LearningCourse");
		// The lower-case name still reads as true below, while "yes" for EnableNotes does not
		// count as true.
		Setting(Db, "enablefavorites", "True");
		Setting(Db, "EnableNotes", "yes");
		Setting(Db, "HelpPageTitle", "Guide\\nPage");
		Setting(Db, "WebviewSwipeThreshold", "250");
		// UseMCM lives only in the default database yet still reads true.
		Setting(DefaultDataAccess.Instance, "UseMCM", "true");

		Assert.Equal(ApplicationSettings.ApplicationType.LearningCourse, ApplicationSettings.AppType);
		Assert.True(ApplicationSettings.EnableFavorites);
		Assert.False(ApplicationSettings.EnableNotes);
		Assert.False(ApplicationSettings.EnableTutorials);
		Assert.Equal("Guide\nPage", ApplicationSettings.HelpPageTitle);
		Assert.Equal("#003366", ApplicationSettings.NavigationBarColor);
		Assert.Equal(250, ApplicationSettings.WebviewSwipeThreshold);
		Assert.Equal(0, ApplicationSettings.HoursToLockCourseModules);
		Assert.True(ApplicationSettings.UseMCM);
	}

	[Fact]
	public void AFavoriteIsKeptOncePerUserAndListedByTitleUntilRemoved()
	{
		using var db = new ContentDatabase();
		var user = Guid.NewGuid();
		var zeta = Link(Guid.NewGuid(), 1, "Zeta");
		var alpha = Link(Guid.NewGuid(), 2, "Alpha");
		new Favorite { UserId = user, LinkId = zeta.LinkId }.Add();
		// The repeated add keeps one row: the count of three includes the other user's favorite.
		new Favorite { UserId = user, LinkId = zeta.LinkId }.Add();
		new Favorite { UserId = user, LinkId = alpha.LinkId }.Add();
		new Favorite { UserId = Guid.NewGuid(), LinkId = Link(Guid.NewGuid(), 3, "Other").LinkId }.Add();

		UserFavorites.Instance.UserId = user;
		Assert.Equal(new[] { "Alpha", "Zeta" }, UserFavorites.Instance.RootLinks.Select(l => l.LinkText));
		Assert.Equal(3, Db.Table<Favorite>().Count());

		// Delete matches by user and link on a new instance, not the stored row.
		new Favorite { UserId = user, LinkId = zeta.LinkId }.Delete();
		Assert.Equal(new[] { "Alpha" }, UserFavorites.Instance.RootLinks.Select(l => l.LinkText));
		Assert.False(new Favorite { UserId = user, LinkId = zeta.LinkId }.Exists());
	}
}
