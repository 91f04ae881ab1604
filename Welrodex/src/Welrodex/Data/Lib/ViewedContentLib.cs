using System;
using System.Collections.Generic;
using System.Linq;
using WELRODEX.Data.Models;
using WELRODEX.Settings;
using System.Threading.Tasks;
using System.Diagnostics;
using SQLite;
using Xamarin.Forms;

namespace WELRODEX.Data.Lib
{
	public static class ViewedContentLib
	{
		public static void DropTable()
		{
			DataAccess.Instance.DropTable<ViewedContent>();
		}

		public static Guid AddViewedContent(ViewedContent viewedContent)
		{
			Guid result;

			lock (DataAccess.Instance.locker)
			{
				result = viewedContent.ViewedContentId;

				if (result.Equals(Guid.Empty))
				{
					viewedContent.ViewedContentId = Guid.NewGuid();
					DataAccess.Instance.Insert(viewedContent);
				}
				else
				{
					DataAccess.Instance.Update(viewedContent);
				}
				result = viewedContent.ViewedContentId;
			}

			return result;
		}

		public static async Task<Guid> AddViewedContentAsync(ViewedContent viewedContent)
		{
			return await AddViewedContentAsync(viewedContent, 0);
		}

		public static async Task<Guid> AddViewedContentAsync(ViewedContent viewedContent, int recursiveTries)
		{
			int maxTries = 10;
			Guid initialId = viewedContent.ViewedContentId;

			try
			{
				if (viewedContent.ViewedContentId.Equals(Guid.Empty))
				{
					viewedContent.ViewedContentId = Guid.NewGuid();
					await DataAccessAsync.Instance.InsertAsync(viewedContent);
				}
				else
				{
					await DataAccessAsync.Instance.UpdateAsync(viewedContent);
				}

				return viewedContent.ViewedContentId;
			}
			catch (SQLiteException ex)
			{
				#if DEBUG
				Debug.WriteLine("EXCEPTION in DataAccessAsync, probably locked db: {0}", ex);
				#endif

				if (recursiveTries < maxTries)
				{
					//try and save again
					viewedContent.ViewedContentId = initialId;
					return await AddViewedContentAsync(viewedContent, ++recursiveTries);
				}
				else
				{
					//if it still doesnt work, return an empty id
					return Guid.Empty;
				}
			}
		}

		public static void UpdateViewedContent(ViewedContent viewedContent)
		{
			lock (DataAccess.Instance.locker)
			{
				DataAccess.Instance.Update(viewedContent);
			}
		}

		public static async Task UpdateViewedContentAsync(ViewedContent viewedContent)
		{
			await DataAccessAsync.Instance.UpdateAsync(viewedContent);
		}

		public static void DeleteViewedContent(ViewedContent viewedContent)
		{
			lock (DataAccess.Instance.locker)
			{
				DataAccess.Instance.Delete(viewedContent);
			}
		}

		public static async Task DeleteViewedContentAsync(ViewedContent viewedContent)
		{
			await DataAccessAsync.Instance.DeleteAsync(viewedContent);
		}

		public static bool ViewedContentExists(ViewedContent viewedContent)
		{
			lock (DataAccess.Instance.locker)
			{
				return DataAccess.Instance.Table<ViewedContent>().FirstOrDefault(x => x.ViewedContentId == viewedContent.ViewedContentId) != null;
			}
		}

		public static async Task<bool> ViewedContentExistsAsync(ViewedContent viewedContent)
		{
			return await DataAccessAsync.Instance.Table<ViewedContent>().Where(x => x.LinkId == viewedContent.LinkId && x.ContentId == viewedContent.ContentId && x.CategoryId == viewedContent.CategoryId && x.UserId == viewedContent.UserId).FirstOrDefaultAsync() != null;
		}

		public static bool ViewedContentExistsForUserIdWithContentId(Guid contentId, Guid userId)
		{
			lock (DataAccess.Instance.locker)
			{
				return DataAccess.Instance.Table<ViewedContent>().FirstOrDefault(x => x.UserId == userId && x.ContentId == contentId) != null;
			}
		}

		public static async Task<bool> ViewedContentExistsForUserIdWithContentIdAsync(Guid contentId, Guid userId)
		{
			return await DataAccessAsync.Instance.Table<ViewedContent>().Where(x => x.UserId == userId && x.ContentId == contentId).FirstOrDefaultAsync() != null;
		}

