/*
 * Content is a stored record that points at one target item through TargetId, with ContentType
 * naming which library owns that target. A click upper-cases ContentType and loads the target
 * through the matching library. It then hands control to that target's own OnClick, passing this
 * content as the parent. The navigation callback is wrapped so that any BackgroundImagePage is
 * given this content's tutorial and notes before it is shown. The same type switch chooses the
 * action-menu icon, decides whether the item loads in the main web view, and builds the expanded
 * view. Tutorial and notes are cached on the instance after their first successful load.
 */
using System;
using WELRODEX.Dynamic;
using WELRODEX.Data.Lib;
using WELRODEX.Forms.Pages;
using Xamarin.Forms;
using Route = WELRODEX.Dynamic.Route;
using System.Reflection;
using WELRODEX.Utilities;
using WELRODEX.Settings;
using AppType = WELRODEX.Settings.ApplicationSettings.ApplicationType;
using System.Threading.Tasks;
using WELRODEX.Forms.Components;
using SQLite;
using WELRODEX.WebViews.RazorViews.Models;
using WELRODEX.Forms;
using XLabs.Ioc;

namespace WELRODEX.Data.Models
{
	/// <summary>
	/// Content.
	/// </summary>
	public class Content : IContentViewModel
    {
        /// <summary>
        /// Gets or sets the content identifier.
        /// </summary>
        /// <value>The content identifier.</value>
		[PrimaryKey]
		public Guid ContentId { get; set; }
        /// <summary>
        /// Gets or sets the target identifier.
        /// </summary>
        /// <value>The target identifier.</value>
		public Guid TargetId { get; set; }

		/// <summary>
		/// Not a column. It starts as a fresh IconSet, so ActionIconPath can read icon paths
		/// without a null check unless a caller replaces it with null.
		/// </summary>
		[Ignore]
		public IconSet IconSet {get;set;} = new IconSet();

        /// <summary>
        /// Gets or sets the content pages.
        /// </summary>
        /// <value>The content pages.</value>
		public String ContentPages { get; set; }

        /// <summary>
        /// Gets or sets the type of the content.
        /// </summary>
        /// <value>The type of the content.</value>
		public String ContentType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:WELRODEX.Data.Models.Content"/> content block viewed tracking.
        /// </summary>
        /// <value><c>true</c> if content block viewed tracking; otherwise, <c>false</c>.</value>
        public Boolean ContentBlockViewedTracking { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this content block
        /// should be rendered with an alternate presentation.
        /// </summary>
        /// <value><c>true</c> if content block uses alternate presentation; otherwise, <c>false</c>.</value>
        public Boolean ContentUseAlternatePresentation { get; set; }

		/// <summary>
		/// Synchronous save through ContentLib; the returned Guid comes from ContentLib.AddContent
		/// unchanged.
		/// </summary>
		public Guid Add(){
			return ContentLib.AddContent(this);
		}

		/// <summary>
		/// tryUpdate is passed straight through to ContentLib.AddContentAsync, and its result is
		/// returned as is.
		/// </summary>
		public async Task<Guid> AddAsync(Boolean tryUpdate = true){
			return await ContentLib.AddContentAsync(this,tryUpdate);
		}

        #region WebViewModel

        /// <summary>
        /// Builds a fragment anchor from the id in the Guid's default hyphenated 36-character form,
        /// so every content item gets its own "#content…" target.
        /// </summary>
        public string GetHref()
        {
            return "#content" + this.ContentId.ToString();
        }

        /// <summary>
        /// Only PAGE and QUESTIONNAIRE can return true; every other type, known or unknown, stays
        /// false. ContentType must not be null, because ToUpper is called on it.
        /// </summary>
        public bool LoadsInMainWebView()
        {
            bool shouldLoad = false;
            switch (ContentType.ToUpper())
            {
                case "PAGE":
                    var page = PageLib.GetPage(TargetId);
                    // A page with inline text always loads here. Otherwise it loads only if all
                    // three hold: its source does not start with "http" (which also covers
                    // "https"), the app is a Course, and internal pages are not set to open in a
                    // new window. For example, PageSource "docs/intro.html" in a Course app with
                    // OpenInternalPageOnNewWindow false gives true.
                    if (!string.IsNullOrEmpty(page.PageText))
                        shouldLoad = true;
                    else shouldLoad |= !page.PageSource.StartsWith("http") && ApplicationSettings.AppType == AppType.Course && !ApplicationSettings.OpenInternalPageOnNewWindow;
                    break;
                case "QUESTIONNAIRE":
                    shouldLoad = true;
                    break;
                default:
                    break;
            }
            
            return shouldLoad;
        }

        /// <summary>
        /// Not a column, and it always returns null for content items.
        /// </summary>
        [Ignore]
        public string url{
            get{
                return null;
            }
        }

        /// <summary>
        /// Only a non-null tutorial is cached, so a missing tutorial is looked up again on every
        /// call.
        /// </summary>
        private Tutorial _tutorial = null;
        public async Task<Tutorial> GetTutorialAsync()
        {
            if (_tutorial != null)
                return _tutorial;

            _tutorial = await TutorialLib.GetTutorialForContentAsync(this);
            return _tutorial;
        }  

        /// <summary>
        /// Notes are not keyed by content: the content id is first mapped to its link id through
        /// ContentLinkLib, and the notes are then fetched for that link id. Only a non-null result
        /// is cached.
        /// </summary>
        private Notes _notes = null;
        public async Task<Notes> GetNotesAsync()
        {
            if (_notes != null)
                return _notes;

            var linkId = await ContentLinkLib.GetLinkIdByContentIdAsync(ContentId);
            _notes = await NotesLib.GetNotesByTargetIdAsync(linkId);
            return _notes;
        }


		/// <summary>
		/// The overload chain fills in defaults (empty title override, null calling page, a
		/// completion callback that only yields) and always ends in the five-argument OnClick.
		/// </summary>
		public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation)
		{
			await OnClick(onNavigation, string.Empty);
		}

