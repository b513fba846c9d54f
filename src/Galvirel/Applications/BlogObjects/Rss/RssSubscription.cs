using System.Xml;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.Utilities;

namespace Galvirel.Applications.BlogObjects.Rss
{
	/// <summary>
	/// A subscription to an RSS feed at the drop's Url (http(s), file or path): each
	/// synchronisation adds the feed's new items as articles and updates the changed ones.
	/// The "syncInterval" setting is the minutes between synchronisations.
	/// </summary>
	public class RssSubscription : Drop
	{
		protected override string[] SupportedFeatures
		{
			get
			{
				return new string[] {"Synchronize"};
			}
		}

		public override bool UsesConfigUI
		{
			get
			{
				return true;
			}
		}

		protected internal override string[] ConfigSettings
		{
			get
			{
				return new string[] {"dropName|Name", "url|Feed URL", "syncInterval|Minutes between updates"};
			}
		}

		internal override void CreateDefaults()
		{
			this.Settings["syncInterval"] = "60";
		}

		protected override void SynchronizeItems()
		{
			this.OnSynchronizeProgress("Fetching " + this.Url, 0, 1);
			this.TakeItems(new RssDocument(Utilities.Util.StringFromURL(this.Url)));
		}

		/// <summary>
		/// Takes the feed's items in; an item is known by its guid, else its link, else its title.
		/// </summary>
		internal void TakeItems(RssDocument feed)
		{
			XmlNodeList items = feed.Channel.Items;
			for (int i = 0; i < items.Count; i++)
			{
				XmlNode item = items[i];
				string key = Field(item, "guid");
				if (key == "")
				{
					key = Field(item, "link") != "" ? Field(item, "link") : Field(item, "title");
				}
				bool created;
				Article a = this.ArticleForItem(key, out created);
				a.Title = Field(item, "title");
				a.Body = Field(item, "description");
				a.Url = Field(item, "link");
				a.Author = Field(item, "author");
				a.Category = Field(item, "category");
				if (Field(item, "pubDate") != "")
				{
					a.CreateDateString = Field(item, "pubDate");
				}
				this.OnSynchronizeProgress((created ? "New item: " : "Item: ") + a.Title, i + 1, items.Count);
			}
		}

		private static string Field(XmlNode item, string name)
		{
			XmlNode n = item.SelectSingleNode(name);
			return n == null ? "" : n.InnerText.Trim();
		}
	}
}
