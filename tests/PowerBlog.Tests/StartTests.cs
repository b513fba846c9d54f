using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Crownwood.Magic.Menus;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui;
using Xunit;

/// <summary>
/// The start, as users start it, and the main window, as the start-up behind the expiry check
/// opens it.
/// </summary>
public class StartTests
{
	/// <summary>
	/// Runs the action on a thread with a message loop of its own; every half second the watcher
	/// is handed the open forms on that thread, until it returns true. (Mono's forms timers stop
	/// on other threads once one thread's message loop has ended, so the ticks are posted.)
	/// </summary>
	internal static void RunWithWatcher(ThreadStart action, Func<Form[], bool> watcher)
	{
		Exception failure = null;
		Thread t = new Thread(() =>
		{
			Control poster = new Control();
			poster.CreateControl();
			bool done = false, busy = false;
			System.Threading.Timer ticker = new System.Threading.Timer(delegate
			{
				if (done || busy)
				{
					return;
				}
				busy = true;
				poster.BeginInvoke(new MethodInvoker(delegate
				{
					Form[] open = new Form[Application.OpenForms.Count];
					for (int i = 0; i < open.Length; i++)
					{
						open[i] = Application.OpenForms[i];
					}
					try
					{
						done = watcher(open);
					}
					catch (Exception ex)
					{
						failure = ex;
						done = true;
						foreach (Form f in open)
						{
							f.Close();
						}
					}
					busy = false;
				}));
			}, null, 500, 500);
			try
			{
				action();
			}
			catch (Exception ex)
			{
				failure = failure ?? ex;
			}
			ticker.Dispose();
		});
		t.SetApartmentState(ApartmentState.STA);
		t.Start();
		Assert.True(t.Join(120000), "the program did not end");
		if (failure != null)
		{
			throw new Exception("failed: " + failure, failure);
		}
	}

	/// <summary>The start-up that Main runs behind the expiry check.</summary>
	internal static void Start()
	{
		typeof(App).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
	}

	[Fact]
	public void TheStartShowsTheExpiryMessageAndEnds()
	{
		string caption = null;
		MethodInfo main = typeof(Galvirel.Applications.PowerBlog.PersonalClient2.StartupApp.App).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
		RunWithWatcher(() => main.Invoke(null, new object[] {new string[0]}), open =>
		{
			foreach (Form f in open)
			{
				caption = caption ?? f.Text;
				f.Close();
			}
			return open.Length > 0;
		});
		Assert.Equal("PowerBlog Personal Client has expired", caption);
	}

	private static IEnumerable Commands(MenuCommand parent, IEnumerable commands)
	{
		ArrayList all = new ArrayList();
		foreach (MenuCommand cmd in commands)
		{
			all.Add(cmd);
			all.AddRange((ICollection)Commands(cmd, cmd.MenuCommands));
		}
		return all;
	}

