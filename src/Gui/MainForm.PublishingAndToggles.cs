/*
 * Lets the main form queue publish and post jobs for drops, blogs and articles, and toggles view
 * options whose state is saved in App.UserViewSettings. Each public publish or post method first
 * checks registration, then builds a PublishQueueItem that describes the call as data and hands it
 * to App.PublishQueue. The item's Id is turned into a string that prefixes every key in
 * QueueEventHandlers, so the Wire and Unwire methods for one item can find the exact delegates
 * stored for it. When the queue reports a stopped item, PublishQueue_StoppedQueueItem picks the
 * Unwire method from the item's Class and Action. The toggle methods flip a menu check mark and
 * copy the new state to the view settings and, where needed, to every open BlogBrowser tab.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Web;
using System.Security.AccessControl;
using Microsoft.Win32;
using AxSHDocVw;
using Crownwood.Magic.Controls;
using Crownwood.Magic.Menus;
using Galvirel.Applications;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls;
using Galvirel.Applications.BlogObjects.Utilities;
using System.Reflection;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
   /// <summary>
   /// Main Application form
   /// </summary>
   public partial class MainForm : System.Windows.Forms.Form {

      #region PublishQueue_StoppedQueueItem

      /// <summary>
      /// Routes a finished queue item to the Unwire method that matches its Class and Action,
      /// detaching the form's handlers from the item's target and dropping their stored delegates.
      /// Articles match both Post and EditPost; drops and blogs match only Publish. Any other
      /// pairing falls through and nothing is unwired, so a new class or action needs its own case
      /// here.
      /// </summary>
      private void PublishQueue_StoppedQueueItem(object sender, Publishing.PublishQueue.QueueEventArgs e) {
         PublishQueueItem item = e.Item;
         switch (item.Class) {
            case QueueItemClass.Article:
               switch (item.Action) {
                  case QueueItemAction.Post:
                  case QueueItemAction.EditPost:
                     // PostArticle queues articles with EditPost, so that action comes through
                     // this case.
                     UnwireArticlePostArticle(item);
                     break;
               }
               break;
            case QueueItemClass.Drop:
               switch (item.Action) {
                  case QueueItemAction.Publish:
                     UnwireDropPublishBlog(item);
                     break;
               }
               break;
            case QueueItemClass.Blog:
               switch (item.Action) {
                  case QueueItemAction.Publish:
                     UnwireBlogPublishBlog(item);
                     break;
               }
               break;
         }
      }

      #endregion
      #region Publish methods

      #region Drop Publish

      /// <summary>
      /// Subscribes five form handlers to the drop's publish events and stores each delegate in
      /// QueueEventHandlers under the item Id plus a suffix naming the event. For an Id whose
      /// ToString() is "Q1", the first key is "Q1_PublishBlogStarted". The Target cast expects a
      /// Drop and throws on any other type.
      /// </summary>
      private void WireDropPublishBlog(PublishQueueItem qitem) {
         string key = qitem.Id.ToString();
         Drop drop = (Drop)qitem.Target;
         Drop.PublishEventHandler h1 = new Drop.PublishEventHandler(Drop_PublishBlogStarted);
         drop.PublishBlogStarted += h1;
         QueueEventHandlers.Add(key + "_PublishBlogStarted", h1);
         StatusUpdateEventHandler h2 = new StatusUpdateEventHandler(Drop_PublishBlogProgress);
         drop.PublishBlogProgress += h2;
         QueueEventHandlers.Add(key + "_PublishBlogProgress", h2);
         Drop.DropLogEventHandler h3 = new Drop.DropLogEventHandler(Drop_LogEvent);
         drop.LogEvent += h3;
         QueueEventHandlers.Add(key + "_LogEvent", h3);
         Drop.PublishResultsEventHandler h4 = new Drop.PublishResultsEventHandler(Drop_PublishBlogStopped);
         drop.PublishBlogStopped += h4;
         QueueEventHandlers.Add(key + "_PublishBlogStopped", h4);
         CredentialsRequestedEventHandler h5 = new CredentialsRequestedEventHandler(Drop_CredentialsRequested);
         drop.CredentialsRequested += h5;
         QueueEventHandlers.Add(key + "_CredentialsRequested", h5);
      }

      /// <summary>
      /// Reverses WireDropPublishBlog for the same item. It removes each stored delegate from its
      /// event and then deletes its key, using the exact suffixes the Wire method used. A suffix
      /// that differs between the two methods leaves the lookup without its delegate, and that
      /// handler stays attached.
      /// </summary>
      private void UnwireDropPublishBlog(PublishQueueItem qitem) {
         string key = qitem.Id.ToString();
         Drop drop = (Drop)qitem.Target;
         drop.PublishBlogStarted -= (Drop.PublishEventHandler)QueueEventHandlers[key + "_PublishBlogStarted"];
         QueueEventHandlers.Remove(key + "_PublishBlogStarted");
         drop.PublishBlogProgress -= (StatusUpdateEventHandler)QueueEventHandlers[key + "_PublishBlogProgress"];
         QueueEventHandlers.Remove(key + "_PublishBlogProgress");
         drop.LogEvent -= (Drop.DropLogEventHandler)QueueEventHandlers[key + "_LogEvent"];
         QueueEventHandlers.Remove(key + "_LogEvent");
         drop.PublishBlogStopped -= (Drop.PublishResultsEventHandler)QueueEventHandlers[key + "_PublishBlogStopped"];
         QueueEventHandlers.Remove(key + "_PublishBlogStopped");
         drop.CredentialsRequested -= (CredentialsRequestedEventHandler)QueueEventHandlers[key + "_CredentialsRequested"];
         QueueEventHandlers.Remove(key + "_CredentialsRequested");

      }

      /// <summary>
      /// Queues a publish of one drop. If the registration check fails, the user is told and may
      /// open an upgrade page in the browser, and nothing is queued.
      /// </summary>
      public void PublishBlog(Drop drop, Drop.PublishMode publishMode) {
         //verify registration
         if( !Registration.CheckRegistration(false) ) {
            if( MessageBox.Show(this, "PowerBlog Personal Client has expired. Please register.", "Expired", MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.OK )
               OpenBrowser("http://www.upgrade.example/App/PersonalClient/v2/UpgradeFree/");
            return;
         }
         //set autosave based on config
         drop.OwnerBlog.AutoSave = UserConfig.AutoSaveBlogs;
         // The same tempId becomes the item's Id, its key in QueueItems and, after ToString(), the
         // prefix of its event handler keys.
         string tempId = Util.CreateId("QUEUEITEM", 25);
         // The MethodInfo is looked up by name and by one PublishMode parameter. It is null if
         // Drop.PublishBlog is renamed or its parameters change. The single-element args array has
         // to match that signature.
         PublishQueueItem queueItem = new PublishQueueItem(
            typeof(Drop).GetMethod("PublishBlog", new Type[]{typeof(Drop.PublishMode)}), //method
            true, //prompt
            drop, //target
            QueueItemClass.Drop, //class
            QueueItemAction.Publish, //action
            tempId, //id
            new object[]{publishMode} //args
         );
         // Text is a readable label built from the drop's name and Id.
         queueItem.Text = "Publish Drop: " + drop.Name + " [" + drop.Id + "]";
         // The item is recorded in QueueItems before it is queued, so the entry already exists
         // when the queue starts work on it.
         QueueItems.Add(tempId, queueItem);
         App.PublishQueue.AddQueueItem(queueItem); //queue the item which will trigger the queue manager
      }

      #endregion
      #region Blog Publish

      /// <summary>
      /// Attaches ten handlers to the blog's publish events. These cover the blog's own start,
      /// progress and stop, plus the events it raises for each drop and article inside it, and each
      /// delegate is stored under the item Id plus an event suffix. The Target cast expects a Blog.
      /// </summary>
      public void WireBlogPublishBlog(PublishQueueItem qitem) {
         string key = qitem.Id.ToString();
         Blog blog = (Blog)qitem.Target;
         System.EventHandler h1 = new EventHandler(Blog_PublishStarted);
         blog.PublishStarted += h1;
         QueueEventHandlers.Add(key + "_PublishStarted", h1);
         Article.ArticleEventHandler h2 = new Article.ArticleEventHandler(Blog_DropArticlePublishedStateChanged);
         blog.DropArticlePublishedStateChanged += h2;
         QueueEventHandlers.Add(key + "_DropArticlePublishedStateChanged", h2);
         StatusUpdateEventHandler h3 = new StatusUpdateEventHandler(Blog_PublishProgress);
         blog.PublishProgress += h3;
         QueueEventHandlers.Add(key + "_PublishProgress", h3);
         Drop.PublishResultsEventHandler h4 = new Drop.PublishResultsEventHandler(Blog_PublishStopped);
         blog.PublishStopped += h4;
         QueueEventHandlers.Add(key + "_PublishStopped", h4);
         Drop.PublishEventHandler h5 = new Drop.PublishEventHandler(Blog_DropPublishStarted);
         blog.DropPublishStarted += h5;
         QueueEventHandlers.Add(key + "_DropPublishStarted", h5);
         StatusUpdateEventHandler h6 = new StatusUpdateEventHandler(Blog_DropPublishBlogProgress);
         blog.DropPublishBlogProgress += h6;
         QueueEventHandlers.Add(key + "_DropPublishBlogProgress", h6);
         StatusUpdateEventHandler h7 = new StatusUpdateEventHandler(Blog_DropPublishArticleProgress);
         blog.DropPublishArticleProgress += h7;
         QueueEventHandlers.Add(key + "_DropPublishArticleProgress", h7);
         Drop.DropLogEventHandler h8 = new Drop.DropLogEventHandler(Blog_DropLogEvent);
         blog.DropLogEvent += h8;
         QueueEventHandlers.Add(key + "_DropLogEvent", h8);
         Drop.PublishResultsEventHandler h9 = new Drop.PublishResultsEventHandler(Blog_DropPublishStopped);
         blog.DropPublishStopped += h9;
         QueueEventHandlers.Add(key + "_DropPublishStopped", h9);
         CredentialsRequestedEventHandler h10 = new CredentialsRequestedEventHandler(Blog_DropCredentialsRequested);
         blog.DropCredentialsRequested += h10;
         QueueEventHandlers.Add(key + "_DropCredentialsRequested", h10);
      }

      /// <summary>
      /// Detaches all ten handlers that WireBlogPublishBlog stored for this item and removes their
      /// keys. The removal order differs from the wiring order, but each event is paired with the
      /// key stored for it, so the order has no effect.
      /// </summary>
      public void UnwireBlogPublishBlog(PublishQueueItem qitem) {
         string key = qitem.Id.ToString();
         Blog blog = (Blog)qitem.Target;
         blog.PublishStarted -= (EventHandler)QueueEventHandlers[key + "_PublishStarted"];
         QueueEventHandlers.Remove(key + "_PublishStarted");
         blog.PublishProgress -= (StatusUpdateEventHandler)QueueEventHandlers[key + "_PublishProgress"];
         QueueEventHandlers.Remove(key + "_PublishProgress");
         blog.PublishStopped -= (Drop.PublishResultsEventHandler)QueueEventHandlers[key + "_PublishStopped"];
         QueueEventHandlers.Remove(key + "_PublishStopped");
         blog.DropPublishStarted -= (Drop.PublishEventHandler)QueueEventHandlers[key + "_DropPublishStarted"];
         QueueEventHandlers.Remove(key + "_DropPublishStarted");
         blog.DropArticlePublishedStateChanged -= (Article.ArticleEventHandler)QueueEventHandlers[key + "_DropArticlePublishedStateChanged"];
         QueueEventHandlers.Remove(key + "_DropArticlePublishedStateChanged");
         blog.DropPublishBlogProgress -= (StatusUpdateEventHandler)QueueEventHandlers[key + "_DropPublishBlogProgress"];
         QueueEventHandlers.Remove(key + "_DropPublishBlogProgress");
         blog.DropPublishArticleProgress -= (StatusUpdateEventHandler)QueueEventHandlers[key + "_DropPublishArticleProgress"];
         QueueEventHandlers.Remove(key + "_DropPublishArticleProgress");
         blog.DropLogEvent -= (Drop.DropLogEventHandler)QueueEventHandlers[key + "_DropLogEvent"];
         QueueEventHandlers.Remove(key + "_DropLogEvent");
         blog.DropPublishStopped -= (Drop.PublishResultsEventHandler)QueueEventHandlers[key + "_DropPublishStopped"];
         QueueEventHandlers.Remove(key + "_DropPublishStopped");
         blog.DropCredentialsRequested -= (CredentialsRequestedEventHandler)QueueEventHandlers[key + "_DropCredentialsRequested"];
         QueueEventHandlers.Remove(key + "_DropCredentialsRequested");

      }

      /// <summary>
      /// Queues a publish of a whole blog. It follows the same registration gate and queue-item
      /// pattern as the Drop overload, but targets Blog.Publish and uses QueueItemClass.Blog.
      /// </summary>
      public void PublishBlog(Blog blog, Drop.PublishMode mode) {
         //verify registration
         if( !Registration.CheckRegistration(false) ) {
            if( MessageBox.Show(this, "PowerBlog Personal Client has expired. Please register.", "Expired", MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.OK )
               OpenBrowser("http://www.upgrade.example/App/PersonalClient/v2/UpgradeFree/");
            return;
         }
         // The blog itself gets the auto-save setting, where the Drop overload sets it on the
         // drop's owner blog.
         blog.AutoSave = UserConfig.AutoSaveBlogs;
         string tempId = Util.CreateId("QUEUEITEM", 25);
         PublishQueueItem queueItem = new PublishQueueItem(
            typeof(Blog).GetMethod("Publish", new Type[]{typeof(Drop.PublishMode)}), //method
            true, //prompt
            blog, //target
            QueueItemClass.Blog, //class
            QueueItemAction.Publish, //action
            tempId, //id
            new object[]{mode} //args
         );
         queueItem.Text = "Publish Blog: " + blog.Name + " [" + blog.Id + "]";
         QueueItems.Add(tempId, queueItem);
         App.PublishQueue.AddQueueItem(queueItem); //queue the item which will trigger the queue manager
      }

      #endregion
      #region Article Post

      /// <summary>
      /// Attaches nine handlers to the article's publish and published-state events and stores each
      /// one under the item Id plus a suffix. UnwireArticlePostArticle needs the same suffixes to
      /// find them again.
      /// </summary>
      private void WireArticlePostArticle(PublishQueueItem qitem) {
         string key = qitem.Id.ToString();
         Article article = (Article)qitem.Target;
         EventHandler h1 = new EventHandler(Article_PublishStarted);
         article.PublishStarted += h1;
         QueueEventHandlers.Add(key + "_PublishStarted", h1);
         StatusUpdateEventHandler h2 = new StatusUpdateEventHandler(Article_PublishProgress);
         article.PublishProgress += h2;
         QueueEventHandlers.Add(key + "_PublishProgress", h2);
         Drop.PublishResultsEventHandler h3 = new Drop.PublishResultsEventHandler(Article_PublishStopped);
         article.PublishStopped += h3;
         QueueEventHandlers.Add(key + "_PublishStopped", h3);
         Drop.PublishEventHandler h4 = new Drop.PublishEventHandler(Article_DropPublishStarted);
         article.DropPublishStarted += h4;
         QueueEventHandlers.Add(key + "_DropPublishStarted", h4);
         StatusUpdateEventHandler h5 = new StatusUpdateEventHandler(Article_DropPublishProgress);
         article.DropPublishProgress += h5;
         QueueEventHandlers.Add(key + "_DropPublishProgress", h5);
         Drop.DropLogEventHandler h6 = new Drop.DropLogEventHandler(Article_DropLogEvent);
         article.DropLogEvent += h6;
         QueueEventHandlers.Add(key + "_DropLogEvent", h6);
         Drop.PublishResultsEventHandler h7 = new Drop.PublishResultsEventHandler(Article_DropPublishStopped);
         article.DropPublishStopped += h7;
         QueueEventHandlers.Add(key + "_DropPublishStopped", h7);
         CredentialsRequestedEventHandler h8 = new CredentialsRequestedEventHandler(Article_DropCredentialsRequested);
         article.DropCredentialsRequested += h8;
         QueueEventHandlers.Add(key + "_DropCredentialsRequested", h8);
         EventHandler h9 = new EventHandler(Article_PublishedStateChanged);
         article.PublishedStateChanged += h9;
         QueueEventHandlers.Add(key + "_PublishedStateChanged", h9);
      }

      /// <summary>
      /// Detaches the nine article handlers for this item and removes their keys. It is reached
      /// from PublishQueue_StoppedQueueItem for both Post and EditPost actions.
      /// </summary>
      private void UnwireArticlePostArticle(PublishQueueItem qitem) {
         string key = qitem.Id.ToString();
         Article article = (Article)qitem.Target;
         article.PublishStarted -= (EventHandler)QueueEventHandlers[key + "_PublishStarted"];
         QueueEventHandlers.Remove(key + "_PublishStarted");
         article.PublishProgress -= (StatusUpdateEventHandler)QueueEventHandlers[key + "_PublishProgress"];
         QueueEventHandlers.Remove(key + "_PublishProgress");
         article.PublishStopped -= (Drop.PublishResultsEventHandler)QueueEventHandlers[key + "_PublishStopped"];
         QueueEventHandlers.Remove(key + "_PublishStopped");
         article.DropPublishStarted -= (Drop.PublishEventHandler)QueueEventHandlers[key + "_DropPublishStarted"];
         QueueEventHandlers.Remove(key + "_DropPublishStarted");
         article.DropPublishProgress -= (StatusUpdateEventHandler)QueueEventHandlers[key + "_DropPublishProgress"];
         QueueEventHandlers.Remove(key + "_DropPublishProgress");
         article.DropLogEvent -= (Drop.DropLogEventHandler)QueueEventHandlers[key + "_DropLogEvent"];
         QueueEventHandlers.Remove(key + "_DropLogEvent");
         article.DropPublishStopped -= (Drop.PublishResultsEventHandler)QueueEventHandlers[key + "_DropPublishStopped"];
         QueueEventHandlers.Remove(key + "_DropPublishStopped");
         article.DropCredentialsRequested -= (CredentialsRequestedEventHandler)QueueEventHandlers[key + "_DropCredentialsRequested"];
         QueueEventHandlers.Remove(key + "_DropCredentialsRequested");
         article.PublishedStateChanged -= (EventHandler)QueueEventHandlers[key + "_PublishedStateChanged"];
         QueueEventHandlers.Remove(key + "_PublishedStateChanged");
      }

      /// <summary>
      /// Post the supplied article (which must exist in this app and 
      /// be acessible by querying PersonalClient2.Document object model for an article with this Id). 
      /// </summary>
      /// <param name="article"></param>
      /// <param name="publish">Post articles to share on server (optional)</param>
      public void PostArticle(Article article, bool publish) {
         // The same registration gate as the publish methods: on failure nothing is queued and the
         // article is left as it is.
         if( !Registration.CheckRegistration(false) ) {
            if( MessageBox.Show(this, "PowerBlog Personal Client has expired. Please register.", "Expired", MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.OK )
               OpenBrowser("http://www.upgrade.example/App/PersonalClient/v2/UpgradeFree/");
            return;
         }
         // Both owner-blog settings are changed before queuing, so the queued post runs with them
         // already in place.
         article.OwnerBlog.AutoSave = UserConfig.AutoSaveBlogs;
         // CancelPublish is cleared each time, so a cancel left on the blog by an earlier attempt
         // does not affect this post.
         article.OwnerBlog.CancelPublish = false; //reset this to false in case it is false from a previous failed publish
         string tempId = Util.CreateId("QUEUEITEM", 25);
         // The queued call is Article.Post(bool), and the publish flag is its only argument.
         PublishQueueItem queueItem = new PublishQueueItem(
            typeof(Article).GetMethod("Post", new Type[]{typeof(bool)}), //method
            true, //prompt
            article, //target
            QueueItemClass.Article, //class
            QueueItemAction.EditPost, //action
            tempId, //id
            new object[]{publish} //args
         );
         queueItem.Text = "Publish Article: " + article.Title + " [" + article.Id + "]";
         QueueItems.Add(tempId, queueItem);
         App.PublishQueue.AddQueueItem(queueItem); //queue the item which will trigger the queue manager
      }

      /// <summary>
      /// Post and close an article from an ArticleEditor (specifies the Editor instance making the request).
      /// </summary>
      /// <param name="editor"></param>
      /// <param name="article"></param>
      /// <param name="publish">Post articles to share on server (optional)</param>
      public void PostAndCloseEditor(ArticleEditor editor,Article article, bool publish) {
         // Registration is checked before the editor is touched. On failure the editor stays open
         // with its edits.
         if( !Registration.CheckRegistration(false) ) {
            if( MessageBox.Show(this, "PowerBlog Personal Client has expired. Please register.", "Expired", MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.OK )
               OpenBrowser("http://www.upgrade.example/App/PersonalClient/v2/UpgradeFree/");
            return;
         }
         // With auto-save on, the editor saves; otherwise only UpdateToArticle runs. Either step
         // comes before the close and the queuing, so the article object is updated before the
         // editor is gone.
         if( UserConfig.AutoSaveBlogs ) editor.Save();
         else editor.UpdateToArticle();
         CloseArticleEditor(editor);
         // PostArticle repeats the registration check, then resets the owner blog's flags and
         // queues the post.
         PostArticle(article, publish);
      }

      #endregion
      #endregion

      /// <summary>
      /// Returns false only when the dialog result is Cancel. Every other result, OK included,
      /// returns true. The dialog works on the blog it is given, so any changes it makes reach that
      /// object directly.
      /// </summary>
      public bool ShowBlogConfigurationDialog(Galvirel.Applications.BlogObjects.Blog blog) {
         BlogConfig config = new BlogConfig();
         config.Blog = blog;
         if (config.ShowDialog(this) == DialogResult.Cancel) {
            return false;
         } else {
            return true;
         }
      }

      /// <summary>
      /// Fills a DescriptionDialog from the blog, shows it, and on acceptance writes back each
      /// value that changed. It returns false if the dialog closes with Cancel or the dialog's own
      /// Cancel flag is set, and then the blog is left untouched.
      /// </summary>
      public bool ShowBlogDescriptionDialog(Blog blog) {
         DescriptionDialog dlg = new DescriptionDialog();
         dlg.Text = "Blog Description";
         //---Initial Values---
         dlg.Value_Name = blog.Name;
         dlg.Value_Description = blog.Description;
         dlg.BrowseUrl = blog.Url;
         dlg.Author = blog.Author;
         dlg.AuthorEmail = blog.AuthorEmail;
         dlg.AuthorNickname = blog.AuthorNickname;
         dlg.AuthorUrl = blog.AuthorUrl;
         // Either signal counts as a cancel: the DialogResult or the dialog's Cancel property.
         if (dlg.ShowDialog(this) == DialogResult.Cancel || dlg.Cancel) {
            return false;
         } else {
            //Change the appropriate values
            if (blog.Url != dlg.BrowseUrl) blog.Url = dlg.BrowseUrl;
            if (blog.Name != dlg.Value_Name) blog.Name = dlg.Value_Name;
            if (blog.Description != dlg.Value_Description) blog.Description = dlg.Value_Description;
            //Author
            if (blog.Author != dlg.Author) blog.Author = dlg.Author;
            //AuthorEmail
            if (blog.AuthorEmail != dlg.AuthorEmail) blog.AuthorEmail = dlg.AuthorEmail;
            //AuthorNickname
            if (blog.AuthorNickname != dlg.AuthorNickname) blog.AuthorNickname = dlg.AuthorNickname;
            //AuthorUrl
            if (blog.AuthorUrl != dlg.AuthorUrl) blog.AuthorUrl = dlg.AuthorUrl;
         }
         return true;
      }

      /// <summary>
      /// Does the same as ShowBlogDescriptionDialog for a drop. It uses the same dialog fields and
      /// cancel rules and writes back only the changed values. Here Name is written first, while
      /// the blog version writes Url first.
      /// </summary>
      public bool ShowDropDescriptionDialog(Drop drop) {
         //display description dialog to fill in drop info
         DescriptionDialog dlg = new DescriptionDialog();
         dlg.Text = "Drop Description";
         //---Initial Values---
         dlg.Value_Name = drop.Name;
         dlg.Value_Description = drop.Description;
         dlg.BrowseUrl = drop.Url;
         dlg.Author = drop.Author;
         dlg.AuthorEmail = drop.AuthorEmail;
         dlg.AuthorNickname = drop.AuthorNickname;
         dlg.AuthorUrl = drop.AuthorUrl;
         // A DialogResult of Cancel or the dialog's own Cancel flag returns false before any drop
         // property is written.
         if (dlg.ShowDialog(this) == DialogResult.Cancel || dlg.Cancel) {
            return false;
         } else {
            //Change the appropriate values
            if (drop.Name != dlg.Value_Name) drop.Name = dlg.Value_Name;
            if (drop.Description != dlg.Value_Description) drop.Description = dlg.Value_Description;
            if (drop.Url != dlg.BrowseUrl) drop.Url = dlg.BrowseUrl;
            //Author
            if (drop.Author != dlg.Author) drop.Author = dlg.Author;
            //AuthorEmail
            if (drop.AuthorEmail != dlg.AuthorEmail) drop.AuthorEmail = dlg.AuthorEmail;
            //AuthorNickname
            if (drop.AuthorNickname != dlg.AuthorNickname) drop.AuthorNickname = dlg.AuthorNickname;
            //AuthorUrl
            if (drop.AuthorUrl != dlg.AuthorUrl) drop.AuthorUrl = dlg.AuthorUrl;
         }
         return true;
      }

      /// <summary>
      /// Returns true only when the bug report dialog closes with OK. Any exception while creating
      /// or showing it is caught and also returns false, so callers cannot tell a failure from a
      /// dismissal.
      /// </summary>
      public bool ShowBugReport() {
         try {
            BugReport bugReport = new BugReport();
            return (bugReport.ShowDialog(this) == DialogResult.OK);
         }
         catch {
            return false;
         }
      }

      /// <summary>
      /// Shows or hides the log tab by flipping the "View &gt; Log &gt; Show Log" menu check and
      /// saving the new state to DisplayLog. bMenuToggle is true only while the tab is being added
      /// or closed.
      /// </summary>
      public void ToggleLogView() {
         bMenuToggle = true;
         // The menu command is found through a path of captions, so it depends on those exact menu
         // texts.
         MenuCommand cmd = MenuCmdByName(new string[]{"View","Log","Show Log"});
         cmd.Checked = !cmd.Checked;
         App.UserViewSettings.DisplayLog = cmd.Checked;
         if (cmd.Checked) {
            // Showing the log adds LogTab back to OutputTabs, then CheckOutputTabsVisibility runs.
            // Hiding goes through CloseOutputTab.
            OutputTabs.TabPages.Add(LogTab);
            CheckOutputTabsVisibility();
         } else {
            CloseOutputTab(LogTab);
         } //if
         bMenuToggle = false;
      }

      /// <summary>
      /// Flips the Highlight Hover check, saves it, and pushes the new value into the HoverRows
      /// property of each open BlogBrowser tab.
      /// </summary>
      public void ToggleHoverRows() {
         MenuCommand cmd = MainMenu.MenuCommands["&View"].MenuCommands["&Highlight Hover"];
         cmd.Checked = !cmd.Checked;
         App.UserViewSettings.ArticleListHoverRows = cmd.Checked;
         for (int i=0;i<this.DocList.TabPages.Count;i++) {
            // The type test is an exact match, so a control whose type derives from BlogBrowser is
            // skipped.
            if (this.DocList.TabPages[i].Control.GetType() == typeof(BlogBrowser)) {
               ((BlogBrowser)DocList.TabPages[i].Control).HoverRows = cmd.Checked;
            }
         }
      }

      /// <summary>
      /// Flips the Preview Pane check, saves it, and sets ShowPreviewPane on each tab whose control
      /// is exactly a BlogBrowser.
      /// </summary>
      public void TogglePreviewPane() {
         MenuCommand cmd = MainMenu.MenuCommands["&View"].MenuCommands["&Preview Pane"];
         cmd.Checked = !cmd.Checked;
         App.UserViewSettings.DisplayPreviewPane = cmd.Checked;
         for (int i=0;i<this.DocList.TabPages.Count;i++) {
            if (this.DocList.TabPages[i].Control.GetType() == typeof(BlogBrowser)) {
               ((BlogBrowser)DocList.TabPages[i].Control).ShowPreviewPane = cmd.Checked;
            }
         }
      }

      /// <summary>
      /// Flips the AutoPreview check and saves it in AutoPreview. No property is set on the
      /// browsers here; instead each BlogBrowser tab's article list is reset after the setting has
      /// been stored.
      /// </summary>
      public void ToggleAutoPreview() {
         MenuCommand cmd = MainMenu.MenuCommands["&View"].MenuCommands["&AutoPreview"];
         cmd.Checked = !cmd.Checked;
         App.UserViewSettings.AutoPreview = cmd.Checked;
         for (int i=0;i<this.DocList.TabPages.Count;i++) {
            if (this.DocList.TabPages[i].Control.GetType() == typeof(BlogBrowser)) {
               ((BlogBrowser)DocList.TabPages[i].Control).ResetArticleList();
            }
         }
      }

      /// <summary>
      /// Works from the panel rather than the menu. The new visibility is the opposite of the
      /// panel's current state, and the menu check and the saved setting are both set to match it.
      /// If the two were out of step, this brings them back in line.
      /// </summary>
      public void ToggleTitlePanelVisibility() {
         bool visible = !BlogTitleArea.Visible;
         BlogTitleArea.Visible = visible;
         MenuCommand cmd = MainMenu.MenuCommands["&View"].MenuCommands["&Title Panel"];
         cmd.Checked = visible;
         App.UserViewSettings.DisplayTitlePanel = cmd.Checked;
      }

      /// <summary>
      /// Checks exactly one of the Small and Large icon-size items. It swaps the toolbar between
      /// the 32 and 16 pixel image lists and saves the matching IconSize. SizeMainToolbar runs
      /// last, after the image list has changed.
      /// </summary>
      public void SetMainToolbarIconSize(bool large) {
         MenuCommand cmdSmall = MainMenu.MenuCommands["&View"].MenuCommands["T&oolbar"].MenuCommands["Icon &Size"].MenuCommands["Small"];
         MenuCommand cmdLarge = MainMenu.MenuCommands["&View"].MenuCommands["T&oolbar"].MenuCommands["Icon &Size"].MenuCommands["Large"];
         cmdLarge.Checked = large;
         cmdSmall.Checked = !large;
         // For large = true: Large is checked, Small is unchecked, Images32 is used and
         // IconSize.Large is saved.
         if (large) {
            this.MainToolbar.ImageList = Images32;
            App.UserViewSettings.MainToolbarIconSize = IconSize.Large;
         }
         else {
            this.MainToolbar.ImageList = Images16;
            App.UserViewSettings.MainToolbarIconSize = IconSize.Small;
         }
         SizeMainToolbar();
      }

      /// <summary>
      /// Flips the status bar's visibility and sets the menu check and DisplayStatusBar from the
      /// resulting Visible value.
      /// </summary>
      public void ToggleStatusBarVisibility() {
         sbStatusBar.Visible = !sbStatusBar.Visible;
         if (sbStatusBar.Visible) {
            // A shown status bar is sent to the back of the z-order. In Windows Forms docking, the
            // back-most control is laid out first, so the bar keeps its edge ahead of the other
            // docked controls.
            sbStatusBar.SendToBack();
         }
         MenuCommand cmd = MainMenu.MenuCommands["&View"].MenuCommands["&Status Bar"];
         cmd.Checked = sbStatusBar.Visible;
         App.UserViewSettings.DisplayStatusBar = cmd.Checked;
      }
   }
}
