using System;
using System.IO;
using System.Net;
using System.Text;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Utilities;

namespace Galvirel.Applications.BlogObjects.Publishing
{
	/// <summary>
	/// Writes the blog's pages to a folder or an FTP site (the "destination" setting): the drop's
	/// default page as index.html from its DropDefault template, a page for each article
	/// (&lt;id&gt;.html, ArticlePage template) and one for each month (ArchivePage template).
	/// </summary>
	public class FileFtpDrop : Drop
	{
		protected override string[] SupportedFeatures
		{
			get
			{
				return new string[] {"CustomTemplates", "CustomScripts", "PostArticle"};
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
				return new string[] {"dropName|Name", "url|Site URL", "destination|Folder or ftp:// URL", "loginId|FTP login", "password|FTP password"};
			}
		}

		internal override bool Publishes
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The {$...$} fields and the BlogArticles and ArchiveIndex blocks are expanded by
		/// ExecTemplate; the links use &lt;id&gt;.html, the same name WriteArticle writes.
		/// </summary>
		internal override void CreateDefaults()
		{
			this.Templates.Create("DropDefault").Value = "<html>\r\n<head><title>{$Blog.Name$}</title></head>\r\n<body>\r\n<h1>{$Blog.Name$}</h1>\r\n<p>{$Blog.Description$}</p>\r\n<BlogArticles>\r\n<h2><a href=\"{$Article.Id$}.html\">{$Article.Title$}</a></h2>\r\n<p><small>{$Article.CreateDate$}</small></p>\r\n{$Article.Body$}\r\n</BlogArticles>\r\n<h3>Archives</h3>\r\n<ArchiveIndex>\r\n<a href=\"{$Archive.Url$}\">{$Archive.Name$}</a><br />\r\n</ArchiveIndex>\r\n</body>\r\n</html>";
			this.Templates.Create("ArticlePage").Value = "<html>\r\n<head><title>{$Article.Title$} - {$Blog.Name$}</title></head>\r\n<body>\r\n<h1>{$Article.Title$}</h1>\r\n<p><small>{$Article.CreateDate$} {$Article.Author$}</small></p>\r\n{$Article.Body$}\r\n<p><a href=\"index.html\">{$Blog.Name$}</a></p>\r\n</body>\r\n</html>";
			this.Templates.Create("ArchivePage").Value = "<html>\r\n<head><title>{$Archive.Name$} - {$Blog.Name$}</title></head>\r\n<body>\r\n<h1>{$Archive.Name$}</h1>\r\n<BlogArticles>\r\n<h2><a href=\"{$Article.Id$}.html\">{$Article.Title$}</a></h2>\r\n{$Article.Body$}\r\n</BlogArticles>\r\n<p><a href=\"index.html\">{$Blog.Name$}</a></p>\r\n</body>\r\n</html>";
		}

		private string Destination
		{
			get
			{
				return this.Settings["destination"];
			}
		}

		private bool Ftp
		{
			get
			{
				return this.Destination.ToLower().StartsWith("ftp://");
			}
		}

		private string Render(string templateId, Template.Archive archive, Article article, Template.TemplateContext context, PublishMode mode)
		{
			Template t = this.Templates[templateId];
			// A missing template throws here instead of producing an empty page; Publish and
			// PostArticle catch the exception and put its message into the result's Details.
			if (t == null)
			{
				throw new InvalidOperationException("Drop \"" + this.Name + "\" has no template \"" + templateId + "\".");
			}
			return t.ExecTemplate(archive, this.OwnerBlog, this, article, context, null, mode);
		}

		private void Write(string name, string content, NetworkCredential login)
		{
			if (!this.Ftp)
			{
				// CreatePath is called before every write, so the first page written to a new
				// folder has somewhere to go; File.WriteAllText overwrites an existing page.
				MiscUtil.CreatePath(this.Destination);
				File.WriteAllText(Path.Combine(this.Destination, name), content, Encoding.UTF8);
				return;
			}
			// TrimEnd('/') leaves exactly one slash between destination and name, so a destination
			// ending in "/blog/" plus "42.html" gives ".../blog/42.html".
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(this.Destination.TrimEnd('/') + "/" + name);
			request.Method = WebRequestMethods.Ftp.UploadFile;
			request.Credentials = login;
			byte[] data = Encoding.UTF8.GetBytes(content);
			using (Stream s = request.GetRequestStream())
			{
				s.Write(data, 0, data.Length);
			}
			// GetResponse completes the upload, and an FTP error is thrown here as a WebException;
			// closing the response frees the connection.
			request.GetResponse().Close();
		}

