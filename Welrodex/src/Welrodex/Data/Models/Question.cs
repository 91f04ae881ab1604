/*
 * A quiz question row from the module database that also serves as the view model of its own
 * question page. Stored columns hold the text, type, attempt limit, timer, pool link and review
 * link. Ignore-marked and computed members carry the live state: the current questionnaire
 * attempt, the lazily built QuestionPage in _page, read-only mode and the timer. Most visibility
 * flags combine _page's IsAnswered, ReadOnly and IsCorrect with CurrentAttempt, which is why
 * ReadOnly, Category and Page raise property changes. A stand-alone question repeats through
 * GetNextPoolQuestion until its attempts run out and then follows the pool link, while inside an
 * attempt, navigation walks the attempt's list.
 */
using WELRODEX.Dynamic;
using WELRODEX.Forms;
using WELRODEX.Forms.Pages;
using WELRODEX.Utilities;
using Newtonsoft.Json;
using PCLStorage;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// Represents the question object retrieved from the (module) internal database.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class Question : WelrodexClickListener, INotifyPropertyChanged
    {
        /// <summary>
        /// Filled lazily by the Category getter or replaced by its setter.
        /// </summary>
        private QuestionCategory _category;
        /// <summary>
        ///  Primary key for Question
        /// </summary>
        [JsonProperty]
        [PrimaryKey]
        public Guid QuestionId { get; set; }

        /// <summary>
        ///  The text for which the question is displaying. 
        /// </summary>

        public string QuestionText { get; set; }


        /// <summary>
        /// This is the type of the question. This is mapped to a database object <see cref="QuestionType"/>
        /// Refer to this other object for an understanding behind this behavior.
        /// </summary>
        public Guid QuestionType { get; set; }

        /// <summary>
        ///  This is a URL for an image (relative to with base WELRODEX path) that should be 
        ///  associated with the overall question view. Specific question types may display this
        ///  image around the question text if it exists, stretch this image to the size of the device
        ///  or further possibly put this image to further use if required.
        /// </summary>
        public string QuestionImage { get; set; }

        /// <summary>
        ///  This is the questionnaire that this question belongs to. It is important to differentiate
        ///  this property and the <see cref="QuestionQuestionnaireCategory"/> property because one is 
        ///  transient and the other is persistent.
        /// </summary>
        public Guid QuestionQuestionnaireId { get; set; }

        /// <summary>
        /// This is the category that question belongs to.
        /// </summary>
        public Guid QuestionCategoryId { get; set; }

        /// <summary>
        ///  Currently, this feature is not executed anywhere in the PCL or native code of WELRODEX. However,
        ///  this shows feedback for what to say when a user answers a question correctly.
        /// </summary>
        public string QuestionCorrectFeedback { get; set; }

        /// <summary>
        ///  Currently, this feature is not executed anywhere in the PCL or native code of WELRODEX. However,
        ///  this shows feedback for what to say when a user answers a question incorrectly.
        /// </summary>
        public string QuestionIncorrectFeedback { get; set; }

        /// <summary>
        /// Boolean value stored in an database that Selects whether how the question calls
        /// <see cref="QuestionTypeFormatter"/> methods. This allows for the questions to have the same order of answers
        /// got each user.
        /// </summary>
        public bool QuestionPreventAnswerRandomization { get; set; }

        /// <summary>
        /// A Question Data Object is maintained in our database as a singleton. However, we don't want the questions to 
        /// be answered always in the same order, so this integer serves the purpose to allow a user on each instance of a 
        /// question <see cref=" QuestionFormatter"/> in the 'queue' for the questionnaire test to know which question to
        /// run next from a forward navigation command. 
        /// </summary>
        public string QuestionNextPoolQuestionId { get; set; }
        /// <summary>
        /// An empty or unparsable id gives Guid.Empty, which GetNextPoolQuestion treats as the end
        /// of the pool.
        /// </summary>
        public Guid NextPoolQuestionId
        {
            get
            {
                var id = Guid.Empty;
                if (!Guid.TryParse(QuestionNextPoolQuestionId, out id))
                    return Guid.Empty;
                return id;
            }
        }


        /// <summary>
        /// The number of times a user is allowed to attempt a question in the course of their finishing the module
        /// This starts at one at the end of each questionnaire test (the pool object sorted by question order). This counter is 
        /// incremented until the question is next to the end. As such running the next question will not require adding an instance
        /// of the question to the db. <see cref="QuestionNumOfAttempts"/>
        /// </summary>
        public int QuestionNumAllowedAttempts { get; set; }
        /// <summary>
        /// Values below 1 count as one attempt, so a stored 0 or a negative number still allows
        /// exactly one try.
        /// </summary>
        public int NumAllowedAttempts => QuestionNumAllowedAttempts < 1 ? 1 : QuestionNumAllowedAttempts;

        /// <summary>
        ///  The number of times the user has already attempted the question, used to determine when to run the next
        ///  question from the queue or to simply reload the current question again once the previous answer was entered <see cref="QuestionNumOfAttempts"/>
        /// </summary>
        public int CurrentNumOfAttempts { get; set; }

        /// <summary>
        ///  Currently this field isn't used. It was included in case a generic content page should be displayed
        ///  per question in the questionnaire, forcing the user to read before arriving at the hint text.
        /// </summary>
        public bool QuestionRequireCorrectAnswerToMarkViewed { get; set; }

        /// <summary>
        ///  Field that stores the time to answer for a given question. Once attached to the QuestionFormatter
        ///  the timer automatically starts a countdown (in milliseconds, due to a granularity requirement, this is
        ///  converted to a human readable format whenever this integer is mod by 1000). When the timer runs out the question
        ///  is automatically checked as if the submit button has been activated. The feedback as to whether the answer was correct or
        ///  incorrect is displayed.
        /// </summary>
        public int QuestionTimeToAnswer { get; set; }

        /// <summary>
        ///  Link to the review content, offered once a stand-alone question was answered incorrectly and no attempts remain.
        /// </summary>
        public Guid QuestionReviewLinkId { get; set; }

        /// <summary>
        /// Computed from QuestionImage, so Ignore keeps it out of the table.
        /// </summary>
        [Ignore]
        public string QuestionImageFullPath => WelrodexShared.RelativePathToFullPath(this.QuestionImage);

        /// <summary>
        ///  Convenience property to retrieve the current question category (which is associated from remote to WELRODEX. 
        /// </summary>
        [Ignore]
        public QuestionCategory Category
        {
            get
            {
                // Loaded from QuestionCategoryLib on first read and kept. A null result leaves the
                // field empty, so the next read queries again.
                return _category ?? (_category = Lib.QuestionCategoryLib.GetQuestionCategoryForQuestion(this));
            }
            set
            {
                // Notifies the two name properties that read Category, since bindings cannot see
                // the field change.
                _category = value;
                OnPropertyChanged(nameof(HasCategoryName));
                OnPropertyChanged(nameof(CategoryName));
            }
        }

        /// <summary>
        /// The question data object represents the question associated with a questionnaire attempt. It is stored
        /// as a transient attribute in the query to the database.
        /// </summary>
        [Ignore]
        public QuestionnaireQuestionCategory QuestionnaireQuestionCategory { get; set; }

        /// <summary>
        /// This transient property is set once the 'next question' on a questionnaire attempt is 
        /// requested. At page binding time the question is shown and reviews can be accessed from this instance including things like is the first, is the last, 
        /// how many questions are there, the current place in the questionnaire on this attempt...
        /// </summary>
        [Ignore]
        public QuestionnaireAttempt CurrentAttempt { get; set; }
        /// <summary>
        /// Both checks compare by reference with the attempt's first and last question, so a
        /// separate copy of the same row does not match.
        /// </summary>
        public bool IsFirstOnAttempt => CurrentAttempt != null && CurrentAttempt.FirstQuestion == this;
        public bool IsLastOnAttempt => CurrentAttempt != null && CurrentAttempt.LastQuestion == this;
        public bool CanGoForward => !IsLastOnAttempt;
        /// <summary>
        /// Going back needs an attempt, a position after the first, and a questionnaire that allows
        /// backward navigation.
        /// </summary>
        public bool CanGoBack => !IsFirstOnAttempt && CanNavigateBackOnAttempt;
        public bool CanNavigateBackOnAttempt => CurrentAttempt?.Questionnaire != null && !CurrentAttempt.Questionnaire.QuestionnairePreventBackwardNavigation;

        /// <summary>
        /// One-based position for display, or -1 when the question is not part of an attempt.
        /// </summary>
        public int PlaceOnAttempt
        {
            get
            {
                if (CurrentAttempt == null)
                    return -1;
                return CurrentAttempt.IndexOf(this) + 1;
            }
        }

        public int IndexOnAttempt => CurrentAttempt?.IndexOf(this) ?? -1;

        public int AttemptQuestionCount => CurrentAttempt?.Count ?? 0;
        /// <summary>
        /// Stand-alone questions, or attempts without a questionnaire, are graded immediately by
        /// default.
        /// </summary>
        public bool GradeImediately => CurrentAttempt?.Questionnaire?.QuestionnaireProvideFeedback ?? true;

        /// <summary>
        /// Feedback appears only once the page is read-only, that is, after grading; until a page
        /// exists neither flag is true.
        /// </summary>
        public bool CorrectFeedbackVisible => _page != null && _page.ReadOnly && _page.IsCorrect;
        public bool InCorrectFeedbackVisible => _page != null && _page.ReadOnly && !_page.IsCorrect;

        /// <summary>
        /// This is a transient field. This determine if a question object has been requested from a navigation
        /// option outside of the question object <see cref="QuestionFormatter"/> (e.g. MainList or NavBar Content resource)
        /// </summary>
        public bool IsStandAlone => CurrentAttempt == null;
        public string StandAloneTitle => _page == null ? string.Empty : _page.Title;


        public bool HasImage => !string.IsNullOrEmpty(QuestionImage);

        /// <summary>
        /// Stays false until a page has been built and answered.
        /// </summary>
        public bool IsAnswered => _page != null && _page.IsAnswered;

        /// Hint and feedback strings from the question type associated with this question <seealso cref="QuestionType"/>
        public string HintText => QuestionQuestionType?.QuestionTypeHint ?? string.Empty;
        public string IncompleteHintText => QuestionQuestionType?.QuestionTypeIncompleteHint ?? string.Empty;
        public string CompleteHintText => QuestionQuestionType?.QuestionTypeCompleteHint ?? string.Empty;

        public bool HasCategoryName => Category != null && !String.IsNullOrEmpty(Category.QuestionCategoryName);

        /// <summary>
        /// TimeToAnswer may come from the questionnaire, so a question with no time of its own can
        /// still show a timer.
        /// </summary>
        public bool HasTimer => TimeToAnswer > 0;
        /// <summary>
        /// For example, with 3 allowed attempts and 2 used, one attempt remains.
        /// </summary>
        public bool HasAttemptsRemaining => CurrentNumOfAttempts < NumAllowedAttempts;

        public bool TimerIsVisible => !ReadOnly && HasTimer;

        public string CategoryName => Category?.QuestionCategoryName ?? string.Empty;

        /// <summary>
        /// Each hint is tied to a stage. The plain hint shows before answering while editable, the
        /// incomplete hint once answered but still editable, and the complete hint once answered
        /// and read-only.
        /// </summary>
        public bool HintIsVisible => QuestionQuestionType != null && !String.IsNullOrEmpty(QuestionQuestionType.QuestionTypeHint) && _page != null && !_page.IsAnswered && !_page.ReadOnly && !ReadOnly;
        public bool IncompleteHintIsVisible => QuestionQuestionType != null && !String.IsNullOrEmpty(QuestionQuestionType.QuestionTypeIncompleteHint) && _page != null && _page.IsAnswered && !_page.ReadOnly && !ReadOnly;
        public bool CompleteHintIsVisible => QuestionQuestionType != null && !String.IsNullOrEmpty(QuestionQuestionType.QuestionTypeCompleteHint) && _page != null && _page.IsAnswered && _page.ReadOnly;


        /// <summary>
        /// For example, place 3 gives the label "Q3: ".
        /// </summary>
        public string AttemptReviewCellPlaceLabel => PlaceOnAttempt < 0 ? String.Empty : $"Q{PlaceOnAttempt}: ";
        public string AttemptReviewCellStatusLabel => _page != null && _page.IsAnswered ? "Answered" : "Unanswered";

        /// <summary>
        /// Shown only in the attempt's review mode while the page can still be edited.
        /// </summary>
        public bool BackToReviewButtonIsVisible => CurrentAttempt != null && CurrentAttempt.IsInReviewMode && _page != null && !_page.ReadOnly;
        /// <summary>
        /// Stand-alone only: it needs a review link, a wrong graded answer and no attempts left.
        /// The try-again flag below needs attempts left, so the two never show together.
        /// </summary>
        public bool ReviewButtonIsVisible => QuestionReviewLinkId != Guid.Empty && CurrentAttempt == null && _page != null && _page.ReadOnly && !_page.IsCorrect && !HasAttemptsRemaining;
        public bool TryAgainButtonIsVisible => CurrentAttempt == null && _page != null && _page.ReadOnly && !_page.IsCorrect && HasAttemptsRemaining;

        /// <summary>
        /// If the resource lookup throws, a plain Label style is returned, so binding never fails
        /// here.
        /// </summary>
        public Style AttemptReviewStatusLabelStyle
        {
            get
            {
                try
                {
                    return App.Instance.Resources[_page != null ? _page.IsAnswered ? "QuestionnaireAttemptReviewAnsweredLabelStyle" : "QuestionnaireAttemptReviewUnansweredLabelStyle" : "QuestionnaireAttemptReviewUnansweredLabelStyle"] as Style;
                }
                catch (Exception ex)
                {
                    return new Style(typeof(Label));
                }
            }
        }

        #region Navigation 
        /// <summary>
        /// Scans forward from the next position. It skips null entries and, unless the attempt
        /// includes read-only questions in navigation, read-only ones. It returns null at the end
        /// or when the question is outside an attempt.
        /// </summary>
        public Question NextQuestionOnAttempt
        {
            get
            {
                if (CurrentAttempt == null || IndexOnAttempt == -1) return null; // shouldn't we indicate this differently rather than use a nul return value?
                Question next = null;
                for (int i = IndexOnAttempt + 1; i < CurrentAttempt.Count; i++)
                    if (CurrentAttempt[i] != null && (CurrentAttempt.IncludeReadOnlyQuestionsOnNavigation || !CurrentAttempt[i].ReadOnly))
                    {
                        next = CurrentAttempt[i];
                        break;
                    }
                return next;
            }
        }
        /// <summary>
        /// Mirror of the forward scan, walking toward index 0 under the same skip rules.
        /// </summary>
        public Question PreviousQuestionOnAttempt
        {
            get
            {
                if (CurrentAttempt == null || IndexOnAttempt == -1) return null; // shouldn't we indicate this differently rather than use a nul return value?
                Question previous = null;
                for (int i = IndexOnAttempt - 1; i >= 0; i--)
                    if (CurrentAttempt[i] != null && (CurrentAttempt.IncludeReadOnlyQuestionsOnNavigation || !CurrentAttempt[i].ReadOnly))
                    {
                        previous = CurrentAttempt[i];
                        break;
                    }
                return previous;
            }
        }
        #endregion

        /// <summary>
        /// This is a convenience transient property used by the question's page object. This is the question image's <see cref="QuestionImage"/>
        /// shown as an image source relative to WELRODEX's Bundle or Root Documents directory. 
        /// </summary>
        public ImageSource ImageSource => new FileImageSource() { File = WelrodexShared.RelativePathToFullPath(this.QuestionImage) };

        /// <summary>
        /// This is an Observable Collection of all the navigation options that are present for a single attempt, e.g.
        /// if the questionnaire test has 10 questions then the navigation option are all the numbers between 0 and 9.
        /// Though the values are replaced with string descriptors in binding. For example the first question in the collection
        /// is assigned the Device's literal equivalent of representation of the '0' character.
        /// This is purely for readability <see cref="PlaceOnAttempt"/> vs <see cref="IndexOnAttempt"/>
        /// </summary>
        public ObservableCollection<string> PlacePickerSource
        {
            // Without an attempt the picker gets an empty list.
            get
            {
                if (CurrentAttempt == null) return new ObservableCollection<string>();
                // If this question's own place is not among the allowed entries, it is added so
                // the picker can still show it.
                var value = CurrentAttempt.AllowedNavigationIndeces;
                if (!value.Contains(this.PlaceOnAttempt.ToString()))
                {
                    //https://codereview.stackexchange.com/a/85688/67298
                    var tmpArr = new string[value.Count + 1];
                    value.CopyTo(tmpArr, 0);
                    var tmpList = new List<String>(value) { this.PlaceOnAttempt.ToString() };
                    // The sort compares text, not numbers. For example, allowed 1, 2 and 10 plus
                    // place 3 ends up ordered 1, 10, 2, 3.
                    tmpList.Sort((x, y) => String.Compare(x, y, StringComparison.OrdinalIgnoreCase));
                    value = new ObservableCollection<string>(tmpList);
                }
                return value;
            }

        }
        /// <summary>
        /// Index of this question's place within that picker list, which is not necessarily the
        /// attempt index, or -1 without an attempt.
        /// </summary>
        public int PickerPlaceOnAttempt => CurrentAttempt == null ? -1 : PlacePickerSource.IndexOf(PlaceOnAttempt.ToString());

        [Ignore]
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                // Only a real change pushes the value to the page and refreshes every binding.
                if (_readOnly != value)
                {
                    _readOnly = value;
                    if (_page != null)
                        _page.ReadOnly = value;
                    RaiseAllProperties();
                }
            }
        }
        public bool _readOnly;

        /// <summary>
        /// When the questionnaire has a time limit, Timer and TimeToAnswer use the questionnaire's
        /// shared values instead of this question's own.
        /// </summary>
        public bool PreferQuestionnaireTimer => CurrentAttempt?.Questionnaire != null && CurrentAttempt.Questionnaire.QuestionnaireTimeToAnswer > 0;

        [Ignore]
        public Timer Timer
        {
            get
            {
                return this.PreferQuestionnaireTimer ? this.CurrentAttempt.Questionnaire.Timer : _timer;
            }
            set
            {
                // With a questionnaire time limit, the setter writes to the questionnaire, so
                // every question in the attempt shares one timer.
                if (!this.PreferQuestionnaireTimer)
                    _timer = value;
                else
                    CurrentAttempt.Questionnaire.Timer = value;
            }
        }
        private Timer _timer;

        [Ignore]
        public int TimeToAnswer => this.PreferQuestionnaireTimer ? this.CurrentAttempt.Questionnaire.QuestionnaireTimeToAnswer : this.QuestionTimeToAnswer;

        [Ignore]
        public double TimerProgress { get; set; }

        /// <summary>
        /// Builds a new command on each read. It does nothing until a page exists. It renders the
        /// question image into a temp HTML file with a fresh Guid name on every tap and shows it as
        /// a popup over the page.
        /// </summary>
        public Xamarin.Forms.Command ImageTapCommand => new Xamarin.Forms.Command(async () =>
        {
            if (_page == null) return;
            var htmlFileName = "tempcache.content_" + Guid.NewGuid() + ".htm";
            await WebViews.HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(
                new WebViews.RazorViews.ImageView() { Model = new Data.Models.Image() { ImageSource = this.QuestionImage } }.GenerateString()
                , htmlFileName, App.installer.InstallLocation);
            var pg = new ImagePopUpPage(htmlFileName);
            await _page.Navigation.PushPopupAsync(pg);
        });

        public MultipleChoiceQuestion CorrespondingMultipleChoiceQuestion
        {
            get
            {
                // Loaded by question id on first read and kept. A null result is not kept, so
                // later reads query again.
                if (corresponsingMultipleChoiceQuestion != null) return corresponsingMultipleChoiceQuestion;
                return corresponsingMultipleChoiceQuestion = Lib.MultipleChoiceQuestionLib.GetMultipleChoiceQuestionForQuestionId(this.QuestionId);
            }
        }
        MultipleChoiceQuestion corresponsingMultipleChoiceQuestion;

        public List<MatchingQuestionChoice> MatchingQuestionChoices
        {
            get
            {
                if (matchingQuestionChoices != null) return matchingQuestionChoices;
                // Same lazy caching as above, keyed by QuestionId.
                return matchingQuestionChoices = Lib.MatchingQuestionChoiceLib.GetAllMatchingChoicesForQuestionId(this.QuestionId);
            }
        }
        List<MatchingQuestionChoice> matchingQuestionChoices;

        public QuestionType QuestionQuestionType
        {
            get
            {
                // Same lazy caching, keyed by the stored QuestionType id.
                if (this.questionType != null) return this.questionType;
                return this.questionType = Lib.QuestionTypeLib.GetQuestionTypeForId(this.QuestionType);
            }
        }
        QuestionType questionType;

        /// <summary>
        /// Counts the attempt first. While the count is still below the limit, it drops the page so
        /// the same question is rebuilt fresh, and returns itself. For example, with 2 allowed, the
        /// first call returns this question and the second loads the pool question, or returns null
        /// when there is no pool link.
        /// </summary>
        public async Task<Question> GetNextPoolQuestion()
        {
            if (++CurrentNumOfAttempts < NumAllowedAttempts) // This will allow a 0 as the value of NumAllowedAttempts to perpetually loop itself until the user answers the question correctly. This is where governanace would be useful: if you are allowed infinite attempts, at what point do you provide hints?
            {
                _page = null;
                return this;
            }
            return NextPoolQuestionId == Guid.Empty ? null : await Lib.QuestionLib.GetQuestionAsync(NextPoolQuestionId);
        }

        public Guid Add()
        {
            return Lib.QuestionLib.AddQuestion(this);
        }

        /// <summary>
        /// Puts the question back to unanswered. Setting ReadOnly refreshes bindings only on a
        /// change, so RaiseAllProperties runs again to cover a question that was already editable.
        /// </summary>
        public void Reset()
        {
            //If no parent attempt, are we in a context where this is available to be run? I.e. right after queryin from the db or otherwise NOT within a questionnaire
            _page = null;
            this.CurrentNumOfAttempts = 0;
            this.ReadOnly = false;
            RaiseAllProperties();
        }

        public void ResetPageToolbarItems()
        {
            _page?.ResetToolbarItems();
        }

        public void ResetPageChoices()
        {
            _page?.ResetChoices();
        }

        /// <summary>
        /// Built on first read from the question type name; both matching types share one page
        /// class, and unknown names fall back to the single-choice page. The new page takes the
        /// current ReadOnly value, and all properties are raised because most flags read _page.
        /// </summary>
        public QuestionPage Page
        {
            get
            {
                if (_page != null) return _page;
                switch (this.QuestionQuestionType.QuestionTypeName)
                {
                    case "Matching - DropDown":
                        _page = new MatchingQuestionPage(this);
                        break;
                    case "Matching - Drag":
                        _page = new MatchingQuestionPage(this);
                        break;
                    case "Multiple Choice - Multiple":
                        _page = new MultipleChoiceQuestionPage(this);
                        break;
                    default: //This let's the default case be a single string pick if we choose to use multiple question types before introducing it as a handler branch in this switch
                        _page = new SingleMultipleChoiceQuestionPage(this);
                        break;
                }
                _page.ReadOnly = ReadOnly;
                RaiseAllProperties();
                return _page;
            }
        }
        /// <summary>
        /// Gives direct access to the current page without building one, unlike Page.
        /// </summary>
        [Ignore]
        public QuestionPage PageReference
        {
            get
            {
                return _page;
            }
            set
            {
                _page = value;
            }
        }
        /// <summary>
        /// With opt-in serialization, only QuestionId and this page field are written to JSON.
        /// </summary>
        [JsonProperty]
        private QuestionPage _page;

        public override string DefaultTitleOverride => string.Empty;

        /// <summary>
        /// Passes false so that opening a question never performs the complete action. The title is
        /// set on the page first, and StandAloneTitle is notified because it reads that title.
        /// </summary>
        public override async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete, bool presentedModally = false)
        {
            await SetComplete(false);
            this.Page.Title = titleOverride; OnPropertyChanged(nameof(StandAloneTitle));
            if (onNavigation != null) await onNavigation(Page);
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// A null property name tells listeners that every property may have changed.
        /// </summary>
        public void RaiseAllProperties() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));

        /// <summary>
        /// Plain auto-property starting at "00:00:00". Setting it raises no change notification.
        /// </summary>
        [Ignore]
        public string TimeRemainingDisplayText { get; set; } = "00:00:00";
        #endregion
    }
}
