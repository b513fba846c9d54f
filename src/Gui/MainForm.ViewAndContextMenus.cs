/*
 * Keeps the main form's menus and toolbar in step with the current selection, and handles the
 * context menus and clicks of the web, RSS and newsgroup trees. UpdateView reads the selected
 * blog, browsers, drop, article, template and script once, then sets Enabled, Checked or Text on
 * menu commands found by caption path and on toolbar buttons matched by their Tag string. Browser
 * progress and navigation events call UpdateView again, so the Stop and Refresh buttons follow the
 * page state. The tree handlers turn a node's Tag into a Blog Id in RssBlogs or NntpBlogs, then
 * bring its open BlogBrowser tab forward, open it with OpenBlog, or pass it to SynchronizeBlog.
 * The remove handlers delete the list entry and its tree node together.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AxSHDocVw;
using Crownwood.Magic.Controls;
using Crownwood.Magic.Menus;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.IO;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls;
using AxPBGrid6;
using Microsoft.VisualBasic.Compatibility.VB6;
using WebBrowser = Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.WebBrowser;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
    public partial class MainForm : System.Windows.Forms.Form {

#region Declarations

	    /// <summary>
	    /// Members carry explicit integer values that are not in declaration order, so casting to
	    /// or from int yields these numbers rather than positions.
	    /// </summary>
	    public enum StatusType :  int {
	    	Idle = 36,
	    	OpeningBlog = 18,
	    	SavingBlog = 10,
	    	EditingArticle = 33,
	    	EditingDrop = 2,
	    	EditingTemplate = 13,
	    	EditingScript = 15,
	    	PublishingBlog = 14,
	    	PublishingArticle = 38,
	    	RemovingArticle = 6,
	    	DropImporting = 32,
	    	DropExporting = 54,
	    	Finding = 24,
	    	FindingReplacing = 25,
	    	BrowsingWeb = 37,
	    	BrowsingArticles = 47,
	    	ModifyingDropAsset = 3,
	    }
        
#endregion

        
        /// <summary>
        /// Recomputes the state of the File, Edit, View, Blog, Drop and Article commands and of the
        /// tagged toolbar buttons. It assigns each state outright rather than toggling it, so it
        /// can be called after any event that changes the selection or the browser state.
        /// </summary>
        public void UpdateView() {
            // Nothing is updated until Initialized is true.
            if (!Initialized) {
                return;
            }

            // Each selection is read once, so every check below works from the same snapshot; any
            // of these may be null.
            Blog blg = SelectedBlog;
            BlogBrowser bb = SelectedBlogBrowser;
            WebBrowser wb = SelectedWebBrowser;
            Drop drp = SelectedDrop;
            Article art = SelectedArticle;
            Template tem = SelectedTemplate;
            Script Scr = SelectedScript;

            // ctl falls back to the focused control when no tab control is selected. The View
            // checks below call ctl.GetType(), so one of the two must be non-null.
            System.Windows.Forms.Control ctl = this.SelectedTabControl;
            if (ctl == null) {
                ctl = this.SelectedControl;
            }

            // ### Update the "File" menu. ###

            MenuCommand t = null;
            // MenuCmdByName finds a command by its chain of captions. Most results here are used
            // without a null check, so the captions must match the menu text exactly; only
            // "Replace..." and the Disable/Enable command are tested for null.
            t = MenuCmdByName("File", "New Blog Article");
            if (blg != null) {
                t.Enabled = true;
            } else {
                t.Enabled = false;
            }

            t = MenuCmdByName("File", "Import", "Blog Articles");
            t.Enabled = (blg != null);

            t = MenuCmdByName("File", "Export", "RSS 2.0 Document");
            t.Enabled = (blg != null);

            t = MenuCmdByName("File", "Close");
            // Both Close commands depend on open DocList tabs, not on a selected blog.
            t.Enabled = (this.DocList.TabPages.Count > 0);

            t = MenuCmdByName("File", "Close All");
            t.Enabled = (this.DocList.TabPages.Count > 0);

            t = MenuCmdByName("File", "Save Blog");
            t.Enabled = (blg != null);

            t = MenuCmdByName("File", "Save Blog As...");
            t.Enabled = (blg != null);

            t = MenuCmdByName("File", "Save Article (copy) As...");
            t.Enabled = (art != null);

            t = MenuCmdByName("File", "Save All");
            // Save All counts OpenBlogs, so it stays enabled even when the selected tab holds no
            // blog.
            t.Enabled = (this.OpenBlogs.Count > 0);

            // ### Update the "Edit" menu. ###

            t = MenuCmdByName("Edit", "Find...");
            // Find works in either a blog browser or a web browser tab.
            t.Enabled = ((bb != null) || (wb != null));

            t = MenuCmdByName("Edit", "Replace...");
            if (t != null) {
                t.Enabled = (blg != null);
            }

            // ### Update the "View" menu. ###

            MenuCommand barText = MenuCmdByName("View", "Toolbar", "Show Toolbar");
            MenuCommand barCap = MenuCmdByName("View", "Toolbar", "Show Captions");

            // Show Captions is usable only while Show Toolbar is checked.
            barCap.Enabled = barText.Checked;

            t = MenuCmdByName("View", "Refresh Lists");
            t.Enabled = (bb != null);

            t = MenuCmdByName("View", "Refresh Current Browser");
            // An exact type comparison is used, so a control derived from WebBrowser or
            // BlogBrowser would not match in these checks.
            t.Enabled = ((ctl.GetType() == typeof(WebBrowser)));

            t = MenuCmdByName("View", "AutoPreview");
            t.Enabled = ((blg != null) && (ctl.GetType() == typeof(BlogBrowser)));

            t = MenuCmdByName("View", "Preview Pane");
            t.Enabled = ((blg != null) && (ctl.GetType() == typeof(BlogBrowser)));

            t = MenuCmdByName("View", "Highlight Hover");
            t.Enabled = ((blg != null) && (ctl.GetType() == typeof(BlogBrowser)));

            // ### Update the "Blog" menu. ###

            t = MenuCmdByName("Blog");
            t.Enabled = (blg != null);

            // With no blog selected, the child commands keep their last state; disabling the
            // parent Blog menu covers them.
            if (blg != null) {
                t = MenuCmdByName("Blog", "New Blog Article");
                t.Enabled = true;

                t = MenuCmdByName("Blog", "Publish New && Updated (default)");
                t.Enabled = blg.PublishEnabled;

                t = MenuCmdByName("Blog", "Publish");
                t.Enabled = blg.PublishEnabled;

                t = MenuCmdByName("Blog", "View In Browser");
                // Both View In Browser commands need a default drop whose Url is non-empty. With
                // no default drop, or with Url "", is_viewable stays false.
                bool is_viewable = false;
                if (blg.DefaultDrop != null) {
                    is_viewable = false;
                    if (blg.DefaultDrop.Url != "") {
                        is_viewable = true;
                    }
                }
                t.Enabled = is_viewable;

                t = MenuCmdByName("Blog", "View In External Browser");
                t.Enabled = is_viewable;

                t = MenuCmdByName("Blog", "Enabled");
                t.Enabled = blg.PublishEnabled;

                t = MenuCmdByName("Blog", "Primary");
                // Primary is checked only for the blog that BlogTree holds as its PrimaryBlog.
                t.Checked = (blg == this.BlogTree.PrimaryBlog);
            }

            // ### Update the "Drop" menu. ###

            t = MenuCmdByName("Drop");
            t.Enabled = (drp != null);

            if (drp != null) {
                t = MenuCmdByName("Drop", "Publish New && Updated (default)");
                t.Enabled = drp.PublishEnabled;

                t = MenuCmdByName("Drop", "Publish");
                t.Enabled = drp.PublishEnabled;

                // Primary is checked when this drop's Id equals the blog's default drop Id. With
                // no selected blog it is disabled instead, and its Checked state is left as it
                // was.
                t = MenuCmdByName("Drop", "Primary");
                if (blg != null) {
                    if (blg.DefaultDrop != null) {
                        t.Checked = (blg.DefaultDrop.Id == drp.Id);
                    } else {
                        t.Checked = false;
                    }
                } else {
                    t.Enabled = false;
                }

                t = MenuCmdByName("Drop", "Import Recent Articles");
                // SupportList is indexed by capability name and gives a bool that says whether
                // this drop offers that feature.
                t.Enabled = drp.SupportList["ImportRecentPosts"];
                t = MenuCmdByName("Drop", "Import All Articles");
                t.Enabled = drp.SupportList["ImportAllPosts"];
                t = MenuCmdByName("Drop", "Import Template(s)");
                t.Enabled = drp.SupportList["ImportTemplates"];

                t = MenuCmdByName("Drop", "Configuration...");
                t.Enabled = drp.UsesConfigUI;

                // The command's caption alternates between "Disable" and "Enable", so it is looked
                // up under either name and then renamed from drp.PublishEnabled. For example, a
                // drop with publishing enabled shows "Disable".
                t = MenuCmdByName("Drop", "Disable");
                if (t == null) {
                    t = MenuCmdByName("Drop", "Enable");
                }
                if (t != null) {
                    if (drp.PublishEnabled) {
                        t.Text = "Disable";
                    } else {
                        t.Text = "Enable";
                    }
                }

                t = MenuCmdByName("Drop", "Templates", "New Template...");
                t.Enabled = drp.SupportList["CustomTemplates"];
                t = MenuCmdByName("Drop", "Templates", "Edit Template...");
                t.Enabled = (tem != null);
                t = MenuCmdByName("Drop", "Templates", "Delete Template...");
                // A template can be deleted only when it is selected and not Locked; the script
                // commands below follow the same rule.
                if (tem != null) {
                    t.Enabled = !tem.Locked;
                } else {
                    t.Enabled = false;
                }

                t = MenuCmdByName("Drop", "Scripts", "New Script...");
                t.Enabled = drp.SupportList["CustomScripts"];
                t = MenuCmdByName("Drop", "Scripts", "Edit Script...");
                t.Enabled = (Scr != null);
                t = MenuCmdByName("Drop", "Scripts", "Delete Script...");
                if (Scr != null) {
                    t.Enabled = !Scr.Locked;
                } else {
                    t.Enabled = false;
                }
            }

            // ### Update the "Article" menu. ###

            t = MenuCmdByName("Article");
            t.Enabled = (art != null);

            if (art != null) {
                t = MenuCmdByName("Article", "Publish Article");
                // Publish Article follows the PublishEnabled flag of the article's own blog, not
                // that of the selected blog.
                t.Enabled = art.OwnerBlog.PublishEnabled;

                // ctl is reset to the selected DocList tab's control, so Previous and Next reflect
                // that tab. When that tab is not a BlogBrowser, both commands keep their last
                // state.
                ctl = null;
                if (this.DocList.TabPages.Count > 0) {
                    ctl = this.DocList.SelectedTab.Control;
                }
                if (ctl != null) {
                    if (ctl.GetType() == typeof(BlogBrowser)) {
                        BlogBrowser cb = (BlogBrowser)ctl;

                        t = MenuCmdByName("Article", "Previous Article");
                        t.Enabled = cb.CanSelectPreviousArticle;

                        t = MenuCmdByName("Article", "Next Article");
                        t.Enabled = cb.CanSelectNextArticle;
                    }
                }

                t = MenuCmdByName("Article", "View In Browser");
                t.Enabled = (art.Url != "");

                t = MenuCmdByName("Article", "View In External Browser");
                t.Enabled = (art.Url != "");
            }

            // ### Update the toolbar. ###

            ToolBarButton b = null;
            // Buttons are matched by the string form of Tag; untagged buttons and unknown tags are
            // left untouched.
            for (int i = 0; i < MainToolbar.Buttons.Count; i++) {
                b = MainToolbar.Buttons[i];

                if (b.Tag != null) {
                    string tag = b.Tag.ToString();
                    switch (tag) {
                        case "NewArticle":
                            if (blg != null) {
                                b.Enabled = blg.PublishEnabled;
                            } else {
                                b.Enabled = false;
                            }
                            break;
                        case "SaveBlog":
                            b.Enabled = (blg != null);
                            break;
                        case "AddDrop":
                            b.Enabled = (blg != null);
                            break;
                        // With no blog selected, Publish keeps its previous state.
                        case "Publish":
                            if (blg != null) {
                                b.Enabled = blg.PublishEnabled;
                            }
                            break;
                        case "Up":
                            ctl = null;
                            if (this.DocList.TabPages.Count > 0) {
                                ctl = this.DocList.SelectedTab.Control;
                            }
                            if (ctl != null) {
                                if (ctl.GetType() == typeof(BlogBrowser)) {
                                    BlogBrowser cb = (BlogBrowser)ctl;
                                    b.Enabled = cb.CanSelectPreviousArticle;
                                } else {
                                    b.Enabled = false;
                                }
                            } else {
                                b.Enabled = false;
                            }
                            break;
                        case "Down":
                            ctl = null;
                            if (this.DocList.TabPages.Count > 0) {
                                ctl = this.DocList.SelectedTab.Control;
                            }
                            if (ctl != null) {
                                if (ctl.GetType() == typeof(BlogBrowser)) {
                                    BlogBrowser cb = (BlogBrowser)ctl;
                                    b.Enabled = cb.CanSelectNextArticle;
                                } else {
                                    b.Enabled = false;
                                }
                            } else {
                                b.Enabled = false;
                            }
                            break;
                        // Browse is enabled when an article, drop or blog is selected. It is also
                        // enabled when the focused control is the web tree with a web site node
                        // selected, or the RSS or newsgroup tree with any node selected.
                        case "Browse":
                            bool is_browseable = false;
                            if (this.SelectedArticle != null) {
                                is_browseable = true;
                            }
                            if (this.SelectedDrop != null) {
                                is_browseable = true;
                            }
                            if (this.SelectedBlog != null) {
                                is_browseable = true;
                            }
                            if (this.SelectedControl == this.WebTree) {
                                if (this.WebTree.SelectedNode != null) {
                                    if (this.IsWebSiteNode(this.WebTree.SelectedNode)) {
                                        is_browseable = true;
                                    }
                                }
                            }
                            if (this.SelectedControl == this.RssTree) {
                                if (this.RssTree.SelectedNode != null) {
                                    is_browseable = true;
                                }
                            }
                            if (this.SelectedControl == this.NntpTree) {
                                if (this.NntpTree.SelectedNode != null) {
                                    is_browseable = true;
                                }
                            }
                            b.Enabled = is_browseable;
                            break;
                        case "Synchronize":
                            bool is_synchronizable = false;

                            if (this.DocList.SelectedTab != null) {
                                ctl = this.DocList.SelectedTab.Control;

                                if (ctl != null) {
                                    if (ctl.GetType() == typeof(BlogBrowser)) {
                                        Blog blog = ((BlogBrowser)ctl).Blog;

                                        // One drop that supports "Synchronize" is enough. For
                                        // example, drops answering false, true, false give true;
                                        // the loop does not stop early, but later drops cannot
                                        // clear the flag.
                                        for (int j = 0; j < blog.Drops.Count; j++) {
                                            if (blog.Drops[j].SupportList["Synchronize"] == true) {
                                                is_synchronizable = true;
                                            }
                                        }
                                    }
                                }

                            } else {
                                is_synchronizable = false;
                            }
                            b.Enabled = is_synchronizable;
                            break;
                        case "Refresh":
                            if (this.DocList.SelectedTab != null) {
                                ctl = this.DocList.SelectedTab.Control;
                                if (ctl != null) {
                                    // Refresh is enabled for the blog or web page of the selected tab.
                                    if ((ctl.GetType() == typeof(BlogBrowser)) || (ctl.GetType() == typeof(WebBrowser))) {
                                        b.Enabled = true;
                                    } else {
                                        b.Enabled = false;
                                    }
                                } else {
                                    b.Enabled = false;
                                }
                            } else {
                                b.Enabled = false;
                            }
                            break;
                        case "Stop":
                            if (this.DocList.SelectedTab != null) {
                                ctl = this.DocList.SelectedTab.Control;
                                // Stop mirrors the web browser's Busy flag or the blog browser's
                                // Loading flag; for other tab types the button keeps its state.
                                Type ctlt = ctl.GetType();

                                if (ctlt == typeof(WebBrowser)) {
                                    b.Enabled = ((WebBrowser)ctl).Browser.Busy;
                                } else if (ctlt == typeof(BlogBrowser)) {
                                    b.Enabled = ((BlogBrowser)ctl).Loading;
                                }
                            } else {
                                b.Enabled = false;
                            }
                            break;
                        case "Delete":
                            // Delete needs a selected article and does not depend on the publish
                            // flags.
                            if (art != null) {
                                b.Enabled = true;
                            } else {
                                b.Enabled = false;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private delegate void __Log_Delegate(string Text, Util.LogLevel Level, Util.LogEventSeverity Severity);

        private delegate void __SetProgress_Delegate(short p);
        private delegate void __SetStatusText_Delegate(string t);

        public delegate void __SetTempStatusText_Delegate(string text);
        private delegate void __UpdateArticle_Delegate(Article art);
        /// <summary>
        /// Builds a popup from the Article menu's commands and shows it where the grid reported the
        /// mouse-up. The grid's x and y are treated as twips and divided by twips per pixel, then
        /// added to the grid's screen origin. For example, x = 1500 at 15 twips per pixel lands 100
        /// pixels right of the grid's left edge.
        /// </summary>
        private void BlogBrowser_RequestArticleListContextMenu(object sender, AxPBGrid6.__PBGrid_MouseUpEvent e) {
            Crownwood.Magic.Menus.PopupMenu popupMenu = new Crownwood.Magic.Menus.PopupMenu();
            MenuCommand mc;
            mc = MenuCmdByName("Article");
            // The same MenuCommand objects are added, so the Enabled states set by UpdateView
            // carry over into the popup.
            for (int i = 0; i < mc.MenuCommands.Count; i++) {
                popupMenu.MenuCommands.Add(mc.MenuCommands[i]);
            }
            float twipsX;
            float twipsY;
            twipsX = Support.TwipsPerPixelX();
            twipsY = Support.TwipsPerPixelY();
            System.Drawing.Point menuloc = ((System.Windows.Forms.Control)sender).PointToScreen(new System.Drawing.Point(0, 0));
            popupMenu.TrackPopup(new System.Drawing.Point(menuloc.X + (int)(e.x / twipsX), menuloc.Y + (int)(e.y / twipsY)));
        }

        /// <summary>
        /// Retitles every tab whose BlogBrowser shows the renamed blog, so a blog open in several
        /// tabs is renamed in all of them; e.Value holds the new name and must be a string.
        /// </summary>
        private void BlogBrowser_BlogNameChanged(object sender, BasicBlogEventArgs e) {
            for (int j = 0; j < DocList.TabPages.Count; j++) {
                if (DocList.TabPages[j].Control.GetType() == typeof(BlogBrowser)) {
                    if (((BlogBrowser)DocList.TabPages[j].Control).Blog == e.Blog) {
                        DocList.TabPages[j].Title = (string)e.Value;
                    }
                }
            }
        }


        private void Browser_ProgressChange(object sender, AxSHDocVw.DWebBrowserEvents2_ProgressChangeEvent e) {
            // Progress is a percentage: 512 of 1024 gives 50. A progressMax of zero does not give
            // a finite value before the cast to short.
            Progress = (short)(((double)e.progress / (double)e.progressMax) * 100);
            // Refreshes the view so the Stop button follows the browser's Busy state while a page
            // loads.
            this.UpdateView();
        }

        private void Browser_NavigateComplete(object sender, DWebBrowserEvents2_NavigateComplete2Event e) {
            // The selection-changed handler runs again only when the browser that navigated is in
            // the selected tab; other tabs just trigger UpdateView.
            if (this.DocList.SelectedTab.Control == (System.Windows.Forms.Control)sender) {
                this.DocList_SelectionChanged(this.DocList, new System.EventArgs());
            }
            this.UpdateView();
        }

        private void WebsContextMenu_Remove_Click(object sender, System.EventArgs e) {
            // The tree is built from WebSites by position, so the site leaves both.
            WebSites.Remove(WebTree.SelectedNode.Text);
            WebTree.SelectedNode.Remove();
        }

        private void RssContextMenu_Remove_Click(object sender, System.EventArgs e) {
            // Nodes without a Tag are not subscriptions and are ignored.
            if (RssTree.SelectedNode == null || null == RssTree.SelectedNode.Tag) {
                return;
            }
            for (int i = 0; i < RssBlogs.Count; i++) {
                if (RssBlogs[i].Id == RssTree.SelectedNode.Tag.ToString()) {
                    // Cancel leaves both the list and the tree unchanged.
                    if (MessageBox.Show(this, "Remove RSS subscription \"" + RssBlogs[i].Name + "\"?", "Remove?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) {
                        return;
                    }
                    // The entry is removed by index and the method returns at once, so the index
                    // shift caused by RemoveAt never affects the loop.
                    RssBlogs.RemoveAt(i);
                    RssTree.SelectedNode.Remove();
                    return;
                }
            }
        }

        /// <summary>
        /// Removes a newsgroup subscription the same way the RSS handler does: match by Tag Id,
        /// confirm, then remove the entry from NntpBlogs and the node from the tree.
        /// </summary>
        private void NewsgroupContextMenu_Remove_Click(object sender, System.EventArgs e) {
            if (NntpTree.SelectedNode == null || null == NntpTree.SelectedNode.Tag) {
                return;
            }
            for (int i = 0; i < NntpBlogs.Count; i++) {
                if (NntpBlogs[i].Id == NntpTree.SelectedNode.Tag.ToString()) {
                    if (MessageBox.Show(this, "Remove newsgroup subscription \"" + NntpBlogs[i].Name + "\"?", "Remove?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) {
                        return;
                    }
                    NntpBlogs.RemoveAt(i);
                    NntpTree.SelectedNode.Remove();
                    return;
                }
            }
        }

        private void RssTree_AfterSelect(object sender, TreeViewEventArgs e) {
        }

        private void RssTree_DoubleClick(object sender, System.EventArgs e) {
            TreeNode node = RssTree.SelectedNode;
            // A node with no Tag is no subscription, as the Remove handlers also check. When no
            // subscription matches, blog stays null.
            if (node == null || node.Tag == null) {
                return;
            }

            string id = node.Tag.ToString();
            Blog blog = null;
            // The loop does not stop at a match, so if Ids repeat, the last matching subscription
            // is the one used.
            for (int i = 0; i < RssBlogs.Count; i++) {
                if (RssBlogs[i].Id == id) {
                    blog = RssBlogs[i];
                }
            }
            // An existing tab showing this blog is brought forward instead of opening a second
            // one; OpenBlog runs only when no tab matches.
            for (int i = 0; i < DocList.TabPages.Count; i++) {
                if (DocList.TabPages[i].Control.GetType() == typeof(BlogBrowser)) {
                    if (((BlogBrowser)DocList.TabPages[i].Control).Blog == blog) {
                        DocList.SelectedTab = DocList.TabPages[i];
                        return;
                    }
                }
            }
            if (blog != null) {
                OpenBlog(blog, true, true);
            }
        }

        private void WebTree_Click(object sender, System.EventArgs e) {
        }

        private void WebTree_DoubleClick(object sender, System.EventArgs e) {
            // Double-clicking a web tree node does the same as the View context command.
            WebsContextMenu_View_Click(sender, e);
        }

        private void WebsContextMenu_View_Click(object sender, System.EventArgs e) {
            TreeNode node = WebTree.SelectedNode;
            if (node == null) {
                return;
            }
            // Only web site nodes open a browser, at the URL that WebTreeUrl builds from the node.
            // Any other node is just logged at BASIC level.
            if (IsWebSiteNode(node)) {
                OpenBrowser(this.WebTreeUrl(node));
            } else {
                Log(node.Text + " is not a web site node.", Util.LogLevel.BASIC);
            }
        }

        private void RssContextMenu_View_Click(object sender, System.EventArgs e) {
            RssTree_DoubleClick(sender, e);
        }

        /// <summary>
        /// Finds the subscription by the node's Tag the same way as View, but hands it to
        /// SynchronizeBlog without touching the tabs.
        /// </summary>
        private void RssContextMenu_Sync_Click(object sender, System.EventArgs e) {
            TreeNode node = RssTree.SelectedNode;
            if (node == null || node.Tag == null) {
                return;
            }
            string id = node.Tag.ToString();
            Blog blog = null;

            for (int i = 0; i < RssBlogs.Count; i++) {
                if (RssBlogs[i].Id == id) {
                    blog = RssBlogs[i];
                }
            }
            if (blog != null) {
                SynchronizeBlog(blog);
            }
        }

        /// <summary>
        /// Does for a newsgroup what RssTree_DoubleClick does for a feed: select its open tab or
        /// open it.
        /// </summary>
        private void NewsgroupContextMenu_View_Click(object sender, System.EventArgs e) {
            TreeNode node = NntpTree.SelectedNode;
            if (node == null || node.Tag == null) {
                return;
            }
            string id = node.Tag.ToString();
            Blog blog = null;
            for (int i = 0; i < NntpBlogs.Count; i++) {
                if (NntpBlogs[i].Id == id) {
                    blog = NntpBlogs[i];
                }
            }

            for (int i = 0; i < DocList.TabPages.Count; i++) {
                if (DocList.TabPages[i].Control.GetType() == typeof(BlogBrowser)) {
                    if (((BlogBrowser)DocList.TabPages[i].Control).Blog == blog) {
                        DocList.SelectedTab = DocList.TabPages[i];
                        return;
                    }
                }
            }
            if (blog != null) {
                OpenBlog(blog, true, true);
            }
        }

        private void NewsgroupContextMenu_Sync_Click(object sender, System.EventArgs e) {
            TreeNode node = NntpTree.SelectedNode;
            if (node == null || node.Tag == null) {
                return;
            }
            string id = node.Tag.ToString();
            Blog blog = null;

            for (int i = 0; i < NntpBlogs.Count; i++) {
                if (NntpBlogs[i].Id == id) {
                    blog = NntpBlogs[i];
                }
            }
            if (blog != null) {
                SynchronizeBlog(blog);
            }
        }

        /// <summary>
        /// The menu appears only when the right-click lands on a node. GetNodeAt does not change
        /// the selection, so the menu handlers act on SelectedNode, which can differ from the node
        /// under the pointer.
        /// </summary>
        private void WebTree_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button == System.Windows.Forms.MouseButtons.Right) {
                TreeNode tmpNode = WebTree.GetNodeAt(e.X, e.Y);
                if (tmpNode != null) {
                    WebsContextMenu.Show((System.Windows.Forms.Control)sender, new System.Drawing.Point(e.X, e.Y));
                }
            }
        }

        private void RssTree_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button == System.Windows.Forms.MouseButtons.Right) {
                TreeNode tmpNode = RssTree.GetNodeAt(e.X, e.Y);
                if (tmpNode != null) {
                    RssContextMenu.Show((System.Windows.Forms.Control)sender, new System.Drawing.Point(e.X, e.Y));
                    return;
                }
            } else if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                // A left button release opens the subscription at once, the same as a
                // double-click.
                this.RssTree_DoubleClick(sender, new System.EventArgs());
            }
        }

        private void NntpTree_DoubleClick(object sender, System.EventArgs e) {
            TreeNode node = NntpTree.SelectedNode;
            if (node != null && node.Tag != null) {
                string id = node.Tag.ToString();
                Blog blog = null;
                for (int i = 0; i < NntpBlogs.Count; i++) {
                    if (NntpBlogs[i].Id == id) {
                        blog = NntpBlogs[i];
                        break;
                    }
                }
                // The loop stops at the first matching Id; nothing is opened when nothing matches.
                if (blog != null) {
                    OpenBlog(blog, true, true);
                }
            }
        }

        private void NewsgroupsTree_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button == System.Windows.Forms.MouseButtons.Right) {
                TreeNode tmpNode = NntpTree.GetNodeAt(e.X, e.Y);
                if (tmpNode != null) {
                    NewsgroupContextMenu.Show((System.Windows.Forms.Control)sender, new System.Drawing.Point(e.X, e.Y));
                    return;
                }
            } else if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                // A left button release opens the newsgroup at once, the same as a double-click.
                NntpTree_DoubleClick(sender, new System.EventArgs());
            }
        }

        private void LogMenuClear_Click(object sender, System.EventArgs e) {
            txtLog.Text = "";
        }

        private void Article_PublishedStateChanged(object sender, System.EventArgs e) {
           // The sender must be an Article. The change is forwarded to the browser showing its
           // owner blog, and only if that blog is open.
           BlogBrowser cbrowser = GetOpenBlogBrowser(((Article)sender).OwnerBlog);
           if (cbrowser != null) {
               cbrowser.Article_PublishedStateChanged(this, new Article.ArticleEventArgs((Article)sender));
           }
        }

        private void PublishQueue_RequestExit(object sender, System.EventArgs e) {
            // When the publish queue asks to exit, the main form is closed.
            this.Close();
        }

        private void StatusBarTickerTrigger_Tick(object sender, System.EventArgs e) {
            // The trigger is disabled before the ticker handler runs, so it fires once each time
            // it is enabled.
            this.StatusBarTickerTrigger.Enabled = false;
            this.StatusbarTicker_Tick(this.StatusbarTicker, new System.EventArgs());
        }
    }	
}
