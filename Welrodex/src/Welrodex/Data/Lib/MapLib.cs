/*
 * Fetches one Map row by id from the shared async data connection, or null if none matches.
 */
using WELRODEX.Data.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace WELRODEX.Data.Lib
{
	public static class MapLib
	{
		public static async Task<Map> GetMapAsync(Guid id)
		{
			return await DataAccessAsync.Instance.Table<Map>().Where(x => x.MapId == id).FirstOrDefaultAsync();
		}
	}
}
