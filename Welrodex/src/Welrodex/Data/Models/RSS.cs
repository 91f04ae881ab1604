/*
 * Maps the rss root to its channels and turns them into titled groups of items. ChannelList builds
 * a new collection on every get, copying each channel's title and items, so changes made to a
 * returned collection are not kept. channels, and each channel's items, must be non-null.
 */
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace WELRODEX.Data.Models
{
	[XmlRoot(ElementName = "rss")]
	public class RSS
	{
		[XmlElement("channel")]
		public RSSChannel[] channels { get; set; }

		[XmlIgnore]
		public ObservableCollection<RSSItemCollection> ChannelList
		{
			get
			{
				ObservableCollection<RSSItemCollection> itemCollection = new ObservableCollection<RSSItemCollection>();

				foreach (RSSChannel channel in channels)
				{
					RSSItemCollection rssItem = new RSSItemCollection();
					rssItem.Title = channel.title;

					foreach (RSSItem item in channel.items)
					{
						rssItem.Add(item);
					}

					itemCollection.Add(rssItem);
				}

				return itemCollection;
			}
		}
	}

	public class RSSItemCollection : ObservableCollection<RSSItem>
	{
		public string Title { get; set; }
	}
}
