using System;
using System.Collections;
using System.Windows.Forms;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Publishing.WinForms;
using Galvirel.Applications.BlogObjects.Utilities;

namespace Galvirel.Applications.BlogObjects.Publishing
{
	/// <summary>
	/// Publishing through a drop. A subclass does the work of its kind in PublishArticles,
	/// PostArticle and RemovePost; this class picks the articles, raises the events, keeps each
	/// article's record of where it is published, and saves the blog afterwards when it saves
	/// itself.
	/// </summary>
	public partial class Drop
	{
		/// <summary>
		/// The progress of one article's posting.
		/// </summary>
		internal event StatusUpdateEventHandler PublishArticleProgress;

		/// <summary>
		/// The drop types built into the program.
		/// </summary>
		public static DropTypeDescriptor[] SupportedDropTypeDescriptors
		{
			get
			{
				return new DropTypeDescriptor[] {
					new DropTypeDescriptor(typeof(FileFtpDrop), 1.0, "FileFtpDrop", "File / FTP site: writes the blog's pages to a folder or an FTP site", "", null, null),
					new DropTypeDescriptor(typeof(BloggerDrop), 1.0, "BloggerDrop", "Blogger API server: posts the articles to a blog server", "", null, null)};
			}
		}

		/// <summary>
		/// How many posts "import recent posts" asks for.
		/// </summary>
		public int MaxRecentPosts
		{
			get
			{
				return this.settings["maxRecentPosts"] == "" ? 20 : Int32.Parse(this.settings["maxRecentPosts"]);
			}
		}

		#region Raising events
		protected void Log(string message, Utilities.Util.LogLevel level, Utilities.Util.LogEventSeverity severity)
		{
			if (this.LogEvent != null)
			{
				this.LogEvent(this, new DropLogEventArgs(this, message, level, severity));
			}
		}

		protected void Progress(string status, int done, int count, Article article)
		{
			StatusUpdateEventArgs e = new StatusUpdateEventArgs(status, (short)(count == 0 ? 100 : done * 100 / count), article == null ? new object[] {this} : new object[] {this, article});
			if (this.PublishBlogProgress != null)
			{
				this.PublishBlogProgress(this, e);
			}
			if (article != null && this.PublishArticleProgress != null)
			{
				this.PublishArticleProgress(this, e);
			}
		}

		/// <summary>
		/// The login and password: the ones saved with the drop, else the ones the handler of
		/// CredentialsRequested gives; false when it cancels.
		/// </summary>
		protected bool GetCredentials(out string loginId, out string password)
		{
			loginId = this.LoginId;
			password = this.settings["password"] == "" ? "" : this.Password.DecodedValue;
			if (loginId != "" && password != "")
			{
				return true;
			}
			CredentialsRequestedEventArgs e = new CredentialsRequestedEventArgs(this, "Please enter the login for drop \"" + this.Name + "\".");
			e.Password = password;
			if (this.CredentialsRequested != null)
			{
				this.CredentialsRequested(this, e);
			}
			loginId = e.LoginId;
			password = e.Password;
			return !e.Cancel;
		}

		protected void OnImportStarted(string description)
		{
			if (this.ImportStarted != null)
			{
				this.ImportStarted(this, new DescribedEventArgs(description));
			}
		}

		protected void OnImportProgress(string status, int done, int count)
		{
			if (this.ImportProgress != null)
			{
				this.ImportProgress(this, new StatusUpdateEventArgs(status, (short)(count == 0 ? 100 : done * 100 / count), new object[] {this}));
			}
		}

		protected void OnImportStopped(string description)
		{
			if (this.ImportStopped != null)
			{
				this.ImportStopped(this, new DescribedEventArgs(description));
			}
		}

		internal void OnShowScriptEditor(string id)
		{
			if (this.ShowScriptEditor != null)
			{
				this.ShowScriptEditor(this, new DescribedEventArgs(id));
			}
		}

		internal void OnShowTemplateEditor(string id)
		{
			if (this.ShowTemplateEditor != null)
			{
				this.ShowTemplateEditor(this, new DescribedEventArgs(id));
			}
		}
		#endregion

		#region Publishing
		/// <summary>
		/// Whether the article is published through this drop.
		/// </summary>
		internal bool IsPublished(Article article)
		{
			DropReference r = article.DropReferences.Find(this.Id);
			return r != null && r.Settings["publishDate"] != "";
		}

