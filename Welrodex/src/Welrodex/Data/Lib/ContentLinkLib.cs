/*
 * Stores and queries ContentLink rows, which pair a ContentId with a LinkId and carry an ordering
 * value. Synchronous calls hold the shared DataAccess.Instance.locker, and async calls go through
 * DataAccessAsync without locking. Saving uses the same rule as content: an empty ContentLinkId
 * means a new Guid and an insert, otherwise an update. The questionnaire check walks from a link
 * to its first content, then to that content's TargetId, and finally asks QuestionnaireLib.
 */
using System;
using System.Collections.Generic;
using WELRODEX.Data.Models;
using System.Linq;
using System.Threading.Tasks;

namespace WELRODEX.Data.Lib
{
    public static class ContentLinkLib
    {
        #region CRUD
        public static Guid AddContentLink(ContentLink contentLink)
        {
            lock (DataAccess.Instance.locker)
            {
                Guid contentLinkId = contentLink.ContentLinkId;
                if (contentLinkId.Equals(Guid.Empty))
                {
                    contentLink.ContentLinkId = Guid.NewGuid();
                    DataAccess.Instance.Insert(contentLink);
                }
                else
                {
                    DataAccess.Instance.Update(contentLink);
                }

                return contentLink.ContentLinkId;
            }
        }
        public static async Task<Guid> AddContentLinkAsync(ContentLink contentLink)
        {
            if (contentLink.ContentLinkId.Equals(Guid.Empty))
            {
                contentLink.ContentLinkId = Guid.NewGuid();
                await DataAccessAsync.Instance.InsertAsync(contentLink);
            }
            else
            {
                await DataAccessAsync.Instance.UpdateAsync(contentLink);
            }

            return contentLink.ContentLinkId;
        }

        /// <summary>
        /// Lists every link row whose ContentId equals this content's id, or an empty list if there
        /// are none.
        /// </summary>
        public static List<ContentLink> GetContentLinksForContent(Content content)
        {
            lock (DataAccess.Instance.locker)
            {
                return DataAccess.Instance.Table<ContentLink>().Where(cl => cl.ContentId == content.ContentId).ToList();
            }
        }

        /// <summary>
        /// Finds an existing row for the same LinkId and ContentId pair, or null if none exists.
        /// </summary>
        public static async Task<ContentLink> GetMatchingContentLinkAsync(ContentLink contentLink)
        {
            return await DataAccessAsync.Instance.Table<ContentLink>().Where(x => x.LinkId == contentLink.LinkId && x.ContentId == contentLink.ContentId).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Both tables are loaded and filtered in memory under the lock. The await comes after the
        /// lock block because C# does not allow await inside a lock statement. If the link has no
        /// rows, contentId stays Guid.Empty. If no content matches, conseId stays Guid.Empty too.
        /// </summary>
        public async static Task<bool> IsLinkQuestionnaire(Guid LinkId)
        {
            Guid conseId;
            lock (DataAccess.Instance.locker)
            {
                var theLinks = DataAccess.Instance.Table<ContentLink>().ToList().Where(cl => cl.LinkId == LinkId).Select(cl => cl.ContentId);
                Guid contentId = theLinks.FirstOrDefault();
                var contents = DataAccess.Instance.Table<Content>().ToList().Where(cl => cl.ContentId == contentId).Select(cl => cl.TargetId);
                conseId = contents.FirstOrDefault();
            }

            // The result is true only when a questionnaire exists whose id equals the first linked
            // content's TargetId.
            if (await Lib.QuestionnaireLib.GetQuestionnaireAsync(conseId) != null)
            {
                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// The ?. and ?? return Guid.Empty instead of throwing when no link row references this
        /// content.
        /// </summary>
        public async static Task<Guid> GetLinkIdByContentIdAsync(Guid contentId)
        {
            return (await DataAccessAsync.Instance.Table<ContentLink>().Where(x => x.ContentId == contentId).FirstOrDefaultAsync())?.LinkId ?? Guid.Empty;
        }
    }
}
