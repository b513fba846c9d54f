/*
 * Opens blogs, RSS and newsgroup subscriptions and web pages as tabs in the DocList strip, and
 * restores and saves the set the user had open through the shared UserConfig. At startup,
 * LoadUserDefaults feeds each stored entry to LoadBlog, OpenRssBlog or OpenNntpBlog, then opens
 * OpenBlog or OpenBrowser if no tab is showing; SaveUserDefaults rebuilds those lists from
 * LoadedBlogs, RssBlogs, NntpBlogs and WebTree. OpenBlog and OpenBrowser first search DocList for
 * a matching control and reuse it, and create a new tab only when none is found. The delete
 * methods confirm with the user, then route each article through its open BlogBrowser when there
 * is one, or act on the article and its blog directly.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.Magic.Common;
using Crownwood.Magic.Controls;
using System.IO;
using System.Xml;
using Galvirel.Applications;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2;
using Galvirel.Applications.BlogObjects.Nntp;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls;
using Galvirel.Applications.BlogObjects.Rss;
using System.Web.Services.Protocols;
using mshtml;
using System.Web;
using TabPage = Crownwood.Magic.Controls.TabPage;
using WebBrowser = Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.WebBrowser;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Acts only on the tab the user is looking at. The shown status gets the percentage
		/// appended when Progress is 0 or more, so "Loading" with 40 becomes "Loading (40%)".
		/// </summary>
		private void BlogBrowser_StatusTextChange(object sender, StatusUpdateEventArgs e)
		{
			if (this.SelectedControl == (Control)sender)
			{
				string status = e.Status;
				if (e.Progress > -1) status = status + " (" + e.Progress + "%)";
				this.Progress = e.Progress;
				this.TempStatusText = status;
				// The check uses the possibly extended text, so only a bare "Loaded." with a
				// progress of -1 reverts the status.
				if (status != "Loaded.")
				{
					// Only an idle status is switched to BrowsingArticles. Any other status in
					// progress is left as it is.
					if (this.CurrentStatus == StatusType.Idle) this.CurrentStatus = StatusType.BrowsingArticles;
					return;
				}
				else
				{
					RevertStatus();
				}
			}
		}

		/// <summary>
		/// The steps run in a fixed order. Blogs are loaded before the primary blog is looked up by
		/// Id, and the subscriptions are registered without tabs before the check for open tabs at
		/// the end.
		/// </summary>
		public void LoadUserDefaults()
		{
			string[] blogFiles = this.UserConfig.DefaultBlogs;
			// load blogs
			for (int loop = 0; loop < blogFiles.Length ; loop ++)
			{
				string file = "";
				file = (string)blogFiles.GetValue(loop);

				// Each file has its own try, so an unreadable file is logged as a warning and the
				// remaining files still load.
				try
				{
					this.LoadBlog(file);
				}
				catch(Exception ex)
				{
					this.Log(ex.Message + " : " + file, Util.LogLevel.BASIC, Util.LogEventSeverity.Warning);
				}
			}

			// set primary blog
			string primaryBlogId = this.UserConfig.PrimaryDefaultBlog;
			// If no loaded blog has the stored Id, PrimaryBlog is left unchanged.
			foreach (Blog blog in this.LoadedBlogs)
			{
				if (blog.Id == primaryBlogId)
				{
					this.LoadedBlogs.PrimaryBlog = blog;
					break;
				}
			}

			// load webs
			string[] webs = this.UserConfig.DefaultWebs;
			for (int loop = 0; loop < webs.Length; loop ++)
			{
				string url = (string)webs.GetValue(loop);
				// Each URL serves as its own name, node tag and WebSites key. This path adds the
				// node directly and has no try, so a failure here ends LoadUserDefaults.
				TreeNode node = this.CreateWebSiteNode(url,url);
				node.Tag = url;
				this.WebSites.Add(url, url);
				this.WebTree.Nodes.Add(node);
			}

			// load rss subscriptions
			string[] rssSubscription = this.UserConfig.DefaultRssSubscriptions;
			foreach (string subscription in rssSubscription)
			{
				try
				{
					// Passing false for showConfig and display registers the subscription and its
					// tree node without opening a tab or the settings UI.
					Blog blog = new Blog(subscription);
					this.OpenRssBlog(blog, false, false);
				}
				catch(Exception ex)
				{
					this.Log(ex.Message + " : " + subscription, Util.LogLevel.BASIC, Util.LogEventSeverity.Warning);
				}
			}

			// load nntp subscriptions
			string[] newsgroupSubscriptions = this.UserConfig.DefaultNewsgroupSubscriptions;
			foreach (string subscription in newsgroupSubscriptions)
			{
				try
				{
					Blog blog = new Blog(subscription);
					this.OpenNntpBlog(blog, false, false);
				}
				catch(Exception ex)
				{
					this.Log(ex.Message + " : " + subscription, Util.LogLevel.BASIC, Util.LogEventSeverity.Warning);
				}
			}

			// open first blog tab or open browser
			if (this.DocList.TabPages.Count == 0) 
			{
				// With exactly one editable blog loaded, that blog's tab opens. With none or
				// several, the startup page opens in a browser tab.
				if (this.LoadedBlogs.Count == 1) 
				{
					try
					{
						this.OpenBlog(this.LoadedBlogs[0]);
					}
					catch (Exception ex)
					{
						this.Log(ex.Message, Util.LogLevel.BASIC, Util.LogEventSeverity.Warning);
					}
				} 
				else 
				{
					this.OpenBrowser();
				}
			}
		}

		/// <summary>
		/// When AutoSaveBlogs is set, every blog is saved first. The default lists are then rebuilt
		/// from the in-memory collections and written out by the single UserConfig.Save call at the
		/// end.
		/// </summary>
		public void SaveUserDefaults()
		{
			if (UserConfig.AutoSaveBlogs)
			{
				for(int loop = 0; loop < this.LoadedBlogs.Count; loop++)
				{
					this.LoadedBlogs[loop].Save();
				}

				for(int loop = 0; loop < this.RssBlogs.Count; loop++)
				{
					this.RssBlogs[loop].Save();
				}

				for(int loop = 0; loop < this.NntpBlogs.Count; loop++)
				{
					this.NntpBlogs[loop].Save();
				}
			}

			ArrayList list = new ArrayList();
			for(int loop = 0; loop < this.LoadedBlogs.Count; loop++)
			{
				// Blogs whose SourceFile is blank have no file to reopen, so they are left out of
				// DefaultBlogs. The RSS and newsgroup lists below have no such filter.
				if (this.LoadedBlogs[loop].SourceFile.Trim() != "")
					list.Add(this.LoadedBlogs[loop].SourceFile);					
			}

			this.UserConfig.DefaultBlogs = (string[])list.ToArray(typeof(string));
			// With no primary blog, the previously stored PrimaryDefaultBlog value stays as it
			// was.
			if (this.LoadedBlogs.PrimaryBlog != null)
				this.UserConfig.PrimaryDefaultBlog = this.LoadedBlogs.PrimaryBlog.Id;

			list.Clear();
			// The web list is built from the tree nodes' display text, not from WebSites.
			// LoadUserDefaults later passes these strings back as URLs.
			for(int loop = 0; loop < this.WebTree.Nodes.Count; loop++)
			{
				list.Add(this.WebTree.Nodes[loop].Text);
			}
			this.UserConfig.DefaultWebs = (string[])list.ToArray(typeof(string));
			
			list.Clear();
			for(int loop = 0; loop < this.RssBlogs.Count; loop++)
			{
				list.Add(this.RssBlogs[loop].SourceFile);
			}
			this.UserConfig.DefaultRssSubscriptions = (string[])list.ToArray(typeof(string));

			list.Clear();
			for(int loop = 0; loop < this.NntpBlogs.Count; loop++)
			{
				list.Add(this.NntpBlogs[loop].SourceFile);
			}
			this.UserConfig.DefaultNewsgroupSubscriptions = (string[])list.ToArray(typeof(string));

			this.UserConfig.Save();
		}

		/// <summary>
		/// Reads and writes go to the application-wide App.UserConfig object, not to a per-form
		/// copy.
		/// </summary>
		public UserConfig UserConfig 
		{
			get
			{
				return App.UserConfig;
			}
		}
		
		/// <summary>
		/// Uses the URL as the display name as well.
		/// </summary>
		public bool AddWebSite(string url)
		{
			return this.AddWebSite(url,url);
		}

		/// <summary>
		/// Shows the site in a browser tab by default.
		/// </summary>
		public bool AddWebSite(string url, string name)
		{
			return this.AddWebSite(url,name,true);
		}

		/// <summary>
		/// WebSites is updated before the tree is refreshed. Any exception is shown in a message
		/// box and reported as false instead of being thrown.
		/// </summary>
		public bool AddWebSite(string url, string name, bool showSite)
		{
			try
			{
				this.WebSites.Add(url, name);
				this.UpdateWebSiteTree();

				if (showSite) this.OpenBrowser(url);
				return true;
			}
			catch (Exception e)
			{
				MessageBox.Show(this, e.Message, "Error while adding web site", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		/// <summary>
		/// Requires at least five characters, because of Substring(0,5). A "file:" URL is decoded
		/// to a path first, and any string that is not an existing file is fetched as a URL.
		/// </summary>
		public Blog LoadBlog(string blogFile)
		{
			Blog blog = null;
			
			if (blogFile.Substring(0,5) == "file:")
			{
				blogFile = App.FileUrlDecode(blogFile);
			}

			if (File.Exists(blogFile))
			{
				// Opening the same file twice returns the blog already loaded from it, not a
				// second copy.
				for (int loop = 0; loop < this.LoadedBlogs.Count; loop ++)
				{
					if (this.LoadedBlogs[loop].SourceFile == blogFile)
					{
						return this.LoadedBlogs[loop];
					}
				}
				blog = new Blog();
				// The handler is attached only while Load runs, so messages logged during loading
				// reach this form. LoadBlog(Blog) attaches its own long-lived handler afterwards.
				LogEventHandler handler = new LogEventHandler(this.Blog_OtherLogEvent);
				blog.OtherLogEvent += handler;
				blog.Load(blogFile);
				blog.OtherLogEvent -= handler;
			}
			else
			{
				// Any failure here, including an empty response, is rethrown with a "No blog could
				// be read:" prefix and the original exception kept as the inner exception.
				try
				{
					string blogXml = Util.StringFromURL(blogFile);
					if (blogXml != null && blogXml != "")
					{

						// Drops everything before the first "<blog" so leading text in the
						// response does not reach LoadXml. If the tag is absent IndexOf returns -1
						// and Substring throws, which the catch passes on to the caller.
						blogXml = blogXml.Substring(blogXml.IndexOf("<blog"), blogXml.Length - blogXml.IndexOf("<blog"));

						XmlDocument dom = new XmlDocument();	
						dom.LoadXml(blogXml);
					
						// SourceFile is set to the URL so that LoadBlog(Blog) can match this blog
						// against one already loaded from the same address.
						if (dom.OuterXml != "")
						{
							blog = new Blog(dom);
							blog.SourceFile = blogFile;
						}
					}
					if (blog == null)
						throw new Exception("nothing was read.");
				}
				catch (Exception ex)
				{
					throw new Exception("No blog could be read: " + ex.Message, ex);
				}
			}
			
			// Both branches end here, where duplicates are caught and the blog is added to the
			// tree.
			return this.LoadBlog(blog);
		}

		public Blog LoadBlog(Blog blog)
		{
			return LoadBlog(blog,false);
		}

		/// <summary>
		/// A blog counts as already loaded if it is the same object, or if it has both the same Id
		/// and the same SourceFile. For example, two Blog objects with equal Ids read from the same
		/// file resolve to the first one loaded.
		/// </summary>
		public Blog LoadBlog(Blog blog, bool open)
		{			
			
			foreach (Blog localBlog in this.LoadedBlogs)
			{
				if (localBlog == blog)
				{
					if (open) this.OpenBlog(localBlog);
					return localBlog;
				}
				if (localBlog.Id == blog.Id && localBlog.SourceFile == blog.SourceFile)
				{
					if (open) this.OpenBlog(localBlog);
					return localBlog;
				}
			}

			// From here on, the object returned by BlogTree.AddBlog is used, and the log and save
			// handlers stay attached to it for the blog's lifetime.
			blog = this.BlogTree.AddBlog(blog);
			blog.OtherLogEvent += new LogEventHandler(this.Blog_OtherLogEvent);
			blog.Saved +=new DescribedEventHandler(this.LogBlogSave);

			// Opens the blog editable and displayed, returning whatever OpenBlog settles on.
			if (open)
				blog = this.OpenBlog(blog,true,false);
			
			return blog;
		}

		/// <summary>
		/// e.Description carries where the blog was saved. The message is logged at DETAILED level
		/// only.
		/// </summary>
		private void LogBlogSave(object sender, DescribedEventArgs e)
		{
			Blog blog = (Blog)sender;
			this.Log("Blog \"" + blog.Name + "\" (" + blog.Id + ") saved to " + e.Description + ".", Util.LogLevel.DETAILED);
		}

		/// <summary>
		/// Exceptions from loading reach the caller unchanged.
		/// </summary>
		public Blog OpenBlog(string blogFile)
		{
			Blog blog = this.LoadBlog(blogFile);			
			return this.OpenBlog(blog);
		}

		public Blog OpenBlog(Blog blog)
		{
			return this.OpenBlog(blog,true,false);
		}

		/// <summary>
		/// bDisplay asks for a tab, and bNotEditable skips matching against LoadedBlogs. An
		/// existing tab is reused only if its BlogBrowser holds this same Blog object, and
		/// BlogBrowser subclasses are not matched because the type comparison is exact.
		/// </summary>
		public Blog OpenBlog(Blog blog, bool bDisplay, bool bNotEditable)
		{
            //loop through all open tabs - find out if there's an open BlogBrowser for this blog
            bool editable = false;
            if (bDisplay)
			{
				for (int loop = 0; loop < this.DocList.TabPages.Count; loop ++)
				{
					if (this.DocList.TabPages[loop].Control.GetType() == typeof(Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.BlogBrowser))
					{
						//this is a BlogBrowser
						if ((((Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.BlogBrowser)this.DocList.TabPages[loop].Control).Blog != null) && (((Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.BlogBrowser)this.DocList.TabPages[loop].Control).Blog == blog))
						{
							//this is the BlogBrowser for this blog
							this.DocList.SelectedTab = this.DocList.TabPages[loop];
                        
							((Control)this.DocList.TabPages[loop]).Focus();
							this.DocList.TabPages[loop].Control.Select();

							//check if blog is editable for the BlogTree
							if (!bNotEditable)		
							{
								// When an existing tab is reused, a blog with no loaded
								// counterpart of the same Id is added to BlogTree before
								// returning.
								for (int loopEdit = 0; loopEdit < this.LoadedBlogs.Count; loopEdit ++)
								{
									Blog edBlog = this.LoadedBlogs[loopEdit];
							
									if (edBlog.Id == blog.Id)
									{
										editable = true;
									}
								}
							
								if (editable == false)
								{
									this.BlogTree.AddBlog(blog);
								}
							}
							return blog;			
						}
					}
				}
			}

            // When a loaded blog shares the Id, that loaded instance replaces the argument, so the
            // new tab and the return value both refer to the editable copy. This happens even when
            // bDisplay is false.
            if (!bNotEditable)
            {
                for (int loop = 0; loop < this.LoadedBlogs.Count; loop++)
                {
                    Blog edBlog = this.LoadedBlogs[loop];

                    if (edBlog.Id == blog.Id)
                    {
                        editable = true;
                    }
                }
                if (editable == true)
                {
                    blog = this.LoadedBlogs[blog.Id];
                }
            }
			if (bDisplay)
			{		
				
				// Each new tab gets its own BlogBrowser, with handlers that feed loading state,
				// article selection, status text, the context menu and name changes back into this
				// form.
				Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.BlogBrowser blogBrowser = new Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.BlogBrowser(blog);
				blogBrowser.BlogLoaded += new EventHandler(this.BlogBrowser_BlogLoaded);
				blogBrowser.BlogLoading += new EventHandler(this.BlogBrowser_BlogLoading);
				blogBrowser.SelectedArticleChanged += new BlogBrowser.BlogBrowserArticleChangedEventHandler(this.BlogBrowser_SelectedArticleChanged);
				blogBrowser.StatusTextChange += new Galvirel.Applications.TempStatusTextEventHandler(this.BlogBrowser_StatusTextChange);
                blogBrowser.RequestArticleListContextMenu+=new AxPBGrid6.__PBGrid_MouseUpEventHandler(BlogBrowser_RequestArticleListContextMenu);
                blogBrowser.BlogNameChanged += new BasicBlogEventHandler(BlogBrowser_BlogNameChanged);

				TabPage tabPage = new TabPage(
					blog.Name,
					blogBrowser,
				this.ImageToIcon(new Bitmap(this.Images16.Images[IMG_BLOG])));

				// The tab is added before CheckDocListVisibility runs, so a strip that was hidden
				// while empty becomes visible before the new tab is selected.
				this.DocList.TabPages.Add(tabPage);
				this.CheckDocListVisibility();
				this.DocList.SelectedTab = tabPage;
				tabPage.Select();
			}

			return blog;
		}

		/// <summary>
		/// Switches the side panel to the RSS list, then downloads and parses the feed. An empty
		/// channel Source is filled with the feed URL so the resulting blog keeps its origin.
		/// </summary>
		public Blog OpenRssBlog(string url, bool showConfig, bool display)
		{
			this.RssListTab.Selected = true;
			string doc = Util.StringFromURL(url);
			RssDocument rss = new RssDocument(doc);
			
			if (rss.Channel.Source == "")
			{
				rss.Channel.Source = url;
			}

			return OpenRssBlog(rss, showConfig, display);
		}

		public Blog OpenRssBlog(RssDocument rss, bool showConfig, bool display) 
		{
			// Expects ToBlog to give the blog at least one drop. The first drop is set to
			// synchronize whenever the blog loads.
			Blog blog = rss.ToBlog();
			blog.Drops[0].SynchronizeOnLoad = true;

			return OpenRssBlog(blog, showConfig, display);
		}

		/// <summary>
		/// The loop does not break, so if several drops are RssSubscription, the last one becomes
		/// subdrop. A blog already in RssBlogs as the same object only gets the settings UI and the
		/// tab the caller asked for.
		/// </summary>
		public Blog OpenRssBlog(Blog blog, bool showConfig, bool display) 
		{
			bool drop = false;
			Drop subdrop = null;
			for (int loop = 0; loop < blog.Drops.Count; loop++)
			{
				if (blog.Drops[loop].Type == "RssSubscription")
				{
					drop = true;
					subdrop = blog.Drops[loop];
				}
			}

			for(int loop = 0; loop < this.RssBlogs.Count; loop ++) 
			{
				if (this.RssBlogs[loop] == blog) 
				{
					if (showConfig) 
					{
						this.ShowDropConfigUI(subdrop);
					}
					if (display)
					{
						// This reuse path opens the blog editable, while a newly added
						// subscription below is opened with bNotEditable true.
						this.OpenBlog(blog);
					}
					return blog;
				}
			}

			
			this.RssBlogs.Add(blog);

			// A blog without a subscription drop gets one, so every blog in RssBlogs has one from
			// here on.
			if (!drop)
				subdrop = blog.CreateDrop("RssSubscription");

			bool exists = false;
			// Tree nodes are keyed by the blog Id in Tag. Only one node is added per Id, even if
			// RssBlogs later holds another object with that Id.
			for (int loop = 0; loop < this.RssTree.Nodes.Count; loop ++)
			{
				if (this.RssTree.Nodes[loop].Tag != null && this.RssTree.Nodes[loop].Tag.ToString() == blog.Id)
				{
					exists = true;
					break;
				}
			}

			if (!exists)
			{
				TreeNode rootNode = new TreeNode(blog.Name, 47, 47);
				rootNode.Tag = blog.Id;
				this.RssTree.Nodes.Add(rootNode);
			}

			if (showConfig)
			{
				this.ShowDropConfigUI(subdrop);
			}
			
			if (display) 
			{
				this.OpenBlog(blog, true, true);
			}

			// A feed that has no local file, or was read from http or https, is saved under
			// UserDir\Rss\<Id>.blog so that SaveUserDefaults can store a local path for it.
			if (blog.SourceFile == "" || blog.SourceFile.StartsWith("http:") || blog.SourceFile.StartsWith("https:")) 
			{
				string blogFile = App.UserDir + "\\" + "Rss" + "\\" + blog.Id + ".blog";
				Galvirel.MiscUtil.CreatePath(Galvirel.MiscUtil.GetFileDir(blogFile));
				blog.SaveAs(blogFile);
			}

			return blog;
		}

		/// <summary>
		/// A newsgroup's URL; a news://host[:port]/group one is read as nntp://, as Uri reads
		/// no host or port in a news: URL.
		/// </summary>
		private static Uri NewsgroupUri(string url)
		{
			return new Uri(url.StartsWith("news:") ? "nntp" + url.Substring(4) : url);
		}

		public Blog OpenNntpBlog(string url, bool showConfig, bool display)
		{
			this.NewsgroupsTab.Selected = true;

			Blog blog = new Blog();

			blog.Name = NewsgroupUri(url).AbsolutePath.Replace("/","");
			
			int found = -1; 
		
			for(int loop = 0; loop < this.NntpBlogs.Count; loop ++)
			{
				for (int loop2 = 0; loop2 < this.NntpBlogs[loop].Drops.Count; loop2++)
				{
					if (this.NntpBlogs[loop].Drops[loop2].Type == "NntpSubscription")
					{
						// Only the group name is compared and the host is ignored, so the same
						// group subscribed on another server counts as found.
						string loopStr = NewsgroupUri(this.NntpBlogs[loop].Drops[loop2].Url).AbsolutePath.Replace("/","");
						if (loopStr == blog.Name)
						{
							found = loop;
							break;
						}
					}
				}
				if (found > -1)
					break;
			}
			// An existing subscription is shown, and no second blog is built for the same group.
			if (found > -1)
			{
				// The existing subscription is shown even if the caller passed display as false.
				OpenBlog(NntpBlogs[found],true,true);
				return NntpBlogs[found];
			}

			// The drop is created first so that the OpenNntpBlog(Blog) call below finds it. It is
			// then synchronized at once, before saving.
			Drop drop2 = blog.CreateDrop("NntpSubscription");
			drop2.Url = url;
			drop2.SynchronizeOnLoad = true;

			blog = this.OpenNntpBlog(blog, showConfig, display); //OpenNntpBlog will call create drop if a drop isn't found in the blog that is passed

			this.SynchronizeBlog(blog);
			
			// A blog that has no local file, or was read from an nntp: address, is saved under
			// UserDir\Nntp\<Id>.blog. A news: SourceFile does not match this check.
			if (blog.SourceFile == "" || blog.SourceFile.StartsWith("nntp:")) 
			{
				string blogFile = App.UserDir + "\\" + "Nntp" + "\\" + blog.Id + ".blog";
				Galvirel.MiscUtil.CreatePath(Galvirel.MiscUtil.GetFileDir(blogFile));
				blog.SaveAs(blogFile);
			}

			return blog;
		}

		/// <summary>
		/// Follows the same steps as OpenRssBlog(Blog): match by reference, add, create a drop if
		/// needed, add a tree node per Id, then show the settings UI or the tab. Unlike
		/// OpenRssBlog(Blog), it saves nothing, and both of its display paths open the blog with
		/// bNotEditable true.
		/// </summary>
		public Blog OpenNntpBlog(Blog blog, bool showConfig, bool display)
		{
			bool drop = false;
			Drop subdrop = null;
			for (int loop = 0; loop < blog.Drops.Count; loop ++)
			{
				if (blog.Drops[loop].Type == "NntpSubscription")
				{
					drop = true;
					subdrop = blog.Drops[loop];
				}
			}
			for(int loop = 0; loop < this.NntpBlogs.Count; loop ++) 
			{
				if (this.NntpBlogs[loop] == blog) 
				{
					if (showConfig) 
					{
						this.ShowDropConfigUI(subdrop);
					}
					if (display)
					{
						blog = this.OpenBlog(blog,true,true);
					}
					return blog;
				}
			}

			this.NntpBlogs.Add(blog);
			if (!drop)
				subdrop = blog.CreateDrop("NntpSubscription");

			bool exists = false;
			for (int loop = 0; loop < this.NntpTree.Nodes.Count; loop ++)
			{
				if (this.NntpTree.Nodes[loop].Tag != null && this.NntpTree.Nodes[loop].Tag.ToString() == blog.Id)
				{
					exists = true;
					break;
				}
			}

			if (!exists)
			{
				TreeNode rootNode = new TreeNode(blog.Name, 47, 47);
				rootNode.Tag = blog.Id;
				this.NntpTree.Nodes.Add(rootNode);
			}

			if (showConfig) 
			{
				this.ShowDropConfigUI(subdrop);
			}
			if (display)
			{
				blog = this.OpenBlog(blog,true,true);
			}

			return blog;
		}

		/// <summary>
		/// A drop is due once LastSynchronized plus its "syncInterval" minutes is earlier than now.
		/// For example, a drop last synchronized at 10:00 with an interval of 30 syncs on the first
		/// tick after 10:30. The setting must hold an integer, or Int32.Parse throws.
		/// </summary>
		private void RssSyncTimer_Tick(object sender, System.EventArgs e)
		{
			Drop drop = null;
			for(int loop = 0; loop < this.RssBlogs.Count; loop ++) 
			{
				for(int loop2 = 0; loop2 < this.RssBlogs[loop].Drops.Count; loop2++)
				{
					if (this.RssBlogs[loop].Drops[loop2].Type == "RssSubscription")
					{
						drop = this.RssBlogs[loop].Drops[loop2];
						if (drop.LastSynchronized.AddMinutes(Int32.Parse(drop.Settings["syncInterval"])) < DateTime.Now)
						{
							// The progress handlers are attached only for this one synchronization
							// and are removed after it ends, so they do not build up across ticks.
							Drop.DropEventHandler begin = new Drop.DropEventHandler(this.Rss_SynchronizeStarted);
							drop.SynchronizeStarted += begin;
							StatusUpdateEventHandler update = new StatusUpdateEventHandler(this.Rss_SynchronizeProgress);
							drop.SynchronizeProgress += update;
							Drop.DropEventHandler end = new Drop.DropEventHandler(this.Rss_SynchronizeStopped);
							drop.SynchronizeStopped += end;

							Threading.AsyncCaller sync = drop.Async_Synchronize();
							// Waits for the background thread while pumping window messages, so
							// the form keeps repainting. Due drops are synchronized one after
							// another, not in parallel.
							while (sync.Thread.IsAlive) 
							{
								System.Threading.Thread.Sleep(0);
								System.Windows.Forms.Application.DoEvents();	
							}

							drop.SynchronizeStarted -= begin;
							drop.SynchronizeProgress -= update;
							drop.SynchronizeStopped -= end;
						}
					}
					drop = null;
				}
			}
		}

		/// <summary>
		/// While the status is OpeningBlog, it is reverted only after the last loading BlogBrowser
		/// finishes. Any other BlogBrowser tab whose Status starts with "Loading" keeps it. The
		/// view is refreshed in every case.
		/// </summary>
		private void BlogBrowser_BlogLoaded(object sender, EventArgs e)
		{
			if (this.CurrentStatus == StatusType.OpeningBlog)
			{
				for (int loop = 0; loop < this.DocList.TabPages.Count; loop++)
				{
					if (this.DocList.TabPages[loop].Control.GetType() == typeof(BlogBrowser) && this.DocList.TabPages[loop].Control != sender)
					{
						BlogBrowser browser = (BlogBrowser)this.DocList.TabPages[loop].Control;
						if (browser.Status.IndexOf("Loading") == 0)
						{
							return;
						}
					}
				}
				this.RevertStatus(StatusType.OpeningBlog);
			}
			this.UpdateView();
		}

		/// <summary>
		/// Sets the status once, when the first of possibly several tabs starts loading.
		/// </summary>
		private void BlogBrowser_BlogLoading(object sender, EventArgs e)
		{
			if (this.CurrentStatus != StatusType.OpeningBlog)
			{
				this.CurrentStatus = StatusType.OpeningBlog;
			}
			this.UpdateView();
		}
	
		/// <summary>
		/// An empty strip is hidden together with its close and arrow buttons. The openers call
		/// this after adding each tab.
		/// </summary>
		private void CheckDocListVisibility()
		{
			if (this.DocList.TabPages.Count > 0)
			{
				this.DocList.ShowClose = true;
				this.DocList.ShowArrows = true;
				this.DocList.Visible = true;
			}
			else
			{
				this.DocList.ShowClose = false;
				this.DocList.ShowArrows = false;
				this.DocList.Visible = false;
			}
		}

		/// <summary>
		/// Opens the startup page configured in UserConfig.
		/// </summary>
		public WebBrowser OpenBrowser() 
		{
			return this.OpenBrowser(UserConfig.StartupUrl);
		}

		/// <summary>
		/// Uses the URL as the window id and reuses an existing tab if one matches.
		/// </summary>
		public WebBrowser OpenBrowser(string Url)
		{
			return this.OpenBrowser(Url,Url,false);
		}

		/// <summary>
		/// Unless newWindow is set, a tab is reused when its WindowId equals Url. Note that Url is
		/// compared, not the windowId argument. A reused tab navigates only if it is showing a
		/// different address.
		/// </summary>
		public WebBrowser OpenBrowser(string Url, string windowId, bool newWindow)
		{
			//loop through all open tabs - find out if there's an open WebBrowser with this URL
			if (! newWindow) 
			{
				for (int loop = 0; loop < this.DocList.TabPages.Count; loop ++)
				{
					if ((this.DocList.TabPages[loop].Control).GetType() == typeof(WebBrowser))
					{
						WebBrowser webBrowser = (WebBrowser)this.DocList.TabPages[loop].Control;
						if (webBrowser.WindowId == Url)						
						{
							//this is the WebBrowser for this url
							this.DocList.SelectedIndex = loop;

							if (webBrowser.CurrentUrl != Url)
							{
								webBrowser.Navigate(Url);
							}
							return webBrowser;
						}
					}
				}
			}

			WebBrowser internalBrowser = new WebBrowser();
			internalBrowser.NavigateComplete += new AxSHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler(this.Browser_NavigateComplete);
			internalBrowser.Browser.ProgressChange += new AxSHDocVw.DWebBrowserEvents2_ProgressChangeEventHandler(this.Browser_ProgressChange);
			internalBrowser.TitleChanged += new StringModifiedEventHandler(this.Browser_TitleChanged);
			internalBrowser.StatusTextChanged += new Galvirel.Applications.DescribedEventHandler(this.Browser_StatusTextChanged);
			// The tab starts titled with the URL. Container links the browser back to its tab so
			// Browser_TitleChanged can rename it later.
			internalBrowser.Navigate(Url);
			internalBrowser.WindowId = windowId;
			
			TabPage tab = new TabPage(
				Url,
				internalBrowser,
				this.ImageToIcon(new Bitmap(Images16.Images[IMG_WEB])));

			internalBrowser.Container = tab;
			
			this.DocList.TabPages.Add(tab);
			internalBrowser.TitleChanged += new StringModifiedEventHandler(this.Browser_TitleChanged);
			this.CheckDocListVisibility();
			this.DocList.SelectedTab = tab;
			tab.Select();
			return internalBrowser;
		}

		/// <summary>
		/// Returns false when no BlogBrowser is selected or it has no selected article. Otherwise
		/// it returns the result of the confirmation.
		/// </summary>
		public bool QueryDeleteSelectedArticle()
		{
			Article art =  null;
			if (this.SelectedBlogBrowser != null)
			{
				BlogBrowser browser = this.SelectedBlogBrowser;
				art = browser.SelectedArticle;
				if (art == null) return false;
				return this.QueryDeleteArticle(art);
			}
			
			return false;
		}

		/// <summary>
		/// A single selection goes to the one-article prompt, so the wording fits. An empty array
		/// reaches QueryDeleteArticles, which returns false without asking.
		/// </summary>
		public bool QueryDeleteSelectedArticles()
		{
			Article[] arts = null;
			if (this.SelectedBlogBrowser != null)
			{
				BlogBrowser browser = this.SelectedBlogBrowser;
				arts = browser.SelectedArticles;
				if (arts == null) return false;

				if (arts.Length == 1)
					return this.QueryDeleteArticle(arts[0]);
				else
					return this.QueryDeleteArticles(arts);
			}
		
			return false;
		}

		/// <summary>
		/// Matches on the exact BlogBrowser type and the same Blog object. Returns null when the
		/// blog has no open tab.
		/// </summary>
		public BlogBrowser GetOpenBlogBrowser(Blog blog)
		{

			for(int loop = 0; loop < this.DocList.TabPages.Count; loop ++ )
			{
				Control tabcontrol = ((TabPage)this.DocList.TabPages[loop]).Control;

				if (tabcontrol.GetType() == typeof(BlogBrowser) && ((BlogBrowser)tabcontrol).Blog == blog)
				{
					return (BlogBrowser)tabcontrol;
				}
			}

			return null;
		}

		public bool QueryDeleteArticle(Article art)
		{
			return this.QueryDeleteArticle(art,this);
		}

		/// <summary>
		/// The article counts as published if any drop reference has a non-empty publishDate.
		/// Answering Yes unpublishes it. Through a browser, the post is removed and then the
		/// article is either deleted or marked Deleted. Without a browser, only the remote post is
		/// removed and the local article stays as it is.
		/// </summary>
		public bool QueryDeleteArticle(Article art, IWin32Window window)
		{
			BlogBrowser browser = this.GetOpenBlogBrowser(art.OwnerBlog);
			bool published = false;

			DialogResult result = MessageBox.Show(window, "Delete this article?", "Delete", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
			if (result == DialogResult.Cancel) return false;
			if (art.DropReferences.Count > 0)
			{
				for (int loop = 0 ; loop < art.DropReferences.Count; loop++)
				{
					if (art.DropReferences[loop].Settings["publishDate"] != "")
					{
						published = true;
						break;
					}
				}
			}
			if (published)
			{
				result = MessageBox.Show(window, "Unpublish this article (i.e. from the web) as well?", "Remove from web?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
				if (result == DialogResult.Cancel) 
				{
					return false;
				}
				else if(result == DialogResult.Yes || result == DialogResult.OK)
				{
					if (browser != null)
					{
						browser.RemovePost(art,true,art.Deleted);
						if (art.Deleted) 
						{
							browser.DeleteArticle(art);
						} 
						else 
						{
							art.Deleted = true;
						}
					} 
					else 
					{
						art.OwnerBlog.RemoveRemotePost(art,true,false);
					}
				}
				else if(browser != null)
				{
					browser.DeleteArticle(art);
				}
				else
				{
					art.Deleted = true;
				}
			}
			else if(browser != null)
			{
				browser.DeleteArticle(art);
			}
			else
			{
				// Without an open browser, deletion takes two steps. The first call marks the
				// article Deleted, and a call on an already-marked article removes it from its
				// blog.
				if (art.Deleted)
				{
					art.OwnerBlog.RemoveArticle(art);
				}
				else
				{
					art.Deleted = true;
				}
			}

			// True means the user confirmed. The only later way to get false is cancelling the
			// unpublish question.
			return true;


		}

		
		public bool QueryDeleteArticles(Article[] arts)
		{
			return this.QueryDeleteArticles(arts,this);
		}

		/// <summary>
		/// An empty array returns false without a prompt. Unlike the one-article version,
		/// publication is judged by art.Published.
		/// </summary>
		public bool QueryDeleteArticles(Article[] arts, IWin32Window window)
		{
			if (arts.Length == 0) return false;

			DialogResult result = MessageBox.Show(window, "Delete these articles?", "Delete", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
			if (result == DialogResult.Cancel) return false;

			// Retry stands for "not asked yet". The unpublish question is asked at most once, at
			// the first published article, and that answer is applied to every later published
			// article.
			result = DialogResult.Retry;

			foreach(Article art in arts)
			{
				BlogBrowser browser = this.GetOpenBlogBrowser(art.OwnerBlog);

				if (art.Published)
				{
					if (result == DialogResult.Retry)
						result = MessageBox.Show(window, "One or more of these articles have been published. Unpublish these (i.e. from the web) as well?", "Remove from web?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);

					if (result == DialogResult.Cancel) 
					{
						// Articles earlier in the array have already been handled when Cancel
						// returns false here.
						return false;
					}
					else if(result == DialogResult.Yes || result == DialogResult.OK)
					{
						if (browser != null)
						{
							browser.RemovePost(art,true,art.Deleted);
							if (art.Deleted) 
							{
								browser.DeleteArticle(art);
							} 
							else 
							{
								art.Deleted = true;
							}
						} 
						else 
						{
							art.OwnerBlog.RemoveRemotePost(art,true,false);
						}
					}								

					else if(browser != null)
					{
						browser.DeleteArticle(art);
					}
					else
					{
						art.Deleted = true;
					}
				}
				else if(browser != null)
				{
					browser.DeleteArticle(art);
				}
				else
				{
					if (art.Deleted)
					{
						art.OwnerBlog.RemoveArticle(art);
					}
					else
					{
						art.Deleted = true;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Deleted articles are gathered into a separate collection first, so blog.Articles is not
		/// changed while it is being enumerated. Because they are already marked, articles with no
		/// open browser are then removed from the blog outright.
		/// </summary>
		public void QueryEmptyDeletedItems(Blog blog)
		{
			ArticleCollection articlesForRemoval = new ArticleCollection();
			foreach (Article art in blog.Articles)
			{
				if (art.Deleted)
				{
					articlesForRemoval.Add(art);
				}
			}

			if (articlesForRemoval.Count == 0) return;
			this.QueryDeleteArticles(articlesForRemoval.ToArray());
		}


		/// <summary>
		/// Unlike BlogBrowser_StatusTextChange, this does not check which tab sent it. Any
		/// browser's status text is shown.
		/// </summary>
		private void Browser_StatusTextChanged(object sender, DescribedEventArgs e)
		{
			this.TempStatusText = e.Description;
		}
		/// <summary>
		/// Only the selected tab refreshes the window through DocList_SelectionChanged and takes
		/// the new title. Any exception, such as one from having no selected tab, is swallowed.
		/// </summary>
		private void Browser_TitleChanged(object sender, StringModifiedEventArgs e)
		{
			try 
			{
				if (this.DocList.SelectedTab.Control == sender) 
				{
					this.DocList_SelectionChanged(this.DocList, new EventArgs());
					((TabPage)((WebBrowser)sender).Container).Title = e.NewValue;
				}
			} 
			catch (Exception) 
			{
			}
		}
	
		/// <summary>
		/// Converts a bitmap to an icon through its GDI icon handle, for use on new tab pages.
		/// </summary>
		public Icon ImageToIcon(System.Drawing.Bitmap img)
		{
			IntPtr handle = img.GetHicon();
			return Icon.FromHandle(handle);
		}

	}
}
