using System;
using WELRODEX.Data.Models;
using System.Threading.Tasks;
using System.Linq;
using SQLite;
using System.Collections.Generic;
using Xamarin.Forms;

namespace WELRODEX.Data.Lib
{
	public static class CourseCompletionInfoLib
	{
		#region methods

		/// <summary>
		/// Adds the course completion info.
		/// </summary>
		/// <returns>The of added CourseCompletionInfo.</returns>
		/// <param name="courseCompletionInfo">Course completion info.</param>
		public static Guid AddCourseCompletionInfo (CourseCompletionInfo courseCompletionInfo) {
			Guid result;
			lock (DataAccess.Instance.locker) { 
				result = courseCompletionInfo.CourseCompletionInfoId;
				if (result.Equals(Guid.Empty)) {
					courseCompletionInfo.CourseCompletionInfoId = Guid.NewGuid ();
					DataAccess.Instance.Insert(courseCompletionInfo);
				}
				else {
					DataAccess.Instance.Update (courseCompletionInfo);
				}
				result = courseCompletionInfo.CourseCompletionInfoId;
			} 

			return result;
		}

		/// <summary>
		/// Checks if all courses that counting for completion have been completed.  This is exclusive to a particular running course.  Note that this must return
		/// a Task of Boolean so it can be called asynchronously
		/// </summary>
		/// <returns><c>true</c>, if the current running course is complete, <c>false</c> otherwise.</returns>
		public static async Task<bool> CurrentRunningCourseIsComplete() {
			string sql = @"SELECT l.* FROM Link l
                            LEFT OUTER JOIN ViewedContent vc on l.LinkId = vc.LinkId
                            WHERE vc.ViewedContentId IS NULL OR vc.ViewedContentIsComplete == 0";
			List<Link> result = await DataAccessAsync.Instance.QueryAsync<Link> (sql);
			//if any course is not complete, we return false
			result.RemoveAll (x => x.BlocksViewedTracking);
			return (result == null || result.Count () < 1) ? true : false;
		}

		/// <summary>
		/// Is designed to be awaited and return the course completion info Asynchronously
		/// </summary>
		/// <returns>The add course completion info async.</returns>
		/// <param name="courseCompletionInfo">Course completion info.</param>
		public static async Task<Guid> AddCourseCompletionInfoAsync (CourseCompletionInfo courseCompletionInfo) {
			if (courseCompletionInfo.CourseCompletionInfoId.Equals (Guid.Empty)) {
				courseCompletionInfo.CourseCompletionInfoId = Guid.NewGuid ();
				await DataAccessAsync.Instance.InsertAsync (courseCompletionInfo);
			} else {
				await DataAccessAsync.Instance.UpdateAsync (courseCompletionInfo);
			}
			return courseCompletionInfo.CourseCompletionInfoId;
		}

		public static void UpdateCourseCompletionInfo (CourseCompletionInfo courseCompletionInfo) {
			lock (DataAccess.Instance.locker) {
				DataAccess.Instance.Update (courseCompletionInfo);
			}
		}

		public static async Task UpdateCourseCompletionInfoAsync (CourseCompletionInfo courseCompletionInfo) {
			await DataAccessAsync.Instance.UpdateAsync (courseCompletionInfo);
		}


		/// <summary>
		/// Gets the current course completion info.
		/// Assumes that datastore has only one course completion info set
		/// </summary>
		/// <returns>The current course completion info.</returns>
		public static CourseCompletionInfo GetCurrentCourseCompletionInfo() {
			lock (DataAccess.Instance.locker) {
				CourseCompletionInfo completionInfo = DataAccess.Instance.Table<CourseCompletionInfo>().FirstOrDefault();

				//if no course completion info created, create now and return it
				if (completionInfo == null) {
					completionInfo = new CourseCompletionInfo();
					completionInfo.CourseCompletionInfoId = Guid.NewGuid();
					DataAccess.Instance.Insert(completionInfo);
				}
			    return completionInfo;
			}
		}

		#endregion

	}
}
