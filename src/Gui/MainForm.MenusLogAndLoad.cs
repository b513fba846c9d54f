/*
 * Handles the main window's menu commands for drops, templates, scripts, articles, tools and help,
 * writes log messages to the log pane and optionally to a file, runs the startup sequence when the
 * form loads, and exports drops to files. Most menu handlers take their target from the current
 * selection (SelectedDrop, SelectedBlog, SelectedArticle or the BlogTree's selected node) and do
 * nothing when it is null. Log and the Progress setter move their work onto the form's thread
 * through delegates built by method name, so background synchronization and publishing can report
 * here. MainForm_Load reports startup percentages, sets Initialized, starts background
 * synchronization and then opens files named on the command line. SynchronizeBlog attaches drop
 * progress handlers for the length of one Synchronize call.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Web;
using System.Xml;
using System.Xml.XPath;

using Galvirel;
using Galvirel.Applications;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.VersionSvc;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls;
using Galvirel.Controls.CodeEditor.Document;
using Crownwood.Magic.Menus;

using F = System.Windows.Forms;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		#region 'easy access menu event handlers'
		//----------------------------------------------------------------------
		public void MainMenuDropImport_Recent_Articles_Click(object sender, EventArgs e)
		{
			// When no drop is selected, the selected blog's default drop is used instead; with
			// neither selected, nothing is imported.
			Drop TheDrop = null;
			if (this.SelectedDrop != null) {
				TheDrop = this.SelectedDrop;
			} else if (this.SelectedBlog != null) {
				TheDrop = this.SelectedBlog.DefaultDrop;
			}
			if (TheDrop != null) {
				ImportRecentArticles(TheDrop);
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuDropImport_All_Articles_Click(object sender, EventArgs e)
		{
			// Uses the same drop fallback as the recent-articles import, but imports every
			// article.
			Drop TheDrop = null;
			if (this.SelectedDrop != null) {
				TheDrop = this.SelectedDrop;
			} else if (this.SelectedBlog != null) {
				TheDrop = this.SelectedBlog.DefaultDrop;
			}
			if (TheDrop != null) {
				ImportAllArticles(TheDrop);
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuDropImport_Templates_Click(object sender, EventArgs e)
		{
			// Uses the same drop fallback, here for importing the remote templates.
			Drop TheDrop = null;
			if (this.SelectedDrop != null) {
				TheDrop = this.SelectedDrop;
			} else if (this.SelectedBlog != null) {
				TheDrop = this.SelectedBlog.DefaultDrop;
			}
			if (TheDrop != null) {
				ImportRemoteTemplates(TheDrop);
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuDropRename_Click(object sender, EventArgs e)
		{
			Drop TheDrop = this.SelectedDrop;
			if (TheDrop != null) {
				InputBox frmBox = new InputBox();
				frmBox.Caption = "Rename Drop";
				frmBox.Message = "Enter the drop name below:";
				frmBox.Value = TheDrop.Name;
				// Any result other than Cancel counts as accepting. A blank or whitespace-only
				// entry keeps the old name, but a non-blank entry is stored as typed, untrimmed,
				// so "  News " keeps its spaces.
				if (frmBox.ShowDialog() != DialogResult.Cancel) {
					if (frmBox.Value.Trim() != "") {
						TheDrop.Name = frmBox.Value;
					}
				}
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuDropConfiguration_Click(object sender, EventArgs e)
		{
			// These tree-based handlers find the drop from the selected tree node rather than from
			// SelectedDrop; when DropFromNode gives null, no dialog opens.
			Drop TheDrop = BlogTree.DropFromNode(BlogTree.SelectedNode);
			if (TheDrop != null) {
				ShowDropConfigUI(TheDrop);
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuDropDescription_Click(object sender, EventArgs e)
		{
			Drop TheDrop = BlogTree.DropFromNode(BlogTree.SelectedNode);
			if (TheDrop != null) {
				ShowDropDescriptionDialog(TheDrop);
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuDropTemplatesTemplate_Editor_Click(object sender, EventArgs e)
		{
			Drop TheDrop = BlogTree.DropFromNode(BlogTree.SelectedNode);
			if (TheDrop != null) {
				ShowTemplateEditor(TheDrop);
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuDropTemplatesNew_Template_Click(object sender, EventArgs e)
		{
			Drop TheDrop = BlogTree.DropFromNode(BlogTree.SelectedNode);
			if (TheDrop != null) {
				// ShowTemplateEditor returns the editor it shows, so a blank template can be
				// started in it straight away.
				TemplateEditor TheEditor = ShowTemplateEditor(TheDrop);
				TheEditor.StartNewTemplate();
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuDropTemplatesEdit_Template_Click(object sender, EventArgs e)
		{
			// Only a template node opens the editor, through the overload that takes the node
			// itself.
			if (BlogTree.IsTemplateNode(BlogTree.SelectedNode)) {
				ShowTemplateEditor(BlogTree.SelectedNode);
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuDropTemplatesDelete_Template_Click(object sender, EventArgs e)
		{
			// The user confirms before the selection is read; only Cancel stops the delete.
			DialogResult result = MessageBox.Show(this, "Delete this template?", "Delete?", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
			if (result == DialogResult.Cancel) { return; }
			TreeNode node = this.BlogTree.SelectedNode;
			Template template = this.BlogTree.TemplateFromNode(node);
			Drop drop = this.BlogTree.DropFromNode(node);
			// The template leaves the drop's collection only when both template and drop resolve
			// from the node, while the tree node is removed in every case that passes the prompt.
			if (template != null && drop != null) {
				drop.Templates.Remove(template);
			}
			node.Remove();
		}

		//----------------------------------------------------------------------
		public void MainMenuDropScriptsScript_Editor_Click(object sender, EventArgs e)
		{
			Drop TheDrop = BlogTree.DropFromNode(BlogTree.SelectedNode);
			if (TheDrop != null) {
				ShowScriptEditor(TheDrop);
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuDropScriptsNew_Script_Click(object sender, EventArgs e)
		{
			Drop TheDrop = BlogTree.DropFromNode(BlogTree.SelectedNode);
			if (TheDrop != null) {
				// ShowScriptEditor likewise returns its editor, which then adds a new custom
				// script.
				ScriptEditor TheEditor = ShowScriptEditor(TheDrop);
				TheEditor.AddCustomScript();
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuDropScriptsEdit_Script_Click(object sender, EventArgs e)
		{
			if (BlogTree.IsScriptNode(BlogTree.SelectedNode)) {
				ShowScriptEditor(BlogTree.SelectedNode);
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuDropScriptsDelete_Script_Click(object sender, EventArgs e)
		{
			// Same confirm-then-remove order as template deletion, applied to the drop's Scripts
			// collection.
			DialogResult result = MessageBox.Show(this, "Delete this script?", "Delete?", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
			if (result == DialogResult.Cancel) { return; }
			TreeNode node = this.BlogTree.SelectedNode;
			Script script = this.BlogTree.ScriptFromNode(node);
			Drop drop = this.BlogTree.DropFromNode(node);
			if (script != null && drop != null) {
				drop.Scripts.Remove(script);
			}
			node.Remove();
		}

		//----------------------------------------------------------------------
		public void MainMenuDropDisable_Click(object sender, EventArgs e)
		{
			Drop TheDrop = this.SelectedDrop;
			if (TheDrop != null) {
				// Enable and Disable share this handler. The flag is toggled, and then the single
				// menu item is found by its current caption and renamed to offer the opposite
				// action. After enabling, it still reads "Enable", is found under that name and
				// becomes "Disable"; after disabling it is found as "Disable" and becomes
				// "Enable". If the item isn't found, only the caption update is skipped.
				TheDrop.PublishEnabled = !TheDrop.PublishEnabled;
				if (TheDrop.PublishEnabled) {
					MenuCommand Cmd = MenuCmdByName(new string[] {"Drop", "Enable"});
					if (Cmd != null) {
						Cmd.Text = "Disable";
					}
				} else {
					MenuCommand Cmd = MenuCmdByName(new string[] {"Drop", "Disable"});
					if (Cmd != null) {
						Cmd.Text = "Enable";
					}
				}
				this.UpdateView();
			}
		}
		public void MainMenuDropEnable_Click(object sender, EventArgs e)
		{
			// The Enable item runs the same toggle as Disable.
			MainMenuDropDisable_Click(sender, e);
		}

		//----------------------------------------------------------------------
	    public void MainMenuDropRemove_Drop_Click(object sender, EventArgs e)
		{
			Drop TheDrop = this.SelectedDrop;
			if (TheDrop != null) {
				DialogResult Answer = MessageBox.Show(this, "Are you sure you want to remove the drop \"" + TheDrop.Name + " (" + TheDrop.Id + ")" + "\"?", "Remove Drop?", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				// OK proceeds; the No check covers a dialog that returns No, although OKCancel
				// buttons give only OK or Cancel.
				if (Answer == DialogResult.Cancel || Answer == DialogResult.No) {
					return;
				}
				// Before removal, the first open BlogBrowser tab showing the drop's owner blog
				// unloads the drop's configuration. If this is the blog's last drop (the count is
				// still 1 because removal comes later), that browser switches to the Article view.
				// The break stops at the first matching tab.
				for (int i = 0; i < DocList.TabPages.Count; i++) {
					if (DocList.TabPages[i].Control.GetType() == typeof(BlogBrowser) && ((BlogBrowser)DocList.TabPages[i].Control).Blog == TheDrop.OwnerBlog) {
						((BlogBrowser)DocList.TabPages[i].Control).UnloadDropConfig(TheDrop);
						if (((BlogBrowser)DocList.TabPages[i].Control).Blog.Drops.Count == 1) {
							((BlogBrowser)DocList.TabPages[i].Control).CurrentView = BlogBrowser.BlogBrowserView.Article;
						}
						break;
					}
				}
				// The tree is rebuilt only when Remove reports that the drop was in the blog's
				// list.
				if (TheDrop.OwnerBlog.Drops.Remove(TheDrop)) {
					this.BlogTree.UpdateTree();
				}
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuArticlePublish_Article_Click(object sender, EventArgs e)
		{
			Article TheArticle = this.SelectedArticle;
			if (TheArticle != null) {
				PostArticle(TheArticle, true);
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuArticleEdit_Article_Click(object sender, EventArgs e)
		{
			if (this.SelectedArticle != null) {
				OpenArticle(this.SelectedArticle);
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuArticlePrevious_Article_Click(object sender, EventArgs e)
		{
			// The previous article is selected only when a blog is selected and its browser
			// reports that there is one to move to.
			if (this.SelectedBlog != null && this.SelectedBlogBrowser.CanSelectPreviousArticle) {
				this.SelectedBlogBrowser.SelectPreviousArticle();
			}
		}

		//----------------------------------------------------------------------
		public void MainMenuArticleNext_Article_Click(object sender, EventArgs e)
		{
			// Mirrors the previous-article handler, moving forward instead.
			if (this.SelectedBlog != null && this.SelectedBlogBrowser.CanSelectNextArticle) {
				this.SelectedBlogBrowser.SelectNextArticle();
			}
		}

		//----------------------------------------------------------------------
	    public void MainMenuArticleDelete_Article_Click(object sender, EventArgs e)
		{
			Article[] TheArticles = this.SelectedArticles;
			// An empty selection does nothing. Exactly one article uses the single-article prompt
			// and more than one uses the multiple-article prompt; the two tests never both pass.
			if (TheArticles.Length == 0) { return; }
			if (TheArticles.Length == 1) {
				QueryDeleteSelectedArticle();
			}
			if (TheArticles.Length > 1) {
				QueryDeleteSelectedArticles();
			}
		}

		//----------------------------------------------------------------------
	    public void MainMenuArticleView_In_Browser_Click(object sender, EventArgs e)
		{
			if (this.SelectedArticle != null) {
				// Opens the article's Url inside the application, whereas the next handler passes
				// it to the external browser.
				OpenBrowser(this.SelectedArticle.Url);
			}
		}
	    public void MainMenuArticleView_In_External_Browser_Click(object sender, EventArgs e)
		{
			if (this.SelectedArticle != null) {
				App.OpenExternalBrowser(this.SelectedArticle.Url);
			}
		}

		//----------------------------------------------------------------------
	    public void MainMenuToolsOptions_Click(object sender, EventArgs e)
		{
			this.ShowOptionsDialog();
		}

		//----------------------------------------------------------------------
	    public void MainMenuToolsRegister_PowerBlog_Personal_Client_Click(object sender, EventArgs e)
		{
			Registration.GoUrl();
		}
		
		//----------------------------------------------------------------------
	    public void MainMenuToolsDownload_More_Drops_Click(object sender, EventArgs e)
		{
			// The running product version is URL-encoded and appended as a query parameter after
			// inApp=true; the hosts page below is built the same way.
			OpenBrowser("http://www.weblogtool.example/drops/?inApp=true&version=" + Util.UrlEncode(System.Windows.Forms.Application.ProductVersion));
		}

		//----------------------------------------------------------------------
		public void MainMenuToolsSelect_A_Blog_Host_Click(object sender, EventArgs e)
		{
			OpenBrowser("http://www.weblogtool.example/hosts/?inApp=true&version=" + Util.UrlEncode(System.Windows.Forms.Application.ProductVersion));
		}

		//----------------------------------------------------------------------
	    public void MainMenuHelpContents_Click(object sender, EventArgs e)
		{
			OpenBrowser(App.Help.ContentsUrl);
		}
		
		//----------------------------------------------------------------------
	    public void MainMenuHelpSearch_For_Help_On_Click(object sender, EventArgs e)
		{
			OpenBrowser(App.Help.SearchUrl);
		}

		//----------------------------------------------------------------------
	    public void MainMenuHelpDiscussion_Click(object sender, EventArgs e)
		{
			this.OpenNewsgroup("news://news.weblogtool.example/weblogtool.discussion");
		}

		//----------------------------------------------------------------------
	    public void MainMenuHelpAbout_Click(object sender, EventArgs e)
		{
			// The splash screen is reused as the About box, shown modelessly with ShowingAbout
			// set.
			SplashScreen ShowEmAbout = new SplashScreen();
			ShowEmAbout.ShowingAbout = true;
			ShowEmAbout.Show();
		}

		//----------------------------------------------------------------------
		public void MainMenuHelpReport_a_Bug_Click(object sender, EventArgs e)
		{
			ShowBugReport();
		}
		#endregion

		#region 'log'
		public Delegate Log_Delegate
		{
			get {
				// Each get creates a new delegate bound to this form's __Log by method name.
				// __Log's signature must match __Log_Delegate, or CreateDelegate throws.
				return Delegate.CreateDelegate(typeof(__Log_Delegate), this, "__Log");
			}
		}
		//---------------------------------------------------------------------
		public void Log(string Text, Util.LogLevel Level, Util.LogEventSeverity Severity)
		{
			// Invoke marshals the call onto the form's thread and blocks until __Log finishes, so
			// Log can be called from background sync and publish work; without the form's window
			// there is nowhere to log, and nothing is done.
			if (!this.IsHandleCreated) { return; }
			Delegate TheDel = Log_Delegate;
			this.Invoke(TheDel, new object[] {Text, Level, Severity});
		}
		public void __Log(string Text, Util.LogLevel Level, Util.LogEventSeverity Severity)
		{
			// Levels compare as enum values: a message is kept only when its Level is at or below
			// the form's current LogLevel.
			if (Level > this.LogLevel) { return; }

			bool RegainFocusOnLog = false;
			// Captured before the focus changes below, so when RegainFocusOnLog is set this is the
			// control restoring focus returns to.
			Control PrevActiveControl = ActiveControl;

			// With the focus-log option on and the log tab visible, the log tab is brought forward
			// and focused so the new line is seen, and the flag arranges for focus to be handed
			// back at the end.
			if (App.UserViewSettings.FocusLogWindow && this.LogTab.Visible) {
				RegainFocusOnLog = true;
				this.OutputTabs.SelectedTab = this.LogTab;
				this.LogTab.Focus();
				this.txtLog.Focus();
			}

			// Severities ranking at or above MajorError also focus the log text and beep, whether
			// or not the focus option is on.
			if (Severity >= Util.LogEventSeverity.MajorError) {
				this.txtLog.Focus();
				App.Beep();
			}

			// Only Error, MajorError and Critical get a prefix; every other severity is logged
			// unchanged.
			switch (Severity) {
				case Util.LogEventSeverity.Error: Text = "Error: " + Text; break;
				case Util.LogEventSeverity.MajorError: Text = "Major Error: " + Text; break;
				case Util.LogEventSeverity.Critical: Text = "CRITICAL ERROR: " + Text; break;
			}

			// The log file is opened lazily, on the first message logged while LogToFile is on.
			// FileMode.Create truncates any earlier PowerBlog.log in AppDir, and a header with
			// product name, version and creation time comes first. LogFile and LogFileWriter stay
			// in fields, so later messages go to the same stream.
			if (App.UserViewSettings.LogToFile) {
				if (LogFileWriter == null) {
					if (LogFile == null) {
						LogFile = File.Open(App.AppDir + @"\PowerBlog.log", FileMode.Create, FileAccess.Write);
					}
					LogFileWriter = new StreamWriter(LogFile);
					LogFileWriter.WriteLine(System.Windows.Forms.Application.ProductName + " " + System.Windows.Forms.Application.ProductVersion + " Log File created on " + DateTime.Now.ToString());
					LogFileWriter.WriteLine("_____________________________________________________________________\r\n");
				}
				LogFileWriter.WriteLine(Text);
				// Flushing after every line keeps the file current with all messages written so
				// far.
				LogFileWriter.Flush();
			}
			// The caret is moved to the end and scrolled into view before appending, so the pane
			// follows the newest text.
			this.txtLog.SelectionLength = 0;
			this.txtLog.SelectionStart = this.txtLog.Text.Length;
			this.txtLog.ScrollToCaret();
			this.txtLog.AppendText(Text + "\r\n");
			// Focus goes back to the earlier control only if this call moved focus to the log tab.
			if (RegainFocusOnLog && PrevActiveControl != null) {
				PrevActiveControl.Focus();
			}
		}
		public void Log(string Text, Util.LogLevel Level)
		{
			// Defaults to Normal severity.
			this.Log(Text, Level, Util.LogEventSeverity.Normal);
		}
		public void Log(string Text)
		{
			// Defaults to BASIC level and Normal severity.
			this.Log(Text, Util.LogLevel.BASIC);
		}

		//----------------------------------------------------------------------
		private void txtLog_Enter(object sender, System.EventArgs e)
		{
			// Entering the log pane puts the caret after the last character and scrolls to it.
			this.txtLog.Focus();
			this.txtLog.Select(this.txtLog.TextLength, 0);
			this.txtLog.ScrollToCaret();
		}

		//----------------------------------------------------------------------
		public void OpenNewsgroup(string groupUrl)
		{
			App.OpenNewsgroup(groupUrl);
		}

		//----------------------------------------------------------------------
		public void ExecAutoSaveBlog(Blog blog) 
		{
			// Saves only when the user's autosave option is on, and logs the save at DEBUG level.
			if (UserConfig.AutoSaveBlogs) {
				Log("Autosaving blog \"" + blog.Name + "\" (" + blog.Id + ")  to file " + blog.SourceFile + "...", Util.LogLevel.DEBUG);
				blog.Save();
			}
		}

		//----------------------------------------------------------------------
		private bool CBln(object expr) {
			return App.CBln(expr);
		}
		#endregion

		#region 'load'
		//----------------------------------------------------------------------
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Startup progress is reported in rising percentages, from 40 here to 90 before the
			// user defaults load.
			RaiseLoadStatusUpdate("Checking for PowerBlog updates", 40);

			// Any exception during the version check, including a malformed version string, is
			// absorbed by the empty catch, and startup continues. If the user accepts the update,
			// the download page opens, the form closes and the rest of loading is skipped.
			if (UserConfig.AutoUpdate) {
				// check for a newer version of the application
				try {
					Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.VersionSvc.VersionSvc VerChk = new Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.VersionSvc.VersionSvc();
					if (!VerChk.isCurrentVersion(Themes.SplashTheme.ProductId, "PowerBlog.PersonalClient.2", System.Windows.Forms.Application.ProductVersion)) {
						string sVer = VerChk.getCurrentVersion(Themes.SplashTheme.ProductId, "PowerBlog.PersonalClient.2");
						// A null or empty version skips the prompt. Building a System.Version from
						// the string throws on a malformed value, which the catch absorbs, so no
						// prompt appears then either.
						if (sVer != "" && sVer != null) {
							System.Version OutmodedVer = new System.Version(sVer);
							string sDl = VerChk.getCurrentDownloadURL(Themes.SplashTheme.ProductId, "PowerBlog.PersonalClient.2");
							if (MessageBox.Show(this, "There is a newer version of PowerBlog available for download.\r\n\r\nCURRENT VERSION: "+ sVer + "\r\n\r\nINSTALLED VERSION: " + System.Windows.Forms.Application.ProductVersion + "\r\n\r\nDo you wish to download and install this version?", "Update Available", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
								App.OpenExternalBrowser(sDl);
								this.Close();
								return;
							}
						}
					}
				} catch {}
			}

			RaiseLoadStatusUpdate("Checking for drop updates", 50);
			
			// Remote drop type loading is switched on only when the local drop types loaded.
			// Otherwise an error is shown and startup continues without it.
			if (UserConfig.AutoInstallDropUpdates) {
				if (Globals.DropTypesLoaded) {
					Globals.AutoLoadRemoteDropTypes = true;
				} else {
					System.Windows.Forms.MessageBox.Show(this, "Drop types not loaded. Please reinstall PowerBlog.", System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			object nullobj = null;
			// The embedded browser starts on about:blank; its optional navigation arguments are
			// passed by reference as null.
			IETool.Navigate("about:blank", ref nullobj, ref nullobj, ref nullobj, ref nullobj);

			RaiseLoadStatusUpdate("Loading", 60);

			// The toolbar's own look is set first; the menu then applies the stored view to it.
			ConfigToolbar();
			ConfigMenu();
			AddMouseMoveEventHandlers();

			RaiseLoadStatusUpdate("Retrieving Font List", 65);
			// The installed font families are read once and cached on App for later use.
			App.SystemFonts = System.Drawing.FontFamily.Families;

			RaiseLoadStatusUpdate("Initializing Scripter", 70);
			Util.ResetScriptControl();

			RaiseLoadStatusUpdate("Setting up view", 80);
			// Calling the toolbar resize handler directly lays out the toolbar once before any
			// real resize happens.
			this.MainToolbar_Resize(this, new EventArgs());
			this.DocList.Appearance = Crownwood.Magic.Controls.TabControl.VisualAppearance.MultiDocument;

			Log(System.Windows.Forms.Application.ProductName + "\r\nThe Essential Weblog Publishing Client\r\n");

			OpenDialog.InitialDirectory = App.UserDir;
			SaveDialog.InitialDirectory = App.UserDir;

			// The three lookups are used without null checks, so these View menu items must exist
			// or loading throws here.
			MenuCommand Cmd = null;
			Cmd = MenuCmdByName(new string[] {"View", "AutoPreview"});
			Cmd.Checked = App.UserViewSettings.AutoPreview;
			Cmd = MenuCmdByName(new string[] {"View", "Preview Pane"});
			Cmd.Checked = App.UserViewSettings.DisplayPreviewPane;
			Cmd = MenuCmdByName(new string[] {"View", "Highlight Hover"});
			Cmd.Checked = App.UserViewSettings.ArticleListHoverRows;

			RaiseLoadStatusUpdate("Loading user default blogs, feeds, etc", 90);
			LoadUserDefaults();

			// set the initial view tab
			ViewTabs.SelectedTab = WebTreeTab;
			// Selecting the web tree tab and then the blog tree tab leaves the blog tree tab
			// selected.
			ViewTabs.SelectedTab = BlogTreeTab;

			// load the preference settings of last run
			if (ViewSettings.MainForm_Maximize) { WindowState = FormWindowState.Maximized; } else {
				if (ViewSettings.MainForm_Top    != 0) { Top    = ViewSettings.MainForm_Top; }
				if (ViewSettings.MainForm_Left   != 0) { Left   = ViewSettings.MainForm_Left; }
				if (ViewSettings.MainForm_Height != 0) { Height = ViewSettings.MainForm_Height; }
				if (ViewSettings.MainForm_Width  != 0) { Width  = ViewSettings.MainForm_Width; }
			}
			// Initialized is set before queued files are opened and before background
			// synchronization starts.
			Initialized = true;

			// open any files we werent able to open while the form was loading
			App.CheckFileQueue();

			// synchronize drops in autosynchronize mode
			int l,d;
			// Loaded, RSS and NNTP blogs are scanned alike: each drop marked SynchronizeOnLoad
			// logs a line and starts an asynchronous synchronize.
			for (l = 0; l < LoadedBlogs.Count; l++) {
				for (d = 0; d < LoadedBlogs[l].Drops.Count; d++) {
					if (LoadedBlogs[l].Drops[d].SynchronizeOnLoad) {
						Log("Synchronizing " + LoadedBlogs[l].Name + " : " + LoadedBlogs[l].Drops[d].Name + " in the background.");
						LoadedBlogs[l].Drops[d].Async_Synchronize();
					}
				}
			}
			for (l = 0; l < RssBlogs.Count; l++) {
				for (d = 0; d < RssBlogs[l].Drops.Count; d++) {
					if (RssBlogs[l].Drops[d].SynchronizeOnLoad) {
						Log("Synchronizing " + RssBlogs[l].Name + " : " + RssBlogs[l].Drops[d].Name + " in the background.");
						RssBlogs[l].Drops[d].Async_Synchronize();
					}
				}
			}
			for (l = 0; l < NntpBlogs.Count; l++) {
				for (d = 0; d < NntpBlogs[l].Drops.Count; d++) {
					if (NntpBlogs[l].Drops[d].SynchronizeOnLoad) {
						Log("Synchronizing " + NntpBlogs[l].Name + " : " + NntpBlogs[l].Drops[d].Name + " in the background.");
						NntpBlogs[l].Drops[d].Async_Synchronize();
					}
				}
			}

			// process the command line args
			string[] CliArgs = App.StartupArgs;
			// Each startup argument that names an existing file is opened according to its
			// extension, compared in lowercase. Missing files and other extensions are ignored.
			for (int i = 0; i < CliArgs.Length; i++) {
				string sArg = CliArgs[i];
				if (!File.Exists(sArg)) { continue; }

				switch (MiscUtil.GetFileExtension(sArg).ToLower().Trim()) {
					case ".blog": OpenBlog(sArg); break;
					// A .ba file is parsed as XML and its /article element is imported into a
					// temporary Blog, with duplicate ids given new ones; the first imported
					// article is then opened. Load errors are not caught here.
					case ".ba":
						XmlDocument DocIn = new XmlDocument();
						DocIn.Load(sArg);
						Blog TmpMem = new Blog();
						TmpMem.ImportArticles(true, Blog.ImportDuplicateIdOption.CreateNewId, new XmlNode[] {DocIn.SelectSingleNode("/article")});
						OpenArticle(TmpMem.Articles[0]);
						break;
					case ".drop":
						ShowImportDropDialog(sArg);
						break;
				}
			}

			// Syntax modes for the code editor are registered from the embedded resource as the
			// last startup step.
			ResourceSyntaxModeProvider syntaxModeProvider = new ResourceSyntaxModeProvider(); // Syntax modes in embedded resource
			syntaxModeProvider.LoadCallingSyntaxModes("Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Resources.SyntaxModes.xml", typeof(TemplateEditor).Assembly);
			HighlightingManager.Manager.AddSyntaxModeFileProvider(syntaxModeProvider);
		}
		#endregion

		//-------------------------------------------------------------------------
		public bool ExportSelectedDrop()
		{
			Drop TheDrop = this.SelectedDrop;
			if (TheDrop == null) { return false; }
			return ExportDrop(TheDrop);
		}

		//-------------------------------------------------------------------------
		public bool ExportDrop(Drop drop)
		{
			SaveFileDialog SaveDlg = new SaveFileDialog();
			SaveDlg.Title = "Export Drop: " + drop.Name;
			SaveDlg.Filter = "Drop files (*.drop)|*.drop";
			// Characters that Windows forbids in file names (: \ / * " ? > < |) are stripped from
			// the drop name for the suggested file, so "News: Daily" becomes "News Daily.drop".
			SaveDlg.FileName = drop.Name.Replace(":", "").Replace("\\", "").Replace("/", "").Replace("*", "").Replace("\"", "").Replace("?", "").Replace(">", "").Replace("<", "").Replace("|", "") + ".drop";
			// Cancelling the dialog returns false, the same result as a failed export.
			if (SaveDlg.ShowDialog(this) == DialogResult.Cancel) { return false; }
			return ExportDrop(drop, SaveDlg.FileName);
		}

		//-------------------------------------------------------------------------
		public bool ExportDrop(Drop drop, string destFile)
		{
			try {
				XmlDocument DocIn = new XmlDocument();
				// The drop's XML is reparsed into a new document and saved. Any exception is shown
				// to the user and returns false.
				DocIn.LoadXml(drop.DropNode.OuterXml);
				DocIn.Save(destFile);
				return true;
			} catch (Exception oEx) {
				MessageBox.Show(this, oEx.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		//-------------------------------------------------------------------------
		public bool ExportSelectedBlogDrops()
		{
			// With no selected blog, or a blog without drops, the result is false. Each drop gets
			// its own save dialog, and the loop continues after a cancel or failure. The result is
			// true only if every export succeeds: with three drops and the second cancelled, the
			// first and third are still written, but false is returned.
			Blog blog = this.SelectedBlog; if (blog == null) { return false; }
			if (blog.Drops.Count == 0) { return false; }
			DropList drops = blog.Drops;
			bool bolAnyFailed = false;
			for (int i = 0; i < drops.Count; i++) {
				Drop d = drops[i]; if (!ExportDrop(d)) { bolAnyFailed = true; };
			}
			return !bolAnyFailed;
		}

		#region 'progress bar'
		//------------------------------------------------------
		public short Progress {
			get { return progress; }
			// The setter runs SetProgress on the form's thread through Invoke, while the getter
			// reads the field directly.
			set {
				Delegate SetDel = this.SetProgress_Delegate;
				this.Invoke(SetDel, new object[] {value});
			}
		}

		//------------------------------------------------------
		public void SetProgress(short p)
		{
			// The value is stored, shown as status text and copied to the publish queue, so both
			// views show the same progress.
			this.progress = p;
			this.StatusProgressBar.Text = p.ToString();
			App.PublishQueue.Progress = p;
		}
		
		private Delegate SetProgress_Delegate {
			get {
				return Delegate.CreateDelegate(typeof(__SetProgress_Delegate), this, "SetProgress");
			}
		}
		//------------------------------------------------------
		private void PaintStatusProgressBar(System.Windows.Forms.StatusBarDrawItemEventArgs sbdevent)
		{
			Graphics grf = sbdevent.Graphics;
			// The bar is 12 pixels high and `progress` pixels wide, drawn from 5 pixels past the
			// first panel. A progress of 50 draws a 50-pixel bar, with no scaling to the panel's
			// width.
			grf.FillRectangle(ProgressPen.Brush, sbStatusBar.Panels[0].Width + 5, 6, this.progress, 12);
		}
		#endregion

		//------------------------------------------------------
		public void SynchronizeBlog(Blog blog)
		{
			if (blog == null) { return; }

			// to get progress updates, we'll need to create wee event handlers for the blog's drops
			Drop.DropEventHandler DropSyncFxStarted = new Drop.DropEventHandler(this.Blog_DropSynchronizeStarted);
			// The three handlers relay drop synchronize start, progress and stop events from this
			// blog to the form. They are attached only for this call.
			blog.DropSynchronizeStarted += DropSyncFxStarted;

			StatusUpdateEventHandler DropSyncFxProgress = new StatusUpdateEventHandler(this.Blog_DropSynchronizeProgress);
			blog.DropSynchronizeProgress += DropSyncFxProgress;

			Drop.DropEventHandler DropSyncFxStopped = new Drop.DropEventHandler(this.Blog_DropSynchronizeStopped);
			blog.DropSynchronizeStopped += DropSyncFxStopped;
			
			blog.Synchronize();

			// and then we remove the wee event handlers so they dont stick around
			blog.DropSynchronizeStarted -= DropSyncFxStarted;
			blog.DropSynchronizeProgress -= DropSyncFxProgress; 
			blog.DropSynchronizeStopped -= DropSyncFxStopped;

			// Every open BlogBrowser tab showing this blog resets its article list; unlike drop
			// removal, there is no break after the first match.
			for (int i = 0; i < this.DocList.TabPages.Count; i++) {
				if (this.DocList.TabPages[i].Control.GetType() == typeof(BlogBrowser) && ((BlogBrowser)this.DocList.TabPages[i].Control).Blog == blog) {
					((BlogBrowser)this.DocList.TabPages[i].Control).ResetArticleList();
				}
			}
		}

		//-------------------------------------------------------------------------
		private void PublishQueue_StartingQueueItem(object sender, PublishQueue.QueueEventArgs e)
		{
			PublishQueueItem TheItem = e.Item;
			// RunningQueueItem is recorded for every starting item, including items that get no
			// wiring below.
			RunningQueueItem = TheItem;
			// Only Drop Publish, Blog Publish and Article Post or EditPost items are wired, with
			// Post and EditPost sharing one handler. Every other class and action pair is left
			// unwired.
			switch (TheItem.Class) {
				case QueueItemClass.Drop:
					switch (TheItem.Action) {
						case QueueItemAction.Publish:
							WireDropPublishBlog(TheItem);
							break;
						default: break;
					}
					break;
				case QueueItemClass.Blog:
					switch (TheItem.Action) {
						case QueueItemAction.Publish:
							WireBlogPublishBlog(TheItem);
							break;
						default: break;
					}
					break;
				case QueueItemClass.Article:
					switch (TheItem.Action) {
						case QueueItemAction.Post:      WireArticlePostArticle(TheItem); break;
						case QueueItemAction.EditPost:  WireArticlePostArticle(TheItem); break;
						default: break;
					}
					break;
				default: break;
			}
		}
	}
}
