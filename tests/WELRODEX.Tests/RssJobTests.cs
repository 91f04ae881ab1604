using SQLite;
using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// RSS. The sample's "News" link (an RSSFeed row) names the content server's own feed rss/news.xml.
[Collection(PhoneDroidCollection.Name)]
public sealed class RssJobTests
{
	[Fact]
	public void TheNewsFeedIsDownloadedItsItemsListedAndOneOpened()
	{
		using var app = new LegacyApp().Install();
		var phone = app.Phone;
		phone.Link("talraFen://FetchCategoryContent?CategoryId=00000025-1000-0000-0000-0000000000c1");
		phone.Link("link://00000025-1000-0000-0000-0000000000b2");
		phone.WaitFor("== RSSFeedPage: News");
		var shown = phone.WaitFor("Help desk hours\nMon, 01 Apr 2024 12:00:00 GMT\nThe help desk answers from 8 to 17 on weekdays.\n");
		// Each item: its enclosure's image, title, byline and its description without tags.
		Assert.Contains("<image Uri: https://news.example.org/2024/05/reference-pages.jpg>\nNew reference pages added\nContent Team | Tue, 14 May 2024 09:00:00 GMT\nTwo new reference pages are in the menu.\n", shown);
		Assert.DoesNotContain("**", shown);

		// On Android an item opens in the browser.
		var requests = PhoneHost.Requests.Count;
		phone.Tap("Help desk hours");
		phone.Settle(2000);
		Assert.Equal(["view https://news.example.org/2024/04/help-desk-hours"], PhoneHost.Requests.Skip(requests));

		// A feed the server doesn't have: the main interface's script is told the app's message.
		var scripts = new System.Collections.Concurrent.ConcurrentQueue<string>();
		PhoneHost.Output = line => { if (line.StartsWith("[js] ")) scripts.Enqueue(line); };
		phone.Back();
		phone.WaitFor("== MainInterfacePage");
		using (var content = new SQLiteConnection(Path.Combine(app.DataFolder, "LocalStorage", "WELRODEX", "dev", "default", "Databases", "welrodex.db")))
			Assert.Equal(1, content.Execute("UPDATE RSSFeed SET RSSFeedLink = replace(RSSFeedLink, 'news.xml', 'missing.xml')"));
		phone.Link("link://00000025-1000-0000-0000-0000000000b2");
		LegacyApp.Wait(() => scripts.Any(l => l.Contains("There was an error returning data from the RSS feed, please try again later")), () => string.Join("\n", scripts));
		Assert.StartsWith("== MainInterfacePage", phone.Settle(100));
	}
}