		/// <summary>
		/// The articles a publish in that mode takes: deleted ones never; with PublishNew those
		/// this drop has not published; with PublishNewAndUpdated those too and the ones changed
		/// since; with any other mode all.
		/// </summary>
		protected Article[] SelectArticles(PublishMode mode)
		{
			ArrayList list = new ArrayList();
			foreach (Article a in this.ownerBlog.Articles)
			{
				if (a.Deleted)
				{
					continue;
				}
				if ((mode == PublishMode.PublishNew && this.IsPublished(a))
					|| (mode == PublishMode.PublishNewAndUpdated && this.IsPublished(a) && !MiscUtil.CBln(a.DropReferences.Find(this.Id).Settings["modified"])))
				{
					continue;
				}
				list.Add(a);
			}
			return (Article[])list.ToArray(typeof(Article));
		}

		/// <summary>
		/// Records that the article is published through this drop now; it is unmodified once
		/// no enabled drop of the blog still has its change to publish.
		/// </summary>
		protected void MarkPublished(Article article)
		{
			string now = MiscUtil.GetCurrentDateString();
			DropReference reference = article.DropReferences.For(this.Id);
			reference.Settings["publishDate"] = now;
			reference.Settings["modified"] = false.ToString();
			if (article.PublishDateString == "")
			{
				article.PublishDateString = now;
			}
			bool modified = false;
			foreach (Drop drop in this.ownerBlog.Drops)
			{
				DropReference r = article.DropReferences.Find(drop.Id);
				modified = modified || (drop.Publishes && drop.PublishEnabled && r != null && MiscUtil.CBln(r.Settings["modified"]));
			}
			article.Settings["modified"] = modified.ToString();
			article.OnPublishedStateChanged();
			this.ownerBlog.OnDropArticlePublishedStateChanged(article);
		}

		protected void MarkUnpublished(Article article)
		{
			DropReference r = article.DropReferences.Find(this.Id);
			if (r != null)
			{
				r.Settings["publishDate"] = "";
			}
			article.OnPublishedStateChanged();
			this.ownerBlog.OnDropArticlePublishedStateChanged(article);
		}

		/// <summary>
		/// Whether this kind of drop publishes the blog (subscriptions and drops of no known kind
		/// don't).
		/// </summary>
		internal virtual bool Publishes
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Publishes the blog through this drop; the publish queue calls it.
		/// </summary>
		public PublishResult PublishBlog(PublishMode mode)
		{
			PublishResult result = this.Publish(mode);
			this.ownerBlog.SaveAfterPublish();
			return result;
		}

		internal PublishResult Publish(PublishMode mode)
		{
			if (this.PublishBlogStarted != null)
			{
				this.PublishBlogStarted(this, new PublishEventArgs(this));
			}
			PublishResult result = new PublishResult();
			try
			{
				if (!this.PublishEnabled || !this.ownerBlog.PublishEnabled)
				{
					result.Details = "Publishing is disabled for drop \"" + this.Name + "\".";
				}
				else
				{
					this.Progress("Publishing blog", 0, 1, null);
					this.PublishArticles(mode, this.SelectArticles(mode), result);
				}
			}
			catch (Exception ex)
			{
				result.Details = ex.Message;
				this.Log(ex.Message, Utilities.Util.LogLevel.BASIC, Utilities.Util.LogEventSeverity.Error);
			}
			if (this.PublishBlogStopped != null)
			{
				this.PublishBlogStopped(this, new PublishResultsEventArgs(this, result));
			}
			return result;
		}

		/// <summary>
		/// Posts one article, and republishes the pages that list it when publish is set.
		/// </summary>
		internal PublishResult PostArticle(Article article, bool publish)
		{
			if (this.PublishBlogStarted != null)
			{
				this.PublishBlogStarted(this, new PublishEventArgs(this));
			}
			PublishResult result = new PublishResult();
			try
			{
				this.Progress("Posting \"" + article.Title + "\"", 0, 1, article);
				if (!this.PublishEnabled)
				{
					result.Details = "Publishing is disabled for drop \"" + this.Name + "\".";
				}
				else
				{
					this.PostArticle(article, publish, result);
				}
				this.Progress("Posted \"" + article.Title + "\"", 1, 1, article);
			}
			catch (Exception ex)
			{
				result.Details = ex.Message;
				this.Log(ex.Message, Utilities.Util.LogLevel.BASIC, Utilities.Util.LogEventSeverity.Error);
			}
			if (this.PublishBlogStopped != null)
			{
				this.PublishBlogStopped(this, new PublishResultsEventArgs(this, result));
			}
			return result;
		}

