using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using WELRODEX.Data.Models;

namespace WELRODEX.Data.Lib
{
    public static class InterfaceLib
    {

        /// <summary>
        /// Fetches a Course from the Interface Table
        /// </summary>
        /// <param name="id">Guid of Course</param>
        public static async Task<Interface> GetCourseAsync(Guid id)
        {
            return await DataAccessAsync.Instance.Table<Interface>().Where(x => x.InterfaceId == id).FirstOrDefaultAsync();
        }

    }
}
