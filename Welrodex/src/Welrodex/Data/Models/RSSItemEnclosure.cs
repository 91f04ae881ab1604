/*
 * Maps the url, length and type attributes of an enclosure element; length must parse as an
 * integer.
 */
using System.Xml.Serialization;

namespace WELRODEX.Data.Models
{
	public class RSSItemEnclosure
	{
		[XmlAttribute]
		public string url { get; set; }

		[XmlAttribute]
		public int length { get; set; }

		[XmlAttribute]
		public string type { get; set; }
	}
}
