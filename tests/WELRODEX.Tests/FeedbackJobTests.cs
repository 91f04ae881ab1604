/*
 * Drives the installed app through its phone host: a category link and a content link open the
 * feedback page, a submit without Subject is refused, and the completed submit leaves one JSON
 * ticket in the server's received helpdesk folder.
 */
using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// Feedback, from the sample's "Send feedback" link (app://LoadFeedbackPage) to a ticket the helpdesk stand-in keeps.
[Collection(PhoneDroidCollection.Name)]
public sealed class FeedbackJobTests
{
	[Fact]
	public void FeedbackWithAnEmptyRequiredFieldIsRefusedThenSentAsATicket()
	{
		using var app = new LegacyApp().Install();
		var phone = app.Phone;
		phone.Link("talraFen://FetchCategoryContent?CategoryId=c0000000-0000-0000-0000-000000000002");
		phone.Link("link://00000025-2000-0000-0000-0000000000b1");
		phone.WaitFor("== FeedbackPage");
		phone.WaitFor("Bug / Content / Suggestion"); // the helpdesk's categories
		phone.Enter("Name", "Ann Smith");
		phone.Enter("Email", "ann@example.com");
		phone.Pick("Category", "Content");
		phone.Enter("Description", "The C++ guide's second page is blank.");
		phone.Tap("Submit");
		phone.WaitFor("Please fix the errors on the form");
		phone.Tap("OK");
		// Checked before Subject is entered, so a refused submit that still reached the server
		// would fail here.
		Assert.False(Directory.Exists(Path.Combine(app.ReceivedFolder, "helpdesk")));
		phone.Enter("Subject", "Blank page");
		phone.Tap("Submit");
		Assert.DoesNotContain("[Try Again]", phone.WaitFor("== FeedbackResultsPage"));
		// Single throws unless exactly one ticket file exists, so a doubled submit also fails the
		// test.
		var ticket = File.ReadAllText(Directory.GetFiles(Path.Combine(app.ReceivedFolder, "helpdesk")).Single());
		Assert.Contains("\"subject\":\"Blank page\"", ticket);
		// The category is picked by its label but sent as the lower-case value.
		Assert.Contains("\"value\":\"content\"", ticket);
		Assert.Contains("\"email\":\"ann@example.com\"", ticket);
		Assert.Contains("The C++ guide's second page is blank.", ticket);
	}
}
