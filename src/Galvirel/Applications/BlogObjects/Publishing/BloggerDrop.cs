/*
 * Carries the blog's articles to a Blogger API server over XML-RPC and reads posts and templates
 * back. Every request goes through Call, which sends the app key, the leading arguments, the login
 * and password, then the rest, in that order. Every action first asks Login for credentials and
 * stops when they are refused. The post id the server returns is kept in the article's reference
 * for this drop: Send edits when one is stored and posts anew otherwise, ImportPost matches posts
 * to articles by it, and RemovePost clears it.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Utilities;

namespace Galvirel.Applications.BlogObjects.Publishing
{
	/// <summary>
	/// Posts the articles to a blog server over the Blogger API (XML-RPC at the "server"
	/// setting, the blog being "blogId"): posts are made, edited and deleted there, recent posts
	/// and the server's templates can be imported. A post's content is its title in
	/// &lt;title&gt; tags followed by its body; its post id is kept with the article.
	/// </summary>
	public class BloggerDrop : Drop
	{
		private const string AppKey = "PowerBlog";
		private static readonly string[] TemplateTypes = {"main", "archiveIndex"};

		protected override string[] SupportedFeatures
		{
			get
			{
				return new string[] {"ImportRecentPosts", "ImportAllPosts", "ImportTemplates", "PostArticle"};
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
				return new string[] {"dropName|Name", "url|Blog URL", "server|Server (XML-RPC URL)", "blogId|Blog ID", "loginId|Login", "password|Password"};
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
		/// Calls the server with the app key, and the login after the given leading arguments.
		/// </summary>
		private object Call(string method, string login, string password, object[] leading, params object[] trailing)
		{
			// For newPost the arguments come out as app key, blogId, login, password, content,
			// publish.
			ArrayList args = new ArrayList();
			args.Add(AppKey);
			args.AddRange(leading);
			args.Add(login);
			args.Add(password);
			args.AddRange(trailing);
			return XmlRpc.Call(this.Settings["server"], "blogger." + method, args.ToArray());
		}

		private bool Login(out string login, out string password, PublishResult result)
		{
			if (this.GetCredentials(out login, out password))
			{
				return true;
			}
			// RemovePost, the imports and the template calls pass no result, so a cancelled login
			// there leaves no message.
			if (result != null)
			{
				result.Details = "Publishing through drop \"" + this.Name + "\" was cancelled.";
			}
			return false;
		}

		private void Send(Article article, bool publish, bool update, string login, string password)
		{
			string content = "<title>" + article.Title + "</title>" + article.Body;
			DropReference r = article.DropReferences.Find(this.Id);
			string postId = r == null ? "" : r.Settings["postId"];
			if (postId != "")
			{
				this.Call("editPost", login, password, new object[] {postId}, content, publish);
			}
			else
			{
				postId = (string)this.Call("newPost", login, password, new object[] {this.Settings["blogId"]}, content, publish);
			}
			// With update false, as in a Remote publish, the post is still sent, but neither the
			// post id nor the article's published mark is stored.
			if (update)
			{
				article.DropReferences.For(this.Id).Settings["postId"] = postId;
				this.MarkPublished(article);
			}
		}

		protected override void PublishArticles(PublishMode mode, Article[] articles, PublishResult result)
		{
			string login, password;
			if (!this.Login(out login, out password, result))
			{
				return;
			}
			for (int i = 0; i < articles.Length; i++)
			{
				// The flag is read before each article, so posts already sent stay sent, and the
				// result stays unsuccessful.
				if (this.OwnerBlog.CancelPublish)
				{
					result.Details = "Publishing was cancelled.";
					return;
				}
				this.Progress("Posting \"" + articles[i].Title + "\"", i, articles.Length, articles[i]);
				this.Send(articles[i], true, mode != PublishMode.Remote, login, password);
			}
			this.Progress("Done", 1, 1, null);
			// Both flags are set only when the loop has run to its end.
			result.PostSuccess = result.PublishSuccess = true;
		}

		protected override void PostArticle(Article article, bool publish, PublishResult result)
		{
			string login, password;
			if (!this.Login(out login, out password, result))
			{
				return;
			}
			this.Send(article, publish, true, login, password);
			result.PostSuccess = true;
			// The article is posted in any case; publish only decides whether the server publishes
			// it, and the result reports the same.
			result.PublishSuccess = publish;
		}

		internal override void RemovePost(Article article)
		{
			string login, password;
			if (!this.Login(out login, out password, null))
			{
				return;
			}
			DropReference r = article.DropReferences.Find(this.Id);
			// The trailing true is the Blogger API's publish flag for the deletion.
			this.Call("deletePost", login, password, new object[] {r.Settings["postId"]}, true);
			r.Settings["postId"] = "";
			this.MarkUnpublished(article);
		}

		public override void ImportRecentPosts(int count)
		{
			this.OnImportStarted("Importing recent posts from drop \"" + this.Name + "\"");
			// ended stays "ended." when the login is cancelled, so nothing is imported and nothing
			// is logged.
			string login, password, ended = "ended.";
			try
			{
				if (this.Login(out login, out password, null))
				{
					object[] posts = (object[])this.Call("getRecentPosts", login, password, new object[] {this.Settings["blogId"]}, count);
					for (int i = 0; i < posts.Length; i++)
					{
						this.ImportPost((Hashtable)posts[i]);
						this.OnImportProgress("Imported post " + (i + 1) + " of " + posts.Length, i + 1, posts.Length);
					}
				}
			}
			catch (Exception ex)
			{
				// Posts imported before a failure stay; the failure goes to Log and the import is
				// reported as failed, with ImportStopped raised either way.
				ended = this.ImportFailed(ex);
			}
			this.OnImportStopped("Import from drop \"" + this.Name + "\" " + ended);
		}

		/// <summary>
		/// Logs why an import failed, as publishing does; the words that end the import.
		/// </summary>
		private string ImportFailed(Exception ex)
		{
			this.Log(ex.Message, Utilities.Util.LogLevel.BASIC, Utilities.Util.LogEventSeverity.Error);
			return "failed.";
		}

		public override void ImportAllPosts()
		{
			// Int32.MaxValue as the count asks the server for every post it will give.
			this.ImportRecentPosts(Int32.MaxValue);
		}

		/// <summary>
		/// Takes a post in as the article of its post id, which is created when there is none.
		/// </summary>
		private void ImportPost(Hashtable post)
		{
			string postId = Convert.ToString(post["postid"]);
			Article article = null;
			// The loop doesn't stop at a match, so when two articles carry the post id the last
			// one is used.
			foreach (Article a in this.OwnerBlog.Articles)
			{
				DropReference r = a.DropReferences.Find(this.Id);
				if (r != null && r.Settings["postId"] == postId)
				{
					article = a;
				}
			}
			if (article == null)
			{
				article = this.OwnerBlog.CreateArticle();
			}
			string content = Convert.ToString(post["content"]);
			// The title must open the content, and the lazy match ends it at the first closing
			// tag: "<title>A</title>B" gives title "A" and body "B"; without the tags the title is
			// empty and the whole content is the body.
			Match m = Regex.Match(content, "^<title>(.*?)</title>", RegexOptions.Singleline);
			article.Title = m.Success ? m.Groups[1].Value : "";
			article.Body = m.Success ? content.Substring(m.Length) : content;
			// Only a DateTime value sets the date; otherwise the article keeps its date.
			if (post["dateCreated"] is DateTime)
			{
				article.CreateDateString = MiscUtil.DateToRFC822String((DateTime)post["dateCreated"], true);
			}
			article.DropReferences.For(this.Id).Settings["postId"] = postId;
			this.MarkPublished(article);
		}

		public override void ImportRemoteTemplates()
		{
			this.OnImportStarted("Importing templates from drop \"" + this.Name + "\"");
			string ended = "ended.";
			try
			{
				for (int i = 0; i < TemplateTypes.Length; i++)
				{
					// A failure stops at that type; templates already taken are kept.
					this.Templates.AddOrUpdate(this.GetRemoteTemplate(TemplateTypes[i]));
					this.OnImportProgress("Imported template " + TemplateTypes[i], i + 1, TemplateTypes.Length);
				}
			}
			catch (Exception ex)
			{
				ended = this.ImportFailed(ex);
			}
			this.OnImportStopped("Import from drop \"" + this.Name + "\" " + ended);
		}

		/// <summary>
		/// The server's template of that type (main or archiveIndex).
		/// </summary>
		public override Template GetRemoteTemplate(string id)
		{
			string login, password;
			if (!this.Login(out login, out password, null))
			{
				// Inside ImportRemoteTemplates this exception is caught and the import reported as
				// failed.
				throw new OperationCanceledException("The login was cancelled.");
			}
			Template t = new Template();
			t.Id = id;
			t.Language = "HTML";
			t.Remote = true;
			t.Value = (string)this.Call("getTemplate", login, password, new object[] {this.Settings["blogId"]}, id);
			return t;
		}

		public override void SetRemoteTemplate(Template template)
		{
			string login, password;
			if (!this.Login(out login, out password, null))
			{
				throw new OperationCanceledException("The login was cancelled.");
			}
			this.Call("setTemplate", login, password, new object[] {this.Settings["blogId"]}, template.Value, template.Id);
		}
	}
}
