/*
 * Wraps one <article> element of a blog's XML document. Its string fields read and write the
 * element's attributes through a SettingsCollection, while Description and Body are the text of
 * child elements. A write through SetField or SetElementText that really changes a value goes to
 * OnChanged, which marks the owning blog dirty and raises Changed. For a content field of a
 * published article, OnChanged also sets "modified" on the article and on each drop reference.
 * Attach binds the settings and their Changed relay to an element, and must be run again whenever
 * the article moves to another document, as ChangeOwnerBlog does.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Galvirel.Applications.BlogObjects.Collections;

namespace Galvirel.Applications.BlogObjects
{
	/// <summary>
	/// One post of a blog, kept in an &lt;article&gt; element of the blog's document: its fields are
	/// the element's attributes (the article's Settings), its body and summary are child elements.
	/// Dates are RFC-822 strings, "" while unset.
	/// </summary>
	public partial class Article
	{
		#region Nested types
		/// <summary>
		/// Read from the "bodyencoding" attribute, ignoring case; a missing attribute means Xhtml.
		/// </summary>
		public enum BodyTextEncoding
		{
			Xhtml,
			DisplayText
		}

		public class ArticleEventArgs : EventArgs
		{
			private Article article;
			private bool handled;

			/// <summary>
			/// Handled starts false unless the caller passes true.
			/// </summary>
			public ArticleEventArgs(Article article) : this(article, false)
			{
			}

			public ArticleEventArgs(Article article, bool handled)
			{
				this.article = article;
				this.handled = handled;
			}

			public Article Article
			{
				get
				{
					return this.article;
				}
			}

			public bool Handled
			{
				get
				{
					return this.handled;
				}
				set
				{
					this.handled = value;
				}
			}
		}

		public delegate void ArticleEventHandler(object sender, ArticleEventArgs e);
		#endregion

		/// <summary>
		/// The element lives in the owner blog's document and is replaced by Attach when the
		/// article moves.
		/// </summary>
		private XmlElement articleNode;
		private Blog ownerBlog;
		/// <summary>
		/// Bound to articleNode; Attach builds a new one for each element it is given.
		/// </summary>
		private SettingsCollection settings;

		public event ElementModifiedEventHandler Changed;
		public event StringModifiedEventHandler SettingChanged;
		public event EventHandler PublishedStateChanged;
		/// <summary>
		/// Blog.AddArticle subscribes to this event and RemoveArticle unsubscribes.
		/// </summary>
		internal event EventHandler DeletedStateChanged;

		/// <summary>
		/// An article for display only: its blog is a new one that doesn't hold it.
		/// </summary>
		public Article() : this(new Blog(), new XmlDocument().CreateElement("article"))
		{
		}

		internal Article(Blog ownerBlog, XmlElement articleNode)
		{
			this.ownerBlog = ownerBlog;
			this.Attach(articleNode);
		}

		private void Attach(XmlElement node)
		{
			this.articleNode = node;
			this.settings = new SettingsCollection(node);
			this.settings.Changed += new StringModifiedEventHandler(this.Settings_Changed);
		}

		private void Settings_Changed(object sender, StringModifiedEventArgs e)
		{
			if (this.ownerBlog != null)
			{
				this.ownerBlog.Dirty = true;
			}
			if (this.SettingChanged != null)
			{
				this.SettingChanged(this, e);
			}
		}

		/// <summary>
		/// Tells that a part of the article changed; a change of a published article's content
		/// marks it as modified since it was published, for itself and for each of its drops.
		/// </summary>
		private void OnChanged(string elementName, bool content)
		{
			// The same test as Published, so only published articles are flagged. Setting Title on
			// a published article flags it, while Id and the date setters pass content false and
			// never flag it. The short circuit also keeps an unpublished article from gaining a
			// <dropreferences> element here.
			if (content && this.PublishDateString != "")
			{
				this.settings["modified"] = true.ToString();
				// DropReferences builds a new list on each read, so this loop builds one per step.
				for (int i = 0; i < this.DropReferences.Count; i++)
				{
					this.DropReferences[i].Settings["modified"] = true.ToString();
				}
			}
			if (this.ownerBlog != null)
			{
				this.ownerBlog.Dirty = true;
			}
			if (this.Changed != null)
			{
				this.Changed(this, new ElementModifiedEventArgs(elementName, "Modified"));
			}
		}

		private void SetField(string name, string value, bool content)
		{
			// Equal values are skipped, so setting the same title twice raises only one change.
			if (this.settings[name] != value)
			{
				this.settings[name] = value;
				this.OnChanged(name, content);
			}
		}

		private string GetElementText(string name)
		{
			XmlNode node = this.articleNode.SelectSingleNode(name);
			// A missing child element reads as "".
			return node == null ? "" : node.InnerText;
		}

		private void SetElementText(string name, string value)
		{
			// Setting "" while the element is missing returns here, so no empty element is
			// created.
			if (this.GetElementText(name) == value)
			{
				return;
			}
			XmlNode node = this.articleNode.SelectSingleNode(name);
			if (node == null)
			{
				// The element is created on the first differing write and appended after the other
				// children.
				node = this.articleNode.AppendChild(this.articleNode.OwnerDocument.CreateElement(name));
			}
			node.InnerText = value;
			this.OnChanged(name, true);
		}

		private static DateTime ToDate(string rfc822)
		{
			// "" maps to DateTime.MinValue, so an unset date sorts before every real one.
			return rfc822 == "" ? DateTime.MinValue : MiscUtil.ParseDateTime(rfc822);
		}

		#region Properties
		public XmlNode ArticleNode
		{
			get
			{
				return this.articleNode;
			}
		}

		public Blog OwnerBlog
		{
			get
			{
				return this.ownerBlog;
			}
		}

		/// <summary>
		/// The &lt;article&gt; element's attributes.
		/// </summary>
		public SettingsCollection Settings
		{
			get
			{
				return this.settings;
			}
		}

		public string Id
		{
			get
			{
				return this.settings["id"];
			}
			set
			{
				this.SetField("id", value, false);
			}
		}

		/// <summary>
		/// Once set, the id no longer follows the title.
		/// </summary>
		public bool LockId
		{
			get
			{
				return MiscUtil.CBln(this.settings["lockid"]);
			}
			set
			{
				// Written directly rather than through SetField, so no OnChanged and no modified
				// flag.
				this.settings["lockid"] = value.ToString();
			}
		}

		public string Title
		{
			get
			{
				return this.settings["title"];
			}
			set
			{
				this.SetField("title", value, true);
			}
		}

		public string Author
		{
			get
			{
				return this.settings["author"];
			}
			set
			{
				this.SetField("author", value, true);
			}
		}

		public string AuthorEmail
		{
			get
			{
				return this.settings["authoremail"];
			}
			set
			{
				this.SetField("authoremail", value, true);
			}
		}

		public string AuthorNickname
		{
			get
			{
				return this.settings["authornickname"];
			}
			set
			{
				this.SetField("authornickname", value, true);
			}
		}

		public string AuthorUrl
		{
			get
			{
				return this.settings["authorurl"];
			}
			set
			{
				this.SetField("authorurl", value, true);
			}
		}

		public string Category
		{
			get
			{
				return this.settings["category"];
			}
			set
			{
				this.SetField("category", value, true);
			}
		}

		public string Significance
		{
			get
			{
				return this.settings["significance"];
			}
			set
			{
				this.SetField("significance", value, true);
			}
		}

		public string Language
		{
			get
			{
				return this.settings["language"];
			}
			set
			{
				this.SetField("language", value, true);
			}
		}

		public string Url
		{
			get
			{
				return this.settings["url"];
			}
			set
			{
				this.SetField("url", value, true);
			}
		}

		public bool UseSummaryDescription
		{
			get
			{
				return MiscUtil.CBln(this.settings["usesummarydescription"]);
			}
			set
			{
				// Stored as bool.ToString(), "True" or "False", and read back through
				// MiscUtil.CBln.
				this.SetField("usesummarydescription", value.ToString(), true);
			}
		}

		public string Description
		{
			get
			{
				return this.GetElementText("description");
			}
			set
			{
				this.SetElementText("description", value);
			}
		}

		public string Body
		{
			get
			{
				return this.GetElementText("body");
			}
			set
			{
				this.SetElementText("body", value);
			}
		}

		public BodyTextEncoding BodyEncoding
		{
			get
			{
				string enc = this.settings["bodyencoding"];
				// Because case is ignored, "displaytext" gives DisplayText; a name that is not in
				// the enum makes Enum.Parse throw.
				return enc == "" ? BodyTextEncoding.Xhtml : (BodyTextEncoding)Enum.Parse(typeof(BodyTextEncoding), enc, true);
			}
		}

		/// <summary>
		/// The body as plain text, without its markup.
		/// </summary>
		public string BodyText
		{
			get
			{
				if (this.BodyEncoding == BodyTextEncoding.DisplayText)
				{
					return this.Body;
				}
				// Tags are stripped before entities are decoded, so "<p>a &amp; b</p>" gives "a &
				// b". Decoding first would turn "&lt;b&gt;" into a tag and strip it as well.
				return HttpUtility.HtmlDecode(Regex.Replace(this.Body, "<[^>]*>", ""));
			}
		}

		public string CreateDateString
		{
			get
			{
				return this.settings["createdate"];
			}
			set
			{
				this.SetField("createdate", value, false);
			}
		}

		public string ModifyDateString
		{
			get
			{
				return this.settings["modifydate"];
			}
			set
			{
				this.SetField("modifydate", value, false);
			}
		}

		public string PublishDateString
		{
			get
			{
				return this.settings["publishdate"];
			}
			set
			{
				this.SetField("publishdate", value, false);
			}
		}

		public DateTime CreateDate
		{
			get
			{
				return ToDate(this.CreateDateString);
			}
		}

		public DateTime ModifyDate
		{
			get
			{
				return ToDate(this.ModifyDateString);
			}
		}

		public DateTime PublishDate
		{
			get
			{
				return ToDate(this.PublishDateString);
			}
		}

		/// <summary>
		/// Deleted articles stay in the blog, listed apart, until they are removed.
		/// </summary>
		public bool Deleted
		{
			get
			{
				return MiscUtil.CBln(this.settings["deleted"]);
			}
			set
			{
				if (value != this.Deleted)
				{
					// Written directly, so it neither raises Changed nor sets modified.
					this.settings["deleted"] = value.ToString();
					if (this.DeletedStateChanged != null)
					{
						this.DeletedStateChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		public bool ReadState
		{
			get
			{
				return MiscUtil.CBln(this.settings["read"]);
			}
			set
			{
				this.settings["read"] = value.ToString();
			}
		}

		public bool Published
		{
			get
			{
				return this.PublishDateString != "";
			}
		}

		/// <summary>
		/// Changed since it was last published.
		/// </summary>
		public bool Modified
		{
			get
			{
				return MiscUtil.CBln(this.settings["modified"]);
			}
		}

		public DropReferenceList DropReferences
		{
			get
			{
				XmlNode node = this.articleNode.SelectSingleNode("dropreferences");
				if (node == null)
				{
					// The first read adds an empty <dropreferences> element to the document
					// without marking the blog dirty.
					node = this.articleNode.AppendChild(this.articleNode.OwnerDocument.CreateElement("dropreferences"));
				}
				return new DropReferenceList(node);
			}
		}
		#endregion

		/// <summary>
		/// Moves the article, with all it holds, into another blog.
		/// </summary>
		public void ChangeOwnerBlog(Blog blog)
		{
			if (blog == this.ownerBlog)
			{
				return;
			}
			if (this.ownerBlog != null)
			{
				// This unhooks the old blog's handlers and detaches the element, but articleNode
				// still holds it so that it can be imported below.
				this.ownerBlog.RemoveArticle(this);
			}
			// The import copies the element into the new document. Attach then rebinds to the
			// copy, so a reference to the old ArticleNode no longer follows the article.
			XmlElement node = (XmlElement)blog.AdoptArticleNode(this.articleNode);
			this.Attach(node);
			this.ownerBlog = blog;
			blog.AddArticle(this);
		}
	}
}
