/*
 * Stores one row that pairs a link id with a content id under its own key, and saves itself
 * through ContentLinkLib either synchronously or asynchronously. Content.GetNotesAsync relies on
 * this pairing to go from a content item to its link's notes.
 */
using System;
using WELRODEX.Data.Lib;
using SQLite;
using WELRODEX.Utilities;
using System.Threading.Tasks;

namespace WELRODEX.Data.Models
{
	/// <summary>
	/// Links a content item to a link.
	/// </summary>
	public class ContentLink
    {
		[PrimaryKey]
		public Guid ContentLinkId { get; set; }

		public Guid LinkId { get; set; }
		public Guid ContentId { get; set; }

		public Guid Add()
        {
		    return ContentLinkLib.AddContentLink(this);
        }

		public async Task<Guid> AddAsync()
		{
			return await ContentLinkLib.AddContentLinkAsync(this);
		}
    }
}
