/*
 * Builds a three-question questionnaire directly in the test content database, reachable from a
 * category link through a Content row and a ContentLink, then runs two QuestionnaireAttempt
 * objects against it. Answer ticks choices through each question page's tap recognizers and saves
 * the attempt state, so scores come from the same view code a user touches; GradeAndProcess then
 * records the score and link status, read back through ViewedContentLib and QuestionnaireScoreLib.
 */
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Forms;
using WELRODEX.Forms.Components;
using WELRODEX.Installation;
using Xamarin.Forms;
using Xunit;
using static WELRODEX.Tests.ContentDatabase;

namespace WELRODEX.Tests;

// A questionnaire attempt is scored from the choices ticked on its question pages; grading records the score and a
// pass marks the questionnaire's link complete.
[Collection(ContentDatabaseCollection.Name)]
public sealed class QuestionnaireTests
{
	[Fact]
	public async Task AnAttemptScoresItsCorrectlyAnsweredQuestionsAndOnlyAPassCompletesTheQuestionnairesLink()
	{
		using var db = new ContentDatabase();
		App.installer = new LocalAppInstaller();
		// Randomizing is off so each indexer position stays the same question in both attempts;
		// passing score 60 out of 100.
		var questionnaire = new Questionnaire { QuestionnaireId = Guid.NewGuid(), QuestionnaireName = "Quiz", QuestionnaireMaxQuestions = 10, QuestionnairePassingScore = 60,
			QuestionnaireRandomizeQuestions = "false", QuestionnaireRandomizeAnswers = "false" };
		Db.Insert(questionnaire);
		AddQuestion(questionnaire, "Multiple Choice - Single", "B");
		AddQuestion(questionnaire, "Multiple Choice - Single", "B");
		AddQuestion(questionnaire, "Multiple Choice - Multiple", "A;C");
		var category = new Category { CategoryId = Guid.NewGuid(), CategoryTitle = "Course" };
		Db.Insert(category);
		var link = Link(category.CategoryId, 1, "Final exam");
		var content = new Content { ContentId = Guid.NewGuid(), TargetId = questionnaire.QuestionnaireId, ContentType = "Questionnaire" };
		Db.Insert(content);
		Db.Insert(new ContentLink { ContentLinkId = Guid.NewGuid(), LinkId = link.LinkId, ContentId = content.ContentId });

		var failed = new QuestionnaireAttempt(questionnaire);
		await Answer(failed[0], "B");
		await Answer(failed[1], "A");
		// One of three right: 100 / 3 is 33.33, below 60; the 0.01 precision absorbs the repeating
		// decimal.
		Assert.Equal(100.0 / 3, failed.Score, 0.01);
		Assert.False(failed.Passed);
		Assert.False(failed.IsComplete);
		Assert.Equal("Unanswered", failed[2].AttemptReviewCellStatusLabel);
		await failed.GradeAndProcess();
		// A failed grade leaves the link NotViewed.
		Assert.Equal(ViewedContentStatus.NotViewed, ViewedContentLib.GetLinkViewedStatus(link));

		var passed = new QuestionnaireAttempt(questionnaire);
		// Ticking A then B on a single-choice question still counts as right (two of three below),
		// so the later tap replaces the earlier.
		await Answer(passed[0], "A", "B");
		await Answer(passed[1], "B");
		await Answer(passed[2], "A");
		Assert.Equal(200.0 / 3, passed.Score, 0.01);
		// Adding C completes the A;C set and lifts the score to 100; with only A the question
		// counted as wrong.
		await Answer(passed[2], "C");
		Assert.True(passed.IsComplete);
		Assert.Equal(100, passed.Score);
		Assert.True(passed.Passed);
		await passed.GradeAndProcess();
		Assert.Equal(ViewedContentStatus.Complete, ViewedContentLib.GetLinkViewedStatus(link));
		var scores = QuestionnaireScoreLib.GetAllScoresForQuestionnaire(questionnaire.QuestionnaireId);
		// Both gradings are kept: the failed 33.33 stays beside the 100.
		Assert.Equal(new[] { 33.33, 100 }, scores.Select(s => Math.Round(s.Score, 2)).Order());
	}

	/// <summary>
	/// Each question gets its own QuestionType row; the MultipleChoiceQuestion shares the
	/// question's id and holds the correct letters, several joined by ';'.
	/// </summary>
	static void AddQuestion(Questionnaire questionnaire, string type, string correct)
	{
		var questionType = new QuestionType { QuestionTypeId = Guid.NewGuid(), QuestionTypeName = type };
		var question = new Question { QuestionId = Guid.NewGuid(), QuestionType = questionType.QuestionTypeId, QuestionQuestionnaireId = questionnaire.QuestionnaireId };
		Db.Insert(questionType);
		Db.Insert(question);
		Db.Insert(new MultipleChoiceQuestion { MultipleChoiceQuestionId = question.QuestionId, MultipleChoiceQuestionCorrectAnswer = correct,
			MultipleChoiceQuestionAnswerA = "first", MultipleChoiceQuestionAnswerB = "second", MultipleChoiceQuestionAnswerC = "third" });
	}

	// Taps the choices of the question's page as a user would; each tap saves the attempt's state in the background.
	static async Task Answer(Question question, params string[] letters)
	{
		foreach (var letter in letters)
		{
			var choice = Elements(question.Page).OfType<CheckChoiceView>().Single(c => c.LetterValue == letter);
			((TapGestureRecognizer)choice.GestureRecognizers[0]).SendTapped(choice);
		}
		// Gives the background saves started by the taps time to run before the explicit save.
		await Task.Delay(100);
		await question.CurrentAttempt.State.Save(false);
	}

	/// <summary>
	/// Walks LogicalChildren depth first, each child listed before its descendants; Distinct drops
	/// any element reached twice.
	/// </summary>
	static IEnumerable<Element> Elements(Element element) =>
		((IElementController)element).LogicalChildren.SelectMany(child => Elements(child).Prepend(child)).Distinct();
}
