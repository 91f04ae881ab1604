/*
 * Looks up location types: one by id, or through raw SQL the types used by locations on a given
 * map.
 */
using WELRODEX.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;

namespace WELRODEX.Data.Lib
{
	public static class MapLocationTypeLib
	{
		public static async Task<MapLocationType> GetMapLocationTypeAsync(Guid id)
		{
			return await DataAccessAsync.Instance.Table<MapLocationType>().Where(x => x.MapLocationTypeId == id).FirstOrDefaultAsync();
		}

		public static async Task<List<MapLocationType>> GetMapLocationTypesByMapIdAsync(Guid mapId)
		{
			// The joins keep only types with at least one location on this map, and GROUP BY
			// leaves one row per type, ordered by MapLocationTypeOrder.
			return await DataAccessAsync.Instance.QueryAsync<MapLocationType>(
				@"SELECT mlt.* from MapLocationType mlt
                    JOIN MapLocation ml ON ml.MapLocationTypeId = mlt.MapLocationTypeId
                    JOIN Map m on m.MapId = ml.MapLocationMapId
                    WHERE m.MapId = ?
                    GROUP BY mlt.MapLocationTypeId 
                    ORDER BY mlt.MapLocationTypeOrder ASC", mapId.ToString());
		}
	}
}
