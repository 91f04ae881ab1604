/*
 * Reads, inserts and clears MapLocation rows through the shared async data connection, filtering
 * by map, by map and location type together, or by location id.
 */
using WELRODEX.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WELRODEX.Data.Lib
{
	public static class MapLocationLib
	{
		public static async Task<List<MapLocation>> GetMapLocationsByMapIdAsync(Guid gdMapId)
		{
			return await DataAccessAsync.Instance.Table<MapLocation>().Where(x => x.MapLocationMapId == gdMapId).ToListAsync();
		}

		public static async Task<List<MapLocation>> GetMapLocationsByMapIdAndTypeIdAsync(Guid gdMapId, Guid gdMapLocationTypeId)
		{
			return await DataAccessAsync.Instance.Table<MapLocation>().Where(x => x.MapLocationMapId == gdMapId && x.MapLocationTypeId == gdMapLocationTypeId).ToListAsync();
		}

		public static async Task<MapLocation> GetMapLocationAsync(Guid gdMapLocationId)
		{
			// Null when no row has this id.
			return await DataAccessAsync.Instance.Table<MapLocation>().Where(x => x.MapLocationId == gdMapLocationId).FirstOrDefaultAsync();
		}

		public static async Task<Guid> AddMapLocationAsync (MapLocation mapLocation)
		{
			await DataAccessAsync.Instance.InsertAsync(mapLocation);
			// Returns the id held by the passed object after the insert, not a value produced by
			// this method.
			return mapLocation.MapLocationId;
		}

		public static async Task TruncateTable()
		{
			// Deletes every MapLocation row, for all maps at once.
			await DataAccessAsync.Instance.DeleteAllAsync<MapLocation>();
		}
	}
}