		public static bool ViewedContentExistsForUserIdWithLinkId(Guid linkId, Guid userId)
		{
			lock (DataAccess.Instance.locker)
			{
				return DataAccess.Instance.Table<ViewedContent>().FirstOrDefault(x => x.UserId == userId && x.LinkId == linkId) != null;
			}
		}

		public static async Task<bool> ViewedContentExistsForUserIdWithLinkIdAsync(Guid linkId, Guid userId)
		{
			return await DataAccessAsync.Instance.Table<ViewedContent>().Where(x => x.UserId == userId && x.LinkId == linkId).FirstOrDefaultAsync() != null;
		}

		public static bool ViewedContentExistsForUserIdWithCategoryId(Guid categoryId, Guid userId)
		{
			lock (DataAccess.Instance.locker)
			{
				return DataAccess.Instance.Table<ViewedContent>().FirstOrDefault(x => x.UserId == userId && x.CategoryId == categoryId) != null;
			}
		}

		public static ViewedContent GetMatchingViewedContent(ViewedContent viewedContent)
		{
			lock (DataAccess.Instance.locker)
			{
				return DataAccess.Instance.Table<ViewedContent>()
					.FirstOrDefault(x => x.UserId == viewedContent.UserId
						&& ((viewedContent.ContentId != Guid.Empty && x.ContentId == viewedContent.ContentId)
							|| (viewedContent.LinkId != Guid.Empty && x.LinkId == viewedContent.LinkId)
							|| (viewedContent.CategoryId != Guid.Empty && x.CategoryId == viewedContent.CategoryId)));
			}
		}

		public static async Task<ViewedContent> GetMatchingViewedContentAsync(ViewedContent viewedContent)
		{
			return await DataAccessAsync.Instance.Table<ViewedContent>()
				.Where(x => x.UserId == viewedContent.UserId
					&& ((viewedContent.ContentId != Guid.Empty && x.ContentId == viewedContent.ContentId)
						|| (viewedContent.LinkId != Guid.Empty && x.LinkId == viewedContent.LinkId)
						|| (viewedContent.CategoryId != Guid.Empty && x.CategoryId == viewedContent.CategoryId))).FirstOrDefaultAsync();
		}

		public static List<Content> GetViewedContentByUserId(Guid UserId)
		{
			lock (DataAccess.Instance.locker)
			{
				return DataAccess.Instance.Query<Content>("SELECT DISTINCT c.* FROM Content c " +
						"JOIN ViewedContent v ON c.ContentId = v.ContentId " +
						"WHERE v.UserId = ? ", UserId);
			}
		}

		public static async Task<List<Content>> GetViewedContentByUserIdAsync(Guid UserId)
		{
			return await DataAccessAsync.Instance.QueryAsync<Content>("SELECT DISTINCT c.* FROM Content c " +
				"JOIN ViewedContent v ON c.ContentId = v.ContentId " +
				"WHERE v.UserId = ? ", UserId);
		}

		public static async Task<ViewedContent> GetViewedContentForCategory(Category category)
		{
			return await DataAccessAsync.Instance.Table<ViewedContent>().Where(x =>
				 x.CategoryId == category.CategoryId
				).FirstOrDefaultAsync();
		}

		public static async Task<ViewedContent> GetViewedContentByUserIdAndCategoryIdAsync(Guid userId, Guid categoryId)
		{
			return await DataAccessAsync.Instance.Table<ViewedContent>().Where(x =>
					x.UserId == userId && x.CategoryId == categoryId
				).FirstOrDefaultAsync();
		}

		public static List<Link> GetViewedLinksByUserId(Guid UserId)
		{
			lock (DataAccess.Instance.locker)
			{
				return DataAccess.Instance.Query<Link>("SELECT DISTINCT l.* FROM Link l " +
						"JOIN ViewedContent v ON l.LinkId = v.LinkId " +
						"WHERE v.UserId = ? ", UserId);
			}
		}

		public static async Task<List<Link>> GetViewedLinksByUserIdAsync(Guid UserId)
		{
			return await DataAccessAsync.Instance.QueryAsync<Link>("SELECT DISTINCT l.* FROM Link l " +
				"JOIN ViewedContent v ON l.LinkId = v.LinkId " +
				"WHERE v.UserId = ? ", UserId);
		}

