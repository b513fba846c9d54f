using System;
using System.Globalization;
using System.Threading;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Utilities;
using Galvirel.Threading;

namespace Galvirel.Applications.BlogObjects.Publishing
{
	/// <summary>
	/// Synchronising a subscription drop: its source's items become articles of the blog.
	/// </summary>
	public partial class Drop
	{
		/// <summary>
		/// When the drop last synchronised successfully; DateTime.MinValue before that.
		/// </summary>
		public DateTime LastSynchronized
		{
			get
			{
				string s = this.settings["lastSynchronized"];
				return s == "" ? DateTime.MinValue : DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			}
		}

		/// <summary>
		/// Whether the program synchronises the drop when it loads the blog.
		/// </summary>
		public bool SynchronizeOnLoad
		{
			get
			{
				return MiscUtil.CBln(this.settings["synchronizeOnLoad"]);
			}
			set
			{
				this.settings["synchronizeOnLoad"] = value.ToString();
			}
		}

		/// <summary>
		/// Fetches the source and takes its items in, raising SynchronizeStarted, Progress and
		/// Stopped; a failure is logged and leaves the blog as it was.
		/// </summary>
		public void Synchronize()
		{
			if (this.SynchronizeStarted != null)
			{
				this.SynchronizeStarted(this, new DropEventArgs(this));
			}
			try
			{
				this.SynchronizeItems();
				this.settings["lastSynchronized"] = DateTime.Now.ToString("o", CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				this.Log("Synchronizing \"" + this.Name + "\" failed: " + ex.Message, Utilities.Util.LogLevel.BASIC, Utilities.Util.LogEventSeverity.Error);
			}
			if (this.SynchronizeStopped != null)
			{
				this.SynchronizeStopped(this, new DropEventArgs(this));
			}
		}

		/// <summary>
		/// Synchronises on a worker thread.
		/// </summary>
		public AsyncCaller Async_Synchronize()
		{
			return new AsyncCaller(new ThreadStart(this.Synchronize));
		}

		protected virtual void SynchronizeItems()
		{
			throw new NotSupportedException("Drop \"" + this.Name + "\" has nothing to synchronize with.");
		}

		protected void OnSynchronizeProgress(string status, int done, int count)
		{
			if (this.SynchronizeProgress != null)
			{
				this.SynchronizeProgress(this, new StatusUpdateEventArgs(status, (short)(count == 0 ? 100 : done * 100 / count), new object[] {this}));
			}
		}

		/// <summary>
		/// The article that holds the source's item of that key, or a new one for it. New is set
		/// when it was created.
		/// </summary>
		protected Article ArticleForItem(string key, out bool created)
		{
			foreach (Article a in this.ownerBlog.Articles)
			{
				DropReference r = a.DropReferences.Find(this.Id);
				if (r != null && r.Settings["itemId"] == key)
				{
					created = false;
					return a;
				}
			}
			created = true;
			Article article = this.ownerBlog.CreateArticle();
			article.DropReferences.For(this.Id).Settings["itemId"] = key;
			return article;
		}
	}
}
