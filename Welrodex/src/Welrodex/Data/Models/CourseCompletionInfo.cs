/*
 * Stores one course completion record keyed by a Guid, holding pretest state, fail strikes and
 * completion date. It saves itself by passing itself to CourseCompletionInfoLib for insert or
 * update. Reset and ResetAsync clear the progress fields and write the change at once, and
 * CurrentCourseInfo reads the active record through the same library.
 */
using System;
using System.Threading.Tasks;
using WELRODEX.Data.Lib;

namespace WELRODEX.Data.Models
{
    public class CourseCompletionInfo
    {
        public CourseCompletionInfo()
        {
            // New records start with no fail strikes, and Reset puts the count back to zero.
            FailStrikes = 0;
        }

        [SQLite.PrimaryKeyAttribute]
        public Guid CourseCompletionInfoId { get; set; }
        public String CourseCompletionInfoDODID { get; set; }
        public String CompletionCertificatePath { get; set; }
        public bool PretestCourseOverriden { get; set; }
        public bool PretestTaken { get; set; }
        public int FailStrikes { get; set; }
        public DateTime CompletionDate { get; set; }
        /// <summary>
        /// CompletionDate is a non-nullable DateTime; this flag is kept beside it, and Reset
        /// changes neither of them.
        /// </summary>
        public bool CompletionDateIsSet { get; set; }


		/// <summary>
		/// Insert CourseCompletionInfo in database and return its ID.
		/// </summary>
		/// <returns></returns>
		public Guid Add()
        {
            return CourseCompletionInfoLib.AddCourseCompletionInfo(this);
        }

        public async Task<Guid> AddAsync()
        {
            return await CourseCompletionInfoLib.AddCourseCompletionInfoAsync(this);
        }


		/// <summary>
		/// Update CourseCompletionInfo in database with matching ID
		/// </summary>
		public void Update()
        {
            CourseCompletionInfoLib.UpdateCourseCompletionInfo(this);
        }

        public async Task UpdateAsync()
        {
            await CourseCompletionInfoLib.UpdateCourseCompletionInfoAsync(this);
        }

        /// <summary>
        /// Clears the identifier, certificate path, pretest flags and strikes, but keeps the Id and
        /// both completion date fields, then saves through Update so the row with this Id is
        /// overwritten.
        /// </summary>
        public void Reset()
        {
            CourseCompletionInfoDODID = string.Empty;
            CompletionCertificatePath = string.Empty;
            PretestCourseOverriden = false;
            PretestTaken = false;
            FailStrikes = 0;

            Update();
        }

        public async Task ResetAsync()
        {
            CourseCompletionInfoDODID = string.Empty;
            CompletionCertificatePath = string.Empty;
            PretestCourseOverriden = false;
            PretestTaken = false;
            FailStrikes = 0;

            await UpdateAsync();
        }

        public static CourseCompletionInfo CurrentCourseInfo
        {
            // The getter calls the library on every read, so nothing is cached here.
            get { return CourseCompletionInfoLib.GetCurrentCourseCompletionInfo(); }
        }
    }
}