		public async Task OnClick(Func<Xamarin.Forms.Page,Task> onNavigation, string titleOverride)
		{
			await OnClick(onNavigation, titleOverride, (Xamarin.Forms.Page)null);
		}

		public async Task OnClick(Func<Xamarin.Forms.Page,Task> onNavigation, Xamarin.Forms.Page callingPage)
		{
			await OnClick(onNavigation, string.Empty, callingPage);
		}

		public async Task OnClick(Func<Xamarin.Forms.Page,Task> onNavigation, string titleOverride, Xamarin.Forms.Page callingPage)
		{
			// The default completion callback ignores the success flag and just yields, so targets
			// can always invoke SetComplete safely.
			await OnClick(onNavigation, titleOverride, callingPage, (async succsses => await Task.Yield()));
		}

		public async Task OnClick(Func<Xamarin.Forms.Page,Task> onNavigation, string titleOverride, Xamarin.Forms.Page callingPage, Func<Boolean,Task> SetComplete)
		{
			// This wraps the caller's navigation. Pages that are BackgroundImagePage or a subclass
			// (checked through TypeInfo, as the portable profile requires) get the tutorial and
			// notes first. A null tutorial or notes result leaves the page's existing value in
			// place.
			Func<Xamarin.Forms.Page,Task> cookedNaviation = async page => {
				if(typeof(BackgroundImagePage).GetTypeInfo().IsAssignableFrom((page).GetType().GetTypeInfo())){
					var tutorial = await GetTutorialAsync();
					if(tutorial != null)
						((BackgroundImagePage)page).Tutorial = tutorial;

					var notes = await GetNotesAsync();
					if(notes != null)
						((BackgroundImagePage)page).Notes = notes;	
				}
				await onNavigation(page);
			};

			// Each type resolves its target as a WelrodexClickListener by TargetId. PHONE and
			// EMAIL act at once (place a call, open the mail composer) and leave the listener
			// null. Any unlisted type does nothing.
			WelrodexClickListener targetListener = null;
			switch(ContentType.ToUpper()) {
				case "INTERFACE":
					targetListener = await InterfaceLib.GetCourseAsync(TargetId);
					break;
				case "VIDEO":
					targetListener = await VideoLib.GetVideoAsync(TargetId);
					break;
				case "DOCUMENT":
					targetListener = await DocumentLib.GetDocumentAsync(TargetId);
					break;
				case "PAGE":
					targetListener = await PageLib.GetPageAsync(TargetId);
					break;
				case "RSSFEED":
					targetListener = await RSSFeedLib.GetRSSFeedAsync(TargetId);
					break;
				case "QUESTIONNAIRE":
					targetListener = await QuestionnaireLib.GetQuestionnaireAsync(TargetId);
					break;
				case "QUESTION":
					targetListener = await QuestionLib.GetQuestionAsync(TargetId);
					break;
				case "GLOSSARY":
					targetListener = await GlossaryLib.GetGlossaryAsync(TargetId);
					break;
				case "IMAGE":
					targetListener = await ImageLib.GetImageAsync(TargetId);
					break;
				case "FORM":
					targetListener = await FormLib.GetFormAsync(TargetId);
					break;
				case "PHONE":
                    (await PhoneLib.GetPhoneAsync(TargetId)).Call();
					break;
				case "EMAIL":
					await (await EmailLib.GetEmailAsync(TargetId)).Compose();
					break;
				case "MAP":
					targetListener = await MapLib.GetMapAsync(TargetId);
					break;
				case "MAPLOCATION":
					targetListener = await MapLocationLib.GetMapLocationAsync(TargetId);
					break;
				case "COMMAND":
					targetListener = await CommandLib.GetCommandByIdAsync(TargetId);
					break;
				case "ROLE":
					targetListener = await RoleLib.GetRoleAsync(TargetId);
					break;
			}

            // The listener receives the wrapped navigation and this content as parentContent;
            // Document, for example, uses parentContent to pick the part of the file it shows.
            if (targetListener != null)
                await targetListener.OnClick(cookedNaviation, this, titleOverride, callingPage, SetComplete);
		}



