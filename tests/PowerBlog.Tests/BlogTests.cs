/*
 * Tests the blog object model with no window open. A blog is saved to a temporary file and read
 * back. Articles are imported under each duplicate-id option, then deleted and removed. Ids are
 * derived from titles, filters are matched, and files that are not blogs are refused. The static
 * helpers FreePort and TempFile are shared with the other test classes, which use them for stub
 * servers and for blog, drop, page and folder paths.
 */
using System;
using System.IO;
using System.Xml;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.Utilities;
using Xunit;

public class BlogTests
{
	/// <summary>A port of 127.0.0.1 that nothing listens on now.</summary>
	internal static int FreePort()
	{
		System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		l.Start();
		int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>
	/// Builds a unique path in the temp folder from a GUID in its 32-digit "N" form; nothing is
	/// created on disk. With an empty extension the name serves as a folder, for example a file
	/// drop's destination.
	/// </summary>
	internal static string TempFile(string extension)
	{
		return Path.Combine(Path.GetTempPath(), "pbtest_" + Guid.NewGuid().ToString("N") + extension);
	}

	/// <summary>
	/// Each title becomes an article whose id comes from Util.CreateId, so "First post" is stored
	/// under "first_post". The body wraps the title in a paragraph, which later assertions match
	/// against.
	/// </summary>
	private static Blog BlogWithArticles(params string[] titles)
	{
		Blog blog = new Blog();
		foreach (string title in titles)
		{
			Article a = blog.CreateArticle(Util.CreateId(title));
			a.Title = title;
			a.Body = "<p>Body of " + title + "</p>";
		}
		return blog;
	}

	[Fact]
	public void ABlogSavedAndLoadedBackIsTheSame()
	{
		Blog blog = BlogWithArticles("First post", "Second post");
		blog.Name = "My Blog";
		// A category, a deleted flag, a template and a script are set so that each kind of stored
		// value must survive the save and reload.
		blog.Articles[0].Category = "News";
		blog.Articles[1].Deleted = true;
		Drop drop = blog.CreateDrop("SomeDrop");
		drop.Name = "My site";
		drop.Templates.Create("ArticlePage").Value = "<h1>{$Article.Title$}</h1>";
		drop.Scripts.Create("ShowArticleUI").Language = "JScript";
		string file = TempFile(".blog");
		Assert.True(blog.SaveAs(file));
		// A successful SaveAs leaves the blog no longer dirty.
		Assert.False(blog.Dirty);

		Blog loaded = new Blog(file);
		Assert.Equal(blog.Id, loaded.Id);
		Assert.Equal("My Blog", loaded.Name);
		Assert.Equal(file, loaded.SourceFile);
		Assert.Equal(2, loaded.Articles.Count);
		Article first = loaded.Articles["first_post"];
		Assert.Equal("First post", first.Title);
		Assert.Equal("<p>Body of First post</p>", first.Body);
		// BodyText is the body with its markup taken out.
		Assert.Equal("Body of First post", first.BodyText);
		Assert.Equal("News", first.Category);
		Assert.True(loaded.Articles["second_post"].Deleted);
		Assert.Equal(blog.Articles[0].CreateDate, first.CreateDate);
		Assert.Equal("My site", loaded.DefaultDrop.Name);
		Assert.Equal("<h1>{$Article.Title$}</h1>", loaded.DefaultDrop.Templates["ArticlePage"].Value);
		Assert.Equal("JScript", loaded.DefaultDrop.Scripts["ShowArticleUI"].Language);
		File.Delete(file);
	}

	/// <summary>
	/// ReplaceOriginal overwrites first_post in place and keeps two articles. CreateNewId keeps the
	/// original under first_post and adds the import as a third article under another id. Either
	/// way some article carries the title "Imported".
	/// </summary>
	[Theory]
	[InlineData(Blog.ImportDuplicateIdOption.ReplaceOriginal, 2, "Imported")]
	[InlineData(Blog.ImportDuplicateIdOption.CreateNewId, 3, "First post")]
	public void ImportingAnArticleWhoseIdTheBlogHoldsFollowsTheOption(Blog.ImportDuplicateIdOption option, int count, string titleUnderTheId)
	{
		Blog blog = BlogWithArticles("First post", "Second post");
		Blog source = BlogWithArticles("First post");
		source.Articles[0].Title = "Imported";
		blog.ImportArticles(true, option, source);
		Assert.Equal(count, blog.Articles.Count);
		Assert.Equal(titleUnderTheId, blog.Articles["first_post"].Title);
		Assert.NotNull(Array.Find(blog.Articles.ToArray(), a => a.Title == "Imported"));
	}

	[Fact]
	public void DeletingMarksTheArticleAndRemovingTakesItOutOfTheFile()
	{
		Blog blog = BlogWithArticles("First post", "Second post");
		Article art = blog.Articles[0];
		Article marked = null, removed = null;
		blog.ArticleDeletedStateChanged += (s, e) => marked = e.Article;
		blog.ArticleRemoved += (s, e) => removed = e.Article;
		// Marking the article deleted raises ArticleDeletedStateChanged but keeps it in the blog.
		// Only RemoveArticle raises ArticleRemoved and takes it out, so the saved file no longer
		// holds first_post.
		art.Deleted = true;
		Assert.Same(art, marked);
		Assert.True(blog.ArticleExists(art));
		blog.RemoveArticle(art);
		Assert.Same(art, removed);
		Assert.False(blog.ArticleExists(art));
		string file = TempFile(".blog");
		blog.SaveAs(file);
		Assert.Null(new Blog(file).Articles["first_post"]);
		File.Delete(file);
	}

	[Fact]
	public void AnIdComesFromTheTitleAndALockedIdIsKept()
	{
		// Case is lowered, the ends are trimmed, and the runs of spaces, dashes and the "!" are
		// collapsed into single underscores or dropped at the ends.
		Assert.Equal("my_first_post_2004", Util.CreateId("  My First Post -- 2004! "));
		Blog blog = BlogWithArticles("Title");
		blog.Articles[0].LockId = true;
		string file = TempFile(".blog");
		blog.SaveAs(file);
		Assert.True(new Blog(file).Articles[0].LockId);
		File.Delete(file);
	}

	[Fact]
	public void AFilterMatchesOnDeletedStateTextsDatesAndSubFilters()
	{
		Blog blog = BlogWithArticles("Cats", "Dogs");
		Article cats = blog.Articles[0], dogs = blog.Articles[1];
		cats.CreateDateString = "Fri, 30 Jan 2004 10:00:00 GMT";
		dogs.CreateDateString = "Sun, 01 Feb 2004 10:00:00 GMT";
		ArticleFilter f = new ArticleFilter();
		// The text test ignores case: "body OF" is found in "Body of Cats".
		f.RequireContains.Add("BodyText", "body OF");
		Assert.True(f.Match(cats));
		dogs.Deleted = true;
		// Without ShowDeleted a filter rejects a deleted article, whatever its text conditions.
		Assert.False(f.Match(dogs));
		ArticleFilter title = new ArticleFilter();
		title.RequireContains.Add("Title", "dog");
		title.ShowDeleted = true;
		ArticleFilter date = new ArticleFilter();
		// The third argument names the kind of match. This date query keeps articles created
		// before 31 January, so Cats (30 Jan) passes and Dogs (1 Feb) does not.
		date.RequireMatch.Add("CreateDate", "before (Sat, 31 Jan 2004 00:00:00 GMT)", "DateQuery");
		ArticleFilter any = new ArticleFilter();
		any.ShowDeleted = true;
		any.SubFilters.Add(title);
		any.SubFilters.Add(date);
		// With Any, Dogs passes through the title filter and Cats through the date filter. With
		// All on the clone, which keeps both sub-filters, neither article passes both.
		any.SubFiltersMatchQuality = ArticleFilter.MatchQuality.Any;
		Assert.True(any.Match(cats));
		Assert.True(any.Match(dogs));
		ArticleFilter all = any.Clone();
		all.SubFiltersMatchQuality = ArticleFilter.MatchQuality.All;
		Assert.False(all.Match(cats));
		Assert.False(all.Match(dogs));
	}

	[Fact]
	public void LoadingAFileThatIsNotABlogFails()
	{
		string file = TempFile(".blog");
		File.WriteAllText(file, "<rss version=\"2.0\"><channel /></rss>");
		// Well-formed XML that is not a blog gives FormatException, while text that is not XML at
		// all gives the parser's XmlException.
		Assert.Throws<FormatException>(() => new Blog(file));
		File.WriteAllText(file, "not xml at all");
		Assert.Throws<XmlException>(() => new Blog(file));
		File.Delete(file);
	}
}
