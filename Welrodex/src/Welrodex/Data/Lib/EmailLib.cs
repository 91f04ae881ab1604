/*
 * Looks up one Email by id, either synchronously on DataAccess under its shared lock or
 * asynchronously on DataAccessAsync; both return null when no row has that id.
 */
using WELRODEX.Data.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace WELRODEX.Data.Lib
{
    public static class EmailLib
    {
        public static Email GetEmail(Guid id)
        {
            lock (DataAccess.Instance.locker)
            {
                return DataAccess.Instance
                    .Table<Email>()
                    .FirstOrDefault(x => x.EmailId == id);
            }
        }

        public static async Task<Email> GetEmailAsync(Guid id)
        {
            return await DataAccessAsync.Instance
                .Table<Email>()
                .Where(x => x.EmailId == id)
                .FirstOrDefaultAsync();
        }
    }
}
