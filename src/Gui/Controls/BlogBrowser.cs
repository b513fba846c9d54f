/*
 * Shows one blog's articles and drops in a single user control. The Articles tab holds an ActiveX
 * grid and a web-browser preview pane, the Drops tab lists the blog's drops beside a configuration
 * control, and a find panel turns search input into an ArticleFilter. Setting Blog moves the event
 * subscriptions from the old blog to the new one, and PreloadTimer then calls ResetArticleList,
 * which rebuilds the grid from the articles the filter keeps and reports progress. Grid rows are
 * 1-based, and each row's COL_KEY cell holds the article id that every row-to-article lookup goes
 * through. Selections requested during a rebuild are parked and applied when it ends.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using AxPBGrid6;
using Galvirel;
using Galvirel.Applications;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Utilities;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.Publishing.WinForms;
using Microsoft.Win32;
using System.Drawing;
using System.Threading;
using System.IO;
using System.Reflection;
namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls 
{
	/// <summary>
	/// The control keeps handlers on its blog and drop list. Call Dispose or Unload, or set Blog to
	/// another value, before dropping it, or the blog keeps raising events into it.
	/// </summary>
	public class BlogBrowser : System.Windows.Forms.UserControl 
	{
		/// <summary>
		/// Page 0 is the Articles tab and page 1 the Drops tab, and CurrentView depends on that
		/// order.
		/// </summary>
		public Crownwood.Magic.Controls.TabControl ArticleListTabs;
		private Crownwood.Magic.Controls.TabPage ArticleListTab;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList BrowserImages;
		private Crownwood.Magic.Controls.TabPage DropsTab;
		private System.Windows.Forms.Splitter splitter1;
		private AxSHDocVw.AxWebBrowser ArticlePreview;
		private AxPBGrid6.AxPBGrid ArticleList;
		/// <summary>
		/// Blog and the Load handler enable this timer. Its tick turns itself off and then rebuilds
		/// the list, so the rebuild runs after the current event handler has returned.
		/// </summary>
		private System.Windows.Forms.Timer PreloadTimer;
		/// <summary>
		/// The designer gives this timer an interval of 5000 ms. RefreshPreview restarts it, so an
		/// article is marked read only after it has stayed in the preview for five seconds.
		/// </summary>
		private System.Windows.Forms.Timer ArticleReadTimer;
		private System.Windows.Forms.Panel DropConfigPanel;
		private System.Windows.Forms.ListBox DropList;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Button cmdExternUI;
		private System.Windows.Forms.Panel FindPanel;
		private System.Windows.Forms.Label lblFind;
		private System.Windows.Forms.Panel FindSimplePanel;
		private System.Windows.Forms.Button cmdFindAdvanced;
		private System.Windows.Forms.TextBox txtSimpleFind;
		private System.Windows.Forms.Button cmdSimpleSearch;
		private System.Windows.Forms.Button cmdFindClose;
		private System.Windows.Forms.Panel SimpleFindClosePanel;
		/// <summary>
		/// Runs with a 500 ms interval. ArticleList_Resize enables it, and its tick stores the list
		/// height as it is at that moment, so a resize that ends while it is running is still
		/// saved.
		/// </summary>
		private System.Windows.Forms.Timer SaveRegSettingsTimer;
		private System.Windows.Forms.Panel FilterAnyAllOptionPanel;
		private System.Windows.Forms.Panel BodyFilterPanel;
		private System.Windows.Forms.TextBox txtBodyFilter;
		private System.Windows.Forms.Panel TitleFilterPanel;
		private System.Windows.Forms.CheckBox chkBodyFilter;
		private System.Windows.Forms.CheckBox chkTitleFilter;
		private System.Windows.Forms.TextBox txtTitleFilter;
		private System.Windows.Forms.Panel SignificanceFilterPanel;
		private System.Windows.Forms.CheckBox chkSignificanceFilter;
		private System.Windows.Forms.ComboBox cboSignificanceFilter;
		private System.Windows.Forms.Panel DateFilterPanel;
		private System.Windows.Forms.CheckBox chkDateFilter;
		private System.Windows.Forms.Panel DateRayFilterPanel;
		private System.Windows.Forms.ComboBox cboDateRayDateRel;
		private System.Windows.Forms.ComboBox cboDateRangeFilterOption;
		private System.Windows.Forms.Label lblFilterMatchOption1;
		private System.Windows.Forms.ComboBox cboFilterMatchOption;
		private System.Windows.Forms.Label lblFilterMatchOption2;
		private System.Windows.Forms.DateTimePicker dtDateFilter;
		private System.Windows.Forms.DateTimePicker dtDateFilter2;
		private System.Windows.Forms.Panel PerformAdvSearchPanel;
		private System.Windows.Forms.Button cmdPerformAdvSearch;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel CategoryFilterPanel;
		private System.Windows.Forms.CheckBox chkCategoryFilter;
		private System.Windows.Forms.TextBox txtCategoryFilter;
		/// <summary>
		/// Load docks this transparent panel over the whole control, and the Enabled setter shows
		/// it whenever the control is disabled.
		/// </summary>
		private System.Windows.Forms.Panel DisablerPanel;
		public event EventHandler BlogLoading;
		public event EventHandler BlogLoaded;
		public event TempStatusTextEventHandler StatusTextChange;
		/// <summary>
		/// The constructor subscribes OnSelectedArticleChanged, so this event always has a
		/// listener. SelectNextArticle and ArticleList_SelectionChange raise it without a null
		/// check.
		/// </summary>
		public event BlogBrowserArticleChangedEventHandler SelectedArticleChanged;
		public event AxPBGrid6.__PBGrid_MouseUpEventHandler RequestArticleListContextMenu;
		public event BasicBlogEventHandler BlogNameChanged;
		/// <summary>
		/// Article maps to tab index 0 and Drop to tab index 1.
		/// </summary>
		public enum BlogBrowserView
		{
			Article,
			Drop
		}
		public BlogBrowserView CurrentView
		{
			get
			{
				// Any index other than 0, including -1 when no tab is selected, reads as Drop.
				if(ArticleListTabs.SelectedIndex == 0)
				{
					return BlogBrowserView.Article;
				}
				return BlogBrowserView.Drop;
			}
			set
			{
				switch(value)
				{
					case BlogBrowserView.Article:
						ArticleListTabs.SelectedIndex = 0;
						break;
					case BlogBrowserView.Drop:
						ArticleListTabs.SelectedIndex = 1;
						break;
				}
			}
		}
		/// <summary>
		/// Null until a blog is given. Many members, such as SelectedDrop and ResetDropList, go
		/// through Blog without checking it.
		/// </summary>
		protected Blog BlogObject = null;
		/// <summary>
		/// Whole percent written by ResetArticleList; it stays below 100 because the loop index
		/// stops one short of the article count.
		/// </summary>
		private short shLoadProgress = 0;
		/// <summary>
		/// While true, AutoPreview re-reads the user setting; setting AutoPreview clears it, and
		/// ResetArticleList sets it back to true on every reload.
		/// </summary>
		private bool bResetAutoPreviewCheck = true;
		/// <summary>
		/// Stored value of AutoPreview, read directly only once the user setting has been pinned.
		/// </summary>
		private bool bAutoPreview = false;
		private string sStatus = "";
		/// <summary>
		/// Keys must be exact event names on Blog (DropListChanged on its drop list), because
		/// ClearBlogSync looks each one up by reflection.
		/// </summary>
		private Hashtable BlogEventHandlers = new Hashtable();
		/// <summary>
		/// The filter that was in force when ShowFind opened the find panel. Both search buttons
		/// clone it as their base, and closing the panel puts it back.
		/// </summary>
		private ArticleFilter OriginalFilter = null;
		public short LoadProgress
		{
			get
			{
				return shLoadProgress;
			}
		}
		/// <summary>
		/// With the preview shown, the grid docks to the top. BringToFront makes the Fill-docked
		/// preview lay out after the grid and splitter, so it takes only the space left below them.
		/// </summary>
		public bool ShowPreviewPane
		{
			get
			{
				return ArticlePreview.Visible;
			}
			set
			{
				ArticlePreview.Visible = value;
				if(value)
				{
					ArticleList.Dock = DockStyle.Top;
					ArticlePreview.BringToFront();
				}
				else
				{
					ArticleList.Dock = DockStyle.Fill;
				}
			}
		}
		/// <summary>
		/// The getter follows the user setting until a value is assigned. Assigning rebuilds the
		/// list so that every row shows or drops its body excerpt.
		/// </summary>
		public bool AutoPreview
		{
			get
			{
				if(bResetAutoPreviewCheck)
				{
					bAutoPreview = App.UserViewSettings.AutoPreview;
				}
				return bAutoPreview;
			}
			set
			{
				bAutoPreview = value;
				bResetAutoPreviewCheck = false;
				if(BlogObject != null)
				{
					ResetArticleList();
				}
			}
		}
		public string Status
		{
			get
			{
				return sStatus;
			}
			// Every assignment is forwarded through StatusTextChange, even when the text has not
			// changed.
			set
			{
				sStatus = value;
				if(StatusTextChange != null)
				{
					StatusTextChange(this, new StatusUpdateEventArgs(value));
				}
			}
		}
		private ArticleFilter oFilter = null;
		/// <summary>
		/// Holds a single selection requested while the list was rebuilding; ResetArticleList
		/// applies it or drops it when the rebuild ends.
		/// </summary>
		private Article WaitingSelectedArticle = null;
		/// <summary>
		/// Multi-row counterpart of WaitingSelectedArticle, handled the same way at the end of
		/// ResetArticleList.
		/// </summary>
		private Article[] WaitingSelectedArticles = null;
		private Article oCurrentArticle = null;
		/// <summary>
		/// Becomes true once RefreshPreview has loaded its page into the browser; until then there
		/// is no document to write into.
		/// </summary>
		private bool bPreviewInit = false;
		/// <summary>
		/// Set before the preview page is loaded and cleared by ArticlePreview_NavigateComplete,
		/// which is what RefreshPreview's wait loop watches.
		/// </summary>
		private bool bArticlePreviewNavigating = false;
		/// <summary>
		/// Last article drawn in the preview, used to decide whether to scroll back to the top.
		/// </summary>
		private Article prevArt = null;
		/// <summary>
		/// Placeholder article shown in the preview during a rebuild, and later the first row's
		/// article when nothing was selected.
		/// </summary>
		private Article LoadArt = null;
		/// <summary>
		/// Set by CancelLoad and read by the rebuild loop at each article; ResetArticleList clears
		/// it at the end.
		/// </summary>
		private bool bCancelLoad = false;
		/// <summary>
		/// Starts true, so the selection getters return null until the first rebuild has finished.
		/// </summary>
		private bool bResettingList = true;
		/// <summary>
		/// True until the Load handler runs, so the sizes set while loading are not stored as user
		/// resizes.
		/// </summary>
		private bool bLoading = true;
		public class BlogBrowserArticleChangedEventArgs 
		{
			/// <summary>
			/// 1-based grid row of the new selection, or 0 when CreateArticle raises the event.
			/// </summary>
			public int ArticleRow;
			public Article SelectedArticle;
			public Article PreviouslySelectedArticle;
			public BlogBrowserArticleChangedEventArgs(Article art, Article prevArt, int row)
			{
				SelectedArticle = art;
				PreviouslySelectedArticle = prevArt;
				ArticleRow = row;
			}
		}
		public delegate void BlogBrowserArticleChangedEventHandler(object sender, BlogBrowserArticleChangedEventArgs e);
		/// <summary>
		/// Subscribing here means every raise of SelectedArticleChanged also moves CurrentArticle
		/// and redraws the preview.
		/// </summary>
		public BlogBrowser()
		{
			InitializeComponent();
			SelectedArticleChanged += new BlogBrowserArticleChangedEventHandler(OnSelectedArticleChanged);
		}
		/// <summary>
		/// Attaches the blog's events at once but does not enable PreloadTimer; the Load handler
		/// does that.
		/// </summary>
		public BlogBrowser(Blog blog) : this()
		{
			this.BlogObject = blog;
			ResetBlogSync();
		}
		public Blog Blog
		{
			get
			{
				return this.BlogObject;
			}
			set
			{
				// Runs while BlogObject still holds the old blog, because it needs that blog to
				// find the events to detach. A null value leaves the grid as it was.
				ClearBlogSync();
				this.BlogObject = value;
				if(this.BlogObject != null)
				{
					PreloadTimer.Enabled = true;
					ResetBlogSync();
				}
			}
		}
		/// <summary>
		/// Each key in BlogEventHandlers is resolved to an event by reflection and its recorded
		/// delegate is removed. The table is then emptied so that ResetBlogSync can add the same
		/// keys again; Hashtable.Add throws on a duplicate key.
		/// </summary>
		private void ClearBlogSync()
		{
			if(BlogObject != null)
			{
				foreach(DictionaryEntry de in BlogEventHandlers)
				{
					string evName = (string)de.Key;
					Delegate handle = (Delegate)de.Value;
					// DropListChanged is an event of the blog's drop list, the others of the blog.
					object source = evName == "DropListChanged" ? (object)BlogObject.Drops : BlogObject;
					System.Reflection.EventInfo evInfo = source.GetType().GetEvent(evName);
					evInfo.RemoveEventHandler(source, handle);
				}
				BlogEventHandlers.Clear();
			}
		}
		/// <summary>
		/// Subscribes seven handlers to the blog and its drop list, recording each one under its
		/// event name. A second call without ClearBlogSync in between throws from Hashtable.Add. It
		/// ends by rebuilding the drop list.
		/// </summary>
		private void ResetBlogSync()
		{
			StringModifiedEventHandler handler1 = new StringModifiedEventHandler(Blog_ArticleSettingChanged);
			this.Blog.ArticleSettingChanged += handler1;
			this.BlogEventHandlers.Add("ArticleSettingChanged", handler1);
			Galvirel.Applications.BlogObjects.Article.ArticleEventHandler handler2 = new Galvirel.Applications.BlogObjects.Article.ArticleEventHandler(Article_PublishedStateChanged);
			this.Blog.DropArticlePublishedStateChanged += handler2;
			this.BlogEventHandlers.Add("DropArticlePublishedStateChanged", handler2);
			Galvirel.Applications.BlogObjects.Blog.ArticleEventHandler handler3 = new Galvirel.Applications.BlogObjects.Blog.ArticleEventHandler(Blog_ArticleRemoved);
			this.Blog.ArticleRemoved += handler3;
			this.BlogEventHandlers.Add("ArticleRemoved", handler3);
			Galvirel.Applications.BlogObjects.Blog.ArticleEventHandler handler4 = new Galvirel.Applications.BlogObjects.Blog.ArticleEventHandler(Blog_ArticleDeletedStateChanged);
			this.Blog.ArticleDeletedStateChanged += handler4;
			this.BlogEventHandlers.Add("ArticleDeletedStateChanged", handler4);
			ElementModifiedEventHandler handler5 = new ElementModifiedEventHandler(Blog_ArticleChanged);
			this.Blog.ArticleChanged += handler5;
			this.BlogEventHandlers.Add("ArticleChanged", handler5);
			EventHandler handler6 = new EventHandler(Drops_DropListChanged);
			this.Blog.Drops.DropListChanged += handler6;
			this.BlogEventHandlers.Add("DropListChanged", handler6);
			StringModifiedEventHandler handler7 = new StringModifiedEventHandler(Blog_SettingChanged);
			this.Blog.SettingChanged += handler7;
			this.BlogEventHandlers.Add("SettingChanged", handler7);
			ResetDropList();
		}
		public bool ShowDeleted
		{
			get
			{
				return Filter.ShowDeleted;
			}
			set
			{
				// True shows only deleted articles and false only non-deleted ones, because the
				// two flags are always set opposite.
				Filter.ShowDeleted = value;
				Filter.ShowUndeleted = !value;		
				Filter.Description = "all deleted";
				if(BlogObject != null)
				{
					ResetArticleList(BlogObject, Filter);
				}
			}
		}
		public ArticleFilter Filter
		{
			get
			{
				// Created on first use, so Filter never returns null to its callers.
				if(oFilter == null)
				{
					oFilter = new ArticleFilter();
					oFilter.Description = "all non-deleted";
				}
				return oFilter;
			}
			set
			{
				oFilter = value;
				// Switches to the Articles tab before rebuilding, so the new results can be seen.
				ArticleListTabs.SelectedIndex = 0;
				if(BlogObject != null)
				{
					ResetArticleList(BlogObject, value);
				}
			}
		}
		/// <summary>
		/// Maps each Drop to its SettingChanged handler, so that ResetDropList can detach the
		/// handlers before it rebuilds the list.
		/// </summary>
		private Hashtable DropHandles = new Hashtable();
		/// <summary>
		/// EventHandled looks up keys in this table.
		/// </summary>
		private Hashtable EventHandles = new Hashtable();
		public Drop SelectedDrop
		{
			get
			{
				int selIndex = DropList.SelectedIndex;
				if(selIndex == -1)
				{
					return null;
				}
				// The list index equals the index in Blog.Drops because ResetDropList adds the
				// names in that order.
				Drop drop = this.Blog.Drops[selIndex];
				return drop;
			}
			set
			{
				if(value == null)
				{
					return;
				}
				// Drops are matched by reference. A drop that is not in the blog leaves the
				// selection unchanged.
				for(int i=0; i<this.Blog.Drops.Count; i++)
				{
					if(this.Blog.Drops[i] == value)
					{
						DropList.SelectedIndex = i;
						break;
					}
				}
			}
		}
		public Article[] SelectedArticles
		{
			// Parked articles come first. While the list is rebuilding, or when no row is
			// selected, the result is null. Otherwise every row whose column-1 cell is selected is
			// added.
			get
			{
				ArrayList retVal = new ArrayList();
				if(WaitingSelectedArticles != null)
				{
					return WaitingSelectedArticles;
				}
				if(!ArticleList.PB_Resetting && !bResettingList)
				{
					if(ArticleList.SelectedRow > 0 && ArticleList.SelectedRow <= ArticleList.Rows)
					{
						for(int i=1; i<=ArticleList.Rows; i++)
						{
							if(ArticleList.get_CellSelected(i, 1))
							{
								retVal.Add(GetArticleFromRow(i));
							}
						}
						return (Article[])retVal.ToArray(typeof(Article));
					}
					else
					{
						return null;
					}
				}
				else
				{
					return null;
				}
			}
			set
			{
				// With no value and no blog there is nothing to park or clear.
				if(value == null && BlogObject == null)
				{
					return;
				}
				WaitingSelectedArticles = null;
				// During a rebuild, or before a blog is set, the request is parked for
				// ResetArticleList to apply.
				if(bResettingList || BlogObject == null)
				{
					WaitingSelectedArticles = value;
				}
				else
				{
					if(value != null)
					{
						if(value.Length > 0)
						{
							// The first article becomes CurrentArticle, which also redraws the
							// preview; the rest are marked only in the grid.
							CurrentArticle = value[0];
						}
						foreach(Article art in value)
						{
							for(int i=1; i<=ArticleList.Rows; i++)
							{
								if(GetArticleRowId(i) == art.Id)
								{
									ArticleList.set_CellSelected(i, 3, true);
									break;
								}
							}
						}
					}
					else
					{
						CurrentArticle = null;
						try
						{
							// Clearing the grid's selection may throw, and that exception is
							// ignored.
							ArticleList.SelectedRow = 0;
						}
						catch{}
					}
				}
			}
		}
		public Article SelectedArticle
		{
			// Same order as SelectedArticles: the parked article first, null during a rebuild or
			// when no row is selected, otherwise the article of the selected row.
			get
			{
				if(WaitingSelectedArticle != null)
				{
					return WaitingSelectedArticle;
				}
				if(!ArticleList.PB_Resetting && !bResettingList)
				{
					if(ArticleList.SelectedRow > 0 && ArticleList.SelectedRow <= ArticleList.Rows)
					{
						return GetArticleFromRow(ArticleList.SelectedRow);
					}
					else
					{
						return null;
					}
				}
				else
				{
					return null;
				}
			}
			set
			{
				if(value == null && BlogObject == null)
				{
					return;
				}
				WaitingSelectedArticle = null;
				if(bResettingList || BlogObject == null)
				{
					WaitingSelectedArticle = value;
				}
				else
				{
					if(value != null)
					{
						// Rows are matched by id through COL_KEY. An article that is not in the
						// grid leaves the selection unchanged.
						for(int i=1; i<=ArticleList.Rows; i++)
						{
							if(GetArticleRowId(i) == value.Id)
							{
								ArticleList.SelectedRow = i;
								break;
							}
						}
					}
					else
					{
						CurrentArticle = null;
						try
						{
							ArticleList.SelectedRow = 0;
						}
						catch{}
					}
				}
			}
		}
		public Article CurrentArticle
		{
			get
			{
				return oCurrentArticle;
			}
			set
			{
				// A null value is stored without touching the preview. ResetArticleList writes the
				// field directly so that no redraw happens while it rebuilds.
				oCurrentArticle = value;
				if(value != null)
				{
					RefreshPreview();
				}
			}
		}
		/// <summary>
		/// Draws the selected article, or LoadArt when nothing is selected, into the preview. The
		/// first call loads the embedded page and waits for it. Each call then replaces the page's
		/// body with a header div and a body div, and restarts the read timer.
		/// </summary>
		private void RefreshPreview()
		{
			Article selArt = SelectedArticle;
			if(selArt != null)
			{
				ArticlePreview.Visible = App.UserViewSettings.DisplayPreviewPane;
			}
			if(selArt == null && LoadArt != null)
			{
				selArt = LoadArt;
			}
			// While the preview is hidden before its first load, the method returns early and
			// nothing is drawn until it is shown.
			if(!bPreviewInit)
			{
				if(!ArticlePreview.Visible)
				{
					return;
				}
				object o = null;
				bArticlePreviewNavigating = true;
				string previewHtm = (string)App.GetEmbeddedResource("Resources/ArticlePreview.htm");
				// A random ten-character part gives each temporary copy of the page its own file
				// name.
				string tempPreviewFileName = App.GetTempPath()+"PowerBlog_"+Galvirel.MiscUtil.RandomString(10, false)+".htm";
				StreamWriter sw = File.CreateText(tempPreviewFileName);
				sw.Write(previewHtm);
				sw.Flush();
				sw.Close();
				ArticlePreview.Navigate(tempPreviewFileName, ref o, ref o, ref o, ref o);
				// DoEvents lets the browser raise NavigateComplete2, whose handler clears the
				// flag; other queued events can run inside this loop as well.
				while(bArticlePreviewNavigating)
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(0);
				}
				bPreviewInit = true;
				// The browser already holds the page, so the temporary file is no longer needed.
				File.Delete(tempPreviewFileName);
			}
			string html = "<div id=\"PBPreviewHead\" class=\"PBPreviewHead\">"+
				GeneratePreviewHeader(selArt)+
				"</div>"+
				"<div id=\"PBPreviewBody\" class=\"PBPreviewBody\">";
			// XHTML bodies are inserted as they are and plain-text bodies are converted first; any
			// other encoding leaves the body div empty.
			if(selArt.BodyEncoding == Article.BodyTextEncoding.Xhtml)
			{
				html += selArt.Body;
			}
			else if(selArt.BodyEncoding == Article.BodyTextEncoding.DisplayText)
			{
				html += Util.TextToHtml(selArt.Body);
			}
			html += "</div>";
			PreviewDocument.body.innerHTML = html;
			// Turning the timer off and on restarts its five-second count for the article now
			// shown.
			ArticleReadTimer.Enabled = false;
			ArticleReadTimer.Enabled = true;
			// The page scrolls back to the top only when the article changes, so redrawing the
			// same article after an edit keeps the reader's place.
			if(selArt != prevArt)
			{
				PreviewDocument.parentWindow.execScript("document.parentWindow.scrollTo(0,0);", "Javascript");
				prevArt = selArt;
			}
		}
		/// <summary>
		/// The title is always shown, linked when the article has a URL. The blog, author, dates
		/// and modified note follow only once no rebuild is running, so during loading the header
		/// is just the title.
		/// </summary>
		private string GeneratePreviewHeader(Article art)
		{
			string previewHdr = "<span style=\"font-size:12pt;\"><b>";
			if(art.Url.Trim() != "")
			{
				previewHdr += "<a href=\""+HtmlText(art.Url)+"\">";
			}
			previewHdr += HtmlText(art.Title);
			if(art.Url.Trim() != "")
			{
				previewHdr += "</a>";
			}
			previewHdr += "</b></span>";

			if(!bResettingList)
			{
				if(art.OwnerBlog.Url.Trim() != "")
				{
					previewHdr += "<br><a href=\""+HtmlText(art.OwnerBlog.Url)+"\">"+HtmlText(art.OwnerBlog.Name)+"</a>";
				}
				// With an author name, the optional author URL links the name and an e-mail adds a
				// separate link. Without a name, the e-mail address itself becomes the author
				// line.
				if(art.Author != "")
				{
					if(art.AuthorUrl != "")
					{
						previewHdr += "<br>Author: <a href=\""+HtmlText(art.AuthorUrl)+"\">"+HtmlText(art.Author)+"</a>";
					}
					else
					{
						previewHdr += "<br>Author: "+HtmlText(art.Author);
					}
					if(art.AuthorEmail != "")
					{
						previewHdr += " &nbsp;[ <a href=\"mailto:"+HtmlText(art.AuthorEmail)+"\">email</a> ]";
					}
				}
				else
				{
					if(art.AuthorEmail != "")
					{
						previewHdr += "<br>Author: <a href=\"mailto:"+HtmlText(art.AuthorEmail)+"\">"+HtmlText(art.AuthorEmail)+"</a>";
					}
				}
				if(art.PublishDateString != "")
				{
					previewHdr += "<br>Published: "+art.PublishDate.ToString();
				}
				if(art.ModifyDateString != "")
				{
					previewHdr += "<br>Modified: "+art.ModifyDate.ToString();
				}
				if(art.Modified)
				{
					previewHdr += "<div class=\"PBPreviewHeadInfo\">This article has been modified since it was last published.</div>";
				}
			}
			return previewHdr;
		}
		private static string HtmlText(string value)
		{
			// For example, "a<b & c" becomes "a&lt;b &amp; c", so article text cannot add markup
			// to the header.
			return System.Net.WebUtility.HtmlEncode(value);
		}
		mshtml.HTMLDocument PreviewDocument
		{
			get
			{
				// The browser's document as an mshtml document; RefreshPreview writes into it only
				// after its page has loaded.
				return (mshtml.HTMLDocument)ArticlePreview.Document;
			}
		}
		private void SetupArticleList()
		{
			// Called from the Load handler. The grid is set up with the blog's id only when a blog
			// is already set.
			ArticleList.PB_HandleSorting = true;
			ArticleList.Clear(true);
			if(BlogObject != null)
			{
				ArticleList.PB_Setup(1, "PowerBlog 2", BlogObject.Id);
			}
		}
		public string GetArticleRowId(int r)
		{
			// Row 0 or below gives an empty id instead of a grid read, unlike ArticleIdFromRow,
			// which throws.
			if(r<=0)
			{
				return "";
			}
			return (string)ArticleList.get_Cell(r, (int)ArticleList.get_ColumnIndex("COL_KEY")).Text;
		}
		public Article GetArticleFromRow(int row)
		{
			// Looks the article up in the blog by the id stored in the row.
			return this.Blog.Articles[GetArticleRowId(row)];
		}
		public void ResetArticleList()
		{
			ResetArticleList(this.Blog, Filter);
		}
		public void CancelLoad()
		{
			// Only takes effect during a rebuild, where the loop checks the flag before each
			// article; it is cleared again when the rebuild ends.
			if(bResettingList)
			{
				bCancelLoad = true;
			}
		}
		public bool Loading
		{
			get
			{
				return bResettingList;
			}
		}
		/// <summary>
		/// Rebuilds the grid from the blog. lock(this) does not block a second call on the same
		/// thread, which DoEvents can cause, so the grid's PB_Resetting flag is what turns such a
		/// nested call away. Progress goes to StatusTextChange and to the loading page in the
		/// preview.
		/// </summary>
		public void ResetArticleList(Blog blog, ArticleFilter filter)
		{
			lock(this)
			{
				Cursor = System.Windows.Forms.Cursors.WaitCursor;
				// Read before the reset flag is set, as the selection reads null while it is.
				Article selected = SelectedArticle;
				bResettingList = true;
				bResetAutoPreviewCheck = true;
				bool showDeleted = filter.ShowDeleted;
				oCurrentArticle = null;
				if(blog != null)
				{
					Article currentArticle = null;
					int aNum = 0;
					// Stops at the first matching article; aNum is only 0 or 1 and just tells
					// whether anything matches.
					for(int a=0; a<blog.Articles.Count; a++)
					{
						if(Filter.Match(blog.Articles[a]))
						{
							aNum++;
							break;
						}
					}
					if(aNum > 0)
					{
						ArticlePreview.Visible = App.UserViewSettings.DisplayPreviewPane;
						Status = "Loading, please wait...";
						if(BlogLoading != null)
						{
							BlogLoading(this, new EventArgs());
						}
						Cursor = System.Windows.Forms.Cursors.AppStarting;
						// A nested call arriving through DoEvents returns here, and the outer call
						// clears the flags when it finishes.
						if(ArticleList.PB_Resetting)
						{
							return;
						}
						ArticleList.PB_Resetting = true;
						this.BlogObject = blog;
						// Taken before the grid is cleared, so the same article can be selected
						// again after the reload.
						currentArticle = selected;
						ArticleList.PB_SetMousePointer(11);
						Application.DoEvents();
						ArticleList.Clear(false);
						// Placeholder article whose body is a loading page. The loop updates the
						// elements with the ids loadinfo and progresstable through script.
						Article loadArt = new Article();
						loadArt.Author = "";
						loadArt.AuthorNickname = "";
						loadArt.AuthorEmail = "";
						loadArt.AuthorUrl = "";
						loadArt.CreateDateString = "";
						LoadArt = loadArt;
						loadArt.Title = "[ loading... ]";
						loadArt.Author = "";
						loadArt.AuthorNickname = "";
						loadArt.Body = "<table width=\"100%\" height=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">"+
							"<tr>"+
							"<td valign=\"middle\" align=\"center\">"+
							"<font size=\"2\">"+
							"<div id=\"loadinfo\">loading article 1 of "+BlogObject.Articles.Count+"</div>"+
							"</font>\r\n"+
							"<div>"+
							"<table id=\"loadtable\" border=\"1\" height=\"15px\" bordercolor=\"#e0e0e0\" width=\""+(1*200)+"px\" cellpadding=\"0\" cellspacing=\"0\">"+
							"<tr>"+
							"<td>"+
							"<table id=\"progresstable\" border=\"0\" bgcolor=\"#e0e0e0\" width=\"1\" height=\"100%=\">"+
							"<tr>"+
							"<td></td>"+
							"</tr>"+
							"</table>"+
							"</td>"+
							"</tr>"+
							"</table>"+
							"</div>"+
							"</td>"+
							"</tr>"+
							"</table>";
						RefreshPreview();
						Application.DoEvents();
						// The placeholder row is shown briefly, then cleared before the real rows
						// are added.
						AddArticleListRow(loadArt);
						// Drawing is turned off for the bulk add and turned back on after the
						// sort.
						ArticleList.Redraw = false;
						ArticleList.Clear(false);
						int articlesToGet = BlogObject.Articles.Count;
						int articlesGot = 0;
						for(int a=0; a<BlogObject.Articles.Count; a++)
						{
							if(bCancelLoad)
							{
								break;
							}
							Article art = BlogObject.Articles[a];
							if(filter == null)
							{
								filter = Filter;
							}
							if(filter == null)
							{
								filter = new ArticleFilter();
							}
							// The deleted state is checked before the filter: with showDeleted
							// only deleted articles pass, otherwise only non-deleted ones.
							if((showDeleted && art.Deleted) || (!art.Deleted && !showDeleted))
							{
								if(filter.Match(art))
								{
									if(AddArticleListRow(art) != 0)
									{
										articlesGot++;
									}
									// Progress counts every article scanned. With 5 of 8 the value
									// is 62.5, the text is cut at the decimal point, and the
									// result is 62. A whole result such as 50 has no point, so the
									// previous value stays.
									string percent = (((double)a / (double)articlesToGet) * 100).ToString();
									if(percent.IndexOf(".") > -1)
									{
										percent = percent.Substring(0, percent.IndexOf("."));
										shLoadProgress = Int16.Parse(percent);
									}
									if(StatusTextChange != null)
									{
										StatusTextChange(this, new StatusUpdateEventArgs("Loading, please wait...", LoadProgress));
									}
									// A preview that was hidden since the start has no page to update.
									if(bPreviewInit)
									{
										((mshtml.HTMLDocument)ArticlePreview.Document).parentWindow.execScript("document.all.loadinfo.innerText=\"loading article "+a+" of "+BlogObject.Articles.Count+" ("+LoadProgress+"%)\";", "Javascript");
										((mshtml.HTMLDocument)ArticlePreview.Document).parentWindow.execScript("document.all.progresstable.style.width=\""+LoadProgress*2+"\";", "Javascript");
									}
									Application.DoEvents();
								}
							}
						}
					}
					else
					{
						// No article matches, so the grid is emptied and the preview hidden.
						ArticleList.PB_Resetting = true;
						ArticleList.Clear(false);
						ArticlePreview.Visible = false;
						ArticleList.PB_Resetting = false;
					}
					ArticleList.PB_ReSort();
					ArticleList.Redraw = true;
					// The article selected before the rebuild is selected again. If there was
					// none, the first row's article is previewed.
					if(ArticleList.Rows > 0)
					{
						if(currentArticle != null)
						{
							SelectedArticle = currentArticle;
						}
						else
						{
							LoadArt = GetArticleFromRow(1);
							RefreshPreview();
						}
					}
					bResettingList = false;
					ArticleList.PB_SetMousePointer(0);
					ArticleList.PB_Resetting = false;
					this.Cursor = System.Windows.Forms.Cursors.Default;
					if(BlogLoaded != null)
					{
						BlogLoaded(this, new EventArgs());
					}
					Status = "Loaded.";
					if(ArticleList.Rows > 0)
					{
						ArticleList.SelectedRow = 1;
						RefreshPreview();
					}
				}
				else
				{
					bResettingList = false;
					// A null blog is reported after the flag is cleared, so the control does not
					// stay in the rebuilding state.
					throw new NullReferenceException("A null value was sent to BlogBrowser.ResetArticleList(..) where a Blog object was expected.");
				}
				bCancelLoad = false;
				bResettingList = false;
				this.Cursor = System.Windows.Forms.Cursors.Default;
				// Parked selections are applied only after the reset flag is cleared; before that,
				// the setters would simply park them again. Those the filter leaves out are dropped.
				if(WaitingSelectedArticle != null && Filter.Match(WaitingSelectedArticle))
				{
					SelectedArticle = WaitingSelectedArticle;
				}
				WaitingSelectedArticle = null;
				if(WaitingSelectedArticles != null)
				{
					bool matchedAll = true;
					foreach(Article art in WaitingSelectedArticles)
					{
						if(!Filter.Match(art))
						{
							matchedAll = false;
						}
					}
					if(matchedAll)
					{
						// The array is kept in a local because the setter clears the field before
						// it uses its value.
						Article[] articles = WaitingSelectedArticles;
						WaitingSelectedArticles = null;
						SelectedArticles = articles;
					}
					WaitingSelectedArticles = null;
				}
			}
		}
		public int AddArticleListRow(Article art)
		{
			// RowBefore 0 puts the new row at the top of a filled grid, or appends it to an empty
			// one.
			return AddArticleListRow(art, 0);
		}
		/// <summary>
		/// Returns 0 when the article is not in its blog or is already in the grid. Otherwise it
		/// returns the insert position: 1 when a filled grid gets a new first row, or -1 when an
		/// empty grid has the row appended. That lets callers treat any nonzero result as added.
		/// </summary>
		public int AddArticleListRow(Article art, int RowBefore)
		{
			if(!art.OwnerBlog.ArticleExists(art))
			{
				return 0;
			}
			if(GetArticleRow(art) > 0)
			{
				return 0;
			}
			if(RowBefore == 0)
			{
				if(ArticleList.Rows > 0)
				{
					RowBefore = 1;
				}
				else
				{
					RowBefore = -1;
				}
			}
			// The grid gets a key made of the blog id and the article id, while COL_KEY below
			// holds only the article id that lookups compare against.
			ArticleList.AddRow(RowBefore, art.OwnerBlog.Id+":"+art.Id, true, 16, false, 1);
			int thisRow = 0;
			// An append lands on the last row, and an insert takes the position it was inserted
			// before.
			if(RowBefore < 1)
			{
				thisRow = ArticleList.Rows;
			}
			else
			{
				thisRow = RowBefore;
			}
			ArticleList.get_Cell(thisRow, GetArticleListRealColIndex("COL_KEY")).Text = art.Id;
			ArticleList.PB_SetArticleHdrColumn(thisRow, GetArticleListRealColIndex("COL_BLOGKEY"), art.OwnerBlog.Id, ArticleList.Font.Name, !art.ReadState);
			ResetArticleListRow(art);
			return RowBefore;
		}
		public void RemoveArticleListRow(Article art)
		{
			int artIndex = GetArticleRow(art);
			ArticleList.RemoveRow(artIndex);
		}
		/// <summary>
		/// Rewrites every column of the article's row from the article. Rows for unread articles
		/// are bold, and read ones are explicitly un-bolded. If the article is the current one, the
		/// preview is redrawn too.
		/// </summary>
		public void ResetArticleListRow(Article art)
		{
			if(ArticleList.Rows == 0)
			{
				return;
			}
			int r = GetArticleRow(art);
			if(r == 0)
			{
				return;
			}
			string cDate = art.CreateDate.ToString();
			// An article without a stored create date shows an empty cell instead of a formatted
			// default date; the publish and modify dates below work the same way.
			if(art.CreateDateString == "")
			{
				cDate = "";
			}
			string pDate = art.PublishDate.ToString();
			if(art.PublishDateString == "")
			{
				pDate = "";
			}
			string mDate = art.ModifyDate.ToString();
			if(art.ModifyDateString == "")
			{
				mDate = "";
			}
			ArticleList.PB_SetArticleSigColumn(r, GetArticleListRealColIndex("COL_SIGNIFICANCE"), art.Significance);
			ArticleList.PB_SetArticlePubColumn(r, GetArticleListRealColIndex("COL_PUBLISH"), pDate, art.Modified, art.Deleted);
			ArticleList.PB_SetArticleHdrColumn(r, GetArticleListRealColIndex("COL_TITLE"), art.Title, ArticleList.Font.Name, !art.ReadState);
			ArticleList.PB_SetArticleHdrColumn(r, GetArticleListRealColIndex("COL_AUTHOR"), art.Author, ArticleList.Font.Name, !art.ReadState);
			ArticleList.PB_SetArticleHdrColumn(r, GetArticleListRealColIndex("COL_CREATEDATE"), cDate, ArticleList.Font.Name, !art.ReadState);
			ArticleList.PB_SetArticleHdrColumn(r, GetArticleListRealColIndex("COL_PUBLISHDATE"), pDate, ArticleList.Font.Name, !art.ReadState);
			ArticleList.PB_SetArticleHdrColumn(r, GetArticleListRealColIndex("COL_MODIFYDATE"), mDate, ArticleList.Font.Name, !art.ReadState);
			ArticleList.PB_SetArticleHdrColumn(r, GetArticleListRealColIndex("COL_CATEGORY"), art.Category, ArticleList.Font.Name, !art.ReadState);
			ArticleList.PB_SetArticleHdrColumn(r, GetArticleListRealColIndex("COL_BLOGKEY"), art.OwnerBlog.Id, ArticleList.Font.Name, !art.ReadState);
			if(art.ReadState)
			{
				for(int x=1; x<=ArticleList.Columns; x++)
				{
					PBGrid6.cGridCell cell = ArticleList.get_Cell(r, x);
					cell.Font.Bold = false;
				}
			}
			if(AutoPreview)
			{
				string preview = art.BodyText;
				// Long bodies are cut to fit 200 characters: 197 characters plus "..." is 200, so
				// a 250-character body is cut and a 199-character body is kept.
				if(preview.Length >= 200)
				{
					preview = preview.Substring(0, 197)+"...";
				}
				ArticleList.PB_SetArticleBdyColumn(
					r,
					GetArticleListRealColIndex("COL_BODY"),
					preview,
					true,
					ArticleList.Font.Name,
					false,
					true,
					ColorTranslator.ToWin32(Color.Blue));
			}
			else
			{
				ArticleList.PB_SetArticleBdyColumn(
					r,
					GetArticleListRealColIndex("COL_BODY"),
					"",
					false,
					ArticleList.Font.Name,
					false,
					true,
					ColorTranslator.ToWin32(Color.Blue));
			}
			this.Refresh();
			if(art == CurrentArticle)
			{
				RefreshPreview();
			}
		}
		/// <summary>
		/// Linear scan of the COL_KEY cells, comparing article ids. Returns the 1-based row, or 0
		/// when the article is not listed.
		/// </summary>
		public int GetArticleRow(Article art)
		{
			string id = art.Id;
			int idCol = GetArticleListRealColIndex("COL_KEY");
			int row = 0;
			for(int i=0; i<ArticleList.Rows; i++)
			{
				PBGrid6.cGridCell cell = ArticleList.get_Cell(i+1, idCol);
				string txt = (string)cell.Text;
				if(txt == id)
				{
					return i+1;
				}
			}
			return row;
		}
		/// <summary>
		/// Columns are found by their key rather than by a fixed position.
		/// </summary>
		private int GetArticleListRealColIndex(string colKey)
		{
			return (int)ArticleList.get_ColumnIndex(colKey);
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Any exception raised while tearing down, including from base.Dispose, is swallowed.
			try
			{
				if( disposing )
				{
					// Runs before BlogObject is cleared because it needs the blog to find the
					// events to detach.
					ClearBlogSync();
					oCurrentArticle = null;
					oFilter = null;
					BlogObject = null;
					ArticleList = null;
					ArticleReadTimer.Enabled = false;
					PreloadTimer.Enabled = false;
					SaveRegSettingsTimer.Enabled = false;
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
			catch{}
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BlogBrowser));
			this.ArticleListTabs = new Crownwood.Magic.Controls.TabControl();
			this.ArticleListTab = new Crownwood.Magic.Controls.TabPage();
			this.ArticlePreview = new AxSHDocVw.AxWebBrowser();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.ArticleList = new AxPBGrid6.AxPBGrid();
			this.BrowserImages = new System.Windows.Forms.ImageList(this.components);
			this.DropsTab = new Crownwood.Magic.Controls.TabPage();
			this.cmdExternUI = new System.Windows.Forms.Button();
			this.DropConfigPanel = new System.Windows.Forms.Panel();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.DropList = new System.Windows.Forms.ListBox();
			this.PreloadTimer = new System.Windows.Forms.Timer(this.components);
			this.ArticleReadTimer = new System.Windows.Forms.Timer(this.components);
			this.FindPanel = new System.Windows.Forms.Panel();
			this.PerformAdvSearchPanel = new System.Windows.Forms.Panel();
			this.cmdPerformAdvSearch = new System.Windows.Forms.Button();
			this.DateFilterPanel = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.dtDateFilter2 = new System.Windows.Forms.DateTimePicker();
			this.dtDateFilter = new System.Windows.Forms.DateTimePicker();
			this.DateRayFilterPanel = new System.Windows.Forms.Panel();
			this.cboDateRangeFilterOption = new System.Windows.Forms.ComboBox();
			this.cboDateRayDateRel = new System.Windows.Forms.ComboBox();
			this.chkDateFilter = new System.Windows.Forms.CheckBox();
			this.SignificanceFilterPanel = new System.Windows.Forms.Panel();
			this.cboSignificanceFilter = new System.Windows.Forms.ComboBox();
			this.chkSignificanceFilter = new System.Windows.Forms.CheckBox();
			this.CategoryFilterPanel = new System.Windows.Forms.Panel();
			this.txtCategoryFilter = new System.Windows.Forms.TextBox();
			this.chkCategoryFilter = new System.Windows.Forms.CheckBox();
			this.BodyFilterPanel = new System.Windows.Forms.Panel();
			this.txtBodyFilter = new System.Windows.Forms.TextBox();
			this.chkBodyFilter = new System.Windows.Forms.CheckBox();
			this.TitleFilterPanel = new System.Windows.Forms.Panel();
			this.txtTitleFilter = new System.Windows.Forms.TextBox();
			this.chkTitleFilter = new System.Windows.Forms.CheckBox();
			this.FilterAnyAllOptionPanel = new System.Windows.Forms.Panel();
			this.lblFilterMatchOption2 = new System.Windows.Forms.Label();
			this.cboFilterMatchOption = new System.Windows.Forms.ComboBox();
			this.lblFilterMatchOption1 = new System.Windows.Forms.Label();
			this.FindSimplePanel = new System.Windows.Forms.Panel();
			this.txtSimpleFind = new System.Windows.Forms.TextBox();
			this.cmdSimpleSearch = new System.Windows.Forms.Button();
			this.cmdFindAdvanced = new System.Windows.Forms.Button();
			this.SimpleFindClosePanel = new System.Windows.Forms.Panel();
			this.cmdFindClose = new System.Windows.Forms.Button();
			this.lblFind = new System.Windows.Forms.Label();
			this.SaveRegSettingsTimer = new System.Windows.Forms.Timer(this.components);
			this.DisablerPanel = new System.Windows.Forms.Panel();
			this.ArticleListTabs.SuspendLayout();
			this.ArticleListTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.ArticlePreview)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.ArticleList)).BeginInit();
			this.DropsTab.SuspendLayout();
			this.FindPanel.SuspendLayout();
			this.PerformAdvSearchPanel.SuspendLayout();
			this.DateFilterPanel.SuspendLayout();
			this.DateRayFilterPanel.SuspendLayout();
			this.SignificanceFilterPanel.SuspendLayout();
			this.CategoryFilterPanel.SuspendLayout();
			this.BodyFilterPanel.SuspendLayout();
			this.TitleFilterPanel.SuspendLayout();
			this.FilterAnyAllOptionPanel.SuspendLayout();
			this.FindSimplePanel.SuspendLayout();
			this.SimpleFindClosePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ArticleListTabs
			// 
			this.ArticleListTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ArticleListTabs.IDEPixelArea = true;
			this.ArticleListTabs.Location = new System.Drawing.Point(0, 272);
			this.ArticleListTabs.Name = "ArticleListTabs";
			this.ArticleListTabs.SelectedIndex = 0;
			this.ArticleListTabs.SelectedTab = this.ArticleListTab;
			this.ArticleListTabs.Size = new System.Drawing.Size(408, 216);
			this.ArticleListTabs.TabIndex = 0;
			this.ArticleListTabs.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[] {
																				 this.ArticleListTab,
																				 this.DropsTab});
			this.ArticleListTabs.SelectionChanged += new System.EventHandler(this.ArticleListTabs_SelectionChanged);
			// 
			// ArticleListTab
			// 
			this.ArticleListTab.BackColor = System.Drawing.SystemColors.ControlDark;
			this.ArticleListTab.Controls.Add(this.ArticlePreview);
			this.ArticleListTab.Controls.Add(this.splitter1);
			this.ArticleListTab.Controls.Add(this.ArticleList);
			this.ArticleListTab.ImageIndex = 0;
			this.ArticleListTab.ImageList = this.BrowserImages;
			this.ArticleListTab.Location = new System.Drawing.Point(0, 0);
			this.ArticleListTab.Name = "ArticleListTab";
			this.ArticleListTab.Size = new System.Drawing.Size(408, 191);
			this.ArticleListTab.TabIndex = 3;
			this.ArticleListTab.Title = "Articles";
			// 
			// ArticlePreview
			// 
			this.ArticlePreview.ContainingControl = this;
			this.ArticlePreview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ArticlePreview.Enabled = true;
			this.ArticlePreview.Location = new System.Drawing.Point(0, 164);
			this.ArticlePreview.OcxState = ((System.Windows.Forms.AxHost.State) (resources.GetObject("ArticlePreview.OcxState")));
			this.ArticlePreview.Size = new System.Drawing.Size(408, 27);
			this.ArticlePreview.TabIndex = 6;
			this.ArticlePreview.StatusTextChange += new AxSHDocVw.DWebBrowserEvents2_StatusTextChangeEventHandler(this.ArticlePreview_StatusTextChange);
			this.ArticlePreview.NavigateComplete2 += new AxSHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler(this.ArticlePreview_NavigateComplete);
			this.ArticlePreview.NewWindow2 += new AxSHDocVw.DWebBrowserEvents2_NewWindow2EventHandler(this.ArticlePreview_NewWindow2);
			this.ArticlePreview.BeforeNavigate2 += new AxSHDocVw.DWebBrowserEvents2_BeforeNavigate2EventHandler(this.ArticlePreview_BeforeNavigate);
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.SystemColors.Control;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 160);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(408, 4);
			this.splitter1.TabIndex = 4;
			this.splitter1.TabStop = false;
			this.splitter1.MouseEnter += new System.EventHandler(this.splitter1_MouseEnter);
			this.splitter1.MouseLeave += new System.EventHandler(this.splitter1_MouseLeave);
			// 
			// ArticleList
			// 
			this.ArticleList.ContainingControl = this;
			this.ArticleList.Dock = System.Windows.Forms.DockStyle.Top;
			this.ArticleList.Enabled = true;
			this.ArticleList.Location = new System.Drawing.Point(0, 0);
			this.ArticleList.Name = "ArticleList";
			this.ArticleList.OcxState = ((System.Windows.Forms.AxHost.State) (resources.GetObject("ArticleList.OcxState")));
			this.ArticleList.Size = new System.Drawing.Size(408, 160);
			this.ArticleList.TabIndex = 7;
			this.ArticleList.KeyDownEvent += new AxPBGrid6.__PBGrid_KeyDownEventHandler(this.ArticleList_KeyDown);
			this.ArticleList.Resize += new System.EventHandler(this.ArticleList_Resize);
			this.ArticleList.MouseDownEvent += new AxPBGrid6.__PBGrid_MouseDownEventHandler(this.ArticleList_MouseDown);
			this.ArticleList.ColumnWidthStartChange += new AxPBGrid6.__PBGrid_ColumnWidthStartChangeEventHandler(this.ArticleList_ColumnWidthStartChange);
			this.ArticleList.DblClick += new AxPBGrid6.__PBGrid_DblClickEventHandler(this.ArticleList_DblClick);
			this.ArticleList.ColumnOrderChanged += new System.EventHandler(this.ArticleList_ColumnOrderChanged);
			this.ArticleList.ColumnWidthChanging += new AxPBGrid6.__PBGrid_ColumnWidthChangingEventHandler(this.ArticleList_ColumnWidthChanging);
			this.ArticleList.ColumnWidthChanged += new AxPBGrid6.__PBGrid_ColumnWidthChangedEventHandler(this.ArticleList_ColumnWidthChanged);
			this.ArticleList.ColumnClick += new AxPBGrid6.__PBGrid_ColumnClickEventHandler(this.ArticleList_ColumnClick);
			this.ArticleList.SelectionChange += new AxPBGrid6.__PBGrid_SelectionChangeEventHandler(this.ArticleList_SelectionChange);
			this.ArticleList.MouseMoveEvent += new AxPBGrid6.__PBGrid_MouseMoveEventHandler(this.ArticleList_MouseMove);
			this.ArticleList.MouseUpEvent += new AxPBGrid6.__PBGrid_MouseUpEventHandler(this.ArticleList_MouseUp);
			this.ArticleList.AfterMouseDown += new AxPBGrid6.__PBGrid_AfterMouseDownEventHandler(this.ArticleList_AfterMouseDown);
			// 
			// BrowserImages
			// 
			this.BrowserImages.ImageSize = new System.Drawing.Size(16, 16);
			this.BrowserImages.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("BrowserImages.ImageStream")));
			this.BrowserImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// DropsTab
			// 
			this.DropsTab.Controls.Add(this.cmdExternUI);
			this.DropsTab.Controls.Add(this.DropConfigPanel);
			this.DropsTab.Controls.Add(this.splitter2);
			this.DropsTab.Controls.Add(this.DropList);
			this.DropsTab.ImageIndex = 14;
			this.DropsTab.ImageList = this.BrowserImages;
			this.DropsTab.Location = new System.Drawing.Point(0, 0);
			this.DropsTab.Name = "DropsTab";
			this.DropsTab.Selected = false;
			this.DropsTab.Size = new System.Drawing.Size(408, 191);
			this.DropsTab.TabIndex = 4;
			this.DropsTab.Title = "Drops";
			// 
			// cmdExternUI
			// 
			this.cmdExternUI.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cmdExternUI.BackColor = System.Drawing.Color.Transparent;
			this.cmdExternUI.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdExternUI.Image = ((System.Drawing.Image) (resources.GetObject("cmdExternUI.Image")));
			this.cmdExternUI.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.cmdExternUI.Location = new System.Drawing.Point(382, 2);
			this.cmdExternUI.Name = "cmdExternUI";
			this.cmdExternUI.Size = new System.Drawing.Size(24, 24);
			this.cmdExternUI.TabIndex = 7;
			this.cmdExternUI.Click += new System.EventHandler(this.cmdExternUI_Click);
			// 
			// DropConfigPanel
			// 
			this.DropConfigPanel.AutoScroll = true;
			this.DropConfigPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DropConfigPanel.Location = new System.Drawing.Point(124, 0);
			this.DropConfigPanel.Name = "DropConfigPanel";
			this.DropConfigPanel.Size = new System.Drawing.Size(284, 191);
			this.DropConfigPanel.TabIndex = 3;
			// 
			// splitter2
			// 
			this.splitter2.Location = new System.Drawing.Point(120, 0);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(4, 191);
			this.splitter2.TabIndex = 6;
			this.splitter2.TabStop = false;
			// 
			// DropList
			// 
			this.DropList.Dock = System.Windows.Forms.DockStyle.Left;
			this.DropList.Location = new System.Drawing.Point(0, 0);
			this.DropList.Name = "DropList";
			this.DropList.Size = new System.Drawing.Size(120, 191);
			this.DropList.TabIndex = 5;
			this.DropList.SelectedIndexChanged += new System.EventHandler(this.DropList_SelectedIndexChanged);
			// 
			// PreloadTimer
			// 
			this.PreloadTimer.Tick += new System.EventHandler(this.PreloadTimer_Tick);
			// 
			// ArticleReadTimer
			// 
			this.ArticleReadTimer.Interval = 5000;
			this.ArticleReadTimer.Tick += new System.EventHandler(this.ArticleReadTimer_Tick);
			// 
			// FindPanel
			// 
			this.FindPanel.Controls.Add(this.PerformAdvSearchPanel);
			this.FindPanel.Controls.Add(this.DateFilterPanel);
			this.FindPanel.Controls.Add(this.SignificanceFilterPanel);
			this.FindPanel.Controls.Add(this.CategoryFilterPanel);
			this.FindPanel.Controls.Add(this.BodyFilterPanel);
			this.FindPanel.Controls.Add(this.TitleFilterPanel);
			this.FindPanel.Controls.Add(this.FilterAnyAllOptionPanel);
			this.FindPanel.Controls.Add(this.FindSimplePanel);
			this.FindPanel.Controls.Add(this.lblFind);
			this.FindPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.FindPanel.DockPadding.All = 4;
			this.FindPanel.Location = new System.Drawing.Point(0, 0);
			this.FindPanel.Name = "FindPanel";
			this.FindPanel.Size = new System.Drawing.Size(408, 272);
			this.FindPanel.TabIndex = 1;
			this.FindPanel.Visible = false;
			// 
			// PerformAdvSearchPanel
			// 
			this.PerformAdvSearchPanel.Controls.Add(this.cmdPerformAdvSearch);
			this.PerformAdvSearchPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.PerformAdvSearchPanel.DockPadding.All = 4;
			this.PerformAdvSearchPanel.Location = new System.Drawing.Point(68, 240);
			this.PerformAdvSearchPanel.Name = "PerformAdvSearchPanel";
			this.PerformAdvSearchPanel.Size = new System.Drawing.Size(336, 32);
			this.PerformAdvSearchPanel.TabIndex = 7;
			// 
			// cmdPerformAdvSearch
			// 
			this.cmdPerformAdvSearch.Dock = System.Windows.Forms.DockStyle.Left;
			this.cmdPerformAdvSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdPerformAdvSearch.Location = new System.Drawing.Point(4, 4);
			this.cmdPerformAdvSearch.Name = "cmdPerformAdvSearch";
			this.cmdPerformAdvSearch.Size = new System.Drawing.Size(144, 24);
			this.cmdPerformAdvSearch.TabIndex = 0;
			this.cmdPerformAdvSearch.Text = "Perform Advanced Search";
			this.cmdPerformAdvSearch.Click += new System.EventHandler(this.cmdPerformAdvSearch_Click);
			// 
			// DateFilterPanel
			// 
			this.DateFilterPanel.Controls.Add(this.label1);
			this.DateFilterPanel.Controls.Add(this.dtDateFilter2);
			this.DateFilterPanel.Controls.Add(this.dtDateFilter);
			this.DateFilterPanel.Controls.Add(this.DateRayFilterPanel);
			this.DateFilterPanel.Controls.Add(this.chkDateFilter);
			this.DateFilterPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.DateFilterPanel.DockPadding.Top = 8;
			this.DateFilterPanel.Location = new System.Drawing.Point(68, 160);
			this.DateFilterPanel.Name = "DateFilterPanel";
			this.DateFilterPanel.Size = new System.Drawing.Size(336, 80);
			this.DateFilterPanel.TabIndex = 6;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(288, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 16);
			this.label1.TabIndex = 14;
			this.label1.Text = ".. to ..";
			// 
			// dtDateFilter2
			// 
			this.dtDateFilter2.CustomFormat = "M/d/yyyy h:mm:ss tt";
			this.dtDateFilter2.Enabled = false;
			this.dtDateFilter2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtDateFilter2.Location = new System.Drawing.Point(88, 56);
			this.dtDateFilter2.Name = "dtDateFilter2";
			this.dtDateFilter2.Size = new System.Drawing.Size(192, 21);
			this.dtDateFilter2.TabIndex = 13;
			// 
			// dtDateFilter
			// 
			this.dtDateFilter.CustomFormat = "M/d/yyyy h:mm:ss tt";
			this.dtDateFilter.Enabled = false;
			this.dtDateFilter.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtDateFilter.Location = new System.Drawing.Point(88, 32);
			this.dtDateFilter.Name = "dtDateFilter";
			this.dtDateFilter.Size = new System.Drawing.Size(192, 21);
			this.dtDateFilter.TabIndex = 12;
			// 
			// DateRayFilterPanel
			// 
			this.DateRayFilterPanel.Controls.Add(this.cboDateRangeFilterOption);
			this.DateRayFilterPanel.Controls.Add(this.cboDateRayDateRel);
			this.DateRayFilterPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.DateRayFilterPanel.Location = new System.Drawing.Point(88, 8);
			this.DateRayFilterPanel.Name = "DateRayFilterPanel";
			this.DateRayFilterPanel.Size = new System.Drawing.Size(248, 24);
			this.DateRayFilterPanel.TabIndex = 1;
			// 
			// cboDateRangeFilterOption
			// 
			this.cboDateRangeFilterOption.Dock = System.Windows.Forms.DockStyle.Left;
			this.cboDateRangeFilterOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDateRangeFilterOption.Enabled = false;
			this.cboDateRangeFilterOption.Items.AddRange(new object[] {
																		  "on",
																		  "before",
																		  "after",
																		  "range"});
			this.cboDateRangeFilterOption.Location = new System.Drawing.Point(128, 0);
			this.cboDateRangeFilterOption.Name = "cboDateRangeFilterOption";
			this.cboDateRangeFilterOption.Size = new System.Drawing.Size(80, 21);
			this.cboDateRangeFilterOption.TabIndex = 2;
			this.cboDateRangeFilterOption.SelectedIndexChanged += new System.EventHandler(this.cboDateRangeFilterOption_SelectedIndexChanged);
			// 
			// cboDateRayDateRel
			// 
			this.cboDateRayDateRel.Dock = System.Windows.Forms.DockStyle.Left;
			this.cboDateRayDateRel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDateRayDateRel.Enabled = false;
			this.cboDateRayDateRel.Items.AddRange(new object[] {
																   "Create Date",
																   "Modify Date",
																   "Publish Date"});
			this.cboDateRayDateRel.Location = new System.Drawing.Point(0, 0);
			this.cboDateRayDateRel.Name = "cboDateRayDateRel";
			this.cboDateRayDateRel.Size = new System.Drawing.Size(128, 21);
			this.cboDateRayDateRel.TabIndex = 1;
			// 
			// chkDateFilter
			// 
			this.chkDateFilter.Dock = System.Windows.Forms.DockStyle.Left;
			this.chkDateFilter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkDateFilter.Location = new System.Drawing.Point(0, 8);
			this.chkDateFilter.Name = "chkDateFilter";
			this.chkDateFilter.Size = new System.Drawing.Size(88, 72);
			this.chkDateFilter.TabIndex = 0;
			this.chkDateFilter.Text = "Date";
			this.chkDateFilter.CheckedChanged += new System.EventHandler(this.chkDateFilter_CheckedChanged);
			// 
			// SignificanceFilterPanel
			// 
			this.SignificanceFilterPanel.Controls.Add(this.cboSignificanceFilter);
			this.SignificanceFilterPanel.Controls.Add(this.chkSignificanceFilter);
			this.SignificanceFilterPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.SignificanceFilterPanel.Location = new System.Drawing.Point(68, 136);
			this.SignificanceFilterPanel.Name = "SignificanceFilterPanel";
			this.SignificanceFilterPanel.Size = new System.Drawing.Size(336, 24);
			this.SignificanceFilterPanel.TabIndex = 5;
			// 
			// cboSignificanceFilter
			// 
			this.cboSignificanceFilter.Dock = System.Windows.Forms.DockStyle.Left;
			this.cboSignificanceFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSignificanceFilter.Enabled = false;
			this.cboSignificanceFilter.Items.AddRange(new object[] {
																	   "High",
																	   "Normal",
																	   "Low"});
			this.cboSignificanceFilter.Location = new System.Drawing.Point(88, 0);
			this.cboSignificanceFilter.Name = "cboSignificanceFilter";
			this.cboSignificanceFilter.Size = new System.Drawing.Size(104, 21);
			this.cboSignificanceFilter.TabIndex = 1;
			// 
			// chkSignificanceFilter
			// 
			this.chkSignificanceFilter.Dock = System.Windows.Forms.DockStyle.Left;
			this.chkSignificanceFilter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkSignificanceFilter.Location = new System.Drawing.Point(0, 0);
			this.chkSignificanceFilter.Name = "chkSignificanceFilter";
			this.chkSignificanceFilter.Size = new System.Drawing.Size(88, 24);
			this.chkSignificanceFilter.TabIndex = 0;
			this.chkSignificanceFilter.Text = "Significance";
			this.chkSignificanceFilter.CheckedChanged += new System.EventHandler(this.chkSignificanceFilter_CheckedChanged);
			// 
			// CategoryFilterPanel
			// 
			this.CategoryFilterPanel.Controls.Add(this.txtCategoryFilter);
			this.CategoryFilterPanel.Controls.Add(this.chkCategoryFilter);
			this.CategoryFilterPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.CategoryFilterPanel.Location = new System.Drawing.Point(68, 112);
			this.CategoryFilterPanel.Name = "CategoryFilterPanel";
			this.CategoryFilterPanel.Size = new System.Drawing.Size(336, 24);
			this.CategoryFilterPanel.TabIndex = 8;
			// 
			// txtCategoryFilter
			// 
			this.txtCategoryFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtCategoryFilter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtCategoryFilter.Enabled = false;
			this.txtCategoryFilter.Location = new System.Drawing.Point(88, 0);
			this.txtCategoryFilter.Name = "txtCategoryFilter";
			this.txtCategoryFilter.Size = new System.Drawing.Size(248, 21);
			this.txtCategoryFilter.TabIndex = 1;
			this.txtCategoryFilter.Text = "";
			// 
			// chkCategoryFilter
			// 
			this.chkCategoryFilter.Dock = System.Windows.Forms.DockStyle.Left;
			this.chkCategoryFilter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkCategoryFilter.Location = new System.Drawing.Point(0, 0);
			this.chkCategoryFilter.Name = "chkCategoryFilter";
			this.chkCategoryFilter.Size = new System.Drawing.Size(88, 24);
			this.chkCategoryFilter.TabIndex = 0;
			this.chkCategoryFilter.Text = "Category";
			this.chkCategoryFilter.CheckedChanged += new System.EventHandler(this.chkCategoryFilter_CheckedChanged);
			// 
			// BodyFilterPanel
			// 
			this.BodyFilterPanel.Controls.Add(this.txtBodyFilter);
			this.BodyFilterPanel.Controls.Add(this.chkBodyFilter);
			this.BodyFilterPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.BodyFilterPanel.Location = new System.Drawing.Point(68, 88);
			this.BodyFilterPanel.Name = "BodyFilterPanel";
			this.BodyFilterPanel.Size = new System.Drawing.Size(336, 24);
			this.BodyFilterPanel.TabIndex = 3;
			// 
			// txtBodyFilter
			// 
			this.txtBodyFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtBodyFilter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtBodyFilter.Enabled = false;
			this.txtBodyFilter.Location = new System.Drawing.Point(88, 0);
			this.txtBodyFilter.Name = "txtBodyFilter";
			this.txtBodyFilter.Size = new System.Drawing.Size(248, 21);
			this.txtBodyFilter.TabIndex = 1;
			this.txtBodyFilter.Text = "";
			// 
			// chkBodyFilter
			// 
			this.chkBodyFilter.Dock = System.Windows.Forms.DockStyle.Left;
			this.chkBodyFilter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkBodyFilter.Location = new System.Drawing.Point(0, 0);
			this.chkBodyFilter.Name = "chkBodyFilter";
			this.chkBodyFilter.Size = new System.Drawing.Size(88, 24);
			this.chkBodyFilter.TabIndex = 2;
			this.chkBodyFilter.Text = "Body";
			this.chkBodyFilter.CheckedChanged += new System.EventHandler(this.chkBodyFilter_CheckedChanged);
			// 
			// TitleFilterPanel
			// 
			this.TitleFilterPanel.Controls.Add(this.txtTitleFilter);
			this.TitleFilterPanel.Controls.Add(this.chkTitleFilter);
			this.TitleFilterPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.TitleFilterPanel.Location = new System.Drawing.Point(68, 64);
			this.TitleFilterPanel.Name = "TitleFilterPanel";
			this.TitleFilterPanel.Size = new System.Drawing.Size(336, 24);
			this.TitleFilterPanel.TabIndex = 4;
			// 
			// txtTitleFilter
			// 
			this.txtTitleFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtTitleFilter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtTitleFilter.Enabled = false;
			this.txtTitleFilter.Location = new System.Drawing.Point(88, 0);
			this.txtTitleFilter.Name = "txtTitleFilter";
			this.txtTitleFilter.Size = new System.Drawing.Size(248, 21);
			this.txtTitleFilter.TabIndex = 1;
			this.txtTitleFilter.Text = "";
			// 
			// chkTitleFilter
			// 
			this.chkTitleFilter.Dock = System.Windows.Forms.DockStyle.Left;
			this.chkTitleFilter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkTitleFilter.Location = new System.Drawing.Point(0, 0);
			this.chkTitleFilter.Name = "chkTitleFilter";
			this.chkTitleFilter.Size = new System.Drawing.Size(88, 24);
			this.chkTitleFilter.TabIndex = 0;
			this.chkTitleFilter.Text = "Title";
			this.chkTitleFilter.CheckedChanged += new System.EventHandler(this.chkTitleFilter_CheckedChanged);
			// 
			// FilterAnyAllOptionPanel
			// 
			this.FilterAnyAllOptionPanel.Controls.Add(this.lblFilterMatchOption2);
			this.FilterAnyAllOptionPanel.Controls.Add(this.cboFilterMatchOption);
			this.FilterAnyAllOptionPanel.Controls.Add(this.lblFilterMatchOption1);
			this.FilterAnyAllOptionPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.FilterAnyAllOptionPanel.Location = new System.Drawing.Point(68, 28);
			this.FilterAnyAllOptionPanel.Name = "FilterAnyAllOptionPanel";
			this.FilterAnyAllOptionPanel.Size = new System.Drawing.Size(336, 36);
			this.FilterAnyAllOptionPanel.TabIndex = 2;
			// 
			// lblFilterMatchOption2
			// 
			this.lblFilterMatchOption2.Location = new System.Drawing.Point(184, 8);
			this.lblFilterMatchOption2.Name = "lblFilterMatchOption2";
			this.lblFilterMatchOption2.Size = new System.Drawing.Size(136, 16);
			this.lblFilterMatchOption2.TabIndex = 2;
			this.lblFilterMatchOption2.Text = "matching qualities:";
			// 
			// cboFilterMatchOption
			// 
			this.cboFilterMatchOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFilterMatchOption.Items.AddRange(new object[] {
																	  "any",
																	  "all"});
			this.cboFilterMatchOption.Location = new System.Drawing.Point(112, 8);
			this.cboFilterMatchOption.Name = "cboFilterMatchOption";
			this.cboFilterMatchOption.Size = new System.Drawing.Size(64, 21);
			this.cboFilterMatchOption.TabIndex = 1;
			// 
			// lblFilterMatchOption1
			// 
			this.lblFilterMatchOption1.Location = new System.Drawing.Point(8, 8);
			this.lblFilterMatchOption1.Name = "lblFilterMatchOption1";
			this.lblFilterMatchOption1.Size = new System.Drawing.Size(104, 16);
			this.lblFilterMatchOption1.TabIndex = 0;
			this.lblFilterMatchOption1.Text = "Match articles with";
			// 
			// FindSimplePanel
			// 
			this.FindSimplePanel.Controls.Add(this.txtSimpleFind);
			this.FindSimplePanel.Controls.Add(this.cmdSimpleSearch);
			this.FindSimplePanel.Controls.Add(this.cmdFindAdvanced);
			this.FindSimplePanel.Controls.Add(this.SimpleFindClosePanel);
			this.FindSimplePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.FindSimplePanel.Location = new System.Drawing.Point(68, 4);
			this.FindSimplePanel.Name = "FindSimplePanel";
			this.FindSimplePanel.Size = new System.Drawing.Size(336, 24);
			this.FindSimplePanel.TabIndex = 1;
			// 
			// txtSimpleFind
			// 
			this.txtSimpleFind.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtSimpleFind.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtSimpleFind.Location = new System.Drawing.Point(0, 0);
			this.txtSimpleFind.Name = "txtSimpleFind";
			this.txtSimpleFind.Size = new System.Drawing.Size(160, 21);
			this.txtSimpleFind.TabIndex = 0;
			this.txtSimpleFind.Text = "";
			// 
			// cmdSimpleSearch
			// 
			this.cmdSimpleSearch.Dock = System.Windows.Forms.DockStyle.Right;
			this.cmdSimpleSearch.Location = new System.Drawing.Point(160, 0);
			this.cmdSimpleSearch.Name = "cmdSimpleSearch";
			this.cmdSimpleSearch.Size = new System.Drawing.Size(56, 24);
			this.cmdSimpleSearch.TabIndex = 2;
			this.cmdSimpleSearch.Text = "Search";
			this.cmdSimpleSearch.Click += new System.EventHandler(this.cmdSimpleSearch_Click);
			// 
			// cmdFindAdvanced
			// 
			this.cmdFindAdvanced.Dock = System.Windows.Forms.DockStyle.Right;
			this.cmdFindAdvanced.Location = new System.Drawing.Point(216, 0);
			this.cmdFindAdvanced.Name = "cmdFindAdvanced";
			this.cmdFindAdvanced.Size = new System.Drawing.Size(88, 24);
			this.cmdFindAdvanced.TabIndex = 1;
			this.cmdFindAdvanced.Text = "Advanced >>";
			this.cmdFindAdvanced.Click += new System.EventHandler(this.cmdFindAdvanced_Click);
			// 
			// SimpleFindClosePanel
			// 
			this.SimpleFindClosePanel.Controls.Add(this.cmdFindClose);
			this.SimpleFindClosePanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.SimpleFindClosePanel.Location = new System.Drawing.Point(304, 0);
			this.SimpleFindClosePanel.Name = "SimpleFindClosePanel";
			this.SimpleFindClosePanel.Size = new System.Drawing.Size(32, 24);
			this.SimpleFindClosePanel.TabIndex = 4;
			// 
			// cmdFindClose
			// 
			this.cmdFindClose.Dock = System.Windows.Forms.DockStyle.Right;
			this.cmdFindClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdFindClose.Image = ((System.Drawing.Image) (resources.GetObject("cmdFindClose.Image")));
			this.cmdFindClose.Location = new System.Drawing.Point(8, 0);
			this.cmdFindClose.Name = "cmdFindClose";
			this.cmdFindClose.Size = new System.Drawing.Size(24, 24);
			this.cmdFindClose.TabIndex = 3;
			this.cmdFindClose.Click += new System.EventHandler(this.cmdFindClose_Click);
			// 
			// lblFind
			// 
			this.lblFind.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblFind.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
			this.lblFind.Location = new System.Drawing.Point(4, 4);
			this.lblFind.Name = "lblFind";
			this.lblFind.Size = new System.Drawing.Size(64, 264);
			this.lblFind.TabIndex = 0;
			this.lblFind.Text = "Find";
			this.lblFind.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SaveRegSettingsTimer
			// 
			this.SaveRegSettingsTimer.Interval = 500;
			this.SaveRegSettingsTimer.Tick += new System.EventHandler(this.SaveRegSettingsTimer_Tick);
			// 
			// DisablerPanel
			// 
			this.DisablerPanel.BackColor = System.Drawing.Color.Transparent;
			this.DisablerPanel.Location = new System.Drawing.Point(80, 320);
			this.DisablerPanel.Name = "DisablerPanel";
			this.DisablerPanel.Size = new System.Drawing.Size(72, 16);
			this.DisablerPanel.TabIndex = 2;
			this.DisablerPanel.Visible = false;
			// 
			// BlogBrowser
			// 
			this.Controls.Add(this.DisablerPanel);
			this.Controls.Add(this.ArticleListTabs);
			this.Controls.Add(this.FindPanel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
			this.Name = "BlogBrowser";
			this.Size = new System.Drawing.Size(408, 488);
			this.Load += new System.EventHandler(this.BlogBrowser_Load);
			this.ArticleListTabs.ResumeLayout(false);
			this.ArticleListTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) (this.ArticlePreview)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.ArticleList)).EndInit();
			this.DropsTab.ResumeLayout(false);
			this.FindPanel.ResumeLayout(false);
			this.PerformAdvSearchPanel.ResumeLayout(false);
			this.DateFilterPanel.ResumeLayout(false);
			this.DateRayFilterPanel.ResumeLayout(false);
			this.SignificanceFilterPanel.ResumeLayout(false);
			this.CategoryFilterPanel.ResumeLayout(false);
			this.BodyFilterPanel.ResumeLayout(false);
			this.TitleFilterPanel.ResumeLayout(false);
			this.FilterAnyAllOptionPanel.ResumeLayout(false);
			this.FindSimplePanel.ResumeLayout(false);
			this.SimpleFindClosePanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// When both a document and the main form exist, every link followed in the preview opens
		/// in the main form's browser and is cancelled here, so the pane stays on its own page.
		/// Otherwise navigation goes ahead.
		/// </summary>
		private void ArticlePreview_BeforeNavigate(object sender, AxSHDocVw.DWebBrowserEvents2_BeforeNavigate2Event e)
		{
			if((PreviewDocument != null) && (App.fMainForm != null))
			{
				App.fMainForm.OpenBrowser(e.uRL.ToString());
				e.cancel = true;
			}
		}
		private void ArticlePreview_NavigateComplete(object sender, AxSHDocVw.DWebBrowserEvents2_NavigateComplete2Event e)
		{
			// Ends the wait loop in RefreshPreview.
			bArticlePreviewNavigating = false;
		}
		private void ArticlePreview_NewWindow2(object sender, AxSHDocVw.DWebBrowserEvents2_NewWindow2Event e)
		{
		}
		private void ArticlePreview_StatusTextChange(object sender, AxSHDocVw.DWebBrowserEvents2_StatusTextChangeEvent e)
		{
			Status = e.text;
		}
		/// <summary>
		/// With no row selected the selection moves to row 1. On the last row nothing happens.
		/// </summary>
		public void SelectNextArticle()
		{
			Article prevArt = SelectedArticle;
			if(ArticleList.SelectedRow < ArticleList.Rows)
			{
				ArticleList.SelectedRow = ArticleList.SelectedRow + 1;
				Article selArt = GetArticleFromRow(ArticleList.SelectedRow);
				// SelectedArticleChanged is raised here directly, with the row now selected.
				SelectedArticleChanged(this, new BlogBrowserArticleChangedEventArgs(selArt, prevArt, ArticleList.SelectedRow));
			}
		}
		public void SelectPreviousArticle()
		{
			Article prevArt = SelectedArticle;
			// Nothing happens on row 1 or with no row selected.
			if(ArticleList.SelectedRow > 1)
			{
				ArticleList.SelectedRow = ArticleList.SelectedRow - 1;
				Article selArt = GetArticleFromRow(ArticleList.SelectedRow);
				SelectedArticleChanged(this, new BlogBrowserArticleChangedEventArgs(selArt, prevArt, ArticleList.SelectedRow));
			}
		}
		public bool CanSelectNextArticle
		{
			get
			{
				if(SelectedArticle != null)
				{
					// The row is found by the article's id rather than by the grid's own selected
					// row.
					int size = GetArticleRow(SelectedArticle);
					return size < ArticleList.Rows;
				}
				return false;
			}
		}
		public bool CanSelectPreviousArticle
		{
			get
			{
				if(SelectedArticle != null)
				{
					int size = GetArticleRow(SelectedArticle);
					return size > 1;
				}
				return false;
			}
		}
		public bool CanDeleteArticle
		{
			get
			{
				return SelectedArticle != null;
			}
		}
		/// <summary>
		/// Deleting takes two steps. A live article is only flagged as deleted, and one already
		/// flagged is removed from its blog. The grid row is dropped when the article matched the
		/// filter before and no longer does. An emptied grid is then rebuilt so the no-match state
		/// shows.
		/// </summary>
		public void DeleteArticle(Article art)
		{
			ArticleList.Redraw = false;
			bool oldMatch = Filter.Match(art);
			// Starts as the opposite of the old match, so removing an already-deleted article
			// counts as leaving the filter.
			bool newMatch = !oldMatch;
			if(art.Deleted == true)
			{
				art.OwnerBlog.RemoveArticle(art);
			}
			else
			{
				art.Deleted = true;
				newMatch = Filter.Match(art);
			}
			if(oldMatch == true && newMatch == false && GetArticleRow(art) > 0)
			{
				RemoveArticleListRow(art);
			}
			else if(!oldMatch)
			{
				if(newMatch == true && GetArticleRow(art) > 0)
				{
					AddArticleListRow(art);
					ArticleList.Sort();
				}
			}
			ArticleList.Redraw = true;
			// Rebuilding an empty grid hides the preview through the no-match path of
			// ResetArticleList.
			if(ArticleList.Rows == 0)
			{
				ResetArticleList();
			}
		}
		public void RemovePost(Article art, bool bRepublish, bool bDelete)
		{
			art.OwnerBlog.RemoveRemotePost(art, bRepublish, bDelete);
		}
		public Article CreateArticle()
		{
			return CreateArticle("");
		}
		/// <summary>
		/// Creates the article in the blog and gives it a top row only if the filter matches it.
		/// When that row is the grid's only one, it is selected and announced with row 0 and no
		/// previous article.
		/// </summary>
		public Article CreateArticle(string id)
		{
			 Article art = this.Blog.CreateArticle(id);
			 if(Filter.Match(art))
			 {
				if(ArticleList.Rows > 0)
				{
					 AddArticleListRow(art, 0);
				}
				else
				{
					 AddArticleListRow(art);
				}
				if(ArticleList.Rows == 1)
				{
					SelectedArticle = art;
					if(SelectedArticleChanged != null)
					{
						SelectedArticleChanged(this, new BlogBrowserArticleChangedEventArgs(art, null, 0));
					}
				}
			 }
			 return art;
		}
		/// <summary>
		/// Rewrites the COL_KEY cell of the first row holding the old id, so lookups by row find
		/// the renamed article. A null old id is ignored.
		/// </summary>
		private void UpdateArticleId(string oldValue, string newValue)
		{
			if(oldValue == null)
			{
				return;
			}
			for(int i=1; i<=ArticleList.Rows; i++)
			{
				string artId = ArticleIdFromRow(i);
				if(artId == oldValue)
				{
					ArticleList.get_Cell(i, GetArticleListRealColIndex("COL_KEY")).Text = newValue;
					break;
				}
			}
		}
		private void Blog_ArticleSettingChanged(object sender, StringModifiedEventArgs e)
		{
			// The name "id" is compared with its case as given, while the names below are
			// lowercased first.
			if(e.Name == "id")
			{
				UpdateArticleId(e.OldValue, e.NewValue);
			}
			string name = e.Name.ToLower();
			if(name == "publishdate" || name == "title" || name == "significance" || name == "modifydate" || name == "createdate" || name == "author" || name == "category")
			{
				ResetArticleListRow((Article)sender);
			}
		}
		private void Blog_ArticleRemoved(object sender, Galvirel.Applications.BlogObjects.Blog.ArticleEventArgs e)
		{
			// Repeats until no row carries the article's id, then moves CurrentArticle to whatever
			// row the grid now has selected.
			while(GetArticleRow(e.Article) > 0)
			{
				RemoveArticleListRow(e.Article);
				if(ArticleList.SelectedRow > 0 && ArticleList.SelectedRow <= ArticleList.Rows)
				{
					CurrentArticle = GetArticleFromRow(ArticleList.SelectedRow);
				}
			}
		}
		private void ArticleReadTimer_Tick(object sender, System.EventArgs e)
		{
			// Works as a one-shot timer: each tick marks the article selected at that moment as
			// read and redraws its row. Failures are only logged.
			ArticleReadTimer.Enabled = false;
			try
			{
				Article readArticle = this.SelectedArticle;
				if(readArticle != null)
				{
					readArticle.ReadState = true;
					ResetArticleListRow(readArticle);
				}
			}
			catch
			{
				App.Log("Could not mark article as read.", Util.LogLevel.DEBUG, Util.LogEventSeverity.Error);
			}
		}
		/// <summary>
		/// Adds or removes the row after an article's deleted flag changes, so the grid keeps
		/// following the filter.
		/// </summary>
		private void Blog_ArticleDeletedStateChanged(object sender, Galvirel.Applications.BlogObjects.Blog.ArticleEventArgs e)
		{
			Article art = e.Article;
			if(Filter.Match(art) && GetArticleRow(art) == 0)
			{
				AddArticleListRow(art);
			}
			else if(!Filter.Match(art) && GetArticleRow(art) > 0)
			{
				RemoveArticleListRow(art);
			}
		}
		private void Blog_ArticleChanged(object sender, ElementModifiedEventArgs e)
		{
			// Only objects whose exact type is Article are handled, and only while something is
			// selected. The preview is also redrawn when the changed article is the selected one.
			if(sender.GetType() == typeof(Article) && SelectedArticle != null)
			{
				switch(e.ElementName.ToLower().Trim())
				{
					case "title":
					case "body":
					case "description":
					case "createdate":
					case "modifydate":
					case "publishdate":
					case "category":
					case "author":
						ResetArticleListRow((Article)sender);
						if(SelectedArticle.Id == ((Article)sender).Id)
						{
							RefreshPreview();
						}
						break;
				}
			}
		}
		private void OnSelectedArticleChanged(object sender, BlogBrowserArticleChangedEventArgs e)
		{
			CurrentArticle = e.SelectedArticle;
			// Redraws even when the new article is null, which the CurrentArticle setter skips.
			RefreshPreview();
		}
		/// <summary>
		/// Detaches the old drop handlers, refills the list from Blog.Drops in order, and
		/// subscribes to each drop's SettingChanged. Selecting the first entry raises
		/// SelectedIndexChanged, which shows that drop's configuration.
		/// </summary>
		private void ResetDropList()
		{
			IDictionaryEnumerator de = DropHandles.GetEnumerator();
			// The enumerator moves one step per entry, bounded by the count taken before the table
			// is cleared.
			for(int i=0; i<DropHandles.Count; i++)
			{
				de.MoveNext();
				((Drop)de.Key).SettingChanged -= (StringModifiedEventHandler)de.Value;
			}
			DropHandles.Clear();
			DropList.Items.Clear();
			for(int i=0; i<this.Blog.Drops.Count; i++)
			{
				DropList.Items.Add(this.Blog.Drops[i].Name);
				StringModifiedEventHandler handler = new StringModifiedEventHandler(Drop_SettingChanged);
				this.Blog.Drops[i].SettingChanged += handler;
				DropHandles.Add(this.Blog.Drops[i], handler);
			}
			if(DropList.Items.Count > 0)
			{
				DropList.SelectedIndex = 0;
			}
		}
		private void DropList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int selIndex = DropList.SelectedIndex;
			if(selIndex == -1)
			{
				return;
			}
			Drop drop = this.Blog.Drops[selIndex];
			IDropConfigForm configForm = drop.ConfigForm;
			if(configForm != null)
			{
				// Only a configuration form that derives from UserControl can be placed in the
				// panel; any other kind gets the "not available" label.
				if(configForm.GetType().IsSubclassOf(typeof(System.Windows.Forms.UserControl)))
				{
					UserControl dcf = (UserControl)configForm;
					ShowDropConfig(drop, dcf);
				}
				else
				{
					ShowNoDropConfig();
				}
			}
			else
			{
				ShowNoDropConfig();
			}
		}
		/// <summary>
		/// Replaces the panel's content with the drop's configuration control, names it after the
		/// drop id, and subscribes to its script-editor, template-editor and saved events unless
		/// EventHandled reports them as handled.
		/// </summary>
		private void ShowDropConfig(Drop drop, UserControl ctrl)
		{
			if(ctrl == null)
			{
				ShowNoDropConfig();
				return;
			}
			DropConfigPanel.Controls.Clear();
			for(int d=0; d<DropConfigPanel.Controls.Count; d++)
			{
				Control c = DropConfigPanel.Controls[DropConfigPanel.Controls.Count-d-1];
				DropConfigPanel.Controls.RemoveAt(DropConfigPanel.Controls.Count-d-1);
			}
			DropConfigPanel.Controls.Add(ctrl);
			ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
			ctrl.Location = new System.Drawing.Point(0, 0);
			ctrl.Name = drop.Id;
			ctrl.TabIndex = 5;
			if(!EventHandled(ctrl, "ShowScriptEditor", drop.Id ))
			{
				DescribedEventHandler handle1 = new DescribedEventHandler(ConfigForm_ShowScriptEditor);
				((IDropConfigForm)ctrl).ShowScriptEditor += handle1;
			}
			if(!EventHandled(ctrl, "ShowTemplateEditor", drop.Id ))
			{
				DescribedEventHandler handle = new DescribedEventHandler(ConfigForm_ShowTemplateEditor);
				((IDropConfigForm)ctrl).ShowTemplateEditor += handle;
			}
			if(!EventHandled(ctrl, "ConfigSaved", drop.Id ))
			{
				EventHandler handle2 = new EventHandler(ConfigForm_ConfigSaved);
				((IDropConfigForm)ctrl).ConfigSaved += handle2;
			}
		}
		private void ShowNoDropConfig()
		{
			// Replaces whatever the panel held with a centred label saying no configuration is
			// available.
			DropConfigPanel.Controls.Clear();
			Label notFound = new Label();
			DropConfigPanel.Controls.Add(notFound);
			notFound.Dock = System.Windows.Forms.DockStyle.Fill;
			notFound.ForeColor = System.Drawing.SystemColors.ControlDark;
			notFound.Location = new System.Drawing.Point(124, 0);
			notFound.Name = "lblNoConfig";
			notFound.Size = new System.Drawing.Size(276, 303);
			notFound.TabIndex = 5;
			notFound.Text = "Drop Configuration Not Available";
			notFound.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		}
		private void Drops_DropListChanged(object sender, System.EventArgs e)
		{
			ResetDropList();
		}
		/// <summary>
		/// Returns false when the object has no event with that name. Otherwise it is true when
		/// EventHandles holds the key itself or the key joined to the event name, for example
		/// "d1_ConfigSaved" for key "d1".
		/// </summary>
		private bool EventHandled(object o, string eventName, string key)
		{
			System.Reflection.EventInfo[] evInfos = o.GetType().GetEvents();
			System.Reflection.EventInfo ei = null;
			for(int i=0; i<evInfos.Length; i++)
			{
				if(((System.Reflection.EventInfo)evInfos.GetValue(i)).Name == eventName)
				{
					ei = (System.Reflection.EventInfo)evInfos.GetValue(i);
					break;
				}
			}
			if(ei != null)
			{
				IDictionaryEnumerator en = EventHandles.GetEnumerator();
				for(int i=0; i<EventHandles.Count; i++)
				{
					en.MoveNext();
					if(en.Key == key || en.Key.ToString() == key.ToString()+"_"+eventName)
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Opens the script editor for the sending form's drop, through the main form when there is
		/// one. A non-blank description picks the script of that name in the drop.
		/// </summary>
		private void ConfigForm_ShowScriptEditor(object sender, DescribedEventArgs e)
		{
			Drop drop = ((IDropConfigForm)sender).Drop;
			if(App.fMainForm != null)
			{
				ScriptEditor se = App.fMainForm.ShowScriptEditor(drop);
				if(e.Description.Trim() != "")
				{
					se.CurrentScript = drop.Scripts[e.Description];
				}
			}
			else
			{
				ScriptEditor se = new ScriptEditor();
				se.OwnerDrop = drop;
				if(e.Description.Trim() != "")
				{
					se.CurrentScript = drop.Scripts[e.Description];
				}
			}
		}
		/// <summary>
		/// Same flow as ConfigForm_ShowScriptEditor, for the drop's templates.
		/// </summary>
		private void ConfigForm_ShowTemplateEditor(object sender, DescribedEventArgs e)
		{
			Drop drop = ((IDropConfigForm)sender).Drop;
			if(App.fMainForm != null)
			{
				TemplateEditor te = App.fMainForm.ShowTemplateEditor(drop);
				if(e.Description.Trim() != "")
				{
					te.CurrentTemplate = drop.Templates[e.Description];
				}
			}
			else
			{
				TemplateEditor te = new TemplateEditor();
				te.OwnerDrop = drop;
				if(e.Description.Trim() != "")
				{
					te.CurrentTemplate = drop.Templates[e.Description];
				}
			}
		}
		private void Drop_SettingChanged(object sender, StringModifiedEventArgs e)
		{
			// A renamed drop's list entry is found by its old name and replaced; only the first
			// entry with that name changes.
			if(e.Name == "dropName")
			{
				for(int i=0; i<DropList.Items.Count; i++)
				{
					if((string)DropList.Items[i] == e.OldValue)
					{
						DropList.Items[i] = e.NewValue;
						break;
					}
				}
			}
		}
		private void ConfigForm_ConfigSaved(object sender, EventArgs e)
		{
			// Only when blogs are saved automatically does a saved configuration write the owner
			// blog and switch back to the Articles tab.
			if(UserConfig.AutoSaveBlogs)
			{
				((IDropConfigForm)sender).Drop.OwnerBlog.Save();
				CurrentView = BlogBrowserView.Article;
			}
		}
		/// <summary>
		/// Finds the panel child whose Drop is the given one. Children that are not drop
		/// configuration forms fail the cast and are skipped. When a match is found, it is removed
		/// and the drop list rebuilt.
		/// </summary>
		public void UnloadDropConfig(Drop drop)
		{
			int dcToRemove = -1;
			for(int i=0; i<DropConfigPanel.Controls.Count; i++)
			{
				try
				{
					IDropConfigForm dcf = (IDropConfigForm)DropConfigPanel.Controls[i];
					if(dcf.Drop == drop)
					{
						dcToRemove = i;
						break;
					}
				}
				catch{}
			}
			if(dcToRemove > -1)
			{
				DropConfigPanel.Controls.RemoveAt(dcToRemove);
				ResetDropList();
			}
		}
		/// <summary>
		/// Tells the main form, when there is one, whether drops are being edited or articles
		/// browsed.
		/// </summary>
		private void ArticleListTabs_SelectionChanged(object sender, System.EventArgs e)
		{
			if(App.fMainForm != null)
			{
				if(this.CurrentView == BlogBrowserView.Drop)
				{
					App.fMainForm.CurrentStatus = MainForm.StatusType.EditingDrop;
				}
				else
				{
					App.fMainForm.CurrentStatus = MainForm.StatusType.BrowsingArticles;
				}
			}
		}
		private void cmdExternUI_Click(object sender, System.EventArgs e)
		{
			Drop drop = SelectedDrop;
			if(drop != null)
			{
				// Asks the selected drop to show its configuration interface, passing true and the
				// form that holds this control.
				SelectedDrop.ShowConfigUI(true, this.ParentForm);
			}
		}
		private void splitter1_MouseEnter(object sender, System.EventArgs e)
		{
			splitter1.BackColor = SystemColors.ControlDark;
		}
		private void splitter1_MouseLeave(object sender, System.EventArgs e)
		{
			splitter1.BackColor = SystemColors.Control;
		}
		private void Blog_SettingChanged(object sender, StringModifiedEventArgs e)
		{
			// Only a change to "Name" is passed on, as BlogNameChanged carrying the new name.
			switch(e.Name)
			{
				case "Name":
					if(BlogNameChanged != null)
					{
						BlogNameChanged(this, new BasicBlogEventArgs((Blog)sender, "Name", e.NewValue));
					}
					break;
			}
		}

		/// <summary>
		/// Runs only in simple mode, which the advanced button's caption marks. The same text is
		/// sought in body, title and category, each in its own clone of OriginalFilter. A date
		/// added for creation, modification and publishing makes three more. The clones become
		/// sub-filters joined with Any.
		/// </summary>
		private void cmdSimpleSearch_Click(object sender, System.EventArgs e)
		{
			if(cmdFindAdvanced.Text == "Advanced >>")
			{
				string searchText = txtSimpleFind.Text;
				ArticleFilter bodyFilter = this.OriginalFilter.Clone();
				// Text with a comma is split on commas and otherwise on spaces: "cat dog" gives
				// "cat" and "dog", while "cat, dog" gives "cat" and " dog" with its leading space
				// kept.
				if(searchText.IndexOf(" ") == -1 && searchText.IndexOf(",") == -1)
				{
					bodyFilter.RequireContains.Add("Body", searchText);
				}
				else if(searchText.IndexOf(",") > -1)
				{
					string[] searchBits = searchText.Split(',');
					foreach(string sb in searchBits)
					{
						bodyFilter.RequireContains.Add("Body", sb);
					}
				}
				else if(searchText.IndexOf(" ") > -1)
				{
					string[] searchBits = searchText.Split(' ');
					foreach(string sb in searchBits)
					{
						bodyFilter.RequireContains.Add("Body", sb);
					}
				}
				ArticleFilter titleFilter = this.OriginalFilter.Clone();
				{
					if(searchText.IndexOf(" ") == -1 && searchText.IndexOf(",") == -1)
					{
						titleFilter.RequireContains.Add("Title", searchText);
					}
					else if(searchText.IndexOf(",") > -1)
					{
						string[] searchBits = searchText.Split(',');
						foreach(string sb in searchBits)
						{
							titleFilter.RequireContains.Add("Title", sb);
						}
					}
					else if(searchText.IndexOf(" ") > -1)
					{
						string[] searchBits = searchText.Split(' ');
						foreach(string sb in searchBits)
						{
							titleFilter.RequireContains.Add("Title", sb);
						}
					}
				}
				ArticleFilter catFilter = this.OriginalFilter.Clone();
				{
					{
						if(searchText.IndexOf(" ") == -1 && searchText.IndexOf(",") == -1)
						{
							catFilter.RequireContains.Add("Category", searchText);
						}
						else if(searchText.IndexOf(",") > -1)
						{
							string[] searchBits = searchText.Split(',');
							foreach(string sb in searchBits)
							{
								catFilter.RequireContains.Add("Category", sb);
							}
						}
						else if(searchText.IndexOf(" ") > -1)
						{
							string[] searchBits = searchText.Split(' ');
							foreach(string sb in searchBits)
							{
								catFilter.RequireContains.Add("Category", sb);
							}
						}
					}
				}
				ArticleFilter createdFilter = null;
				{
					{
						try
						{
							// Text that does not parse as a date, or parses to a date before 1500,
							// adds no date filter; parse errors are swallowed.
							DateTime d = MiscUtil.ParseDateTime(searchText);
							if(d > DateTime.Parse("January 1, 1500"))
							{
								createdFilter = this.OriginalFilter.Clone();
								createdFilter.RequireMatch.Add("CreateDate", MiscUtil.DateToRFC822String(d, true));
							}
						}
						catch{}
					}
				}
				ArticleFilter modifiedFilter = null;
				{
					{
						try
						{
							DateTime d = MiscUtil.ParseDateTime(searchText);
							if(d > DateTime.Parse("January 1, 1500"))
							{
								modifiedFilter = this.OriginalFilter.Clone();
								modifiedFilter.RequireMatch.Add("ModifyDate", MiscUtil.DateToRFC822String(d, true));
							}
						}
						catch{}
					}
				}
				ArticleFilter publishedFilter = null;
				{
					{
						try
						{
							DateTime d = MiscUtil.ParseDateTime(searchText);
							if(d > DateTime.Parse("January 1, 1500"))
							{
								publishedFilter = this.OriginalFilter.Clone();
								publishedFilter.RequireMatch.Add("PublishDate", MiscUtil.DateToRFC822String(d, true));
							}
						}
						catch{}
					}
				}
				ArticleFilter resultsFilter = this.OriginalFilter.Clone();
				{
					resultsFilter.SubFilters.Add(bodyFilter);
					resultsFilter.SubFilters.Add(titleFilter);
					resultsFilter.SubFilters.Add(catFilter);
					if(createdFilter != null)
					{
						resultsFilter.SubFilters.Add(createdFilter);
					}
					if(modifiedFilter != null)
					{
						resultsFilter.SubFilters.Add(modifiedFilter);
					}
					if(publishedFilter != null)
					{
						resultsFilter.SubFilters.Add(publishedFilter);
					}
					// Any means an article matching one of the sub-filters is kept.
					resultsFilter.SubFiltersMatchQuality = ArticleFilter.MatchQuality.Any;
					// Assigning Filter rebuilds the grid with the results.
					Filter = resultsFilter;
				}
			}
		}

		private void cmdPerformAdvSearch_Click(object sender, System.EventArgs e)
		{
			ArticleFilter resultsFilter = this.OriginalFilter.Clone();
			// The combo's "any" or "all" is parsed into the enum without regard to case.
			resultsFilter.SubFiltersMatchQuality = (ArticleFilter.MatchQuality)Enum.Parse(typeof(ArticleFilter.MatchQuality), cboFilterMatchOption.Text, true);
			if(chkTitleFilter.Checked)
			{
				ArticleFilter titleFilter = this.OriginalFilter.Clone();
				string searchText = txtTitleFilter.Text;
				if(searchText.IndexOf(" ") == -1 && searchText.IndexOf(",") == -1)
				{
					titleFilter.RequireContains.Add("Title", searchText);
				}
				else if(searchText.IndexOf(",") > -1)
				{
					foreach(string sb in searchText.Split(','))
					{
						titleFilter.RequireContains.Add("Title", sb);
					}
				}
				else if(searchText.IndexOf(" ") > -1)
				{
					foreach(string sb in searchText.Split(' '))
					{
						titleFilter.RequireContains.Add("Title", sb);
					}
				}
				resultsFilter.SubFilters.Add(titleFilter);
			}
			if(chkBodyFilter.Checked)
			{
				ArticleFilter bodyFilter = this.OriginalFilter.Clone();
				string searchText = txtBodyFilter.Text;
				if(searchText.IndexOf(" ") == -1 && searchText.IndexOf(",") == -1)
				{
					bodyFilter.RequireContains.Add("Body", searchText);
				}
				else if(searchText.IndexOf(",") > -1)
				{
					foreach(string sb in searchText.Split(','))
					{
						bodyFilter.RequireContains.Add("Body", sb);
					}
				}
				else if(searchText.IndexOf(" ") > -1)
				{
					foreach(string sb in searchText.Split(' '))
					{
						bodyFilter.RequireContains.Add("Body", sb);
					}
				}
				resultsFilter.SubFilters.Add(bodyFilter);
			}
			if(chkCategoryFilter.Checked)
			{
				ArticleFilter catFilter = this.OriginalFilter.Clone();
				string searchText = txtCategoryFilter.Text;
				if(searchText.IndexOf(" ") == -1 && searchText.IndexOf(",") == -1)
				{
					catFilter.RequireContains.Add("Category", searchText);
				}
				else if(searchText.IndexOf(",") > -1)
				{
					foreach(string sb in searchText.Split(','))
					{
						catFilter.RequireContains.Add("Category", sb);
					}
				}
				else if(searchText.IndexOf(" ") > -1)
				{
					foreach(string sb in searchText.Split(' '))
					{
						catFilter.RequireContains.Add("Category", sb);
					}
				}
				resultsFilter.SubFilters.Add(catFilter);
			}
			if(chkSignificanceFilter.Checked)
			{
				ArticleFilter sSigFilter = this.OriginalFilter.Clone();
				string searchText = cboSignificanceFilter.Text;
				if(searchText.IndexOf(" ") == -1 && searchText.IndexOf(",") == -1)
				{
					sSigFilter.RequireContains.Add("Significance", searchText);
				}
				else if(searchText.IndexOf(",") > -1)
				{
					foreach(string sb in searchText.Split(','))
					{
						sSigFilter.RequireContains.Add("Significance", sb);
					}
				}
				else if(searchText.IndexOf(" ") > -1)
				{
					foreach(string sb in searchText.Split(' '))
					{
						sSigFilter.RequireContains.Add("Significance", sb);
					}
				}
				resultsFilter.SubFilters.Add(sSigFilter);
			}
			if(chkDateFilter.Checked)
			{
				ArticleFilter dateFilter = this.OriginalFilter.Clone();
				string searchText = cboDateRayDateRel.Text;
				// Removing spaces turns the combo text into the field name, for example "Create
				// Date" into "CreateDate".
				searchText = searchText.Replace(" ", "");
				string dateMatch = cboDateRangeFilterOption.Text;
				// The query reads like "on (date)", or "range (first) to (second)" with both dates
				// in RFC 822 form, and is added with the "DateQuery" tag.
				if(dateMatch == "range")
				{
					dateMatch = dateMatch+" ("+MiscUtil.DateToRFC822String(dtDateFilter.Value, true)+") to ("+MiscUtil.DateToRFC822String(dtDateFilter2.Value, true)+")";
				}
				else
				{
					dateMatch = dateMatch+" ("+MiscUtil.DateToRFC822String(dtDateFilter.Value, true)+")";
				}
				dateFilter.RequireMatch.Add(searchText, dateMatch, "DateQuery");
				resultsFilter.SubFilters.Add(dateFilter);
			}
			Filter = resultsFilter;
		}

		private void cmdFindClose_Click(object sender, System.EventArgs e)
		{
			// Height 0 counts as closed in ShowFind; putting back OriginalFilter rebuilds the grid
			// without the search.
			FindPanel.Height = 0;
			Filter = OriginalFilter;
		}
		/// <summary>
		/// The button's caption is the mode flag: the panel grows to 272 for advanced search and
		/// shrinks to 32 for simple search, and the simple search box and button are enabled only
		/// in simple mode.
		/// </summary>
		private void cmdFindAdvanced_Click(object sender, System.EventArgs e)
		{
			if(cmdFindAdvanced.Text == "Advanced >>")
			{
				cmdFindAdvanced.Text = "<< Advanced";
				FindPanel.Height = 272;
				cmdSimpleSearch.Enabled = false;
				txtSimpleFind.Enabled = false;
			}
			else
			{
				FindPanel.Height = 32;
				cmdFindAdvanced.Text = "Advanced >>";
				cmdSimpleSearch.Enabled = true;
				txtSimpleFind.Enabled = true;
			}
		}
		public void ShowFind()
		{
			// Opening a closed panel records the filter in force as OriginalFilter, the base of
			// later searches and what closing restores.
			if(FindPanel.Height == 0 || !FindPanel.Visible)
			{
				FindPanel.Height = 32;
				FindPanel.Visible = true;
				this.OriginalFilter = Filter;
				if(cmdSimpleSearch.Text.StartsWith("<<"))
				{
					cmdSimpleSearch_Click(cmdSimpleSearch, new System.EventArgs());
				}
			}
			FindPanel.Focus();
			// At height 32 only the simple row shows, so its text box gets the focus.
			if(FindPanel.Height == 32)
			{
				txtSimpleFind.Focus();
			}
		}
		private void BlogBrowser_Load(object sender, System.EventArgs e)
		{
			// Docks the disabler panel, sets up the grid and starts the preload. It then restores
			// the stored list height and picks default search options. bLoading is cleared last,
			// so the height set here is not saved back as a user resize.
			DisablerPanel.Dock = DockStyle.Fill;
			SetupArticleList();
			PreloadTimer.Enabled = true;
			ArticleList.Height = App.UserViewSettings.ArticleListHeight;
			cboFilterMatchOption.Text = "all";
			cboSignificanceFilter.Text = "High";
			cboDateRayDateRel.Text = "Create Date";
			cboDateRangeFilterOption.Text = "on";
			bLoading = false;
		}
		/// <summary>
		/// Unlike GetArticleRowId, this throws for a row below 1. It also logs the row and the id
		/// it finds.
		/// </summary>
		public string ArticleIdFromRow(int row)
		{
			App.Log("Selected row: "+row, Util.LogLevel.DEBUG);
			if(row < 1)
			{
				throw new IndexOutOfRangeException();
			}
			string artId = "";
			PBGrid6.cGridCell idCell = ArticleList.get_Cell(row, GetArticleListRealColIndex("COL_KEY"));
			if(idCell != null)
			{
				artId = (string)idCell.Text;
			}
			App.Log("Selected article id: "+artId, Util.LogLevel.DEBUG);
			return artId;
		}
		public Article[] GetVisibleArticles()
		{
			System.Collections.ArrayList arts = new System.Collections.ArrayList();
			// Returns every grid row's article in display order, not only the selected ones.
			for(int i=0; i<ArticleList.Rows; i++)
			{
				arts.Add(GetArticleFromRow(i+1));
			}
			return (Article[])arts.ToArray(typeof(Article));
		}
		/// <summary>
		/// Raises SelectedArticleChanged with the article of the newly selected row and the
		/// previous CurrentArticle. A row whose key cell is empty raises nothing.
		/// </summary>
		private void ArticleList_SelectionChange(object sender, AxPBGrid6.__PBGrid_SelectionChangeEvent e)
		{
			Article prevArt = CurrentArticle;
			string artId = ArticleIdFromRow(e.lRow);
			if(artId != "")
			{
				Article selArt = this.Blog.Articles[artId];
				SelectedArticleChanged(this, new BlogBrowserArticleChangedEventArgs(selArt, prevArt, e.lRow));
			}
		}
		private void ArticleList_ColumnClick(object sender, AxPBGrid6.__PBGrid_ColumnClickEvent e)
		{
		}
		private void ArticleList_DblClick(object sender, AxPBGrid6.__PBGrid_DblClickEvent e)
		{
			if(App.fMainForm != null && this.SelectedArticle != null)
			{
				App.fMainForm.OpenArticle(this.SelectedArticle);
			}
			else if (this.SelectedArticle != null)
			{
				OpenArticle(this.SelectedArticle);
			}
		}
		/// <summary>
		/// Grid handling of the key is turned off first, and only the default branch turns it back
		/// on, so Enter, End, Home and Delete are handled here alone.
		/// </summary>
		private void ArticleList_KeyDown(object sender, AxPBGrid6.__PBGrid_KeyDownEvent e)
		{
			int key = e.keyCode;
			e.bDoDefault = false;
			int shiftit = e.shift;
			switch(key)
			{
				case 10:		// Return/enter
				case 13:
					// enter
					if(App.fMainForm != null && this.SelectedArticle != null)
					{
						App.fMainForm.OpenArticle(this.SelectedArticle);
					}
					else if(this.SelectedArticle != null)
					{
						OpenArticle(this.SelectedArticle);
					}
					break;
					// End / shift-End
				case 35:
					// Shift-End marks every row from the current one to the last. End alone
					// selects the last article and clears the marks on the rows above it.
					if(shiftit == 1)
					{
						try
						{
							for(int ri=ArticleList.SelectedRow; ri<=ArticleList.Rows; ri++)
							{
								ArticleList.set_CellSelected(ri, 3, true);
							}
							ArticleList.Refresh();
						}
						catch{}
					}
					else
					{
						if(ArticleList.Rows > 0)
						{
							this.SelectedArticle = GetArticleFromRow(ArticleList.Rows);
							for(int ri=1; ri<ArticleList.Rows; ri++)
							{
								if(ArticleList.get_CellSelected(ri, 3))
								{
									ArticleList.set_CellSelected(ri, 3, false);
								}
							}
							ArticleList.Refresh();
						}
					}
					break;
				case 36:
					// Shift-Home marks every row from the current one up to row 1. Home alone
					// selects row 1 and clears the marks on the rows below it.
					if(shiftit != 0)
					{
						try
						{
							for(int ri=ArticleList.SelectedRow; ri>0; ri--)
							{
								ArticleList.set_CellSelected(ri, 3, true);
							}
							ArticleList.Refresh();
						}
						catch{}
					}
					else
					{
						if(ArticleList.Rows > 0)
						{
							ArticleList.SelectedRow = 1;
							for(int ri=ArticleList.Rows; ri>1; ri--)
							{
								if(ArticleList.get_CellSelected(ri, 3))
								{
									ArticleList.set_CellSelected(ri, 3, false);
								}
							}
							ArticleList.Refresh();
						}
					}
					break;
				// Delete asks through the main form when there is one. Otherwise it confirms here,
				// and for published articles offers to unpublish them first. If unpublishing
				// fails, the message is shown and nothing is deleted; Cancel deletes nothing.
				case 46:
					Article[] artsToDel = this.SelectedArticles;
					if(artsToDel == null || artsToDel.Length == 0)
					{
						break;
					}
					else if(artsToDel.Length == 1)
					{
						if(App.fMainForm != null)
						{
							App.fMainForm.QueryDeleteSelectedArticle();
						}
						else
						{
							if(MessageBox.Show("Delete selected article?", "Delete?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
							{
								if(this.SelectedArticle.Published == true)
								{
									DialogResult remove = MessageBox.Show("Remove/unpublish from web as well?", "Delete from web?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
									switch(remove)
									{
										case DialogResult.Yes:
											try
											{
												this.SelectedArticle.RemoveRemotePost(true);
											}
											catch(Exception err)
											{
												MessageBox.Show(err.Message);
												return;
											}
											break;
										case DialogResult.Cancel:
											return;
										default:
											break;
									}
								}
								DeleteArticle(this.SelectedArticle);
							}
						}
					}
					else if(artsToDel.Length > 1)
					{
						if(App.fMainForm != null)
						{
							App.fMainForm.QueryDeleteSelectedArticles();
						}
						else
						{
							if(MessageBox.Show("Delete selected articles?", "Delete?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
							{
								// The unpublish question is asked once, at the first published
								// article, and the answer is reused for the rest. If an unpublish
								// fails, the loop stops, and articles handled before it stay
								// deleted.
								DialogResult remove = DialogResult.Cancel;
								foreach(Article art in artsToDel)
								{
									if(art.Published == true)
									{
										if(remove == DialogResult.Cancel)
										{
											remove = MessageBox.Show("One or more of these articles have been published. Unpublish these (i.e. from the web) as well?", "Remove from web?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
										}
										switch(remove)
										{
											case DialogResult.Yes:
												try
												{
													art.RemoveRemotePost(true);
												}
												catch(Exception err)
												{
													MessageBox.Show(err.Message);
													return;
												}
												break;
											default:
												break;
										}
									}
									DeleteArticle(art);
								}
							}
						}
					}
					break;
				default:
					e.bDoDefault = true;
					break;
			}
		}
		/// <summary>
		/// With a main form, opening is left to it. Otherwise an editor is built for the article,
		/// and if a window with the same Id is already listed in App.EditorWindows, that window is
		/// shown and focused instead.
		/// </summary>
		public void OpenArticle(Article art)
		{
			if(App.fMainForm != null && art != null)
			{
				App.fMainForm.OpenArticle(art);
			}
			else
			{
				ArticleEditor ae = new ArticleEditor(art, new Galvirel.Applications.BlogObjects.Collections.BlogCollection(new Blog[] {art.OwnerBlog}));
				if(App.EditorWindows[ae.Id] == null)
				{
					App.EditorWindows.Add(ae);
					ae.Show();
				}
				else
				{
					((ArticleEditor)App.EditorWindows[ae.Id]).Show();
					((ArticleEditor)App.EditorWindows[ae.Id]).Focus();
				}
			}
		}
		private void ArticleList_MouseUp(object sender, AxPBGrid6.__PBGrid_MouseUpEvent e)
		{
			// Only the right button, numbered 2 by the grid, raises the context-menu request.
			if(RequestArticleListContextMenu != null && e.button == 2)
			{
				RequestArticleListContextMenu(sender, e);
			}
		}
		private void ArticleList_MouseDown(object sender, AxPBGrid6.__PBGrid_MouseDownEvent e)
		{
		}
		private void ArticleList_AfterMouseDown(object sender, AxPBGrid6.__PBGrid_AfterMouseDownEvent e)
		{
		}
		private void ArticleList_ColumnWidthChanging(object sender, AxPBGrid6.__PBGrid_ColumnWidthChangingEvent e)
		{
		}
		private void ArticleList_ColumnWidthChanged(object sender, AxPBGrid6.__PBGrid_ColumnWidthChangedEvent e)
		{
		}
		private void ArticleList_ColumnOrderChanged(object sender, System.EventArgs e)
		{
		}
		private void ArticleList_ColumnWidthStartChange(object sender, AxPBGrid6.__PBGrid_ColumnWidthStartChangeEvent e)
		{
		}
		/// <summary>
		/// Puts back the default background of the row's cells. Row 0 and rows past the end are
		/// ignored, and cells that cannot be read are skipped.
		/// </summary>
		private void UnHoverRow(int row)
		{
			if(row == 0 || row > ArticleList.Rows)
			{
				return;
			}
			for(int i=1; i<ArticleList.Columns; i++)
			{
				PBGrid6.cGridCell gc = null;
				try
				{
					gc = ArticleList.get_Cell(row, i);
				}
				catch
				{
				}
				if(gc != null)
				{
					gc.DefaultBackColor();
				}
			}
		}
		/// <summary>
		/// When hovering is on, paints the row beige except its body-excerpt cell and records it as
		/// LastHoverRow.
		/// </summary>
		private void HoverRow(int row)
		{
			if(HoverRows)
			{
				if(row == 0 || row > ArticleList.Rows)
				{
					return;
				}
				for(int i=1; i<=ArticleList.Columns; i++)
				{
					PBGrid6.cGridCell gc = null;
					try
					{
						gc = ArticleList.get_Cell(row, i);
					}
					catch
					{
					}
					if(gc != null)
					{
						if(ArticleList.get_ColumnKey(i) != "COL_BODY")
						{
							gc.BackColor = (uint)ColorTranslator.ToOle(Color.Beige);
							LastHoverRow = row;
						}
					}
				}
			}
		}
		private int LastHoverRow = 0;
		/// <summary>
		/// Read from the user's view settings when the control is created.
		/// </summary>
		private bool bHoverRows = App.UserViewSettings.ArticleListHoverRows;

		public bool HoverRows
		{
			get
			{
				return bHoverRows;
			}
			set
			{
				bHoverRows = value;
			}
		}
		private void ArticleList_MouseMove(object sender, AxPBGrid6.__PBGrid_MouseMoveEvent e)
		{
			// While the grid is rebuilding, a mouse move only repeats the loading progress.
			if(ArticleList.PB_Resetting)
			{
				if(StatusTextChange != null)
				{
					StatusTextChange(this, new StatusUpdateEventArgs("Loading, please wait...", LoadProgress));
				}
				return;
			}
			int r = 0;		// y position / row
			int c = 0;		// x position / col
			ArticleList.CellFromPoint((int)e.x / 15, (int)e.y / 15, ref r, ref c);
			int row = r;
			// The highlight moves only when the pointer enters a different row.
			if(row != this.LastHoverRow)
			{
				UnHoverRow(this.LastHoverRow);
				HoverRow(row);
			}
			if(row != 0)
			{
				Article art = GetArticleFromRow(row);
				// The status line reads "author: title", followed by the create date and the
				// publish date when the article has them.
				string toolTipText = art.Author+": "+art.Title;
				if(art.CreateDateString != "")
				{
					toolTipText += " - "+art.CreateDate;
				}
				if(art.PublishDateString != "")
				{
					toolTipText += " (Published: "+art.PublishDate+")";
				}
				if(StatusTextChange != null)
				{
					StatusTextChange(this, new StatusUpdateEventArgs(toolTipText));
				}
			}
		}

		private void PreloadTimer_Tick(object sender, System.EventArgs e)
		{
			// One-shot: the timer stops itself, and any exception from the rebuild is swallowed.
			PreloadTimer.Enabled = false;
			try
			{
				if(this.Blog != null)
				{
					ResetArticleList(this.BlogObject, Filter);
				}
			}
			catch{}
		}
		private void SaveRegSettingsTimer_Tick(object sender, System.EventArgs e)
		{
			SaveRegSettingsTimer.Enabled = false;
			// The height is stored only after a resize that happened once loading finished.
			if(bResizedList)
			{
				App.UserViewSettings.ArticleListHeight = ArticleList.Height;
			}
		}
		private bool bResizedList = false;
		private void ArticleList_Resize(object sender, System.EventArgs e)
		{
			// Resizes made during construction and loading are not remembered.
			if(!bLoading)
			{
				bResizedList = true;
				this.SaveRegSettingsTimer.Enabled = true;
			}
		}
		public void Unload()
		{
			// Each handler is taken from BlogEventHandlers and detached by hand. This needs the
			// blog that ResetBlogSync subscribed to still to be set.
			this.Blog.ArticleSettingChanged -= (StringModifiedEventHandler)BlogEventHandlers["ArticleSettingChanged"];
			this.Blog.DropArticlePublishedStateChanged -= (Article.ArticleEventHandler)BlogEventHandlers["DropArticlePublishedStateChanged"];
			this.Blog.ArticleRemoved -= (Blog.ArticleEventHandler)BlogEventHandlers["ArticleRemoved"];
			this.Blog.ArticleDeletedStateChanged -= (Blog.ArticleEventHandler)BlogEventHandlers["ArticleDeletedStateChanged"];
			this.Blog.ArticleChanged -= (ElementModifiedEventHandler)BlogEventHandlers["ArticleChanged"];
			this.Blog.Drops.DropListChanged -= (EventHandler)BlogEventHandlers["DropListChanged"];
			this.Blog.SettingChanged -= (StringModifiedEventHandler)BlogEventHandlers["SettingChanged"];
			CurrentView = BlogBrowserView.Drop;
			DropConfigPanel.Controls.Clear();
			CurrentView = BlogBrowserView.Article;
			this.Dispose(true);
			try
			{
				ArticlePreview.Visible = true;
			}
			catch{}
			ArticlePreview = null;
		}
		private void chkTitleFilter_CheckedChanged(object sender, System.EventArgs e)
		{
			txtTitleFilter.Enabled = chkTitleFilter.Checked;
		}
		private void chkBodyFilter_CheckedChanged(object sender, System.EventArgs e)
		{
			txtBodyFilter.Enabled = chkBodyFilter.Checked;
		}
		private void chkSignificanceFilter_CheckedChanged(object sender, System.EventArgs e)
		{
			cboSignificanceFilter.Enabled = chkSignificanceFilter.Checked;
		}
		private void chkDateFilter_CheckedChanged(object sender, System.EventArgs e)
		{
			cboDateRayDateRel.Enabled = chkDateFilter.Checked;
			cboDateRangeFilterOption.Enabled = chkDateFilter.Checked;
			dtDateFilter.Enabled = chkDateFilter.Checked;
			// The second date picker is used only for the "range" option.
			dtDateFilter2.Enabled = chkDateFilter.Checked && (cboDateRangeFilterOption.Text == "range");
		}
		private void cboDateRangeFilterOption_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Follows the range option whenever the choice changes.
			dtDateFilter2.Enabled = chkDateFilter.Enabled && (cboDateRangeFilterOption.Text == "range");
		}
		private void chkCategoryFilter_CheckedChanged(object sender, System.EventArgs e)
		{
			txtCategoryFilter.Enabled = chkCategoryFilter.Checked;
		}
		internal void Article_PublishedStateChanged(object sender, Article.ArticleEventArgs e)
		{
			// Redraws the article's row when its published state changes, so the publish column
			// stays current.
			this.ResetArticleListRow(e.Article);
		}
		public bool ShowDropsTab
		{
			get
			{
				return DropsTab.Visible;
			}
			set
			{
				DropsTab.Visible = value;
			}
		}
		/// <summary>
		/// Hides the base property with new, so the disabler panel appears only when the property
		/// is set through a BlogBrowser reference; a call through a Control reference changes only
		/// the base state.
		/// </summary>
		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
				DisablerPanel.Visible = !value;
			}
		}
	}
}
