using System;
using System.Windows.Forms;
using System.Xml;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.Utilities;

namespace Galvirel.Applications.BlogObjects
{
	/// <summary>
	/// A weblog, kept as one XML document (a .blog file): the &lt;blog&gt; element's attributes are
	/// its settings, &lt;articles&gt; holds its articles and &lt;drops&gt; its drops.
	/// </summary>
	public partial class Blog
	{
		#region Nested types
		/// <summary>
		/// What an import does with an article whose id the blog already holds.
		/// </summary>
		public enum ImportDuplicateIdOption
		{
			/// <summary>The imported article replaces the blog's.</summary>
			ReplaceOriginal,
			/// <summary>The imported article is added under a new id.</summary>
			CreateNewId
		}

		public class ArticleEventArgs : EventArgs
		{
			private Article article;

			public ArticleEventArgs(Article article)
			{
				this.article = article;
			}

			public Article Article
			{
				get
				{
					return this.article;
				}
			}
		}

		public delegate void ArticleEventHandler(object sender, ArticleEventArgs e);
		#endregion

		private XmlDocument document;
		private SettingsCollection settings;
		private ArticleCollection articles = new ArticleCollection();
		private DropList drops = new DropList();
		private string sourceFile = "";
		private bool dirty = false;
		private bool autoSave = false;

		#region Events
		public event StringModifiedEventHandler SettingChanged;
		public event StringModifiedEventHandler ArticleSettingChanged;
		public event ElementModifiedEventHandler ArticleChanged;
		public event ArticleEventHandler ArticleRemoved;
		public event ArticleEventHandler ArticleDeletedStateChanged;
		public event DescribedEventHandler Saved;
		public event LogEventHandler OtherLogEvent;
		#endregion

		/// <summary>
		/// A new blog that no file holds yet.
		/// </summary>
		public Blog()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<blog><articles /><drops /></blog>");
			this.Open(doc);
			this.settings["Id"] = Utilities.Util.CreateId("BLOG", 16);
			this.settings["Name"] = "New Blog";
			this.dirty = false;
		}

		/// <summary>
		/// The blog of a .blog file; throws when the file can't be read or holds no blog.
		/// </summary>
		public Blog(string sourceFile)
		{
			this.Load(sourceFile);
		}

		public Blog(XmlDocument document)
		{
			this.Open(document);
		}

