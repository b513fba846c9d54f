/*
 * Lets a feed reader that hosts IBlogExtension plugins hand an RSS item to the primary blog the
 * application has set up. The constructor reads App.PrimaryBlog once, so a blog chosen later is
 * not seen by an existing instance. BlogItem turns the fragment into a blog of its own, imports it
 * into the primary blog and queues a post of the imported copy. Configure opens the settings of
 * that blog's default drop, or explains in a message box why it cannot.
 */
using System;
using System.Reflection;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;


using Galvirel.Applications.BlogObjects.Rss;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2;
using Syndication.Extensibility;
using Galvirel.Applications.BlogObjects.Publishing;


namespace Galvirel.Applications.BlogObjects.PowerBlog
{
    public class NewsGatorPluginIface : IBlogExtension
    {
        /// <summary>
        /// Null when no primary blog exists; BlogItem then throws and Configure shows a warning
        /// instead.
        /// </summary>
        private Blog Blog;

        public NewsGatorPluginIface()
        {
            Blog = Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.App.PrimaryBlog;
        }

        #region IBlogExtension Members

        /// <summary>
        /// The edited flag is not read, so every item takes the same import and queue path.
        /// </summary>
        public void BlogItem(IXPathNavigable rssFragment, bool edited)
        {
            try
            {
                if (this.Blog == null)
                    throw new Exception("No blog is configured for PowerBlog as the Primary Blog.");
                // The fragment handed over is expected to be an XmlDocument.
                XmlDocument xmlDoc = (XmlDocument)rssFragment;
                // ToBlog wraps the fragment's items as a separate blog whose articles are then
                // copied in.
                RssDocument rss = new RssDocument(xmlDoc);
                Blog b = rss.ToBlog();
                // Only the first article of the fragment is queued, as the copy the primary blog
                // holds after the import, which posts through its drops. An empty fragment has no
                // article, and queueing it throws.
                Article article = b.Articles[0];
                // CreateNewId means an item whose id is already in the blog is added under a new
                // id rather than clashing with the existing one.
                this.Blog.ImportArticles(false, Blog.ImportDuplicateIdOption.CreateNewId, b);
                // Indexes back from the end by the number imported: with 10 articles after
                // importing 3, index 7 holds the first imported one, the copy that gets posted.
                article = this.Blog.Articles[this.Blog.Articles.Count - b.Articles.Count];
                // Posting is handed to the publish queue as the article's Post(bool) method, found
                // by reflection, with true as its argument; it is not called here.
                App.PublishQueue.AddQueueItem(article.GetType().GetMethod("Post", new Type[] { typeof(bool) }), true, article, QueueItemClass.Article, QueueItemAction.Post, article, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool HasEditingGUI
        {
            get 
            {
                // The plugin offers no editor of its own, so the host passes items on as they are.
                return false;
            }
        }

        public string DisplayName
        {
            get { return "PowerBlog Personal Client 2.0"; }
        }

        /// <summary> 
        /// Useful for any last minute configuration options, but optional 
        /// </summary> 
        public void Configure(System.Windows.Forms.IWin32Window parent)
        {
            // The checks go from the blog down to its drop, and each missing piece gets its own
            // warning, so the user learns which part of the setup to redo.
            if (Blog != null)
            {
                if (Blog.DefaultDrop != null)
                {
                    if (Blog.DefaultDrop.UsesConfigUI)
                    {
                        Blog.DefaultDrop.ShowConfigUI(true, parent);
                    }
                    else {
                        MessageBox.Show(parent, "There is no configuration form to show for the primary Blog's primary drop.", "No configuration form to show.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else {
                    MessageBox.Show(parent, "No drop (publishing mechanism) has been configured for PowerBlog. " +
                        "Please quit this application and run PowerBlog to configure your Primary Blog and its Primary Drop." , "No drop for blog", 
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else {
                MessageBox.Show(parent, "No blog is configured for PowerBlog as the Primary Blog.", 
                    "No primary blog configured", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Configure shows the primary drop's settings, or why there are none.
        /// </summary>
        public bool HasConfiguration
        {
            get { return true; }
        }

        #endregion
    }
}
