/*
 * Holds one feed item read by XmlSerializer and builds display values from it on every get: a
 * byline, tag-free text and an image source taken from the enclosure.
 */
using System;
using System.Xml.Serialization;
using Xamarin.Forms;
using System.Text.RegularExpressions;

namespace WELRODEX.Data.Models
{
	[XmlRoot(ElementName = "item")]
	public class RSSItem
	{
		public string title { get; set; }
		public string guid { get; set; }
		public string description { get; set; }
		public string language { get; set; }
		public string link { get; set; }
		public string category { get; set; }
		public string pubDate { get; set; }

		[XmlElement("creator", Namespace = "http://purl.org/dc/elements/1.1/")]
		public string creator { get; set; }

		[XmlElement("enclosure")]
		public RSSItemEnclosure enclosure { get; set; }

		public string AuthorDateText
		{
			get
			{
				string text = "";

				// With a creator, the result is the creator, then " | ", then pubDate; without
				// one, it is pubDate alone.
				if (!string.IsNullOrEmpty(creator))
					text += creator + " | ";

				text += pubDate;

				return text;
			}
		}

		public string CleanDescription
		{
			get
			{
				// The non-greedy pattern removes each tag separately, so "<p>Hi</p> " becomes
				// "Hi"; description must be non-null.
				return Regex.Replace(description, "<.*?>", string.Empty).Trim();
			}
		}

		public Xamarin.Forms.UriImageSource ImageSource
		{
			get
			{
				// HasImage guards the Uri constructor, which needs an absolute URL.
				if (HasImage)
					return new UriImageSource { Uri = new Uri(enclosure.url) };

				return null;
			}
		}

		public bool HasImage
		{
			get
			{
				return enclosure != null && !string.IsNullOrEmpty(enclosure.url);
			}
		}
	}
}
