/*
 * Shows reminders in a web view built by the base page from the given source, and adds an "Add"
 * toolbar button that opens the native add-event screen for the current moment. The time is passed
 * as milliseconds since the Unix epoch, and the page refreshes the web view when that screen
 * finishes. Each time the page appears it refreshes the web view, and on Android it first gives
 * the web view's client handler to the native operations service. The calendar manager is resolved
 * once, on first use, and then reused.
 */
using WELRODEX.Abstractions;
using WELRODEX.Dynamic;
using WELRODEX.Utilities;
using WELRODEX.WebServices;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;

namespace WELRODEX.Forms.Pages
{
    public partial class RemindersPage : GenericInterfacePage
    {
        #region Fields

        /// <summary>
        /// Stays null until the CalendarManager property first reads it, and is then reused for the
        /// life of the page.
        /// </summary>
        private ICalendarManager _calendarManager;

        #endregion 

        #region Constructors

        public RemindersPage(string src) : base(src)
        {
            // Called from the constructor, so the Add button is in the toolbar before the page is
            // first shown.
            SetUpNavBar();

            Title = "Reminders";
        }

        #endregion

        #region Overridden Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (WelrodexShared.IsAndroid)
            {
                // Runs on every appearance, so the native service is pointed at this page's
                // handler each time the page becomes visible again.
                Resolver.Resolve<INativeOperations>().SetReferenceToClientHandler(WebView.ClientHandler);
            }

            // Refresh in case dates have added/updated
            WebView.RefreshReminderPage();
        }

        protected override void SetUpNavBar()
        {
            base.SetUpNavBar();

            ToolbarItem addMenu = new ToolbarItem()
            {
                Text = "Add",
                IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.ReminderCalendarAddIconImage, true),
                Order = ToolbarItemOrder.Primary,
                Command = new Command(OnAddTap)
            };

            ToolbarItems.Add(addMenu);
        }

        #endregion

        protected void OnAddTap(object sender)
        {
            // Get Timestamp
            TimeSpan dataTimestamp = new TimeSpan(new DateTime(1970, 1, 1).Ticks);
            // Both values are tick counts, so their difference is the time since 1 January 1970.
            // For example, 1.5 s after that moment gives TotalSeconds 1.5, which becomes 1500
            // below.
            TimeSpan curTimestamp = new TimeSpan(DateTime.UtcNow.Ticks);
            TimeSpan diffTime = curTimestamp - dataTimestamp;

            // TotalSeconds is not rounded, so the millisecond value and the string made from it
            // can carry a fractional part.
            double totaltime = diffTime.TotalSeconds * 1000;

            // RefreshReminderPage is passed as the callback so the web view reloads after the
            // event screen closes.
            CalendarManager.OpenAddEventControllerForTimestamp(totaltime.ToString(), WebView.RefreshReminderPage, null);
        }

        #region Properties

        private ICalendarManager CalendarManager
        {
            get
            {
                // The manager is resolved lazily, so the resolver is only consulted when Add is
                // first tapped.
                if (_calendarManager == null)
                {
                    _calendarManager = Resolver.Resolve<ICalendarManager>();
                }

                return _calendarManager;
            }
        }

        #endregion
    }
}
