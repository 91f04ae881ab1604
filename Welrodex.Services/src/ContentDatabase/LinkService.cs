/*
 * Reads and writes Link rows in the content database and prepares each loaded link for display,
 * then uses the parent-child link tree for navigation, search and viewed-content progress. Most
 * public methods get a connection from the database access service and return null or an empty
 * list when there is none. ProcessLinkAsync is the shared step that fills a link's display fields:
 * icons, favorite state, content type and subtitle. The tree is walked through LinkParentId, where
 * top-level links point at a category id instead of another link. Viewed status comes from the
 * caller's IViewedContentService, and parent progress is written upward from a link toward its
 * category.
 */
using Welrodex.Constants;
using Welrodex.Exceptions;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.Generic;
using System.Text.Encodings.Web;

namespace Welrodex.Services.ContentDatabase
{
	public class LinkService : ILinkService
	{
		/// <summary>
		/// Services supplied by the constructor: settings and favorites drive display flags,
		/// content, phone, command and page lookups shape each link's icon and subtitle, and file
		/// access resolves secondary icon paths.
		/// </summary>
		IAppSettingsService _appSettingsService;
		ICommandService _commandService;
		IContentDatabaseAccessService _contentDatabaseAccessService;
		IContentService _contentService;
		IFavoriteService _favoriteService;
		IFileAccessService _fileAccessService;
		IPageService _pageService;
		IPhoneService _phoneService;


		public LinkService(IAppSettingsService appSettingsService,
			ICommandService commandService,
			IContentDatabaseAccessService contentDatabaseAccessService,
			IContentService contentService,
			IFavoriteService favoriteService,
			IFileAccessService fileAccessService,
			IPageService pageService,
			IPhoneService phoneService)
		{
			_appSettingsService = appSettingsService;
			_commandService = commandService;
			_contentDatabaseAccessService = contentDatabaseAccessService;
			_contentService = contentService;
			_favoriteService = favoriteService;
			_fileAccessService = fileAccessService;
			_pageService = pageService;
			_phoneService = phoneService;
		}

		/// <summary>
		/// Synchronous existence check; AddUpdateLinkAsync uses it to choose between insert and
		/// update, and it returns false when there is no connection, which steers that caller
		/// toward insert.
		/// </summary>
		public bool LinkExists(Guid id)
		{
			var connection = _contentDatabaseAccessService.GetConnection();

			if (connection == null)
				return false;

			return connection.Table<Link>().Any(x => x.LinkId == id);
		}

		/// <summary>
		/// A link that is not found comes back as null, because ProcessLinkAsync ignores a null
		/// link.
		/// </summary>
		public async Task<Link?> GetLinkAsync(Guid linkId)
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null)
				return null;

			try
			{
				var link = await connection.Table<Link>().FirstOrDefaultAsync(x => x.LinkId == linkId);
				await ProcessLinkAsync(link);

				return link;
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// The first query returns links whose attached content has ContentBlockViewedTracking
		/// stored as '0'. The second returns links with no ContentLink row at all, so the two sets
		/// cannot overlap before they are concatenated.
		/// </summary>
		public async Task<List<Link>?> GetAllTrackedLinksAsync()
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null)
				return null;

			string query = "SELECT * FROM Link " +
				"JOIN ContentLink ON ContentLink.LinkId = Link.LinkId " +
				"JOIN Content ON Content.ContentId = ContentLink.ContentId " +
				"WHERE Content.ContentBlockViewedTracking = '0'";
			string parentLinksQuery = "SELECT * FROM Link WHERE LinkId NOT IN (SELECT LinkId FROM ContentLink)";

			List<Link> results = await connection.QueryAsync<Link>(query);
			List<Link> parentLinks = await connection.QueryAsync<Link>(parentLinksQuery);

