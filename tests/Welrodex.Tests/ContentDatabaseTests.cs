/*
 * Sets up an installed sample package for testing the content database services. InstalledSample
 * copies the sample package's files from the fixture's bucket into the app data folder, builds its
 * database from sample.sql, and boots it. xUnit creates one InstalledSample for
 * ContentDatabaseTests through IClassFixture, so all its tests share one database and services
 * come from phone.Get. The favorites test toggles its link back, while viewed content stays
 * recorded for later tests. UrlUtilityTests need no fixture.
 */
using Microsoft.Maui.Storage;
using Welrodex.ContentServer;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Utilities;
using Xunit;

namespace Welrodex.Tests;

/// <summary>
/// The sample package laid out as the installer leaves it (its .sql run into its database), and booted.
/// </summary>
public sealed class InstalledSample : PhoneFixture
{
	public InstalledSample()
	{
		// The source is the bucket folder named after the sample's file key plus ".d".
		var source = Path.Combine(DataFolder, "bucket", SampleFileKey + ".d");
		// The target is the file key without its extension, under the app data folder.
		var target = Path.Combine(FileSystem.Current.AppDataDirectory, Path.ChangeExtension(SampleFileKey, null));
		foreach (var file in Directory.EnumerateFiles(source, "*", SearchOption.AllDirectories))
		{
			var copy = Path.Combine(target, Path.GetRelativePath(source, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			// Only sample.sql is turned into a .db next to where it would be copied. Other .sql
			// files are skipped, and every other file is copied under the same relative path.
			if (Path.GetFileName(file) == "sample.sql")
				Program.BuildDatabase(file, Path.ChangeExtension(copy, ".db"));
			else if (!file.EndsWith(".sql"))
				File.Copy(file, copy);
		}

		// Boots only once every file is in place.
		BootSample();
	}
}

// The content database's jobs, on the sample database opened through ContentDatabaseAccessService.
[Collection(PhoneCollection.Name)]
public sealed class ContentDatabaseTests(InstalledSample phone) : IClassFixture<InstalledSample>
{
	static readonly Guid Welcome = new("00000003-0000-0000-0000-000000000001");
	static readonly Guid HelpDesk = new("00000003-0000-0000-0000-000000000004");
	static readonly Guid EmailSupport = new("00000003-0000-0000-0000-000000000005");
	static readonly Guid CallSupport = new("00000003-0000-0000-0000-000000000006");
	static readonly Guid Search = new("00000003-0000-0000-0000-000000000007");
	static readonly Guid Contact = new("00000002-0000-0000-0000-000000000002");

	ILinkService Links => phone.Get<ILinkService>();

	[Fact]
	public async Task CategoriesListTheirLinksInOrder()
	{
		var categories = await phone.Get<ICategoryService>().GetAsync();

		// Only the first two categories are checked, together with the order of the first
		// category's root links and their content types.
		Assert.Equal(["Getting Started", "Contact"], categories.Select(c => c.CategoryTitle).Take(2));
		Assert.Equal(["Welcome:PAGE", "Sample Picture:IMAGE", "User Guide:DOCUMENT"],
			categories[0].RootLinks.Select(l => $"{l.LinkText}:{l.LinkContentType}"));

		var helpDesk = await Links.GetLinksByParentIdAsync(categories[1].RootLinks[0].LinkId);
		// Email Support has an empty subtitle, which is why its string ends in a colon.
		Assert.Equal(["Email Support:EMAIL:", "Call Support:PHONE:+18005550199"],
			helpDesk.Select(l => $"{l.LinkText}:{l.LinkContentType}:{l.LinkSubtitle}"));
	}

	[Fact]
	public async Task SearchMatchesTextAndSubtitleButNotExcludedLinks()
	{
		// The lowercase query still finds both links, and the results come back in this order.
		Assert.Equal(["Call Support", "Email Support"], (await Links.SearchAsync("support")).Select(l => l.LinkText));
		// "pdf" finds User Guide even though its text does not contain it.
		Assert.Equal(["User Guide"], (await Links.SearchAsync("pdf")).Select(l => l.LinkText));
		// A link excluded from search is not found even by its own text. A query with an
		// apostrophe returns an empty result.
		Assert.Empty(await Links.SearchAsync("Search"));
		Assert.Empty(await Links.SearchAsync("it's"));
	}

	[Fact]
	public async Task FavoriteTogglesOnAndOff()
	{
		var favorites = phone.Get<IFavoriteService>();

		// Toggling returns the new state: true when the link became a favorite. The second toggle
		// returns false and leaves no favorite behind.
		Assert.True(await favorites.ToggleFavoriteAsync(Welcome));
		Assert.Equal(["Welcome"], (await favorites.GetAllFavoriteLinksAsync()).Select(l => l.LinkText));
		Assert.True((await Links.GetLinkAsync(Welcome)).IsFavorite);

		Assert.False(await favorites.ToggleFavoriteAsync(Welcome));
		Assert.Empty(await favorites.GetAllFavoriteLinksAsync());
	}

	[Fact]
	public async Task ViewingPassesCompletionUpToParentLinkAndCategory()
	{
		var viewed = phone.Get<IViewedContentService>();
		// Marks a link complete, then passes that completion up to its parent link and category.
		async Task View(Guid linkId)
		{
			await viewed.AddOrUpdateViewedContentAsync(new ViewedContent { LinkId = linkId, ViewedContentIsComplete = true, DateCompleted = DateTime.UtcNow });
			await Links.UpdateViewedStatusForParentsAsync(await Links.GetLinkAsync(linkId), viewed, phone.Get<ICategoryService>());
		}
		var helpDesk = await Links.GetLinkAsync(HelpDesk);
		var contact = new Category { CategoryId = Contact };

		await View(EmailSupport);
		// One of the parent's two children is complete, so the parent is InProgress.
		Assert.Equal(ViewedContentStatus.InProgress, await viewed.GetLinkViewedStatus(helpDesk));

		await View(CallSupport);
		Assert.Equal(ViewedContentStatus.Completed, await viewed.GetLinkViewedStatus(helpDesk));
		// The parent is now Completed, but the category is not, because another of its links is
		// unviewed.
		Assert.False((await viewed.GetViewedContentForCategory(contact)).ViewedContentIsComplete);

		await View(Search);
		Assert.True((await viewed.GetViewedContentForCategory(contact)).ViewedContentIsComplete);
	}
}

// The links a page or a command hands the app.
public sealed class UrlUtilityTests
{
	[Fact]
	public void AppUrlGivesProtocolActionAndDecodedParameters()
	{
		// A parameter with no value gives an empty string, and + decodes to a space like %20.
		var url = new UrlActionParserUtility("app://LoadSearchPage?Query=fire%20safety&Flag&Query2=a+b");

		Assert.Equal(("app", "LoadSearchPage", "app://LoadSearchPage"), (url.RequestedProtocol, url.Action, url.CleanUrl));
		Assert.Equal(("fire safety", "", "a b"), (url.GetParameterValue("Query"), url.GetParameterValue("Flag"), url.GetParameterValue("Query2")));
		// A missing parameter returns the default that was passed in.
		Assert.Equal("none", url.GetParameterValue("Missing", "none"));
	}

	[Theory]
	[InlineData("mailto:help.desk@mail.example", "mailto", "help.desk@mail.example")]
	[InlineData("html/welcome.html", null, null)]
	public void UrlWithoutSlashesOrProtocol(string text, string protocol, string action)
	{
		// Without //, a mailto text still yields its protocol, with the address as the action; a
		// relative path yields neither.
		var url = new UrlActionParserUtility(text);

		Assert.Equal((protocol, action), (url.RequestedProtocol, url.Action));
		Assert.Empty(url.Parameters);
	}

	[Theory]
	[InlineData("emcms://content.example/YOUR_REST_APP_ID/7_0/User%20Guide.pdf", "YOUR_REST_APP_ID/7_0/User Guide.pdf")]
	[InlineData("https://content.example/YOUR_REST_APP_ID/7_0/guide.pdf", "")]
	public void OnlyContentSystemUrlsHaveAnS3Key(string url, string key) =>
		Assert.Equal(key, UrlToS3KeyUtility.UrlToS3Key(url));
}
