/*
 * Drives the sample quiz end to end through a simulated phone. Each test installs a fresh App,
 * opens the quiz with Begin, answers by tapping or picking, and waits for the rendered text. It
 * then checks scores, the attempt review, the viewed-content record or a resumed attempt. Begin,
 * Next and Submit share the App's Phone and depend on order: Begin leaves the first question on
 * screen, Next moves to the following question, and Submit expects an answer to be chosen.
 * Assertions match the phone's text rendering, where "( )" and "(x)" mark choices and lines
 * starting "==" or "**" mark pages and dialogs.
 */
using Microsoft.Extensions.DependencyInjection;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Xunit;
using static Welrodex.Tests.App;

namespace Welrodex.Tests;

// Questionnaires and quizzes (sample.quiz.sql: the "Sample Quiz" of the "Quizzes" category, a single
// choice, a multiple choice, a matching and a true or false question; 75% passes; the "Quiz Scores" link).
[Collection(PhoneCollection.Name)]
public sealed class QuizJobTests
{
	/// <summary>
	/// Identifies the quiz row, both for reading its stored scores and for the UPDATE that shortens
	/// its time limit.
	/// </summary>
	static readonly Guid Quiz = new("000000c1-0010-0000-0000-000000000001");
	/// <summary>
	/// Identifies the quiz's menu link. The tests expect a viewed-content record for this link
	/// after the 100% attempt and none after the 25% one.
	/// </summary>
	static readonly Guid QuizLink = new("000000c1-0003-0000-0000-000000000001");

	[Fact]
	public void AQuizAnsweredRightThroughItsReviewIsScoredPassedAndListedOnTheScoresPage()
	{
		// Begin returns the same app, so the using statement still disposes it.
		using var app = Begin(new App().Install());
		app.Phone.Tap("( ) in Venus");
		Submit(app, "Answer submitted.\nNot quite. Please try again.\n[Try Again]");
		// Trying again lets the first question be answered once more, and the corrected answer
		// counts: the summary below reports 4 of 4.
		app.Phone.Tap("Try Again");
		app.Phone.WaitFor("Submit your answer when ready.");
		app.Phone.Tap("( ) in Mars");
		Submit(app, "Answer submitted.\nCorrect! Mars looks red.");
		Next(app, "Which of these numbers are even?", "Select all answers that apply.");
		app.Phone.Tap("( ) in Two");
		app.Phone.Tap("( ) in Four");
		Submit(app, "Answer submitted.\nCorrect! 2 and 4 are even.");
		Next(app, "Match each country to its capital.", "Pick the match of each item.");
		// Pick sets the choice for one row of the matching question, here the capital for each
		// country.
		app.Phone.Pick("France", "Paris");
		app.Phone.Pick("Japan", "Tokyo");
		app.Phone.Pick("Kenya", "Nairobi");
		Submit(app, "Answer submitted.\nCorrect! All three match.");
		Next(app, "water boils at 100 °C", "Select one answer.");
		app.Phone.Tap("( ) in True");
		Submit(app, "Answer submitted.\nCorrect! It is true.");

		// The check icon opens the attempt review, which lists every question's state. Tapping the
		// check again on the review ends the attempt.
		app.Phone.Tap("image BiCheck2All");
		Assert.Contains("Q3: \nAnswered\nMatch each country", app.Phone.WaitFor("== QuestionnaireAttemptReviewPage"));
		app.Phone.Tap("BiCheck2All");
		Assert.Contains("Summary\n100%\n4 of 4 questions answered correctly\n", app.Phone.WaitFor("== QuestionnairePage: Sample Quiz\nSummary"));
		// The viewed-content record shows up only after the attempt has ended, so the test polls
		// instead of asserting once.
		WaitUntil(() => app.Phone.Services.GetRequiredService<IViewedContentService>().GetViewedContentForLink(new Link { LinkId = QuizLink }).Result != null);

		app.Phone.Menu();
		app.Phone.Tap("Quiz Scores");
		// The scores page lists the overall score and then each quiz with its own score.
		Assert.Contains("== OverallExamScorePage", app.Phone.WaitFor("Overall Exam Score\n100%\nSample Quiz\n100%\n"));
	}

