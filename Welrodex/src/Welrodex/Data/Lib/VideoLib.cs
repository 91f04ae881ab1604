/*
 * Static helpers that read and write Video records. Synchronous reads go through DataAccess under
 * its shared lock, while async reads and all writes go through DataAccessAsync without taking that
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Data.Models;

namespace WELRODEX.Data.Lib
{
    public static class VideoLib
    {
        public static Video GetVideo(Guid id)
        {
            // Holding the shared locker keeps this read from overlapping other code that locks the
            // same object; FirstOrDefault gives the default value when no row has this id.
            lock (DataAccess.Instance.locker)
            {
                return DataAccess.Instance.Table<Video>().FirstOrDefault(x => x.VideoId == id);
            }
        }

        public static async Task<Video> GetVideoAsync(Guid id)
        {
            return await DataAccessAsync.Instance.Table<Video>().Where(x => x.VideoId == id).FirstOrDefaultAsync();
        }

        public static IEnumerable<Video> GetAllVideos()
        {
            lock (DataAccess.Instance.locker)
            {
                // ToList runs the query while the lock is still held, so rows are read before the
                // lock is released.
                return (from i in DataAccess.Instance.Table<Video>().ToList()
                        select i).ToList();
            }
        }



        public static async Task<List<Video>> GetAllVideosAsync()
        {
            return await DataAccessAsync.Instance.Table<Video>().ToListAsync();
        }

        public static async Task UpdateVideo(Video video)
        {
            // A null video is ignored, and the update is never sent.
            if (video == null)
            {
                return;
            }
            await DataAccessAsync.Instance.UpdateAsync(video);
        }

        public static async Task AddVideo(Video video)
        {
            if (video == null)
            {
                return;
            }
            await DataAccessAsync.Instance.InsertAsync(video);
        }
    }
}
