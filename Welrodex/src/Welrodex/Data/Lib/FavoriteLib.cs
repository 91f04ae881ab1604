// Stores the links and contents a user marked as favorite.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Data.Models;

namespace WELRODEX.Data.Lib
{
    /// <summary>
    /// The synchronous methods hold DataAccess.Instance.locker for their database work. The async
    /// variants go through DataAccessAsync without that lock.
    /// </summary>
    public static class FavoriteLib
    {
        /// <summary>
        /// An empty id marks a new favorite: a new Guid is written onto the caller's object and the
        /// row is inserted. Any other id is updated. Either way the returned id matches the
        /// object's id.
        /// </summary>
        public static Guid AddFavorite(Favorite favorite)
        {
            lock (DataAccess.Instance.locker)
            {
                if (favorite.FavoriteId.Equals(Guid.Empty))
                {
                    favorite.FavoriteId = Guid.NewGuid();
                    DataAccess.Instance.Insert(favorite);
                }
                else
                {
                    DataAccess.Instance.Update(favorite);
                }
                return favorite.FavoriteId;
            }
        }

        public static async Task<Guid> AddFavoriteAsync(Favorite favorite)
        {
            if (favorite.FavoriteId.Equals(Guid.Empty))
            {
                favorite.FavoriteId = Guid.NewGuid();
                await DataAccessAsync.Instance.InsertAsync(favorite);
            }
            else
            {
                await DataAccessAsync.Instance.UpdateAsync(favorite);
            }
            return favorite.FavoriteId;
        }

        /// <summary>
        /// Deletes the stored row found by user and link or content, not the passed object. A
        /// favorite built without its id can still be removed. Nothing happens when no row matches.
        /// </summary>
        public static void DeleteFavorite(Favorite favorite)
        {
            lock (DataAccess.Instance.locker)
            {
                var stored = GetMatchingFavorite(favorite);
                if (stored != null)
                    DataAccess.Instance.Delete(stored);
            }
        }

        public static async Task DeleteFavoriteAsync(Favorite favorite)
        {
            var stored = await GetMatchingFavoriteAsync(favorite);
            if (stored != null)
                await DataAccessAsync.Instance.DeleteAsync(stored);
        }

        /// <summary>
        /// GetMatchingFavorite takes the lock itself, so this method does not.
        /// </summary>
        public static bool FavoriteExists(Favorite favorite)
        {
            return GetMatchingFavorite(favorite) != null;
        }

        public static async Task<bool> FavoriteExistsAsync(Favorite favorite)
        {
            return await GetMatchingFavoriteAsync(favorite) != null;
        }

        /// <summary>
        /// A row matches on the same UserId plus an equal LinkId or an equal ContentId, but only
        /// when the probe's id is non-empty. For example, a probe with an empty LinkId and
        /// ContentId X matches the user's first row with ContentId X. A probe with both ids empty
        /// finds nothing.
        /// </summary>
        public static Favorite GetMatchingFavorite(Favorite favorite)
        {
            lock (DataAccess.Instance.locker)
            {
                return DataAccess.Instance.Table<Favorite>()
                    .FirstOrDefault(x => x.UserId == favorite.UserId
                        && ((favorite.LinkId != Guid.Empty && x.LinkId == favorite.LinkId)
                            || (favorite.ContentId != Guid.Empty && x.ContentId == favorite.ContentId)));
            }
        }

        public static async Task<Favorite> GetMatchingFavoriteAsync(Favorite favorite)
        {
            return await DataAccessAsync.Instance.Table<Favorite>()
                .Where(x => x.UserId == favorite.UserId
                    && ((favorite.LinkId != Guid.Empty && x.LinkId == favorite.LinkId)
                        || (favorite.ContentId != Guid.Empty && x.ContentId == favorite.ContentId))).FirstOrDefaultAsync();
        }

        public static List<Link> GetFavoriteLinksByUserId(Guid userId)
        {
            lock (DataAccess.Instance.locker)
            {
                // DISTINCT collapses a link that is favorited more than once into one row. Results
                // are ordered by LinkText.
                return DataAccess.Instance.Query<Link>("SELECT DISTINCT l.* FROM Link l JOIN Favorite f ON l.LinkId = f.LinkId WHERE f.UserId = ? ORDER BY l.LinkText", userId);
            }
        }

        public static async Task<List<Link>> GetFavoriteLinksByUserIdAsync(Guid userId)
        {
            return await DataAccessAsync.Instance.QueryAsync<Link>("SELECT DISTINCT l.* FROM Link l JOIN Favorite f ON l.LinkId = f.LinkId WHERE f.UserId = ? ORDER BY l.LinkText", userId);
        }

        public static List<Content> GetFavoriteContentByUserId(Guid userId)
        {
            lock (DataAccess.Instance.locker)
            {
                // Unlike the link query, no ORDER BY is given, so the row order is left to the
                // database.
                return DataAccess.Instance.Query<Content>("SELECT DISTINCT c.* FROM Content c JOIN Favorite f ON c.ContentId = f.ContentId WHERE f.UserId = ?", userId);
            }
        }

        public static async Task<List<Content>> GetFavoriteContentByUserIdAsync(Guid userId)
        {
            return await DataAccessAsync.Instance.QueryAsync<Content>("SELECT DISTINCT c.* FROM Content c JOIN Favorite f ON c.ContentId = f.ContentId WHERE f.UserId = ?", userId);
        }
    }
}