		public static List<Category> GetViewedCategoriesByUserId(Guid UserId)
		{
			lock (DataAccess.Instance.locker)
			{
				return DataAccess.Instance.Query<Category>("SELECT DISTINCT c.* FROM Category c " +
						"JOIN ViewedContent v ON c.CategoryId = v.CategoryId " +
						"WHERE v.UserId = ? ", UserId);
			}
		}

		public static async Task<List<Category>> GetViewedCategoriesByUserIdAsync(Guid UserId)
		{
			return await DataAccessAsync.Instance.QueryAsync<Category>("SELECT DISTINCT c.* FROM Category c " +
				"JOIN ViewedContent v ON c.CategoryId = v.CategoryId " +
				"WHERE v.UserId = ? ", UserId);
		}

		public static bool CategoryIsComplete(Category category)
		{
			lock (DataAccess.Instance.locker)
			{
				return DataAccess.Instance.Table<ViewedContent>().FirstOrDefault(x => x.CategoryId == category.CategoryId && x.ViewedContentIsComplete == true) != null;
			}
		}

		public static ViewedContentStatus GetLinkViewedStatus(Link link)
		{
			lock (DataAccess.Instance.locker)
			{
				ViewedContent viewedContent = DataAccess.Instance.Table<ViewedContent>().FirstOrDefault(x => x.LinkId == link.LinkId);

				if (viewedContent == null)
				{
					return ViewedContentStatus.NotViewed;
				}
				else
				{
					return viewedContent.ViewedContentIsComplete ? ViewedContentStatus.Complete : ViewedContentStatus.Viewed;
				}
			}
		}

		public static ViewedContentStatus GetCategoryViewedStatus(Category category)
		{
			lock (DataAccess.Instance.locker)
			{
				List<Link> completeLinks = DataAccess.Instance.Query<Link>("SELECT l.* from Link l " +
						"LEFT OUTER JOIN ViewedContent vc on l.LinkId = vc.LinkId " +
						"WHERE l.LinkParentId = ? " +
						"AND l.LinkIsHidden = 0 " +
						"AND vc.ViewedContentId IS NOT NULL AND vc.ViewedContentIsComplete = 1", category.CategoryId);

				List<Link> viewedLinks = DataAccess.Instance.Query<Link>("SELECT l.* from Link l " +
						"LEFT OUTER JOIN ViewedContent vc on l.LinkId = vc.LinkId " +
						"WHERE l.LinkParentId = ? " +
						"AND l.LinkIsHidden = 0 " +
						"AND vc.ViewedContentId IS NOT NULL AND vc.ViewedContentIsComplete = 0", category.CategoryId);

				List<Link> notViewedLinks = DataAccess.Instance.Query<Link>("SELECT l.* from Link l " +
						"LEFT OUTER JOIN ViewedContent vc on l.LinkId = vc.LinkId " +
						"WHERE l.LinkParentId = ? " +
						"AND l.LinkIsHidden = 0 " +
						"AND vc.ViewedContentId IS NULL", category.CategoryId);

				viewedLinks.RemoveAll(x => x.BlocksViewedTracking);
				notViewedLinks.RemoveAll(x => x.BlocksViewedTracking);

				if (viewedLinks.Count() <= 0 && notViewedLinks.Count() <= 0)
				{
					return ViewedContentStatus.Complete;
				}
				else if (viewedLinks.Count() > 0 || completeLinks.Count() > 0)
				{
					return ViewedContentStatus.Viewed;
				}
				else
				{
					return ViewedContentStatus.NotViewed;
				}
			}
		}

		public static ViewedContentStatus GetContentViewedStatus(Content content)
		{
			lock (DataAccess.Instance.locker)
			{
				ViewedContent viewedContent = DataAccess.Instance.Table<ViewedContent>().FirstOrDefault(x => x.ContentId == content.ContentId);

				if (viewedContent == null)
				{
					return ViewedContentStatus.NotViewed;
				}
				else
				{
					return viewedContent.ViewedContentIsComplete ? ViewedContentStatus.Complete : ViewedContentStatus.Viewed;
				}
			}
		}

		public static async Task ClearAllByCategoryAsync(Guid gdCategoryId)
		{
			await DataAccessAsync.Instance.ExecuteAsync("DELETE FROM ViewedContent WHERE CategoryId = ?", gdCategoryId);
		}

		public static async Task ClearAllAsync()
		{
			await DataAccessAsync.Instance.ExecuteAsync("DELETE FROM ViewedContent");
		}