		/// <summary>
		/// A blog from a copy of a &lt;blog&gt; element.
		/// </summary>
		public Blog(XmlNode blogNode)
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.ImportNode(blogNode, true));
			this.Open(doc);
		}

		public void Load(string sourceFile)
		{
			this.Log("Loading blog " + sourceFile, "Blog.Load", Utilities.Util.LogLevel.DETAILED, Utilities.Util.LogEventSeverity.Normal);
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(sourceFile);
			this.Open(doc);
			this.sourceFile = sourceFile;
			this.Log("Loaded blog \"" + this.Name + "\": " + this.articles.Count + " articles, " + this.drops.Count + " drops", "Blog.Load", Utilities.Util.LogLevel.DETAILED, Utilities.Util.LogEventSeverity.Normal);
		}

		/// <summary>
		/// Takes the document as the blog's, with an object for each article and drop it holds.
		/// </summary>
		private void Open(XmlDocument doc)
		{
			if (doc.DocumentElement == null || doc.DocumentElement.Name != "blog")
			{
				throw new FormatException("The document is not a blog: its root element is not <blog>.");
			}
			this.document = doc;
			this.settings = new SettingsCollection(doc.DocumentElement);
			this.settings.Changed += new StringModifiedEventHandler(this.Settings_Changed);
			this.articles.Clear();
			foreach (XmlElement node in this.SubNode("articles").SelectNodes("article"))
			{
				this.AddArticle(new Article(this, node));
			}
			this.drops.Clear();
			foreach (XmlElement node in this.SubNode("drops").SelectNodes("drop"))
			{
				this.AddDrop(Drop.Create(this, node));
			}
			this.dirty = false;
		}

		private XmlNode SubNode(string name)
		{
			XmlNode node = this.document.DocumentElement.SelectSingleNode(name);
			if (node == null)
			{
				node = this.document.DocumentElement.AppendChild(this.document.CreateElement(name));
			}
			return node;
		}

		private void Settings_Changed(object sender, StringModifiedEventArgs e)
		{
			this.dirty = true;
			if (this.SettingChanged != null)
			{
				this.SettingChanged(this, e);
			}
		}

		internal void Log(string message, string function, Utilities.Util.LogLevel level, Utilities.Util.LogEventSeverity severity)
		{
			if (this.OtherLogEvent != null)
			{
				this.OtherLogEvent(this, new LogEventArgs(message, function, level, severity));
			}
		}

		#region Settings
		public string Id
		{
			get
			{
				return this.settings["Id"];
			}
		}

		internal void SetId(string id)
		{
			this.settings["Id"] = id;
		}

		/// <summary>
		/// The blog's name, as lists of blogs show it.
		/// </summary>
		public override string ToString()
		{
			return this.Name;
		}

		public string Name
		{
			get
			{
				return this.settings["Name"];
			}
			set
			{
				this.settings["Name"] = value;
			}
		}

		public string Description
		{
			get
			{
				return this.settings["Description"];
			}
			set
			{
				this.settings["Description"] = value;
			}
		}

		public string Url
		{
			get
			{
				return this.settings["Url"];
			}
			set
			{
				this.settings["Url"] = value;
			}
		}

		public string Author
		{
			get
			{
				return this.settings["Author"];
			}
			set
			{
				this.settings["Author"] = value;
			}
		}

		public string AuthorEmail
		{
			get
			{
				return this.settings["AuthorEmail"];
			}
			set
			{
				this.settings["AuthorEmail"] = value;
			}
		}

		public string AuthorNickname
		{
			get
			{
				return this.settings["AuthorNickname"];
			}
			set
			{
				this.settings["AuthorNickname"] = value;
			}
		}

		public string AuthorUrl
		{
			get
			{
				return this.settings["AuthorUrl"];
			}
			set
			{
				this.settings["AuthorUrl"] = value;
			}
		}

		/// <summary>
		/// While false, the blog is not published.
		/// </summary>
		public bool PublishEnabled
		{
			get
			{
				return this.settings["PublishEnabled"] == "" || MiscUtil.CBln(this.settings["PublishEnabled"]);
			}
			set
			{
				this.settings["PublishEnabled"] = value.ToString();
			}
		}
		#endregion

		#region Files
		/// <summary>
		/// The file the blog is kept in; "" until it is first saved.
		/// </summary>
		public string SourceFile
		{
			get
			{
				return this.sourceFile;
			}
			set
			{
				this.sourceFile = value;
			}
		}

		/// <summary>
		/// Changed since it was loaded or saved.
		/// </summary>
		public bool Dirty
		{
			get
			{
				return this.dirty;
			}
			set
			{
				this.dirty = value;
			}
		}

		/// <summary>
		/// Whether the blog saves itself after it publishes.
		/// </summary>
		public bool AutoSave
		{
			get
			{
				return this.autoSave;
			}
			set
			{
				this.autoSave = value;
			}
		}

		/// <summary>
		/// Saves to the blog's file; a blog no file holds yet asks the user where to save it,
		/// and false is returned when the user cancels.
		/// </summary>
		public bool Save()
		{
			if (this.sourceFile == "")
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Title = "Save " + this.Name;
				dlg.Filter = "Blog Archives (*.blog)|*.blog";
				dlg.FileName = this.Name + ".blog";
				if (dlg.ShowDialog() != DialogResult.OK)
				{
					return false;
				}
				return this.SaveAs(dlg.FileName);
			}
			return this.SaveAs(this.sourceFile);
		}

		public bool SaveAs(string file)
		{
			this.document.Save(file);
			this.sourceFile = file;
			this.dirty = false;
			if (this.Saved != null)
			{
				this.Saved(this, new DescribedEventArgs(file));
			}
			return true;
		}
		#endregion

		#region Articles
		public ArticleCollection Articles
		{
			get
			{
				return this.articles;
			}
		}

		public bool ArticleExists(Article article)
		{
			return this.articles.Contains(article);
		}

		/// <summary>
		/// A new article of the blog, created now, under a new id.
		/// </summary>
		public Article CreateArticle()
		{
			return this.CreateArticle("");
		}

		/// <summary>
		/// A new article under that id; "" gives it a new one.
		/// </summary>
		public Article CreateArticle(string id)
		{
			XmlElement node = (XmlElement)this.SubNode("articles").AppendChild(this.document.CreateElement("article"));
			node.SetAttribute("id", id != "" ? id : Utilities.Util.CreateId("ARTICLE", 16));
			node.SetAttribute("createdate", MiscUtil.GetCurrentDateString());
			Article art = new Article(this, node);
			this.AddArticle(art);
			this.dirty = true;
			return art;
		}

		/// <summary>
		/// Takes the article into the blog's list and relays its events.
		/// </summary>
		internal void AddArticle(Article art)
		{
			art.Changed += new ElementModifiedEventHandler(this.Article_Changed);
			art.SettingChanged += new StringModifiedEventHandler(this.Article_SettingChanged);
			art.DeletedStateChanged += new EventHandler(this.Article_DeletedStateChanged);
			this.articles.Add(art);
		}

		internal XmlNode AdoptArticleNode(XmlNode node)
		{
			return this.SubNode("articles").AppendChild(this.document.ImportNode(node, true));
		}

		/// <summary>
		/// Removes the article and its element from the blog.
		/// </summary>
		public void RemoveArticle(Article article)
		{
			if (!this.articles.Contains(article))
			{
				return;
			}
			article.Changed -= new ElementModifiedEventHandler(this.Article_Changed);
			article.SettingChanged -= new StringModifiedEventHandler(this.Article_SettingChanged);
			article.DeletedStateChanged -= new EventHandler(this.Article_DeletedStateChanged);
			article.ArticleNode.ParentNode.RemoveChild(article.ArticleNode);
			this.articles.Remove(article);
			this.dirty = true;
			if (this.ArticleRemoved != null)
			{
				this.ArticleRemoved(this, new ArticleEventArgs(article));
			}
		}

		private void Article_Changed(object sender, ElementModifiedEventArgs e)
		{
			if (this.ArticleChanged != null)
			{
				this.ArticleChanged(sender, e);
			}
		}

		private void Article_SettingChanged(object sender, StringModifiedEventArgs e)
		{
			if (this.ArticleSettingChanged != null)
			{
				this.ArticleSettingChanged(sender, e);
			}
		}

		private void Article_DeletedStateChanged(object sender, EventArgs e)
		{
			if (this.ArticleDeletedStateChanged != null)
			{
				this.ArticleDeletedStateChanged(this, new ArticleEventArgs((Article)sender));
			}
		}

		/// <summary>
		/// Imports the articles of another blog.
		/// </summary>
		public void ImportArticles(bool keepDates, ImportDuplicateIdOption option, Blog source)
		{
			foreach (Article art in source.Articles)
			{
				this.ImportArticles(keepDates, option, art.ArticleNode);
			}
		}

		public void ImportArticles(bool keepDates, ImportDuplicateIdOption option, XmlNode[] articleNodes)
		{
			foreach (XmlNode node in articleNodes)
			{
				this.ImportArticles(keepDates, option, node);
			}
		}

		/// <summary>
		/// Imports a copy of an &lt;article&gt; element. Unless keepDates is set, the copy is
		/// dated now. An id the blog already holds is handled as the option says.
		/// </summary>
		public void ImportArticles(bool keepDates, ImportDuplicateIdOption option, XmlNode articleNode)
		{
			XmlElement node = (XmlElement)this.document.ImportNode(articleNode, true);
			Article existing = this.articles[node.GetAttribute("id")];
			if (existing != null)
			{
				if (option == ImportDuplicateIdOption.ReplaceOriginal)
				{
					this.RemoveArticle(existing);
				}
				else
				{
					node.SetAttribute("id", Utilities.Util.CreateId("ARTICLE", 16));
				}
			}
			if (!keepDates)
			{
				node.SetAttribute("createdate", MiscUtil.GetCurrentDateString());
			}
			this.SubNode("articles").AppendChild(node);
			this.AddArticle(new Article(this, node));
			this.dirty = true;
		}
		#endregion

		#region Drops
		public DropList Drops
		{
			get
			{
				return this.drops;
			}
		}

		/// <summary>
		/// The drop the blog publishes through first: the one chosen, else its first drop.
		/// </summary>
		public Drop DefaultDrop
		{
			get
			{
				Drop d = this.drops[this.settings["DefaultDrop"]];
				if (d == null && this.drops.Count > 0)
				{
					d = this.drops[0];
				}
				return d;
			}
			set
			{
				this.settings["DefaultDrop"] = value.Id;
			}
		}

		/// <summary>
		/// Adds a new drop of the type of that name.
		/// </summary>
		public Drop CreateDrop(string typeName)
		{
			XmlElement node = this.document.CreateElement("drop");
			node.SetAttribute("dropId", Utilities.Util.CreateId("DROP", 16));
			node.SetAttribute("dropType", typeName);
			node.SetAttribute("dropName", typeName);
			Drop drop = this.AddDropNode(node);
			drop.CreateDefaults();
			return drop;
		}

		/// <summary>
		/// Adds a copy of a &lt;drop&gt; element (from a .drop file, say) as a drop of its
		/// dropType; it gets a new id when it has none or the blog holds that id.
		/// </summary>
		public void ImportDrop(XmlNode dropNode)
		{
			XmlElement node = (XmlElement)this.document.ImportNode(dropNode, true);
			if (node.GetAttribute("dropId") == "" || this.drops[node.GetAttribute("dropId")] != null)
			{
				node.SetAttribute("dropId", Utilities.Util.CreateId("DROP", 16));
			}
			if (node.GetAttribute("dropName") == "")
			{
				node.SetAttribute("dropName", node.GetAttribute("dropType"));
			}
			this.AddDropNode(node);
		}

		private Drop AddDropNode(XmlElement node)
		{
			this.SubNode("drops").AppendChild(node);
			Drop drop = Drop.Create(this, node);
			this.AddDrop(drop);
			this.dirty = true;
			return drop;
		}

		private void AddDrop(Drop drop)
		{
			this.RelayDropEvents(drop);
			this.RelaySynchronizeEvents(drop);
			this.drops.Add(drop);
		}

		public void RemoveDrop(Drop drop)
		{
			this.drops.Remove(drop);
		}
		#endregion
	}
}
