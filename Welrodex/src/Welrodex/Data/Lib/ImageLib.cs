using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Data.Models;

namespace WELRODEX.Data.Lib
{
    public static class ImageLib
    {


        /// <summary>
        /// Fetches Image from Image Table
        /// </summary>
        /// <param name="id">Guid of Image</param>
        public static Image GetImage(Guid id)
        {
            lock (DataAccess.Instance.locker)
            {
                return DataAccess.Instance.Table<Image>().FirstOrDefault(x => x.ImageId == id);
            }
        }

        /// <summary>
        /// Fetches Image from Image Table
        /// </summary>
        /// <param name="id">Guid of Image</param>
        public static async Task<Image> GetImageAsync(Guid id)
        {
            return await DataAccessAsync.Instance.Table<Image>().Where(x => x.ImageId == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Fetches all Images from the Image Table
        /// </summary>
        public static List<Image> GetAllImages()
        {
            List<Image> ret = new List<Image>();
            lock (DataAccess.Instance.locker)
            {
                ret = DataAccess.Instance.Table<Image>().ToList().Select(i =>
                {
                    return i;
                }).ToList();
            }
            return ret;
        }

        /// <summary>
        /// Fetches all Images from the Image Table, async
        /// </summary>
        public static async Task<List<Image>> GetAllImagesAsync()
        {
            return await DataAccessAsync.Instance.Table<Image>().ToListAsync();
        }

    }
}
