using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Utilities;

namespace Galvirel.Applications.BlogObjects.Publishing
{
	/// <summary>
	/// The template language: {$Blog.Field$}, {$Drop.Field$}, {$Article.Field$},
	/// {$Archive.Field$}, {$ArticleIndex$}, {$ArticleData$}, {$WMP.Field$}, {$App.Version$}
	/// and {$eval(JScript)$} are replaced by their values (the JScript sees Blog, Drop,
	/// Article, Archive and ArticleIndex); &lt;$if:JScript$&gt;...&lt;$endif$&gt;
	/// keeps its content only when the condition is true; &lt;BlogArticles&gt;...&lt;/BlogArticles&gt;
	/// repeats its content for each article and &lt;ArchiveIndex&gt;...&lt;/ArchiveIndex&gt; for
	/// each monthly archive. A tag of no known object is left as it is.
	/// </summary>
	public partial class Template
	{
		/// <summary>
		/// What the page being rendered is.
		/// </summary>
		public enum TemplateContext
		{
			ArticlePage,
			ArchivePage,
			DropDefault
		}

		/// <summary>
		/// The articles of one month, published as one page.
		/// </summary>
		public class Archive
		{
			private DateTime month;
			private ArticleSelection articles;

			internal Archive(DateTime month, ArticleSelection articles)
			{
				this.month = month;
				this.articles = articles;
			}

			internal ArticleSelection Articles
			{
				get
				{
					return this.articles;
				}
			}

			public string Name
			{
				get
				{
					return this.month.ToString("MMMM yyyy", CultureInfo.InvariantCulture);
				}
			}

			/// <summary>
			/// The page's file name.
			/// </summary>
			public string Url
			{
				get
				{
					return "archive_" + this.month.ToString("yyyy_MM", CultureInfo.InvariantCulture) + ".html";
				}
			}

			/// <summary>
			/// Archives here are by month, not by category.
			/// </summary>
			public string Category
			{
				get
				{
					return "";
				}
			}

			/// <summary>
			/// Archives here are by month, not by index.
			/// </summary>
			public string IndexRange
			{
				get
				{
					return "";
				}
			}

			public string DateRangeShort
			{
				get
				{
					return this.month.ToString("d", CultureInfo.InvariantCulture) + " - " + this.month.AddMonths(1).AddDays(-1).ToString("d", CultureInfo.InvariantCulture);
				}
			}

			public string DateRangeLong
			{
				get
				{
					return this.month.ToString("MMMM d, yyyy", CultureInfo.InvariantCulture) + " - " + this.month.AddMonths(1).AddDays(-1).ToString("MMMM d, yyyy", CultureInfo.InvariantCulture);
				}
			}

			/// <summary>
			/// One archive for each month that has articles (not deleted), newest first.
			/// </summary>
			internal static Archive[] Months(Blog blog)
			{
				SortedList months = new SortedList();
				foreach (Article a in blog.Articles)
				{
					if (a.Deleted || a.CreateDateString == "")
					{
						continue;
					}
					DateTime m = new DateTime(a.CreateDate.Year, a.CreateDate.Month, 1);
					if (!months.ContainsKey(m))
					{
						months.Add(m, new ArrayList());
					}
					((ArrayList)months[m]).Add(a);
				}
				Archive[] archives = new Archive[months.Count];
				for (int i = 0; i < months.Count; i++)
				{
					ArticleSelection sel = new ArticleSelection((Article[])((ArrayList)months.GetByIndex(i)).ToArray(typeof(Article)));
					sel.Sort();
					archives[months.Count - 1 - i] = new Archive((DateTime)months.GetKey(i), sel);
				}
				return archives;
			}
		}

		/// <summary>
		/// Renders this template: its source file's text when it names one, else its value.
		/// </summary>
		public string ExecTemplate(Archive archive, Blog blog, Drop drop, Article article, TemplateContext context, ArticleSelection articles, Drop.PublishMode mode)
		{
			string text = this.SourceFile.Trim() != "" ? Utilities.Util.StringFromURL(this.SourceFile) : this.Value;
			return this.ExecTemplate(text, archive, blog, drop, article, context, articles, mode);
		}

