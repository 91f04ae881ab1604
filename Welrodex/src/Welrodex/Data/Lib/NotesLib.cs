using System;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Data.Models;
using WELRODEX.Settings;
using WELRODEX.Utilities;

namespace WELRODEX.Data.Lib
{
    public static class NotesLib
    {
        public static Notes GetNotes(Guid id)
        {
            lock (DataAccess.Instance.locker)
            {
                return DataAccess.Instance.Table<Notes>().FirstOrDefault(x => x.NotesId == id);
            }
        }

        public static async Task<Guid> AddNotesAsync(Notes notes)
        {
            if (notes.NotesId.Equals(Guid.Empty))
            {
                notes.NotesId = Guid.NewGuid();
                await DataAccessAsync.Instance.InsertAsync(notes);
            }
            else
            {
                await DataAccessAsync.Instance.UpdateAsync(notes);
            }

            return notes.NotesId;
        }

        public static async Task<Notes> GetNotesAsync(Guid id)
        {
            return await DataAccessAsync.Instance.Table<Notes>().Where(x => x.NotesId == id).FirstOrDefaultAsync();
        }

        public static Notes GetNotesByTargetId(Guid targetId)
        {
            lock (DataAccess.Instance.locker)
            {
                //	First, find notes that match the target ID and are associated with content available to the user, or notes created by the user
                if (ApplicationSettings.FilterContentByRoles &&
                    !WelrodexShared.SkipRoleFilteringForContent &&
                    !string.IsNullOrEmpty(UserSettings.CurrentlySelectedRoleId) &&
                    UserSettings.CurrentlySelectedRoleId != Guid.Empty.ToString())
                {
                    var roleId = new Guid(UserSettings.CurrentlySelectedRoleId);
                    var filteredNote = DataAccess.Instance.Table<Notes>().FirstOrDefault(x => x.NotesTargetId == targetId &&
                    (x.NotesRoleId == roleId || x.NotesRoleId == Guid.Empty));
                    if (filteredNote != null)
                    {
                        return filteredNote;
                    }
                }

                //	Second, find notes that just match the target ID even if we didn't find any notes that met the above criteria
                return DataAccess.Instance.Table<Notes>().FirstOrDefault(x => x.NotesTargetId == targetId);
            }
        }

        public static async Task<Notes> GetNotesByTargetIdAsync(Guid targetId)
        {
            //	First, find notes that match the target ID and are associated with content available to the user, or notes created by the user
            if (ApplicationSettings.FilterContentByRoles &&
                !WelrodexShared.SkipRoleFilteringForContent &&
                !string.IsNullOrEmpty(UserSettings.CurrentlySelectedRoleId) &&
                UserSettings.CurrentlySelectedRoleId != Guid.Empty.ToString())
            {
                var roleId = new Guid(UserSettings.CurrentlySelectedRoleId);
                var filteredNote = await DataAccessAsync.Instance.Table<Notes>().Where(x => x.NotesTargetId == targetId &&
                    (x.NotesRoleId == roleId || x.NotesRoleId == Guid.Empty)).FirstOrDefaultAsync();
                if (filteredNote != null)
                {
                    return filteredNote;
                }
            }

            //	Second, find notes that just match the target ID even if we didn't find any notes that met the above criteria
            return await DataAccessAsync.Instance.Table<Notes>().Where(x => x.NotesTargetId == targetId).FirstOrDefaultAsync();
        }
    }
}
