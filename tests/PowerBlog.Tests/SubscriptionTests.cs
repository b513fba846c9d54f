using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.Rss;
using Xunit;

public class SubscriptionTests
{
	/// <summary>
	/// Builds an RSS 2.0 channel titled News with one item per title, using the title as the link
	/// suffix and the guid; Feed("One") gives an item whose description unescapes to "&lt;p&gt;One
	/// story&lt;/p&gt;".
	/// </summary>
	private static string Feed(params string[] titles)
	{
		StringBuilder sb = new StringBuilder("<rss version=\"2.0\"><channel><title>News</title><link>http://news.example/</link><description>All the news</description>");
		foreach (string t in titles)
		{
			sb.Append("<item><title>" + t + "</title><link>http://news.example/" + t + "</link><description>&lt;p&gt;" + t + " story&lt;/p&gt;</description>"
				+ "<pubDate>Fri, 30 Jan 2004 10:00:00 GMT</pubDate><guid>" + t + "</guid></item>");
		}
		return sb.Append("</channel></rss>").ToString();
	}

	/// <summary>Serves the feed file once over HTTP on 127.0.0.1, from a thread of the test.</summary>
	private static string ServeOnce(string file)
	{
		int port = BlogTests.FreePort();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		// The listener answers a single request and the thread ends, so each fetch over HTTP needs
		// its own ServeOnce call.
		new Thread(() =>
		{
			HttpListenerContext ctx = listener.GetContext();
			// The file is read when the request arrives, so the server sends whatever the file
			// holds at that moment.
			byte[] body = File.ReadAllBytes(file);
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}).Start();
		return "http://127.0.0.1:" + port + "/feed.xml";
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AFeedBecomesABlogAndASecondSynchronizeAddsOnlyTheNewItem(bool overHttp)
	{
		string file = BlogTests.TempFile(".xml");
		File.WriteAllText(file, Feed("One", "Two"));
		RssDocument rss = new RssDocument(Galvirel.Applications.BlogObjects.Utilities.Util.StringFromURL(overHttp ? ServeOnce(file) : file));
		// With the source set to the file, the file case's second synchronize reads the rewritten
		// file; over HTTP the drop's Url is replaced with a fresh server instead.
		rss.Channel.Source = file;
		Blog blog = rss.ToBlog();
		Assert.Equal("News", blog.Name);
		Assert.Equal("RssSubscription", blog.Drops[0].Type);
		Assert.Equal(2, blog.Articles.Count);
		Assert.Equal("One", blog.Articles[0].Title);
		Assert.Equal("<p>Two story</p>", blog.Articles[1].Body);
		Assert.Equal("http://news.example/Two", blog.Articles[1].Url);

		// Adds Three and changes Two's description, so the expected count is three rather than
		// four: Two is updated in place by its guid and Three is appended.
		File.WriteAllText(file, Feed("One", "Two", "Three").Replace("Two story", "Two story, updated"));
		Drop drop = blog.Drops[0];
		if (overHttp)
		{
			drop.Url = ServeOnce(file);
		}
		drop.Synchronize();
		Assert.Equal(3, blog.Articles.Count);
		Assert.Equal("<p>Two story, updated</p>", blog.Articles[1].Body);
		Assert.Equal("Three", blog.Articles[2].Title);
		Assert.True(drop.LastSynchronized > DateTime.Now.AddMinutes(-1));
		Assert.Equal("60", drop.Settings["syncInterval"]);
	}

	[Fact]
	public void ABlogExportedAsRssReadsBackWithTheSameItems()
	{
		Blog blog = new Blog();
		blog.Name = "Mine";
		Article a = blog.CreateArticle("a");
		a.Title = "Hello & welcome";
		a.Body = "<b>Hi</b>";
		a.Url = "http://mine.example/a";
		// The deleted article is left out of the export, so only one article comes back.
		blog.CreateArticle("b").Deleted = true;
		Blog back = new RssDocument(blog.ToRss().XmlDocument.OuterXml).ToBlog();
		Assert.Equal("Mine", back.Name);
		Assert.Single(back.Articles);
		Assert.Equal("Hello & welcome", back.Articles[0].Title);
		Assert.Equal("<b>Hi</b>", back.Articles[0].Body);
		Assert.Equal("http://mine.example/a", back.Articles[0].Url);
		Assert.Equal(a.CreateDate, back.Articles[0].CreateDate);
	}

	[Fact]
	public void ANewsgroupSynchronizesAndASecondSynchronizeAddsOnlyNewArticles()
	{
		string dir = BlogTests.TempFile("");
		Directory.CreateDirectory(Path.Combine(dir, "local.test"));
		// The line that starts with a dot checks that the dot survives the transfer and reaches
		// the article body unchanged.
		File.WriteAllText(Path.Combine(dir, "local.test", "1"), "From: ann@news.example\r\nSubject: First\r\nMessage-ID: <1@news.example>\r\nDate: Fri, 30 Jan 2004 10:00:00 GMT\r\n\r\nHello\r\n.dot line\r\n");
		int port = BlogTests.FreePort();
		Stubs.NntpServer server = new Stubs.NntpServer(port, dir);
		server.Start();
		Blog blog = new Blog();
		Drop drop = blog.CreateDrop("NntpSubscription");
		drop.Url = "news://127.0.0.1:" + port + "/local.test";
		blog.Synchronize();
		Assert.Single(blog.Articles);
		Assert.Equal("First", blog.Articles[0].Title);
		Assert.Equal("ann@news.example", blog.Articles[0].Author);
		Assert.Equal("Hello\r\n.dot line", blog.Articles[0].Body);
		Assert.Equal(Article.BodyTextEncoding.DisplayText, blog.Articles[0].BodyEncoding);
		// The second message has no Date header.
		File.WriteAllText(Path.Combine(dir, "local.test", "2"), "From: bob@news.example\r\nSubject: Second\r\nMessage-ID: <2@news.example>\r\n\r\nAgain\r\n");
		blog.Synchronize();
		Assert.Equal(2, blog.Articles.Count);
		Assert.Equal("Second", blog.Articles[1].Title);
		server.Stop();
	}

	[Fact]
	public void AnUnreachableFeedIsReportedAndLeavesTheBlogAsItWas()
	{
		string file = BlogTests.TempFile(".xml");
		File.WriteAllText(file, Feed("One"));
		RssDocument rss = new RssDocument(File.ReadAllText(file));
		// Points the drop at a local port that the test expects to refuse the connection.
		rss.Channel.Source = "http://127.0.0.1:9/feed.xml";
		Blog blog = rss.ToBlog();
		Drop drop = blog.Drops[0];
		string started = null, stopped = null;
		Drop.DropLogEventArgs logged = null;
		blog.DropSynchronizeStarted += (s, e) => started = e.Drop.Id;
		blog.DropSynchronizeStopped += (s, e) => stopped = e.Drop.Id;
		blog.DropLogEvent += (s, e) => logged = e;
		// Joining the sync thread ensures that all three events have fired before the checks run.
		drop.Async_Synchronize().Thread.Join();
		Assert.Equal(drop.Id, started);
		Assert.Equal(drop.Id, stopped);
		Assert.Equal(Galvirel.Applications.BlogObjects.Utilities.Util.LogEventSeverity.Error, logged.LogEventSeverity);
		Assert.Single(blog.Articles);
		// A failed synchronize leaves the last-synchronized time unset.
		Assert.Equal(DateTime.MinValue, drop.LastSynchronized);
	}
}
