using System;
using Galvirel.Applications.BlogObjects.Publishing;

namespace Galvirel.Applications.BlogObjects
{
	/// <summary>
	/// Publishing a blog through its drops, and the drops' events as the blog's.
	/// </summary>
	public partial class Blog
	{
		private bool cancelPublish = false;

		#region Events
		public event EventHandler PublishStarted;
		public event StatusUpdateEventHandler PublishProgress;
		public event Drop.PublishResultsEventHandler PublishStopped;
		public event Drop.PublishEventHandler DropPublishStarted;
		public event StatusUpdateEventHandler DropPublishBlogProgress;
		public event StatusUpdateEventHandler DropPublishArticleProgress;
		public event Drop.PublishResultsEventHandler DropPublishStopped;
		public event Article.ArticleEventHandler DropArticlePublishedStateChanged;
		public event CredentialsRequestedEventHandler DropCredentialsRequested;
		public event Drop.DropLogEventHandler DropLogEvent;
		#endregion

		/// <summary>
		/// Set to stop a publish after the article it is at.
		/// </summary>
		public bool CancelPublish
		{
			get
			{
				return this.cancelPublish;
			}
			set
			{
				this.cancelPublish = value;
			}
		}

		/// <summary>
		/// Relays the events of a drop of the blog as the blog's, with the blog as sender.
		/// </summary>
		private void RelayDropEvents(Drop drop)
		{
			drop.PublishBlogStarted += delegate(object s, Drop.PublishEventArgs e) { if (this.DropPublishStarted != null) this.DropPublishStarted(this, e); };
			drop.PublishBlogProgress += delegate(object s, StatusUpdateEventArgs e) { if (this.DropPublishBlogProgress != null) this.DropPublishBlogProgress(this, e); };
			drop.PublishArticleProgress += delegate(object s, StatusUpdateEventArgs e) { if (this.DropPublishArticleProgress != null) this.DropPublishArticleProgress(this, e); };
			drop.PublishBlogStopped += delegate(object s, Drop.PublishResultsEventArgs e) { if (this.DropPublishStopped != null) this.DropPublishStopped(this, e); };
			drop.CredentialsRequested += delegate(object s, CredentialsRequestedEventArgs e) { if (this.DropCredentialsRequested != null) this.DropCredentialsRequested(this, e); };
			drop.LogEvent += delegate(object s, Drop.DropLogEventArgs e) { if (this.DropLogEvent != null) this.DropLogEvent(this, e); };
		}

		internal void OnDropArticlePublishedStateChanged(Article article)
		{
			if (this.DropArticlePublishedStateChanged != null)
			{
				this.DropArticlePublishedStateChanged(this, new Article.ArticleEventArgs(article));
			}
		}

		/// <summary>
		/// A blog that saves itself does so after it publishes, once it has a file.
		/// </summary>
		internal void SaveAfterPublish()
		{
			if (this.autoSave && this.sourceFile != "")
			{
				this.SaveAs(this.sourceFile);
			}
		}

		/// <summary>
		/// Publishes the blog through each of its drops that publishes; the publish queue calls
		/// it.
		/// </summary>
		public PublishResult Publish(Drop.PublishMode mode)
		{
			if (this.PublishStarted != null)
			{
				this.PublishStarted(this, EventArgs.Empty);
			}
			PublishResult result = new PublishResult();
			result.PublishSuccess = true;
			int count = 0;
			foreach (Drop drop in this.drops)
			{
				if (!drop.Publishes || !drop.PublishEnabled)
				{
					continue;
				}
				if (this.cancelPublish)
				{
					result.PublishSuccess = false;
					result.Details = (result.Details + " Publishing was cancelled.").Trim();
					break;
				}
				PublishResult r = drop.Publish(mode);
				result.PublishSuccess = result.PublishSuccess && r.PublishSuccess;
				result.PostSuccess = result.PostSuccess || r.PostSuccess;
				if (r.Details != "")
				{
					result.Details = (result.Details + " " + r.Details).Trim();
				}
				count++;
				if (this.PublishProgress != null)
				{
					this.PublishProgress(this, new StatusUpdateEventArgs("Published through drop \"" + drop.Name + "\"", (short)(count * 100 / this.drops.Count), new object[] {drop}));
				}
			}
			if (count == 0 && result.Details == "")
			{
				result.PublishSuccess = false;
				result.Details = "Blog \"" + this.Name + "\" has no drop to publish through.";
			}
			if (this.PublishStopped != null)
			{
				this.PublishStopped(this, new Drop.PublishResultsEventArgs(null, result));
			}
			this.SaveAfterPublish();
			return result;
		}

		/// <summary>
		/// Takes the article off each drop that published it; with delete it is then removed from
		/// the blog, and with republish the drops publish the blog's pages again without it.
		/// </summary>
		public void RemoveRemotePost(Article article, bool republish, bool delete)
		{
			foreach (Drop drop in this.drops)
			{
				if (drop.IsPublished(article))
				{
					drop.RemovePost(article);
				}
			}
			if (delete)
			{
				this.RemoveArticle(article);
			}
			if (republish)
			{
				foreach (Drop drop in this.drops)
				{
					if (drop.Publishes && drop.PublishEnabled)
					{
						drop.Publish(Drop.PublishMode.Remote);
					}
				}
			}
		}
	}
}
