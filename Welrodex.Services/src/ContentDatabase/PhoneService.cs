/*
 * Fetches and upserts Phone rows through the content database access service. Both methods take an
 * async connection first and report a missing one as null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Services.ContentDatabase
{
    public class PhoneService : IPhoneService
    {
        private IContentDatabaseAccessService _contentDatabaseAccessService;
        public PhoneService(IContentDatabaseAccessService contentDatabaseAccessService)
        {
            _contentDatabaseAccessService = contentDatabaseAccessService;
        }
        public async Task<Phone> GetPhoneByIdAsync(Guid targetId)
        {
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();
            if (connection == null) return null;
            var phone = await connection.Table<Phone>().FirstOrDefaultAsync(x => x.PhoneId == targetId);
            // Any stored number containing "1-988" is shortened to "988" on the returned object
            // only. Nothing here writes that change back.
            if (phone?.PhoneNumber != null && phone.PhoneNumber.Contains("1-988")) phone.PhoneNumber = "988";
            return phone;
        }
        /// <summary>
        /// The nullable result separates three outcomes: null for no connection, false when no row
        /// was affected, and true when the insert or update changed a row.
        /// </summary>
        public async Task<bool?> AddUpdatePhoneAsync(Phone phone)
        {
            int rowsAffected = 0;
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();
            if (connection == null) return null;

            var localPhone = await connection.Table<Phone>().FirstOrDefaultAsync(p => p.PhoneId == phone.PhoneId);
            if (localPhone == null)
            {
                rowsAffected = await connection.InsertAsync(phone);
            }
            else
            {
                rowsAffected = await connection.UpdateAsync(phone);
            }

            return rowsAffected > 0;
        }
    }
}
