using System;
using System.Threading.Tasks;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IPhoneService
    {
        Task<Phone> GetPhoneByIdAsync(Guid targetId);
        /// <summary>
        /// Updates an existing Phone or Adds a new Phone if it does not exist in the database
        /// or can't be found on the provided matching Id field.
        /// </summary>
        /// <param name="phone">Context of the Phone definition we are updating to the database</param>
        Task<bool?> AddUpdatePhoneAsync(Phone phone);
    }
}
