/*
 * Handles events raised while blogs and articles are published to drops, along with right-clicks
 * on the toolbar and clicks in the blog tree. Every publish handler sends its log lines, progress
 * values and status text through base.Invoke with the form's delegates. Control.Invoke runs each
 * delegate on the form's UI thread and waits for it to return. Start and progress handlers set
 * CurrentStatus to a publishing state. Stop handlers revert it only if it still holds that state,
 * then choose a log message and a sound from the result flags. Tree and toolbar clicks build popup
 * menus from existing main-menu commands, or bring forward the tab that matches the clicked blog.
 */
using System;
using System.Drawing;
using System.Runtime;
using System.Timers;
using System.Windows.Forms;
using Crownwood.Magic.Collections;
using Crownwood.Magic.Controls;
using Crownwood.Magic.Common;
using Crownwood.Magic.Menus;

using Galvirel.Applications.BlogObjects;

using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2;
using Galvirel.Applications;
using Galvirel.Applications.BlogObjects.Publishing;

using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Dialogs;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
	public partial class MainForm : System.Windows.Forms.Form {

		#region event handlers for asynchronous client publish methods

		private void Blog_DropSynchronizeStopped(object sender, Drop.DropEventArgs e) {
			base.Invoke(Log_Delegate, new object[]{"Blog \"" + ((Blog)sender).Name + "\" synchronization with drop \"" + e.Drop.Name + "\" ended.", Util.LogLevel.DEBUG, Util.LogEventSeverity.Normal});
		}

		/// <summary>
		/// Example: Message "Saved" with Function "Write" gives "Saved: (Write) ", trailing space
		/// included. An empty Function leaves the message unchanged.
		/// </summary>
		private void Blog_OtherLogEvent(object sender, LogEventArgs e) {
			string sFunction = e.Message;
			if (e.Function != "")
				sFunction = sFunction + ": (" + e.Function + ") ";
			base.Invoke(Log_Delegate, new object[] {sFunction, e.LogLevel, e.LogEventSeverity});
		}

		/// <summary>
		/// CurrentStatus is set here so that Blog_PublishStopped can tell whether the status still
		/// belongs to this publish before it reverts it.
		/// </summary>
		private void Blog_PublishStarted(object sender, System.EventArgs e) {
			CurrentStatus = StatusType.PublishingBlog;
			base.Invoke(Log_Delegate, new object[] {"Publishing blog \"" + ((Blog)sender).Name + "\" (" + ((Blog)sender).Id.ToString() + ") ...", Util.LogLevel.DEBUG, Util.LogEventSeverity.Normal});
		}

		/// <summary>
		/// UpdateArticle does its own Invoke, so the article row is refreshed on the UI thread.
		/// </summary>
		private void Blog_DropArticlePublishedStateChanged(object sender, Article.ArticleEventArgs e) {
			UpdateArticle(e.Article);
		}

		/// <summary>
		/// Blog-level progress is not shown. The progress bar is driven by
		/// Blog_ArticlePublishProgress and the drop progress handlers.
		/// </summary>
		private void Blog_PublishProgress(object sender, Galvirel.Applications.StatusUpdateEventArgs e) {
		}

		private void Blog_ArticlePublishProgress(object sender, Galvirel.Applications.StatusUpdateEventArgs e) {
			// CurrentStatus is set again on each progress event, so a status changed in the middle
			// of a publish is put back to PublishingBlog.
			CurrentStatus = StatusType.PublishingBlog;
			base.Invoke(SetProgress_Delegate, new object[]{e.Progress});
			base.Invoke(SetTempStatusText_Delegate, new object[]{e.Status});
			base.Invoke(Log_Delegate, new object[] {"Blog \"" + ((Blog)sender).Name + "\" (" + ((Blog)sender).Id.ToString() + ") publish progress: " + e.Progress + "% - " + e.Status, Util.LogLevel.DEBUG, Util.LogEventSeverity.Normal});
		}

		private void Blog_PublishStopped(object sender, Drop.PublishResultsEventArgs e) {
			// Reverting only when the status is still PublishingBlog keeps a status set by some
			// later operation in place.
			if (CurrentStatus == StatusType.PublishingBlog) {
				RevertStatus();
			}
			bool bPublishSuccess = e.Result.PublishSuccess;
			// PostSuccess is ORed with PublishSuccess, which gives three outcomes. PublishSuccess
			// true means full success. PostSuccess true with PublishSuccess false means
			// semi-success. Both false means failure.
			bool bPostSuccess = e.Result.PostSuccess||e.Result.PublishSuccess;
			string sDetails = e.Result.Details;
			if (bPublishSuccess) {
				base.Invoke(Log_Delegate, new object[] {"Blog \"" + ((Blog)sender).Name + "\" (" + ((Blog)sender).Id.ToString() + ") publish completed successfully.", Util.LogLevel.DEBUG, Util.LogEventSeverity.Debug});
				App.PlayEventSound(App.SoundEvent.BlogPublishSuccess);
			}
			else if (bPostSuccess) {
				base.Invoke(Log_Delegate, new object[] {"Blog \"" + ((Blog)sender).Name + "\" (" + ((Blog)sender).Id.ToString() + ") publish completed or was stopped.", Util.LogLevel.DEBUG, Util.LogEventSeverity.Debug});
				App.PlayEventSound(App.SoundEvent.BlogPublishSemiSuccess);
			}
			else {
				// A null sDetails joins as empty text here. The check below decides whether
				// Details also goes out as its own Error-severity entry.
				base.Invoke(Log_Delegate, new object[] {"Blog \"" + ((Blog)sender).Name + "\" (" + ((Blog)sender).Id.ToString() + ") publish completed or was stopped. " + sDetails, Util.LogLevel.DEBUG, Util.LogEventSeverity.Debug});
				if (e.Result.Details != "" && e.Result.Details != null)
					base.Invoke(Log_Delegate, new object[]{e.Result.Details, Util.LogLevel.DEBUG, Util.LogEventSeverity.Error});
				App.PlayEventSound(App.SoundEvent.BlogPublishFail);
			}
			// The temporary status text is set on every outcome, after the log and sound for that
			// outcome.
			base.Invoke(SetTempStatusText_Delegate, new object[]{"Blog publish ended."});
		}

		#endregion

		#region event handlers for Drop publish methods

		private void Blog_DropPublishStarted(object sender, Galvirel.Applications.BlogObjects.Publishing.Drop.PublishEventArgs e) {
			base.Invoke(Log_Delegate, new object[] {"Starting publish of blog \"" + ((Blog)sender).Name + "\" (" + ((Blog)sender).Id.ToString() + ") to drop \"" + e.Drop.Name + "\" (" + e.Drop.Id.ToString() + ").", Util.LogLevel.DEBUG, Util.LogEventSeverity.Normal});
		}

		/// <summary>
		/// Scans the context objects for the first whose runtime type derives from Drop.
		/// IsSubclassOf excludes Drop itself, so an object whose type is exactly Drop is not
		/// picked.
		/// </summary>
		private void Blog_DropPublishBlogProgress(object sender, Galvirel.Applications.StatusUpdateEventArgs e) {
			Drop eDrop = null;
			for (int i=0; i < e.ContextObjects.Length; i++) {
				if (e.ContextObjects.GetValue(i).GetType().IsSubclassOf(typeof(Drop))) {
					eDrop = (Drop)e.ContextObjects.GetValue(i);
					break;
				}
			}
			// Empty statuses and the literal "Publishing blog" are not logged. The inner if/else
			// sits under this condition without braces. When no drop was found, the message refers
			// to the "current drop" instead.
			if ((e.Status != "")&&(e.Status != "Publishing blog"))
				if (eDrop != null)
					base.Invoke(Log_Delegate, new object[] {"Blog \"" + ((Blog)sender).Name + "\" (" + ((Blog)sender).Id.ToString() + ") publish progress in drop \"" + eDrop.Name + "\" (" + eDrop.Id.ToString() + ") [" + e.Progress + "%]: " + e.Status, Util.LogLevel.DEBUG, Util.LogEventSeverity.Normal});
				else
					base.Invoke(Log_Delegate, new object[] {"Blog \"" + ((Blog)sender).Name + "\" (" + ((Blog)sender).Id.ToString() + ") publish progress in current drop (" + e.Progress + "%): " + e.Status, Util.LogLevel.DEBUG, Util.LogEventSeverity.Normal});

			if ((e.Status != "")&&(e.Status != "Publishing blog"))
				base.Invoke(SetTempStatusText_Delegate, new object[]{e.Status});
			// Only positive progress is forwarded, so a report of 0% leaves the bar where it is.
			if (e.Progress > 0)
				base.Invoke(SetProgress_Delegate, new object[]{e.Progress});
		}

		/// <summary>
		/// Finds the article in the context objects by exact type match, so subclasses of Article
		/// are not matched. If one is found, the handler logs it and refreshes its row.
		/// </summary>
		private void Blog_DropPublishArticleProgress(object sender, Galvirel.Applications.StatusUpdateEventArgs e) {
			Article eArticle = null;
			for (int i=0; i < e.ContextObjects.Length; i++) {
				if (e.ContextObjects.GetValue(i).GetType() == typeof(Article)) {
					eArticle = (Article)e.ContextObjects.GetValue(i);
					break;
				}
			}
			if (eArticle != null) {
				base.Invoke(Log_Delegate, new object[] {"Article \"" + eArticle.Title + "\" (" + eArticle.Id.ToString() + ") publish progress in current drop (" + e.Progress + "%): " + e.Status, Util.LogLevel.DEBUG, Util.LogEventSeverity.Normal});
				// Invokes UpdateArticle_Delegate directly instead of calling UpdateArticle. The
				// effect is the same, a marshalled row refresh.
				base.Invoke(UpdateArticle_Delegate, new object[]{eArticle});
			}
			// The status text is updated even when no article was found in the context objects.
			base.Invoke(SetTempStatusText_Delegate, new object[]{e.Status});
		}

		/// <summary>
		/// A drop's log message is shown both in the status text and in the log, at the drop's own
		/// level and severity.
		/// </summary>
		private void Blog_DropLogEvent(object sender, Drop.DropLogEventArgs e) {
			base.Invoke(SetTempStatusText_Delegate, new object[]{e.Message});
			base.Invoke(Log_Delegate, new object[] {"Drop \"" + e.Drop.Name + "\" (" + e.Drop.Id.ToString() + "): " + e.Message, e.LogLevel, e.LogEventSeverity});
		}

		private void Blog_DropPublishStopped(object sender, Drop.PublishResultsEventArgs e) {
			base.Invoke(Log_Delegate, new object[] {"Publishing ended for blog \"" + ((Blog)sender).Name + "\" (" + ((Blog)sender).Id.ToString() + ") on drop \"" + e.Drop.Name + "\" (" + e.Drop.Id.ToString() + ").", Util.LogLevel.DEBUG, Util.LogEventSeverity.Normal});
			// Details go out as a separate Error-severity entry, and only when they are non-empty
			// and non-null.
			if (e.Result.Details != "" && e.Result.Details != null)
				base.Invoke(Log_Delegate, new object[] {"Drop \"" + e.Drop.Name + "\" (" + e.Drop.Id.ToString() + "): " + e.Result.Details, Util.LogLevel.DEBUG, Util.LogEventSeverity.Error});
		}

		/// <summary>
		/// Blog and article credential requests share ShowCredentialsDialog, which receives the
		/// event args.
		/// </summary>
		private void Blog_DropCredentialsRequested(object sender, Galvirel.Applications.BlogObjects.Publishing.CredentialsRequestedEventArgs e) {
			ShowCredentialsDialog(e);
		}

		#endregion

		#region event handlers for Article Publish methods

		private void Article_PublishStarted(object sender, System.EventArgs e) {
			// Same pattern as the blog handlers, using PublishingArticle so that
			// Article_PublishStopped can revert only its own status.
			CurrentStatus = StatusType.PublishingArticle;
			base.Invoke(Log_Delegate, new object[] {"Publishing article \"" + ((Article)sender).Title + "\" (" + ((Article)sender).Id.ToString() + ") ...", Util.LogLevel.DEBUG, Util.LogEventSeverity.Normal});
		}

		private void Article_PublishProgress(object sender, Galvirel.Applications.StatusUpdateEventArgs e) {
			CurrentStatus = StatusType.PublishingArticle;
			base.Invoke(SetProgress_Delegate, new object[]{e.Progress});
			base.Invoke(SetTempStatusText_Delegate, new object[]{e.Status});
			base.Invoke(Log_Delegate, new object[] {"Article \"" + ((Article)sender).Title + "\" (" + ((Article)sender).Id.ToString() + ") publish progress: " + e.Progress + "% - " + e.Status, Util.LogLevel.DEBUG, Util.LogEventSeverity.Normal});
		}

		private void Article_PublishStopped(object sender, Drop.PublishResultsEventArgs e) {
			if (CurrentStatus == StatusType.PublishingArticle) {
				RevertStatus();
			}
			bool bPublishSuccess = e.Result.PublishSuccess;
			// PostSuccess is not ORed with PublishSuccess here. Because PublishSuccess is tested
			// first, the three outcomes still match the blog handler's.
			bool bPostSuccess = e.Result.PostSuccess;
			string sDetails = e.Result.Details;
			if (bPublishSuccess) {
				base.Invoke(Log_Delegate, new object[] {"Article \"" + ((Article)sender).Title + "\" (" + ((Article)sender).Id.ToString() + ") post and publish completed successfully.", Util.LogLevel.DEBUG, Util.LogEventSeverity.Debug});
				App.PlayEventSound(App.SoundEvent.ArticlePublishSuccess);
			}
			else if (bPostSuccess) {
				base.Invoke(Log_Delegate, new object[] {"Article \"" + ((Article)sender).Title + "\" (" + ((Article)sender).Id.ToString() + ") publish completed or was stopped.", Util.LogLevel.DEBUG, Util.LogEventSeverity.Debug});
				App.PlayEventSound(App.SoundEvent.ArticlePublishSemiSuccess);
			}
			else {
				base.Invoke(Log_Delegate, new object[] {"Article \"" + ((Article)sender).Title + "\" (" + ((Article)sender).Id.ToString() + ") publish completed or was stopped. " + sDetails, Util.LogLevel.DEBUG, Util.LogEventSeverity.Debug});
				App.PlayEventSound(App.SoundEvent.ArticlePublishFail);
			}
			base.Invoke(SetTempStatusText_Delegate, new object[]{"Publish article ended."});
			// When AutoSaveBlogs is on, the owning blog is saved after every article publish,
			// whatever the outcome.
			if (UserConfig.AutoSaveBlogs) {
				((Article)sender).OwnerBlog.Save();
			}
		}

		#endregion

		#region event handlers for Article-Drop publish methods
		private void Article_DropPublishStarted(object sender, Galvirel.Applications.BlogObjects.Publishing.Drop.PublishEventArgs e) {
			base.Invoke(Log_Delegate, new object[] {"Starting publish of article \"" + ((Article)sender).Title + "\" (" + ((Article)sender).Id.ToString() + ") to drop \"" + e.Drop.Name + "\" (" + e.Drop.Id.ToString() + ").", Util.LogLevel.DEBUG, Util.LogEventSeverity.Normal});
		}

		private void Article_DropPublishProgress(object sender, Galvirel.Applications.StatusUpdateEventArgs e) {
			// Uses the same "Publishing blog" filter as the blog drop handler. Both the log entry
			// and the status text are skipped for filtered statuses.
			if ((e.Status != "")&&(e.Status != "Publishing blog")) {
				base.Invoke(Log_Delegate, new object[] {"Article \"" + ((Article)sender).Title + "\" (" + ((Article)sender).Id.ToString() + ") publish progress in current drop (" + e.Progress + "%): " + e.Status, Util.LogLevel.DEBUG, Util.LogEventSeverity.Normal});
				base.Invoke(SetTempStatusText_Delegate, new object[]{e.Status});
			}
			if (e.Progress > 0)
				base.Invoke(SetProgress_Delegate, new object[]{e.Progress});
		}

		/// <summary>
		/// Unlike Blog_DropLogEvent, this handler only logs and leaves the status text alone.
		/// </summary>
		private void Article_DropLogEvent(object sender, Drop.DropLogEventArgs e) {
			base.Invoke(Log_Delegate, new object[] {"Drop \"" + e.Drop.Name + "\" (" + e.Drop.Id.ToString() + "): " + e.Message, e.LogLevel, e.LogEventSeverity});
		}

		/// <summary>
		/// Any Details are appended to the one Normal-severity line instead of being logged as an
		/// error.
		/// </summary>
		private void Article_DropPublishStopped(object sender, Drop.PublishResultsEventArgs e) {
			string sDetails = e.Result.Details;
			base.Invoke(Log_Delegate, new object[] {"Publishing ended for article \"" + ((Article)sender).Title + "\" (" + ((Article)sender).Id.ToString() + ") on drop \"" + e.Drop.Name + "\" (" + e.Drop.Id.ToString() + "). " + sDetails, Util.LogLevel.DEBUG, Util.LogEventSeverity.Normal});
		}

		private void Article_DropCredentialsRequested(object sender, Galvirel.Applications.BlogObjects.Publishing.CredentialsRequestedEventArgs e) {
			ShowCredentialsDialog(e);
		}

		#endregion

		#region event handlers for toolbar and docbrowser change events

		/// <summary>
		/// Right-click only. The sub-commands of the View &gt; Toolbar menu are copied into a new
		/// popup shown at the cursor.
		/// </summary>
		private void MainToolbar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				System.Drawing.Point pt;
				MenuCommand cmdTheMenu;
				PopupMenu popMenu;
				int i;
				popMenu = new PopupMenu();
				// MenuCmdByName takes the menu path as an array of captions, from the top level
				// down.
				cmdTheMenu = MenuCmdByName(new string[2] {"View", "Toolbar"});
				for (i=0; i<cmdTheMenu.MenuCommands.Count; i++)
				{
					popMenu.MenuCommands.Add(cmdTheMenu.MenuCommands[i]);
				}
				// PointToScreen(0,0) gives the control's screen origin, and e.X, e.Y are client
				// coordinates. Example: a control at screen (100,50) clicked at (10,5) shows the
				// popup at (110,55).
				pt = ((System.Windows.Forms.Control)sender).PointToScreen(new Point(0,0));
				popMenu.TrackPopup(new System.Drawing.Point(pt.X + e.X, pt.Y + e.Y));
			}
		}

		#endregion
	
		#region event handlers for the tree and the docwindow

		private void BlogTree_TreeUpdated(object sender, System.EventArgs e) {
			UpdateView();
		}

		private void BlogTree_BlogNameChanged(object sender, BasicBlogEventArgs e) {
			// The title changes only when the selected browser shows the renamed blog. e.Value is
			// cast to string.
			if ((SelectedBlogBrowser != null)&&(SelectedBlogBrowser.Blog == e.Blog))
			BlogTitle.Text = (string)e.Value;
		}

		private void BlogTree_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			// TreeContextMenu stays true while this handler runs and is cleared at its end.
			TreeContextMenu = true;
			TreeNode nodSelected = BlogTree.SelectedNode;
			TreeNode nodHover = BlogTree.GetNodeAt(e.X, e.Y);
			// The node under the cursor is selected for any button. GetNodeAt returns null when
			// the click misses every node, which clears the selection.
			BlogTree.SelectedNode = nodHover;

			// The node tests below are separate ifs, not else-ifs. A node that passes more than
			// one test opens one popup per passing test.
			if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				System.Drawing.Point pt;
				if (BlogTree.IsBlogNode(nodHover)) {
					MenuCommand cmdTheMenu;
					PopupMenu popMenu;
					int i;
					if (nodHover != null)
						BlogTree.SelectedNode = nodHover;
					popMenu = new PopupMenu();
					cmdTheMenu = MenuCmdByName(new string[1] {"Blog"});
					for (i=0; i<cmdTheMenu.MenuCommands.Count; i++)
					{
						popMenu.MenuCommands.Add(cmdTheMenu.MenuCommands[i]);
					}
					pt = ((System.Windows.Forms.Control)sender).PointToScreen(new Point(0,0));
					popMenu.TrackPopup(new System.Drawing.Point(pt.X + e.X, pt.Y + e.Y));
				}
				// The Articles node gets the same Blog menu as a blog node.
				if (BlogTree.IsArticlesNode(nodHover)) {
					MenuCommand cmdTheMenu;
					PopupMenu popMenu;
					int i;
					popMenu = new PopupMenu();
					cmdTheMenu = MenuCmdByName(new string[1] {"Blog"});
					for (i=0; i<cmdTheMenu.MenuCommands.Count; i++)
					{
						popMenu.MenuCommands.Add(cmdTheMenu.MenuCommands[i]);
					}
					pt = ((System.Windows.Forms.Control)sender).PointToScreen(new Point(0,0));
					popMenu.TrackPopup(new System.Drawing.Point(pt.X + e.X, pt.Y + e.Y));
				}
				// This popup is built from scratch with one command wired to
				// PopupMenu_EmptyDeletedArticles, not copied from the main menu.
				if (BlogTree.IsDeletedArticlesNode(nodHover)) {
					EventHandler emptyArticlesHandler = new EventHandler(PopupMenu_EmptyDeletedArticles);
					PopupMenu popMenu = new PopupMenu();
					popMenu.MenuCommands.Add(new MenuCommand("&Empty Deleted Items", emptyArticlesHandler));
					pt = ((System.Windows.Forms.Control)sender).PointToScreen(new Point(0,0));
					popMenu.TrackPopup(new System.Drawing.Point(pt.X + e.X, pt.Y + e.Y));
				}
				if (BlogTree.IsDropNode(nodHover) || BlogTree.IsDropsNode(nodHover)) {
					MenuCommand cmdTheMenu;
					PopupMenu popMenu;
					int i;
					if (nodHover != null)
						BlogTree.SelectedNode = nodHover;
					popMenu = new PopupMenu();
					cmdTheMenu = MenuCmdByName(new string[1] {"Drop"});
					for (i=0; i<cmdTheMenu.MenuCommands.Count; i++)
					{
						popMenu.MenuCommands.Add(cmdTheMenu.MenuCommands[i]);
					}
					pt = ((System.Windows.Forms.Control)sender).PointToScreen(new Point(0,0));
					popMenu.TrackPopup(new System.Drawing.Point(pt.X + e.X, pt.Y + e.Y));
				}
				// A script or scripts node opens the Drop > Scripts submenu. A template or
				// templates node below opens Drop > Templates.
				if (BlogTree.IsScriptNode(nodHover) || BlogTree.IsScriptsNode(nodHover)) {
					MenuCommand cmdTheMenu;
					PopupMenu popMenu;
					int i;
					if (nodHover != null)
						BlogTree.SelectedNode = nodHover;
					popMenu = new PopupMenu();
					cmdTheMenu = MenuCmdByName(new string[2] {"Drop", "Scripts"});
					for (i=0; i<cmdTheMenu.MenuCommands.Count; i++)
					{
						popMenu.MenuCommands.Add(cmdTheMenu.MenuCommands[i]);
					}
					pt = ((System.Windows.Forms.Control)sender).PointToScreen(new Point(0,0));
					popMenu.TrackPopup(new System.Drawing.Point(pt.X + e.X, pt.Y + e.Y));
				}
				if (BlogTree.IsTemplateNode(nodHover) || BlogTree.IsTemplatesNode(nodHover)) {
					MenuCommand cmdTheMenu;
					PopupMenu popMenu;
					int i;
					if (nodHover != null)
						BlogTree.SelectedNode = nodHover;
					popMenu = new PopupMenu();
					cmdTheMenu = MenuCmdByName(new string[2] {"Drop", "Templates"});
					for (i=0; i<cmdTheMenu.MenuCommands.Count; i++)
					{
						popMenu.MenuCommands.Add(cmdTheMenu.MenuCommands[i]);
					}
					pt = ((System.Windows.Forms.Control)sender).PointToScreen(new Point(0,0));
					popMenu.TrackPopup(new System.Drawing.Point(pt.X + e.X, pt.Y + e.Y));
				}
			}
			else if ((e.Button == System.Windows.Forms.MouseButtons.Left)&&(nodHover != null)) {
				for (int i=0; i < DocList.TabPages.Count; i++) {
					if (DocList.TabPages[i].Control.GetType() == typeof(BlogBrowser)) {
						BlogBrowser b = (BlogBrowser)DocList.TabPages[i].Control;
						if (b.Blog == BlogTree.BlogFromNode(nodHover)) {
							DocList.SelectedIndex = i;
							if (BlogTree.IsDropNode(nodHover)) {
								b.CurrentView = BlogBrowser.BlogBrowserView.Drop;
								b.SelectedDrop = BlogTree.DropFromNode(nodHover);
							}
							break;
						}
					}
				}
			}
			TreeContextMenu = false;
		}

		/// <summary>
		/// Works on SelectedNode, which BlogTree_MouseUp set to the right-clicked node before it
		/// showed the popup.
		/// </summary>
		private void PopupMenu_EmptyDeletedArticles(object sender, System.EventArgs e) {
			QueryEmptyDeletedItems(BlogTree.BlogFromNode(BlogTree.SelectedNode));
		}
		#endregion

		/// <summary>
		/// Builds a new delegate on each access, bound by name to __UpdateArticle on App.fMainForm.
		/// Because the method is looked up by name at run time, renaming __UpdateArticle breaks
		/// only at run time, not at compile time.
		/// </summary>
		private Delegate UpdateArticle_Delegate { get { 
			return Delegate.CreateDelegate(typeof(__UpdateArticle_Delegate), (MainForm)App.fMainForm, "__UpdateArticle");
		}}

		/// <summary>
		/// Entry point that runs __UpdateArticle on the UI thread through Invoke.
		/// </summary>
		public void UpdateArticle(Article art) {
			base.Invoke(UpdateArticle_Delegate, new object[] {art});
		}

		/// <summary>
		/// Resets the article's row in every BlogBrowser tab whose blog is the article's owner
		/// blog. An exception from ResetArticleListRow is discarded, and the loop goes on to the
		/// next tab.
		/// </summary>
		private void __UpdateArticle(Article art) {
			BlogBrowser b;
			for (int i = 0; i < DocList.TabPages.Count; i++)
				if (DocList.TabPages[i].Control.GetType() == typeof(BlogBrowser)) {
					b = (BlogBrowser)DocList.TabPages[i].Control;
					if (b.Blog == art.OwnerBlog) {
						try {
							b.ResetArticleListRow(art);
						}
						catch {}
					}
				}
		}
	}
}
