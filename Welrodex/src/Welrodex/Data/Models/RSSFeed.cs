/*
 * Stores a feed link and title as an SQLite row. When tapped, it downloads the feed and navigates
 * to a page that shows it.
 */
using System;
using SQLite;
using Xamarin.Forms;
using WELRODEX.WebServices;
using WELRODEX.Forms.Pages;
using System.Threading.Tasks;

namespace WELRODEX.Data.Models
{
	public class RSSFeed : WelrodexClickListener
	{
		[PrimaryKey]
		public Guid RSSFeedId { get; set; }
		public string RSSFeedLink { get; set; }
		public string RSSFeedTitle { get; set; }
		public bool RSSShowChannelHeaders { get; set; }

		public override string DefaultTitleOverride
		{
			get
			{
				return RSSFeedTitle;
			}
		}

		public override async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete, bool presentedModally = false)
		{
			// The offline check runs before the try block, so its message reaches the caller
			// unchanged.
			if (!Utilities.WelrodexShared.ValidInternetConectionExists())
				throw new Exception("Content not available offline");

			try
			{
				using var stream = await RESTService.ExecuteModifiedGetForStreamResults(new Uri(RSSFeedLink));

				await SetComplete(true);

				var page = new RSSFeedPage(stream)
				{
					Title = titleOverride
				};

				await onNavigation?.Invoke(page);
			}
			catch (Exception)
			{
				// Any failure in the download, SetComplete, page construction or navigation is
				// replaced by this one message, and the original exception is dropped.
				throw new Exception("There was an error returning data from the RSS feed, please try again later");
			}
		}
	}
}
