/*
 * Reads and saves Phone rows through two shared data-access instances. The synchronous calls hold
 * DataAccess.Instance.locker, so no two of these locked blocks run at once, while the async read
 * goes through DataAccessAsync without that lock.
 */
using WELRODEX.Data.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace WELRODEX.Data.Lib
{
    public static class PhoneLib
    {
        public static Phone GetPhone(Guid id)
        {
            lock (DataAccess.Instance.locker)
            {
                return DataAccess.Instance.Table<Phone>().FirstOrDefault(x => x.PhoneId == id);
            }
        }

        public static async Task<Phone> GetPhoneAsync(Guid id)
        {
            return await DataAccessAsync.Instance.Table<Phone>().Where(x => x.PhoneId == id).FirstOrDefaultAsync();
        }

        public static Guid AddPhone(Phone phone)
        {
            lock (DataAccess.Instance.locker)
            {
                var phoneId = phone.PhoneId;
                // An empty PhoneId marks a new record. A fresh Guid is assigned before the insert,
                // so the caller gets the new id back. Any other id is updated in place.
                if (phoneId.Equals(Guid.Empty))
                {
                    phone.PhoneId = Guid.NewGuid();
                    DataAccess.Instance.Insert(phone);
                }
                else
                {
                    DataAccess.Instance.Update(phone);
                }

                return phone.PhoneId;
            }
        }
    }
}