	[Fact]
	public void AnUnansweredQuestionIsSubmittedOnlyAfterTheUserAgreesAndCountsAsWrongSoTheQuizFails()
	{
		using var app = Begin(new App().Install());
		// Submitting with no choice first raises a confirmation dialog. No returns to the question
		// with its submit button still there, and Yes submits it as a wrong answer.
		app.Phone.Tap("Submit Answer");
		app.Phone.WaitFor("** Question Incomplete");
		app.Phone.Tap("No");
		Assert.Contains("Select one answer.\n[Submit Answer]\n", app.Phone.WaitFor("Select one answer."));
		app.Phone.Tap("Submit Answer");
		app.Phone.WaitFor("** Question Incomplete");
		app.Phone.Tap("Yes");
		app.Phone.WaitFor("Select one answer.\nNot quite. Please try again.\n[Try Again]");

		// The Question picker jumps straight to question 4, so questions 2 and 3 are never shown.
		app.Phone.Pick("Question", "4");
		app.Phone.WaitFor("water boils at 100 °C");
		app.Phone.WaitFor("[image BiCheck2All]");
		app.Phone.Tap("( ) in True");
		app.Phone.Tap("image BiCheck2All");
		// Q2 and Q3 (the matching question) were never opened
		Assert.Contains("Q3: \nUnanswered\nMatch each country", app.Phone.WaitFor("== QuestionnaireAttemptReviewPage"));
		app.Phone.Tap("BiCheck2All");
		// Ending with unanswered questions asks again. With only question 4 right, the score is 1
		// of 4, or 25%.
		app.Phone.WaitFor("** Assessment Incomplete");
		app.Phone.Tap("Yes");
		Assert.Contains("Summary\n25%\n1 of 4 questions answered correctly\n", app.Phone.WaitFor("== QuestionnairePage: Sample Quiz\nSummary"));
		// Exactly one score is stored for this quiz, as a float percentage.
		Assert.Equal([25f], app.Phone.Services.GetRequiredService<IQuestionnaireScoreService>().GetAllScoresForQuestionnaireAsync(Quiz).Result.Select(s => s.Score));
		Assert.Null(app.Phone.Services.GetRequiredService<IViewedContentService>().GetViewedContentForLink(new Link { LinkId = QuizLink }).Result);
	}

	[Fact]
	public void AnExitedAttemptIsSavedAndResumesWithItsAnswersAndItsSubmittedQuestionsLocked()
	{
		using var app = Begin(new App().Install());
		app.Phone.Tap("( ) in Mars");
		Submit(app, "Answer submitted.\nCorrect! Mars looks red.");
		Next(app, "Which of these numbers are even?", "Select all answers that apply.");
		app.Phone.Tap("( ) in Two");
		// The X icon leaves the attempt through two dialogs: confirming the exit, then choosing to
		// save.
		app.Phone.Tap("image BiXLg");
		app.Phone.WaitFor("** Exit");
		app.Phone.Tap("Yes");
		app.Phone.WaitFor("** Save Attempt");
		app.Phone.Tap("Yes");
		app.Phone.WaitFor("quiz/instructions.html");

		// Beginning again finds the saved attempt and offers to resume it.
		app.Phone.Link("app://BeginQuestionnaire");
		app.Phone.WaitFor("** Resume Attempt");
		app.Phone.Tap("Yes");
		// The unsubmitted choice on question 2 comes back selected.
		Assert.Contains("(x)\nTwo\n( )\nThree\n", app.Phone.WaitFor("Submit your answers when ready."));
		// Going back to question 1 shows its submitted answer and feedback, with no submit button
		// because it is locked.
		app.Phone.Tap("image BiChevronLeft");
		var first = app.Phone.WaitFor("Answer submitted.\nCorrect! Mars looks red.");
		Assert.Contains("(x)\nMars\n( )\nJupiter\nAnswer submitted.\nCorrect! Mars looks red.\n", first);
		Assert.DoesNotContain("[Submit Answer]", first);
	}

	[Fact]
	public void WhenTheQuizsTimeRunsOutTheAttemptEndsAsItStands()
	{
		// Install runs without Begin so the database change below lands before the quiz is opened.
		using var app = new App().Install();
		app.Phone.Services.GetRequiredService<IContentDatabaseAccessService>().GetAsyncConnection().Result
			.ExecuteAsync("UPDATE Questionnaire SET QuestionnaireTimeToAnswer = ? WHERE QuestionnaireId = ?", 8, Quiz.ToString()).Wait();
		Begin(app);
		app.Phone.Tap("( ) in Mars");
		Submit(app, "Answer submitted.\nCorrect! Mars looks red.");
		app.Phone.WaitFor("** Time's Up");
		app.Phone.Tap("OK");
		// Only the one submitted answer counts: 1 correct out of 4 gives 25%.
		Assert.Contains("Summary\n25%\n1 of 4 questions answered correctly\n", app.Phone.WaitFor("== QuestionnairePage: Sample Quiz\nSummary"));
	}

	/// <summary>Opens the sample quiz from the menu and begins it from its instructions page.</summary>
	static App Begin(App app)
	{
		// Each step waits for its text before tapping, so the tap finds an element that is already
		// rendered.
		app.Phone.Menu();
		app.Phone.WaitFor("Quizzes");
		app.Phone.Tap("Quizzes");
		app.Phone.WaitFor("Sample Quiz");
		app.Phone.Tap("Sample Quiz");
		app.Phone.WaitFor("quiz/instructions.html");
		app.Phone.Link("app://BeginQuestionnaire");
		app.Phone.WaitFor("Which planet is known as the Red Planet?");
		app.Phone.WaitFor("Select one answer.");
		return app;
	}

	/// <summary>Submits the shown question; waits for its hint and feedback.</summary>
	static void Submit(App app, string shown)
	{
		Thread.Sleep(1000); // as a user reads the page: the last answer's own saving is done
		app.Phone.Tap("Submit Answer");
		// The expected text includes the feedback, so this wait confirms the submission was
		// processed.
		app.Phone.WaitFor(shown);
	}

	/// <summary>Goes on to the next question; waits for its text and hint.</summary>
	static void Next(App app, string question, string hint)
	{
		// Waiting for both the question and its hint makes sure the next page has fully rendered.
		app.Phone.Tap("image BiChevronRight");
		app.Phone.WaitFor(question);
		app.Phone.WaitFor(hint);
	}
}