			return results.Concat(parentLinks).ToList();
		}

		/// <summary>
		/// Returns only visible children in LinkOrder, each passed through ProcessLinkAsync, so
		/// reading children can also persist changes that processing makes to hidden command links.
		/// </summary>
		public async Task<List<Link>?> GetLinksByParentIdAsync(Guid linkParentId)
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null)
				return null;

			string queryItem = "SELECT * FROM Link " +
					$"WHERE Link.LinkParentId = '{linkParentId}' AND Link.LinkIsHidden = 0 " +
					"ORDER BY Link.LinkOrder";

			List<Link> linkList = await connection.QueryAsync<Link>(queryItem);

			foreach (var link in linkList)
			{
				await ProcessLinkAsync(link);
			}

			return linkList;
		}

		/// <summary>
		/// Child links of the given link; the tree walks below rely on this method, and it returns
		/// null when there is no connection.
		/// </summary>
		public async Task<List<Link>> GetRootLinksAsync(Link link)
		{
			return await GetLinksByParentIdAsync(link.LinkId);
		}

		/// <summary>
		/// Fills display-only fields on a loaded link from settings, favorites and the content
		/// attached to it. A link with no content gets a folder-style icon, while a link with
		/// content gets a type-specific icon and, for some types, extra data.
		/// </summary>
		private async Task ProcessLinkAsync(Link link)
		{
			if (link != null)
			{
				var encoder = HtmlEncoder.Create();
				encoder.Encode(link.LinkText ?? string.Empty);
				encoder.Encode(link.LinkSubtitle ?? string.Empty);

				// Both favorite icons are set so the view can switch between them without loading
				// the link again.
				link.LinkInactiveFavoriteIcon = IconSet.LinkFavoriteInactiveIconImage;
				link.LinkActiveFavoriteIcon = IconSet.LinkFavoriteActiveIconImage;

				// Only forces favorites off when the app setting disables them; an enabled setting
				// leaves the stored flag as it is.
				if (!_appSettingsService.EnableFavorites)
					link.LinkDisableFavorites = true;

				link.IsFavorite = await _favoriteService.DoesFavoriteExistForLinkAsync(link.LinkId);

				var linkContent = await _contentService.GetContentByLinkIdAsync(link.LinkId);
				link.LinkContentType = linkContent?.ContentType;
				link.LinkBlockViewedTracking = linkContent?.ContentBlockViewedTracking ?? false;

				// A link with no attached content acts as a grouping node, and the DOMC app type
				// shows it with the collapsed icon instead of the plain link icon.
				if (link.LinkContentType is null || linkContent is null)
				{
					link.LinkActionIconImage = _appSettingsService.AppType == ApplicationSetting.ApplicationType.DOMC ? IconSet.LinkCollapsedIconImage : IconSet.LinkIconImage;
				}
				else
				{
					link.LinkBlockViewedTracking = linkContent.ContentBlockViewedTracking;

					switch (link.LinkContentType)
					{
						// For phone content, the phone number replaces the subtitle shown under
						// the link text.
						case "PHONE":
							var phone = await _phoneService.GetPhoneByIdAsync(linkContent.TargetId);
							link.LinkSubtitle = phone?.PhoneNumber;
							break;
						// Links targeting these two app commands are hidden and kept out of
						// search, and the change is saved. Because queries filter on LinkIsHidden
						// = 0, later loads skip the link, and the not-hidden check keeps the save
						// from repeating on each load.
						case "COMMAND":
							if (!link.LinkIsHidden)
							{
								Command command = await _commandService.GetCommandByIdAsync(linkContent.TargetId);
								if ((command?.CommandAction == "app://ManageCachedDocuments" || command?.CommandAction == "app://LoadReminderPage") is true)
								{
									link.LinkIsHidden = true;
									link.LinkExcludeFromSearchResults = true;
									await AddUpdateLinkAsync(link);
								}
							}
							break;
					}

					// Any content type not listed falls back to the plain link icon.
					link.LinkActionIconImage = link.LinkContentType switch
					{
						"COMMAND" => IconSet.CommandIconImage,
						"DOCUMENT" => IconSet.DocumentIconImage,
						"EMAIL" => IconSet.EmailIconImage,
						"FORM" => IconSet.FormIconImage,
						"GLOSSARY" => IconSet.GlossaryIconImage,
						"IMAGE" => IconSet.ImageIconImage,
						"INTERFACE" => IconSet.InterfaceIconImage,
						"PHONE" => IconSet.PhoneIconImage,
						"PAGE" => link.LinkActionIconImage = _pageService.PageSourceIsExternal(linkContent.TargetId) ? IconSet.ExternalPageIconImage : IconSet.InternalPageIconImage,
						"QUESTION" => IconSet.QuestionIconImage,
						"QUESTIONNAIRE" => IconSet.QuestionnaireIconImage,
						"ROLE" => IconSet.RoleIconImage,
						"RSSFEED" => IconSet.RssFeedIconImage,
						"VIDEO" => IconSet.VideoIconImage,
						_ => IconSet.LinkIconImage,
					};

					// A secondary icon that is not found at its stored path is treated as relative
					// to the current config assets folder and is combined with that folder.
					if (!string.IsNullOrWhiteSpace(link.LinkSecondaryIconImage))
					{
						if (!_fileAccessService.FileExists(link.LinkSecondaryIconImage))
							link.LinkSecondaryIconImage = _fileAccessService.CombinePaths(_fileAccessService.CurrentConfigAssetsLocation, link.LinkSecondaryIconImage);
					}
				}
			}
		}

		public async Task<List<Link>?> GetAllLinksAsync()
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null)
				return null;

			return await connection.Table<Link>().ToListAsync();
		}

		public async Task<List<Link>> GetParentLinksOfContentAsync(Content content)
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null)
				return null;

			string queryItemFound =
					"SELECT l.* FROM Link l " +
					"JOIN ContentLink cl ON l.LinkId = cl.LinkId " +
					$"WHERE cl.ContentId = '{content.ContentId}' AND l.LinkIsHidden = 0";

			return (await connection.QueryAsync<Link>(queryItemFound)).ToList();
		}

		/// <summary>
		/// Inserts when the link is not stored yet, or whenever tryUpdate is false; otherwise it
		/// updates the stored row. A link inserted with an empty Guid gets a new id first, and the
		/// caller sees that id on the same object.
		/// </summary>
		public async Task AddUpdateLinkAsync(Link link, bool tryUpdate = true)
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null)
				return;

			if (!LinkExists(link.LinkId) || !tryUpdate)
			{
				if (link.LinkId == Guid.Empty)
					link.LinkId = Guid.NewGuid();
				await connection.InsertAsync(link);
			}
			else
			{
				await connection.UpdateAsync(link);
			}
		}

		/// <summary>
		/// Returns the first link marked as the course end point, which
		/// GetFirstUnviewedSequentialLinkAsync uses as its fallback.
		/// </summary>
		public async Task<Link?> GetCourseEndPointLinkAsync()
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null)
				return null;

			return await connection.Table<Link>().FirstOrDefaultAsync(x => x.LinkCourseEndPoint == true);
		}

		/// <summary>
		/// Returns the first link carrying the active-learning flag that
		/// UpdateActiveLearningCoursePointer sets.
		/// </summary>
		public async Task<Link?> GetLinkIsActiveLearningCourseContentAsync()
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null)
				return null;

			return await connection.Table<Link>().FirstOrDefaultAsync(x => x.LinkIsActiveLearningCourseContent == true);
		}

		public async Task<List<Content>> GetChildrenContentAsync(Guid linkId)
		{
			return await _contentService.GetContentsByLinkIdQueryAsync(linkId);
		}

		/// <summary>
		/// The list holds the link's direct parent only when that parent is stored and not hidden.
		/// Null is returned for a null link or when there is no connection.
		/// </summary>
		public async Task<List<Link>> GetParentLinksAsync(Link link)
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null || link == null)
				return null;

			return await connection.Table<Link>()
				.Where(x => x.LinkId == link.LinkParentId && x.LinkIsHidden == false)
				.ToListAsync();
		}

		/// <summary>
		/// Matches on the same text under the same parent, not on id.
		/// </summary>
		public async Task<Link?> GetMatchingLinkAsync(Link link)
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null)
				return null;

			return await connection.Table<Link>().FirstOrDefaultAsync(x => x.LinkText == link.LinkText && x.LinkParentId == link.LinkParentId);
		}

		/// <summary>
		/// Uses the synchronous connection and returns null when there is no connection or no
		/// parent row, for example when the parent id belongs to a category.
		/// </summary>
		public Link GetParentLink(Link targetLink)
		{
			return _contentDatabaseAccessService.GetConnection()?
				.Table<Link>()
				.FirstOrDefault(x => x.LinkId == targetLink.LinkParentId);
		}

		public async Task<Link> GetLinkByTitleAsync(string title)
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null)
				return null;

			return await connection.Table<Link>().FirstOrDefaultAsync(x => x.LinkText == title);
		}

		/// <summary>
		/// Builds contexts for every visible sibling of the target in LinkOrder and returns only
		/// the target's context. A hidden target is missing from the sibling query, so the result
		/// is null. Example with three siblings: index 0 has HasOlderSibling false and
		/// HasYoungerSibling true, and index 2 has the reverse.
		/// </summary>
		public async Task<LinkContext?> GetLinkContextByIdAsync(Guid? linkId, IViewedContentService viewedContentService)
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null)
				return null;

			List<Link> allLinks = await connection.Table<Link>().ToListAsync();
			Link targetLink = allLinks.FirstOrDefault(x => x.LinkId == linkId);
			if (targetLink == null) return null;

			string queryItem =
				"SELECT * FROM Link " +
				$"WHERE Link.LinkParentId = '{targetLink.LinkParentId}' AND Link.LinkIsHidden = 0 " +
				"ORDER BY Link.LinkOrder";

			List<Link> linkList = await connection.QueryAsync<Link>(queryItem);
			var result = new List<LinkContext>(linkList.Count);

			for (int i = 0; i < linkList.Count; i++)
			{
				var activeLink = linkList[i];
				await ProcessLinkAsync(activeLink);

				ViewedContentStatus viewedStatus;
				// The DOMC app type blocks tracking for links whose content blocks it, without
				// asking the viewed-content service.
				if (_appSettingsService.AppType == ApplicationSetting.ApplicationType.DOMC && activeLink.LinkBlockViewedTracking)
				{
					viewedStatus = ViewedContentStatus.BLOCKED;
				}
				else
				{
					viewedStatus = await viewedContentService.GetLinkViewedStatus(activeLink);
				}

				// When viewed tracking is turned off in settings, every sibling is BLOCKED,
				// whatever was found above.
				if (!_appSettingsService.EnableViewedContentTracking)
					viewedStatus = ViewedContentStatus.BLOCKED;

				result.Add(new LinkContext
				{
					Link = activeLink,
					ViewedStatus = viewedStatus,
					HasOlderSibling = i > 0,
					HasYoungerSibling = i < linkList.Count - 1,
					RootContent = new List<Content>(),
					ParentLink = null,
					ReviewSetLinks = null,
					ReviewSetParent = null,
					ReviewSetIndex = null,
					BlocksViewedTracking = (viewedStatus == ViewedContentStatus.BLOCKED)
				});
			}

			return result.FirstOrDefault(x => x.Link.LinkId == targetLink.LinkId);
		}

		public async Task<Link?> GetParentLinkOfContentAsync(string pageSource)
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null)
				return null;

			// Follows Page to Content through TargetId, then through ContentLink to the Link, and
			// passes the page source as a bound parameter.
			string queryItem = "select l.* from Page p " +
				"JOIN Content c ON p.PageId = c.TargetId " +
				"JOIN ContentLink cl ON c.ContentId = cl.ContentId " +
				"JOIN Link l ON cl.LinkId = l.LinkId " +
				"WHERE p.PageSource = ?";

			return (await connection.QueryAsync<Link>(queryItem, pageSource)).FirstOrDefault();
		}

		/// <summary>
		/// Doubles each single quote so the search term stays inside the SQL string literal; for
		/// example O'Neil becomes O''Neil.
		/// </summary>
		private static string SanitizeString(string query)
		{
			return query.Replace("'", "''");
		}

		/// <summary>
		/// Builds a LIKE pattern such as '%abc%', quotes included, that is matched against text and
		/// subtitle. Links excluded from search are left out, and a NULL exclusion flag counts as
		/// included. The same quoted pattern is stored on each result as ChildFilterQuery.
		/// </summary>
		public async Task<List<Link>> SearchAsync(string query)
		{
			var cleanQuery = "'%" + SanitizeString(query) + "%'";

			var sqlQuery =
				"SELECT DISTINCT * FROM Link " +
				"WHERE (LinkExcludeFromSearchResults = 0 OR LinkExcludeFromSearchResults IS NULL) " +
				"AND (LinkText LIKE " + cleanQuery + "OR LinkSubtitle LIKE " + cleanQuery + ")";

			var connection = await _contentDatabaseAccessService.GetAsyncConnection();
			if (connection == null)
				return new List<Link>();

			var results = await connection.QueryAsync<Link>(sqlQuery);

			// A null result goes through the filter, which turns it into an empty list.
			if (results == null)
				return FilterEquivalentLinks(results);

			foreach (Link link in results)
			{
				link.ChildFilterQuery = cleanQuery;
				await ProcessLinkAsync(link);
			}

			return FilterEquivalentLinks(results);
		}

		/// <summary>
		/// Keeps the first link for each combination of text, subtitle and secondary icon, then
		/// sorts by text. The lazy Select runs its lookup only after earlier items have been added
		/// to filteredLinks. So with A and B both having text X and subtitle null, A is kept and B
		/// is dropped.
		/// </summary>
		private static List<Link> FilterEquivalentLinks(List<Link> links)
		{
			if (links == null || links.Count <= 0)
				return new List<Link>();

			var filteredLinks = new List<Link>();
			foreach (Link link in links
				.Select(link => new { link, existingLink = filteredLinks.FirstOrDefault(x => x.LinkText == link.LinkText && x.LinkSubtitle == link.LinkSubtitle && x.LinkSecondaryIconImage == link.LinkSecondaryIconImage) })
				.Where(a => a.existingLink == null)
				.Select(a => a.link))
			{
				filteredLinks.Add(link);
			}

			return filteredLinks.OrderBy(x => x.LinkText).ToList();
		}

		/// <summary>
		/// Finds where a sequential course should resume: the first category not fully viewed, then
		/// its first child not fully viewed (skipping links titled Pretest), then the first
		/// unviewed single-content descendant of that child. When every category or child is
		/// viewed, the course end point link is returned. Any exception gives null.
		/// </summary>
		public async Task<Link> GetFirstUnviewedSequentialLinkAsync(ICategoryService categoryService, IViewedContentService viewedContentService)
		{
			try
			{
				// Get all categories
				var categories = (await categoryService.GetAsync())?.ToList();
				Link courseEndPoint = await GetCourseEndPointLinkAsync();

				if (categories is null || !categories.Any())
					return null;

				var categoryStatuses = new List<(Category, ViewedContentStatus)>();
				foreach (var category in categories)
				{
					var viewedStatus = await viewedContentService.GetCategoryViewedStatus(category);
					categoryStatuses.Add((category, viewedStatus));
				}

				var firstNonViewedCategory = categoryStatuses
					.FirstOrDefault(x => x.Item2 != ViewedContentStatus.VIEWED);

				if (firstNonViewedCategory.Item1 is null)
					return courseEndPoint;

				var childLinks = (await categoryService.GetRootLinksAsync(firstNonViewedCategory.Item1))?.ToList();
				if (childLinks is null || !childLinks.Any())
					return courseEndPoint;

				var linkStatuses = new List<(Link, ViewedContentStatus)>();
				foreach (var link in childLinks.Where(x => x.LinkText != "Pretest"))
				{
					var viewedStatus = await viewedContentService.GetLinkViewedStatus(link);
					linkStatuses.Add((link, viewedStatus));
				}

				var firstUnviewedChild = linkStatuses
					.FirstOrDefault(x => x.Item2 != ViewedContentStatus.VIEWED);

				if (firstUnviewedChild.Item1 is null)
					return courseEndPoint;

				return await GetFirstUnviewedChildAsync(firstUnviewedChild.Item1, viewedContentService);
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Depth-first search. A link with exactly one child item is the result itself; otherwise
		/// each visible child that is not VIEWED is searched in order, and a child whose subtree
		/// yields nothing passes the search on to the next sibling.
		/// </summary>
		public async Task<Link?> GetFirstUnviewedChildAsync(Link link, IViewedContentService viewedContentService)
		{
			if (await HasSingleContentAsync(link))
				return link;

			var rootLinks = await GetRootLinksAsync(link);
			if (rootLinks == null || rootLinks.Count == 0)
				return null;

			// Recursively check each child
			foreach (var child in rootLinks)
			{
				var childStatus = await viewedContentService.GetLinkViewedStatus(child);
				if (childStatus != ViewedContentStatus.VIEWED)
				{
					var result = await GetFirstUnviewedChildAsync(child, viewedContentService);
					if (result != null)
						return result;
				}
			}

			return null;
		}
		/// <summary>
		/// Counts attached content plus visible child links and returns true only for a total of
		/// exactly one. For example, one content and no child links gives true, and one content
		/// plus one child link gives false. A null list counts as zero.
		/// </summary>
		private async Task<bool> HasSingleContentAsync(Link link)
		{
			var content = await _contentService.GetContentsByLinkIdQueryAsync(link.LinkId);
			var rootLinks = await GetRootLinksAsync(link);
			int totalChildren = (content?.Count ?? 0) + (rootLinks?.Count ?? 0);
			return totalChildren == 1;
		}
		/// <summary>
		/// Same sibling-context construction as GetLinkContextByIdAsync, but for all visible
		/// children of the given parent, returning an empty list when there is no connection.
		/// </summary>
		public async Task<List<LinkContext>> GetLinkContextsByParentIdAsync(Guid linkParentId, IViewedContentService viewedContentService)
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null)
				return new List<LinkContext>();

			string queryItem =
				"SELECT * FROM Link " +
				$"WHERE Link.LinkParentId = '{linkParentId}' AND Link.LinkIsHidden = 0 " +
				"ORDER BY Link.LinkOrder";

			List<Link> linkList = await connection.QueryAsync<Link>(queryItem);
			var result = new List<LinkContext>(linkList.Count);

			for (int i = 0; i < linkList.Count; i++)
			{
				var link = linkList[i];
				await ProcessLinkAsync(link);

				// A link titled Feedback gets a chevron icon in place of the one set during
				// processing.
				if (link?.LinkText == "Feedback")
					link.LinkActionIconImage = BootstrapIcons.BiChevronRight;

				ViewedContentStatus viewedStatus;
				if (_appSettingsService.AppType == ApplicationSetting.ApplicationType.DOMC && link.LinkBlockViewedTracking)
				{
					viewedStatus = ViewedContentStatus.BLOCKED;
				}
				else
				{
					viewedStatus = await viewedContentService.GetLinkViewedStatus(link);
				}

				if (!_appSettingsService.EnableViewedContentTracking)
					viewedStatus = ViewedContentStatus.BLOCKED;

				result.Add(new LinkContext
				{
					Link = link,
					ViewedStatus = viewedStatus,
					HasOlderSibling = i > 0,
					HasYoungerSibling = i < linkList.Count - 1,
					RootContent = new List<Content>(),
					ParentLink = null,
					ReviewSetLinks = null,
					ReviewSetParent = null,
					ReviewSetIndex = null,
					BlocksViewedTracking = (viewedStatus == ViewedContentStatus.BLOCKED)
				});
			}

			return result;
		}
		/// <summary>
		/// Follows the first visible child at each level until it reaches a link with exactly one
		/// child item, or returns null when a level has no children.
		/// </summary>
		public async Task<Link?> GetImmediateSingleContentDescendantAsync(Link link)
		{
			if (await HasSingleContentAsync(link))
				return link;

			var rootLinks = await GetRootLinksAsync(link);
			return rootLinks != null && rootLinks.Count > 0 ? await GetImmediateSingleContentDescendantAsync(rootLinks[0]) : null;
		}
		/// <summary>
		/// Mirror of the method above that follows the last visible child at each level.
		/// </summary>
		public async Task<Link?> GetLastSingleContentDescendantAsync(Link link)
		{
			if (await HasSingleContentAsync(link))
				return link;

			var rootLinks = await GetRootLinksAsync(link);
			return rootLinks != null && rootLinks.Count > 0 ? await GetLastSingleContentDescendantAsync(rootLinks[rootLinks.Count - 1]) : null;
		}
		/// <summary>
		/// Walks upward from a link. Each parent gets a completed viewed record when all its
		/// visible children are VIEWED, or a partial record with no completion flag when any child
		/// is past NOT_VIEWED. With no visible children, All is true on the empty list, so the
		/// parent is marked complete.
		/// </summary>
		public async Task UpdateViewedStatusForParentsAsync(Link link, IViewedContentService viewedContentService, ICategoryService categoryService)
		{
			var parentLink = await GetLinkAsync(link.LinkParentId);

			// If parent is a category, save category viewed status
			if (parentLink is null)
			{
				// A parent id that is not a link is looked up as a category, and the category
				// service takes over the update from there, which ends this recursion.
				var category = await categoryService.GetByCategoryIdAsync(link.LinkParentId);
				if (category is not null)
				{
					await categoryService.UpdateViewedStatusForParentCategoryAsync(category, viewedContentService);
				}

				return;
			}

			var siblingLinks = await GetRootLinksAsync(parentLink);

			var siblingViewedStatuses = new List<ViewedContentStatus>();
			foreach (var siblingLink in siblingLinks)
			{
				siblingViewedStatuses.Add(await viewedContentService.GetLinkViewedStatus(siblingLink));
			}

			// If all of the siblings are viewed, save viewed status on parent link
			if (siblingViewedStatuses.All(viewedStatus => viewedStatus == ViewedContentStatus.VIEWED))
			{
				await viewedContentService.AddOrUpdateViewedContentAsync(new Models.ContentDatabase.ViewedContent() { LinkId = parentLink.LinkId, DateCompleted = DateTime.UtcNow, ViewedContentIsComplete = true });
			}
			else if (siblingViewedStatuses.Any(viewedStatus => viewedStatus != ViewedContentStatus.NOT_VIEWED))
			{
				await viewedContentService.AddOrUpdateViewedContentAsync(new Models.ContentDatabase.ViewedContent() { LinkId = parentLink.LinkId, DateCompleted = DateTime.UtcNow });
			}

			// Recursion continues from the parent, so every ancestor is re-evaluated after its
			// children have been.
			await UpdateViewedStatusForParentsAsync(parentLink, viewedContentService, categoryService);
		}

		/// <summary>
		/// Returns the starting id and each ancestor link id, nearest first, and then the owning
		/// category id if one is found. For example, C under B under A under category K gives C, B,
		/// A, K. Each step loads and processes the link through GetLinkAsync.
		/// </summary>
		public async Task<List<Guid>?> GetAllAncestorIds(Guid linkId, ICategoryService categoryService)
		{
			var links = new List<Guid>();
			Guid currentId = linkId;

			// Guid.Empty as a parent id ends the walk without a category lookup.
			while (currentId != Guid.Empty)
			{
				var link = await GetLinkAsync(currentId);

				// If the link is null, it means the current ID is the parentId of a category and we can lop off the end of the linkIds
				if (link is null)
				{
					var parentCategory = await categoryService.GetByCategoryIdAsync(currentId);
					if (parentCategory is not null)
						links.Add(parentCategory.CategoryId);
					break;
				}

				links.Add(link.LinkId);
				currentId = link.LinkParentId;
			}

			return links;
		}

		/// <summary>
		/// Clears the flag on the first link found with it set, then sets the flag on the target
		/// and saves it. The target is saved as passed in, so its other fields are written as well.
		/// </summary>
		public async Task UpdateActiveLearningCoursePointer(Models.ContentDatabase.Link targetLink)
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null)
				return;

			Link link = await connection.Table<Link>().FirstOrDefaultAsync(x => x.LinkIsActiveLearningCourseContent == true);

			if (link != null)
			{
				link.LinkIsActiveLearningCourseContent = false;
				await connection.UpdateAsync(link);
			}

			targetLink.LinkIsActiveLearningCourseContent = true;
			await connection.UpdateAsync(targetLink);
		}

		/// <summary>
		/// Null link text returns null without a query; otherwise the match is on text and parent
		/// id.
		/// </summary>
		public async Task<Link> GetDataFileLink(string linkText, Guid linkParentId)
		{
			var connection = await _contentDatabaseAccessService.GetAsyncConnection();

			if (connection == null || linkText == null)
				return null;

			return await connection.Table<Link>().FirstOrDefaultAsync(x => x.LinkText == linkText && x.LinkParentId == linkParentId);
		}
	}
}