		/// <summary>
		/// Renders a template text for a page of the blog through the drop: the article's page,
		/// an archive's page or the drop's default page, over a selection of articles (or the
		/// archive's, or the blog's).
		/// </summary>
		public string ExecTemplate(string text, Archive archive, Blog blog, Drop drop, Article article, TemplateContext context, ArticleSelection articles, Drop.PublishMode mode)
		{
			if (articles == null)
			{
				if (archive != null)
				{
					articles = archive.Articles;
				}
				else
				{
					ArrayList live = new ArrayList();
					foreach (Article a in blog.Articles)
					{
						if (!a.Deleted)
						{
							live.Add(a);
						}
					}
					articles = new ArticleSelection((Article[])live.ToArray(typeof(Article)));
					articles.Sort();
				}
			}
			Hashtable scope = new Hashtable();
			scope["Blog"] = blog;
			scope["Drop"] = drop;
			scope["Article"] = article;
			scope["Archive"] = archive;
			scope["ArticleIndex"] = "";
			scope["PublishMode"] = mode.ToString();
			scope["Context"] = context.ToString();
			return Render(text, scope, articles, blog);
		}

		private static Regex ArticlesBlock = new Regex("<BlogArticles>(.*?)</BlogArticles>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		private static Regex ArchivesBlock = new Regex("<ArchiveIndex>(.*?)</ArchiveIndex>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		private static Regex IfBlock = new Regex(@"<\$if:((?:(?!\$>).)*)\$>((?:(?!<\$if:).)*?)<\$endif\$>", RegexOptions.Singleline);
		private static Regex EvalTag = new Regex(@"\{\$eval\((.*?)\)\$\}", RegexOptions.Singleline);
		private static Regex Tag = new Regex(@"\{\$([\w\.]+)\$\}");

		private static string Render(string text, Hashtable scope, ArticleSelection articles, Blog blog)
		{
			text = ArticlesBlock.Replace(text, delegate(Match m)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				for (int i = 0; i < articles.Count; i++)
				{
					Hashtable inner = (Hashtable)scope.Clone();
					inner["Article"] = articles[i];
					inner["ArticleIndex"] = (i + 1).ToString();
					sb.Append(Render(m.Groups[1].Value, inner, articles, blog));
				}
				return sb.ToString();
			});
			text = ArchivesBlock.Replace(text, delegate(Match m)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				foreach (Archive a in Archive.Months(blog))
				{
					Hashtable inner = (Hashtable)scope.Clone();
					inner["Archive"] = a;
					sb.Append(Render(m.Groups[1].Value, inner, a.Articles, blog));
				}
				return sb.ToString();
			});
			while (IfBlock.IsMatch(text))
			{
				text = IfBlock.Replace(text, delegate(Match m)
				{
					return Jint.Runtime.TypeConverter.ToBoolean(ScriptHost.Eval(DropScripts(scope) + m.Groups[1].Value, scope)) ? m.Groups[2].Value : "";
				});
			}
			text = EvalTag.Replace(text, delegate(Match m)
			{
				return ScriptHost.Eval(DropScripts(scope) + m.Groups[1].Value, scope).ToString();
			});
			return Tag.Replace(text, delegate(Match m)
			{
				return TagValue(m.Groups[1].Value, scope, m.Value);
			});
		}

		/// <summary>
		/// The drop's JScript scripts, each as a function named by its id, so that a template's
		/// expressions run them ({$eval(Id())$}).
		/// </summary>
		private static string DropScripts(Hashtable scope)
		{
			Drop drop = scope["Drop"] as Drop;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; drop != null && i < drop.Scripts.Count; i++)
			{
				Script script = drop.Scripts[i];
				string language = script.Language.ToLower();
				if (language == "" || language == "jscript" || language == "javascript")
				{
					sb.Append("function " + script.Id + "() {\n" + script.Value + "\n}\n");
				}
			}
			return sb.ToString();
		}

		private static string TagValue(string tag, Hashtable scope, string unknown)
		{
			switch (tag)
			{
				case "ArticleIndex":
					return (string)scope["ArticleIndex"];
				case "ArticleData":
					return scope["Article"] == null ? "" : ((Article)scope["Article"]).ArticleNode.OuterXml;
				case "App.Version":
					return System.Windows.Forms.Application.ProductVersion;
			}
			int dot = tag.IndexOf(".");
			if (dot < 0)
			{
				return unknown;
			}
			string objectName = tag.Substring(0, dot);
			string field = tag.Substring(dot + 1);
			Type type = objectName == "WMP" ? typeof(WMP) : null;
			object target = null;
			if (type == null)
			{
				if (!scope.ContainsKey(objectName))
				{
					return unknown;
				}
				target = scope[objectName];
				if (target == null)
				{
					return "";
				}
				type = target.GetType();
			}
			PropertyInfo p = type.GetProperty(field);
			if (p == null)
			{
				return unknown;
			}
			object value = p.GetValue(target, null);
			if (value is DateTime)
			{
				DateTime d = (DateTime)value;
				return d == DateTime.MinValue ? "" : d.ToString("MMMM d, yyyy h:mm tt", CultureInfo.InvariantCulture);
			}
			return value == null ? "" : value.ToString();
		}
	}
}
