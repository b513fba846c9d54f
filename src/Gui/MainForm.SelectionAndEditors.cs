/*
 * Works out what the user has selected in the main window (article, drop, template, script, blog
 * or browser) by checking the active document tab's control, SelectedControl and the blog tree,
 * and uses those answers for toolbar commands and article creation. Opening an article brings back
 * an existing editor window found by a key built from blog and article ids, or creates a new one.
 * A new editor gets Closed, Closing and RequestDeleteArticle handlers, and each delegate is stored
 * in EditorWindowEventHandlers under the editor's Id plus a suffix, so CloseArticleEditor can
 * later detach those same instances. The rest handles the description panels, output tabs, the log
 * box, document tab switches and shutdown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;
using Galvirel;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui;
using AxSHDocVw;
using WebBrowser = Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.WebBrowser;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The getter returns the active blog browser's selection only when that tab's control is a
		/// BlogBrowser in Article view. Otherwise it returns an empty array, never null, so callers
		/// can loop over it without a check. The setter ignores null and opens each article's owner
		/// blog before it hands the array to SelectedBlogBrowser.
		/// </summary>
		public Article[] SelectedArticles
		{
			get
			{
				Control ctrl = null;
				if (DocList.TabPages.Count > 0)
				{
					ctrl = DocList.SelectedTab.Control;
					if (ctrl != null)
					{
						// Matching is done on the exact runtime type name, so a subclass with a
						// different name falls through to the empty result.
						switch (ctrl.GetType().Name)
						{
							case "BlogBrowser":
								if (((BlogBrowser) ctrl).CurrentView == BlogBrowser.BlogBrowserView.Article)
								{
									return ((BlogBrowser) ctrl).SelectedArticles;
								}
								break;
						}
					}
				}
				return new Article[0];
			}
			set
			{
				
				if (value == null)
				{
					return;
				}
				
				foreach (Article art in value)
				{
					OpenBlog(art.OwnerBlog);
				}
				SelectedBlogBrowser.SelectedArticles = value;
			}
		}
		
		/// <summary>
		/// Uses the same tab, type and view tests as SelectedArticles, but returns null rather than
		/// an empty result. The setter opens the owner blog first, then selects the article in
		/// SelectedBlogBrowser.
		/// </summary>
		public Article SelectedArticle
		{
			get
			{
				Article art = null;
				Control ctrl = null;
				
				if (DocList.TabPages.Count > 0)
				{
					ctrl = DocList.SelectedTab.Control;
					if (ctrl != null)
					{
						switch (ctrl.GetType().Name)
						{
							case "BlogBrowser":
								if (((BlogBrowser) ctrl).CurrentView == BlogBrowser.BlogBrowserView.Article)
								{
									art = ((BlogBrowser) ctrl).SelectedArticle;
								}
								break;
						}
					}
				}
				return art;
			}
			set
			{
				if (value == null)
				{
					return;
				}
				
				OpenBlog(value.OwnerBlog);
				SelectedBlogBrowser.SelectedArticle = value;
			}
		}
		
		/// <summary>
		/// Tries three stages in order. First, the focused blog browser in Drop view or a tree node
		/// that is neither a blog node nor an articles node. Second, while the tree tab is showing,
		/// the selected node as it stands, without those checks. Third, SelectedBlog's DefaultDrop.
		/// </summary>
		public Drop SelectedDrop
		{
			get
			{
				Drop drop = null;
				Blog b;
				
				
				switch (SelectedControl.GetType().Name)
				{
					case "BlogBrowser":
						if (((BlogBrowser) SelectedControl).CurrentView == BlogBrowser.BlogBrowserView.Drop)
						{
							drop = ((BlogBrowser) SelectedControl).SelectedDrop;
						}
						break;
					case "BlogTreeView":
						if (BlogTree.SelectedNode != null)
						{
							if (!BlogTree.IsBlogNode(BlogTree.SelectedNode) && !BlogTree.IsArticlesTypeNode(BlogTree.SelectedNode))
							{
								drop = BlogTree.DropFromNode(BlogTree.SelectedNode);
							}
						}
						break;
				}
				
				// This stage passes BlogTree.SelectedNode to DropFromNode even when it is a blog
				// node or null.
				if (drop == null && ViewTabs.SelectedTab == BlogTreeTab)
				{
					drop = BlogTree.DropFromNode(BlogTree.SelectedNode);
				}
				
				if (drop == null)
				{
					b = SelectedBlog;
					if (b != null)
					{
						if (b.DefaultDrop != null)
						{
							drop = b.DefaultDrop;
						}
					}
				}
				
				return drop;
			}
		}
		
		/// <summary>
		/// Returns a template only when the blog tree is the selected control and its selected node
		/// passes IsTemplateNode and is not a blog or articles node; in every other case it returns
		/// null.
		/// </summary>
		public Template SelectedTemplate
		{
			get
			{
				Template template = null;
				switch (SelectedControl.GetType().Name)
				{
					case "BlogTreeView":
					if (BlogTree.SelectedNode != null)
					{
					if (!BlogTree.IsBlogNode(BlogTree.SelectedNode) && !BlogTree.IsArticlesTypeNode(BlogTree.SelectedNode) && BlogTree.IsTemplateNode(BlogTree.SelectedNode))
					{
					template = BlogTree.TemplateFromNode(BlogTree.SelectedNode);
					}
					}
						break;
				}
				return template;
			}
		}

		/// <summary>
		/// Works like SelectedTemplate, but tests IsScriptNode and converts the node with
		/// ScriptFromNode.
		/// </summary>
		public Script SelectedScript
		{
			get
			{
				Script script = null;
				switch (SelectedControl.GetType().Name)
				{
					case "BlogTreeView":
					if (BlogTree.SelectedNode != null)
					{
					if (!BlogTree.IsBlogNode(BlogTree.SelectedNode) && !BlogTree.IsArticlesTypeNode(BlogTree.SelectedNode) && BlogTree.IsScriptNode(BlogTree.SelectedNode))
					{
					script = BlogTree.ScriptFromNode(BlogTree.SelectedNode);
					}
					}
						break;
				}
				return script;
			}
		}
		
		/// <summary>
		/// Looks at SelectedControl first, then at the active document tab's control, comparing
		/// exact types. Any exception, such as a null SelectedTab being dereferenced, is swallowed
		/// and gives null.
		/// </summary>
		public WebBrowser SelectedWebBrowser
		{
			get
			{
				try
				{
					if (SelectedControl.GetType() == typeof(WebBrowser))
					{
						return (WebBrowser) SelectedControl;
					}
					else if (DocList.SelectedTab.Control.GetType() == typeof(WebBrowser))
					{
						return (WebBrowser) DocList.SelectedTab.Control;
					}
				}
				catch
				{
				}
				return null;
			}
		}
		
		/// <summary>
		/// Follows the same order and exception handling as SelectedWebBrowser. CreateArticle and
		/// the Delete button use a null result to mean no blog browser is active.
		/// </summary>
		public BlogBrowser SelectedBlogBrowser
		{
			get
			{
				try
				{
					if (SelectedControl.GetType() == typeof(BlogBrowser))
					{
						return (BlogBrowser) SelectedControl;
					}
					else if (DocList.SelectedTab.Control.GetType() == typeof(BlogBrowser))
					{
						return (BlogBrowser) DocList.SelectedTab.Control;
					}
				}
				catch
				{
				}
				return null;
			}
		}
		
		public Blog SelectedBlog
		{
			get
			{
				// While the tree context menu is in use, the tree's selected node decides the
				// blog, whatever control has focus.
				if (TreeContextMenu)
				{
					return BlogTree.BlogFromNode(BlogTree.SelectedNode);
				}
				Control ctrl = SelectedControl;
				// A focused web browser has no blog of its own, so the blog tree is asked instead.
				if (SelectedControl.GetType() == typeof(WebBrowser))
				{
					ctrl = BlogTree;
				}
	
				Blog b = null;
				switch (ctrl.GetType().Name)
				{
					case "BlogBrowser":
						b = ((BlogBrowser) ctrl).Blog;
						break;
					case "BlogTreeView":
						if (BlogTree.SelectedNode != null)
						{
							b = BlogTree.BlogFromNode(BlogTree.SelectedNode);
						}
						else
						{
							// With nothing selected in a non-empty tree, the PrimaryBlog is used;
							// an empty tree gives null.
							if (BlogTree.Nodes.Count > 0)
							{
								b = BlogTree.PrimaryBlog;
							}
						}
						break;
				}
				return b;
			}
		}
		
		
		/// <summary>
		/// Passes fromAE = true because the window is already closing, so CloseArticleEditor must
		/// not call Close on it again.
		/// </summary>
		private void ArticleEditor_Closed(System.Object sender, System.EventArgs e)
		{
			CloseArticleEditor((ArticleEditor) sender, true);
		}
		
		private void ArticleEditor_Closing(System.Object sender, System.ComponentModel.CancelEventArgs e)
		{
			// If the close goes ahead, an article whose Settings["new"] converts to true through
			// CBln is removed from its owner blog before the window goes away.
			if (!e.Cancel)
			{
				Article art = ((ArticleEditor) sender).Article;
				if (art != null)
				{
					if (Galvirel.MiscUtil.CBln(art.Settings["new"]))
					{
						art.OwnerBlog.RemoveArticle(art);
					}
				}
				try
				{
					// Any exception from this removal is ignored.
					EditorWindowEventHandlers.Remove(((ArticleEditor) sender).Id + "_Closing");
				}
				catch
				{
				}
			}
		}
		
		private void ArticleEditor_RequestDeleteArticle(System.Object sender, Article.ArticleEventArgs e)
		{
			// Does nothing if another handler has already handled the request. Once the user
			// confirms, it marks the request handled and closes the editor with fromAE = false, so
			// the window is closed from here.
			if (!e.Handled)
			{
				if (QueryDeleteArticle(((ArticleEditor) sender).Article, (ArticleEditor) sender))
				{
					e.Handled = true;
					CloseArticleEditor((ArticleEditor) sender);
				}
			}
		}
		
		public void CloseArticleEditor(ArticleEditor ae)
		{
			CloseArticleEditor(ae, false);
		}
		
		/// <summary>
		/// Order matters. The stored delegates are detached first, then their entries are dropped,
		/// then the window is closed unless the call came from its own Closed event, and last the
		/// editor is taken out of App.EditorWindows. The last three steps each swallow exceptions.
		/// </summary>
		public void CloseArticleEditor(ArticleEditor ae, bool fromAE)
		{
			// Removing a handler with -= works only with the delegate instances that OpenArticle
			// subscribed, which is why they are fetched from EditorWindowEventHandlers rather than
			// created anew.
			ae.Closing -= (CancelEventHandler) EditorWindowEventHandlers[ae.Id + "_Closing"];
			ae.Closed -= (EventHandler) EditorWindowEventHandlers[ae.Id + "_Closed"];
			ae.RequestDeleteArticle -= (Article.ArticleEventHandler) EditorWindowEventHandlers[ae.Id + "_Delete"];
			try
			{
				EditorWindowEventHandlers.Remove(ae.Id + "_Closing");
				EditorWindowEventHandlers.Remove(ae.Id + "_Closed");
				EditorWindowEventHandlers.Remove(ae.Id + "_Delete");
			}
			catch {}
			
			try
			{
				if (!fromAE)
				{
					// The handlers are already detached above, so this Close does not run
					// ArticleEditor_Closing's removal of new articles, and it does not come back
					// here through ArticleEditor_Closed.
					ae.Close();
				}
			}
			catch {}
			try
			{
				App.EditorWindows.Remove(ae);
			}
			catch {}
		}
		
		
		public void OpenArticle(Article art)
		{
			try
			{
				if (art != null)
				{
					// For example, blog Id "b1" and article Id 7 give the key "b1_7_EDITOR".
					string key = art.OwnerBlog.Id + "_" + art.Id + "_EDITOR";
					ArticleEditor ae;
					
					if (App.EditorWindows[key] != null)
					{
						// An existing window is reused only if it holds this same article
						// (compared with ==). It is shown, restored from minimized and focused.
						if (App.EditorWindows[key].Article == art)
						{
							ae = App.EditorWindows[key];
							ae.Show();
							if (ae.WindowState == FormWindowState.Minimized)
							{
								ae.WindowState = FormWindowState.Normal;
							}
							ae.Focus();
							return;
						}
					}
					
					BlogCollection col = null;
					// The editor gets LoadedBlogs only when the article's owner blog is one of the
					// loaded blogs.
					for (int i = 0; i < LoadedBlogs.Count; i++)
					{
						if (LoadedBlogs[i] == art.OwnerBlog)
						{
							col = LoadedBlogs;
							break;
						}
					}
					
					ArticleEditor newEditor = null;
					if (col != null)
					{
						newEditor = new ArticleEditor(art, LoadedBlogs);
					}
					else
					{
						newEditor = new ArticleEditor(art);
					}
					
					EventHandler evClosed = new System.EventHandler(ArticleEditor_Closed);
					newEditor.Closed += evClosed;
					
					CancelEventHandler evClosing = new CancelEventHandler(ArticleEditor_Closing);
					newEditor.Closing += evClosing;
					
					Article.ArticleEventHandler evDelete = new Article.ArticleEventHandler(ArticleEditor_RequestDeleteArticle);
					newEditor.RequestDeleteArticle += evDelete;
					
					// The delegates are stored under the editor's Id plus "_Closed", "_Closing" or
					// "_Delete", the keys CloseArticleEditor looks them up by.
					EditorWindowEventHandlers.Add(newEditor.Id + "_Closed", evClosed);
					EditorWindowEventHandlers.Add(newEditor.Id + "_Closing", evClosing);
					EditorWindowEventHandlers.Add(newEditor.Id + "_Delete", evDelete);
					
					App.EditorWindows.Add(newEditor);
					newEditor.Show();
				}
			}
			catch (Exception ex)
			{
				// Any failure is shown to the user in an error box instead of being thrown. If it
				// happened before Show, no editor appears.
				string sError = ex.Message;
				MessageBox.Show(this, sError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Prefers the active blog browser. With only a blog selected, it looks for a document tab
		/// showing that blog, selects it and creates the article through it, or else creates the
		/// article on the blog itself. With no blog at all, it offers the new blog dialog and
		/// repeats that search. It returns null if the dialog is declined or still no blog is
		/// selected.
		/// </summary>
		public Article CreateArticle()
		{
			int i;
			Control displayedControl;
			
			if (SelectedBlogBrowser != null)
			{
				BlogBrowser blogBrowser = SelectedBlogBrowser;
				return blogBrowser.CreateArticle();
			}
			else if (SelectedBlog != null)
			{
				bool blogBrowserFound = false;
				for (i=0; i < DocList.TabPages.Count; i++)
				{
					displayedControl = DocList.TabPages[i].Control;
					
					if (displayedControl.GetType() == typeof(BlogBrowser))
					{
						if (((BlogBrowser) displayedControl).Blog == SelectedBlog)
						{
							blogBrowserFound = true;
							// Selecting the tab here is what makes SelectedBlogBrowser, which
							// falls back to the selected tab's control, return this browser below.
							DocList.SelectedIndex = i;
							break;
						}
					}
				}
				
				if (blogBrowserFound)
				{
					return SelectedBlogBrowser.CreateArticle();
				}
				else
				{
					return SelectedBlog.CreateArticle();
				}
			}
			else
			{
				// After the dialog succeeds, SelectedBlog is checked again because the dialog is
				// expected to change the selection.
				if (ShowNewBlogDialog())
				{
					if (SelectedBlog != null)
					{
						bool blogBrowserFound = false;
						for (i = 0; i < DocList.TabPages.Count; i++)
						{
							displayedControl = DocList.TabPages[i].Control;
							
							if (displayedControl.GetType() == typeof(BlogBrowser))
							{
								if (((BlogBrowser) displayedControl).Blog == SelectedBlog)
								{
									blogBrowserFound = true;
									DocList.SelectedIndex = i;
									break;
								}
							}
						}
						
						if (blogBrowserFound)
						{
							return SelectedBlogBrowser.CreateArticle();
						}
						else
						{
							return SelectedBlog.CreateArticle();
						}
					}
				}
			}
			return null;
		}
		
		private void MainToolbar_ButtonClick(System.Object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The button's Tag string picks the command.
			string btn = e.Button.Tag.ToString();
			string url;
			Control ctrl;
			
			switch (btn)
			{
				case "NewArticle":
					StartNewArticle();
					break;

				case "AddBlog":
					ShowAddBlogDialog();
					break;

				case "OpenBlog":
					ShowOpenBlogDialog();
					break;

				case "SaveBlog":
					if (SelectedBlog != null)
						SelectedBlog.Save();
					break;

				case "AddDrop":
					ShowNewDropDialog(SelectedBlog);
					break;

				case "Publish":
					if (SelectedBlog != null)
						PublishBlog(SelectedBlog, Drop.PublishMode.PublishAll);
					break;

				case "Down":
					NavDown();
					break;

				case "Up":
					NavUp();
					break;

				// Checks in priority order: article, drop, then the focused control. Because
				// SelectedDrop falls back to the blog's DefaultDrop, a blog that has a default
				// drop opens the drop's Url, and the blog's own Url is reached only when no drop
				// is found. Blank URLs are skipped.
				case "Browse":
					if (SelectedArticle != null)
					{
						if (SelectedArticle.Url.Trim() != "")
						{ 
							OpenBrowser(SelectedArticle.Url);
						}
					}
					else if (SelectedDrop != null)
					{
						if (SelectedDrop.Url.Trim() != "")
						{
							OpenBrowser(SelectedDrop.Url);
						}
					}
					else if (SelectedControl != null)
					{
						if (SelectedControl.GetType() == typeof(BlogBrowser))
						{
							url = ((BlogBrowser) SelectedControl).Blog.Url;
							if (url.Trim() != "")
							{
								OpenBrowser(url);
							}
						}
                        else if (SelectedControl.GetType() == typeof(BlogTreeView))
                        {
                            Blog b = ((BlogTreeView)SelectedControl).BlogFromNode(((BlogTreeView)SelectedControl).SelectedNode);
                            if (b != null)
                            {
                                if (b.Url.Trim() != "")
                                {
                                    OpenBrowser(b.Url);
                                }
                            }
                        }
                        else if (SelectedControl == WebTree)
                        {
                            // In the web tree only website nodes open, and the node's Tag is used
                            // as the URL. In the RSS tree any selected node's Tag is used.
                            if (IsWebSiteNode(((TreeView)SelectedControl).SelectedNode))
                            {
                                OpenBrowser(((TreeView)SelectedControl).SelectedNode.Tag.ToString());
                            }
                        }
                        else if (SelectedControl == RssTree)
                        {
                            if (((TreeView)SelectedControl).SelectedNode != null)
                            {
                                OpenBrowser(((TreeView)SelectedControl).SelectedNode.Tag.ToString());
                            }
                        }
					}
					break;

				case "Synchronize":
					// A blog browser in the active document tab takes priority over SelectedBlog.
					ctrl = DocList.SelectedTab != null ? DocList.SelectedTab.Control : null;

                    if (ctrl != null && ctrl.GetType() == typeof(BlogBrowser))
                    {
                        SynchronizeBlog(((BlogBrowser)ctrl).Blog);
                    }
					else if (SelectedBlog != null)
					{
						SynchronizeBlog(SelectedBlog);
					}
					break;

				case "Refresh":
					if (DocList.SelectedTab == null)
						break;
					ctrl = DocList.SelectedTab.Control;

					if (ctrl.GetType() == typeof(BlogBrowser))
					{
						((BlogBrowser) ctrl).ResetArticleList();
					}
                    else if (ctrl.GetType() == typeof(WebBrowser))
                    {
                        // Refresh2 takes its argument by reference, so a local null is passed.
                        object dummy = null;
                        ((WebBrowser)ctrl).Browser.Refresh2(ref dummy);
                    }
					break;

				case "Stop":
					if (DocList.SelectedTab != null)
					{
						ctrl = DocList.SelectedTab.Control;
						if (ctrl.GetType() == typeof(BlogBrowser))
						{
							((BlogBrowser) ctrl).CancelLoad();
						}
						else if (ctrl.GetType() == typeof(WebBrowser))
						{
							((WebBrowser) ctrl).Browser.Stop();
						}
					}
					break;

				case "Delete":
					// Deletion happens only when a blog browser can be found for the selection.
					if (SelectedBlogBrowser != null)
						QueryDeleteSelectedArticles();
					break;
			}
		}
		
		private void cmdHideViewDesc_Click(System.Object sender, System.EventArgs e)
		{
			// The first button's ImageIndex holds the panel's state, and all four buttons and
			// panels are kept in step.
			if (cmdHideViewDesc.ImageIndex == 51)
			{
				//hide
				
				cmdHideViewDesc.ImageIndex = 48;
				cmdHideViewDesc2.ImageIndex = 48;
				cmdHideViewDesc3.ImageIndex = 48;
				cmdHideViewDesc4.ImageIndex = 48;
				// A collapsed panel ends 2 pixels below its button; for example a button with Top
				// 4 and Height 16 gives a height of 22. An expanded panel is 64 pixels high.
				ViewDescPanel.Height = (cmdHideViewDesc.Top + cmdHideViewDesc.Height) + 2;
				ViewDescPanel2.Height = (cmdHideViewDesc2.Top + cmdHideViewDesc2.Height) + 2;
				ViewDescPanel3.Height = (cmdHideViewDesc3.Top + cmdHideViewDesc3.Height) + 2;
				ViewDescPanel4.Height = (cmdHideViewDesc4.Top + cmdHideViewDesc4.Height) + 2;
			}
			else
			{
				//show
				cmdHideViewDesc.ImageIndex = 51;
				cmdHideViewDesc2.ImageIndex = 51;
				cmdHideViewDesc3.ImageIndex = 51;
				cmdHideViewDesc4.ImageIndex = 51;
				ViewDescPanel.Height = 64;
				ViewDescPanel2.Height = 64;
				ViewDescPanel3.Height = 64;
				ViewDescPanel4.Height = 64;
			}
			
			lblViewDesc.Select();
		}
		
		
		private void ViewDescPanel_Resize(System.Object sender, System.EventArgs e)
		{
			// Keeps the button 4 pixels from the right edge; for example a panel 200 wide with a
			// button 16 wide gives Left 180. The other panels copy the first one's layout.
			cmdHideViewDesc.Left = (ViewDescPanel.Width - cmdHideViewDesc.Width) - 4;
			cmdHideViewDesc2.Left = cmdHideViewDesc.Left;
			cmdHideViewDesc3.Left = cmdHideViewDesc.Left;
			cmdHideViewDesc4.Left = cmdHideViewDesc.Left;
			
			lblViewDesc.Width = ViewDescPanel.Width - lblViewDesc.Left;
			
			lblViewDesc2.Width = lblViewDesc.Width;
			lblViewDesc3.Width = lblViewDesc.Width;
			lblViewDesc4.Width = lblViewDesc.Width;
		}

		public void CloseOutputTab(Crownwood.Magic.Controls.TabPage tab)
		{
			// Closing the log tab also unchecks the Show Log menu item and saves DisplayLog =
			// false in the user's view settings.
			if (tab.Name == "LogTab")
			{
				MenuCmdByName(new string[] {"View", "Log", "Show Log"}).Checked = false;
				App.UserViewSettings.DisplayLog = false;
			}
			OutputTabs.TabPages.Remove(tab);
			CheckOutputTabsVisibility();
		}
		
		private void OutputTabs_ClosePressed(System.Object sender, System.EventArgs e)
		{
			CloseOutputTab(OutputTabs.SelectedTab);
		}
		
		private void CheckOutputTabsVisibility()
		{
			// The splitter is hidden and shown together with the output tabs, so no empty splitter
			// is left behind.
			if (OutputTabs.TabPages.Count == 0)
			{
				OutputTabs.Visible = false;
				LogSplitter.Visible = false;
			}
			else
			{
				OutputTabs.Visible = true;
				LogSplitter.Visible = true;
			}
		}
		
		private void txtLog_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// The first context menu item is enabled only when some log text is selected.
				LogContextMenu.MenuItems[0].Enabled = txtLog.SelectionLength > 0;
			}
		}
		
		private void txtLog_StyleChanged(System.Object sender, System.EventArgs e)
		{
			// The flag stops this handler from running again while the font is being set, and
			// every other style change puts the font back to Courier New 8.25.
			if (!bLogFontResetting)
			{
				bLogFontResetting = true;
				txtLog.Font = new Font("Courier New", 8.25F);
				bLogFontResetting = false;
			}
		}
		
		/// <summary>
		/// Keeps SelectedControl, the title, the icon and the status in line with the newly active
		/// document tab.
		/// </summary>
		private void DocList_SelectionChanged(System.Object sender, System.EventArgs e)
		{
			if (DocList.SelectedTab != null)
			{
				SelectedControl = DocList.SelectedTab.Control;
				if (SelectedControl != null)
				{
					if (SelectedControl.GetType() == typeof(BlogBrowser))
					{
						BlogTitle.Text = ((BlogBrowser)SelectedControl).Blog.Name;
						if (((BlogBrowser)SelectedControl).Blog.DefaultDrop != null)
						{
							BlogTitlePic.Image = ((BlogBrowser)SelectedControl).Blog.DefaultDrop.Icon16.ToBitmap();
						}
						else
						{
							BlogTitlePic.Image = Images16.Images[IMG_BLOG];
						}
						
						if (((BlogBrowser)SelectedControl).CurrentView == BlogBrowser.BlogBrowserView.Article)
							CurrentStatus = StatusType.BrowsingArticles;
						else
							CurrentStatus = StatusType.EditingDrop;
						
						// Moves the tree to the browser's blog only when that blog is one of the
						// loaded blogs and the tree is not already on it.
						for (int i = 0; i < LoadedBlogs.Count; i++)
						{
							if (LoadedBlogs[i] == ((BlogBrowser)SelectedControl).Blog)
							{
								if (BlogTree.BlogFromNode(BlogTree.SelectedNode) != LoadedBlogs[i])
								{
									BlogTree.SelectBlogNode(LoadedBlogs[i]);
								}
								break;
							}
						}
                    }
                    else if (SelectedControl.GetType() == typeof(WebBrowser))
					{
						BlogTitlePic.Image = Images16.Images[IMG_WEB];
						BlogTitle.Text = ((WebBrowser) SelectedControl).Title;
						CurrentStatus = StatusType.BrowsingWeb;
					}
				}
			}
		}

		private void IETool_NavigateComplete(object sender, AxSHDocVw.DWebBrowserEvents2_NavigateComplete2Event e)
		{
            // After each navigation the tool browser's document is stored in
            // Util.SharedHtmlDocument.
            Util.SharedHtmlDocument = (mshtml.HTMLDocument)IETool.Document;
		}
		
		private void MainForm_Closed(System.Object sender, System.EventArgs e)
		{
			new TimerWindow();

			// The queue goes on without this window: it leaves the queue's events, and the item
			// running now is unwired as its stop would do (a second unwire does nothing).
			App.PublishQueue.RequestExit -= new EventHandler(PublishQueue_RequestExit);
			App.PublishQueue.StartingQueueItem -= new PublishQueue.QueueEventHandler(PublishQueue_StartingQueueItem);
			App.PublishQueue.StoppedQueueItem -= new PublishQueue.QueueEventHandler(PublishQueue_StoppedQueueItem);
			if (RunningQueueItem != null)
			{
				PublishQueue_StoppedQueueItem(this, new PublishQueue.QueueEventArgs(RunningQueueItem));
			}
			
			//close all threads...
			int i;
			// Goes backwards because RemoveAt shifts later indices down. Every tracked thread is
			// removed, and the live ones are aborted first.
			for (i = Galvirel.Threading.AsyncCaller.Threads.Count - 1; i >= 0; i--)
			{
				if (Galvirel.Threading.AsyncCaller.Threads[i].IsAlive)
				{
					Galvirel.Threading.AsyncCaller.Threads[i].Abort();
				}
				Galvirel.Threading.AsyncCaller.Threads.RemoveAt(i);
			}
			
			
			//close tab controls to force cancel page loading
			for (i = DocList.TabPages.Count - 1; i >= 0; i += -1)
			{
				DocList.TabPages.RemoveAt(i);
			}

			if (Globals.BgThread != null)
			{
				Globals.BgThread.Abort();
			}
		}
	}
}
