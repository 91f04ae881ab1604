/*
 * Models one quiz as a SQLite row and as a clickable item that opens the quiz screen.
 * Configuration comes from the stored columns, and several switches are kept as text and read as
 * booleans. Questions are loaded once and kept on the instance: either CacheQuestions loads them
 * asynchronously, or the Questions getter loads them synchronously on first access. Attempt limits
 * and completion state are worked out from stored scores and attempt states. OnClick first warms
 * that cache and marks the item incomplete, then opens either a Xamarin.Forms welcome page or an
 * HTML page written to local storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Abstractions;
using WELRODEX.Data.Lib;
using WELRODEX.Extensions;
using WELRODEX.Forms;
using WELRODEX.Forms.Pages;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebViews;
using WELRODEX.WebViews.RazorViews;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;

namespace WELRODEX.Data.Models
{
	/// <summary>
	/// With opt-in serialization, only members marked JsonProperty reach JSON, which here is just
	/// QuestionnaireId.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Questionnaire : WelrodexClickListener 
	{
		public enum CompletionState
		{
			NotStarted,
			Incomplete,
			Fail,
			Success
		}

		[SQLite.PrimaryKey, JsonProperty]
		public Guid QuestionnaireId { get; set; }
		public string QuestionnaireName { get; set; }
		public string QuestionnaireRestrictAccess { get; set; }
		public string QuestionnaireAllowSetNumberQuestions { get; set; }
		public int QuestionnaireMinQuestions { get; set; }
		public int QuestionnaireMaxQuestions { get; set; }
		public string QuestionnaireRandomizeQuestions { get; set; }
		public string QuestionnaireRandomizeAnswers { get; set; }
		public float QuestionnairePassingScore { get; set; }
		public bool QuestionnaireIsPreTest { get; set; }
		public bool QuestionnaireIsPostTest { get; set; }
		public bool QuestionnaireProvideFeedback { get; set; }
		public bool QuestionnaireEnableMissedQuestionsReport { get; set; }
		public int QuestionnaireMaxFails { get; set; }
		public string QuestionnaireInstructionsLocation { get; set; }
		public bool QuestionnairePreventBackwardNavigation { get; set; }
		public string QuestionnaireBeginButtonText { get; set; }
		public bool QuestionnaireHasBeginButton { get; set; }
		public bool QuestionnaireAllowHomeNavigationOnResults { get; set; }
		public int QuestionnaireTimeToAnswer { get; set; }
		public bool QuestionnaireEnableAttemptReview { get; set; }

		public int TotalNumberOfQuestions { get { return Questions.Count; } }
		/// <summary>
		/// The text is compared in lower case with "true", so "True" and "TRUE" give true and any
		/// other text gives false; the stored string must not be null. The three properties below
		/// read their columns the same way.
		/// </summary>
		public bool RandomQuestions { get { return QuestionnaireRandomizeQuestions.ToLower()=="true"; } }
		public bool RandomAnswers { get { return QuestionnaireRandomizeAnswers.ToLower()=="true"; } }

		public bool RestrictAccess { get { return QuestionnaireRestrictAccess.ToLower()=="true"; } }
		public bool AllowSetNumberQuestions { get { return QuestionnaireAllowSetNumberQuestions.ToLower()=="true"; } }

		/// <summary>
		/// Reading this loads Questions if needed; a configured maximum of 20 with 12 stored
		/// questions gives 12.
		/// </summary>
		public int MaxQuestionNumber { get { return Math.Min (QuestionnaireMaxQuestions, Questions.Count); } }
		/// <summary>
		/// The result is never below 1: a configured minimum of 5 gives 5, and 0 gives 1; it stays
		/// below MaxQuestionNumber, as the slider that takes both needs.
		/// </summary>
		public int MinQuestionNumber { get { return Math.Min (Math.Max (QuestionnaireMinQuestions, 1), MaxQuestionNumber - 1); } }
		public bool HasQuestions { get { return TotalNumberOfQuestions > 0; } }
		public string BeginButtonText { get { return string.IsNullOrEmpty (QuestionnaireBeginButtonText) ? "Begin" : QuestionnaireBeginButtonText; } }

		/// <summary>
		/// Without HTML instructions the button always shows; with them, the stored flag decides.
		/// </summary>
		public bool HasBeginButton { get { return !HasHtmlInstructions || QuestionnaireHasBeginButton; } }

		public bool HasNavToCourseMenuButton {  get { return QuestionnaireAllowHomeNavigationOnResults; } }

		public bool ReviewExamButtonVisible { get { return QuestionnaireEnableMissedQuestionsReport; } }

		public string FullInstructionsLocation { get { return !string.IsNullOrEmpty (QuestionnaireInstructionsLocation) ? QuestionnaireInstructionsLocation.RelativePathToFullPath (false) : string.Empty; } }
		public bool HasHtmlInstructions { get { return !string.IsNullOrEmpty (FullInstructionsLocation); } }

		/// <summary>
		/// Returns -1 when there are no scores or no fail limit. Otherwise it returns the limit
		/// minus the failing scores, floored at 0. Example: limit 3 and pass mark 60 with scores
		/// 40, 55 and 90 give two fails, so the result is 1.
		/// </summary>
		public async Task<int> GetNumberOfAttemptsRemainingAsync()
		{
			var scores = await QuestionnaireScoreLib.GetAllScoresForQuestionnaireAsync (QuestionnaireId);
			if (scores == null || scores.Count() <= 0 || QuestionnaireMaxFails <= 0) return -1;
			var failingScores = scores.Where (x => x.Score < QuestionnairePassingScore).ToList ();
			var remaining = QuestionnaireMaxFails - failingScores.Count ();
			return remaining < 0 ? 0 : remaining;
		}

		/// <summary>
		/// Unlike the async version, an empty score list does not give -1; it returns
		/// QuestionnaireMaxFails in full.
		/// </summary>
		public int GetNumberOfAttemptsRemaining()
		{
			var scores = QuestionnaireScoreLib.GetAllScoresForQuestionnaire (QuestionnaireId);
			if (scores == null || QuestionnaireMaxFails <= 0) return -1;
			var failingScores = scores.Where(x => x.Score < QuestionnairePassingScore).ToList();
			var remaining = QuestionnaireMaxFails - failingScores.Count();
			return remaining < 0 ? 0 : remaining;
		}

		/// <summary>
		/// Shared by CacheQuestions and Questions, and never reset in this class, so an instance
		/// keeps the first list it loaded.
		/// </summary>
		List<Question> questions = null;
		/// <summary>
		/// Returns at once if the list is already loaded, whichever path loaded it.
		/// </summary>
		public async Task CacheQuestions()
		{
			if (questions != null) return;
			questions = (await QuestionnaireLib.GetQuestionsByQuestionnaireIdAsync (QuestionnaireId)).ToList ();
		}
		public List<Question> Questions 
		{
			get 
			{ 
				if (questions != null) return questions;
				questions = QuestionnaireLib.GetQuestionsByQuestionnaireId (QuestionnaireId).ToList ();
				return questions;
			}
		}

		/// <summary>
		/// Returns null rather than throwing when no question comes back.
		/// </summary>
		public Question GetRandomQuestion()
		{
			var random = GetRandomQuestions (1);
			return (random != null && random.Count > 0) ? random [0] : null;
		}

		public List<Question> GetRandomQuestions(int numQuestions)
		{
			// A count of zero or less returns an empty list without querying storage.
			if (numQuestions <= 0) return new List<Question> ();
			return QuestionLib.GetRandomQuestionsForQuestionnaire (this, numQuestions, false);
		}

		public async Task<List<Question>> GetRandomQuestionsAsync(int numQuestions)
		{
			if (numQuestions <= 0) return new List<Question>();
			return await QuestionLib.GetRandomQuestionsForQuestionnaireAsync(this, numQuestions, false);
		}

		/// <summary>
		/// Ignores this quiz's own data: it asks the link presented in the learning-course root
		/// page for its parent category, and returns null for other app types or when no link is
		/// presented.
		/// </summary>
		public async Task<Category> GetParentCategoryAsync()
		{
			if (ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse && LearningCourseMasterDetailPage.RootDetailPresentedLink != null)
			{
				return await LearningCourseMasterDetailPage.RootDetailPresentedLink.GetParentCategoryAsync();
			}
			return null;
		}

		/// <summary>
		/// The checks run in priority order, and any passing score wins even while an attempt is
		/// still in progress. For example, one failing score and no open attempt gives Fail; no
		/// scores and a finished attempt gives Incomplete. Both lookups must return non-null
		/// sequences.
		/// </summary>
		public async Task<CompletionState> GetCompletionState()
		{
			var scores = await QuestionnaireScoreLib.GetAllScoresForQuestionnaireAsync (QuestionnaireId);
			if (scores.Any (s => s.Score >= QuestionnairePassingScore)) 
				return CompletionState.Success;
			var attempts = await QuestionnaireAttemptStateLib.GetAllQuestionnaireAttemptStatesByQuestionnaireIdAsync (QuestionnaireId);
			if(attempts.Any(a => a.InProgress))
				return CompletionState.Incomplete;
			if (scores.Any()) 
				return CompletionState.Fail;
			
			if(attempts.Any())
				return CompletionState.Incomplete;
			
			return CompletionState.NotStarted;
		}

		/// <summary>
		/// Kept off the SQLite table, so it lives only in memory.
		/// </summary>
		[SQLite.Ignore]
		public WELRODEX.Utilities.Timer Timer { get; set; }

		public override string DefaultTitleOverride
		{
			get
			{
				return QuestionnaireName;
			}
		}

		public override async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete, bool presentedModally = false)
		{
			// Loads the questions before any page is built, so the pages can read Questions
			// without a synchronous load; the item is then marked not complete before navigating.
			await CacheQuestions ();
			await SetComplete (false);
			if (ApplicationSettings.UseXamarinFormsInterface) 
			{
				await FormsOnClick (onNavigation, titleOverride);
			} 
			else 
			{
				await WebViewOnClick (onNavigation, titleOverride);
			}
		}

		private async Task FormsOnClick(Func<Xamarin.Forms.Page, Task> onNavigation, string titleOverride)
		{
			// Nothing is shown when no navigation delegate is given.
			if (onNavigation != null) 
				await onNavigation (new QuestionnaireWelcomePage (this)
				{
					Title = titleOverride
				});
		}

		/// <summary>
		/// OnClick's Func&lt;Page, Task&gt; can be passed here because Func is contravariant in its
		/// parameter.
		/// </summary>
		private async Task WebViewOnClick(Func<ContentPage, Task> onNavigation, string titleOverride)
		{
			// Two files are written. The quiz markup goes to one file, and a container page that
			// refers to that file's path goes to the second. Both names include QuestionnaireId,
			// so each quiz has its own pair of files.
			var questionnaireString = new QuestionnaireView { Model = this }.GenerateString();
			var pathToPostContentHtml = await HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage (questionnaireString, "tempcache.questionnaire__container_" + this.QuestionnaireId + ".htm", App.installer.InstallLocation);

			var webViewString = new QuestionnaireContainerView {Model = pathToPostContentHtml}.GenerateString();
			var pathToQuestionnaireContainerHtml = await HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(webViewString,
				"tempcache.questionnaire_" + this.QuestionnaireId + ".htm", App.installer.InstallLocation);
			ContentPage targetPage;
			// A learning-course app gets its own page type; every other app type uses
			// QuestionnairePage.
			if (await ApplicationSettings.GetAppTypeAsync () == ApplicationSettings.ApplicationType.LearningCourse) 
			{
				targetPage = new LearningCourseQuestionnairePage (pathToQuestionnaireContainerHtml) 
				{
					Title = titleOverride,
				};
			} 
			else 
			{
				targetPage = new QuestionnairePage (pathToQuestionnaireContainerHtml) 
				{
					Title = titleOverride,
				};
			}

			if (onNavigation != null)
				await onNavigation (targetPage);
		}
	}
}
