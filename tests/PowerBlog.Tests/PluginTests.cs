/*
 * Hands RSS items to the feed-reader plug-in while a primary blog is set, then checks the
 * published folder and the blog file. The shared App.PublishQueue is replaced first, so that only
 * this test's items count towards UnfinishedCount.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2;
using Syndication.Extensibility;
using Xunit;

public class PluginTests
{
	/// <summary>The README's host part: a feed reader hands an item to the plug-in.</summary>
	private static void BlogThis(IBlogExtension plugin, string title)
	{
		XmlDocument item = new XmlDocument();
		// The title goes into the XML without escaping, so a title here must not contain markup
		// characters.
		item.LoadXml("<rss version=\"2.0\"><channel><title>News</title><item><title>" + title + "</title>"
			+ "<description>From the reader</description></item></channel></rss>");
		plugin.BlogItem(item, false);
	}

	[Fact]
	public void AnItemHandedToThePluginIsPostedThroughThePrimaryBlogsDrop()
	{
		string folder = BlogTests.TempFile("");
		Blog primary = MainWindowTests.BlogFile(folder);
		App.PublishQueue = new PublishQueue();
		StartTests.WithPrimaryBlog(primary, () =>
		{
			IBlogExtension plugin = new Galvirel.Applications.BlogObjects.PowerBlog.NewsGatorPluginIface();
			BlogThis(plugin, "Hello");
			BlogThis(plugin, "Again");
			XmlDocument empty = new XmlDocument();
			empty.LoadXml("<rss version=\"2.0\"><channel><title>News</title></channel></rss>");
			// A channel with no item must throw, and it must queue nothing, because exactly two
			// article pages are expected below.
			Assert.ThrowsAny<Exception>(() => plugin.BlogItem(empty, false));
			// Polls at most 100 times every 100 ms, about ten seconds in all. If time runs out,
			// the loop simply ends and the asserts report the failure.
			for (int i = 0; i < 100 && App.PublishQueue.UnfinishedCount > 0; i++)
			{
				Thread.Sleep(100);
			}
		});
		string index = File.ReadAllText(Path.Combine(folder, "index.html"));
		Assert.Contains(">Hello</a>", index);
		Assert.Contains(">Again</a>", index);
		Assert.Equal(2, Directory.GetFiles(folder, "ARTICLE*.html").Length);
		// The next start reads both items from the blog's file.
		Blog back = new Blog(primary.SourceFile);
		// The blog's existing article comes first, followed by the two items in the order they
		// were handed over.
		Assert.Equal("First|Hello|Again", string.Join("|", Array.ConvertAll(back.Articles.ToArray(), a => a.Title)));
	}
}
