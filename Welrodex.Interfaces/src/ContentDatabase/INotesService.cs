using Welrodex.Models.ContentDatabase;
using System;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface INotesService
    {
        Task<Note> GetNotes(Guid noteId);
        Task<Note> GetNotesByTargetId(Guid targetId);
        
        /// <summary>
        /// Updates an existing Note at the data store or Adds a new Note to the data store. 
        /// Requirements: Primary Key on the provided Note must match an existing primary key in the datastore. 
        /// </summary>
        /// <param name="note">A valid Note item to store at the data source.</param>
        /// <returns></returns>
        Task<bool> AddUpdateNoteAsync(Note note);
    }
}
