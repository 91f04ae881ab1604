using System.Collections.Concurrent;
using System.Net;
using System.Text.RegularExpressions;
using SQLite;
using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// The sample quiz reached from its link in the Xamarin.Forms interface, answered with one question left empty,
// reviewed and submitted; the score is kept. The first question's image opens in a popup over it.
[Collection(PhoneDroidCollection.Name)]
public sealed class QuizJobTests
{
	[Fact]
	public void AQuizIsTakenWithAnEmptyAnswerReviewedAndItsScoreKept()
	{
		using var app = new LegacyApp().Install();
		// The questionnaire pages belong to the Xamarin.Forms interface: the shipped default database turns it on.
		using (var defaults = new SQLiteConnection(Path.Combine(app.DataFolder, "LocalStorage", "databases", "Database.Welrodex.db")))
			defaults.Execute("UPDATE ApplicationSetting SET SettingValue = 'True' WHERE SettingName = 'UseXamarinFormsInterface'");
		var phone = app.Start();
		phone.WaitFor("== LinkListPage");
		phone.Menu();
		phone.Tap("Quizzes");
		phone.WaitFor("Safety quiz");
		phone.Tap("Safety quiz");
		phone.WaitFor("[Begin]");
		phone.Tap("Begin");
		Assert.Contains("Question 1 of 3", phone.WaitFor("Which extinguisher"));
		phone.WaitFor("01:5"); // its two minutes count down
		phone.Tap("quiz/extinguisher.png");
		var popup = phone.WaitFor("-- popup ImagePopUpPage").Split("-- popup ImagePopUpPage")[1];
		Assert.Contains("quiz/extinguisher.png", File.ReadAllText(new Uri(Regex.Match(popup, @"<web (\S+)>").Groups[1].Value).LocalPath));
		phone.Link("app://DismissPopUp"); // what the popup's script sends when its image is tapped
		var question = phone.Settle(3000);
		Assert.DoesNotContain("-- popup", question);
		Assert.Contains("Which extinguisher", question);
		phone.Tap("Carbon dioxide");
		phone.Tap("Next");
		phone.WaitFor("Which are protective");
		phone.Tap("Gloves");
		phone.Tap("Goggles");
		phone.Tap("Next");
		phone.WaitFor("Match each sign");
		phone.Tap("Finish");
		phone.WaitFor("** Question Incomplete");
		phone.Tap("Yes");
		var review = phone.WaitFor("== QuestionnaireAttemptReviewPage");
		Assert.Contains("Q2: \nWhich are protective equipment?\nAnswered\n", review); // each row: its place, its question, its status
		Assert.Contains("Q3: \nMatch each sign to its colour.\nUnanswered\n", review);
		phone.Tap("Submit");
		phone.WaitFor("** Assessment Incomplete");
		phone.Tap("Yes");
		Assert.Contains("[Review Exam]", phone.WaitFor("Passed: True"));

		using var content = new SQLiteConnection(Path.Combine(app.DataFolder, "LocalStorage", "WELRODEX", "dev", "default", "Databases", "welrodex.db"));
		Assert.Equal(66.67, Math.Round(content.ExecuteScalar<double>("SELECT Score FROM QuestionnaireScore WHERE QuestionnaireId = ?", "00000024-0000-0000-0000-00000000a001"), 2));
		Assert.Equal(1, content.ExecuteScalar<int>("SELECT ViewedContentIsComplete FROM ViewedContent WHERE LinkId = ?", "00000024-0000-0000-0000-00000000b001"));
	}

