/*
 * Saves a questionnaire attempt in two places and restores it later: a SQLite row keyed by attempt
 * id, holding summary columns plus the serialized attempt, and a JSON file named after that id.
 * Save serializes the held attempt, copies its summary into the columns, then writes the row
 * through AddUpdate and then the file. Load prefers the file and falls back to the JSON column. A
 * shared savePromise makes saves run one after another. The PromtAndTryToResume overloads all
 * reach one private method that asks the user to resume, start over or cancel, then loads and
 * begins the saved attempt, or clears InProgress and may open a fresh attempt.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using PCLStorage;
using SQLite;
using Xamarin.Forms;
using WELRODEX.Data.Lib;
using WELRODEX.Utilities;
using WELRODEX.Forms;
using WELRODEX.Forms.Pages;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;

namespace WELRODEX.Data.Models
{
    public class QuestionnaireAttemptState
    {
        /// <summary>
        /// The primary key; it also names the file in SavedStatePath, so the row and the file are
        /// paired by this id.
        /// </summary>
        [PrimaryKey]
        public Guid QuestionnaireAttemptId { get; set; }

        /// <summary>
        /// Set by Save from its argument, and cleared by the decline and start-over paths of the
        /// resume prompt.
        /// </summary>
        public bool InProgress { get; set; }

        /// <summary>
        /// Copied from the attempt on each Save; when true, the prompt offers the single "Resume
        /// saved attempt" choice instead of two resume positions.
        /// </summary>
        public bool IsComplete { get; set; }

        public int TimeSaved { get; set; }

        public string QuestionnaireName { get; set; }

        /// <summary>
        /// Holds the same text Save writes to the file; Load uses it when the file is missing,
        /// unreadable or empty.
        /// </summary>
        public string JSON { get; set; }

        /// <summary>
        /// Used by the start-over path to look up the questionnaire; it is Guid.Empty when the
        /// saved attempt had no questionnaire.
        /// </summary>
        public Guid QuestionnaireId { get; set; }

        /// <summary>
        /// The live attempt that Save serializes, set by the attempt constructor or replaced by
        /// Load; Save dereferences it, so it must be set first.
        /// </summary>
        QuestionnaireAttempt _attempt;

        /// <summary>
        /// TypeNameHandling.Auto writes $type where a runtime type differs from the declared type,
        /// so polymorphic members come back as their concrete types; Save and Load must share these
        /// settings.
        /// </summary>
        private JsonSerializerSettings SerializerSettings { get; } = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        /// <summary>
        /// Ignored by SQLite, so the path is computed and not stored; for id X the path is X.json
        /// directly in the installer's install location.
        /// </summary>
        [Ignore]
        public string SavedStatePath
        {
            get
            {
                return System.IO.Path.Combine(WELRODEX.Forms.App.installer.InstallLocation, $"{QuestionnaireAttemptId}.json");
            }
        }

        public QuestionnaireAttemptState()
        {
        }

        /// <summary>
        /// A null attempt gives Guid.Empty as the id and leaves _attempt unset, so Save cannot run
        /// until Load supplies an attempt.
        /// </summary>
        public QuestionnaireAttemptState(QuestionnaireAttempt attempt)
        {
            QuestionnaireAttemptId = attempt?.QuestionnaireAttemptId ?? Guid.Empty;

            _attempt = attempt;
        }

        public async Task AddUpdate()
        {
            await QuestionnaireAttemptStateLib.AddUpdateQuestionnaireAttemptStateAsync(this);
        }

        /// <summary>
        /// The result is also kept in _attempt, so a later Save writes back this same object.
        /// </summary>
        public async Task<QuestionnaireAttempt> Load()
        {
            Benchmark stopwatch = new Benchmark("QuestionnaireAttempt.Load");

            string fileJSON;
            try
            {
                // A null file is turned into an exception so it takes the same fallback path as a
                // read error.
                IFile jsonFile = await FileSystem.Current.GetFileFromPathAsync(SavedStatePath);
                if (jsonFile == null) { throw new System.IO.FileNotFoundException(SavedStatePath); }
                stopwatch.Report("file loaded");
                fileJSON = await jsonFile.ReadAllTextAsync();
                stopwatch.Report("file read");
            }
            catch (Exception ex) { fileJSON = string.Empty; }

            // Empty file text counts as missing, so a zero-length file still falls back to the
            // column.
            if (string.IsNullOrEmpty(fileJSON)) { fileJSON = JSON; }

            _attempt = JsonConvert.DeserializeObject<QuestionnaireAttempt>(fileJSON, SerializerSettings);
            stopwatch.Report("file deserialized");
            // References are rebuilt before the attempt is returned, so callers get it only after
            // that step.
            await _attempt.RebuildReferences();
            stopwatch.Report("references rebuilt");

            return _attempt;
        }

        /// <summary>
        /// Completes when the current save finishes; Save awaits it to order writes, and [Ignore]
        /// keeps it out of the table.
        /// </summary>
        [Ignore]
        TaskCompletionSource<bool> savePromise { get; set; }
        /// <summary>
        /// When inProgress is false and a save is still running, this call only waits for that save
        /// and returns without writing anything itself; otherwise it waits for any earlier save,
        /// then writes.
        /// </summary>
        public async Task Save(bool inProgress = true)
        {
            if (!inProgress && savePromise != null && ! savePromise.Task.IsCompleted)
            {
                await savePromise.Task;
                return;
            }
            if (savePromise != null)
            {
                await savePromise.Task;
            }
            // A new source for each save; callers that arrive later wait on this one until the
            // finally block completes it.
            savePromise = new TaskCompletionSource<bool>();
            try
            {
                // Serialized once, so the JSON column and the file get identical text.
                string jsonContent = JsonConvert.SerializeObject(_attempt, SerializerSettings);
                InProgress = inProgress;
                IsComplete = _attempt.IsComplete;
                QuestionnaireName = _attempt?.Questionnaire?.QuestionnaireName;
                QuestionnaireId = _attempt?.Questionnaire?.QuestionnaireId ?? Guid.Empty;
                JSON = jsonContent;
                // The row is written before the file, so if the file write fails, the column still
                // holds the new JSON for Load's fallback.
                await AddUpdate();

                IFile file = await FileSystem.Current.LocalStorage.CreateFileAsync(SavedStatePath, CreationCollisionOption.ReplaceExisting);
                await file.WriteAllTextAsync(jsonContent);
            }
            catch (System.IO.IOException e) { }
            finally
            {
                // Completed even when serializing or writing throws, so a later Save is not left
                // waiting; only IOException is swallowed, and other exceptions still reach the
                // caller.
                savePromise.TrySetResult(true);
            }
        }
        
        /// <summary>
        /// Reuses the given welcome page and passes no navigation callback; updateInProgress keeps
        /// its default of true.
        /// </summary>
        public async Task<bool> PromtAndTryToResume(Xamarin.Forms.Page callingPage, QuestionnaireWelcomePage WelcomePage)
        {
            return await PromtAndTryToResume(callingPage, WelcomePage, null);
        }
        /// <summary>
        /// Navigates to the saved attempt if the user chooses to resume the attempt.
        /// </summary>
        /// <param name="callingPage">Page that initiated this call.</param>
        public async Task<bool> PromtAndTryToResume(Xamarin.Forms.Page callingPage, Func<Xamarin.Forms.Page, Task> OnWelcomePageNavigation = null)
        {
            // Forwards with updateInProgress true, so declining the prompt still clears
            // InProgress.
            return await PromtAndTryToResume(callingPage, OnWelcomePageNavigation, true);
        }
        
        /// <summary>
        /// Navigates to the saved attempt if the user chooses to resume the attempt.
        /// </summary>
        /// <param name="callingPage">Page that initiated this call.</param>
        public async Task<bool> PromtAndTryToResume(Xamarin.Forms.Page callingPage, Func<Xamarin.Forms.Page, Task> OnWelcomePageNavigation, bool updateInProgress = true)
        {
            return await PromtAndTryToResume(callingPage, null, OnWelcomePageNavigation, updateInProgress);
        }

        /// <summary>
        /// Navigates to the saved attempt if the user chooses to resume the attempt.
        /// </summary>
        /// <param name="callingPage">Page that initiated this call.</param>
        private async Task<bool> PromtAndTryToResume(Xamarin.Forms.Page callingPage, QuestionnaireWelcomePage WelcomePage, Func<Xamarin.Forms.Page, Task> OnWelcomePageNavigation, bool updateInProgress = true)
        {
            // Falls back to the app's main page, since the sheet and the alerts need a page to
            // appear on.
            callingPage = callingPage ?? App.Instance.MainPage;

            // For example, QuestionnaireName "Unit 3" gives "There is a saved exam attempt for the
            // Unit 3. …"; with no name the phrase is dropped.
            string attemptName = string.IsNullOrEmpty(QuestionnaireName) ? string.Empty : $" for the {QuestionnaireName}";
            string reason = $"There is a saved exam attempt{attemptName}. Would you like to resume where you left off?";
            var choices = IsComplete ? 
                new string[] { "Resume saved attempt" } :
                new string[] { "Resume from last viewed question", "Resume from first unanswered question" };
            string selectedOption;
            // DisplayActionSheet takes the cancel text before the destruction text; iOS passes
            // "Cancel" first, and other platforms swap the two. The returned text is the same
            // either way, so the switch is unaffected.
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                selectedOption = await callingPage.DisplayActionSheet(reason, "Cancel", "Delete all saved information and start over",
                    choices);
            }
            else
            {
                selectedOption = await callingPage.DisplayActionSheet(reason, "Delete all saved information and start over", "Cancel",
                    choices);
            }

            bool resume = false, startNewAttempt = false, useLastViewedQuestion = false;

            // A result that matches no case, such as null, leaves all three flags false and falls
            // into the non-resume branch.
            switch (selectedOption)
            {
                case "Resume from first unanswered question":
                    resume = true;
                    break;
                // A completed attempt offers only this choice, and it resumes at the last viewed
                // question.
                case "Resume saved attempt":
                case "Resume from last viewed question":
                    resume = true;
                    useLastViewedQuestion = true;
                    break;
                case "Delete all saved information and start over":
                    startNewAttempt = true;
                    break;
                case "Cancel":
                    return false;
            }

            if (resume)
            {
                LoadingPopUpPage loadingPage = new LoadingPopUpPage();

                bool didLoad = false;
                try
                {
                    // The finally block dismisses this popup whether loading and navigation
                    // succeed or throw.
                    await callingPage.Navigation.PushPopupAsync(loadingPage);

                    QuestionnaireAttempt savedAttempt = await Load();

                    if (savedAttempt == null)
                    {
                        throw new Exception("null saved attempt");
                    }

                    // Restores the link the saved attempt recorded; if it has none (Guid.Empty) or
                    // the lookup returns null, the current link is kept.
                    LearningCourseMasterDetailPage.RootDetailPresentedLink = 
                        await LinkLib.GetLinkAsync(savedAttempt.RootDetailPresentedLink?.LinkId ?? Guid.Empty)
                        ?? LearningCourseMasterDetailPage.RootDetailPresentedLink;
                    
                    // A supplied welcome page is reused as it is; a new page takes its title from
                    // the restored link's text.
                    var questionnaireWelcomePage = WelcomePage ?? new QuestionnaireWelcomePage(savedAttempt)
                    {
                        Title = LearningCourseMasterDetailPage.RootDetailPresentedLink?.LinkText
                    };

                    if (OnWelcomePageNavigation != null)
                    {
                        await OnWelcomePageNavigation(questionnaireWelcomePage);
                    }
                    await questionnaireWelcomePage.BeginAttempt(savedAttempt, useLastViewedQuestion);
                    didLoad = true;
                }
                catch (Exception e)
                {
                    // Any failure in Load, the link lookup, the callback or BeginAttempt lands
                    // here, and the method returns false because didLoad was never set.
                    await callingPage.DisplayAlert("Error", "There was an error trying to load your saved attempt. Please contact support.",
                        "Ok");
                }
                finally
                {
                    await loadingPage.DismissAsync();
                }
                return didLoad;
            }
            else
            {
                // Clears InProgress and writes the row when starting over, or when declining with
                // updateInProgress true; Cancel has already returned and skips this.
                if (updateInProgress || startNewAttempt)
                {
                    InProgress = false;
                    await AddUpdate();
                }
                if (startNewAttempt)
                {
                    Questionnaire q = await QuestionnaireLib.GetQuestionnaireAsync(QuestionnaireId);
                    if (q != null)
                    {
                        var questionnaireWelcomePage = WelcomePage ?? new QuestionnaireWelcomePage(q)
                        {
                            Title = LearningCourseMasterDetailPage.RootDetailPresentedLink?.LinkText ?? q.QuestionnaireName
                        };
                        // With a callback, the page is only handed to it and BeginNewAttempt is
                        // not called here; without one, the new attempt begins directly.
                        if (OnWelcomePageNavigation != null) {
                            await OnWelcomePageNavigation(questionnaireWelcomePage);
                        }
                        else
                        {
                            await questionnaireWelcomePage.BeginNewAttempt();
                        }

                        return true;
                    }
                    else
                    {
                        await
                            callingPage.DisplayAlert("Error", "The target questionnaire could not be found.", "Ok");
                    }
                }
                return false;

            }
        }
    }
}
