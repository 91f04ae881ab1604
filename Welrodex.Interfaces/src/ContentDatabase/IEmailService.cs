/*
 * Declares one asynchronous lookup of an Email record by its Guid.
 */
using Welrodex.Models.ContentDatabase;
using System;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IEmailService
    {
        Task<Email> GetByIdAsync(Guid emailId);
    }
}