		//this will get all the parent links of the link and calcualte if it is "complete" based off whether its direct parent is "complete"
		//will also set a viewedContent with complete if it is complete
		public static async Task BubbleCkeckLinkForCompletionAsync(Link link)
		{
			if (link == null)
			{
				return;
			}

			List<Link> parentLinks = await LinkLib.GetParentLinksAsync(link);

			if (parentLinks.Count() > 0)
			{
				foreach (Link parentLink in parentLinks)
				{
					await CheckLinkForCorrectCompletionAsync(parentLink);
				}
			}
		}

		public static async Task CheckLinkForCorrectCompletionAsync(Link link)
		{
			//Fetch direct child links of this link and see if all the tracked ones are complete
			//(this shouldnt check content or booleans)
			bool complete = true;
			IEnumerable<Link> childLinks = await link.GetRootLinksAsync();
			foreach (Link childLink in childLinks)
			{
				bool linkBlocksViewedTracking = await childLink.HasSingleContentAsync();
				if (linkBlocksViewedTracking)
				{
					linkBlocksViewedTracking = (await childLink.GetRootContentAsync())[0].ContentBlockViewedTracking;
				}
				if (!linkBlocksViewedTracking)
				{
					ViewedContent viewedContent = await ViewedContentLib.GetMatchingViewedContentAsync(new ViewedContent()
					{
						LinkId = childLink.LinkId
					});

					if (viewedContent == null || !viewedContent.ViewedContentIsComplete)
					{
						complete = false;
						break;
					}
				}
			}

			//check if the link is complete and add the view tracking for it as well
			ViewedContent viewedContentForLink = GetMatchingViewedContent(new ViewedContent()
			{
				LinkId = link.LinkId
			});

			if (viewedContentForLink != null)
			{
				viewedContentForLink.ViewedContentIsComplete = complete;
				await viewedContentForLink.UpdateAsync();
			}
			else
			{
				await new ViewedContent()
				{
					 LinkId = link.LinkId,
					 ViewedContentIsComplete = complete,
					 DateCompleted = DateTime.UtcNow
				}.AddAsync();
			}

			//recursively do the same for the parent of this link
			var parentLinks = await LinkLib.GetParentLinksAsync(link);

			if (parentLinks.Count() > 0)
			{
				foreach (Link parentLink in parentLinks)
				{
					await CheckLinkForCorrectCompletionAsync(parentLink);
				}
			}
		}

		public static async Task CheckLinkForCompletionAsync(Link link)
		{
			await CheckLinkForCompletionAsync(link, Guid.Empty, Guid.Empty);
		}

		public static async Task CheckLinkForCompletionAsync(Link link, Guid userId)
		{
			await CheckLinkForCompletionAsync(link, userId, Guid.Empty);
		}

		public static async Task CheckLinkForCompletionAsync(Link link, Guid userId, Guid categoryId)
		{
			if (await ViewedContentLib.ViewedContentExistsForUserIdWithLinkIdAsync(link.LinkId, userId))
			{
				//this link is already done
				return;
			}

			bool complete = true;
			IEnumerable<Link> childLinks = await link.GetRootLinksAsync();
			foreach (Link childLink in childLinks)
			{
				var linkBlocksViewedTracking = await childLink.HasSingleContentAsync();
				if (linkBlocksViewedTracking)
				{
					linkBlocksViewedTracking = (await childLink.GetRootContentAsync())[0].ContentBlockViewedTracking;
				}
				if (!linkBlocksViewedTracking)
				{
					var isComplete = await ViewedContentExistsForUserIdWithLinkIdAsync(childLink.LinkId, userId);
					if (!isComplete)
					{
						complete = false;
						break;
					}
				}
			}

			List<Content> childContents = await link.GetRootContentAsync();
			foreach (Content childContent in childContents)
			{
				var isComplete = await ViewedContentExistsForUserIdWithContentIdAsync(childContent.ContentId, userId);
				if (!isComplete && !childContent.ContentBlockViewedTracking)
				{
					complete = false;
					break;
				}
			}

			if (complete)
			{
				//add this link to complete
				await new ViewedContent()
				{
					LinkId = link.LinkId,
					UserId = userId,
					CategoryId = categoryId,
					ViewedContentIsComplete = true,
					DateCompleted = DateTime.UtcNow
				}.AddAsync();

				//recursively do the same for the parent of this link
				var parentLinks = await LinkLib.GetParentLinksAsync(link);
				if (parentLinks.Count() > 0)
				{
					foreach (Link parentLink in parentLinks)
					{
						await CheckLinkForCompletionAsync(parentLink, userId, categoryId);
					}
				}
				else
				{
					await CheckCategoryForCompletionAsync(await link.GetParentCategoryAsync(), userId);
				}
			}
		}