		/// <summary>
		/// Publishes the articles as this kind of drop does; a drop of no known kind can't.
		/// </summary>
		protected virtual void PublishArticles(PublishMode mode, Article[] articles, PublishResult result)
		{
			throw new NotSupportedException("Drop \"" + this.Name + "\" of type \"" + this.Type + "\" can't publish.");
		}

		protected virtual void PostArticle(Article article, bool publish, PublishResult result)
		{
			throw new NotSupportedException("Drop \"" + this.Name + "\" of type \"" + this.Type + "\" can't post articles.");
		}

		/// <summary>
		/// Takes the article off the web; the record of its publishing is cleared.
		/// </summary>
		internal virtual void RemovePost(Article article)
		{
		}
		#endregion

		#region Remote posts and assets
		public virtual void ImportRecentPosts(int count)
		{
			throw new NotSupportedException("Drop \"" + this.Name + "\" can't import posts.");
		}

		public virtual void ImportAllPosts()
		{
			throw new NotSupportedException("Drop \"" + this.Name + "\" can't import posts.");
		}

		public virtual void ImportRemoteTemplates()
		{
			throw new NotSupportedException("Drop \"" + this.Name + "\" can't import templates.");
		}

		public virtual Script GetRemoteScript(string id)
		{
			throw new NotSupportedException("Drop \"" + this.Name + "\" keeps no scripts on its server.");
		}

		public virtual void SetRemoteScript(Script script)
		{
			throw new NotSupportedException("Drop \"" + this.Name + "\" keeps no scripts on its server.");
		}

		public virtual Template GetRemoteTemplate(string id)
		{
			throw new NotSupportedException("Drop \"" + this.Name + "\" keeps no templates on its server.");
		}

		public virtual void SetRemoteTemplate(Template template)
		{
			throw new NotSupportedException("Drop \"" + this.Name + "\" keeps no templates on its server.");
		}
		#endregion

		/// <summary>
		/// Gives a new drop what its kind needs to work, such as default templates.
		/// </summary>
		internal virtual void CreateDefaults()
		{
		}

		#region Configuration
		/// <summary>
		/// The settings the configuration window shows, each "name|label".
		/// </summary>
		protected internal virtual string[] ConfigSettings
		{
			get
			{
				return new string[0];
			}
		}

		/// <summary>
		/// The settings panel of the drop; null for a drop without one.
		/// </summary>
		public IDropConfigForm ConfigForm
		{
			get
			{
				return this.UsesConfigUI ? new DropConfigPanel(this) : null;
			}
		}

		/// <summary>
		/// Shows the drop's settings in a window; throws for a drop without settings.
		/// </summary>
		public DialogResult ShowConfigUI(bool modal, IWin32Window owner)
		{
			if (!this.UsesConfigUI)
			{
				throw new NotSupportedException("Specified method is not supported: drop \"" + this.Name + "\" has no settings window.");
			}
			DropConfigPanel panel = new DropConfigPanel(this);
			Form form = panel.CreateWindow();
			if (modal)
			{
				return form.ShowDialog(owner);
			}
			form.Show();
			return DialogResult.OK;
		}
		#endregion
	}

	/// <summary>
	/// A kind of drop the program offers.
	/// </summary>
	public class DropTypeDescriptor
	{
		private Type type;
		private string usageName;
		private string description;

		public DropTypeDescriptor(Type type, double version, string usageName, string description, string longDescription, System.Drawing.Icon smallIcon, System.Drawing.Icon largeIcon)
		{
			this.type = type;
			this.usageName = usageName;
			this.description = description;
		}

		public Type Type
		{
			get
			{
				return this.type;
			}
		}

		/// <summary>
		/// The type's name, or "CustomScriptedDrop:" and the path of a .drop file.
		/// </summary>
		public string UsageName
		{
			get
			{
				return this.usageName;
			}
		}

		public string Description
		{
			get
			{
				return this.description;
			}
		}
	}
}
