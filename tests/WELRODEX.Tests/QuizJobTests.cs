using SQLite;
using WELRODEX.PhoneDroid;
using Xunit;

namespace WELRODEX.Tests;

// Issue 24: the sample quiz reached from its link in the Xamarin.Forms interface, answered with one question left empty,
// reviewed and submitted; the score is kept.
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
		Assert.Contains("Which are protective equipment?: Answered", review);
		Assert.Contains("Match each sign to its colour.: Unanswered", review);
		phone.Tap("Submit");
		phone.WaitFor("** Assessment Incomplete");
		phone.Tap("Yes");
		Assert.Contains("[Review Exam]", phone.WaitFor("Passed: True"));

		using var content = new SQLiteConnection(Path.Combine(app.DataFolder, "LocalStorage", "WELRODEX", "dev", "default", "Databases", "welrodex.db"));
		Assert.Equal(66.67, Math.Round(content.ExecuteScalar<double>("SELECT Score FROM QuestionnaireScore WHERE QuestionnaireId = ?", "00000024-0000-0000-0000-00000000a001"), 2));
		Assert.Equal(1, content.ExecuteScalar<int>("SELECT ViewedContentIsComplete FROM ViewedContent WHERE LinkId = ?", "00000024-0000-0000-0000-00000000b001"));
	}
}
