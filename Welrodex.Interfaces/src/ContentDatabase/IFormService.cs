/*
 * Declares one asynchronous lookup of a Form record by its Guid.
 */
using Welrodex.Models.ContentDatabase;
using System;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IFormService
    {
        Task<Form> GetFormByIdAsync(Guid formId);
    }
}
