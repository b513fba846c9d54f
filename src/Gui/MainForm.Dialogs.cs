/*
 * Implements the main form's menu and toolbar commands: toggling the toolbar, saving and creating
 * blogs and articles, importing and exporting content, and showing the dialogs and editors for
 * blogs, feeds, newsgroups, drops, templates and scripts. Save and article commands act on the
 * blog of the selected browser tab, and otherwise on the blog selected in the tree, reached
 * through ShowSelectLoadedBlogs. Long operations set CurrentStatus first and call RevertStatus
 * with the same status on each exit path. Template and script editors are kept per drop Id in
 * OpenedTemplateEditors and OpenedScriptEditors, so a second request brings the existing window
 * forward.
 */
using Galvirel.Applications.BlogObjects.Publishing.WinForms;
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Net.Sockets;
using System.Diagnostics;

using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.Rss;

using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Dialogs;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls;

using MiscUtil = Galvirel.MiscUtil;
namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui
{
	/// <summary>
	/// The PowerBlog main form.
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
		#region Methods

		public void ToggleToolbarCaptions()
		{
			Crownwood.Magic.Menus.MenuCommand menu;
			// The menu item is looked up by its display captions, mnemonic ampersands included, so
			// renaming a menu caption breaks this lookup.
			menu = MainMenu.MenuCommands["&View"].MenuCommands["T&oolbar"].MenuCommands["Show &Captions"];
			menu.Checked = !menu.Checked;
			// Captions are copied from each button's tooltip text, so a button with no tooltip
			// stays blank even when captions are on.
			for (int i=0;i<MainToolbar.Buttons.Count;i++)
			{
				if (menu.Checked)
					MainToolbar.Buttons[i].Text = MainToolbar.Buttons[i].ToolTipText;
				else
					MainToolbar.Buttons[i].Text = "";
			}
			// Button text changes the toolbar's height, so it is resized before the choice is
			// stored in the user view settings.
			SizeMainToolbar();
			App.UserViewSettings.DisplayMainToolbarCaptions = menu.Checked;
		}

		public void ToggleShowToolbar()
		{
			MainToolbar.Visible = !MainToolbar.Visible;
			Crownwood.Magic.Menus.MenuCommand menu;
			menu = MainMenu.MenuCommands["&View"].MenuCommands["T&oolbar"].MenuCommands["Show &Toolbar"];
			// The check mark follows the toolbar's new visibility rather than flipping on its own,
			// so the two cannot drift apart.
			menu.Checked = MainToolbar.Visible;
			SizeMainToolbar();
			App.UserViewSettings.DisplayMainToolbar = menu.Checked;
			UpdateView();
		}

		#region Public blog/article methods

		public Blog ShowSelectLoadedBlogs()
		{
			// Returns the tree-selected blog, opened through OpenBlog, only when no blog browser
			// tab is selected; otherwise returns null. The save and save-as overloads call it when
			// there is no browser tab, so a null here makes them return false.
			if (SelectedBlog != null && SelectedBlogBrowser == null)
			{
				return this.OpenBlog(SelectedBlog);
			}
			return null;
		}

		/// <summary>
		/// Navigates articles in the current blogbrowser.
		/// </summary>
		public void NavDown()
		{
			if (SelectedBlogBrowser!=null)
			{
				SelectedBlogBrowser.SelectNextArticle();
			}
		}

		/// <summary>
		/// Navigates articles in the current blogbrowser.
		/// </summary>
		public void NavUp()
		{
			if (SelectedBlogBrowser!=null)
			{
				SelectedBlogBrowser.SelectPreviousArticle();
			}
		}

		/// <summary>
		/// Saves the specified blog.
		/// </summary>
		/// <param name="blog"></param>
		/// <returns></returns>
		public bool SaveBlog(Blog blog)
		{
			// Returns whatever Blog.Save reports; the parameterless overload routes the current or
			// tree-selected blog here.
			return blog.Save();
		}

		/// <summary>
		/// Saves the current or selected blog.
		/// </summary>
		public bool SaveBlog()
		{
			if (this.SelectedBlogBrowser != null)
				return SaveBlog(this.SelectedBlogBrowser.Blog);
			else
			{
				Blog blog;

				blog = this.ShowSelectLoadedBlogs();
				if (blog != null)
					return this.SaveBlog(blog);
			}
			return false;
		}

		/// <summary>
		/// Saves the specified blog and changes its filename.
		/// </summary>
		/// <param name="blog"></param>
		/// <param name="filepath"></param>
		/// <returns></returns>
		public bool SaveBlogAs(Blog blog, string filepath)
		{
			return blog.SaveAs(filepath);
		}
		
		/// <summary>
		/// Saves the specified blog and changes its filename.
		/// </summary>
		/// <param name="blog"></param>
		/// <returns></returns>
		public bool SaveBlogAs(Blog blog)
		{
			// Clears the source path so that Save has no file to write to. If Save reports
			// failure, the old path is put back, so a failed save-as leaves the blog pointing at
			// its previous file.
			string oldsource = blog.SourceFile;
			blog.SourceFile = "";
			bool temp = blog.Save();
			if (!temp)
				blog.SourceFile = oldsource;
			return temp;
		}
		
		/// <summary>
		/// Saves the current or selected blog and changes its filename.
		/// </summary>
		public bool SaveBlogAs(string filepath)
		{
			if (this.SelectedBlogBrowser != null)
				return this.SaveBlogAs(this.SelectedBlogBrowser.Blog, filepath);
			else
			{
				Blog blog;
				blog = this.ShowSelectLoadedBlogs();
				if (blog != null)
					return this.SaveBlogAs(blog, filepath);
			}
			return false;
		}
		
		/// <summary>
		/// Saves the current or selected blog and changes its filename.
		/// </summary>
		public bool SaveBlogAs()
		{
			if (this.SelectedBlogBrowser != null)
				return this.SaveBlogAs(this.SelectedBlogBrowser.Blog);
			else
			{
				Blog blog;
				blog = this.ShowSelectLoadedBlogs();
				if (blog != null)
					return this.SaveBlogAs(blog);
			}
			return false;
		}
		
		/// <summary>
		/// Starts an article in the current blog.
		/// </summary>
		public bool StartNewArticle()
		{
			try
			{
				Article art;
				// The article comes from the open browser when there is one, else straight from
				// the tree-selected blog; if neither exists the call throws and the catch below
				// shows the error and returns false.
				if (this.SelectedBlogBrowser != null)
				{
					art = this.SelectedBlogBrowser.CreateArticle();
				}
				else
				{
					art = this.SelectedBlog.CreateArticle();
				}
				// Marks the article as new in its settings, stored as the string form of true,
				// before the article is opened.
				art.Settings["new"] = true.ToString();
				this.OpenArticle(art);
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		/// <summary>
		/// Asks the user to save blogs, then closes them.
		/// </summary>
		/// <returns></returns>
		public bool QueryClearBlogs()
		{
			//check for dirty blogs
			if (UserConfig.AutoSaveBlogs)
			{	//autosave dirty blogs
				// With autosave on, every dirty blog is saved without asking, and the blogs are
				// then closed as in the prompting branch.
				for (int i=0;i<this.LoadedBlogs.Count;i++)
				{
					if (this.LoadedBlogs[i].Dirty)
					{
						this.LoadedBlogs[i].Save();
					}
				}
			}
			else
			{	//prompt user to save dirty blogs
				ArrayList dirty = new ArrayList();
				ArrayList dirtyList = new ArrayList();

				for (int i=0;i<this.LoadedBlogs.Count;i++)
				{
					if (this.LoadedBlogs[i].Dirty)
					{
						dirty.Add(this.LoadedBlogs[i]);
						dirtyList.Add("Blog: \"" + this.LoadedBlogs[i].Name + "\"");
					}
				}

				if (dirty.Count > 0)
				{
					SaveItemsDialog dlg = new SaveItemsDialog();
					dlg.Value = (string[])dirtyList.ToArray(typeof(string));
					// Cancelling the dialog returns false before any tab is closed or the loaded
					// list is cleared, so nothing is lost.
					if (dlg.ShowDialog() == DialogResult.Cancel || dlg.Cancel)
					{
						return false;
					}

					for (int i=0;i<dlg.SelectedIndices.Count;i++)
					{
						// SelectedIndices index into the dirty-blog list shown in the dialog.
						((Blog)dirty[dlg.SelectedIndices[i]]).Save();
					}
				}
			}
			// Only tabs hosting a BlogBrowser whose blog is in LoadedBlogs are closed; other tab
			// types stay open.
			for (int i=0;i<DocList.TabPages.Count;i++)
			{
				if (DocList.TabPages[i].Control.GetType() == typeof(BlogBrowser))
				{
					BlogBrowser browser;

					browser = (BlogBrowser)DocList.TabPages[i].Control;
					for (int j=0;j<this.LoadedBlogs.Count;j++)
					{
						if (browser.Blog == this.LoadedBlogs[j])
						{
							//close doc
							this.CloseDocListPage(i);
							// Closing a page shifts the later tabs down, so the scan goes on
							// from the same index.
							i--;
							break;
						}
					}
				}
			}
			// The list is emptied only after the matching tabs are closed, since the scan above
			// compares each browser against this list.
			this.LoadedBlogs.Clear();
			return true;
		}

		public void StartNewBlog()
		{

			// A false from QueryClearBlogs means the user cancelled saving, so no new blog is
			// started.
			if (!QueryClearBlogs())
				return;
			this.ShowNewBlogDialog();
		}

		#endregion

		#region Methods to show dialogs

		public bool ShowAddWebSiteDialog()
		{
			UrlDialog diag = new UrlDialog();

			diag.Text = "Enter the URL of the web site to add.";
			if (diag.ShowDialog(this) == DialogResult.Cancel)
			{
				return false;
			}
			// The bare scheme or an empty entry counts as no input and returns false without
			// adding anything.
			if (diag.Url.Trim() == "http://" || diag.Url.Trim() == "")
				return false;

			string url = diag.Url;

			return AddWebSite(url);
		}

		public bool ShowAddRssDialog()
		{
			UrlDialog diag = new UrlDialog();

			diag.Text = "Enter the URL of the RSS feed to add.";
			if (diag.ShowDialog(this) == DialogResult.Cancel)
			{
				return false;
			}
			if (diag.Url.Trim() == "http://" || diag.Url.Trim() == "")
				return false;

			string url = diag.Url;

			Blog blog = null;

			try
			{
				// Any exception from opening the feed is logged as a warning and shown; the result
				// is true only if a blog came back.
				blog = OpenRssBlog(url, true, true);
			}
			catch (Exception ex)
			{
				Log(ex.Message, Util.LogLevel.BASIC, Util.LogEventSeverity.Warning);
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			if (blog != null)
				return true;
			else
				return false;
		}

		public bool ShowAddNewsgroupDialog()
		{
			UrlDialog diag = new UrlDialog();
			// The field is pre-filled with the news scheme, and the check below treats that bare
			// prefix or an empty entry as no input.
			diag.Url = "news://";

			diag.Text = "Enter the URL of the newsgroup to add.";
			if (diag.ShowDialog(this) == DialogResult.Cancel)
			{
				return false;
			}
			if (diag.Url.Trim() == "news://" || diag.Url.Trim() == "")
				return false;

			string url = diag.Url;
			Uri uri = new Uri("news://news.example/blog.discussion");

			try
			{
				uri = NewsgroupUri(url);
				string host = uri.Host;
				int port = uri.Port;
				// The group name is the URL path with every slash removed, so a path of one
				// segment yields the group name unchanged.
				string group = uri.AbsolutePath.Replace("/", "");
				// All three parts must be present for the newsgroup to be opened; a missing host
				// or group gets the format hint instead of an error.
				if (host != "" && port > 0 && group != "")
				{
					OpenNntpBlog(url, true, true);
					return true;
				}
				else
				{
					MessageBox.Show(this, "An NNTP URL should look like this:\r\nnews://news.host.com/news.group", "Invalid URL", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		/// <summary>
		/// Shows the Add a blog dialog.
		/// </summary>
		/// <returns></returns>
		public bool ShowAddBlogDialog()
		{
			try
			{
				NewOrOpenBlogDialog diag = new NewOrOpenBlogDialog();
				if (diag.ShowDialog(this) == DialogResult.Cancel || diag.Cancel)
					return false;

				// The dialog's choice is compared as an integer against the NewBlog option; any
				// other value goes to the open-file dialog.
				if ((int)diag.Value == (int)NewOrOpenBlogDialog.OpenBlogOption.NewBlog)
					return this.ShowNewBlogDialog();
				else
					return this.ShowOpenBlogDialog();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message);
				return false;
			}
		}

		public bool ShowImportBlogArticlesDialog()
		{
			// Importing needs a target, so with no tree-selected blog nothing is asked and false
			// is returned.
			if (this.SelectedBlog == null)
				return false;
			if (MessageBox.Show(this,
				"Import articles into selected blog (\"" + this.SelectedBlog.Name + "\" [" + SelectedBlog.Id + "])?",
				"Import articles to blog?",
				MessageBoxButtons.OKCancel,
				MessageBoxIcon.Question) == DialogResult.Cancel)
			{
				return false;
			}
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Blog archives (*.blog)|*.blog|Article files (*.ba)|*.ba|HTML files (*.htm, *.html)|*.htm;*.html";
			dlg.Multiselect = true;
			if (dlg.ShowDialog(this) == DialogResult.Cancel)
			{
				return false;
			}

			try
			{
				System.Xml.XmlDocument temp;
				System.Xml.XmlNode node;
				Blog tempblog;

				foreach (string file in dlg.FileNames)
				{
					// FilterIndex is 1-based and chosen once in the dialog, so every selected file
					// goes through the same importer. For example, choosing the article filter
					// gives 2, and each file is loaded as XML and its root article node imported.
					switch (dlg.FilterIndex)
					{
						case 1:	//.blog
							tempblog = new Blog(file);
							// Articles whose Id already exists in the target get a new Id rather
							// than replacing the existing ones.
							SelectedBlog.ImportArticles(true, Blog.ImportDuplicateIdOption.CreateNewId, tempblog);
							break;
						case 2: // .ba
							tempblog = new Blog();
							temp = new System.Xml.XmlDocument();
							// Clearing the resolver stops the XML loader from fetching external
							// resources referenced by the file.
							temp.XmlResolver = null;
							temp.Load(file);
							node = temp.SelectSingleNode("/article");
							this.SelectedBlog.ImportArticles(true, Blog.ImportDuplicateIdOption.CreateNewId, node);
							break;
						case 3:	// html file
							System.IO.FileInfo info = new System.IO.FileInfo(file);
							Article art = SelectedBlog.CreateArticle();
							// The HTML article takes the file's creation time as its date, its
							// page title as title and the body's inner HTML as body, read through
							// a browser control that loads the file.
							art.CreateDateString = MiscUtil.DateToRFC822String(info.CreationTime, true);
							Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.WebBrowser webb = new Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.WebBrowser();
							webb.Navigate(file, true);
							art.Title = webb.Title;
							art.Body = ((mshtml.DispHTMLDocument)webb.Document).body.innerHTML;
							break;
						default:
							break;
					}
				}
			}
			catch (Exception ex)
			{
				// An exception stops the loop, so files handled before the failing one stay
				// imported while later ones are skipped, and false is returned.
				MessageBox.Show(this, ex.Message, "Error during import", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			MessageBox.Show(this, "Import complete.", "Import complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
			// The target blog is saved only when the application's autosave setting is on;
			// otherwise the imported articles stay unsaved.
			if (App.AutoSaveBlogs)
			{
				this.SelectedBlog.Save();
			}
			return true;
		}

		public bool ShowImportDropDialog()
		{
			return ShowImportDropDialog("");
		}
		public bool ShowImportDropDialog(string dropFile)
		{
			// No file argument means the user picks the file here, and the import dialog then
			// defaults to importing into a blog; a given file defaults to importing into the
			// application's drop folder.
			bool dropIsNew = (dropFile == "");
			if (dropFile == "" || !System.IO.File.Exists(dropFile))
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = "Drop files (*.drop)|*.drop;*.plop";
				if (dlg.ShowDialog(this) == DialogResult.Cancel)
					return false;
				dropFile = dlg.FileName;
			}
			if (System.IO.File.Exists(dropFile))
			{
				// A file with the alternative extension is first run through an external converter
				// process that is awaited to completion. The path then gets its extension swapped,
				// so a file named "site.plop" is read as "site.drop" next to it.
				if (MiscUtil.GetFileExtension(dropFile, false).ToLower() == ".plop")
				{
					//decompile
					System.Diagnostics.Process proc;
					proc = System.Diagnostics.Process.Start("Plop2Drop.exe", "-v \"" + dropFile + "\"");
					proc.WaitForExit();
					proc.Close();
					dropFile = dropFile.Substring(0, dropFile.Length - MiscUtil.GetFileExtension(dropFile, false).Length) + ".drop";
				}
				DropImportMethodDialog dlg = new DropImportMethodDialog();
				dlg.Blogs = this.LoadedBlogs;
				if (dropIsNew)
					dlg.SelectedDropMethod = DropImportMethodDialog.ImportDropMethod.ToBlog;
				else
					dlg.SelectedDropMethod = DropImportMethodDialog.ImportDropMethod.ToPB;
				if (dlg.ShowDialog(this) == DialogResult.Cancel)
					return false;
				switch (dlg.SelectedDropMethod)
				{
					case DropImportMethodDialog.ImportDropMethod.ToBlog:
						Blog blog = dlg.SelectedBlog;
						XmlDocument temp = new XmlDocument();
						temp.XmlResolver = null;
						temp.Load(dropFile);
						// The root drop node is handed to the chosen blog, and the tree is
						// refreshed so the new drop shows up.
						blog.ImportDrop(temp.SelectSingleNode("/drop"));
						this.BlogTree.UpdateTree();
						return true;
					case DropImportMethodDialog.ImportDropMethod.ToPB:
						// The drop is copied into the "Scripted Drops" folder under the
						// application directory, which is created if missing; an existing file of
						// the same name is overwritten only after the user agrees.
						string plopdir = App.AppDir + "\\Scripted Drops";
						string file = plopdir + "\\" + MiscUtil.GetFileName(dropFile);
						MiscUtil.CreatePath(plopdir);
						if (System.IO.File.Exists(file))
						{
							if (MessageBox.Show(this,
								"A drop file with that name has already been imported. Do you wish to overwrite?",
								"Overwrite?",
								MessageBoxButtons.OKCancel,
								MessageBoxIcon.Warning) == DialogResult.Cancel)
								return false;
						}
						System.IO.File.Copy(dropFile, file, true);
						MessageBox.Show(this, 
							"Drop imported.",
							"Import Successful",
							MessageBoxButtons.OK,
							MessageBoxIcon.Information);
						return true;
					default:
						break;
				}
			}
			return false;
		}

		public bool ShowExportRSSDialog()
		{
			if (SelectedBlog == null)
				return false;
			TempStatusText = "Generating RSS...";
			RssDocument rd;
			// The RSS document is built before the save dialog appears, so cancelling there
			// discards the generated document.
			rd = SelectedBlog.ToRss();
			TempStatusText = "RSS generated";
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "RSS files (*.rss)|*.rss|XML files (*.xml)|*.xml|All files (*.*)|*.*";
			dlg.OverwritePrompt = true;
			if (dlg.ShowDialog(this) == DialogResult.Cancel)
				return false;
			XmlDocument xd = rd.XmlDocument;
			xd.Save(dlg.FileName);
			MessageBox.Show(this, "Blog export to RSS 2.0 document successful.", "Export Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
			return true;
		}

		public bool ShowOptionsDialog()
		{
			OptionsDialog dlg = new OptionsDialog();
			// The result only reports whether the options dialog was confirmed; applying the
			// settings is left to the dialog.
			if (dlg.ShowDialog() == DialogResult.Cancel)
				return false;
			return true;
		}

		public bool ShowCredentialsDialog(CredentialsRequestedEventArgs e)
		{
			// A request that is already cancelled shows no dialog and returns true at once.
			if (e.Cancel)
				return true;
			Login login = new Login();
			login.Username = e.LoginId;
			login.Password = e.Password;
			if (e.Message.Trim() != "")
				login.Message = e.Message;
			if (login.ShowDialog(this) == DialogResult.Cancel)
			{
				e.Cancel = true;
			}
			else if (login.Save)
			{
				e.Drop.LoginId = login.Username;
				e.Drop.Password.DecodedValue = login.Password;
			}
			e.LoginId = login.Username;
			e.Password = login.Password;
			// Returns true when the user cancelled the login.
			return e.Cancel;
		}
		public bool ShowNewBlogDialog()
		{
			try
			{
				if (CurrentStatus != StatusType.OpeningBlog)
				{
					CurrentStatus = StatusType.OpeningBlog;
				}
				Blog blog = new Blog();
				bool isnew = false;

				// Draws names from the form's counter until one matches no loaded blog. Since the
				// counter is pre-incremented and persists between calls, with it at 0 and
				// "Untitled Blog 1" loaded, the loop tries 1, finds a clash, and settles on
				// "Untitled Blog 2".
				while (!isnew)
				{
					bool iscol = false;
					blog.Name = "Untitled Blog " + ++iBlogEnumerator;
					for (int i=0;i<LoadedBlogs.Count;i++)
					{
						if (LoadedBlogs[i].Name == blog.Name)
						{
							iscol = true;
							break;
						}
					}
					if (!iscol)
						isnew = true;
				}

				// Cancelling the description dialog drops the new blog before it is loaded and
				// reverts the status.
				if (!ShowBlogDescriptionDialog(blog))
				{
					this.RevertStatus(StatusType.OpeningBlog);
					return false;
				}
				blog = LoadBlog(blog, false);
				if (UserConfig.AutoSaveBlogs)
					blog.Save();
				// After the blog is loaded and, with autosave on, saved, the user is offered to
				// add drops before the blog opens in a browser.
				ShowNewDropDialog(blog);
				OpenBlog(blog);
				this.RevertStatus(StatusType.OpeningBlog);

				return true;
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message);
				this.RevertStatus(StatusType.OpeningBlog);
				return false;
			}
		}

		public void StartOpenBlog()
		{
			if (!QueryClearBlogs())
				return;
			ShowOpenBlogDialog();
		}

		/// <summary>
		/// Attempts to show the open blog file dialog. If the user does not cancel, attempts to open
		/// the selected file.
		/// </summary>
		/// <returns>Whether the file was opened.</returns>
		public bool ShowOpenBlogDialog()
		{
			if (CurrentStatus != StatusType.OpeningBlog)
			{
				CurrentStatus = StatusType.OpeningBlog;
			}
			// Each exit path below calls RevertStatus with OpeningBlog to undo the status set
			// above.
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "Blog Archives (*.blog)|*.blog";
			if (ofd.ShowDialog() == DialogResult.Cancel)
			{
				RevertStatus(StatusType.OpeningBlog);
				return false;
			}
			if (!System.IO.File.Exists(ofd.FileName))
			{
				MessageBox.Show(this, "File " + ofd.FileName + " doesn't exist!", "File not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
				RevertStatus(StatusType.OpeningBlog);
				return false;
			}

			string ext = ofd.FileName.Substring(ofd.FileName.LastIndexOf("."));
			// The comparison ignores case, so ".BLOG" opens as ".blog" does.
			switch (ext.ToLower())
			{
				case ".blog":
					try
					{
						this.OpenBlog(ofd.FileName);
						RevertStatus(StatusType.OpeningBlog);
						return true;
					}
					catch (Exception ex)
					{
						string eMsg = ex.Message;
						MessageBox.Show(this, eMsg + "\r\n\r\n" + ofd.FileName, "Error while opening file", MessageBoxButtons.OK, MessageBoxIcon.Error);
						RevertStatus(StatusType.OpeningBlog);
						return false;
					}
				default:
					MessageBox.Show(this, "File type not recognized: " + ofd.FileName, "Not supported", MessageBoxButtons.OK, MessageBoxIcon.Error);
					RevertStatus(StatusType.OpeningBlog);
					return false;
			}
		}

		public bool ShowNewDropDialog(Blog blog)
		{
			if (blog == null)
				return false;
			if (CurrentStatus != StatusType.EditingDrop)
			{
				CurrentStatus = StatusType.EditingDrop;
			}
			AddDropDialog dlg;
			dlg = new AddDropDialog();
			// Every drop type picked in the dialog is added in turn; a cancelled dialog adds
			// nothing.
			if (dlg.ShowDialog(this) != DialogResult.Cancel)
			{
				foreach (DropTypeDescriptor desc in dlg.Values)
				{
					bool isCustomScripted = false;
					// A usage name counts as custom-scripted only if it starts with the prefix and
					// its colon and has at least one more character. That rest is a drop file
					// path, so "CustomScriptedDrop:a.drop" loads "a.drop" and imports its drop
					// node.
					if (desc.UsageName.Length > ("CustomScriptedDrop".Length + 1))
					{
						if (desc.UsageName.Substring(0, ("CustomScriptedDrop".Length + 1)) == "CustomScriptedDrop:")
						{
							isCustomScripted = true;
						}
					}
					if (!isCustomScripted)
					{
						Drop drop = blog.CreateDrop(desc.Type.Name);
						ShowDropDescriptionDialog(drop);
						UpdateBlogTree();
						if (drop.UsesConfigUI)
						{
							try
							{
								// The editor handlers are attached only while the configuration UI
								// is open, so the drop can open the script and template editors
								// from inside it.
								drop.ShowScriptEditor += new DescribedEventHandler(Drop_ShowScriptEditor);
								drop.ShowTemplateEditor += new DescribedEventHandler(Drop_ShowTemplateEditor);
								bool cancel = false;
								DialogResult result = drop.ShowConfigUI(true, this);
								if (result == DialogResult.Cancel)
								{
									cancel = true;
								}
								drop.ShowScriptEditor -= new DescribedEventHandler(Drop_ShowScriptEditor);
								drop.ShowTemplateEditor -= new DescribedEventHandler(Drop_ShowTemplateEditor);
								// Cancelling the configuration UI removes the drop just created,
								// so a half-configured drop is not left in the blog.
								if (cancel)
								{
									blog.RemoveDrop(drop);
								}
								UpdateBlogTree();
							}
							catch (Exception ex)
							{
								MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
					}
					else
					{
						string path = desc.UsageName.Substring("CustomScriptedDrop".Length + 1);
						XmlDocument temp = new XmlDocument();
						temp.XmlResolver = null;
						temp.Load(path);
						XmlNode node = temp.SelectSingleNode("drop");
						blog.ImportDrop(node);
					}
				}
			}
			RevertStatus(StatusType.EditingDrop);
			// Returns false on every path, so callers cannot tell from the result whether any drop
			// was added.
			return false;
		}

		public TemplateEditor ShowTemplateEditor(Drop drop)
		{
			// A non-null entry for the drop's Id is an existing editor, which is shown and brought
			// to the front instead of opening a second one; a new editor is added to the table
			// only when there is no entry.
			if (this.OpenedTemplateEditors[drop.Id] != null)
			{
				TemplateEditor editor;

				editor = (TemplateEditor)this.OpenedTemplateEditors[drop.Id];
				editor.Show();
				editor.Activate();

				return editor;
			}
			else
			{
				TemplateEditor editor = new TemplateEditor();
				editor.Closed += new EventHandler(TemplateEditor_Closed);
				editor.Saved += new EventHandler(TemplateEditor_Saved);
				editor.OwnerDrop = drop;

				this.OpenedTemplateEditors.Add(drop.Id, editor);
				editor.Show();
				editor.Activate();

				return editor;
			}
		}

		/// <summary>
		/// Show a template editor acording to the active node in this.BlogTree.
		/// </summary>
		public TemplateEditor ShowTemplateEditor(TreeNode node)
		{
			// Cases go from most to least specific in the tree: a template node under a templates
			// node under a drop, a templates node under a drop, a drop node, then a blog node,
			// which uses its default drop. The && chain stops early, so node.Parent.Parent is read
			// only after the parent checks pass.
			if (this.BlogTree.IsTemplateNode(node) && this.BlogTree.IsTemplatesNode(node.Parent) && this.BlogTree.IsDropNode(node.Parent.Parent))
			{
				Drop drop;
				drop = this.BlogTree.DropFromNode(node);
				if (drop != null)
				{
					TemplateEditor te;
					te = this.ShowTemplateEditor(drop);
					if (te != null)
						te.CurrentTemplate = this.BlogTree.TemplateFromNode(node);
					return te;
				}
			}
			else if (this.BlogTree.IsTemplatesNode(node) && this.BlogTree.IsDropNode(node.Parent))
			{
				Drop drop;
				drop = this.BlogTree.DropFromNode(node);
				if (drop != null)
				{
					TemplateEditor te;
					te = this.ShowTemplateEditor(drop);
					return te;
				}
			}
			else if (this.BlogTree.IsDropNode(node))
			{
				Drop drop;
				drop = this.BlogTree.DropFromNode(node);
				if (drop != null)
				{
					TemplateEditor te;
					te = this.ShowTemplateEditor(drop);
					return te;
				}
			}
			else if (this.BlogTree.IsBlogNode(node))
			{
				Drop drop;
				drop = this.BlogTree.BlogFromNode(node).DefaultDrop;
				if (drop != null)
				{
					TemplateEditor te;
					te = this.ShowTemplateEditor(drop);
					return te;
				}
			}
			return null;
		}

		public ScriptEditor ShowScriptEditor(Drop drop)
		{
			// Same reuse rule as the template editor, keyed by drop Id in the separate script
			// editor table.
			if (this.OpenedScriptEditors[drop.Id] != null)
			{
				ScriptEditor editor;

				editor = (ScriptEditor)this.OpenedScriptEditors[drop.Id];
				editor.Show();
				editor.Activate();

				return editor;
			}
			else
			{
				ScriptEditor editor;
				
				editor = new ScriptEditor();
				editor.Closed += new EventHandler(ScriptEditor_Closed);
				editor.Saved += new EventHandler(ScriptEditor_Saved);
				editor.OwnerDrop = drop;

				this.OpenedScriptEditors.Add(drop.Id, editor);
				editor.Show();
				editor.Activate();

				return editor;
			}
		}

		/// <summary>
		/// Show a script editor acording to the active node in this.BlogTree.
		/// </summary>
		public ScriptEditor ShowScriptEditor(TreeNode node)
		{
			// Mirrors the template version: script node, scripts node, drop node, then a blog's
			// default drop, with a script selected only in the first case.
			if (this.BlogTree.IsScriptNode(node) && this.BlogTree.IsScriptsNode(node.Parent) && this.BlogTree.IsDropNode(node.Parent.Parent))
			{
				Drop drop;
				drop = this.BlogTree.DropFromNode(node);
				if (drop != null)
				{
					ScriptEditor se;
					se = this.ShowScriptEditor(drop);
					if (se != null)
						se.CurrentScript = this.BlogTree.ScriptFromNode(node);
					return se;
				}
			}
			else if (this.BlogTree.IsScriptsNode(node) && this.BlogTree.IsDropNode(node.Parent))
			{
				Drop drop;
				drop = this.BlogTree.DropFromNode(node);
				if (drop != null)
				{
					ScriptEditor se;
					se = this.ShowScriptEditor(drop);
					return se;
				}
			}
			else if (this.BlogTree.IsDropNode(node))
			{
				Drop drop;
				drop = this.BlogTree.DropFromNode(node);
				if (drop != null)
				{
					ScriptEditor se;
					se = this.ShowScriptEditor(drop);
					return se;
				}
			}
			else if (this.BlogTree.IsBlogNode(node))
			{
				Drop drop;
				drop = this.BlogTree.BlogFromNode(node).DefaultDrop;
				if (drop != null)
				{
					ScriptEditor se;
					se = this.ShowScriptEditor(drop);
					return se;
				}
			}
			return null;
		}
		#endregion
		#endregion

		#region Events
		private void BlogBrowser_SelectedArticleChanged(object sender, Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.BlogBrowser.BlogBrowserArticleChangedEventArgs e)
		{
			// The status bar shows the article's blog name and title joined by a colon, then the
			// view is refreshed.
			CurrentStatus = StatusType.BrowsingArticles;
			TempStatusText = e.SelectedArticle.OwnerBlog.Name + ": " + e.SelectedArticle.Title;
			UpdateView();
		}
		#endregion
	}
}
