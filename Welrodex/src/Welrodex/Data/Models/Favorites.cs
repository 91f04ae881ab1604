/*
 * A Favorite row records that a user marked either a link or a content item; its save, delete and
 * lookup calls go to FavoriteLib. UserFavorites is a single shared instance that lists the
 * favorites for its current UserId as root links and root content for a content-list generator. It
 * can also build a selector string of favorite buttons for web views. It saves those lists as XML
 * in a per-user file and restores them by parsing that file and adding each entry back as a
 * Favorite. The restore reads the same LinkList, Link, ContentList and Content element names that
 * the serializer attributes produce.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using WELRODEX.Data.Lib;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml.Linq;
using WELRODEX.Abstractions;
using WELRODEX.Dynamic;
using WELRODEX.Settings;
using WELRODEX.WebViews.RazorViews.Models;
using WELRODEX.Utilities;
using WELRODEX.Data.Models;
using SQLite;
using PCLStorage;
using XLabs.Ioc;

namespace WELRODEX.Data.Models
{
	/// <summary>
	/// The object favorites.
	/// </summary>
    [XmlRoot(ElementName="Favorites")]
    [DataContract()]
    public class Favorite
	{
        /// <summary>
        /// Static, so this single map from a Guid to an event handler is shared by the whole
        /// process, not owned by any one Favorite.
        /// </summary>
        public static Dictionary<Guid, System.EventHandler> FavoriteToggleActions
            = new Dictionary<Guid, EventHandler>();

        public Favorite()
        {
            FavoriteId = Guid.Empty;
        }

		/// <summary>
		/// Gets or sets the favorite identifier.
		/// </summary>
		/// <value>The favorite identifier.</value>
		[PrimaryKey]
		public Guid FavoriteId { get; set; }

		/// <summary>
		/// Gets or sets the user identifier.
		/// </summary>
		/// <value>The user identifier.</value>
		public Guid UserId { get; set; }

		/// <summary>
		/// Gets or sets the link identifier.
		/// </summary>
		/// <value>The link identifier.</value>
		public Guid LinkId { get; set; }

		/// <summary>
		/// Gets or sets the content identifier.
		/// </summary>
		/// <value>The content identifier.</value>
		public Guid ContentId { get; set; }

		/// <summary>
		/// An existing match is not inserted again. In that case, the method returns this object's
		/// own FavoriteId rather than the stored row's id; GetMatchingFavorite returns the stored
		/// row.
		/// </summary>
		public Guid Add(){
            if (Exists())
            {
                return FavoriteId;
            }
            return FavoriteLib.AddFavorite (this);
		}

		/// <summary>
		/// Same existence check as Add, done asynchronously; restoring from a file relies on it to
		/// skip favorites that are already stored.
		/// </summary>
		public async Task<Guid> AddAsync()
        {
			if (await ExistsAsync ())
            {
                return FavoriteId;
            }
            return await FavoriteLib.AddFavoriteAsync(this);
		}


		/// <summary>
		/// Removal is delegated to FavoriteLib with this instance as the key.
		/// </summary>
		public void Delete(){
			FavoriteLib.DeleteFavorite (this);
		}

		public async Task DeleteAsync()
        {
			await FavoriteLib.DeleteFavoriteAsync(this);
		}

		/// <summary>
		/// Exists this instance.
		/// </summary>
		/// <returns><c>true</c>, if exists was favorited, <c>false</c> otherwise.</returns>
		public Boolean Exists(){
			return FavoriteLib.FavoriteExists(this);
		}

		/// <summary>
		/// Existses the async.
		/// </summary>
		/// <returns><c>true</c>, if exists async was favorited, <c>false</c> otherwise.</returns>
		public async Task<Boolean> ExistsAsync(){
			return await FavoriteLib.FavoriteExistsAsync(this);
		}

		/// <summary>
		/// Gets the favorite.
		/// </summary>
		/// <returns>The favorite.</returns>
		public Favorite GetMatchingFavorite(){
			return FavoriteLib.GetMatchingFavorite(this);
		}

		/// <summary>
		/// Gets the favorite async.
		/// </summary>
		/// <returns>The favorite async.</returns>
		public async Task<Favorite> GetMatchingFavoriteAsync(){
			return await FavoriteLib.GetMatchingFavoriteAsync(this);
		}

		/// <summary>
		/// Two favorites are equal when both their link ids and their content ids match. For
		/// example, {LinkId L1, ContentId C1} does not equal {LinkId L2, ContentId C1}. Subclasses never
		/// compare equal, because the exact type is checked.
		/// </summary>
		public override bool Equals (object obj)
		{
			if (obj.GetType () != typeof(Favorite))
				return false;

			Favorite compare = (Favorite)obj;

			return compare.LinkId == LinkId && compare.ContentId == ContentId;
		}
    }

    [DataContract()]
    public class UserFavorites : IContentGenerator
    {
        /// <summary>
        /// Created lazily on first access to Instance and then reused. UserId starts empty and must
        /// be set before the lists reflect a real user.
        /// </summary>
        private static UserFavorites instance;

        private UserFavorites()
        {
            UserId = Guid.Empty;
        }

        public static UserFavorites Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UserFavorites();
                }
                return instance;
            }
        }

        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>The user identifier.</value>
        public Guid UserId { get; set; }

        /// <summary>
        /// Gets the favorites.
        /// </summary>
        /// <value>The favorites.</value>

        [XmlArray("LinkList")]
        [XmlArrayItem(typeof(Link), ElementName = "Link")]
        public List<Link> RootLinks
        {
            get
            {
                return FavoriteLib.GetFavoriteLinksByUserId(UserId);
            }
        }

        public List<Link> GetRootLinks()
        {
            return RootLinks;
        }
        public async Task<List<Link>> GetRootLinksAsync()
        {
            return await FavoriteLib.GetFavoriteLinksByUserIdAsync(UserId);
        }

        [XmlArray("ContentList")]
        [XmlArrayItem(typeof(Content), ElementName = "Content")]
        public List<Content> RootContent
        {
            get
            {
                return FavoriteLib.GetFavoriteContentByUserId(UserId);
            }
        }

        public List<Content> GetRootContent()
        {
            return RootContent;
        }
        public async Task<List<Content>> GetRootContentAsync()
        {
            return await FavoriteLib.GetFavoriteContentByUserIdAsync(UserId);
        }

        /// <summary>
        /// Appends "#favButton_" plus each id, followed by "::", links first and then content. Two
        /// favorites give "#favButton_&lt;link&gt;::#favButton_&lt;content&gt;::"; with no
        /// favorites, the result is an empty string.
        /// </summary>
        public string GetFavoriteJsList()
        {
            StringBuilder sbList = new StringBuilder();
            foreach (var link in RootLinks)
            {
                sbList.Append("#favButton_" + link.LinkId + "::");
            }
            foreach (var content in RootContent)
            {
                sbList.Append("#favButton_" + content.ContentId + "::");
            }
            return sbList.ToString();
        }
        /// <summary>
        /// Same format as GetFavoriteJsList, but both lists are read through the async FavoriteLib
        /// queries.
        /// </summary>
        public async Task<string> GetFavoriteJsListAsync()
        {
            StringBuilder sbList = new StringBuilder();
            foreach (var link in await GetRootLinksAsync())
            {
                sbList.Append("#favButton_" + link.LinkId + "::");
            }
            foreach (var content in await GetRootContentAsync())
            {
                sbList.Append("#favButton_" + content.ContentId + "::");
            }
            return sbList.ToString();
        }

        public async Task SaveToLocation(string strFileLocation)
        {
            // The file name is built from the current UserId, so each user has one save file, and
            // saving again overwrites it.
            string favoritesSaveFileName = "favoriteSave_" + UserId + ".xml";

            var destinationFolder = await FileSystem.Current.GetFolderFromPathAsync(strFileLocation);
            // ReplaceExisting means the write always starts from an empty file, so shorter output
            // never leaves leftover bytes from an older save.
            var favSaveFile = await destinationFolder.CreateFileAsync(favoritesSaveFileName, CreationCollisionOption.ReplaceExisting);

            using (var writeStream = await favSaveFile.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
            {
				System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
				settings.Indent = true;
                settings.Async = true;
                using (XmlWriter writer = System.Xml.XmlWriter.Create(writeStream, settings))
                {
                    // Serializes this instance, including UserId and the two favorite lists, under
                    // the element names set by the attributes above.
                    XmlSerializer s = new XmlSerializer(typeof(UserFavorites));
                    s.Serialize(writer, this);//Root and User
                    // Pushes the writer's buffered output into the stream before both usings
                    // dispose it.
                    await writer.FlushAsync();
                }
            }
        }

        /// <summary>
        /// Looks for the file named after the current UserId. If it is missing, the method returns
        /// without changing anything.
        /// </summary>
        public async Task SynchronizeFromFileInLocation(string strFileLocation)
        {
            string favoritesSaveFileName = "favoriteSave_" + UserId + ".xml";
            var savePath = System.IO.Path.Combine(strFileLocation, favoritesSaveFileName);
            //if file exists on device restore properties
            IFile loadFavoritesFile = await FileSystem.Current.GetFileFromPathAsync(savePath);
            if (loadFavoritesFile == null)
            {
                return;
            }

            string xmlFavString = await loadFavoritesFile.ReadAllTextAsync();
            var xmlFavDoc = XDocument.Parse(xmlFavString);
            var userElement = xmlFavDoc.Descendants("UserId").Select(xml => xml).FirstOrDefault();
            // Restored favorites take the user id stored in the file, not the current UserId of
            // this instance.
            Guid gdUserId = new Guid(userElement.Value);
            var linkList = xmlFavDoc.Descendants("LinkList").Select(xml => xml).FirstOrDefault();
            // Value is the concatenated text of the element's descendants, so a list element with
            // no ids is skipped.
            if (linkList != null && !string.IsNullOrEmpty(linkList.Value))
            {
                var links = linkList.Descendants("Link").ToList();
                foreach (var linkItem in links)
                {
                    var favorite = new Favorite();
                    favorite.UserId = gdUserId;
                    favorite.ContentId = Guid.Empty;
                    // Each saved Link contributes its first LinkId child. An id that does not
                    // parse as a Guid is skipped instead of stopping the restore.
                    var linkIdStrVal = linkItem.Descendants("LinkId").FirstOrDefault().Value;
                    Guid resultId;
                    if (Guid.TryParse(linkIdStrVal, out resultId))
                    {
                        favorite.LinkId = resultId;
                        // AddAsync returns early for favorites that already exist, so restoring
                        // the same file twice does not add duplicates.
                        await favorite.AddAsync();
                    }
                }
            }
            var contentList = xmlFavDoc.Descendants("ContentList").Select(xml => xml).FirstOrDefault();
            if (contentList != null && !string.IsNullOrEmpty(contentList.Value))
            {
                var contents = contentList.Descendants("Content").ToList();
                foreach (var contentItem in contents)
                {
                    var favorite = new Favorite();
                    favorite.UserId = gdUserId;
                    favorite.LinkId = Guid.Empty;
                    // Content entries are restored the same way as links, with LinkId left empty
                    // and only parseable ContentId values added.
                    var contentIdStrVal = contentItem.Descendants("ContentId").FirstOrDefault().Value;
                    Guid resultId;
                    if (Guid.TryParse(contentIdStrVal, out resultId))
                    {
                        favorite.ContentId = resultId;
                        await favorite.AddAsync();
                    }
                }
            }
        }

        /// <summary>
        /// These generator settings fix how the favorites list is shown: no search bar and no
        /// favorites button, but a delete button; no recursion or sequential lock; collapsing
        /// follows the app setting; and "Favorites" as both title and group id.
        /// </summary>
        public string SearchString
        {
            get
            {
                return string.Empty;
            }
        }

        public bool ShowSearchBar
        {
            get
            {
                return false;
            }
        }

        public bool ShowFavoritesButton
        {
            get
            {
                return false;
            }
        }

        public bool ShowDeleteButton
        {
            get
            {
                return true;
            }
        }

        public bool RecursiveContent
        {
            get
            {
                return false;
            }
        }

        public bool CollapsableContent
        {
            get
            {
                return ApplicationSettings.CollapsableContent;
            }
        }

        public string GroupTitle
        {
            get
            {
                return "Favorites";
            }
        }

        public string GroupId
        {
            get
            {
                return "Favorites";
            }
        }

		public Boolean SequentialLock
		{
			get{
				return false;
			}
		}

		/// <summary>
		/// The override is held exactly as it was assigned and stays null until a caller sets it.
		/// </summary>
		ContentGeneratorSettingsOverride settingsOverride;
		public ContentGeneratorSettingsOverride SettingsOverride {
			get {
				return settingsOverride;
			}
			set {
				settingsOverride = value;
			}
		}
    }
}
