using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using WELRODEX.Data.Lib;
using SQLite;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace WELRODEX.Data.Models
{
    [XmlRoot ("ViewedContents")]
    [DataContract]
    public class ViewedContent
    {
        public ViewedContent()
        {
            ViewedContentId = Guid.Empty;
        }

        [PrimaryKey]
        public Guid ViewedContentId { get; set; }

        //USER ID isn't neccessary with constants
        public Guid UserId { get; set; }
        public Guid ContentId { get; set; }
        public Guid LinkId { get; set; }
        public Guid CategoryId { get; set; }

        public DateTime? DateCompleted { get; set; }

        public bool ViewedContentIsComplete { get; set; }

        /*
		 * AddUpdate looks for a ViewedContent that matches the current. 
		 * If a matching entry is found (<see cref="ViewedContentLib.GetMatchingViewedContentAsync"/>) 
		 * then the entry is updated and the existing ViewedContentId 
		 * is preserved; otherwise, a new viewed content entry is created.
		 * It returns the ViewedContentId of the created or updated ViewedContent.
		 */
        public async Task<Guid> AddUpdateAsync()
        {
            var currentViewedContent = await ViewedContentLib.GetMatchingViewedContentAsync(this);

            if (currentViewedContent != null) //Update currentViewedContent
            {
                //Set ID and Date so that they don't get overwritten
                ViewedContentId = currentViewedContent.ViewedContentId;
                if (currentViewedContent.DateCompleted.HasValue && currentViewedContent.DateCompleted != DateTime.MinValue)
                {
                    DateCompleted = currentViewedContent.DateCompleted;
                }
                //Update currentViewedContent with new values 

                await UpdateAsync();
                return ViewedContentId;
            }
            else
            {
                return await AddAsync();
            }
        }

        /// <summary>
        /// Insert ViewedContent in database and return its ID.
        /// </summary>
        /// <returns>Guid</returns>
        public Guid Add()
        {
            return ViewedContentLib.AddViewedContent(this);
        }

        /// <summary>
        /// Insert ViewedContent in database and return its ID.
        /// </summary>
        /// <returns>Task</returns>
        public async Task<Guid> AddAsync()
        {
            return await ViewedContentLib.AddViewedContentAsync(this);
        }

        /// <summary>
        /// Update ViewedContent in database with matching ID
        /// </summary>
        public void Update()
        {
            ViewedContentLib.UpdateViewedContent(this);
        }

        /// <summary>
        /// Update ViewedContent in database with matching ID
        /// </summary>
        public async Task UpdateAsync()
        {
            await ViewedContentLib.UpdateViewedContentAsync(this);
        }

        public void Delete()
        {
            //Get matching ViewedContent to this
            var currentViewedContent = ViewedContentLib.GetMatchingViewedContent(this);

            if (currentViewedContent != null)
                ViewedContentLib.DeleteViewedContent(currentViewedContent);
        }

        public async Task DeleteAsync()
        {
            //Get matching ViewedContent to this
            var currentViewedContent = await ViewedContentLib.GetMatchingViewedContentAsync(this);

            if (currentViewedContent != null)
                await ViewedContentLib.DeleteViewedContentAsync(currentViewedContent);
        }

        /*
		 * This method checks if the viewed content exists
		 * 
		 * @return boolean True if viewed content exists
		 */

        public bool Exists()
        {
            return ViewedContentLib.ViewedContentExists(this);
        }

        public async Task<bool> ExistsAsync()
        {
            return await ViewedContentLib.ViewedContentExistsAsync(this);
        }

        public ViewedContent GetMatchingViewedContent()
        {
            return ViewedContentLib.GetMatchingViewedContent(this);
        }

        public async Task BubbleCheckContentParentLinksForCompletionAsync()
        {
            if (ContentId.Equals(Guid.Empty)) { return; }

            var userId = Guid.Empty;
            List<Link> contentParentLinks =
                await LinkLib.GetParentLinksOfContentAsync(await ContentLib.GetContentAsync(ContentId));

            //For each link
            foreach (Link link in contentParentLinks)
            {
                //Check to see if they are complete
                await ViewedContentLib.CheckLinkForCompletionAsync(link, userId, CategoryId);
            }
        }


        /*
		 * This method prints the model as a readable string.
		 * 
		 * @return String representation of the model
		 */

        public override string ToString()
        {
            return
                $"[ViewedContent: ViewedContentId={ViewedContentId}, UserId={UserId}, ContentId={ContentId}, LinkId={LinkId}, CategoryId={CategoryId}, ViewedContentIsComplete={ViewedContentIsComplete}]";
        }
    }
}
