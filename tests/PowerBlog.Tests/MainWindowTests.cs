using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui;
using Xunit;

/// <summary>
/// The main window's jobs, each driven in a main window that the start-up behind the expiry
/// check opens.
/// </summary>
public class MainWindowTests
{
	/// <summary>Pumps the window's messages for a while, as the program does while it waits.</summary>
	private static void Wait(int ms)
	{
		DateTime end = DateTime.Now.AddMilliseconds(ms);
		while (DateTime.Now < end)
		{
			Application.DoEvents();
			System.Threading.Thread.Sleep(10);
		}
	}

	/// <summary>
	/// Closes a closed main window's log file, which the program leaves to the end of its
	/// process, so that the next main window of this test process can open it.
	/// </summary>
	private static void ReleaseLogFile(MainForm main)
	{
		System.IO.FileStream log = (System.IO.FileStream)typeof(MainForm).GetField("LogFile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
		if (log != null)
		{
			log.Close();
		}
	}

	/// <summary>Opens the main window, does the job in it and closes every window.</summary>
	internal static void InMainWindow(Action<MainForm> job)
	{
		MainForm main = null;
		App.StartupArgs = new string[0];
		// A new process has a new queue; the last window's handlers stay on the old one.
		App.PublishQueue = new PublishQueue();
		MethodInfo start = typeof(App).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Static);
		StartTests.RunWithWatcher(() => start.Invoke(null, null), open =>
		{
			foreach (Form f in open)
			{
				main = main ?? f as MainForm;
			}
			if (main == null || !main.Visible)
			{
				return false;
			}
			try
			{
				job(main);
			}
			finally
			{
				foreach (Form f in open)
				{
					if (!(f is MainForm))
					{
						f.Close();
					}
				}
				main.Close();
				ReleaseLogFile(main);
			}
			return true;
		});
	}

	private static Blog BlogFile(string folder)
	{
		Blog blog = new Blog();
		blog.Name = "Jobs";
		blog.CreateDrop("FileFtpDrop").Settings["destination"] = folder;
		Article a = blog.CreateArticle("first");
		a.Title = "First";
		a.Body = "<p>One</p>";
		blog.SaveAs(BlogTests.TempFile(".blog"));
		return blog;
	}

	[Fact]
	public void ABlogOpensChangesAndIsSaved()
	{
		string file = BlogFile(BlogTests.TempFile("")).SourceFile;
		InMainWindow(main =>
		{
			Blog blog = main.OpenBlog(file);
			Assert.Same(blog, main.LoadedBlogs[blog.Id]);
			blog.Articles[0].Title = "Changed";
			Assert.True(main.SaveBlog(blog));
		});
		Assert.Equal("Changed", new Blog(file).Articles[0].Title);
	}

	[Fact]
	public void PublishingABlogAndPostingAnArticleGoThroughTheQueue()
	{
		string folder = BlogTests.TempFile("");
		string file = BlogFile(folder).SourceFile;
		InMainWindow(main =>
		{
			Blog blog = main.OpenBlog(file);
			main.PublishBlog(blog, Drop.PublishMode.PublishAll);
			Wait(2000);
			Assert.True(File.Exists(Path.Combine(folder, "index.html")));
			Article second = blog.CreateArticle("second");
			second.Title = "Second";
			main.PostArticle(second, true);
			Wait(2000);
			Assert.Contains("<h1>Second</h1>", File.ReadAllText(Path.Combine(folder, "second.html")));
			Assert.Equal(0, App.PublishQueue.UnfinishedCount);
		});
	}

	[Fact]
	public void ADropIsExportedToADropFile()
	{
		string file = BlogFile(BlogTests.TempFile("")).SourceFile;
		string dropFile = BlogTests.TempFile(".drop");
		InMainWindow(main =>
		{
			Blog blog = main.OpenBlog(file);
			Assert.True(main.ExportDrop(blog.Drops[0], dropFile));
		});
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.Load(dropFile);
		Assert.Equal("FileFtpDrop", doc.DocumentElement.GetAttribute("dropType"));
		Blog other = new Blog();
		other.ImportDrop(doc.DocumentElement);
		Assert.Equal("FileFtpDrop", other.Drops[0].GetType().Name);
	}

	[Fact]
	public void FeedsNewsgroupsAndWebSitesAreSubscribed()
	{
		string feed = BlogTests.TempFile(".xml");
		File.WriteAllText(feed, "<rss version=\"2.0\"><channel><title>Feed</title><item><title>Item</title><guid>1</guid></item></channel></rss>");
		string news = BlogTests.TempFile("");
		Directory.CreateDirectory(Path.Combine(news, "local.group"));
		File.WriteAllText(Path.Combine(news, "local.group", "1"), "From: a@b\r\nSubject: Hello\r\nMessage-ID: <1@b>\r\n\r\nText\r\n");
		int port = BlogTests.FreePort();
		Stubs.NntpServer server = new Stubs.NntpServer(port, news);
		server.Start();
		InMainWindow(main =>
		{
			Blog rss = main.OpenRssBlog(feed, false, true);
			Assert.Same(rss, main.RssBlogs[rss.Id]);
			Assert.Equal("Item", rss.Articles[0].Title);
			Blog group = main.OpenNntpBlog("news://127.0.0.1:" + port + "/local.group", false, true);
			Assert.Same(group, main.NntpBlogs[group.Id]);
			Assert.Equal("Hello", group.Articles[0].Title);
			Assert.True(main.AddWebSite("about:blank", "Blank", true));
			Assert.Equal("Blank", main.WebSites["about:blank"]);
		});
		server.Stop();
	}

	[Fact]
	public void ViewChoicesAreKeptAndTheLogFollowsItsLevel()
	{
		bool statusBar = App.UserViewSettings.DisplayStatusBar;
		InMainWindow(main =>
		{
			main.ToggleStatusBarVisibility();
			main.LogLevel = Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Util.LogLevel.BASIC;
			main.Log("shown", Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Util.LogLevel.BASIC, Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Util.LogEventSeverity.Error);
			main.Log("hidden", Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Util.LogLevel.DEBUG, Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Util.LogEventSeverity.Normal);
			Assert.Contains("Error: shown", main.txtLog.Text);
			Assert.DoesNotContain("hidden", main.txtLog.Text);
		});
		Assert.Equal(!statusBar, App.UserViewSettings.DisplayStatusBar);
		App.UserViewSettings.DisplayStatusBar = statusBar;
	}
}
