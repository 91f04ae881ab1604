/*
 * Defines the stored notes record and gives it two file helpers. One helper resolves the relative
 * NotesSource to a full local path. The other checks whether that path exists in PCLStorage local
 * storage. AddAsync passes the record to NotesLib to be saved.
 */
using System;
using SQLite;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// Used only to support two actions: generating an 'add notes' button in the module header HTML, and to define a root object on the module screen.
    /// </summary>
    public class Notes
    {
        [PrimaryKey]
        public Guid NotesId { get; set; }
        public string NotesSource { get; set; }
        public string NotesHtml { get; set; }
        public Guid NotesTargetId { get; set; }

        public Guid NotesRoleId { get; set; }

        public string AbsoluteNotesSource => Utilities.WelrodexShared.RelativePathToFullPath(this.NotesSource);

        public string ToolbarItemIconPath => Utilities.WelrodexShared.RelativePathToFullPath(Dynamic.DynamicStyles.NotesNavMenuButtonIcon, true);

        /// <summary>
        /// Only a NotFound result counts as missing, so any other existence result, such as a
        /// folder at that path, counts as present.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> SourceExists() => await PCLStorage.FileSystem.Current.LocalStorage.CheckExistsAsync(AbsoluteNotesSource) != PCLStorage.ExistenceCheckResult.NotFound;

        public async System.Threading.Tasks.Task<Guid> AddAsync() => await Lib.NotesLib.AddNotesAsync(this);
    }
}