	[Fact]
	public void TheMainWindowOpensBehindTheCheckWithItsMenusBound()
	{
		MainForm window = null;
		ArrayList unbound = new ArrayList();
		string log = null;
		MainWindowTests.InMainWindow(main =>
		{
			window = main;
			MenuControl menu = (MenuControl)typeof(MainForm).GetField("MainMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
			ArrayList bound = new ArrayList();
			foreach (MenuCommand cmd in Commands(null, menu.MenuCommands))
			{
				Delegate click = (Delegate)typeof(MenuCommand).GetField("Click", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cmd);
				foreach (Delegate d in click == null ? new Delegate[0] : click.GetInvocationList())
				{
					bound.Add(d.Method.Name);
				}
			}
			foreach (MethodInfo m in typeof(MainForm).GetMethods())
			{
				// Drop > Disable is one command whose caption turns to Enable; its alias has no item.
				if (m.Name.StartsWith("MainMenu") && m.Name.EndsWith("_Click") && !bound.Contains(m.Name) && m.Name != "MainMenuDropEnable_Click")
				{
					unbound.Add(m.Name);
				}
			}
			Assert.NotNull(menu.MenuCommands["&View"].MenuCommands["Log"].MenuCommands["Log &Level"].MenuCommands["DE&BUG"]);
			Assert.NotNull(menu.MenuCommands["&View"].MenuCommands["T&oolbar"].MenuCommands["Icon &Size"].MenuCommands["Large"]);
			log = main.txtLog.Text;
		});
		Assert.Empty(unbound);
		Assert.True(window.IsDisposed);
		Assert.DoesNotContain("Error", log);
	}

	/// <summary>
	/// Does the job with the blog as the one start-up blog and the primary one; then no start-up
	/// blog is left, and no primary blog kept from a run without the main window.
	/// </summary>
	internal static void WithPrimaryBlog(Blog primary, Action job)
	{
		string primaryId = App.UserConfig.PrimaryDefaultBlog;
		App.UserConfig.DefaultBlogs = new string[] {primary.SourceFile};
		App.UserConfig.PrimaryDefaultBlog = primary.Id;
		try
		{
			job();
		}
		finally
		{
			// No start-up blog is left, so the next start loads none.
			App.UserConfig.DefaultBlogs = new string[0];
			App.UserConfig.PrimaryDefaultBlog = primaryId;
			typeof(App).GetField("primaryBlog", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
	}

	[Fact]
	public void TheSilentStartPostsTheQueueFolderToThePrimaryBlogAndEnds()
	{
		string folder = BlogTests.TempFile("");
		Blog primary = MainWindowTests.BlogFile(folder);
		string queue = Path.Combine(Application.StartupPath, "PowerBlogQueue");
		Directory.CreateDirectory(queue);
		Article one = new Blog().CreateArticle("one");
		one.Title = "One";
		File.WriteAllText(Path.Combine(queue, "One.ba"), one.ArticleNode.OuterXml);
		File.WriteAllText(Path.Combine(queue, "Two.rssitem"), "<rss version=\"2.0\"><channel><title>Feed</title><item><title>Two</title><guid>two</guid></item></channel></rss>");
		App.StartupArgs = new string[] {"-q"};
		App.PublishQueue = new PublishQueue();
		try
		{
			WithPrimaryBlog(primary, () => RunWithWatcher(Start, open => false));
		}
		finally
		{
			App.StartupArgs = new string[0];
		}
		Assert.Contains("<h1>One</h1>", File.ReadAllText(Path.Combine(folder, "one.html")));
		Assert.Single(Directory.GetFiles(folder, "ARTICLE*.html"), page => File.ReadAllText(page).Contains("<h1>Two</h1>"));
		Assert.False(Directory.Exists(queue));
		string index = File.ReadAllText(Path.Combine(folder, "index.html"));
		Assert.Contains(">One</a>", index);
		Assert.Contains(">Two</a>", index);
		Assert.Equal(3, new Blog(primary.SourceFile).Articles.Count);
	}

	/// <summary>A queued piece of work that ends while its queue's window is being shown.</summary>
	internal static void UntilShown(Form queue)
	{
		while (!queue.IsHandleCreated)
		{
			Thread.Sleep(1);
		}
	}

	[Fact]
	public void AnExitWithUnfinishedPublishesShowsTheQueueUntilTheyAreDoneAndEnds()
	{
		string folder = BlogTests.TempFile("");
		string file = MainWindowTests.BlogFile(folder).SourceFile;
		App.StartupArgs = new string[0];
		App.PublishQueue = new PublishQueue();
		Form queue = (Form)App.PublishQueue;
		Hashtable items = null;
		RunWithWatcher(Start, open =>
		{
			foreach (Form f in open)
			{
				if (f is MainForm && f.Visible && items == null)
				{
					MainForm main = (MainForm)f;
					// Held until the queue's window shows at exit, so the publishes run after the close.
					App.PublishQueue.AddQueueItem(typeof(StartTests).GetMethod("UntilShown", BindingFlags.NonPublic | BindingFlags.Static), true, null, QueueItemClass.Drop, QueueItemAction.Post, "item", queue);
					Blog blog = main.OpenBlog(file);
					main.PublishBlog(blog, Drop.PublishMode.PublishAll);
					Article second = blog.CreateArticle("second");
					second.Title = "Second";
					main.PostArticle(second, true);
					items = (Hashtable)EditorTests.Field(main, "QueueItems");
					f.Close();
					MainWindowTests.ReleaseLogFile(main);
				}
			}
			return false;
		});
		Assert.Null(App.PublishQueue);
		Assert.True(queue.IsDisposed);
		foreach (PublishQueueItem item in items.Values)
		{
			Assert.Equal("Done", EditorTests.Field(item, "Status"));
		}
		Assert.Contains(">First</a>", File.ReadAllText(Path.Combine(folder, "index.html")));
		Assert.Contains("<h1>Second</h1>", File.ReadAllText(Path.Combine(folder, "second.html")));
	}
}
