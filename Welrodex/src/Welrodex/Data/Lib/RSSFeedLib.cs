/*
 * Fetches one RSSFeed row by id from the shared async data connection, or null if none matches.
 */
using WELRODEX.Data.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace WELRODEX.Data.Lib
{
	public static class RSSFeedLib
	{
		public static async Task<RSSFeed> GetRSSFeedAsync(Guid id)
		{
			return await DataAccessAsync.Instance.Table<RSSFeed>().Where(x => x.RSSFeedId == id).FirstOrDefaultAsync();
		}
	}
}
