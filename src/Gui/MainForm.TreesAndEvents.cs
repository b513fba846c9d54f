/*
 * Runs the main window's closing, its document tabs, menu lookup by caption, the web site and blog
 * trees, drop configuration, and the routing of drop, blog and RSS events into the log, status
 * text and progress bar. The tab pages of DocList are shared throughout: closing the window,
 * removing a blog and closing a tab all go through CloseDocListPage, which unloads the page's
 * control and reverts the status once no tabs remain. Long operations set CurrentStatus in their
 * started handler. Their progress and completion handlers act only while CurrentStatus still has
 * that value. Log and progress updates go through this.Invoke, which runs them synchronously on
 * the form's thread.
 */
namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui
{
	using System;
	using System.Windows.Forms;
	using Microsoft.Win32;
	using Galvirel.Applications;
	using Galvirel.Applications.BlogObjects;
	using Galvirel.Applications.BlogObjects.Collections;
	using Galvirel.Applications.BlogObjects.Publishing;
	using Crownwood.Magic.Controls;
	using Crownwood.Magic.Menus;
	using Crownwood.Magic.Collections;
	using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2;
	using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls;
	using System.Collections;
	using Galvirel.Applications.BlogObjects.Utilities;
	using Xml=System.Xml;
	using Util=Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Util;
	using ArticleFilter=Galvirel.Applications.BlogObjects.Utilities.ArticleFilter;



	public partial class MainForm : System.Windows.Forms.Form
	{
		#region Public Methods
		/// <summary>
		/// Closing is cancelled while any editor window exists: the first one is restored and
		/// focused instead. Otherwise running work is stopped, every tab is closed, defaults are
		/// saved, and QueryClearBlogs can still cancel. Window geometry is stored only when closing
		/// goes ahead.
		/// </summary>
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Any exception while bringing the editor forward is swallowed, and e.Cancel keeps
			// whatever value it had reached.
			try
			{
				if (App.EditorWindows.Count>0)
				{
					App.EditorWindows[0].Show();
					if (App.EditorWindows[0].WindowState==FormWindowState.Minimized)
					{
						App.EditorWindows[0].WindowState=FormWindowState.Normal;
					}
					App.EditorWindows[0].Focus();
					e.Cancel=true;
				}
			}
			catch {}
			if (e.Cancel) return;
			// clean stuff up
			try
			{
				// Reuses the toolbar's Stop button handler so that closing stops work the same way
				// that button does.
				MainToolbar_ButtonClick(MainToolbar,new ToolBarButtonClickEventArgs(this.tbuttonStop));
				// The repeated DoEvents calls let queued messages from the stop run before pages
				// are torn down below.
				System.Windows.Forms.Application.DoEvents();
				System.Windows.Forms.Application.DoEvents();
				System.Windows.Forms.Application.DoEvents();
				System.Windows.Forms.Application.DoEvents();
			}
			catch{}
			// CloseDocListPage removes page i, so the i-- keeps the index on the slot that just
			// moved down. With 3 pages, page 0 is closed three times and the loop ends with i back
			// at 0 and no pages.
			for (int i=0; i<DocList.TabPages.Count; i++)
			{
				Control c = DocList.TabPages[i].Control;
				Type ctype = c.GetType();
				// The exact type is compared, so a subclass of either browser is not stopped here.
				if (ctype == typeof(Controls.WebBrowser)) ((Controls.WebBrowser)c).Browser.Stop();
				if (ctype == typeof(Controls.BlogBrowser)) ((BlogBrowser)c).CancelLoad();
				DocList.SelectedIndex = i;
				CloseDocListPage(i);
				i--;
			}
			// Defaults are saved before QueryClearBlogs, so they are kept even if the user then
			// cancels closing.
			SaveUserDefaults();
			if (!QueryClearBlogs())
			{
				e.Cancel = true;
			}
			if (!e.Cancel)
			{
				// A minimized window falls through both branches, so the position and size saved
				// earlier are left as they were.
				if (this.WindowState == System.Windows.Forms.FormWindowState.Maximized)
				{
					ViewSettings.MainForm_Maximize=true;
				}
				else if (this.WindowState == System.Windows.Forms.FormWindowState.Normal)
				{
					ViewSettings.MainForm_Maximize = false;
					ViewSettings.MainForm_Left = this.Left;
					ViewSettings.MainForm_Top = this.Top;
					ViewSettings.MainForm_Width = this.Width;
					ViewSettings.MainForm_Height = this.Height;
				}
				// Removes any pages still present, from last to first, selecting each and pumping
				// messages before it is removed.
				for (int i = DocList.TabPages.Count-1; i>=0; i--)
				{
					DocList.SelectedTab =DocList.TabPages[i];
					System.Windows.Forms.Application.DoEvents();
					DocList.TabPages.Remove(DocList.SelectedTab);
				}
			}
		}

		private void DocList_ClosePressed(object sender, EventArgs e)
		{
			if (DocList.SelectedTab!=null)
			{
				// SelectedControl is cleared first so that it does not keep pointing at a control
				// that is about to be unloaded.
				if (DocList.SelectedTab.Control == this.SelectedControl) SelectedControl=null;
				CloseDocListPage(DocList.SelectedTab);
			}
		}
		public void CloseDocListPage(int pageIndex)
		{
			CloseDocListPage(DocList.TabPages[pageIndex]);
		}

		/// <summary>
		/// The tab is selected before its control is unloaded. For a blog browser whose blog is the
		/// one selected in the blog tree, that blog's node is selected again. When the last tab
		/// goes, the status set for that kind of page is reverted.
		/// </summary>
		public void CloseDocListPage(Crownwood.Magic.Controls.TabPage tb)
		{
			DocList.SelectedTab = tb;
			Control c = tb.Control;
			Type t = c.GetType();
			if (t==typeof(Controls.WebBrowser)) ((Controls.WebBrowser)c).Unload();
			if (t==typeof(BlogBrowser)) 
			{
				BlogBrowser bb = ((BlogBrowser)c);
				try
				{
					// Any exception from reading the tree selection is ignored, so the browser is
					// still unloaded.
					if  (this.BlogTree.BlogFromNode(this.BlogTree.SelectedNode)==bb.Blog) BlogTree.SelectBlogNode(bb.Blog);
				} 
				catch {}
				bb.Unload();
			}
			// The type in t was read before the control is detached, so the status revert below
			// still knows what kind of page this was.
			tb.Control=null;			
			DocList.TabPages.Remove(tb);
			CheckDocListVisibility();
			if (DocList.TabPages.Count==0) 
			{
				// revert the status to the way it was before.
				if (t == typeof(BlogBrowser)) RevertStatus(StatusType.BrowsingArticles);
				if (t == typeof(Controls.WebBrowser)) RevertStatus(StatusType.BrowsingWeb);
			}
			UpdateView();
		}

		private void LogMenuCopyAll_Click(object sender, System.EventArgs e)
		{
			// Each line ending becomes CRLF: every \r is dropped, then every \n becomes \r\n, so
			// "a\r\nb\nc" becomes "a\r\nb\r\nc". Passing true keeps the data on the clipboard
			// after the application exits.
			System.Windows.Forms.Clipboard.SetDataObject(txtLog.Text.Replace("\r","").Replace("\n","\r\n"),true);
		}

		private void LogMenuCopy_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Clipboard.SetDataObject(txtLog.SelectedText.Replace("\r","").Replace("\n","\r\n"),true);
		}

		/// <summary>
		/// Each of the four description-view buttons opens one of the add dialogs: blog, web site,
		/// RSS feed, newsgroup.
		/// </summary>
		private void ViewDescAddButton_Click(object sender, System.EventArgs e)
		{
			ShowAddBlogDialog();
		}

		private void ViewDescAddButton2_Click(object sender, System.EventArgs e)
		{
			ShowAddWebSiteDialog();
		}
		
		private void ViewDescAddButton3_Click(object sender, System.EventArgs e)
		{
			ShowAddRssDialog();
		}
		
		private void ViewDescAddButton4_Click(object sender, System.EventArgs e)
		{
			ShowAddNewsgroupDialog();
		}

		/// <summary>
		/// Walks a menu path from the top, looking up each name among the previous match's
		/// children, e.g. ("File", "Exit") finds Exit under File.
		/// </summary>
		private MenuCommand MenuCmdByName(params string[] NameTree)
		{
			MenuCommand Cmd=null;
			for (int i =0; i<NameTree.Length; i++)
			{
				Cmd=MenuCmdByName(Cmd,(string)NameTree.GetValue(i));
				// A missing level ends the walk, so the next name is not looked up from the top.
				if (Cmd==null) return null;
			}
			return Cmd;
		}

		/// <summary>
		/// Searches one menu level in three passes that get less strict: exact caption, then
		/// captions without mnemonic ampersands, then captions without any ampersand and with
		/// double spaces collapsed. The first match of the first pass that finds one is returned,
		/// or null.
		/// </summary>
		private MenuCommand MenuCmdByName(MenuCommand ParentCommand, string name)
		{
			MenuCommandCollection cmds;
			if (ParentCommand==null) cmds = MainMenu.MenuCommands;
			else cmds = ParentCommand.MenuCommands;

			MenuCommand cmd = null;
			for (int i =0; i<cmds.Count; i++)
			{
				if (cmds[i].Text==name) 
				{
					cmd=cmds[i];
					break;
				}
			}
			if (cmd==null)
			{
				for (int i =0; i<cmds.Count; i++)
				{
					// "&&" is parked as "*_" while single ampersands are removed, then restored as
					// one "&": "Save && &Close" becomes "Save *_ &Close", then "Save *_ Close",
					// then "Save & Close".
					if ((cmds[i].Text.Replace("&&","*_").Replace("&","").Replace("*_","&"))==(name.Replace("&&","*_").Replace("&","").Replace("*_","&")))
					{
						cmd=cmds[i];
						break;
					}
				}
			}
			if (cmd==null)
			{
				for (int i =0; i<cmds.Count; i++)
				{
					// Every ampersand is dropped and double spaces are collapsed, so "Save &&
					// Close" becomes "Save  Close" and then "Save Close".
					if ((cmds[i].Text.Replace("&","").Replace("  "," "))==(name.Replace("&","").Replace("  "," ")))
					{
						cmd=cmds[i];
						break;
					}
				}
			}
			return cmd;
		}
		
		#endregion

		#region Web Tree
		/// <summary>
		/// Nodes are matched to sites by position only. A node is added only for indices at or
		/// beyond the current node count, so 5 sites and 3 nodes add sites 3 and 4. Existing nodes
		/// are never renamed or removed.
		/// </summary>
		public void UpdateWebSiteTree()
		{
			ArrayList newSites = new ArrayList();
			for (int i=0; i<WebSites.Count; i++)
			{
				string url = WebSites[i];
				if (WebTree.Nodes.Count<=i)
				{
					// The collection's key is used as the node text and the value as its URL.
					TreeNode website = CreateWebSiteNode(WebSites[i],WebSites.GetKey(i));
					this.WebTree.Nodes.Add(website);
					newSites.Add(website);
				}
			}
		}
		
		/// <summary>
		/// The URL goes in Tag, and IMG_WEB as the image is what IsWebSiteNode tests for.
		/// </summary>
		public TreeNode CreateWebSiteNode(string url, string name)
		{
			TreeNode tn = new TreeNode(name,IMG_WEB,IMG_WEB);
			tn.Tag = url;
			return tn;
		}
		
		/// <summary>
		/// Image 64 is the closed folder. The "_FOLDER" suffix on the tag is what IsWebSiteFolder
		/// looks for.
		/// </summary>
		public TreeNode CreateWebSiteFolder(string name)
		{
			TreeNode tn = new TreeNode(name,64,64);
			tn.Tag = name + "_FOLDER";
			return tn;
		}
		#endregion
		#region blog tree
		public void UpdateBlogTree()
		{
            BlogTree.UpdateTree();
		}
		#endregion
		
		#region Drop configuration stuffs
		/// <summary>
		/// The editor-request events are hooked only while the configuration window is shown and
		/// are unhooked afterwards, so repeated calls do not pile up handlers on the drop.
		/// </summary>
		public void ShowDropConfigUI(Drop drop)
		{
			DescribedEventHandler scripteditor = new DescribedEventHandler(Drop_ShowScriptEditor);
			drop.ShowScriptEditor +=scripteditor;
			DescribedEventHandler templateeditor = new DescribedEventHandler(Drop_ShowTemplateEditor);
			drop.ShowTemplateEditor +=templateeditor;
			
			try 
			{
				drop.ShowConfigUI(true,(IWin32Window)this);
			}
			catch(Exception e)
			{
				// The message text of NotSupportedException is taken to mean that the drop has no
				// configuration window, and an information box is shown. Any other failure is
				// shown as an error.
				if (e.Message.IndexOf("Specified method")==0 && e.Message.IndexOf("not supported")>-1)
				{
					MessageBox.Show(this,"This drop type ("+drop.GetType().Name+") doesn't have a configuration window.","Cannot configure",MessageBoxButtons.OK,MessageBoxIcon.Information);
				} else 
				{
					MessageBox.Show(this,e.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
			drop.ShowTemplateEditor -= templateeditor;
			drop.ShowScriptEditor -= scripteditor;
		}

		/// <summary>
		/// Opens the drop's script editor. A non-empty Description picks the script with that name,
		/// and a failed lookup leaves the editor on whatever it showed.
		/// </summary>
		private void Drop_ShowScriptEditor(object sender, DescribedEventArgs e)
		{
			Drop d = (Drop) sender;
			ScriptEditor se = ShowScriptEditor(d);
			if (e.Description!="") 
			{
				try
				{
					se.CurrentScript = d.Scripts[e.Description];
				}
				catch{}
			}
		}

		/// <summary>
		/// Same as the script handler but for templates: a non-empty Description selects that
		/// template, and lookup errors are ignored.
		/// </summary>
		private void Drop_ShowTemplateEditor(object sender, DescribedEventArgs e)
		{
			Drop d = (Drop) sender;
			TemplateEditor te = ShowTemplateEditor(d);
			if (e.Description!="") 
			{
				try
				{
					te.CurrentTemplate = d.Templates[e.Description];
				}
				catch{}
			}
		}
		#endregion

		#region BlogTree events
		/// <summary>
		/// The checks are separate ifs, so a node that passes several tests triggers each of those
		/// actions. Drop and drop-templates nodes act only while collapsed, expanding the node
		/// before opening the window.
		/// </summary>
		private void BlogTree_DoubleClick(object sender, System.EventArgs e)
		{
			TreeNode tn = this.BlogTree.SelectedNode;
			if (this.BlogTree.IsBlogNode(tn))
			{
				OpenBlog(((Galvirel.Applications.BlogObjects.Blog)this.BlogTree.BlogFromNode(this.BlogTree.SelectedNode)));
			}
			if (this.BlogTree.IsDropNode(tn) && !tn.IsExpanded)
			{
				tn.Expand();
				Drop d = this.BlogTree.DropFromNode(tn);
				ShowDropConfigUI(d);
			}
			if (this.BlogTree.IsDropTemplatesNode(tn) && !tn.IsExpanded)
			{
				tn.Expand();
				ShowTemplateEditor(tn);
			}
			if (this.BlogTree.IsTemplateNode(tn))
			{
				ShowTemplateEditor(tn);
			}
			if (this.BlogTree.IsScriptsNode(tn))
			{
				tn.Expand();
				ShowScriptEditor(tn);
			}
			if (this.BlogTree.IsDropScriptNode(tn))
			{
				ShowScriptEditor(tn);
			}
		}

		private void mnuRemoveBlog_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The last 6 characters of the tag are cut off to get the LoadedBlogs key, so a
				// 10-character tag gives a 4-character key. A shorter tag, a null node or a
				// missing blog throws, and the catch ignores it.
				string Key = this.BlogTree.SelectedNode.Tag.ToString();
				Key = Key.Substring(0,Key.Length-6);
				Blog B = LoadedBlogs[Key];
				QueryRemoveBlog(B);
			}
			catch {}
		}

		/// <summary>
		/// Anything but Cancel on the confirmation proceeds. A dirty blog is saved automatically
		/// when AutoSaveBlogs is set. Otherwise the user chooses Yes to save, No to discard or
		/// Cancel to stop. Every tab browsing the blog is closed before it leaves LoadedBlogs and
		/// the tree is rebuilt.
		/// </summary>
		public void QueryRemoveBlog(Blog blog)
		{
			DialogResult res;
			res = MessageBox.Show(this,"Remove this blog from your list?","Remove blog?",MessageBoxButtons.OKCancel,MessageBoxIcon.Warning);
			if (res!=DialogResult.Cancel)
			{
				// if it's dirty, ask if the user wants to save or loose
				if (blog.Dirty==true)
				{
					if (Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.UserConfig.AutoSaveBlogs) blog.Save();
					else 
					{
						res = MessageBox.Show(this,"Save blog before removing it?","Save blog?",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
						if (res==DialogResult.Cancel) return;
						if (res==DialogResult.Yes) blog.Save();
					}
				}
				for (int i=0; i<DocList.TabPages.Count; i++)
				{
					if (DocList.TabPages[i].Control.GetType() == typeof(BlogBrowser) && ((BlogBrowser)DocList.TabPages[i].Control).Blog==blog)
					{
						// The page at i is gone after closing, so i-- rechecks the page that moved
						// into its slot.
						CloseDocListPage(i);
						i--;
					}
				}
				LoadedBlogs.Remove(blog);
				this.BlogTree.UpdateTree();
			}
		}

		private void BlogTree_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{

		}

		/// <summary>
		/// Selecting an articles node opens its blog and shows non-deleted articles. A
		/// deleted-articles node shows only deleted ones. The filter is replaced only when its
		/// description differs, so an existing matching filter is kept.
		/// </summary>
		private void BlogTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try
			{
				bool NotFound=false;
				TreeNode node = this.BlogTree.SelectedNode;
				if (this.BlogTree.IsArticlesNode((node)))
				{
					this.OpenBlog(((Blog)this.BlogTree.BlogFromNode(node)));
					{
						if (this.SelectedBlogBrowser != null)
						{
							// After OpenBlog, the selected browser is expected to show this node's
							// blog. A different blog sets NotFound, and in this branch so does
							// having no selected browser.
							if (this.SelectedBlogBrowser.Blog==this.BlogTree.BlogFromNode(node))
							{
								ArticleFilter arf= this.SelectedBlogBrowser.Filter;
								if (arf.Description!="all non-deleted")
								{
									arf = new ArticleFilter();
									arf.ShowDeleted = false;
									arf.ShowUndeleted = true;
									arf.Description = "all non-deleted";
									this.SelectedBlogBrowser.Filter = arf;
								}
								this.SelectedBlogBrowser.CurrentView = BlogBrowser.BlogBrowserView.Article;
							}
							else
							{
								NotFound = true;
							}
						}
						else
						{
							NotFound=true;
						}
					}
				}
				else if (this.BlogTree.IsDeletedArticlesNode(node))
				{
					this.OpenBlog(((Blog)this.BlogTree.BlogFromNode(node)));
					if (this.SelectedBlogBrowser != null)
					{
						if (this.SelectedBlogBrowser.Blog==this.BlogTree.BlogFromNode(node))
						{
							ArticleFilter arf = this.SelectedBlogBrowser.Filter;
							if (arf.Description!="all deleted")
							{
								arf = new ArticleFilter();
								arf.ShowDeleted = true;
								arf.ShowUndeleted = false;
								this.SelectedBlogBrowser.Filter = arf;
							}
							this.SelectedBlogBrowser.CurrentView = BlogBrowser.BlogBrowserView.Article;
						}
						else
						{
							NotFound=true;
						}
					}
				} 
				// Any exception here, including one from UpdateView, is swallowed without a
				// message.
				if (NotFound) MessageBox.Show(this,"Error: Couldn't match up selected blog with visible blog. BlogTree_AfterSelect","Error! Report me!");
				this.UpdateView();
		}
		catch{}
		}
		
		private void MainForm_Activated(object sender, System.EventArgs e)	
		{
			RevertStatus(StatusType.EditingArticle);
		}
		private void BlogTree_AfterExpand(object sender, TreeViewEventArgs e)
		{
			// Only blog nodes swap between the open and closed blog icons. Other nodes keep their
			// image.
			if (BlogTree.IsBlogNode(e.Node)) e.Node.ImageIndex = ICON_BLOG_OPEN;
		}

		private void BlogTree_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			if (BlogTree.IsBlogNode(e.Node)) e.Node.ImageIndex = ICON_BLOG_CLOSED;
		}
		#endregion

		#region Editor(s) events
		private void TemplateEditor_Closed(object sender, EventArgs e)
		{
			try
			{
				// The editor is removed from OpenedTemplateEditors under its owning drop's Id.
				// Failures are logged with the stack trace at BASIC level instead of escaping the
				// Closed event.
				OpenedTemplateEditors.Remove(((TemplateEditor)sender).OwnerDrop.Id);
			}
			catch (Exception ex)
			{
				Log(ex.Message+"\r\n"+ex.StackTrace,Util.LogLevel.BASIC);
			}
		}
		private void ScriptEditor_Closed(object sender, EventArgs e)
		{
			try
			{
				// Mirrors the template editor: removes the entry under the owning drop's Id and
				// logs any failure.
				OpenedScriptEditors.Remove(((ScriptEditor)sender).OwnerDrop.Id);
			}
			catch (Exception ex)
			{
				Log(ex.Message+"\r\n"+ex.StackTrace,Util.LogLevel.BASIC);
			}
		}
		private void TemplateEditor_Saved(object sender, EventArgs e)
		{
			// Saving can change what the blog tree shows, so the whole tree is rebuilt.
			UpdateBlogTree();
		}

		private void ScriptEditor_Saved(object sender,EventArgs e)
		{
			UpdateBlogTree();
		}
		#endregion

		#region webTree stuffs
		private void BlogTree_Enter(object sender, System.EventArgs e)
		{
			// DocList_ClosePressed compares tab controls against SelectedControl, which is set
			// here when the tree gains focus.
			SelectedControl = BlogTree;
		}
		/// <summary>
		/// A web site node has the IMG_WEB image and a tag that does not mark it as a folder. A
		/// null node gives false.
		/// </summary>
		private bool IsWebSiteNode(TreeNode node)
		{
			if (node == null) return false;
			if (!IsWebSiteFolder(node) && node.ImageIndex == IMG_WEB) 
			{
				return true;
			}
			return false;
		}

		private bool IsWebSiteFolder(TreeNode node)
		{
			if (node == null) return false;
			if (node.Tag == null) return false;
			string tag = node.Tag.ToString();
			// The tag must be longer than the 7-character suffix, so a tag of exactly "_FOLDER" is
			// not a folder, while "News_FOLDER" is.
			if (tag.Length > 7 && tag.Substring(tag.Length-7) == "_FOLDER")
			{
				return true;
			}
			return false;
		}
		private void WebTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
		}

		/// <summary>
		/// A node with no tag yields its own text. A site node yields its URL. Otherwise the URL of
		/// its first direct child that is a site node is returned, or "" if there is none. A null
		/// node throws.
		/// </summary>
		public string WebTreeUrl(TreeNode node)
		{
			if (node.Tag==null) return node.Text;
			if (IsWebSiteNode(node)) return node.Tag.ToString();
			for (int i=0; i<node.Nodes.Count; i++)
			{
				if (IsWebSiteNode(node.Nodes[i])) return node.Nodes[i].Tag.ToString();
			}
			return "";
		}
		#endregion

		#region webtree events
		private void WebTree_AfterExpand(object sender, TreeViewEventArgs e)
		{
			// Only folder images switch, so site nodes keep their icon when expanded or collapsed.
			if (e.Node.ImageIndex == 64) e.Node.ImageIndex = 65; // 65 = open folder
		}

		private void WebTree_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			if (e.Node.ImageIndex == 65) e.Node.ImageIndex = 64; // 64 = closed folder
		}
		#endregion	

		#region Rss events + progress stuffs
		/// <summary>
		/// Builds a new collection on every read from the tabs whose control is exactly a
		/// BlogBrowser, in tab order.
		/// </summary>
		public Galvirel.Applications.BlogObjects.Collections.BlogCollection OpenBlogs
		{
			get
			{
				Galvirel.Applications.BlogObjects.Collections.BlogCollection onBlogs = new Galvirel.Applications.BlogObjects.Collections.BlogCollection();
				for (int i=0; i<DocList.TabPages.Count; i++)
				{
					if (DocList.TabPages[i].Control.GetType() == typeof(BlogBrowser))
					{
						onBlogs.Add(((BlogBrowser)DocList.TabPages[i].Control).Blog);
					}
				}
				return onBlogs;
		
			}
		}

		#endregion
		#region Rss events
		private void Rss_SynchronizeStarted(object sender, Drop.DropEventArgs e)
		{
			string message = "Synchronizing " + e.Drop.OwnerBlog.Name;
			// Invoke blocks this handler until the form's thread has logged the message and set
			// the temporary status.
			this.Invoke(Log_Delegate,new Object[]{message,Util.LogLevel.BASIC,Util.LogEventSeverity.Normal});
			this.Invoke(SetTempStatusText_Delegate,new Object[]{message});
		}

		private void Rss_SynchronizeProgress(object sender, StatusUpdateEventArgs e)
		{
		}

		private void Rss_SynchronizeStopped(object sender, Drop.DropEventArgs e)
		{
			string message = "Synchronization ended for " + e.Drop.OwnerBlog.Name;
			this.Invoke(Log_Delegate,new Object[]{message,Util.LogLevel.BASIC,Util.LogEventSeverity.Normal});
			this.Invoke(SetTempStatusText_Delegate,new Object[]{message});
		}
		#endregion

		#region Drop Events
		/// <summary>
		/// The Drop_ forwarders hand the drop's OwnerBlog to the Blog_ handlers so both event
		/// sources share one code path. Drop_LogEvent passes the drop itself.
		/// </summary>
		private void Drop_PublishBlogStarted(object sender, Drop.PublishEventArgs e)
		{
			this.Blog_DropPublishStarted(((Drop)sender).OwnerBlog,e);
		}
		
		private void Drop_LogEvent(object sender, Drop.DropLogEventArgs e)
		{
			Blog_DropLogEvent(sender,e);
		}

		private void Drop_PublishBlogProgress(object sender, StatusUpdateEventArgs e)
		{
			Blog_DropPublishBlogProgress(((Drop)sender).OwnerBlog,e);
		}

		private void Drop_CredentialsRequested(object sender, CredentialsRequestedEventArgs e)
		{
			this.ShowCredentialsDialog(e);
		}

		private void Drop_PublishBlogStopped(object sender, Drop.PublishResultsEventArgs e)
		{
			Blog_DropPublishStopped(((Drop)sender).OwnerBlog,e);
		}

		private void Drop_RemovePostStarted(object sender, EventArgs e)
		{
			// Starts removal at 20 on the progress bar. The progress and complete handlers below
			// check for RemovingArticle, so their events are ignored once another operation has
			// changed CurrentStatus.
			this.CurrentStatus=StatusType.RemovingArticle;
			this.StatusText = "Removing article";
			this.Invoke(SetProgress_Delegate,new Object[]{(short)20});
		}
		private void Drop_RemovePostProgress(object sender, StatusUpdateEventArgs e)
		{
			if (CurrentStatus == StatusType.RemovingArticle)
			{
				this.Invoke(SetProgress_Delegate,new Object[]{e.Progress});
				this.StatusText = e.Status;
			}
		}
		private void Drop_RemovePostComplete(object sender, EventArgs e)
		{
			if (CurrentStatus == StatusType.RemovingArticle)
			{
				// The bar is reset to 0 and the earlier status is restored before the completion
				// text is shown.
				this.Invoke(SetProgress_Delegate,new Object[]{(short)0});
				RevertStatus();
				this.StatusText = "Remove post completed";
			}

		}
		#endregion

		#region import / export Events
		private void Drop_ImportStarted(object sender, DescribedEventArgs e)
		{
			Drop d = (Drop) sender;
			// Sets DropImporting so that Drop_ImportProgress accepts updates, and logs the drop's
			// name, Id and the event's description.
			this.CurrentStatus =StatusType.DropImporting;
			this.StatusText = "Importing from drop " + d.Name;
			this.Invoke(Log_Delegate,new Object[]{"Drop \"" + d.Name + "\" (" + d.Id + "): " + e.Description,Util.LogLevel.BASIC,Util.LogEventSeverity.Normal});
		}
		private void Drop_ImportProgress(object sender, StatusUpdateEventArgs e)
		{
			
			if (CurrentStatus == StatusType.DropImporting)
			{
				this.Invoke(SetProgress_Delegate,new Object[]{e.Progress});
				StatusText = e.Status;
			}

		}
		/// <summary>
		/// Unlike the other completion handlers, this one is not gated on CurrentStatus. It always
		/// reverts DropImporting, clears the bar, logs, sets the text and plays the import sound.
		/// </summary>
		private void Drop_ImportStopped(object sender, DescribedEventArgs e)
		{
			Drop d = (Drop) sender;
			RevertStatus(StatusType.DropImporting);
			this.Invoke(SetProgress_Delegate,new Object[]{(short)0});
			this.Invoke(Log_Delegate,new Object[]{"Import completed for drop \"" + d.Name + "\" (" + d.Id + "). " + e.Description,Util.LogLevel.BASIC,Util.LogEventSeverity.Normal});
			StatusText = "Import complete.";
			App.PlayEventSound(App.SoundEvent.ImportComplete);
		}
		private void Drop_ExportStarted(object sender, EventArgs e)
		{
			Drop d = (Drop) sender;
			// Sets DropExporting, which Drop_ExportProgress and Drop_ExportComplete require before
			// they act.
			this.CurrentStatus = StatusType.DropExporting;
			this.StatusText = "Exporting using drop " + d.Name;
		}
		private void Drop_ExportProgress(object sender, StatusUpdateEventArgs e)
		{
			if (CurrentStatus == StatusType.DropExporting)
			{
				this.Invoke(SetProgress_Delegate,new Object[]{e.Progress});
				StatusText = e.Status;
			}
		}

		private void Drop_ExportComplete(object sender, EventArgs e)
		{
			if (CurrentStatus == StatusType.DropExporting)
			{
				this.Invoke(SetProgress_Delegate,new Object[]{(short)0});
				RevertStatus();
				StatusText = "Export completed";
			}

		}

		private void Drop_ModifyAssetStarted(object sender, EventArgs e)
		{
			Drop d = (Drop) sender;
			// Sets ModifyingDropAsset, which gates the progress and stopped handlers that follow.
			CurrentStatus = StatusType.ModifyingDropAsset;
			StatusText = "Modifying asset for " + d.Name;
		}

		private void Drop_ModifyAssetProgress(object sender, StatusUpdateEventArgs e)
		{
			if (CurrentStatus == StatusType.ModifyingDropAsset)
			{
				this.Invoke(SetProgress_Delegate,new Object[]{e.Progress});
				StatusText = e.Status;
			}
		}

		private void Drop_ModifyAssetStopped(object sender, EventArgs e)
		{
			if (CurrentStatus == StatusType.ModifyingDropAsset)
			{
				this.Invoke(SetProgress_Delegate,new Object[]{(short)0});
				RevertStatus();
				StatusText = "Completed";
			}

		}
		#endregion

		#region Status bar and progress bar
		private void sbStatusBar_DrawItem(object sender, 
			System.Windows.Forms.StatusBarDrawItemEventArgs sbdevent)
		{
			// Only the progress panel is drawn here. Other owner-drawn panels get no painting from
			// this handler.
			if (sbdevent.Panel == this.StatusProgressBar)
			{
				PaintStatusProgressBar(sbdevent);
			}
		}
		#endregion

		#region blog events
		private void Blog_DropSynchronizeStarted(object sender, Drop.DropEventArgs e)
		{
			// Logs at BASIC level with both the blog's name and the drop's name.
			this.Invoke(Log_Delegate,new Object[]{"Synchronizing blog \"" + ((Blog)sender).Name + "\" with drop \"" + e.Drop.Name + "\"",Util.LogLevel.BASIC,Util.LogEventSeverity.Normal});
		}

		private void Blog_DropSynchronizeProgress(object sender, StatusUpdateEventArgs e)
		{
			Drop drop = null;
			// Only objects that are a Drop, of any drop type, are picked up, and the last one found wins.
			// The percentage is logged only when Progress is above zero.
			for (int i = 0; i<e.ContextObjects.Length; i++)
			{
				if (e.ContextObjects[i] is Drop)
				{
					drop = (Drop)e.ContextObjects.GetValue(i);
				}
			}
			// The four messages are logged at DEBUG level. For example, Progress 40 with a drop
			// named X gives "... synchronization with drop X progress (40%): " followed by the
			// status, and Progress 0 leaves out the percentage.
			if (e.Progress > 0)
			{
				if (drop != null)
				{
					this.Invoke(Log_Delegate,new Object[]{"Blog " + ((Blog)sender).Name + " synchronization with drop " + drop.Name + " progress (" + e.Progress + "%): " + e.Status,Util.LogLevel.DEBUG,Util.LogEventSeverity.Normal});
				}
				else
				{
					this.Invoke(Log_Delegate,new Object[]{"Blog " + ((Blog)sender).Name + " synchronization with a drop progress (" + e.Progress + "%): " + e.Status,Util.LogLevel.DEBUG,Util.LogEventSeverity.Normal});
				}
			}
			else
			{
				if (drop != null)
				{
					this.Invoke(Log_Delegate,new Object[]{"Blog " + ((Blog)sender).Name + " synchronization with drop " + drop.Name + " progress: " + e.Status,Util.LogLevel.DEBUG,Util.LogEventSeverity.Normal});
				}
				else
				{
					this.Invoke(Log_Delegate,new Object[]{"Blog " + ((Blog)sender).Name + " synchronization with a drop progress: " + e.Status,Util.LogLevel.DEBUG,Util.LogEventSeverity.Normal});
				}

			}

		}
		#endregion
	}
}