        #endregion
        #region Action Menu Control settings
        /// <summary>
        /// Chooses the icon by type. IMAGE reuses the interface icon, and unlisted types fall back
        /// to the link icon. PAGE and COMMAND load their target synchronously each time the
        /// property is read.
        /// </summary>
        public string ActionIconPath
        {
            get
            {
                switch (ContentType.ToUpper())
                {
                    case "INTERFACE":
                        return IconSet.InterfaceIconImage;
                    case "VIDEO":
                        return IconSet.VideoIconImage;
                    case "DOCUMENT":
                        return IconSet.DocumentIconImage;
                    case "PAGE":
                        {
                            var pg = PageLib.GetPage(TargetId);
                            // A page whose source starts with "http" (including "https") counts as
                            // external; every other source gets the internal-page icon.
                            if(pg.PageSource.StartsWith("http")){
                                return IconSet.ExternalPageIconImage;
                            }else{
                                return IconSet.InternalPageIconImage;
                            }
                        }
                    case "QUESTIONNAIRE":
                        return IconSet.QuestionnaireIconImage;
                    case "GLOSSARY":
                        return IconSet.GlossaryIconImage;
                    case "IMAGE":
                        return IconSet.InterfaceIconImage;
                    case "FORM":
                        return IconSet.FormIconImage;
                    case "PHONE":
                        return IconSet.PhoneIconImage;
                    case "EMAIL":
                        return IconSet.EmailIconImage;
                    case "RSSFEED":
                        return IconSet.RSSFeedIconImage;
                    case "MAP":
                        return IconSet.MapIconImage;
                    case "MAPLOCATION":
                        return IconSet.MapLocationIconImage;
                    case "ROLE":
                        return IconSet.RoleIconImage;
                    case "COMMAND":
                        var commandR = CommandLib.GetCommandById(TargetId);
                        // A command with its own non-empty image uses that image; otherwise, or if
                        // the command is not found, the generic command icon is used.
                        if (commandR != null && !string.IsNullOrEmpty(commandR.CommandImage))
                        {
                            return commandR.CommandImage;
                        }
                        return IconSet.CommandIconImage;
                    default:
                        return IconSet.LinkIconImage;
                }
            }
        }
        #endregion
        /// <summary>
        /// Only PAGE produces a view; every other path returns null. PHONE and EMAIL still place
        /// the call or open the composer as a side effect of expanding.
        /// </summary>
        public async Task<View> GetExpandedContent(Accordion owner = null)
        {


            switch (ContentType.ToUpper())
            {
                case "INTERFACE":
                    var course = await InterfaceLib.GetCourseAsync(TargetId);
                    break;
                case "VIDEO":
                    var Video = await VideoLib.GetVideoAsync(TargetId);
                    break;
                case "DOCUMENT":
                    var Document = await DocumentLib.GetDocumentAsync(TargetId);
                    break;
                case "PAGE":
                    {
                        var Page = await PageLib.GetPageAsync(TargetId);
                        // The page builds its own expanded view, and that view is returned
                        // directly.
                        return await Page.GetExpandedContent();
                    }

                case "RSSFEED":
                    var rss = await RSSFeedLib.GetRSSFeedAsync(TargetId);
                    break;
                case "IMAGE":
                    var Image = await ImageLib.GetImageAsync(TargetId);
                    break;
                case "PHONE":
                    var phone = await PhoneLib.GetPhoneAsync(TargetId);
                    phone.Call();
                    break;
                case "EMAIL":
                    var email = await EmailLib.GetEmailAsync(TargetId);
                    await email.Compose();
                    break;
                case "MAP":
                    var Map = await MapLib.GetMapAsync(TargetId);
                    break;
                case "MAPLOCATION":
                    var maplocation = await MapLocationLib.GetMapLocationAsync(TargetId);
                    break;
                case "ROLE":
                    break;
            }
            return null;
        }
	}
}
