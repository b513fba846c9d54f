/*
 * Posts the article through its blog's drops and forwards the drops' events with the article as
 * sender. Post hooks the Drop_ handlers onto a drop only around that drop's PostArticle call, then
 * unhooks them, so the handlers hear only this post. Each drop's result is folded into one
 * PublishResult, and the blog is saved afterwards when it saves itself.
 */
using System;
using Galvirel.Applications.BlogObjects.Publishing;

namespace Galvirel.Applications.BlogObjects
{
	/// <summary>
	/// Posting an article through its blog's drops.
	/// </summary>
	public partial class Article
	{
		#region Events
		public event EventHandler PublishStarted;
		public event StatusUpdateEventHandler PublishProgress;
		public event Drop.PublishResultsEventHandler PublishStopped;
		public event Drop.PublishEventHandler DropPublishStarted;
		public event StatusUpdateEventHandler DropPublishProgress;
		public event Drop.PublishResultsEventHandler DropPublishStopped;
		public event CredentialsRequestedEventHandler DropCredentialsRequested;
		public event Drop.DropLogEventHandler DropLogEvent;
		#endregion

		internal void OnPublishedStateChanged()
		{
			if (this.PublishedStateChanged != null)
			{
				this.PublishedStateChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Each Drop_ handler passes the drop's arguments on unchanged, with the article in place
		/// of the drop as sender.
		/// </summary>
		private void Drop_PublishStarted(object sender, Drop.PublishEventArgs e)
		{
			if (this.DropPublishStarted != null)
			{
				this.DropPublishStarted(this, e);
			}
		}

		private void Drop_PublishProgress(object sender, StatusUpdateEventArgs e)
		{
			if (this.DropPublishProgress != null)
			{
				this.DropPublishProgress(this, e);
			}
		}

		private void Drop_PublishStopped(object sender, Drop.PublishResultsEventArgs e)
		{
			if (this.DropPublishStopped != null)
			{
				this.DropPublishStopped(this, e);
			}
		}

		private void Drop_CredentialsRequested(object sender, CredentialsRequestedEventArgs e)
		{
			if (this.DropCredentialsRequested != null)
			{
				this.DropCredentialsRequested(this, e);
			}
		}

		private void Drop_LogEvent(object sender, Drop.DropLogEventArgs e)
		{
			if (this.DropLogEvent != null)
			{
				this.DropLogEvent(this, e);
			}
		}

		/// <summary>
		/// Posts the article through each drop of its blog that posts articles, and when
		/// publish is set republishes the pages that list it. The publish queue calls it.
		/// </summary>
		public PublishResult Post(bool publish)
		{
			if (this.PublishStarted != null)
			{
				this.PublishStarted(this, EventArgs.Empty);
			}
			PublishResult result = new PublishResult();
			// Both flags are ANDed over the drops, so a single failing drop fails the whole post;
			// without publish, PublishSuccess stays false.
			result.PostSuccess = true;
			result.PublishSuccess = publish;
			int count = 0;
			foreach (Drop drop in this.ownerBlog.Drops)
			{
				if (!drop.SupportList["PostArticle"] || !drop.PublishEnabled)
				{
					continue;
				}
				// The blog relays these same drop events through RelayDropEvents, so listeners on
				// the blog and on the article both hear them.
				drop.PublishBlogStarted += new Drop.PublishEventHandler(this.Drop_PublishStarted);
				drop.PublishArticleProgress += new StatusUpdateEventHandler(this.Drop_PublishProgress);
				drop.PublishBlogStopped += new Drop.PublishResultsEventHandler(this.Drop_PublishStopped);
				drop.CredentialsRequested += new CredentialsRequestedEventHandler(this.Drop_CredentialsRequested);
				drop.LogEvent += new Drop.DropLogEventHandler(this.Drop_LogEvent);
				PublishResult r = drop.PostArticle(this, publish);
				// Removing a new delegate instance works because delegates compare equal by target
				// and method.
				drop.PublishBlogStarted -= new Drop.PublishEventHandler(this.Drop_PublishStarted);
				drop.PublishArticleProgress -= new StatusUpdateEventHandler(this.Drop_PublishProgress);
				drop.PublishBlogStopped -= new Drop.PublishResultsEventHandler(this.Drop_PublishStopped);
				drop.CredentialsRequested -= new CredentialsRequestedEventHandler(this.Drop_CredentialsRequested);
				drop.LogEvent -= new Drop.DropLogEventHandler(this.Drop_LogEvent);
				result.PostSuccess = result.PostSuccess && r.PostSuccess;
				result.PublishSuccess = result.PublishSuccess && r.PublishSuccess;
				if (r.Details != "")
				{
					// Trim removes the leading space left by the first join, so "" and "x" give
					// "x".
					result.Details = (result.Details + " " + r.Details).Trim();
				}
				count++;
				if (this.PublishProgress != null)
				{
					// The percentage divides by every drop of the blog, skipped ones included.
					// With 4 drops of which 2 post, progress reads 25 and then 50.
					this.PublishProgress(this, new StatusUpdateEventArgs("Posted through drop \"" + drop.Name + "\"", (short)(count * 100 / this.ownerBlog.Drops.Count), new object[] {drop, this}));
				}
			}
			// With no eligible drop, both flags are forced false even when publish was not asked
			// for.
			if (count == 0)
			{
				result.PostSuccess = result.PublishSuccess = false;
				result.Details = "Blog \"" + this.ownerBlog.Name + "\" has no drop that posts articles.";
			}
			if (this.PublishStopped != null)
			{
				// The drop is null because this result covers all the drops.
				this.PublishStopped(this, new Drop.PublishResultsEventArgs(null, result));
			}
			// This runs even when the post failed; it saves only a blog that has AutoSave and a
			// file.
			this.ownerBlog.SaveAfterPublish();
			return result;
		}

		/// <summary>
		/// Takes the article off the web, and republishes the blog's pages without it when
		/// republish is set.
		/// </summary>
		public void RemoveRemotePost(bool republish)
		{
			// Passes delete as false, so the article stays in the blog.
			this.ownerBlog.RemoveRemotePost(this, republish, false);
		}
	}
}
