/*
 * Maps a channel element; XmlElement on the array reads repeated item elements directly under
 * channel, with no wrapper element.
 */
using System.Xml.Serialization;

namespace WELRODEX.Data.Models
{
	[XmlRoot(ElementName = "channel")]
	public class RSSChannel
	{
		public string title { get; set; }
		public string description { get; set; }
		public string language { get; set; }
		public string link { get; set; }
		public string pubDate { get; set; }
		public string lastBuildDate { get; set; }

		[XmlElement("item")]
		public RSSItem[] items { get; set; }
	}
}
