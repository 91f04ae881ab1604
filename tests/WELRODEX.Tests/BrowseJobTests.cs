using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// The main interface's browsing, each content type opened from its link, search and favorites, on the sample "Browse"
// category (welrodex.browse.sql).
[Collection(PhoneDroidCollection.Name)]
public sealed class BrowseJobTests
{
	const string Browse = "00000022-0000-0000-0000-00000000c001";
	readonly ConcurrentQueue<string> _lines = new();

	static string Link(int n) => $"link://00000022-0000-0000-0000-00000000b00{n}";

	LegacyApp Install()
	{
		var app = new LegacyApp();
		PhoneHost.Output = _lines.Enqueue;
		return app.Install();
	}

	/// <summary>Taps a link of the web view and returns the HTML of the page the app then loads into its content frame.</summary>
	string Frame(PhoneHost phone, string url) => File.ReadAllText(LegacyApp.Script(_lines, phone, url, "transitionUrlOnFrame"));

	/// <summary>Taps a link of the web view and waits for the script the app runs in answer.</summary>
	string Script(PhoneHost phone, string url, string call)
	{
		var count = _lines.Count;
		phone.Link(url);
		return Wait(() => _lines.Skip(count).LastOrDefault(l => l.StartsWith("[js]") && l.Contains(call)));
	}

	T Wait<T>(Func<T> found) => LegacyApp.Wait(found, () => "the app's last lines:\n" + string.Join("\n", _lines.TakeLast(8)));

	[Fact]
	public void ACategoryListsItsLinksAndEachContentTypeOpensFromItsLink()
	{
		using var app = Install();
		var phone = app.Phone;
		Assert.Contains("talraFen://FetchCategoryContent?CategoryId=" + Browse, File.ReadAllText(Directory.GetFiles(Path.Combine(app.DataFolder, "web")).Max()!));
		var category = Frame(phone, "talraFen://FetchCategoryContent?CategoryId=" + Browse);
		Assert.Contains($"href=\"{Link(2)}\">Field guide", category);

		phone.Link(Link(1));
		Assert.Contains("browse/links.html", phone.WaitFor("== GenericInterfacePage: Browse links"));
		var requests = PhoneHost.Requests.Count;
		phone.Link("mailto:help@example.com");
		phone.Link("tel:5550122");
		phone.Link("app://LoadAboutPage"); // outside the main interface: the about page
		Assert.Contains("App Version:", phone.WaitFor("== AboutPage"));
		phone.Back();
		phone.WaitFor("== GenericInterfacePage: Browse links");
		phone.Link("image://00000022-0000-0000-0000-00000000f003");
		phone.WaitFor("== ImageWebviewPage");
		phone.Back();
		phone.Back();
		phone.WaitFor("== MainInterfacePage");

		phone.Link(Link(2));
		phone.Link(Link(5));
		phone.Link(Link(6));
		var handed = Wait(() => PhoneHost.Requests.Count >= requests + 5 ? PhoneHost.Requests.Skip(requests).Order().ToList() : null);
		Assert.Equal(["dial tel:5550122", "dial tel:5550122", "sendto mailto:help@example.com", "view mailto:help@example.com"], handed.Where(r => !r.Contains(".pdf")));
		Assert.Matches(@"^view content://.*/eDIVOWorkingPdf\.pdf \(application/pdf\)$", Assert.Single(handed, r => r.Contains(".pdf")));

		phone.Link(Link(3));
		var image = phone.WaitFor("== ImageWebviewPage: Unit badge");
		Assert.Contains("browse/badge.png", File.ReadAllText(new Uri(Regex.Match(image, @"<web (\S+)>").Groups[1].Value).LocalPath));
		phone.Back();
		phone.WaitFor("== MainInterfacePage");
		phone.Link(Link(4));
		var video = phone.WaitFor("== VideoPage: Training clip");
		Assert.Contains("browse/clip.mp4", File.ReadAllText(new Uri(Regex.Match(video, @"<web (\S+)>").Groups[1].Value).LocalPath));

		// The playing video's script logs where it is (the video tracks its time): reopened, it offers to continue; 0 near its end clears it.
		foreach (var (timestamp, resumes) in new[] { ("12.5", "true"), ("0", "false") })
		{
			phone.Link("app://LogVideoPlayTime?VideoId=00000022-0000-0000-0000-00000000f004&TargetTimestamp=" + timestamp);
			phone.Settle(1000);
			phone.Back();
			phone.WaitFor("== MainInterfacePage");
			phone.Link(Link(4));
			video = phone.WaitFor("== VideoPage: Training clip");
			Assert.Contains("var promptsContinuationAtStart = true && " + resumes + ";", File.ReadAllText(new Uri(Regex.Match(video, @"<web (\S+)>").Groups[1].Value).LocalPath));
			if (resumes == "true")
			{
				// The HTML leaves the offer to the page: continuing plays from the kept time.
				phone.WaitFor("** Continue from last placed watched?");
				var count = _lines.Count;
				phone.Tap("Continue Watching");
				Wait(() => _lines.Skip(count).Any(l => l.Contains("continueWatchingVideo('12.5')")));
			}
		}

		// A tablet's main view asks for the first category's top content once loaded: the sample's first link opens.
		phone.Back();
		phone.WaitFor("== MainInterfacePage");
		phone.Link("talraFen://LoadFirstCategoryTopContent");
		phone.WaitFor("== GenericInterfacePage: Welcome");
	}