		/// <summary>
		/// The FTP login, asked for when it is not saved; none for a folder. False when the
		/// user cancels.
		/// </summary>
		private bool Login(out NetworkCredential login)
		{
			login = null;
			if (!this.Ftp)
			{
				return true;
			}
			string id, password;
			if (!this.GetCredentials(out id, out password))
			{
				return false;
			}
			login = new NetworkCredential(id, password);
			return true;
		}

		private void WriteArticle(Article article, PublishMode mode, NetworkCredential login)
		{
			// In Remote mode the page is written without recording publication and without setting
			// the article's Url.
			if (mode != PublishMode.Remote)
			{
				this.MarkPublished(article);
				// Url is filled only when empty: the site URL without trailing slashes, then "/",
				// the id and ".html".
				if (article.Url == "" && this.Url != "")
				{
					article.Url = this.Url.TrimEnd('/') + "/" + article.Id + ".html";
				}
			}
			this.Write(article.Id + ".html", this.Render("ArticlePage", null, article, Template.TemplateContext.ArticlePage, mode), login);
		}

		/// <summary>
		/// Writes the default page and the archive pages.
		/// </summary>
		private void WriteIndexes(PublishMode mode, NetworkCredential login)
		{
			this.Write("index.html", this.Render("DropDefault", null, null, Template.TemplateContext.DropDefault, mode), login);
			// Archive pages are optional, but index.html is not, because Render throws when
			// DropDefault is missing.
			if (this.Templates["ArchivePage"] != null)
			{
				foreach (Template.Archive archive in Template.Archive.Months(this.OwnerBlog))
				{
					this.Write(archive.Url, this.Render("ArchivePage", archive, null, Template.TemplateContext.ArchivePage, mode), login);
				}
			}
		}

		protected override void PublishArticles(PublishMode mode, Article[] articles, PublishResult result)
		{
			NetworkCredential login;
			if (!this.Login(out login))
			{
				result.Details = "Publishing through drop \"" + this.Name + "\" was cancelled.";
				return;
			}
			for (int i = 0; i < articles.Length; i++)
			{
				// Cancelling stops before the next article; pages already written stay marked
				// published, no index pages are written, and neither success flag is set.
				if (this.OwnerBlog.CancelPublish)
				{
					result.Details = "Publishing was cancelled.";
					return;
				}
				// The count reserves one extra step for the index pages: with 3 articles the first
				// reports 0/4 = 0% and the index step 3/4 = 75%.
				this.Progress("Writing \"" + articles[i].Title + "\"", i, articles.Length + 1, articles[i]);
				this.WriteArticle(articles[i], mode, login);
			}
			result.PostSuccess = true;
			this.Progress("Writing the index pages", articles.Length, articles.Length + 1, null);
			this.WriteIndexes(mode, login);
			this.Progress("Done", 1, 1, null);
			result.PublishSuccess = true;
		}

		protected override void PostArticle(Article article, bool publish, PublishResult result)
		{
			NetworkCredential login;
			if (!this.Login(out login))
			{
				result.Details = "Posting through drop \"" + this.Name + "\" was cancelled.";
				return;
			}
			// PublishNewAndUpdated is not Remote, so a posted article is always marked published
			// and gets a Url.
			this.WriteArticle(article, PublishMode.PublishNewAndUpdated, login);
			result.PostSuccess = true;
			if (publish)
			{
				this.WriteIndexes(PublishMode.PublishNewAndUpdated, login);
				result.PublishSuccess = true;
			}
		}

		internal override void RemovePost(Article article)
		{
			NetworkCredential login;
			// If the login is cancelled, nothing is deleted and the publish record is kept.
			if (!this.Login(out login))
			{
				return;
			}
			if (this.Ftp)
			{
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create(this.Destination.TrimEnd('/') + "/" + article.Id + ".html");
				request.Method = WebRequestMethods.Ftp.DeleteFile;
				request.Credentials = login;
				request.GetResponse().Close();
			}
			else
			{
				File.Delete(Path.Combine(this.Destination, article.Id + ".html"));
			}
			// This runs only after the delete succeeds; a failed FTP or file delete throws first
			// and leaves the article recorded as published.
			this.MarkUnpublished(article);
		}
	}
}
