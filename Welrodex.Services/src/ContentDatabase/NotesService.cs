/*
 * Reads and upserts Note rows through the content database access service, one query or write per
 * call. Each method first asks for an async connection and treats a missing one as nothing found:
 * the getters return null and the upsert returns false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Services.ContentDatabase
{
    public class NotesService : INotesService
    {
        private IContentDatabaseAccessService _contentDatabaseAccessService;
        public NotesService(IContentDatabaseAccessService contentDatabaseAccessService, IContentService contentService)
        {
            _contentDatabaseAccessService = contentDatabaseAccessService;
        }
        public async Task<Note> GetNotes(Guid noteId)
        {
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();
            if (connection == null) return null;

            // FirstOrDefaultAsync yields null when no note has this id, so callers cannot tell a
            // missing note from a missing connection.
            return await connection.Table<Note>().FirstOrDefaultAsync(n => n.NotesId == noteId);
        }
        public async Task<Note> GetNotesByTargetId(Guid targetId)
        {
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();
            if (connection == null) return null;

            // Several notes may share a target id, and the query sets no ordering to pick among
            // them.
            return await connection.Table<Note>().FirstOrDefaultAsync(nt => nt.NotesTargetId == targetId);
        }
        public async Task<bool> AddUpdateNoteAsync(Note note)
        {
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();
            if (connection == null) return false;

            int rowsAffected;
            // Existence is decided by NotesId alone, so a note with a new id is inserted even if
            // another note already has the same target.
            var foundNote = await connection.Table<Note>().FirstOrDefaultAsync(n => n.NotesId == note.NotesId);
            if (foundNote == null)
            {
                rowsAffected = await connection.InsertAsync(note);
            }
            else
            {
                rowsAffected = await connection.UpdateAsync(note); 
            }

            return rowsAffected > 0;
        }
    }
}
