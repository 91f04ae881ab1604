/*
 * Contract for handlers behind an HTML web view. It covers caching and showing the learning course
 * results, manage-documents and reminder pages, deleting reminders, intercepting requested URLs
 * with an awaited bool result, and running JavaScript.
 */
using System;
using WELRODEX.Data.Models;
using Page = Xamarin.Forms.Page;
using System.Threading.Tasks;


namespace WELRODEX.WebViews
{
	/// <summary>
	/// represents the methods all html view handlers should have access to execute
	/// </summary>
	public interface IHtmlWebViewClientHandler
	{
		Task CacheAndDisplayLearningCourseResultsPage (bool succes);

		Task<String> CacheManageDocumentsPage ();

		Task CacheAndDisplayReminderPage (bool reverse);

		void RefreshReminderPage ();

		void DoDeleteReminder (Reminder reminder);

		Task<bool> InterceptClientRequest (string strUrl);

		void ExecuteJS (string js);
	}
}
