using System;
using System.Collections;

namespace Galvirel.Applications.BlogObjects.Collections
{
	/// <summary>
	/// The articles of a blog, in the order of its document.
	/// </summary>
	public class ArticleCollection : CollectionBase
	{
		public ArticleCollection()
		{
		}

		/// <summary>
		/// The article at that index; null outside the list.
		/// </summary>
		public Article this[int index]
		{
			get
			{
				if (index < 0 || index >= this.Count)
				{
					return null;
				}
				return (Article)this.List[index];
			}
		}

		/// <summary>
		/// The article with that id; null when there is none.
		/// </summary>
		public Article this[string id]
		{
			get
			{
				foreach (Article a in this.List)
				{
					if (a.Id == id)
					{
						return a;
					}
				}
				return null;
			}
		}

		public void Add(Article article)
		{
			this.List.Add(article);
		}

		internal void Remove(Article article)
		{
			this.List.Remove(article);
		}

		internal bool Contains(Article article)
		{
			return this.List.Contains(article);
		}

		public Article[] ToArray()
		{
			Article[] arts = new Article[this.Count];
			this.List.CopyTo(arts, 0);
			return arts;
		}

		/// <summary>
		/// The first count articles, or all of them when there are fewer.
		/// </summary>
		public Article[] ToTruncatedArray(int count)
		{
			Article[] arts = new Article[Math.Min(count, this.Count)];
			for (int i = 0; i < arts.Length; i++)
			{
				arts[i] = this[i];
			}
			return arts;
		}
	}

	/// <summary>
	/// A set of articles to render, newest first once sorted.
	/// </summary>
	public class ArticleSelection : CollectionBase
	{
		public ArticleSelection(Article[] articles)
		{
			foreach (Article a in articles)
			{
				this.List.Add(a);
			}
		}

		public Article this[int index]
		{
			get
			{
				return (Article)this.List[index];
			}
		}

		public void Sort()
		{
			this.InnerList.Sort(new NewestFirst());
		}

		private class NewestFirst : IComparer
		{
			public int Compare(object x, object y)
			{
				return ((Article)y).CreateDate.CompareTo(((Article)x).CreateDate);
			}
		}
	}

	/// <summary>
	/// The blogs open in the program, one of them the primary blog.
	/// </summary>
	public class BlogCollection : CollectionBase
	{
		private Blog primaryBlog = null;

		public event EventHandler CollectionChanged;
		public event EventHandler PrimaryBlogChanged;

		public BlogCollection()
		{
		}

		public BlogCollection(Blog[] blogs)
		{
			foreach (Blog b in blogs)
			{
				this.List.Add(b);
			}
		}

		public Blog this[int index]
		{
			get
			{
				return (Blog)this.List[index];
			}
		}

		/// <summary>
		/// The blog with that id; null when there is none.
		/// </summary>
		public Blog this[string id]
		{
			get
			{
				foreach (Blog b in this.List)
				{
					if (b.Id == id)
					{
						return b;
					}
				}
				return null;
			}
		}

		public void Add(Blog blog)
		{
			this.List.Add(blog);
		}

		public void Remove(Blog blog)
		{
			this.List.Remove(blog);
		}

		/// <summary>
		/// The primary blog; while none is set, or it is no longer held, the first blog.
		/// </summary>
		public Blog PrimaryBlog
		{
			get
			{
				if (this.primaryBlog != null && this.List.Contains(this.primaryBlog))
				{
					return this.primaryBlog;
				}
				return this.Count > 0 ? this[0] : null;
			}
			set
			{
				if (value != this.primaryBlog)
				{
					this.primaryBlog = value;
					if (this.PrimaryBlogChanged != null)
					{
						this.PrimaryBlogChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			this.OnCollectionChanged();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			this.OnCollectionChanged();
		}

		protected override void OnClearComplete()
		{
			this.OnCollectionChanged();
		}

		private void OnCollectionChanged()
		{
			if (this.CollectionChanged != null)
			{
				this.CollectionChanged(this, EventArgs.Empty);
			}
		}
	}
}