		internal static async Task CheckAllCategoriesForCompletion()
		{
			var categories = await CategoryLib.GetCategoriesAsync();
			foreach (Category category in categories)
			{
				await CheckCategoryForCompletionAsync(category, Guid.Empty);
			}
		}

		public static async Task CheckCategoryForCompletionAsync(Category category, Guid userId)
		{
			if (category == null)
			{
				return;
			}

			var viewedContent = await ViewedContentLib.GetViewedContentByUserIdAndCategoryIdAsync(userId, category.CategoryId);

			if (viewedContent != null && viewedContent.ViewedContentIsComplete)
			{
				//category is done
				return;
			}

			bool complete = true;
			bool started = false;
			List<Link> childLinks = await category.GetRootLinksAsync();

			foreach (Link childLink in childLinks)
			{
				bool linkBlocksViewedTracking = await childLink.HasSingleContentAsync();
				if (linkBlocksViewedTracking)
				{
					linkBlocksViewedTracking = (await childLink.GetRootContentAsync())[0].ContentBlockViewedTracking;
				}
				if (!linkBlocksViewedTracking)
				{
					bool isComplete = await ViewedContentLib.ViewedContentExistsForUserIdWithLinkIdAsync(childLink.LinkId, userId);
					if (!isComplete)
					{
						complete = false;
						break;
					}
					started = true;
				}
			}

			List<Content> childContents = await category.GetRootContentAsync();
			foreach (Content childContent in childContents)
			{
				var isComplete = await ViewedContentExistsForUserIdWithContentIdAsync(childContent.ContentId, userId);
				if (!isComplete && !childContent.ContentBlockViewedTracking)
				{
					complete = false;
					break;
				}
				started = true;
			}

			if (started)
			{
				if (viewedContent == null)
				{
					viewedContent = new ViewedContent()
					{
						CategoryId = category.CategoryId,
						ViewedContentIsComplete = complete,
						UserId = userId,
					};

					viewedContent.DateCompleted = complete ? (DateTime?)DateTime.UtcNow : null;
					await viewedContent.AddAsync();
				}
				else
				{
					viewedContent.ViewedContentIsComplete = complete;
					viewedContent.DateCompleted = complete ? (DateTime?)DateTime.UtcNow : null;
					await viewedContent.UpdateAsync();
				}
			}
		}

		public static async Task MarkQuestionnaireViewed(Guid QuestionnaireId)
		{
			Guid targetId;
			Guid linkId;
			lock (DataAccess.Instance.locker)
			{
				targetId = DataAccess.Instance.Table<Content>().Where(rows => rows.TargetId == QuestionnaireId).Select(rows => rows.ContentId).FirstOrDefault();
				linkId = DataAccess.Instance.Table<ContentLink>().Where(rows => rows.ContentId == targetId).Select(rows => rows.LinkId).FirstOrDefault();
			}

			await (await LinkLib.GetLinkAsync(linkId)).SetViewedStatus(ViewedContentStatus.Complete);
		}

		public static async Task MarkAllLinksAsViewedAsync()
		{
			List<Link> links = await LinkLib.GetAllLinksAsync();
			foreach (Link link in links)
			{
				ViewedContent viewedContent = new ViewedContent()
				{
					LinkId = link.LinkId,
					ViewedContentIsComplete = true
				};
				ViewedContent existingViewedContent = await ViewedContentLib.GetMatchingViewedContentAsync(viewedContent);
				if (existingViewedContent == null)
				{
					await viewedContent.AddAsync();
				}
				else
				{
					viewedContent.ViewedContentId = existingViewedContent.ViewedContentId;
					//keep existing date so we dont mark everything completed on the same day
					if (existingViewedContent.DateCompleted != DateTime.MinValue)
					{
						viewedContent.DateCompleted = existingViewedContent.DateCompleted;
					}
					await viewedContent.UpdateAsync();
				}
			}
		}
	}
}
