using Welrodex.Models.ContentDatabase;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Welrodex.Models.Enums;

namespace Welrodex.Interfaces.ContentDatabase
{
    /// <summary>
    /// Obtain reference information about named application elements.
    /// </summary>
    public interface ICourseCompletionInfoService
    {
        /// <summary>
        /// Adds a Course Completion Info record to the database. 
        /// Note: This CAN and WILL throw an exception if the action cannot be performed.
        /// </summary>
        /// <returns></returns>
        void AddCourseCompletionInfo(CourseCompletionInfo courseCompletionInfo);

        /// <summary>
        /// Checks to see if the current running course is complete by examining several characteristics
        /// of the course run.
        /// 
        /// This will ALWAYS be Async to add compatibility from background processes.
        /// </summary>
        /// <returns></returns>
        Task<bool> CurrentRunningCourseIsComplete(IViewedContentService viewedContentService, bool displayDebugAlert = false);

        /// <summary>
        /// Adds a Course Completion Info record to the database. 
        /// Note: This CAN and WILL throw an exception if the action cannot be performed.
        /// </summary>
        /// <returns></returns>
        Task AddCourseCompletionInfoAsync(CourseCompletionInfo courseCompletionInfo);

        /// <summary>
        /// Updates a Course Completion Info record to the database. 
        /// Note: This CAN and WILL throw an exception if the action cannot be performed.
        /// </summary>
        /// <returns></returns>
        void UpdateCourseCompletionInfo(CourseCompletionInfo courseCompletionInfo);

        /// <summary>
        /// Updates a Course Completion Info record to the database. 
        /// Note: This CAN and WILL throw an exception if the action cannot be performed.
        /// </summary>
        /// <returns></returns>
        Task UpdateCourseCompletionInfoAsync(CourseCompletionInfo courseCompletionInfo);
        /// <summary>
        /// Tries to locate the current course completion info for the active session
        /// </summary>
        /// <returns></returns>
        CourseCompletionInfo GetCurrentCourseCompletionInfo();

        /// <summary>
        /// Deletes all course completion information
        /// DANGER! - Cannot be undone
        /// </summary>
        void DeleteAll();

        /// <summary>
        /// Deletes all course completion information
        /// DANGER! - Cannot be undone
        /// </summary>
        Task DeleteAllAsync();

        Task<List<CourseCompletionInfo>> GetAllCourseCompletionInfo();
    }
}
