/*
 * Contract a platform web view must fulfil for the shared code. It covers displaying PDFs and
 * URLs, running JavaScript, reminder and calendar handling, course completion, pages, forms,
 * alerts and navigation. It mixes awaitable Task members with synchronous ones returning string,
 * bool, lists or void, which callers cannot await.
 */
using System;
using WELRODEX.Data.Models;
using WELRODEX.WebViews.RazorViews.Models;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace WELRODEX.WebViews
{
    /// <summary>
    /// represents the different contracts a WELRODEX web mediator service has to fulfil
    /// </summary>
    public interface IWelrodexWebView
    {
        /// <summary>
        /// The four DoPdfDisplay overloads take a document Guid, a file location, a location with a
        /// title, or a Document and Content with a title. Only the last has the modal flag.
        /// </summary>
        Task DoPdfDisplay(Guid gdDocumentId);

        Task DoPdfDisplay(String pdfFileLocation);

        /// <summary>
        /// do the platform specific way of taking in a pdf and displaying it
        /// </summary>
        Task DoPdfDisplay(String pdfFileLocation, string title);

        Task DoPdfDisplay(Document doc, Content model, string contentTitle, bool presentedModally = false);

        /// <summary>
        /// call evaluate JavaScript on the platform specific webview
        /// </summary>
        string EvaluateJsOnWebView(String js);

        /// <summary>
        /// open a url on the application's default web browser (app package name)
        /// </summary>
        Task ShowInternalUrlOnInternalBrowser(string strUrl);

        /// <summary>
        /// open a url external from this application to the platform's default web browser
        /// </summary>
        Task ShowUrlOnNewWebView(string strUrl);

        /// <summary>
        /// Same call as the one-argument overload, plus a flag. Which value the shorter form
        /// implies is left to the implementation.
        /// </summary>
        Task ShowUrlOnNewWebView(string strUrl, bool preventCertificateAuthentication);

        void LoadReminderPage(bool reverse);

        /// <summary>
        /// The timestamp arrives as a string, so any parsing into a date happens in the
        /// implementation.
        /// </summary>
        void DoLoadAddReminderPage(string timestamp);

        void DoEditReminder(Reminder reminder);

        void DoDeleteReminder(Reminder reminder);

        string GetReminderDisplayJson();

        void LoadTutorialPage();

        void CloseTutorials();

        Task DoAppRatingPrompt();

        void LoadRoleSelectionView();

        void LoadConfigurationSelectionView();

        Task SendCourseCompletion(String DOID, string confirmationEmail);

        bool DoCallTelephoneNumber(String telephoneNumber);

        /// <summary>
        /// causes the platform specific device to instantiate another interface UIViewController, and to load it with the passed in interface
        /// used by edivo players to selectively fire a new interface for some functionality
        /// </summary>
        /// <param name="_interface"></param>
        void LoadSecondaryInterface(Interface _interface);

        /// <summary>
        /// this is primarily for the cases of which an app screen gets Presented Modally.
        /// call this method to fire the native equivalent of Dismiss Modal (iOS), RemoveAndDispose (Android)
        /// so that we never use the same page twice
        /// </summary>
        void PopCurrentInterface();

        void LoadDefaultConfiguration();

        /// <summary>
        /// Returns void and takes a plain Action, so the caller gets no signal when the action has
        /// run on the UI thread.
        /// </summary>
        void InvokeOnUIThread(Action action);

        Task PrintCourseCompletionCertificate(String certificatePlaceholderPath, string fullName);

        Task LoadManageCachedDocumentsPage(bool reverse);

        void RequestCalendarPermissionAndDoAction(Action action);

        /// <summary>
        /// The calendar members below all identify a calendar by its title string, not by an id.
        /// </summary>
        bool CalendarExistsWithTitle(String calendarTitle);

        bool CreateNativeReminderFromReminderListItem(DateTime periodStartDate, DateTime periodEndDate,
            string calendarTitle, ReminderListItem reminderListItem);

        List<Reminder> GetAllRemindersForCalendarWithTitle(String calendarTitle);

        void DeleteNativeCalendarWithTitle(String calendarTitle);

        bool InitiateCalendarWithTitle(String calendarTitle);

        void AddCourseDueDateReminderForDateTime(DateTime dateTime);

        Task DoNativeBackButton();

        /// <summary>
        /// Data.Models.Page is written out in full because both WELRODEX.Data.Models and
        /// Xamarin.Forms, which are imported here, declare a Page type.
        /// </summary>
        Task LoadPage(WELRODEX.Data.Models.Page page, String pageTitle);
        Task LoadFormPage(Form form, string formTitle);

        Task LoadCreateCommandCoinPage(string coinType);

        Task LoadCommandCoinTabbedPage();

        /// <summary>
        /// hideCancel defaults to true. AlertDialog below takes explicit accept and cancel labels
        /// instead. Both return a bool.
        /// </summary>
        Task<bool> Alert(string title, string message, bool hideCancel = true);
        Task<bool> AlertDialog(string title, string message, string accept, string cancel);

        Task LoadFeedbackPage();

        INavigation Navigation { get; }

        Task ToggleLoading(bool IsLoading);
    }
}
