/*
 * Tests publishing through drops: a FileFtpDrop writing pages into temporary folders, the articles
 * each PublishMode picks, one publish reaching several drops, template tags, a BloggerDrop against
 * a local Stubs.BloggerServer, the credentials prompt, and the PublishQueue order. Most tests
 * start from BlogWithFileDrop, which gives three articles on consecutive days of one month, so the
 * newest-first order and the single archive page can be predicted.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Publishing;
using Xunit;

public class PublishingTests
{
	private static string TempDir()
	{
		// Creates a folder at a path from BlogTests.TempFile so that a drop can write into it.
		string dir = BlogTests.TempFile("");
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>
	/// Builds a blog named Notes with articles alpha, beta and gamma, whose ids are the lower-cased
	/// titles. The blog's FileFtpDrop, aimed at folder, is returned through the out parameter.
	/// </summary>
	private static Blog BlogWithFileDrop(string folder, out Drop drop)
	{
		Blog blog = new Blog();
		blog.Name = "Notes";
		drop = blog.CreateDrop("FileFtpDrop");
		drop.Settings["destination"] = folder;
		string[] titles = {"Alpha", "Beta", "Gamma"};
		for (int i = 0; i < titles.Length; i++)
		{
			Article a = blog.CreateArticle(titles[i].ToLower());
			a.Title = titles[i];
			a.Body = "<p>" + titles[i] + " text</p>";
			// Day i + 1 dates the articles 1, 2 and 3 December 2003, all in one month, so only
			// archive_2003_12 is expected.
			a.CreateDateString = Galvirel.MiscUtil.DateToRFC822String(new DateTime(2003, 12, i + 1, 10, 0, 0), false);
		}
		return blog;
	}

	[Fact]
	public void TheFileDropWritesTheIndexArchiveAndArticlePages()
	{
		string dir = TempDir();
		Drop drop;
		Blog blog = BlogWithFileDrop(dir, out drop);
		PublishResult result = drop.PublishBlog(Drop.PublishMode.PublishNewAndUpdated);
		Assert.True(result.PublishSuccess, result.Details);
		string index = File.ReadAllText(Path.Combine(dir, "index.html"));
		Assert.Contains("<title>Notes</title>", index);
		// Newest first: gamma, dated the 3rd, must come before alpha, dated the 1st.
		Assert.True(index.IndexOf("gamma.html\">Gamma") < index.IndexOf("alpha.html\">Alpha"));
		Assert.Contains("archive_2003_12.html\">December 2003", index);
		Assert.Contains("<h1>Beta</h1>", File.ReadAllText(Path.Combine(dir, "beta.html")));
		Assert.Contains("<p>Alpha text</p>", File.ReadAllText(Path.Combine(dir, "archive_2003_12.html")));
		// A successful publish marks an article published and clears Modified, and the mode test
		// depends on this.
		Assert.True(blog.Articles["alpha"].Published);
		Assert.False(blog.Articles["alpha"].Modified);
	}

	[Theory]
	[InlineData(Drop.PublishMode.PublishNewAndUpdated, "beta,delta")]
	[InlineData(Drop.PublishMode.PublishNew, "delta")]
	[InlineData(Drop.PublishMode.PublishAll, "alpha,beta,delta")]
	public void EachPublishModeTakesTheArticlesItNames(Drop.PublishMode mode, string written)
	{
		Drop drop;
		Blog blog = BlogWithFileDrop(TempDir(), out drop);
		// After PublishAll, every article is published and unmodified. Then beta is edited, gamma
		// is deleted and delta is added, so there is one article in each state.
		drop.PublishBlog(Drop.PublishMode.PublishAll);
		blog.Articles["beta"].Body = "<p>changed</p>";
		blog.Articles["gamma"].Deleted = true;
		blog.CreateArticle("delta").Title = "Delta";
		Assert.True(blog.Articles["beta"].Modified);
		// A fresh folder holds only what the second publish writes. NewAndUpdated gives beta and
		// delta, New gives delta, and All gives alpha, beta and delta; gamma is never written
		// because it is deleted.
		string dir = TempDir();
		drop.Settings["destination"] = dir;
		Assert.True(drop.PublishBlog(mode).PublishSuccess);
		ArrayList pages = new ArrayList();
		foreach (string f in Directory.GetFiles(dir, "*.html"))
		{
			string name = Path.GetFileNameWithoutExtension(f);
			// Index and archive pages are left out, so only article pages are compared.
			if (name != "index" && !name.StartsWith("archive_"))
			{
				pages.Add(name);
			}
		}
		// Sorting makes the result independent of the order Directory.GetFiles returns.
		pages.Sort();
		Assert.Equal(written, String.Join(",", (string[])pages.ToArray(typeof(string))));
	}

	[Fact]
	public void AChangedArticleReachesEveryDropOfTheBlogInOnePublish()
	{
		Drop first, second;
		Blog blog = BlogWithFileDrop(TempDir(), out first);
		second = blog.CreateDrop("FileFtpDrop");
		second.Settings["destination"] = TempDir();
		Assert.True(blog.Publish(Drop.PublishMode.PublishAll).PublishSuccess);
		blog.Articles["beta"].Body = "<p>changed</p>";
		// Both folders must get the new body from this single call, so beta must still count as
		// updated for the second drop after the first drop has written it.
		Assert.True(blog.Publish(Drop.PublishMode.PublishNewAndUpdated).PublishSuccess);
		foreach (Drop drop in new Drop[] {first, second})
		{
			Assert.Contains("<p>changed</p>", File.ReadAllText(Path.Combine(drop.Settings["destination"], "beta.html")));
		}
		Assert.False(blog.Articles["beta"].Modified);
	}

	[Fact]
	public void ATemplateRendersEachKindOfTag()
	{
		Drop drop;
		Blog blog = BlogWithFileDrop(TempDir(), out drop);
		drop.Name = "Site";
		blog.Articles["beta"].Significance = "High";
		Template t = new Template();
		// One string covers each tag kind: blog, drop, article and app fields, a WMP tag, an
		// unknown tag, eval, the BlogArticles loop with ArticleIndex and a condition, the
		// ArchiveIndex loop, and a false condition.
		string text = "{$Blog.Name$}|{$Drop.Name$}|{$Article.Title$}|{$App.Version$}|{$WMP.Title$}|{$Unknown.Tag$}|{$eval(1+2)$}|"
			+ "<BlogArticles>{$ArticleIndex$}.{$Article.Title$}<$if:Article.Significance == 'High'$>!<$endif$> </BlogArticles>|"
			+ "<ArchiveIndex>{$Archive.Name$}={$Archive.Url$}</ArchiveIndex>|<$if:false$>hidden<$endif$>";
		string html = t.ExecTemplate(text, null, blog, drop, blog.Articles["alpha"], Template.TemplateContext.ArticlePage, null, Drop.PublishMode.Export);
		// Traced: WMP.Title renders empty, the unknown tag stays as written, and eval(1+2) gives
		// 3. The loop counts from 1 newest first, adds "!" only after Beta, whose Significance is
		// High, and keeps each trailing space. The false block renders nothing.
		Assert.Equal("Notes|Site|Alpha|" + System.Windows.Forms.Application.ProductVersion + "||{$Unknown.Tag$}|3|"
			+ "1.Gamma 2.Beta! 3.Alpha |December 2003=archive_2003_12.html|", html);
	}

	[Fact]
	public void TheBloggerDropPostsEditsImportsAndDeletesOnTheServer()
	{
		int port = BlogTests.FreePort();
		Stubs.BloggerServer server = new Stubs.BloggerServer(port, TempDir(), "me", "secret");
		server.Start();
		Blog blog = new Blog();
		Drop drop = blog.CreateDrop("BloggerDrop");
		drop.Settings["server"] = "http://127.0.0.1:" + port + "/";
		drop.Settings["blogId"] = "1";
		drop.LoginId = "me";
		drop.Password.DecodedValue = "secret";
		Article a = blog.CreateArticle("first");
		a.Title = "First";
		a.Body = "Hello";
		// The second Post, after the body edit, must update the post rather than add one, because
		// the import finds a single post with the new body.
		Assert.True(a.Post(true).PublishSuccess);
		a.Body = "Hello again";
		Assert.True(a.Post(true).PostSuccess);

		Blog copy = new Blog();
		Drop reader = copy.CreateDrop("BloggerDrop");
		reader.Settings["server"] = drop.Settings["server"];
		reader.LoginId = "me";
		reader.Password.DecodedValue = "secret";
		reader.ImportRecentPosts(reader.MaxRecentPosts);
		Assert.Single(copy.Articles);
		Assert.Equal("First", copy.Articles[0].Title);
		Assert.Equal("Hello again", copy.Articles[0].Body);

		// Removing the remote post also removes the article from the local blog.
		blog.RemoveRemotePost(a, false, true);
		Assert.Empty(blog.Articles);
		// Importing again into copy keeps its one local article, but a new blog that imports
		// everything gets none, which shows the post is gone from the server.
		reader.ImportAllPosts();
		Assert.Single(copy.Articles);
		Blog empty = new Blog();
		Drop third = empty.CreateDrop("BloggerDrop");
		third.Settings["server"] = drop.Settings["server"];
		third.LoginId = "me";
		third.Password.DecodedValue = "secret";
		third.ImportAllPosts();
		Assert.Empty(empty.Articles);
		server.Stop();
	}

	[Fact]
	public void AMissingLoginIsAskedForAndCancelStopsThePublish()
	{
		Blog blog = new Blog();
		Drop drop = blog.CreateDrop("BloggerDrop");
		drop.Settings["server"] = "http://127.0.0.1:9/";
		blog.CreateArticle("a").Title = "A";
		CredentialsRequestedEventArgs asked = null;
		// The drop has no login, so DropCredentialsRequested is raised for it. Setting Cancel
		// stops the publish, puts "cancelled" in Details and leaves the article unpublished.
		blog.DropCredentialsRequested += (s, e) => { asked = e; e.Cancel = true; };
		PublishResult result = blog.Publish(Drop.PublishMode.PublishAll);
		Assert.Same(drop, asked.Drop);
		Assert.False(result.PublishSuccess);
		Assert.False(result.PostSuccess);
		Assert.Contains("cancelled", result.Details);
		Assert.False(blog.Articles[0].Published);
	}

	[Fact]
	public void TheQueueRunsItemsInOrderAndAsksToExitAtZero()
	{
		PublishQueue queue = new PublishQueue();
		ArrayList ran = new ArrayList();
		ManualResetEvent exit = new ManualResetEvent(false);
		// With this flag set, RequestExit is raised when the unfinished count reaches zero, and
		// the test waits on that.
		queue.RaiseRequestExitOnZeroCount = true;
		queue.RequestExit += (s, e) => exit.Set();
		queue.StoppedQueueItem += (s, e) => ran.Add(e.Item.Id);
		System.Reflection.MethodInfo sleep = typeof(Thread).GetMethod("Sleep", new Type[] {typeof(int)});
		// The first item is added with its argument after the id and sleeps 200 ms. The second is
		// a built PublishQueueItem that sleeps 0 ms. The items finish in the order they were added
		// although the first sleeps longer, so they run one after another.
		queue.AddQueueItem(sleep, true, null, QueueItemClass.Blog, QueueItemAction.Publish, "first", 200);
		queue.AddQueueItem(new PublishQueueItem(sleep, true, null, QueueItemClass.Blog, QueueItemAction.Publish, "second", new object[] {0}));
		Assert.Equal(2, queue.UnfinishedCount);
		// Waits up to ten seconds for RequestExit.
		Assert.True(exit.WaitOne(10000));
		Assert.Equal(new object[] {"first", "second"}, ran.ToArray());
		Assert.Equal(0, queue.UnfinishedCount);
	}
}
