using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.Rss;

namespace Galvirel.Applications.BlogObjects
{
	/// <summary>
	/// Synchronising a blog's subscriptions, and the blog as an RSS feed.
	/// </summary>
	public partial class Blog
	{
		public event Drop.DropEventHandler DropSynchronizeStarted;
		public event StatusUpdateEventHandler DropSynchronizeProgress;
		public event Drop.DropEventHandler DropSynchronizeStopped;

		private void RelaySynchronizeEvents(Drop drop)
		{
			drop.SynchronizeStarted += delegate(object s, Drop.DropEventArgs e) { if (this.DropSynchronizeStarted != null) this.DropSynchronizeStarted(this, e); };
			drop.SynchronizeProgress += delegate(object s, StatusUpdateEventArgs e) { if (this.DropSynchronizeProgress != null) this.DropSynchronizeProgress(this, e); };
			drop.SynchronizeStopped += delegate(object s, Drop.DropEventArgs e) { if (this.DropSynchronizeStopped != null) this.DropSynchronizeStopped(this, e); };
		}

		/// <summary>
		/// Synchronises each drop of the blog that synchronises, one after the other.
		/// </summary>
		public void Synchronize()
		{
			foreach (Drop drop in this.drops)
			{
				if (drop.SupportList["Synchronize"])
				{
					drop.Synchronize();
				}
			}
		}

		/// <summary>
		/// The blog as an RSS 2.0 feed: an item for each article that is not deleted.
		/// </summary>
		public RssDocument ToRss()
		{
			return RssDocument.FromBlog(this);
		}
	}
}
