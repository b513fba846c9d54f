using System;
using System.Collections;
using System.Reflection;

namespace Galvirel.Applications.BlogObjects.Utilities
{
	/// <summary>
	/// Which articles to show: deleted and/or live ones, that hold given texts in given fields,
	/// that are dated as asked, and that match the sub-filters as SubFiltersMatchQuality says.
	/// </summary>
	public class ArticleFilter
	{
		public enum MatchQuality
		{
			/// <summary>Every sub-filter must match.</summary>
			All,
			/// <summary>One sub-filter at least must match.</summary>
			Any
		}

		private bool showDeleted = false;
		private bool showUndeleted = true;
		private string description = "";
		private ArticleFilterRequirementList requireContains = new ArticleFilterRequirementList();
		private ArticleFilterRequirementList requireMatch = new ArticleFilterRequirementList();
		private ArrayList subFilters = new ArrayList();
		private MatchQuality subFiltersMatchQuality = MatchQuality.All;

		public ArticleFilter()
		{
		}

		public bool ShowDeleted
		{
			get
			{
				return this.showDeleted;
			}
			set
			{
				this.showDeleted = value;
			}
		}

		public bool ShowUndeleted
		{
			get
			{
				return this.showUndeleted;
			}
			set
			{
				this.showUndeleted = value;
			}
		}

		/// <summary>
		/// A label that names the filter, such as "all non-deleted".
		/// </summary>
		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}

		/// <summary>
		/// Field and text pairs: the field (Title, Body, BodyText, Category, Significance, ...)
		/// must hold the text, whatever its case.
		/// </summary>
		public ArticleFilterRequirementList RequireContains
		{
			get
			{
				return this.requireContains;
			}
		}

		/// <summary>
		/// Date field and value pairs: the date (CreateDate, ModifyDate, PublishDate) must fall
		/// on the day of the RFC-822 value, or, for a "DateQuery", answer "on (d)", "before (d)",
		/// "after (d)" or "range (d1) to (d2)". Other fields must equal the value.
		/// </summary>
		public ArticleFilterRequirementList RequireMatch
		{
			get
			{
				return this.requireMatch;
			}
		}

		public ArrayList SubFilters
		{
			get
			{
				return this.subFilters;
			}
		}

		public MatchQuality SubFiltersMatchQuality
		{
			get
			{
				return this.subFiltersMatchQuality;
			}
			set
			{
				this.subFiltersMatchQuality = value;
			}
		}

		public ArticleFilter Clone()
		{
			ArticleFilter f = (ArticleFilter)this.MemberwiseClone();
			f.requireContains = this.requireContains.Clone();
			f.requireMatch = this.requireMatch.Clone();
			f.subFilters = new ArrayList();
			foreach (ArticleFilter sub in this.subFilters)
			{
				f.subFilters.Add(sub.Clone());
			}
			return f;
		}

		public bool Match(Article article)
		{
			if (article.Deleted ? !this.showDeleted : !this.showUndeleted)
			{
				return false;
			}
			foreach (string[] req in this.requireContains)
			{
				if (Field(article, req[0]).ToLower().IndexOf(req[1].ToLower()) < 0)
				{
					return false;
				}
			}
			foreach (string[] req in this.requireMatch)
			{
				if (!MatchValue(article, req[0], req[1], req[2]))
				{
					return false;
				}
			}
			if (this.subFilters.Count == 0)
			{
				return true;
			}
			switch (this.subFiltersMatchQuality)
			{
				case MatchQuality.Any:
					foreach (ArticleFilter sub in this.subFilters)
					{
						if (sub.Match(article))
						{
							return true;
						}
					}
					return false;
				default:
					foreach (ArticleFilter sub in this.subFilters)
					{
						if (!sub.Match(article))
						{
							return false;
						}
					}
					return true;
			}
		}

		private static string Field(Article article, string name)
		{
			PropertyInfo p = typeof(Article).GetProperty(name);
			object v = p == null ? null : p.GetValue(article, null);
			return v == null ? "" : v.ToString();
		}

		private static bool MatchValue(Article article, string field, string value, string kind)
		{
			if (!field.EndsWith("Date"))
			{
				return Field(article, field) == value;
			}
			string stored = Field(article, field + "String");
			if (stored == "")
			{
				return false;
			}
			DateTime date = MiscUtil.ParseDateTime(stored).Date;
			if (kind != "DateQuery")
			{
				return date == MiscUtil.ParseDateTime(value).Date;
			}
			// "on (d)", "before (d)", "after (d)" or "range (d1) to (d2)"
			string[] parts = value.Split('(', ')');
			DateTime d1 = MiscUtil.ParseDateTime(parts[1]).Date;
			switch (parts[0].Trim().ToLower())
			{
				case "before":
					return date < d1;
				case "after":
					return date > d1;
				case "range":
					return date >= d1 && date <= MiscUtil.ParseDateTime(parts[3]).Date;
				default:
					return date == d1;
			}
		}
	}

	/// <summary>
	/// Requirements of a filter: a field, a value and the kind of match.
	/// </summary>
	public class ArticleFilterRequirementList : CollectionBase
	{
		public void Add(string field, string value)
		{
			this.Add(field, value, "");
		}

		public void Add(string field, string value, string kind)
		{
			this.List.Add(new string[] {field, value, kind});
		}

		internal ArticleFilterRequirementList Clone()
		{
			ArticleFilterRequirementList list = new ArticleFilterRequirementList();
			foreach (string[] req in this.List)
			{
				list.List.Add(req);
			}
			return list;
		}
	}
}
