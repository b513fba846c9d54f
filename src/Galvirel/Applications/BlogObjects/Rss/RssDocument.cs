using System;
using System.Xml;
using Galvirel.Applications.BlogObjects.Publishing;

namespace Galvirel.Applications.BlogObjects.Rss
{
	/// <summary>
	/// The channel of a feed, and where the feed comes from.
	/// </summary>
	public class RssChannel
	{
		private XmlNode node;
		private string source;

		internal RssChannel(XmlNode node)
		{
			this.node = node;
			this.source = this.Field("source");
		}

		internal string Field(string name)
		{
			XmlNode n = this.node.SelectSingleNode(name);
			return n == null ? "" : n.InnerText.Trim();
		}

		internal XmlNodeList Items
		{
			get
			{
				return this.node.SelectNodes("item");
			}
		}

		/// <summary>
		/// Where the feed is fetched from.
		/// </summary>
		public string Source
		{
			get
			{
				return this.source;
			}
			set
			{
				this.source = value;
			}
		}
	}

	/// <summary>
	/// An RSS 2.0 feed.
	/// </summary>
	public class RssDocument
	{
		private XmlDocument document;
		private RssChannel channel;

		public RssDocument(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			this.Open(doc);
		}

		public RssDocument(XmlDocument document)
		{
			this.Open(document);
		}

		private void Open(XmlDocument doc)
		{
			XmlNode node = doc.SelectSingleNode("/rss/channel");
			if (node == null)
			{
				throw new FormatException("The document is not an RSS 2.0 feed: it has no /rss/channel.");
			}
			this.document = doc;
			this.channel = new RssChannel(node);
		}

		public RssChannel Channel
		{
			get
			{
				return this.channel;
			}
		}

		public XmlDocument XmlDocument
		{
			get
			{
				return this.document;
			}
		}

		/// <summary>
		/// A blog of the feed: its first drop is the subscription to the feed's source, its
		/// articles are the feed's items.
		/// </summary>
		public Blog ToBlog()
		{
			return this.ToBlog(null);
		}

		/// <summary>
		/// As ToBlog(), the articles that name no author being the given blog's author's.
		/// </summary>
		public Blog ToBlog(Blog author)
		{
			Blog blog = new Blog();
			if (this.channel.Source != "")
			{
				blog.SetId(Utilities.Util.CreateId(this.channel.Source));
			}
			blog.Name = this.channel.Field("title");
			blog.Description = this.channel.Field("description");
			blog.Url = this.channel.Field("link");
			RssSubscription drop = (RssSubscription)blog.CreateDrop("RssSubscription");
			drop.Name = blog.Name;
			drop.Url = this.channel.Source;
			drop.TakeItems(this);
			if (author != null)
			{
				foreach (Article a in blog.Articles)
				{
					if (a.Author == "")
					{
						a.Author = author.Author;
					}
				}
			}
			blog.Dirty = false;
			return blog;
		}

		/// <summary>
		/// The blog as a feed: an item for each article that is not deleted.
		/// </summary>
		internal static RssDocument FromBlog(Blog blog)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<rss version=\"2.0\"><channel /></rss>");
			XmlNode channel = doc.SelectSingleNode("/rss/channel");
			Add(channel, "title", blog.Name);
			Add(channel, "link", blog.Url);
			Add(channel, "description", blog.Description);
			Add(channel, "generator", "PowerBlog " + System.Windows.Forms.Application.ProductVersion);
			foreach (Article a in blog.Articles)
			{
				if (a.Deleted)
				{
					continue;
				}
				XmlNode item = channel.AppendChild(doc.CreateElement("item"));
				Add(item, "title", a.Title);
				Add(item, "link", a.Url);
				Add(item, "description", a.Body);
				Add(item, "author", a.AuthorEmail != "" ? a.AuthorEmail + " (" + a.Author + ")" : a.Author);
				Add(item, "category", a.Category);
				Add(item, "pubDate", a.CreateDateString);
				((XmlElement)Add(item, "guid", a.Id)).SetAttribute("isPermaLink", "false");
			}
			return new RssDocument(doc);
		}

		private static XmlNode Add(XmlNode parent, string name, string value)
		{
			XmlNode n = parent.AppendChild(parent.OwnerDocument.CreateElement(name));
			n.InnerText = value;
			return n;
		}
	}
}
