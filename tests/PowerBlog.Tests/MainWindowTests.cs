/*
 * Runs each main-window job in a window opened by the program's normal start-up, then checks
 * files, the log or the loaded lists once the window is closed. InMainWindow hands the visible
 * main window to the job and afterwards closes every window and releases the log file. Answer must
 * be queued before any call that shows a modal dialog; it clicks through the dialog from a timer.
 * Wait pumps messages while queued publishing or browser navigation completes. Tests that change
 * the user configuration restore it in finally blocks, since settings carry over to the next
 * start.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls;
using Xunit;

/// <summary>
/// The main window's jobs, each driven in a main window that the start-up behind the expiry
/// check opens.
/// </summary>
public class MainWindowTests
{
	/// <summary>Pumps the window's messages for a while, as the program does while it waits.</summary>
	internal static void Wait(int ms)
	{
		// Uses wall-clock time and sleeps 10 ms between DoEvents calls, so queued work and
		// timer-driven answers on this thread get to run.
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
	internal static void ReleaseLogFile(MainForm main)
	{
		// LogFile is read by reflection; it stays null when no log was opened.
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
		// Start-up arguments are reset to empty before each start.
		App.StartupArgs = new string[0];
		// A new process has a new queue; the last window's handlers stay on the old one.
		App.PublishQueue = new PublishQueue();
		// The predicate returns false until a visible MainForm is found, and true once the job has
		// run.
		StartTests.RunWithWatcher(StartTests.Start, open =>
		{
			foreach (Form f in open)
			{
				// The first MainForm found is kept across polls.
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
				// Other windows are closed before the main one. Releasing the log file afterwards
				// lets the next start open it.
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
		// A failure caught inside an Answer callback is rethrown here, after the window is gone,
		// and the field is cleared for the next test.
		Exception failure = answerFailure;
		answerFailure = null;
		if (failure != null)
		{
			throw new Exception("failed: " + failure, failure);
		}
	}

	private static Exception answerFailure;

	/// <summary>
	/// Answers the first window that opens on the owner's thread and that the filter picks,
	/// from the loop that shows it (a modal dialog's, say). A failed answer closes the window
	/// and fails the main window's job.
	/// </summary>
	internal static void Answer(Control owner, Predicate<Form> which, Action<Form> answer)
	{
		// A thread-pool timer fires every 200 ms, starting at 200 ms, and posts each tick to the
		// owner's thread with BeginInvoke, where the open dialog's modal loop handles it. The
		// first visible form the filter accepts gets the answer. Setting poll to null makes ticks
		// already posted do nothing, so each call answers at most once.
		System.Threading.Timer poll = null;
		poll = new System.Threading.Timer(delegate
		{
			owner.BeginInvoke(new MethodInvoker(delegate
			{
				foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
				{
					if (poll != null && f.Visible && which(f))
					{
						poll.Dispose();
						poll = null;
						try
						{
							answer(f);
						}
						catch (Exception ex)
						{
							// Only the first failure is kept. Closing the window lets the modal
							// call that showed it return.
							answerFailure = answerFailure ?? ex;
							f.Close();
						}
						return;
					}
				}
			}));
		}, null, 200, 200);
	}

	/// <summary>The text of a message box.</summary>
	internal static string MessageText(Form box)
	{
		// The text is read by reflection from the box's private field msgbox_text.
		return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
	}

	/// <summary>Clicks the button of that text in the window.</summary>
	internal static void Click(Control window, string text)
	{
		// Searches nested containers depth-first and compares captions with their ampersands
		// removed, so "&OK" matches "OK".
		foreach (Control c in window.Controls)
		{
			if (c is Button && c.Text.Replace("&", "") == text)
			{
				((Button)c).PerformClick();
				return;
			}
			Click(c, text);
		}
	}

	internal static Blog BlogFile(string folder, params string[] titles)
	{
		Blog blog = new Blog();
		blog.Name = "Jobs";
		blog.CreateDrop("FileFtpDrop").Settings["destination"] = folder;
		foreach (string title in titles.Length == 0 ? new string[] {"First"} : titles)
		{
			Article a = blog.CreateArticle(title.ToLower());
			a.Title = title;
			a.Body = "<p>" + title + "</p>";
		}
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
			// LoadedBlogs is indexed by id as well as by position.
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
			// PublishAll writes index.html into the drop's folder.
			Assert.True(File.Exists(Path.Combine(folder, "index.html")));
			Article second = blog.CreateArticle("second");
			second.Title = "Second";
			// Posting goes through the same queue, which must have nothing unfinished afterwards.
			main.PostArticle(second, true);
			Wait(2000);
			Assert.Contains("<h1>Second</h1>", File.ReadAllText(Path.Combine(folder, "second.html")));
			Assert.Equal(0, App.PublishQueue.UnfinishedCount);
		});
	}

	[Fact]
	public void TheStartUpBlogsAreKeptAsListedAndOneThatIsGoneIsReported()
	{
		string gone = BlogTests.TempFile(".blog");
		string file = BlogFile(BlogTests.TempFile("")).SourceFile;
		// The list is set, read back and set again, so the test checks that storing keeps both
		// entries in order. At start the missing file must be skipped and logged while the
		// existing one loads.
		App.UserConfig.DefaultBlogs = new string[] {gone, file};
		string[] listed = App.UserConfig.DefaultBlogs;
		App.UserConfig.DefaultBlogs = listed;
		string log = null;
		try
		{
			Assert.Equal(listed, App.UserConfig.DefaultBlogs);
			InMainWindow(main =>
			{
				Assert.Equal(file, main.LoadedBlogs[0].SourceFile);
				Assert.Equal(1, main.LoadedBlogs.Count);
				log = main.txtLog.Text;
			});
		}
		finally
		{
			// Cleared so that later starts load no blogs.
			App.UserConfig.DefaultBlogs = new string[0];
		}
		Assert.Contains("No blog could be read: ", log);
		Assert.Contains(gone, log);
	}

	[Fact]
	public void ADropPublishedWithoutItsPasswordAsksForItAndPosts()
	{
		int port = BlogTests.FreePort();
		string posts = BlogTests.TempFile("");
		// The stub server is given its port, a folder for the posts it receives, and the login it
		// expects.
		Stubs.BloggerServer server = new Stubs.BloggerServer(port, posts, "me", "secret");
		server.Start();
		Blog saved = BlogFile(BlogTests.TempFile(""));
		Drop drop = saved.CreateDrop("BloggerDrop");
		drop.Settings["server"] = "http://127.0.0.1:" + port + "/";
		drop.Settings["blogId"] = "1";
		// No password is stored, so publishing shows the Login dialog answered below.
		drop.LoginId = "me";
		saved.Save();
		InMainWindow(main =>
		{
			Blog blog = main.OpenBlog(saved.SourceFile);
			Answer(main, f => f.Text == "Login", f =>
			{
				Find(f, "txtPassword").Text = "secret";
				Click(f, "OK");
			});
			main.PublishBlog(blog.Drops[1], Drop.PublishMode.PublishAll);
			Wait(3000);
		});
		server.Stop();
		Assert.Single(Directory.GetFiles(posts, "*", SearchOption.AllDirectories));
	}

	[Fact]
	public void AFeedIsSubscribedAndReadAsABlog()
	{
		string feed = BlogTests.TempFile(".xml");
		File.WriteAllText(feed, "<rss version=\"2.0\"><channel><title>Feed</title><item><title>Item</title><guid>1</guid></item></channel></rss>");
		InMainWindow(main =>
		{
			Blog rss = main.OpenRssBlog(feed, false, true);
			Assert.Same(rss, main.RssBlogs[rss.Id]);
			Assert.Equal("Item", rss.Articles[0].Title);
		});
	}

	/// <summary>Answers the next URL dialog with that URL.</summary>
	private static void AnswerUrl(MainForm main, string url)
	{
		Answer(main, f => f is UrlDialog, f =>
		{
			Find(f, "txtNetUrl").Text = url;
			Click(f, "OK");
		});
	}

	/// <summary>Runs the handler of a pane's context menu item on the node of that text or tag.</summary>
	private static void OnNode(MainForm main, string tree, string node, string handler)
	{
		TreeView view = (TreeView)EditorTests.Field(main, tree);
		foreach (TreeNode n in view.Nodes)
		{
			if (n.Text == node || node.Equals(n.Tag))
			{
				view.SelectedNode = n;
			}
		}
		// Only top-level nodes are searched, by text or by tag; if none matches, the previous
		// selection stays. The private handler is invoked by reflection.
		typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] {null, EventArgs.Empty});
	}

	[Fact]
	public void ANewsgroupIsSubscribedByItsNewsUrlSynchronizedAndRemoved()
	{
		string news = BlogTests.TempFile("");
		Directory.CreateDirectory(Path.Combine(news, "local.group"));
		File.WriteAllText(Path.Combine(news, "local.group", "1"), "From: a@b\r\nSubject: Hello\r\nMessage-ID: <1@b>\r\n\r\nText\r\n");
		int port = BlogTests.FreePort();
		Stubs.NntpServer server = new Stubs.NntpServer(port, news);
		server.Start();
		string refused = null, malformed = null;
		InMainWindow(main =>
		{
			// A news URL without a group is refused with the Invalid URL box. "local.test" is not
			// a URI, so the Error box shows the same message that constructing a Uri from it
			// throws.
			AnswerUrl(main, "news://127.0.0.1:" + port + "/");
			Answer(main, f => f.Text == "Invalid URL", f => { refused = f.Text; Click(f, "OK"); });
			Assert.False(main.ShowAddNewsgroupDialog());
			AnswerUrl(main, "local.test");
			Answer(main, f => f.Text == "Error", f => { malformed = MessageText(f); Click(f, "OK"); });
			Assert.False(main.ShowAddNewsgroupDialog());
			AnswerUrl(main, "news://127.0.0.1:" + port + "/local.group");
			// A full group URL shows the drop settings form, which is accepted unchanged, and the
			// new subscription becomes the selected blog.
			Answer(main, f => f.Text.StartsWith("Drop settings: "), f => Click(f, "OK"));
			Assert.True(main.ShowAddNewsgroupDialog());
			Blog group = main.NntpBlogs[main.NntpBlogs.Count - 1];
			Assert.Equal("local.group", group.Name);
			Assert.Same(group, main.SelectedBlog);
			// A second message file is added to the group's folder so that synchronizing has a new
			// article to fetch.
			File.WriteAllText(Path.Combine(news, "local.group", "2"), "From: c@d\r\nSubject: Again\r\nMessage-ID: <2@d>\r\n\r\nMore\r\n");
			main.SynchronizeBlog(group);
			Assert.Equal("Hello|Again", group.Articles[0].Title + "|" + group.Articles[1].Title);
			// Subscribing to it again shows the subscription there is.
			int count = main.NntpBlogs.Count;
			AnswerUrl(main, "news://127.0.0.1:" + port + "/local.group");
			Assert.True(main.ShowAddNewsgroupDialog());
			Assert.Equal(count, main.NntpBlogs.Count);
			Answer(main, f => f.Text == "Remove?", f => Click(f, "OK"));
			OnNode(main, "NntpTree", group.Id, "NewsgroupContextMenu_Remove_Click");
			Assert.Null(main.NntpBlogs[group.Id]);
		});
		server.Stop();
		Assert.Equal("Invalid URL", refused);
		Assert.Equal(Assert.Throws<UriFormatException>(() => new Uri("local.test")).Message, malformed);
	}

	[Fact]
	public void ARemovedWebSiteLeavesTheListAndTheListIsKeptForTheNextStart()
	{
		string[] pages = {BlogTests.TempFile(".html"), BlogTests.TempFile(".html"), BlogTests.TempFile(".html")};
		foreach (string page in pages)
		{
			File.WriteAllText(page, "<html><head><title>Page</title></head></html>");
		}
		string listed = "", relisted = "", went = null;
		InMainWindow(main =>
		{
			// An address typed after going back is the one the browser goes to.
			Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.WebBrowser tab = main.OpenBrowser(pages[0]);
			// Each step waits so the browser finishes navigating before the next step.
			Wait(300);
			tab.Navigate(pages[1]);
			Wait(300);
			((Button)EditorTests.Field(tab, "cmdBack")).PerformClick();
			Wait(300);
			((Control)EditorTests.Field(tab, "txtNavigation")).Text = pages[2];
			((Button)EditorTests.Field(tab, "cmdGo")).PerformClick();
			Wait(300);
			went = tab.CurrentUrl;
			// pages[0] is added and then removed, while pages[1] and pages[2] stay. Sites encodes
			// each page as its count of tree nodes followed by + or - for the site list, giving
			// "0- 1+ 1+ ".
			main.AddWebSite(pages[0]);
			main.AddWebSite(pages[1]);
			OnNode(main, "WebTree", pages[0], "WebsContextMenu_Remove_Click");
			main.AddWebSite(pages[2]);
			listed = Sites(main, pages);
		});
		// The second start must show the same list. It then removes the two remaining sites so
		// later starts list none.
		InMainWindow(main =>
		{
			relisted = Sites(main, pages);
			OnNode(main, "WebTree", pages[1], "WebsContextMenu_Remove_Click");
			OnNode(main, "WebTree", pages[2], "WebsContextMenu_Remove_Click");
		});
		Assert.Equal("0- 1+ 1+ ", listed);
		Assert.Equal(listed, relisted);
		Assert.Equal(pages[2], went);
	}

	/// <summary>For each page, how often the pane's tree and the site list hold it.</summary>
	private static string Sites(MainForm main, string[] pages)
	{
		string counts = "";
		foreach (string page in pages)
		{
			int nodes = 0;
			foreach (TreeNode n in ((TreeView)EditorTests.Field(main, "WebTree")).Nodes)
			{
				nodes += n.Text == page ? 1 : 0;
			}
			// WebSites is indexed by URL and gives null for a page that is not listed.
			counts += nodes + (main.WebSites[page] == null ? "- " : "+ ");
		}
		return counts;
	}

	/// <summary>The View > Toolbar menu.</summary>
	private static Crownwood.Magic.Menus.MenuCommand ToolbarMenu(MainForm main)
	{
		return ((Crownwood.Magic.Menus.MenuControl)EditorTests.Field(main, "MainMenu")).MenuCommands["&View"].MenuCommands["T&oolbar"];
	}

	/// <summary>The status bar, the toolbar's captions and icon size, and the menu's checks.</summary>
	private static string View(MainForm main)
	{
		ToolBar toolbar = (ToolBar)EditorTests.Field(main, "MainToolbar");
		Crownwood.Magic.Menus.MenuCommand menu = ToolbarMenu(main);
		// For example, "True TrueTrue 16False" means the status bar is shown, captions are present
		// and checked, icons are 16 pixels and Large is unchecked.
		return App.UserViewSettings.DisplayStatusBar + " " + (toolbar.Buttons[0].Text != "") + menu.MenuCommands["Show &Captions"].Checked
			+ " " + toolbar.ImageSize.Width + menu.MenuCommands["Icon &Size"].MenuCommands["Large"].Checked;
	}

	[Fact]
	public void ViewChoicesAreKeptForTheNextStart()
	{
		string before = null, changed = null, kept = null;
		bool captionsAfterToolbarShown = false;
		InMainWindow(main =>
		{
			before = View(main);
			// Hiding the toolbar and showing it again must leave Show Captions enabled.
			main.MainMenuViewToolbarShow_Toolbar_Click(null, null);
			Wait(300);
			main.MainMenuViewToolbarShow_Toolbar_Click(null, null);
			captionsAfterToolbarShown = ToolbarMenu(main).MenuCommands["Show &Captions"].Enabled;
			main.ToggleStatusBarVisibility();
			main.MainMenuViewToolbarShow_Captions_Click(null, null);
			main.MainMenuViewToolbarIcon_SizeLarge_Click(null, null);
			changed = View(main);
		});
		InMainWindow(main =>
		{
			kept = View(main);
			// The second start restores the defaults so later tests see the first state again.
			main.ToggleStatusBarVisibility();
			main.MainMenuViewToolbarShow_Captions_Click(null, null);
			main.MainMenuViewToolbarIcon_SizeSmall_Click(null, null);
		});
		Assert.Equal("True TrueTrue 16False", before);
		Assert.Equal("False FalseFalse 32True", changed);
		Assert.Equal(changed, kept);
		Assert.True(captionsAfterToolbarShown);
	}

	[Fact]
	public void TheLogFollowsItsLevelAndIsHiddenAndShownAgain()
	{
		// Set before the start so the log tab is shown when the window opens.
		App.UserViewSettings.DisplayLog = true;
		InMainWindow(main =>
		{
			main.LogLevel = Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Util.LogLevel.BASIC;
			// At BASIC level, a BASIC message is written with its severity prefix, as "Error:
			// shown", while a DEBUG message is left out.
			main.Log("shown", Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Util.LogLevel.BASIC, Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Util.LogEventSeverity.Error);
			main.Log("hidden", Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Util.LogLevel.DEBUG, Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Util.LogEventSeverity.Normal);
			Assert.Contains("Error: shown", main.txtLog.Text);
			Assert.DoesNotContain("hidden", main.txtLog.Text);
			Control tab = (Control)EditorTests.Field(main, "LogTab");
			bool shown = true;
			// Starting from shown, four toggles alternate hidden, shown, hidden, shown; the tab
			// counts as shown when its parent is visible. The log text survives the toggles.
			for (int i = 0; i < 4; i++)
			{
				main.ToggleLogView();
				Wait(300);
				Assert.Equal(shown = !shown, tab.Parent != null && tab.Parent.Visible);
			}
			Assert.Contains("Error: shown", main.txtLog.Text);
		});
	}

	[Fact]
	public void TheBlogBehindAnotherTabListsEveryArticleAndDeletes()
	{
		string first = BlogFile(BlogTests.TempFile(""), "One", "Two", "Three").SourceFile;
		Blog saved = BlogFile(BlogTests.TempFile(""), "Four", "Five");
		saved.Articles[1].Deleted = true;
		saved.Save();
		InMainWindow(main =>
		{
			Blog behind = main.OpenBlog(first);
			// A deleted article asked for while the list loads is left out, as the list leaves it.
			main.OpenBlog(saved.SourceFile);
			Article gone = main.SelectedBlog.Articles[1];
			main.SelectedBlogBrowser.SelectedArticle = gone;
			Wait(1500);
			Assert.NotSame(gone, main.SelectedBlogBrowser.SelectedArticle);
			// Opening a blog that is already loaded returns the same object, and its list then
			// shows all three articles.
			Assert.Same(behind, main.OpenBlog(behind));
			Assert.Equal(3, main.SelectedBlogBrowser.GetVisibleArticles().Length);
			// The chosen article stays chosen when the list is loaded again.
			Article chosen = main.SelectedBlogBrowser.GetArticleFromRow(2);
			main.SelectedBlogBrowser.SelectedArticle = chosen;
			main.SelectedBlogBrowser.ResetArticleList();
			Assert.Same(chosen, main.SelectedArticle);
			Article selected = main.SelectedArticle;
			// Confirming Delete marks the chosen article deleted, and the list then hides it,
			// leaving two.
			Answer(main, f => f.Text == "Delete", f => Click(f, "OK"));
			main.MainMenuArticleDelete_Article_Click(null, null);
			Assert.True(selected.Deleted);
			Assert.Equal(2, main.SelectedBlogBrowser.GetVisibleArticles().Length);
			// Enter with no article chosen opens nothing.
			main.SelectedBlogBrowser.SelectedArticle = null;
			// Key code 13 is passed to the private key handler while no article is selected.
			typeof(BlogBrowser).GetMethod("ArticleList_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main.SelectedBlogBrowser, new object[] {null, new AxPBGrid6.__PBGrid_KeyDownEvent(13, 0)});
			Assert.Null(DropTests.Open<ArticleEditor>());
		});
	}

	[Fact]
	public void ExitSavesTheChangedBlogsChosenInThePromptAndNoOther()
	{
		string alpha = BlogFile(BlogTests.TempFile(""), "Alpha").SourceFile;
		string beta = BlogFile(BlogTests.TempFile(""), "Beta").SourceFile;
		DateTime written = File.GetLastWriteTimeUtc(alpha);
		string listed = null;
		// Auto-save is turned off so that the exit prompt decides what is written; finally turns
		// it back on.
		UserConfig.AutoSaveBlogs = false;
		try
		{
			InMainWindow(main =>
			{
				// File > New Blog clears every blog and closes each one's tab.
				main.OpenBlog(alpha);
				main.OpenBlog(beta);
				BlogBrowser closed = main.SelectedBlogBrowser;
				// Clearing disposes the tab that was selected and leaves no blog browser selected.
				Assert.True(main.QueryClearBlogs());
				Assert.Null(main.SelectedBlogBrowser);
				Assert.True(closed.IsDisposed);
				main.OpenBlog(alpha);
				main.OpenBlog(beta).Articles[0].Title = "Changed";
				// The prompt appears when the window closes at the end of the job. Only beta
				// changed, so it alone is listed, under the name Jobs that both blogs share, and
				// alpha's write time must stay the same.
				Answer(main, f => f is Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Dialogs.SaveItemsDialog, f =>
				{
					listed = String.Join("|", (string[])new System.Collections.ArrayList(((CheckedListBox)f.Controls["lstItems"]).Items).ToArray(typeof(string)));
					Click(f, "Save");
				});
			});
		}
		finally
		{
			UserConfig.AutoSaveBlogs = true;
		}
		Assert.Equal("Blog: \"Jobs\"", listed);
		Assert.Equal("Changed", new Blog(beta).Articles[0].Title);
		Assert.Equal(written, File.GetLastWriteTimeUtc(alpha));
	}

	internal static Control Find(Control window, string name)
	{
		return window.Controls.Find(name, true)[0];
	}

	[Fact]
	public void FindNextGoesThroughTheMatchesAndReplaceAllChangesTheBlog()
	{
		Blog saved = BlogFile(BlogTests.TempFile(""), "A cat", "A dog", "Two cats");
		string file = saved.SourceFile;
		string noMatch = null;
		InMainWindow(main =>
		{
			Blog blog = main.OpenBlog(file);
			// The opened blog's list is given time to load before searching.
			Wait(1000);
			main.MainMenuEditReplace_Click(null, null);
			Form replace = DropTests.Open<ReplaceDialog>();
			((RadioButton)Find(replace, "rdoCurrentBlog")).Checked = true;
			Find(replace, "cboFind").Text = "cat";
			Find(replace, "cboReplace").Text = "wildcat";
			((Button)Find(replace, "cmdFind")).PerformClick();
			Assert.Same(blog.Articles[0], main.SelectedArticle);
			((Button)Find(replace, "cmdFind")).PerformClick();
			Assert.Same(blog.Articles[2], main.SelectedArticle);
			Find(replace, "cboFind").Text = "zebra";
			Answer(main, f => f.Text == "No matches found.", f => { noMatch = f.Text; Click(f, "OK"); });
			((Button)Find(replace, "cmdFind")).PerformClick();
			Find(replace, "cboFind").Text = "cat";
			// Replace All, once confirmed, changes bodies as well as titles, so "cats" becomes
			// "wildcats".
			Answer(main, f => f.Text == "Proceed to replace all?", f => Click(f, "OK"));
			((Button)Find(replace, "cmdReplaceAll")).PerformClick();
			replace.Close();
			Assert.True(main.SaveBlog(blog));
		});
		Assert.NotNull(noMatch);
		Blog back = new Blog(file);
		Assert.Equal("A wildcat|A dog|Two wildcats", back.Articles[0].Title + "|" + back.Articles[1].Title + "|" + back.Articles[2].Title);
		Assert.Equal("<p>Two wildcats</p>", back.Articles[2].Body);
	}

	/// <summary>In a file dialog, picks the file type (1-based) and types a name, then accepts.</summary>
	private static void ChooseFile(Form dialog, int type, string name, string accept)
	{
		// Identifies the dialog's controls by type: the drop-down-list combo is the file type
		// filter, set to index type-1, and any other combo is the file name box. For example, type
		// 3 selects index 2.
		foreach (Control c in dialog.Controls)
		{
			if (c.GetType() == typeof(ComboBox))
			{
				if (((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDownList)
				{
					((ComboBox)c).SelectedIndex = type - 1;
				}
				else
				{
					c.Text = name;
				}
			}
		}
		Click(dialog, accept);
	}

	[Fact]
	public void AnHtmlFileChosenThroughItsTypeIsImportedAndAnArticleCopySavedAsHtml()
	{
		string folder = BlogTests.TempFile("");
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "page.htm"), "<html><head><title>Page</title></head><body><p>Imported</p></body></html>");
		File.WriteAllText(Path.Combine(folder, "other.html"), "<html></html>");
		string file = BlogFile(BlogTests.TempFile("")).SourceFile;
		string listed = "";
		InMainWindow(main =>
		{
			Blog blog = main.OpenBlog(file);
			Answer(main, f => f.Text == "Import articles to blog?", f => Click(f, "OK"));
			// The dialog goes to the folder, lists it, then opens the file.
			Answer(main, f => f.Text == "Open", f =>
			{
				// The first pass types the folder into the name box. The dialog goes into the
				// folder rather than opening it, so a second answer on the same dialog reads the
				// listing and then types the file name.
				ChooseFile(f, 3, folder, "Open");
				Answer(main, g => g == f, g =>
				{
					foreach (Control view in f.Controls)
					{
						foreach (ListViewItem item in view is ListView ? ((ListView)view).Items : new ListView().Items)
						{
							listed += item.Text + "|";
						}
					}
					// Type 3 lists both .htm and .html files, as the expected listing
					// "other.html|page.htm|" shows.
					ChooseFile(f, 3, "page.htm", "Open");
				});
			});
			Answer(main, f => f.Text == "Import complete", f => Click(f, "OK"));
			Assert.True(main.ShowImportBlogArticlesDialog());
			Article page = blog.Articles[1];
			Assert.Equal("Page", page.Title);
			Assert.Contains("<p>Imported</p>", page.Body);
			// Type 2 saves with the .htm extension, so the copy lands in copy.htm with the article
			// First's title.
			Answer(main, f => f.Text == "Save article copy", f => ChooseFile(f, 2, Path.Combine(folder, "copy"), "Save"));
			main.MainMenuFileSave_Article_copy_As__Click(null, null);
		});
		Assert.Equal("other.html|page.htm|", listed);
		Assert.Contains("<title>First</title>", File.ReadAllText(Path.Combine(folder, "copy.htm")));
	}

	[Fact]
	public void AnImportTheBlogServerRefusesIsLoggedAsAnErrorAndEnds()
	{
		int port = BlogTests.FreePort();
		Stubs.BloggerServer server = new Stubs.BloggerServer(port, BlogTests.TempFile(""), "me", "secret");
		server.Start();
		Blog saved = new Blog();
		Drop drop = saved.CreateDrop("BloggerDrop");
		drop.Settings["server"] = "http://127.0.0.1:" + port + "/";
		drop.LoginId = "me";
		// The stored password is wrong, so each of the three imports is refused and logged.
		drop.Password.DecodedValue = "wrong";
		saved.SaveAs(BlogTests.TempFile(".blog"));
		string log = null;
		InMainWindow(main =>
		{
			Blog blog = main.OpenBlog(saved.SourceFile);
			main.ImportRecentArticles(blog.Drops[0]);
			main.ImportAllArticles(blog.Drops[0]);
			main.ImportRemoteTemplates(blog.Drops[0]);
			log = main.txtLog.Text;
		});
		server.Stop();
		// Split yields n+1 parts for n occurrences, so 3 means one refusal and one failure line
		// for each import.
		Assert.Equal(3, log.Split(new string[] {"Wrong login or password"}, StringSplitOptions.None).Length - 1);
		Assert.Equal(3, log.Split(new string[] {"\" failed."}, StringSplitOptions.None).Length - 1);
		Assert.Contains("Error: Drop", log);
	}

	[Fact]
	public void ANewBlogIsMadeFromThePaneWithItsFileAndDrop()
	{
		string file = BlogTests.TempFile(".blog");
		bool listed = false;
		InMainWindow(main =>
		{
			// Answers are queued in the order the new-blog flow shows its dialogs: the new-or-open
			// choice, the description, the save dialog, then the three drop dialogs.
			Answer(main, f => f is Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Dialogs.NewOrOpenBlogDialog, f => Click(f, "OK"));
			Answer(main, f => f.Text == "Blog Description", f =>
			{
				Find(f, "txtName").Text = "Travels";
				Click(f, "OK");
			});
			Answer(main, f => f.Text == "Save Travels", f => ChooseFile(f, 1, file, "Save"));
			DropTests.AnswerNewFileDrop(main, "Site", "/tmp/site");
			// The pane's private add button handler is invoked by reflection.
			typeof(MainForm).GetMethod("ViewDescAddButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] {null, EventArgs.Empty});
			foreach (Blog b in main.LoadedBlogs)
			{
				listed = listed || b.Name == "Travels";
			}
		});
		Assert.True(listed);
		Blog saved = new Blog(file);
		Assert.Equal("Travels", saved.Name);
		Assert.Equal("FileFtpDrop|Site|/tmp/site", saved.Drops[0].Type + "|" + saved.Drops[0].Name + "|" + saved.Drops[0].Settings["destination"]);
	}

	[Fact]
	public void AnExistingBlogIsAddedAndAFileThatIsNoBlogIsRefused()
	{
		string file = BlogFile(BlogTests.TempFile("")).SourceFile;
		string other = BlogTests.TempFile(".blog");
		File.WriteAllText(other, "<rss version=\"2.0\"><channel /></rss>");
		string refused = null;
		InMainWindow(main =>
		{
			// Add Blog loads a valid file into a new tab. Open Blog with an RSS file shows an
			// error box naming the file and loads nothing.
			Answer(main, f => f.Text == "Open", f => ChooseFile(f, 1, file, "Open"));
			main.MainMenuFileAdd_Blog_Click(null, null);
			Assert.Equal(file, main.SelectedBlogBrowser.Blog.SourceFile);
			Answer(main, f => f.Text == "Open", f => ChooseFile(f, 1, other, "Open"));
			Answer(main, f => f.Text == "Error while opening file", f =>
			{
				refused = MessageText(f);
				Click(f, "OK");
			});
			main.MainMenuFileOpen_Blog_Click(null, null);
			foreach (Blog b in main.LoadedBlogs)
			{
				Assert.NotEqual(other, b.SourceFile);
			}
		});
		Assert.Contains(other, refused);
	}

	[Fact]
	public void TheOptionsAreStoredOnOkAndNotOnCancel()
	{
		// The start-up URL is kept aside and restored in finally, because it persists to later
		// starts.
		string startup = UserConfig.StartupUrl, shown = null;
		try
		{
			InMainWindow(main =>
			{
				Answer(main, f => f is OptionsDialog, f =>
				{
					Find(f, "txtStartupUrl").Text = "http://start.example/";
					Click(f, "OK");
				});
				// OK stores the value and returns true. The second dialog shows the stored value,
				// and Cancel returns false and leaves the value unchanged.
				Assert.True(main.ShowOptionsDialog());
				Answer(main, f => f is OptionsDialog, f =>
				{
					shown = Find(f, "txtStartupUrl").Text;
					Find(f, "txtStartupUrl").Text = "http://other.example/";
					Click(f, "Cancel");
				});
				Assert.False(main.ShowOptionsDialog());
			});
			Assert.Equal("http://start.example/", shown);
			Assert.Equal("http://start.example/", UserConfig.StartupUrl);
		}
		finally
		{
			UserConfig.StartupUrl = startup;
		}
	}

	[Fact]
	public void TheAboutBoxShowsTheProductAndItsVersion()
	{
		string about = null;
		InMainWindow(main =>
		{
			// The about box is the splash screen form, and clicking OK disposes it.
			main.MainMenuHelpAbout_Click(null, null);
			Form box = DropTests.Open<SplashScreen>();
			about = box.Text + "|" + Find(box, "lblVersion").Text;
			Click(box, "OK");
			Assert.True(box.IsDisposed);
		});
		Assert.Equal("About " + Application.ProductName + "|Version " + Application.ProductVersion, about);
	}
}