	// The same quiz in the web interface (UseXamarinFormsInterface off, as shipped): each link a page sends (the welcome page's Begin,
	// a question's Next, the last one's Finish) brings the next page onto the container's frame. The answers and the grading live in
	// the pages' script, which the phone doesn't run: the test sends the links and the score that script sends, with the second
	// question left empty (its number indicator moves on from it, the results script scores it 0): 2 of 3, 66%.
	// The matching question's page is the drop-down view, or the drag view once its type is "Matching - Drag".
	[Fact]
	public void AQuizInTheWebInterfaceGoesQuestionByQuestionToItsResultsAndKeepsItsScore()
	{
		var lines = new ConcurrentQueue<string>();
		using var app = new LegacyApp();
		PhoneHost.Output = lines.Enqueue;
		var phone = app.Install().Phone;
		phone.Link("link://00000024-0000-0000-0000-00000000b001");
		var container = phone.WaitFor("== QuestionnairePage: Safety quiz");
		var welcome = File.ReadAllText(Regex.Match(File.ReadAllText(new Uri(Regex.Match(container, @"<web (\S+)>").Groups[1].Value).LocalPath), "data=\"([^\"]+)\"").Groups[1].Value);
		var href = Href(welcome, "questionnaireGoButton", "targetHref").Replace("NumQuestions=x", "NumQuestions=3"); // the Begin button's script
		var questions = new List<string>();
		string page = null, matchingHref = null;
		while (!href.Contains("LoadQuestionnaireResultPage"))
		{
			(matchingHref, page) = (href, Load(href));
			questions.Add(Regex.Match(page, "<legend>([^<]+)").Groups[1].Value);
			href = Href(page, "questionnaireNextButton", "cachedHref");
		}
		Assert.Equal(["Which extinguisher is for electrical fires?", "Which are protective equipment?", "Match each sign to its colour."], questions);
		phone.Link("image://quiz/extinguisher.png?Modal=true"); // what the first question's picture sends when tapped
		var popup = phone.WaitFor("-- popup ImagePopUpPage").Split("-- popup ImagePopUpPage")[1];
		Assert.Contains("Assets/quiz/extinguisher.png", File.ReadAllText(new Uri(Regex.Match(popup, @"<web (\S+)>").Groups[1].Value).LocalPath));
		phone.Link("app://DismissPopUp");
		Assert.Contains("matchingQuestionSelect", page); // a "Matching - DropDown" question: its view of drop-downs
		using var content = new SQLiteConnection(Path.Combine(app.DataFolder, "LocalStorage", "WELRODEX", "dev", "default", "Databases", "welrodex.db"));
		content.Execute("INSERT INTO QuestionType (QuestionTypeId, QuestionTypeName) VALUES ('00000024-0000-0000-0000-00000000f004', 'Matching - Drag')");
		content.Execute("UPDATE Question SET QuestionType = '00000024-0000-0000-0000-00000000f004' WHERE QuestionId = '00000024-0000-0000-0000-000000000003'");
		Assert.Contains("matchingDraggingQuestionTable", Load(matchingHref)); // the same question as "Matching - Drag": its view of draggable items
		var before = lines.Count;
		phone.Link(href);
		var results = File.ReadAllText(LegacyApp.Wait(() => lines.Skip(before).Select(l => Regex.Match(l, @"transitionUrlOnFrame\('([^']+questionnaireResults_[^']+)'")).FirstOrDefault(m => m.Success)?.Groups[1].Value));
		Assert.Contains("var passingGrade = ", results);
		const string score = "app://SetLastActiveContentAsViewedAndRecordAssesmentScore?IsPreTest=False&QuestionnaireId=00000024-0000-0000-0000-00000000a001";
		phone.Link(score + "&AssesmentScore=33&Passed=false"); // an earlier, failed attempt: kept, the quiz not yet viewed
		phone.Settle(3000);
		Assert.Equal(0, content.ExecuteScalar<int>("SELECT COUNT(*) FROM ViewedContent WHERE LinkId = ?", "00000024-0000-0000-0000-00000000b001"));
		phone.Link(score + "&AssesmentScore=66&Passed=true");
		phone.Settle(3000);
		Assert.Equal([33.0, 66.0], content.Query<QuestionnaireScoreRow>("SELECT Score FROM QuestionnaireScore WHERE QuestionnaireId = ? ORDER BY Score", "00000024-0000-0000-0000-00000000a001").Select(r => r.Score));
		Assert.Equal(1, content.ExecuteScalar<int>("SELECT ViewedContentIsComplete FROM ViewedContent WHERE LinkId = ?", "00000024-0000-0000-0000-00000000b001"));

		// The page a link brings onto the container's frame.
		string Load(string link) => File.ReadAllText(LegacyApp.Script(lines, phone, link, "transitionUrlOnFrame"));
	}

	sealed class QuestionnaireScoreRow { public double Score { get; set; } }

	/// <summary>The link a page's button (its id) keeps in the attribute named, as its script sends it.</summary>
	static string Href(string html, string id, string attribute) =>
		WebUtility.HtmlDecode(Regex.Match(html, $"id=\"{id}\" {attribute}=\"([^\"]+)\"").Groups[1].Value);
}