	[Fact]
	public void AnInterfaceLinkOpensItsContentDatabaseOrItsServersConfigurationAndTheBackButtonReturns()
	{
		using var app = Install();
		var phone = app.Phone;
		string Web() => Regex.Match(phone.Show(), @"<web (\S+)>").Groups[1].Value;
		var main = Web();
		// Out of the unit by its Back link, then by the back button (its page hands the press to the web view).
		foreach (var back in new[] { "talraFen://PopCurrentInterface", "talraFen://DoNativeBackButton" })
		{
			phone.Link(Link(8));
			var unit = Wait(() => Web() is var file && file != main && file.EndsWith(".html") ? File.ReadAllText(file) : null);
			Assert.Contains("Unit Handbook", unit);
			Assert.Contains("href=\"talraFen://PopCurrentInterface\"", unit);
			Assert.DoesNotContain("CategoryId=" + Browse, unit);
			phone.Settle(5000);
			Assert.Contains(">Morning drill", Frame(phone, "talraFen://FetchCategoryContent?CategoryId=00000022-2000-0000-0000-00000000c001"));

			phone.Link(back);
			phone.Settle(5000);
			Assert.Contains($"href=\"{Link(2)}\">Field guide", Frame(phone, "talraFen://FetchCategoryContent?CategoryId=" + Browse));
		}

		// An interface whose source is a configuration of the server: downloaded, booted and shown.
		main = Web();
		phone.Link(Link(9));
		Assert.Contains("Second Configuration", Wait(() => Web() is var file && file != main && file.EndsWith(".html") ? File.ReadAllText(file) : null));
	}

	[Fact]
	public void AnEmcmsLinkInAPageDownloadsTheServersDocumentAndPreviewsItForSharing()
	{
		using var app = Install();
		var phone = app.Phone;
		phone.Link(Link(1));
		phone.WaitFor("== GenericInterfacePage: Browse links");
		phone.Link("emcms://content/WELRODEX/dev/handbook.pdf");
		Assert.Contains("Download Field handbook (591 B)?", phone.WaitFor("[OK] [Cancel]"));
		phone.Tap("OK");
		phone.WaitFor("== PDFPreviewPage: Field handbook");
		var requests = PhoneHost.Requests.Count;
		phone.Tap("Share");
		Assert.Matches(@"^send \(application/pdf\) stream=content://.*/WELRODEX/dev/handbook\.pdf$", Wait(() => PhoneHost.Requests.Skip(requests).FirstOrDefault()));
	}

	[Fact]
	public void ASearchListsTheMatchingLinksAndAnEmptySearchNone()
	{
		using var app = Install();
		var found = Frame(app.Phone, "talraFen://LoadSearchPage?Query=guide&FilterResults=false");
		Assert.Contains($"href=\"{Link(2)}\">Field guide", found);
		Assert.DoesNotContain("Unit badge", found);
		var none = Frame(app.Phone, "talraFen://LoadSearchPage?Query=&FilterResults=false");
		Assert.Contains("No results found", none);
		Assert.DoesNotContain("link://", none);
	}

	[Fact]
	public void TwoFavoritesAddedAndOneRemovedLeaveOneThatARestartKeeps()
	{
		using var app = Install();
		var phone = app.Phone;
		// The category page's stars and the favorites list's remove buttons (the sample's EnableFavorites).
		Assert.Contains("href=\"app://SaveContentToFavorites?LinkId=00000022-0000-0000-0000-00000000b002\"", Frame(phone, "talraFen://FetchCategoryContent?CategoryId=" + Browse));
		Script(phone, "app://SaveContentToFavorites?LinkId=00000022-0000-0000-0000-00000000b002", "SetActiveFavorites(");
		Script(phone, "app://SaveContentToFavorites?LinkId=00000022-0000-0000-0000-00000000b003", "SetActiveFavorites(");
		Assert.Contains("href=\"app://RemoveContentFromFavorites?LinkId=00000022-0000-0000-0000-00000000b002\"", Frame(phone, "talraFen://ShowFavorites"));
		Assert.Contains("('#favButton_00000022-0000-0000-0000-00000000b003::')",
			Script(phone, "app://RemoveContentFromFavorites?LinkId=00000022-0000-0000-0000-00000000b002", "SetActiveFavorites("));
		var favorites = Frame(phone, "talraFen://ShowFavorites");
		Assert.Contains($"href=\"{Link(3)}\">Unit badge", favorites);
		Assert.DoesNotContain("Field guide", favorites);

		app.Start().WaitFor("== MainInterfacePage");
		app.Phone.Settle(5000);
		app.Phone.Link(Link(7));
		var page = app.Phone.WaitFor("== FavoritesPage: Favorites");
		Assert.Contains("Unit badge", page);
		Assert.DoesNotContain("Field guide", page);
	}
}
