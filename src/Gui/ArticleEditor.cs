/*
 * Implements the editing window for a single blog article: a WYSIWYG DHTML surface and a raw HTML
 * text box, metadata fields, and one settings tab per drop that has an article UI script.
 * Assigning Article loads every field into the controls through ResetArticle, and change handlers
 * on those controls set Dirty, which rebuilds the window caption. Editing commands branch on
 * TextMode. In HTML mode they splice tag strings into the text box around the selection, and
 * otherwise they call the DHTML editor's Selection object. Save copies the controls back with
 * UpdateToArticle and then saves the owner blog, and Post and PostAndClose pass the work to
 * App.fMainForm when a main form exists. UpdateView re-reads the editor state after selection,
 * focus and tab events so that the toolbars and font combos match the cursor position.
 */
namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
    using System;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.Threading;
    using System.IO;
    using System.Globalization;
    using System.Xml;
    using System.Security.Principal;
    using Galvirel.Applications.BlogObjects.Publishing;

    /// <summary>
    /// Holds one article at a time in baArticle, and the controls mirror its fields until
    /// UpdateToArticle copies them back. Article must be assigned, through a constructor or the
    /// property, before the form is activated, because UpdateView and several change handlers read
    /// it directly.
    /// </summary>
    public class ArticleEditor : System.Windows.Forms.Form {
        /// <summary>
        /// Backing delegate for the RequestDeleteArticle event. DeleteArticle invokes it before any
        /// of its own prompts, so a subscriber can take over deletion by setting Handled.
        /// </summary>
        private Article.ArticleEventHandler requestDeleteArticleHandler;
        /// <summary>
        /// WYSIWYG surface. It shares the Content tab with txtEditor, and TextMode decides which of
        /// the two is shown and which one supplies the body on save.
        /// </summary>
        private Galvirel.DHTMLTextBox.DHTMLTextBox Editor;
        private System.Windows.Forms.ToolBarButton tbbPostClose;
        private System.Windows.Forms.ToolBarButton tbbPost;
        private System.Windows.Forms.ToolBarButton tbbSave;
        private System.Windows.Forms.ToolBarButton tbbBrowse;
        private System.Windows.Forms.ToolBarButton tbbAlignLeft;
        private System.Windows.Forms.ToolBarButton tbbAlignRight;
        private System.Windows.Forms.ToolBarButton tbbAlignCenter;
        private System.Windows.Forms.ToolBarButton tbbSep6;
        private System.Windows.Forms.ToolBarButton tbbDel;
        private System.Windows.Forms.ToolBarButton tbbDelete;
        private System.Windows.Forms.Label lblUrlInfo;
        private System.Windows.Forms.ToolBarButton tbbSep2b;
        private System.Windows.Forms.ToolBarButton tbbBulletedList;
        private System.Windows.Forms.ToolBarButton tbbOrderedList;
        /// <summary>
        /// Filled at Load by ConfigMenu from an embedded XML resource, and MenuCmdByName searches
        /// its command tree.
        /// </summary>
        private Crownwood.Magic.Menus.MenuControl EditorMenu;
        private System.Windows.Forms.ToolBar MainToolbar;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblBlog;
        private System.Windows.Forms.ComboBox cboCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lblAuthor;
        private System.Windows.Forms.TextBox txtAuthor;
        private System.Windows.Forms.Label lblCreateDate;
        private System.Windows.Forms.DateTimePicker dtCreateDate;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboSignificance;
        private System.Windows.Forms.Label lblSignificance;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.ComboBox cboBlog;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label lblFont;
        private System.Windows.Forms.ComboBox cboFont;
        private System.Windows.Forms.Label lblSize;
        private System.Windows.Forms.ComboBox cboFontSize;
        /// <summary>
        /// Pages 0 and 1 are always Content and Options. Drop settings pages are appended from
        /// index 2 onward, and the loops in ResetArticle, Dispose, UpdateToArticle and
        /// ArticleEditor_Closing all rely on that layout.
        /// </summary>
        private Crownwood.Magic.Controls.TabControl EditorTabs;
        private Crownwood.Magic.Controls.TabPage Tab_Content;
        /// <summary>
        /// Serves only as a two-state mode switch, since its pages hold no controls. Its selected
        /// index is turned into TextMode.
        /// </summary>
        private System.Windows.Forms.TabControl EditorModeTabs;
        private System.Windows.Forms.TabPage WYSIWYGModeTab;
        private System.Windows.Forms.TabPage HTMLModeTab;
        private Crownwood.Magic.Controls.TabPage Tab_Options;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label lblUrl;
        private System.Windows.Forms.TextBox txtUrl;
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.ComboBox cboLanguage;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.CheckBox chkUseSummary;
        private System.Windows.Forms.Button cmdCopySummaryText;
        private System.Windows.Forms.TextBox txtSummary;
        /// <summary>
        /// Raw HTML view of the body, in a fixed-width font with both scroll bars. Every HTML-mode
        /// command works on its SelectedText.
        /// </summary>
        private System.Windows.Forms.TextBox txtEditor;
        private System.Windows.Forms.ToolBar EditToolbar;
        private System.Windows.Forms.ToolBarButton tbbCut;
        private System.Windows.Forms.ToolBarButton tbbCopy;
        private System.Windows.Forms.ToolBarButton tbbPaste;
        private System.Windows.Forms.ToolBarButton tbbSep0;
        private System.Windows.Forms.ToolBarButton tbbBold;
        private System.Windows.Forms.ToolBarButton tbbItalic;
        private System.Windows.Forms.ToolBarButton tbbUnderline;
        private System.Windows.Forms.ToolBarButton tbbSep1;
        private System.Windows.Forms.ToolBarButton tbbOutdent;
        private System.Windows.Forms.ToolBarButton tbbIndent;
        private System.Windows.Forms.ToolBarButton tbbSep2;
        private System.Windows.Forms.ToolBarButton tbbFontColor;
        private System.Windows.Forms.ToolBarButton tbbSep3;
        private System.Windows.Forms.ToolBarButton tbbTable;
        private System.Windows.Forms.ToolBarButton tbbHyperlink;
        private System.Windows.Forms.ToolBarButton tbbImage;
        private System.Windows.Forms.ToolBarButton tbbSep4;
        private System.Windows.Forms.ToolBarButton tbbWMP;
        private System.Windows.Forms.Button cmdAuthor;
        /// <summary>
        /// Runs every 500 ms while the floating Author button is visible and hides the button
        /// unless a mouse press was recorded.
        /// </summary>
        private System.Windows.Forms.Timer cmdAuthorTimer;
        /// <summary>
        /// Shared by both toolbars and passed to the menu loader, so every ImageIndex in this form
        /// refers to a position in this list.
        /// </summary>
        private System.Windows.Forms.ImageList Images16;
        #region "Custom Code"

        /// <summary>
        /// Uses explicit accessors over the private delegate field. Subscribing the same handler
        /// twice makes it run twice, and each removal takes away one occurrence.
        /// </summary>
        public event Article.ArticleEventHandler RequestDeleteArticle
        {
            add
            {
                requestDeleteArticleHandler = (Article.ArticleEventHandler) Delegate.Combine(requestDeleteArticleHandler, value);
            }
            remove
            {
                requestDeleteArticleHandler = (Article.ArticleEventHandler) Delegate.Remove(requestDeleteArticleHandler, value);
            }
        }
        #region "Custom Properties"

        /// <summary>
        /// Chains to the parameterless constructor so all controls exist before the Article setter
        /// fills them. Blogs is later created on demand as an empty collection, into which
        /// ResetBlogList adds the owner blog.
        /// </summary>
        public ArticleEditor(Article art)
            : this()
        {
            Article = art;
        }
        /// <summary>
        /// The field is assigned before Article so that ResetBlogList, called from the Article
        /// setter, lists the shared collection. Going through the Blogs property here would call
        /// ResetBlogList early, and it would return at once because no article is set yet.
        /// </summary>
        public ArticleEditor(Article art, Galvirel.Applications.BlogObjects.Collections.BlogCollection blogs)
            : this()
        {
            clnBlogs = blogs;
            Article = art;
        }

        /// <summary>
        /// Each of the four author setters calls ResetAuthor, so the text box and its underline
        /// follow every single assignment, including the partial states while ResetArticle sets
        /// them one after another.
        /// </summary>
        public string Author
        {
            get
            {
                return author;
            }
            set
            {
                author = value;
                ResetAuthor();
            }
        }
        public string AuthorEmail
        {
            get
            {
                return authorEmail;
            }
            set
            {
                authorEmail = value;
                ResetAuthor();
            }
        }

        public string AuthorUrl
        {
            get
            {
                return authorUrl;
            }
            set
            {
                authorUrl = value;
                ResetAuthor();
            }
        }

        public string AuthorNickname
        {
            get
            {
                return authorNickname;
            }
            set
            {
                authorNickname = value;
                ResetAuthor();
            }
        }


        /// <summary>
        /// An underlined author box signals that extra author details exist and that clicking opens
        /// the description dialog. This requires a non-empty name plus at least one of email, URL
        /// or nickname.
        /// </summary>
        private void ResetAuthor()
        {
            // The box is reloaded from the author field, so it always shows the value held by the
            // Author property, not whatever was typed into it.
            txtAuthor.Text = author;
            if ((author != "") && (authorEmail != "" || authorUrl != "" || authorNickname != ""))
            {
                // The font is rebuilt from the current family name and size so that only the style
                // changes. For example, Tahoma 8.25 stays Tahoma 8.25 and only gains an underline.
                txtAuthor.Font = new Font(txtAuthor.Font.FontFamily.Name, txtAuthor.Font.Size, FontStyle.Underline);
            }
            else
            {
                txtAuthor.Font = new Font(txtAuthor.Font.FontFamily.Name, txtAuthor.Font.Size, FontStyle.Regular);
            }
        }

        /// <summary>
        /// The Article setter sets this key as "&lt;blogId&gt;_&lt;articleId&gt;_EDITOR", and
        /// Article_SettingChanged replaces it when the article's id setting changes.
        /// </summary>
        public string Id
        {
            get
            {
                return sId;
            }
            set
            {
                sId = value;
            }
        }

        /// <summary>
        /// Switching mode copies the content across: raw text goes into the DHTML editor, or the
        /// editor's HTML goes into the text box. The flag is set only after the copy, so a failed
        /// copy leaves the old mode recorded and shows an error instead of throwing. Toggling can
        /// change the markup, because MSHTML normalises any HTML it is given.
        /// </summary>
        public bool TextMode
        {
            get
            {
                return bTextMode;
            }
            set
            {
                try
                {
                    // Check for different modes
                    switch (value)
                    {
                        case false: // WYSIWYG mode
                            // The text box content becomes the editor's HTML before the editor is
                            // shown, so edits made in HTML mode carry over into WYSIWYG mode.
                            Editor.Html = txtEditor.Text;
                            Editor.Show();
                            txtEditor.Hide();
                            break;
                        case true: // HTML mode
                            // HTML mode reads the editor's current markup. This is the point where
                            // MSHTML's normalised form of the body becomes visible to the user.
                            txtEditor.Text = Editor.Html;
                            Editor.Hide();
                            txtEditor.Show();
                            // The caret is placed at position 0 with nothing selected, so the
                            // first wrapping command after a switch acts on an empty selection at
                            // the start instead of on a range left over from earlier.
                            txtEditor.SelectionStart = 0;
                            txtEditor.SelectionLength = 0;
                            break;
                    }
                    // Set property.
                    bTextMode = value;
                    // Refreshes the buttons for the new mode. For example, list and alignment
                    // buttons and the font combos become disabled in HTML mode.
                    UpdateView();
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                    // Even showing the error can fail, and such a failure is dropped so that the
                    // setter never throws.
                    try
                    {
                        MessageBox.Show(this, "An error occurred: " + msg, "Critical Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch { }
                }
            }
        }

        public Article Article
        {
            get
            {
                return baArticle;
            }
            set
            {
                // Handlers from a previous article are detached only when a handler was stored, so
                // assigning a second article does not leave the first one raising Dirty on this
                // form.
                if (baArticle != null && ehArticle_SettingChanged != null)
                {
                    baArticle.SettingChanged -= ehArticle_SettingChanged;
                    baArticle.Changed -= ehArticle_Changed;
                }
                // A null value throws on the next line, because this.Article then returns null.
                // The old handlers have already been detached and the field has already been
                // replaced by that point.
                baArticle = value;
                // The editor Id is "<blogId>_<articleId>_EDITOR". OwnerBlog must be non-null.
                // Article_SettingChanged later replaces this Id with the bare new article id.
                Id = this.Article.OwnerBlog.Id + "_" + this.Article.Id + "_EDITOR";
                // The handlers are kept in fields so that the next assignment and
                // ArticleEditor_Closed can detach them from the article.
                ehArticle_SettingChanged = new Galvirel.Applications.StringModifiedEventHandler(Article_SettingChanged);
                baArticle.SettingChanged += ehArticle_SettingChanged;
                ehArticle_Changed = new Galvirel.Applications.ElementModifiedEventHandler(Article_Changed);
                baArticle.Changed += ehArticle_Changed;
                // Pushes the new article into every control and clears Dirty at the end.
                ResetArticle();
            }
        }

        /// <summary>
        /// Only a modification whose element name is "Name" rebuilds the blog combo. Other element
        /// changes on a blog leave the list as it is.
        /// </summary>
        private void Blogs_BlogChanged(object sender, Galvirel.Applications.ElementModifiedEventArgs e)
        {
            if (e.ChangeDescription == "Modified" && e.ElementName == "Name")
            {
                ResetBlogList();
            }
        }
        /// <summary>
        /// Any add or remove in the shared blog collection rebuilds the combo, so it stays in step
        /// with the collection.
        /// </summary>
        private void Blogs_BlogCollectionChanged(object sender, EventArgs e)
        {
            ResetBlogList();
        }
        /// <summary>
        /// Ensures the article's own blog is in Blogs, adding it to the shared collection if
        /// missing, so SelectedItem can match it. CollectionChanged is subscribed once, guarded by
        /// the "__BlogCollection" key. That guard sits inside the loop, so with an empty list there
        /// is no subscription. Selecting the owner blog fires cboBlog_SelectedIndexChanged, which
        /// compares against the same blog and does nothing.
        /// </summary>
        public void ResetBlogList()
        {
            if (baArticle == null) return;
            // Make sure the article's own blog is in the list
            bool bFound = false;
            // Matching is by Id, not by object reference. The loop keeps running after a match,
            // and only the flag matters.
            for (int i = 0; i < Blogs.Count; i++)
            {
                if (Blogs[i].Id == this.Article.OwnerBlog.Id)
                {
                    bFound = true;
                }
            }
            if (!bFound)
            {
                // This changes the shared collection passed in by the caller, not a private copy,
                // so other users of that collection see the added blog.
                Blogs.Add(this.Article.OwnerBlog);
            }
            // Now reset the list
            cboBlog.Items.Clear();
            for (int i = 0; i < Blogs.Count; i++)
            {
                cboBlog.Items.Add(Blogs[i]);
                // The guard makes the subscription happen at most once per form. The loop
                // therefore subscribes on its first pass, as long as Blogs has at least one entry.
                if (BlogChangedEventHandlers["__BlogCollection"] == null)
                {
                   Blogs.CollectionChanged += new EventHandler(Blogs_BlogCollectionChanged);
                    BlogChangedEventHandlers.Add("__BlogCollection", true);
                }
            }
            // Selection is by reference. This assignment fires cboBlog_SelectedIndexChanged, which
            // sees the same blog and returns without prompting.
            cboBlog.SelectedItem = this.Article.OwnerBlog;
        }

        /// <summary>
        /// Loads every article field into the controls. Categories are gathered from all articles
        /// in the owner blog, with duplicates and empty ones skipped. Dynamic tabs beyond Content
        /// and Options are rebuilt only for drops that have a non-empty ShowArticleUI script. Dirty
        /// is cleared last because setting the controls fires change handlers that set it.
        /// </summary>
        public void ResetArticle()
        {
            try
            {
                // The blog list is built first so the blog combo already shows the owner blog
                // before any other field is filled.
                ResetBlogList();
                Article a = this.Article;

                // Each of these four assignments runs ResetAuthor, and ResetAuthor writes
                // txtAuthor and its font every time.
                this.Author = a.Author;
                this.AuthorEmail = a.AuthorEmail;
                this.AuthorNickname = a.AuthorNickname;
                this.AuthorUrl = a.AuthorUrl;
                txtAuthor.Text = a.Author;
                // These lines repeat ResetAuthor's underline rule. Here only the extra fields
                // count, and an empty author name is not checked.
                if (a.AuthorEmail != "" || a.AuthorNickname != "" || a.AuthorUrl != "")
                {
                    txtAuthor.Font = new Font(txtAuthor.Font, FontStyle.Underline);
                }
                else
                {
                    txtAuthor.Font = new Font(txtAuthor.Font, FontStyle.Regular);
                }
                txtTitle.Text = a.Title;
                // Setting the picker fires dtCreateDate_ValueChanged. That handler compares the
                // value with the article, and Dirty is cleared at the end anyway.
                dtCreateDate.Value = a.CreateDate;
                // Replaces the designer's fixed pattern with the current culture's short date and
                // short time patterns. Under en-US this gives "M/d/yyyy h:mm tt", which drops the
                // seconds.
                dtCreateDate.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                    System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
                cboSignificance.Text = a.Significance;
                chkUseSummary.Checked = a.UseSummaryDescription;
                txtSummary.Text = a.Description;
                // Setting Checked to its current value raises no CheckedChanged, so the summary
                // colours are applied explicitly here.
                ToggleDescriptionEnabled();
                txtUrl.Text = a.Url;
                // The hint label sits over the empty URL box and is shown only when the article
                // has no URL yet.
                if (txtUrl.Text == "")
                {
                    lblUrlInfo.Visible = true;
                }
                else
                {
                    lblUrlInfo.Visible = false;
                }
                cboLanguage.Text = a.Language;
                // Both editors receive the body, so whichever one is visible starts with the
                // article's content.
                Editor.Reset(a.Body);
                txtEditor.Text = a.Body;
                cboCategory.Items.Clear();
                // Builds the category list from every article in the owner blog. For example,
                // categories "News", "", "News" and "Tech" give the items News and Tech, in
                // first-seen order. The comparison is case-sensitive, so "news" and "News" both
                // appear.
                for (int i = 0; i < a.OwnerBlog.Articles.Count; i++)
                {
                    Article art = a.OwnerBlog.Articles[i];
                    if (art.Category != "")
                    {
                        bool bFound = false;
                        string cat = art.Category;
                        for (int j = 0; j < cboCategory.Items.Count; j++)
                        {
                            if (cboCategory.Items[j].ToString() == cat)
                            {
                                bFound = true;
                            }
                        }
                        if (!bFound)
                        {
                            cboCategory.Items.Add(cat);
                        }
                    }
                }
                // The combo is editable, so setting Text shows the article's category even when no
                // list item matches it.
                cboCategory.Text = a.Category;

                // Reset drop settings panel
                while (EditorTabs.TabPages.Count > 2)
                {
                    EditorTabs.TabPages.RemoveAt(EditorTabs.TabPages.Count - 1);
                }
                for (int i = 0; i < a.OwnerBlog.Drops.Count; i++)
                {
                    Drop d = a.OwnerBlog.Drops[i];
                    // Check for script
                    if (d.Scripts["ShowArticleUI"] != null && d.Scripts["ShowArticleUI"].Value != "")
                    {
                        // CreateDropConfigUI repeats the same script checks, so it can also be
                        // called safely on its own.
                        CreateDropConfigUI(d);
                    }
                }
                Dirty = false;
            }
            catch (Exception ex)
            {
                // Controls filled before the failure keep their new values, and Dirty is not
                // cleared because the last step never ran.
                MessageBox.Show(this, "An error occurred while parsing this article. " + ex.Message, "Parse Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adds one tab per drop, holding a settings browser driven by the drop's ShowArticleUI
        /// script. SaveScript is the drop's SaveArticleUI script, which UpdateToArticle runs.
        /// </summary>
        private void CreateDropConfigUI(Galvirel.Applications.BlogObjects.Publishing.Drop drop)
        {

            if (drop == null) return;
            Galvirel.Applications.BlogObjects.Publishing.Script scr = drop.Scripts["ShowArticleUI"];
            if (scr == null) return;
            if (scr.Value == "") return;
            Galvirel.Applications.BlogObjects.Publishing.WinForms.CustomSettingsBrowser br = new Galvirel.Applications.BlogObjects.Publishing.WinForms.CustomSettingsBrowser();
            // The tab is titled with the drop's name, so two drops with the same name produce tabs
            // that look alike.
            Crownwood.Magic.Controls.TabPage tp = new Crownwood.Magic.Controls.TabPage(drop.Name);
            // The page is added to the tab control before the browser is placed on it. Dispose and
            // UpdateToArticle later find the browser by scanning this page's controls.
            EditorTabs.TabPages.Add(tp);
            tp.Controls.Add(br);
            br.Dock = DockStyle.Fill;
            // Placeholder content given to the browser, for a drop whose script supplies nothing
            // else.
            br.InitialHtml = "<h5>No Settings Configured</h5>\r\n<p>This drop has no custom settings.</p><p>(Developers: Custom settings are achieved " +
                "with the <b>ShowArticleUI</b> and <b>SaveArticleUI</b> scripts by automating the <b>SettingsBrowser</b> WebBrowser control object.)</p>";
            br.Location = new Point(0, 0);
            br.Drop = drop;
            br.Blog = drop.OwnerBlog;
            br.Article = this.Article;
            br.ShowScript = scr;
            // This is null when the drop has no SaveArticleUI script, and UpdateToArticle passes
            // it to ExecScript exactly as stored.
            br.SaveScript = drop.Scripts["SaveArticleUI"];
        }

        private Galvirel.Applications.BlogObjects.Collections.BlogCollection clnBlogs = null;
        /// <summary>
        /// Created on first read, so callers always get a collection, even if nothing was supplied.
        /// The setter rebuilds the combo, which does nothing until an article is assigned.
        /// </summary>
        public Galvirel.Applications.BlogObjects.Collections.BlogCollection Blogs
        {
            get
            {
                if (clnBlogs == null)
                {
                    clnBlogs = new Galvirel.Applications.BlogObjects.Collections.BlogCollection();
                }
                return clnBlogs;
            }
            set
            {
                clnBlogs = value;
                ResetBlogList();
            }
        }

        /// <summary>
        /// False means WYSIWYG, which matches EditorModeTabs starting at index 0.
        /// </summary>
        private bool bTextMode = false;
        private bool bDirty = false;
        private Article baArticle = null;
        /// <summary>
        /// The setter refreshes the caption on every assignment, even when the value does not
        /// change.
        /// </summary>
        public bool Dirty
        {
            get
            {
                return bDirty;
            }
            set
            {
                bDirty = value;
                CheckFormText();
            }
        }
        /// <summary>
        /// Kept as a field so the colour chosen last is offered as the starting colour the next
        /// time.
        /// </summary>
        private ColorDialog clrDlg = new ColorDialog();
        #endregion
        string author = "";
        string authorEmail = "";
        string authorUrl = "";
        string authorNickname = "";
        /// <summary>
        /// These tag pairs are public and can be changed by callers. Underline, Indent and the font
        /// commands use fixed tags instead.
        /// </summary>
        public string BoldTagStart = "<STRONG>";
        public string BoldTagEnd = "</STRONG>";
        public string ItalicTagStart = "<EM>";
        public string ItalicTagEnd = "</EM>";
        string sId = "";
        private Galvirel.Applications.StringModifiedEventHandler ehArticle_SettingChanged = null;
        private Galvirel.Applications.ElementModifiedEventHandler ehArticle_Changed = null;
        /// <summary>
        /// Used as a set of flags keyed by string. In this class only "__BlogCollection" is used,
        /// to mark that Blogs.CollectionChanged is subscribed.
        /// </summary>
        Hashtable BlogChangedEventHandlers = new Hashtable();
        /// <summary>
        /// Set first in Dispose so that UpdateView, triggered by tab removal during teardown,
        /// returns straight away.
        /// </summary>
        private bool bDisposing = false;
        /// <summary>
        /// True while UpdateView pushes editor state into the font combos. The combo handlers and
        /// font setters check it so they do not write those values back.
        /// </summary>
        private bool ResettingView = false;
        #endregion

        #region Constructor, destructor, and helpers
        public ArticleEditor()
        {
            InitializeComponent();

            // Populate font list
            cboFont.Items.Add("Default Font");
            // Index 0 of the font list is the "Default Font" entry, and the system font names
            // follow it.
            for (int i = 0; i < (int)App.SystemFonts.Length; i++)
            {
                // App.SystemFonts is read as an Array of FontFamily, and only each family's name
                // is stored, so the combo holds strings.
                System.Drawing.FontFamily ff = (System.Drawing.FontFamily)App.SystemFonts.GetValue(i);
                cboFont.Items.Add(ff.Name);
            }

            // Set default values;
            cboLanguage.SelectedText = "en-US";

        }
        /// <summary>
        /// The settings browsers are detached from drop tabs before all pages are removed. Each
        /// page is selected before its removal for the same reason as in ArticleEditor_Closing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The flag is set even when disposing is false. In that case UpdateView also stops,
            // but nothing else in this method runs.
            bDisposing = disposing;
            if (disposing)
            {
                if (components != null)
                {
                    // Starts at 2, so only drop settings pages are searched. On each page only the
                    // first settings browser found is removed.
                    for (int r = 2; r < EditorTabs.TabPages.Count; r++)
                    {
                        for (int i = 0; i < EditorTabs.TabPages[r].Controls.Count; i++)
                        {
                            if (EditorTabs.TabPages[r].Controls[i].GetType() == typeof(Galvirel.Applications.BlogObjects.Publishing.WinForms.CustomSettingsBrowser))
                            {
                                EditorTabs.TabPages[r].Controls.RemoveAt(i);
                                break;
                            }
                        }
                    }
                    // Pages are removed from last to first, so the index of every remaining page
                    // stays valid while the loop runs.
                    for (int i = EditorTabs.TabPages.Count - 1; i >= 0; i--)
                    {
                        this.EditorTabs.SelectedTab = this.EditorTabs.TabPages[i];
                        this.EditorTabs.TabPages.RemoveAt(i);
                    }
                    // This also disposes Images16 and cmdAuthorTimer, because both were created
                    // with this container.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds and wires every control. Docking is resolved in reverse order of addition, so
        /// EditorMenu, added last, takes the top edge first, and EditorTabs, added first with Fill,
        /// gets whatever space is left. The editor's focus, activate, select-start and selection
        /// events all share one handler that calls UpdateView.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ArticleEditor));
            this.EditorMenu = new Crownwood.Magic.Menus.MenuControl();
            this.MainToolbar = new System.Windows.Forms.ToolBar();
            this.tbbPostClose = new System.Windows.Forms.ToolBarButton();
            this.tbbPost = new System.Windows.Forms.ToolBarButton();
            this.tbbSave = new System.Windows.Forms.ToolBarButton();
            this.tbbBrowse = new System.Windows.Forms.ToolBarButton();
            this.tbbDelete = new System.Windows.Forms.ToolBarButton();
            this.Images16 = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lblSignificance = new System.Windows.Forms.Label();
            this.cboSignificance = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cmdAuthor = new System.Windows.Forms.Button();
            this.txtAuthor = new System.Windows.Forms.TextBox();
            this.lblCreateDate = new System.Windows.Forms.Label();
            this.dtCreateDate = new System.Windows.Forms.DateTimePicker();
            this.lblAuthor = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cboBlog = new System.Windows.Forms.ComboBox();
            this.lblCategory = new System.Windows.Forms.Label();
            this.cboCategory = new System.Windows.Forms.ComboBox();
            this.lblBlog = new System.Windows.Forms.Label();
            this.EditToolbar = new System.Windows.Forms.ToolBar();
            this.tbbCut = new System.Windows.Forms.ToolBarButton();
            this.tbbCopy = new System.Windows.Forms.ToolBarButton();
            this.tbbPaste = new System.Windows.Forms.ToolBarButton();
            this.tbbDel = new System.Windows.Forms.ToolBarButton();
            this.tbbSep0 = new System.Windows.Forms.ToolBarButton();
            this.tbbBold = new System.Windows.Forms.ToolBarButton();
            this.tbbItalic = new System.Windows.Forms.ToolBarButton();
            this.tbbUnderline = new System.Windows.Forms.ToolBarButton();
            this.tbbSep1 = new System.Windows.Forms.ToolBarButton();
            this.tbbAlignLeft = new System.Windows.Forms.ToolBarButton();
            this.tbbAlignCenter = new System.Windows.Forms.ToolBarButton();
            this.tbbAlignRight = new System.Windows.Forms.ToolBarButton();
            this.tbbSep6 = new System.Windows.Forms.ToolBarButton();
            this.tbbOutdent = new System.Windows.Forms.ToolBarButton();
            this.tbbIndent = new System.Windows.Forms.ToolBarButton();
            this.tbbSep2 = new System.Windows.Forms.ToolBarButton();
            this.tbbBulletedList = new System.Windows.Forms.ToolBarButton();
            this.tbbOrderedList = new System.Windows.Forms.ToolBarButton();
            this.tbbSep2b = new System.Windows.Forms.ToolBarButton();
            this.tbbFontColor = new System.Windows.Forms.ToolBarButton();
            this.tbbSep3 = new System.Windows.Forms.ToolBarButton();
            this.tbbTable = new System.Windows.Forms.ToolBarButton();
            this.tbbHyperlink = new System.Windows.Forms.ToolBarButton();
            this.tbbImage = new System.Windows.Forms.ToolBarButton();
            this.tbbSep4 = new System.Windows.Forms.ToolBarButton();
            this.tbbWMP = new System.Windows.Forms.ToolBarButton();
            this.panel5 = new System.Windows.Forms.Panel();
            this.cboFontSize = new System.Windows.Forms.ComboBox();
            this.lblSize = new System.Windows.Forms.Label();
            this.cboFont = new System.Windows.Forms.ComboBox();
            this.lblFont = new System.Windows.Forms.Label();
            this.EditorTabs = new Crownwood.Magic.Controls.TabControl();
            this.Tab_Content = new Crownwood.Magic.Controls.TabPage();
            this.Editor = new Galvirel.DHTMLTextBox.DHTMLTextBox();
            this.txtEditor = new System.Windows.Forms.TextBox();
            this.EditorModeTabs = new System.Windows.Forms.TabControl();
            this.WYSIWYGModeTab = new System.Windows.Forms.TabPage();
            this.HTMLModeTab = new System.Windows.Forms.TabPage();
            this.Tab_Options = new Crownwood.Magic.Controls.TabPage();
            this.txtSummary = new System.Windows.Forms.TextBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.cmdCopySummaryText = new System.Windows.Forms.Button();
            this.chkUseSummary = new System.Windows.Forms.CheckBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.lblUrlInfo = new System.Windows.Forms.Label();
            this.txtUrl = new System.Windows.Forms.TextBox();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cboLanguage = new System.Windows.Forms.ComboBox();
            this.lblUrl = new System.Windows.Forms.Label();
            this.cmdAuthorTimer = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel5.SuspendLayout();
            this.EditorTabs.SuspendLayout();
            this.Tab_Content.SuspendLayout();
            this.EditorModeTabs.SuspendLayout();
            this.Tab_Options.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // EditorMenu
            // 
            this.EditorMenu.AnimateStyle = Crownwood.Magic.Menus.Animation.System;
            this.EditorMenu.AnimateTime = 100;
            this.EditorMenu.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.EditorMenu.Direction = Crownwood.Magic.Common.Direction.Horizontal;
            this.EditorMenu.Dock = System.Windows.Forms.DockStyle.Top;
            this.EditorMenu.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.EditorMenu.HighlightTextColor = System.Drawing.SystemColors.MenuText;
            this.EditorMenu.Location = new System.Drawing.Point(3, 3);
            this.EditorMenu.Name = "EditorMenu";
            this.EditorMenu.Size = new System.Drawing.Size(578, 25);
            this.EditorMenu.Style = Crownwood.Magic.Common.VisualStyle.IDE;
            this.EditorMenu.TabIndex = 0;
            this.EditorMenu.TabStop = false;
            this.EditorMenu.Text = "menuControl1";
            // 
            // MainToolbar
            // 
            this.MainToolbar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.MainToolbar.AutoSize = false;
            this.MainToolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbbPostClose,
            this.tbbPost,
            this.tbbSave,
            this.tbbBrowse,
            this.tbbDelete});
            this.MainToolbar.ButtonSize = new System.Drawing.Size(70, 36);
            this.MainToolbar.Divider = false;
            this.MainToolbar.DropDownArrows = true;
            this.MainToolbar.ImageList = this.Images16;
            this.MainToolbar.Location = new System.Drawing.Point(3, 28);
            this.MainToolbar.Name = "MainToolbar";
            this.MainToolbar.ShowToolTips = true;
            this.MainToolbar.Size = new System.Drawing.Size(578, 40);
            this.MainToolbar.TabIndex = 1;
            this.MainToolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.MainToolbar_ButtonClick);
            // 
            // tbbPostClose
            // 
            this.tbbPostClose.ImageIndex = 29;
            this.tbbPostClose.Tag = "PostClose";
            this.tbbPostClose.Text = "Post && Close";
            // 
            // tbbPost
            // 
            this.tbbPost.ImageIndex = 27;
            this.tbbPost.Tag = "Post";
            this.tbbPost.Text = "Post";
            // 
            // tbbSave
            // 
            this.tbbSave.ImageIndex = 22;
            this.tbbSave.Tag = "Save";
            this.tbbSave.Text = "Save";
            // 
            // tbbBrowse
            // 
            this.tbbBrowse.ImageIndex = 28;
            this.tbbBrowse.Tag = "Browse";
            this.tbbBrowse.Text = "Browse";
            // 
            // tbbDelete
            // 
            this.tbbDelete.ImageIndex = 19;
            this.tbbDelete.Tag = "Delete";
            this.tbbDelete.Text = "Delete";
            this.tbbDelete.ToolTipText = "Delete Blog Article";
            // 
            // Images16
            // 
            this.Images16.ImageSize = new System.Drawing.Size(16, 16);
            this.Images16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Images16.ImageStream")));
            this.Images16.TransparentColor = System.Drawing.Color.Silver;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 68);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(578, 71);
            this.panel1.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.txtTitle);
            this.panel4.Controls.Add(this.lblSignificance);
            this.panel4.Controls.Add(this.cboSignificance);
            this.panel4.Controls.Add(this.label1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 48);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(578, 24);
            this.panel4.TabIndex = 2;
            // 
            // txtTitle
            // 
            this.txtTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTitle.Location = new System.Drawing.Point(56, 0);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(322, 21);
            this.txtTitle.TabIndex = 0;
            this.txtTitle.Text = "";
            this.txtTitle.Leave += new System.EventHandler(this.txtTitle_Leave);
            // 
            // lblSignificance
            // 
            this.lblSignificance.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblSignificance.Location = new System.Drawing.Point(378, 0);
            this.lblSignificance.Name = "lblSignificance";
            this.lblSignificance.Size = new System.Drawing.Size(72, 24);
            this.lblSignificance.TabIndex = 3;
            this.lblSignificance.Text = "Significance:";
            this.lblSignificance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboSignificance
            // 
            this.cboSignificance.Dock = System.Windows.Forms.DockStyle.Right;
            this.cboSignificance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSignificance.Items.AddRange(new object[] {
            "High",
            "Normal",
            "Low"});
            this.cboSignificance.Location = new System.Drawing.Point(450, 0);
            this.cboSignificance.Name = "cboSignificance";
            this.cboSignificance.Size = new System.Drawing.Size(128, 21);
            this.cboSignificance.TabIndex = 12;
            this.cboSignificance.SelectedIndexChanged += new System.EventHandler(this.cboSignificance_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = " Title:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.cmdAuthor);
            this.panel3.Controls.Add(this.txtAuthor);
            this.panel3.Controls.Add(this.lblCreateDate);
            this.panel3.Controls.Add(this.dtCreateDate);
            this.panel3.Controls.Add(this.lblAuthor);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 24);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(578, 24);
            this.panel3.TabIndex = 1;
            // 
            // cmdAuthor
            // 
            this.cmdAuthor.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdAuthor.Location = new System.Drawing.Point(1, 2);
            this.cmdAuthor.Name = "cmdAuthor";
            this.cmdAuthor.Size = new System.Drawing.Size(50, 20);
            this.cmdAuthor.TabIndex = 4;
            this.cmdAuthor.Text = "Author:";
            this.cmdAuthor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdAuthor.Visible = false;
            this.cmdAuthor.Click += new System.EventHandler(this.cmdAuthor_Click);
            this.cmdAuthor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.cmdAuthor_MouseMove);
            this.cmdAuthor.MouseLeave += new System.EventHandler(this.cmdAuthor_MouseLeave);
            this.cmdAuthor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdAuthor_MouseDown);
            // 
            // txtAuthor
            // 
            this.txtAuthor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAuthor.Location = new System.Drawing.Point(56, 0);
            this.txtAuthor.Name = "txtAuthor";
            this.txtAuthor.Size = new System.Drawing.Size(258, 21);
            this.txtAuthor.TabIndex = 9;
            this.txtAuthor.Text = "";
            this.txtAuthor.MouseEnter += new System.EventHandler(this.txtAuthor_MouseEnter);
            this.txtAuthor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtAuthor_MouseUp);
            // 
            // lblCreateDate
            // 
            this.lblCreateDate.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblCreateDate.Location = new System.Drawing.Point(314, 0);
            this.lblCreateDate.Name = "lblCreateDate";
            this.lblCreateDate.Size = new System.Drawing.Size(72, 24);
            this.lblCreateDate.TabIndex = 2;
            this.lblCreateDate.Text = "Create Date:   ";
            this.lblCreateDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dtCreateDate
            // 
            this.dtCreateDate.CustomFormat = "M/d/yyyy h:mm:ss tt";
            this.dtCreateDate.Dock = System.Windows.Forms.DockStyle.Right;
            this.dtCreateDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtCreateDate.Location = new System.Drawing.Point(386, 0);
            this.dtCreateDate.Name = "dtCreateDate";
            this.dtCreateDate.Size = new System.Drawing.Size(192, 21);
            this.dtCreateDate.TabIndex = 11;
            this.dtCreateDate.ValueChanged += new System.EventHandler(this.dtCreateDate_ValueChanged);
            // 
            // lblAuthor
            // 
            this.lblAuthor.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblAuthor.Location = new System.Drawing.Point(0, 0);
            this.lblAuthor.Name = "lblAuthor";
            this.lblAuthor.Size = new System.Drawing.Size(56, 24);
            this.lblAuthor.TabIndex = 0;
            this.lblAuthor.Text = " Author:";
            this.lblAuthor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblAuthor.MouseEnter += new System.EventHandler(this.lblAuthor_MouseEnter);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.cboBlog);
            this.panel2.Controls.Add(this.lblCategory);
            this.panel2.Controls.Add(this.cboCategory);
            this.panel2.Controls.Add(this.lblBlog);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(578, 24);
            this.panel2.TabIndex = 0;
            // 
            // cboBlog
            // 
            this.cboBlog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboBlog.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBlog.Location = new System.Drawing.Point(56, 0);
            this.cboBlog.Name = "cboBlog";
            this.cboBlog.Size = new System.Drawing.Size(258, 21);
            this.cboBlog.TabIndex = 8;
            this.cboBlog.SelectedIndexChanged += new System.EventHandler(this.cboBlog_SelectedIndexChanged);
            // 
            // lblCategory
            // 
            this.lblCategory.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblCategory.Location = new System.Drawing.Point(314, 0);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(72, 24);
            this.lblCategory.TabIndex = 2;
            this.lblCategory.Text = "Category:";
            this.lblCategory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboCategory
            // 
            this.cboCategory.Dock = System.Windows.Forms.DockStyle.Right;
            this.cboCategory.Location = new System.Drawing.Point(386, 0);
            this.cboCategory.Name = "cboCategory";
            this.cboCategory.Size = new System.Drawing.Size(192, 21);
            this.cboCategory.TabIndex = 10;
            this.cboCategory.Leave += new System.EventHandler(this.cboCategory_Leave);
            // 
            // lblBlog
            // 
            this.lblBlog.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblBlog.Location = new System.Drawing.Point(0, 0);
            this.lblBlog.Name = "lblBlog";
            this.lblBlog.Size = new System.Drawing.Size(56, 24);
            this.lblBlog.TabIndex = 0;
            this.lblBlog.Text = " Blog:";
            this.lblBlog.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EditToolbar
            // 
            this.EditToolbar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.EditToolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbbCut,
            this.tbbCopy,
            this.tbbPaste,
            this.tbbDel,
            this.tbbSep0,
            this.tbbBold,
            this.tbbItalic,
            this.tbbUnderline,
            this.tbbSep1,
            this.tbbAlignLeft,
            this.tbbAlignCenter,
            this.tbbAlignRight,
            this.tbbSep6,
            this.tbbOutdent,
            this.tbbIndent,
            this.tbbSep2,
            this.tbbBulletedList,
            this.tbbOrderedList,
            this.tbbSep2b,
            this.tbbFontColor,
            this.tbbSep3,
            this.tbbTable,
            this.tbbHyperlink,
            this.tbbImage,
            this.tbbSep4,
            this.tbbWMP});
            this.EditToolbar.Divider = false;
            this.EditToolbar.DropDownArrows = true;
            this.EditToolbar.ImageList = this.Images16;
            this.EditToolbar.Location = new System.Drawing.Point(3, 139);
            this.EditToolbar.Name = "EditToolbar";
            this.EditToolbar.ShowToolTips = true;
            this.EditToolbar.Size = new System.Drawing.Size(578, 26);
            this.EditToolbar.TabIndex = 3;
            this.EditToolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.EditToolbar_ButtonClick);
            // 
            // tbbCut
            // 
            this.tbbCut.ImageIndex = 0;
            this.tbbCut.Tag = "Cut";
            this.tbbCut.ToolTipText = "Cut";
            // 
            // tbbCopy
            // 
            this.tbbCopy.ImageIndex = 1;
            this.tbbCopy.Tag = "Copy";
            this.tbbCopy.ToolTipText = "Copy";
            // 
            // tbbPaste
            // 
            this.tbbPaste.ImageIndex = 2;
            this.tbbPaste.Tag = "Paste";
            this.tbbPaste.ToolTipText = "Paste";
            // 
            // tbbDel
            // 
            this.tbbDel.ImageIndex = 19;
            this.tbbDel.Tag = "DeleteText";
            this.tbbDel.ToolTipText = "Delete";
            this.tbbDel.Visible = false;
            // 
            // tbbSep0
            // 
            this.tbbSep0.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbbBold
            // 
            this.tbbBold.ImageIndex = 3;
            this.tbbBold.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tbbBold.Tag = "Bold";
            this.tbbBold.ToolTipText = "Bold";
            // 
            // tbbItalic
            // 
            this.tbbItalic.ImageIndex = 4;
            this.tbbItalic.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tbbItalic.Tag = "Italic";
            this.tbbItalic.ToolTipText = "Italic";
            // 
            // tbbUnderline
            // 
            this.tbbUnderline.ImageIndex = 5;
            this.tbbUnderline.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tbbUnderline.Tag = "Underline";
            this.tbbUnderline.ToolTipText = "Underline";
            // 
            // tbbSep1
            // 
            this.tbbSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbbAlignLeft
            // 
            this.tbbAlignLeft.ImageIndex = 6;
            this.tbbAlignLeft.Tag = "AlignLeft";
            this.tbbAlignLeft.ToolTipText = "Align Left";
            // 
            // tbbAlignCenter
            // 
            this.tbbAlignCenter.ImageIndex = 7;
            this.tbbAlignCenter.Tag = "AlignCenter";
            this.tbbAlignCenter.ToolTipText = "Align Center";
            // 
            // tbbAlignRight
            // 
            this.tbbAlignRight.ImageIndex = 8;
            this.tbbAlignRight.Tag = "AlignRight";
            this.tbbAlignRight.ToolTipText = "Align Right";
            // 
            // tbbSep6
            // 
            this.tbbSep6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbbOutdent
            // 
            this.tbbOutdent.ImageIndex = 11;
            this.tbbOutdent.Tag = "Outdent";
            this.tbbOutdent.ToolTipText = "Outdent";
            // 
            // tbbIndent
            // 
            this.tbbIndent.ImageIndex = 12;
            this.tbbIndent.Tag = "Indent";
            this.tbbIndent.ToolTipText = "Indent";
            // 
            // tbbSep2
            // 
            this.tbbSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbbBulletedList
            // 
            this.tbbBulletedList.ImageIndex = 9;
            this.tbbBulletedList.Tag = "BulletedList";
            this.tbbBulletedList.ToolTipText = "Bulleted List";
            // 
            // tbbOrderedList
            // 
            this.tbbOrderedList.ImageIndex = 10;
            this.tbbOrderedList.Tag = "OrderedList";
            this.tbbOrderedList.ToolTipText = "Ordered List";
            // 
            // tbbSep2b
            // 
            this.tbbSep2b.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbbFontColor
            // 
            this.tbbFontColor.ImageIndex = 13;
            this.tbbFontColor.Tag = "FontColor";
            this.tbbFontColor.ToolTipText = "Font Color";
            // 
            // tbbSep3
            // 
            this.tbbSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbbTable
            // 
            this.tbbTable.ImageIndex = 23;
            this.tbbTable.Tag = "Table";
            this.tbbTable.ToolTipText = "Insert Table";
            // 
            // tbbHyperlink
            // 
            this.tbbHyperlink.ImageIndex = 15;
            this.tbbHyperlink.Tag = "Hyperlink";
            this.tbbHyperlink.ToolTipText = "Insert Hyperlink";
            // 
            // tbbImage
            // 
            this.tbbImage.ImageIndex = 20;
            this.tbbImage.Tag = "Image";
            this.tbbImage.ToolTipText = "Insert Image";
            // 
            // tbbSep4
            // 
            this.tbbSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbbWMP
            // 
            this.tbbWMP.ImageIndex = 18;
            this.tbbWMP.Tag = "WMP";
            this.tbbWMP.ToolTipText = "Add \"Currently Playing\" for Windows Media Player";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.cboFontSize);
            this.panel5.Controls.Add(this.lblSize);
            this.panel5.Controls.Add(this.cboFont);
            this.panel5.Controls.Add(this.lblFont);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(3, 165);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(578, 24);
            this.panel5.TabIndex = 4;
            // 
            // cboFontSize
            // 
            this.cboFontSize.Dock = System.Windows.Forms.DockStyle.Left;
            this.cboFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFontSize.Items.AddRange(new object[] {
            "1 - Very Small",
            "2 - Small",
            "3 - Medium",
            "4 - Medium Large",
            "5 - Large",
            "6 - Very Large"});
            this.cboFontSize.Location = new System.Drawing.Point(240, 0);
            this.cboFontSize.Name = "cboFontSize";
            this.cboFontSize.Size = new System.Drawing.Size(88, 21);
            this.cboFontSize.TabIndex = 14;
            this.cboFontSize.SelectedIndexChanged += new System.EventHandler(this.cboFontSize_SelectedIndexChanged);
            // 
            // lblSize
            // 
            this.lblSize.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblSize.Location = new System.Drawing.Point(192, 0);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(48, 24);
            this.lblSize.TabIndex = 3;
            this.lblSize.Text = "Size:";
            this.lblSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboFont
            // 
            this.cboFont.Dock = System.Windows.Forms.DockStyle.Left;
            this.cboFont.Location = new System.Drawing.Point(40, 0);
            this.cboFont.Name = "cboFont";
            this.cboFont.Size = new System.Drawing.Size(152, 21);
            this.cboFont.TabIndex = 13;
            this.cboFont.SelectedIndexChanged += new System.EventHandler(this.cboFont_SelectedIndexChanged);
            this.cboFont.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cboFont_KeyDown);
            // 
            // lblFont
            // 
            this.lblFont.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblFont.Location = new System.Drawing.Point(0, 0);
            this.lblFont.Name = "lblFont";
            this.lblFont.Size = new System.Drawing.Size(40, 24);
            this.lblFont.TabIndex = 1;
            this.lblFont.Text = " Font:";
            this.lblFont.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EditorTabs
            // 
            this.EditorTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EditorTabs.IDEPixelArea = true;
            this.EditorTabs.InsetPlain = false;
            this.EditorTabs.Location = new System.Drawing.Point(3, 189);
            this.EditorTabs.Name = "EditorTabs";
            this.EditorTabs.PositionTop = true;
            this.EditorTabs.SelectedIndex = 1;
            this.EditorTabs.SelectedTab = this.Tab_Options;
            this.EditorTabs.Size = new System.Drawing.Size(578, 254);
            this.EditorTabs.Style = Crownwood.Magic.Common.VisualStyle.Plain;
            this.EditorTabs.TabIndex = 2;
            this.EditorTabs.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[] {
            this.Tab_Content,
            this.Tab_Options});
            this.EditorTabs.SelectionChanged += new System.EventHandler(this.EditorTabs_SelectionChanged);
            // 
            // Tab_Content
            // 
            this.Tab_Content.Controls.Add(this.Editor);
            this.Tab_Content.Controls.Add(this.txtEditor);
            this.Tab_Content.Controls.Add(this.EditorModeTabs);
            this.Tab_Content.Location = new System.Drawing.Point(6, 30);
            this.Tab_Content.Name = "Tab_Content";
            this.Tab_Content.Selected = false;
            this.Tab_Content.Size = new System.Drawing.Size(567, 219);
            this.Tab_Content.TabIndex = 3;
            this.Tab_Content.Title = "Content";
            // 
            // Editor
            // 
            this.Editor.AutoReset = true;
            this.Editor.BackColor = System.Drawing.SystemColors.Window;
            this.Editor.BodyStyleCssText = "BORDER-RIGHT: 2px inset; BORDER-TOP: 2px inset; FONT-WEIGHT: normal; FONT-SIZE: 11" +
                "px; MARGIN: 4px; BORDER-LEFT: 2px inset; CURSOR: default; COLOR: windowtext; BOR" +
                "DER-BOTTOM: 2px inset; FONT-STYLE: normal; FONT-FAMILY: Tahoma; BACKGROUND-COLOR" +
                ": window";
            this.Editor.BorderColor = System.Drawing.Color.Empty;
            this.Editor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Editor.BottomMargin = 4;
            this.Editor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Editor.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Editor.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Editor.Html = "";
            this.Editor.LeftMargin = 4;
            this.Editor.Location = new System.Drawing.Point(0, 0);
            this.Editor.Name = "Editor";
            this.Editor.RightMargin = 4;
            this.Editor.Size = new System.Drawing.Size(567, 195);
            this.Editor.TabIndex = 3;
            this.Editor.TopMargin = 4;
            this.Editor.HtmlMouseDown += new Galvirel.DHTMLTextBox.DHTMLTextBox.HTMLEventHandler(this.Editor_HtmlMouseDown);
            this.Editor.HtmlChanged += new Galvirel.DHTMLTextBox.DHTMLTextBox.HTMLEventHandler(this.Editor_HtmlChanged);
            this.Editor.HtmlFocusIn += new Galvirel.DHTMLTextBox.DHTMLTextBox.HTMLEventHandler(this.Editor_HtmlSelectionChange);
            this.Editor.HtmlMouseUp += new Galvirel.DHTMLTextBox.DHTMLTextBox.HTMLEventHandler(this.Editor_HtmlMouseUp);
            this.Editor.HtmlActivate += new Galvirel.DHTMLTextBox.DHTMLTextBox.HTMLEventHandler(this.Editor_HtmlSelectionChange);
            this.Editor.HtmlFocusOut += new Galvirel.DHTMLTextBox.DHTMLTextBox.HTMLEventHandler(this.Editor_HtmlSelectionChange);
            this.Editor.HtmlSelectionChange += new Galvirel.DHTMLTextBox.DHTMLTextBox.HTMLEventHandler(this.Editor_HtmlSelectionChange);
            this.Editor.HtmlSelectStart += new Galvirel.DHTMLTextBox.DHTMLTextBox.HTMLEventHandler(this.Editor_HtmlSelectionChange);
            // 
            // txtEditor
            // 
            this.txtEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtEditor.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtEditor.Location = new System.Drawing.Point(0, 0);
            this.txtEditor.Multiline = true;
            this.txtEditor.Name = "txtEditor";
            this.txtEditor.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtEditor.Size = new System.Drawing.Size(567, 195);
            this.txtEditor.TabIndex = 2;
            this.txtEditor.Text = "";
            // 
            // EditorModeTabs
            // 
            this.EditorModeTabs.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.EditorModeTabs.Appearance = System.Windows.Forms.TabAppearance.Buttons;
            this.EditorModeTabs.Controls.Add(this.WYSIWYGModeTab);
            this.EditorModeTabs.Controls.Add(this.HTMLModeTab);
            this.EditorModeTabs.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.EditorModeTabs.Location = new System.Drawing.Point(0, 195);
            this.EditorModeTabs.Name = "EditorModeTabs";
            this.EditorModeTabs.SelectedIndex = 0;
            this.EditorModeTabs.Size = new System.Drawing.Size(567, 24);
            this.EditorModeTabs.TabIndex = 2;
            this.EditorModeTabs.SelectedIndexChanged += new System.EventHandler(this.EditorModeTabs_SelectedIndexChanged);
            // 
            // WYSIWYGModeTab
            // 
            this.WYSIWYGModeTab.Location = new System.Drawing.Point(4, 4);
            this.WYSIWYGModeTab.Name = "WYSIWYGModeTab";
            this.WYSIWYGModeTab.Size = new System.Drawing.Size(559, 0);
            this.WYSIWYGModeTab.TabIndex = 0;
            this.WYSIWYGModeTab.Text = "WYSIWYG";
            // 
            // HTMLModeTab
            // 
            this.HTMLModeTab.Location = new System.Drawing.Point(4, 4);
            this.HTMLModeTab.Name = "HTMLModeTab";
            this.HTMLModeTab.Size = new System.Drawing.Size(559, -8);
            this.HTMLModeTab.TabIndex = 1;
            this.HTMLModeTab.Text = "HTML";
            // 
            // Tab_Options
            // 
            this.Tab_Options.Controls.Add(this.txtSummary);
            this.Tab_Options.Controls.Add(this.panel7);
            this.Tab_Options.Controls.Add(this.panel6);
            this.Tab_Options.Location = new System.Drawing.Point(6, 30);
            this.Tab_Options.Name = "Tab_Options";
            this.Tab_Options.Size = new System.Drawing.Size(567, 219);
            this.Tab_Options.TabIndex = 4;
            this.Tab_Options.Title = "Options";
            // 
            // txtSummary
            // 
            this.txtSummary.AcceptsReturn = true;
            this.txtSummary.AcceptsTab = true;
            this.txtSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSummary.Location = new System.Drawing.Point(0, 48);
            this.txtSummary.Multiline = true;
            this.txtSummary.Name = "txtSummary";
            this.txtSummary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSummary.Size = new System.Drawing.Size(567, 171);
            this.txtSummary.TabIndex = 7;
            this.txtSummary.Text = "";
            this.txtSummary.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.cmdCopySummaryText);
            this.panel7.Controls.Add(this.chkUseSummary);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.DockPadding.All = 2;
            this.panel7.Location = new System.Drawing.Point(0, 24);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(567, 24);
            this.panel7.TabIndex = 1;
            // 
            // cmdCopySummaryText
            // 
            this.cmdCopySummaryText.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmdCopySummaryText.Location = new System.Drawing.Point(437, 2);
            this.cmdCopySummaryText.Name = "cmdCopySummaryText";
            this.cmdCopySummaryText.Size = new System.Drawing.Size(128, 20);
            this.cmdCopySummaryText.TabIndex = 6;
            this.cmdCopySummaryText.Text = "Copy Text From Article";
            this.cmdCopySummaryText.Click += new System.EventHandler(this.cmdCopySummaryText_Click);
            // 
            // chkUseSummary
            // 
            this.chkUseSummary.Dock = System.Windows.Forms.DockStyle.Left;
            this.chkUseSummary.Location = new System.Drawing.Point(2, 2);
            this.chkUseSummary.Name = "chkUseSummary";
            this.chkUseSummary.Size = new System.Drawing.Size(168, 20);
            this.chkUseSummary.TabIndex = 5;
            this.chkUseSummary.Text = "Use Summary Description:";
            this.chkUseSummary.CheckedChanged += new System.EventHandler(this.chkUseSummary_CheckedChanged);
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.lblUrlInfo);
            this.panel6.Controls.Add(this.txtUrl);
            this.panel6.Controls.Add(this.lblLanguage);
            this.panel6.Controls.Add(this.cboLanguage);
            this.panel6.Controls.Add(this.lblUrl);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(567, 24);
            this.panel6.TabIndex = 0;
            // 
            // lblUrlInfo
            // 
            this.lblUrlInfo.BackColor = System.Drawing.SystemColors.Window;
            this.lblUrlInfo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblUrlInfo.ForeColor = System.Drawing.SystemColors.Control;
            this.lblUrlInfo.Location = new System.Drawing.Point(44, 4);
            this.lblUrlInfo.Name = "lblUrlInfo";
            this.lblUrlInfo.Size = new System.Drawing.Size(292, 14);
            this.lblUrlInfo.TabIndex = 5;
            this.lblUrlInfo.Text = "This value usually auto-sets when the article is published.";
            this.lblUrlInfo.MouseEnter += new System.EventHandler(this.lblUrlInfo_MouseEnter);
            // 
            // txtUrl
            // 
            this.txtUrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtUrl.Location = new System.Drawing.Point(40, 0);
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.Size = new System.Drawing.Size(351, 21);
            this.txtUrl.TabIndex = 3;
            this.txtUrl.Text = "";
            this.txtUrl.Resize += new System.EventHandler(this.txtUrl_Resize);
            this.txtUrl.Leave += new System.EventHandler(this.txtUrl_Leave);
            // 
            // lblLanguage
            // 
            this.lblLanguage.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblLanguage.Location = new System.Drawing.Point(391, 0);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(72, 24);
            this.lblLanguage.TabIndex = 2;
            this.lblLanguage.Text = "Language:";
            this.lblLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboLanguage
            // 
            this.cboLanguage.Dock = System.Windows.Forms.DockStyle.Right;
            this.cboLanguage.DisplayMember = "24";
            this.cboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLanguage.Items.AddRange(new object[] {
            "af",
            "be",
            "bg",
            "ca",
            "cs",
            "da",
            "de",
            "de-AT",
            "de-CH",
            "de-DE",
            "de-LI",
            "de-LU",
            "el",
            "en",
            "en-AU",
            "en-BZ",
            "en-CA",
            "en-GB",
            "en-IE",
            "en-JM",
            "en-NZ",
            "en-PH",
            "en-TT",
            "en-US",
            "en-ZA",
            "en-ZW",
            "es",
            "es-AR",
            "es-BO",
            "es-CL",
            "es-CO",
            "es-CR",
            "es-DO",
            "es-EC",
            "es-ES",
            "es-GT",
            "es-HN",
            "es-MX",
            "es-NI",
            "es-PA",
            "es-PE",
            "es-PR",
            "es-PY",
            "es-SV",
            "es-UY",
            "es-VE",
            "eu",
            "fi",
            "fo",
            "fr",
            "fr-BE",
            "fr-CA",
            "fr-CH",
            "fr-FR",
            "fr-LU",
            "fr-MC",
            "ga",
            "gd",
            "gl",
            "hr",
            "hu",
            "in",
            "is",
            "it",
            "it-CH",
            "it-IT",
            "ja",
            "ko",
            "mk",
            "nl",
            "nl-BE",
            "nl-NL",
            "no",
            "pl",
            "pt",
            "pt-BR",
            "pt-PT",
            "ro",
            "ro-MO",
            "ro-RO",
            "ru",
            "ru-MO",
            "ru-RU",
            "sk",
            "sl",
            "sq",
            "sr",
            "sv",
            "sv-FI",
            "sv-SE",
            "tr",
            "zh-CN",
            "zh-TW"});
            this.cboLanguage.Location = new System.Drawing.Point(463, 0);
            this.cboLanguage.Name = "cboLanguage";
            this.cboLanguage.Size = new System.Drawing.Size(104, 21);
            this.cboLanguage.Sorted = true;
            this.cboLanguage.TabIndex = 4;
            this.cboLanguage.SelectedIndexChanged += new System.EventHandler(this.cboLanguage_SelectedIndexChanged);
            // 
            // lblUrl
            // 
            this.lblUrl.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblUrl.Location = new System.Drawing.Point(0, 0);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Size = new System.Drawing.Size(40, 24);
            this.lblUrl.TabIndex = 0;
            this.lblUrl.Text = " URL:";
            this.lblUrl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmdAuthorTimer
            // 
            this.cmdAuthorTimer.Interval = 500;
            this.cmdAuthorTimer.Tick += new System.EventHandler(this.cmdAuthorTimer_Tick);
            // 
            // ArticleEditor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(584, 446);
            this.Controls.Add(this.EditorTabs);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.EditToolbar);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.MainToolbar);
            this.Controls.Add(this.EditorMenu);
            this.DockPadding.All = 3;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ArticleEditor";
            this.Text = "ArticleEditor";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ArticleEditor_Closing);
            this.Load += new System.EventHandler(this.ArticleEditor_Load);
            this.Closed += new System.EventHandler(this.ArticleEditor_Closed);
            this.Activated += new System.EventHandler(this.ArticleEditor_Activated);
            this.panel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.EditorTabs.ResumeLayout(false);
            this.Tab_Content.ResumeLayout(false);
            this.EditorModeTabs.ResumeLayout(false);
            this.Tab_Options.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        #region "Control Events"
        /// <summary>
        /// Switching between Content, Options and drop tabs refreshes which edit buttons are
        /// enabled.
        /// </summary>
        private void EditorTabs_SelectionChanged(object sender, System.EventArgs e)
        {
            UpdateView();
        }
        /// <summary>
        /// Tab index 1 is HTML mode and index 0 is WYSIWYG.
        /// </summary>
        private void EditorModeTabs_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Every change of index goes through the TextMode setter, so the body is copied
            // between the two editors each time.
            TextMode = (EditorModeTabs.SelectedIndex == 1);
        }


        /// <summary>
        /// Does nothing until an article is assigned, so the caption keeps its designer text before
        /// then.
        /// </summary>
        private void CheckFormText()
        {
            if (this.Article == null) return;
            CheckFormText(this.Article.Title);
        }
        /// <summary>
        /// Builds the caption as "&lt;blog name&gt;: &lt;title&gt;" and appends "*" while Dirty.
        /// The clean branch only strips a trailing "*" when the title itself does not end in "*",
        /// so a title like "Hello*" keeps its star. An empty title makes Substring throw, which the
        /// empty catch swallows and leaves the caption as set so far.
        /// </summary>
        private void CheckFormText(string artTitle)
        {
            try
            {
                // For example, blog "Notes" with title "Draft" gives "Notes: Draft", which becomes
                // "Notes: Draft*" while Dirty is set.
                this.Text = this.Article.OwnerBlog.Name + ": " + artTitle;
                if (Dirty)
                {
                    if (this.Text.Substring(this.Text.Length - 1, 1) != "*")
                    {
                        this.Text += "*";
                    }
                }
                else
                {
                    if (this.Article != null && artTitle.Substring(artTitle.Length - 1, 1) != "*")
                    {
                        if (this.Text.Substring(this.Text.Length - 1, 1) == "*")
                        {
                            this.Text = this.Text.Substring(0, this.Text.Length - 1);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// ResettingView stays true while controls are pushed from the editor state, so the font
        /// combos' change handlers do not write those values back into the document. Dispose sets
        /// bDisposing first so events raised during teardown do nothing here. This method reads
        /// this.Article without a null check, so it must not run before an article is assigned.
        /// </summary>
        public void UpdateView()
        {
            if (bDisposing)
            {
                return;
            }
            ResettingView = true;
            // Update toolbar buttons.
            for (int i = 0; i < MainToolbar.Buttons.Count; i++)
            {
                // Buttons are identified by their Tag strings. Save and Delete match no case, so
                // they are never disabled here.
                ToolBarButton b = MainToolbar.Buttons[i];
                if (b.Tag != null)
                {
                    switch (b.Tag.ToString())
                    {
                        case "PostClose":
                            b.Enabled = this.BlogPublishEnabled;
                            break;
                        case "Post":
                            b.Enabled = this.BlogPublishEnabled;
                            break;
                        case "Browse":
                            // Browse is enabled only when the stored article already has a URL. A
                            // URL typed into the box but not yet saved does not count.
                            b.Enabled = this.Article.Url != "";
                            break;
                    }
                }
            }
            // This reads the article's stored author fields, not the form's author properties, so
            // after each refresh the underline reflects what was last loaded or saved.
            if ((this.Article.AuthorNickname != "") || (this.Article.AuthorEmail != "") || (this.Article.AuthorUrl != ""))
            {
                txtAuthor.Font = new Font(txtAuthor.Font.FontFamily.Name, txtAuthor.Font.Size, FontStyle.Underline);
            }
            else
            {
                txtAuthor.Font = new Font(txtAuthor.Font.FontFamily.Name, txtAuthor.Font.Size, FontStyle.Regular);
            }
            try
            {
                UpdateEditorView();
            }
            catch { }
            // If anything above UpdateEditorView throws, this line is never reached, and the font
            // and size combos stay inert until a later call completes.
            ResettingView = false;
        }

        /// <summary>
        /// True when at least one drop of the owner blog supports "PostArticle". For example, drops
        /// reporting false and true give true, and a blog with no drops gives false.
        /// </summary>
        private bool BlogPublishEnabled
        {
            get
            {
                if (this.Article == null) return false;
                Blog b = this.Article.OwnerBlog;
                for (int i = 0; i < b.Drops.Count; i++)
                {
                    if (b.Drops[i].SupportList["PostArticle"])
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Index 0 is Tab_Content and index 1 is Tab_Options. Drop settings tabs (index 2 and up)
        /// match no case, so the toolbar keeps whatever state the last tab left.
        /// </summary>
        private void UpdateEditorView()
        {
            switch (EditorTabs.SelectedIndex)
            {
                case 0: // Tab_Content
                    tbbCut.Enabled = true;
                    tbbCopy.Enabled = true;
                    tbbPaste.Enabled = true;
                    tbbDel.Enabled = true;
                    tbbBold.Enabled = true;
                    tbbItalic.Enabled = true;
                    tbbUnderline.Enabled = true;
                    // Outdent has no HTML-mode form and is disabled there. Indent stays enabled
                    // because HTML mode wraps the selection in BLOCKQUOTE.
                    tbbOutdent.Enabled = !(TextMode);
                    tbbIndent.Enabled = true;
                    tbbBulletedList.Enabled = !(TextMode);
                    tbbOrderedList.Enabled = !(TextMode);
                    tbbAlignLeft.Enabled = !(TextMode);
                    tbbAlignCenter.Enabled = !(TextMode);
                    tbbAlignRight.Enabled = !(TextMode);
                    tbbFontColor.Enabled = true;
                    tbbTable.Enabled = true;
                    tbbImage.Enabled = true;
                    tbbHyperlink.Enabled = true;
                    tbbWMP.Enabled = true;
                    cboFont.Enabled = !(TextMode);
                    cboFontSize.Enabled = !(TextMode);
                    if (TextMode)
                    {
                        // In HTML mode these buttons insert tags each time they are clicked and
                        // hold no on/off state, so they become plain push buttons.
                        tbbBold.Style = ToolBarButtonStyle.PushButton;
                        tbbItalic.Style = ToolBarButtonStyle.PushButton;
                        tbbUnderline.Style = ToolBarButtonStyle.PushButton;
                    }
                    else
                    {
                        // The selection is read once for the bold, italic and underline states.
                        // The null check covers only those three reads.
                        Galvirel.DHTMLTextBox.SelRange cb = Editor.Selection;
                        tbbBold.Style = ToolBarButtonStyle.ToggleButton;
                        tbbItalic.Style = ToolBarButtonStyle.ToggleButton;
                        tbbUnderline.Style = ToolBarButtonStyle.ToggleButton;
                        if (cb != null)
                        {
                            tbbBold.Pushed = cb.Bold;
                            tbbItalic.Pushed = cb.Italic;
                            tbbUnderline.Pushed = cb.Underline;
                        }
                        if (Editor.Selection.FontName != "" && Editor.Selection.FontName != null)
                        {
                            cboFont.Text = Editor.Selection.FontName;
                        }
                        else
                        {
                            // This text is not in the combo's item list, so SelectedIndex does not
                            // change. SetEditorFontName turns this exact string back into an empty
                            // font name.
                            cboFont.Text = "[Default Font]";
                        }
                        // MSHTML font sizes run 1 to 7, while the combo holds only 1 to 6, so
                        // index i - 1 is out of range for 7 or for an empty selection that reports
                        // 0. The throw is caught in UpdateView.
                        int i = Editor.Selection.FontSize;
                        cboFontSize.SelectedIndex = i - 1;
                    }
                    break;
                case 1: // Tab_Options
                    tbbCut.Enabled = false;
                    tbbCopy.Enabled = false;
                    tbbPaste.Enabled = false;
                    tbbDel.Enabled = false;
                    tbbBold.Enabled = false;
                    tbbItalic.Enabled = false;
                    tbbUnderline.Enabled = false;
                    tbbOutdent.Enabled = false;
                    tbbIndent.Enabled = false;
                    tbbBulletedList.Enabled = false;
                    tbbOrderedList.Enabled = false;
                    tbbAlignLeft.Enabled = false;
                    tbbAlignCenter.Enabled = false;
                    tbbAlignRight.Enabled = false;
                    tbbFontColor.Enabled = false;
                    tbbTable.Enabled = false;
                    tbbImage.Enabled = false;
                    tbbHyperlink.Enabled = false;
                    tbbWMP.Enabled = false;
                    cboFont.Enabled = false;
                    cboFontSize.Enabled = false;
                    break;
            }
        }
        #endregion
        #region "Editing"
        /// <summary>
        /// In HTML mode the selection is wrapped in the configurable tags, then reselected inside
        /// them. For example, with "&lt;STRONG&gt;" the start moves by 8 and the length stays the
        /// same. Toggling again wraps again rather than removing the tags.
        /// </summary>
        public void ToggleBold()
        {
            // The start and length are captured before the replacement, because setting
            // SelectedText moves the caret to the end of the inserted text.
            if (TextMode)
            {
                int s = txtEditor.SelectionStart;
                int l = txtEditor.SelectionLength;
                txtEditor.SelectedText =
                    BoldTagStart + txtEditor.SelectedText + BoldTagEnd;
                txtEditor.SelectionStart = s + BoldTagStart.Length;
                txtEditor.SelectionLength = l;
            }
            else
            {
                // WYSIWYG mode flips the selection's current state, so the result depends on what
                // MSHTML reports for a mixed selection.
                Editor.Selection.Bold = !(Editor.Selection.Bold);
            }
        }
        public void ToggleItalic()
        {
            if (TextMode)
            {
                // The same wrapping as ToggleBold, but with the italic tags. With "<EM>", a
                // selection starting at 10 is reselected from 14 with the same length.
                int s = txtEditor.SelectionStart;
                int l = txtEditor.SelectionLength;
                txtEditor.SelectedText =
                    ItalicTagStart + txtEditor.SelectedText + ItalicTagEnd;
                txtEditor.SelectionStart = s + ItalicTagStart.Length;
                txtEditor.SelectionLength = l;
            }
            else
            {
                Editor.Selection.Italic = !(Editor.Selection.Italic);
            }
        }
        public void ToggleUnderline()
        {
            if (TextMode)
            {
                int s = txtEditor.SelectionStart;
                int l = txtEditor.SelectionLength;
                txtEditor.SelectedText =
                    "<U>" + txtEditor.SelectedText + "</U>";
                // 3 is the length of "<U>", so the original text stays selected.
                txtEditor.SelectionStart = s + 3;
                txtEditor.SelectionLength = l;
            }
            else
            {
                Editor.Selection.Underline = !(Editor.Selection.Underline);
            }
        }
        public void Cut()
        {
            if (TextMode)
            {
                // Passing true keeps the text on the clipboard after the application exits. The
                // selection is removed only after the copy.
                System.Windows.Forms.Clipboard.SetDataObject(txtEditor.SelectedText, true);
                txtEditor.SelectedText = "";
            }
            else
            {
                Editor.Selection.Cut();
            }
        }
        public void Copy()
        {
            if (TextMode)
            {
                // Copies only the selected raw HTML text. With no selection, an empty string is
                // placed on the clipboard.
                System.Windows.Forms.Clipboard.SetDataObject(txtEditor.SelectedText, true);
            }
            else
            {
                Editor.Selection.Copy();
            }
        }
        public void Paste()
        {
            if (TextMode)
            {
                // Nothing is pasted when the clipboard holds no text, such as an image.
                object data = System.Windows.Forms.Clipboard.GetDataObject().GetData(typeof(string));
                // The text replaces the current selection, or is inserted at the caret when
                // nothing is selected.
                if (data != null)
                {
                    txtEditor.SelectedText = data.ToString();
                }
            }
            else
            {
                Editor.Selection.Paste();
            }
        }
        public void DeleteText()
        {
            if (TextMode)
            {
                // Removes the selected characters. With no selection, nothing changes.
                txtEditor.SelectedText = "";
            }
            else
            {
                Editor.Selection.Delete();
            }
        }
        public void Undo()
        {
            if (TextMode)
            {
                // HTML mode uses the text box's own undo, which is separate from the DHTML
                // editor's history. Switching modes does not carry undo steps across.
                txtEditor.Undo();
            }
            else
            {
                Editor.Undo();
            }
        }
        public void Redo()
        {
            if (TextMode)
            {
                return;
            }
            else
            {
                // Redo exists only on the DHTML editor, and a text box offers no redo, so HTML
                // mode returns without doing anything.
                Editor.Redo();
            }
        }
        public void Outdent()
        {
            if (TextMode)
            {
                MessageBox.Show("Not implemented.", "Outdent");
            }
            else
            {
                Editor.Selection.Outdent();
            }
        }
        public void Indent()
        {
            if (TextMode)
            {
                int s = txtEditor.SelectionStart;
                int l = txtEditor.SelectionLength;
                txtEditor.SelectedText =
                    "<BLOCKQUOTE>" + txtEditor.SelectedText + "</BLOCKQUOTE>";
                // 12 is the length of "<BLOCKQUOTE>".
                txtEditor.SelectionStart = s + 12;
                txtEditor.SelectionLength = l;
            }
            else
            {
                // WYSIWYG mode hands indentation to the editor selection, which decides the markup
                // it produces.
                Editor.Selection.Indent();
            }
        }
        public void ToggleBulletedList()
        {
            if (TextMode)
            {
                return;
            }
            else
            {
                // Only the WYSIWYG path inserts lists. UpdateEditorView disables both list buttons
                // in HTML mode, so toolbar clicks reach this branch only.
                Editor.Selection.InsertUnorderedList();
            }
        }
        public void ToggleOrderedList()
        {
            if (TextMode)
            {
                return;
            }
            else
            {
                Editor.Selection.InsertOrderedList();
            }
        }
        public void EditFontColor()
        {
            DialogResult dr = clrDlg.ShowDialog(this);
            // Any result other than Cancel applies the colour.
            if (dr != DialogResult.Cancel)
            {
                if (TextMode)
                {
                    int s = txtEditor.SelectionStart;
                    int l = txtEditor.SelectionLength;
                    // ToHtml gives a "#RRGGBB" string for an unnamed colour. For example, red 255,
                    // green 128, blue 0 becomes "#FF8000". For a named colour it gives the name.
                    string f = "<FONT COLOR=\"" + System.Drawing.ColorTranslator.ToHtml(clrDlg.Color) + "\">";
                    txtEditor.SelectedText =
                        f + txtEditor.SelectedText + "</FONT>";
                    // The dialog took focus away, so the text box is focused again before its
                    // selection is restored.
                    txtEditor.Focus();
                    txtEditor.SelectionStart = s + f.Length;
                    txtEditor.SelectionLength = l;
                }
                else
                {
                    Editor.Selection.ForeColor = clrDlg.Color;
                }
            }
        }
        /// <summary>
        /// Each cell gets an equal integer percent width. For example, 3 columns give 100/3 = 33%,
        /// so the row totals 99%. Zero columns divide by zero and throw. In HTML mode the inserted
        /// table is left selected.
        /// </summary>
        public void InsertTable(int cols, int rows)
        {
            // For example, 2 columns and 2 rows give two rows of two cells, each with width="50%",
            // inside a 250-pixel-wide table with a border.
            string tbl = "\r\n<table border=\"1\" width=\"250\">\r\n";
            int i;
            int j;
            int k;
            // Zero rows give an empty table element, while zero columns fail when the width is
            // computed.
            for (i = 0; i < rows; ++i)
            {
                tbl += "\t<tr>\r\n";
                for (j = 0; j < cols; ++j)
                {
                    tbl += "\t\t<td width=\"" + (100 / cols) + "%\">&nbsp;</td>\r\n";
                }
                tbl += "\t</tr>\r\n";
            }
            tbl += "</table>";
            if (TextMode)
            {
                k = txtEditor.SelectionStart;

                txtEditor.SelectedText = tbl;
                txtEditor.SelectionStart = k;
                txtEditor.SelectionLength = tbl.Length;
            }
            else
            {
                // WYSIWYG mode replaces the selected content with the table markup.
                Editor.Selection.Html = tbl;
            }
        }
        public void InsertHyperlink()
        {
            if (TextMode)
            {
                // A fresh dialog is created for each call, so no earlier URL is offered.
                UrlDialog ud = new UrlDialog();
                ud.ShowDialog(this);
                if (!(ud.Cancel))
                {
                    int s = txtEditor.SelectionStart;
                    int l = txtEditor.SelectionLength;
                    string url = "<a href=\"" + ud.Url + "\">";
                    txtEditor.SelectedText =
                        url + txtEditor.SelectedText + "</a>";
                    // The original text is reselected inside the new anchor. For example, with url
                    // "x", the opening tag is 14 characters long, so the start moves by 14.
                    txtEditor.SelectionStart = s + url.Length;
                    txtEditor.SelectionLength = l;
                }
            }
            else
            {
                // WYSIWYG mode leaves link entry to the DHTML editor's CreateLink command.
                Editor.Selection.CreateLink();
            }
        }
        public void InsertImage()
        {
            if (TextMode)
            {
                UrlDialog ud = new UrlDialog();
                ud.Text = "Select Image Source";
                ud.ShowDialog(this);
                if (!(ud.Cancel))
                {
                    string url = "<img src=\"" + ud.Url + "\">";
                    // The image tag replaces the selection, and the caret is left after the tag.
                    txtEditor.SelectedText = url;
                }
            }
            else
            {
                Editor.Selection.InsertImage();
            }
        }
        /// <summary>
        /// Builds a "currently playing" block from WMP's track data. Search queries pass through
        /// QQC, which replaces spaces with "+" and drops quotes. The block is one &lt;div&gt;.
        /// The first link's query uses the raw author with no cleaning.
        /// </summary>
        public void InsertWMP()
        {
            string wmp = "";
            wmp = "<div class=WMP>[Currently playing: ";
            // The author and album links are added only when those values are non-empty, but the
            // title link is always added.
            if (WMP.Author != "")
            {
                wmp += "<a class=\"WMPAuthor\" href=\"http://www.google.com/search?hl=en&ie=UTF-8&oe=UTF-8&q=" +
                    WMP.Author + "&client=PowerBlog2\">" + WMP.Author + "</a> - ";
            }
            if (WMP.Album != "")
            {
                // The search query is a quoted phrase, with "%22" as the encoded quote. For
                // example, author "A B" and album "C" give %22A+B%22+and+%22C%22.
                wmp += "<a class=\"WMPTitle\" href=\"http://www.google.com/search?hl=en&ie=UTF-8&oe=UTF-8&q=%22" +
                    QQC(WMP.Author) + "%22+and+%22" +
                    QQC(WMP.Album) + "%22&client=PowerBlog2\">" + WMP.Album + "</a> - ";
            }
            // The duration string is appended in parentheses after the title link, and the block
            // closes with "]</div>".
            wmp += "<a class=\"WMPTitle\" href=\"http://www.google.com/search?hl=en&ie=UTF-8&oe=UTF-8&q=%22" +
                QQC(WMP.Author) + "%22+and+%22" +
                QQC(WMP.Album) + "%22+and+%22" +
                QQC(WMP.Title) + "%22&client=PowerBlog2\">" + WMP.Title + "</a> (" + WMP.DurationString + ")]</div>";
            // The block replaces the selection in whichever editor is visible.
            if (TextMode)
            {
                this.txtEditor.SelectedText = wmp;
            }
            else
            {
                Editor.Selection.Html = wmp;
            }
        }
        private string QuickUrlQueryClean(string s)
        {
            // Only spaces and double quotes are handled. For example, 'My "Best" Song' becomes
            // 'My+Best+Song', and every other character passes through unchanged.
            s = s.Replace(" ", "+").Replace("\"", "");
            return s;
        }
        private string QQC(string s)
        {
            // Short alias used by InsertWMP to keep the query building compact.
            return QuickUrlQueryClean(s);
        }
        public void AlignLeft()
        {
            // Alignment has no HTML-mode form, and the buttons are disabled there, so nothing
            // happens in HTML mode.
            if (!TextMode)
            {
                Editor.Selection.JustifyLeft();
            }
        }
        public void AlignRight()
        {
            if (!TextMode)
            {
                Editor.Selection.JustifyRight();
            }
        }
        public void AlignCenter()
        {
            if (!TextMode)
            {
                Editor.Selection.JustifyCenter();
            }
        }
        /// <summary>
        /// The lookup table is rebuilt on every click. The tag strings must match the Tag values
        /// set on the buttons in InitializeComponent.
        /// </summary>
        private void EditToolbar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Tags are mapped to case numbers. A tag that is not in the table is ignored, while a
            // button with no Tag throws NullReferenceException, which the catch reports as an
            // error.
            Hashtable i = new Hashtable(38, .5F);
            i.Add("Bold", 0);
            i.Add("Italic", 1);
            i.Add("Underline", 2);
            i.Add("Cut", 3);
            i.Add("Copy", 4);
            i.Add("Paste", 5);
            i.Add("DeleteText", 6);
            i.Add("AlignLeft", 7);
            i.Add("AlignCenter", 8);
            i.Add("AlignRight", 9);
            i.Add("Outdent", 10);
            i.Add("Indent", 11);
            i.Add("BulletedList", 12);
            i.Add("OrderedList", 13);
            i.Add("FontColor", 14);
            i.Add("Table", 15);
            i.Add("Hyperlink", 16);
            i.Add("Image", 17);
            i.Add("WMP", 18);
            try
            {
                string CurrButtonName = e.Button.Tag.ToString();
                object buttonIndex = i[CurrButtonName];
                if (buttonIndex != null)
                {
                    // The stored values are boxed ints, so the cast is safe for every entry in the
                    // table.
                    switch ((int)buttonIndex)
                    {
                        case 0: // Bold
                            ToggleBold();
                            break;
                        case 1: // Italic
                            ToggleItalic();
                            break;
                        case 2: // Underline
                            ToggleUnderline();
                            break;
                        case 3: // Cut
                            Cut();
                            break;
                        case 4: // Copy
                            Copy();
                            break;
                        case 5: // Paste
                            Paste();
                            break;
                        case 6: // DeleteText
                            DeleteText();
                            break;
                        case 7: // AlignLeft
                            AlignLeft();
                            break;
                        case 8: // AlignCenter
                            AlignCenter();
                            break;
                        case 9: // AlignRight
                            AlignRight();
                            break;
                        case 10: // Outdent
                            Outdent();
                            break;
                        case 11: // Indent
                            Indent();
                            break;
                        case 12: // BulletedList
                            ToggleBulletedList();
                            break;
                        case 13: // OrderedList
                            ToggleOrderedList();
                            break;
                        case 14: // FontColor
                            EditFontColor();
                            break;
                        case 15: // Table
                            // The picker is placed just below the Table button in screen
                            // coordinates. DoEvents is pumped until the picker hides itself, which
                            // acts as a modal wait without ShowDialog. Thread.Sleep(0) yields the
                            // time slice between pumps. Re-entrant clicks can fire during this
                            // loop.
                            Galvirel.Controls.TablePicker tp = new Galvirel.Controls.TablePicker();
                            tp.Location = this.PointToScreen(new Point(0, 0));
                            tp.Left += this.EditToolbar.Left;
                            tp.Top += this.EditToolbar.Top;
                            tp.Left += tbbTable.Rectangle.Left;
                            tp.Top += tbbTable.Rectangle.Top;
                            tp.Top += EditToolbar.ButtonSize.Height;
                            tp.Show();
                            while (tp.Visible)
                            {
                                Application.DoEvents();
                                Thread.Sleep(0);
                            }
                            if (!tp.Cancel)
                            {
                                InsertTable(tp.SelectedColumns, tp.SelectedRows);
                            }
                            break;
                        case 16: // Hyperlink
                            InsertHyperlink();
                            break;
                        case 17: // Image
                            InsertImage();
                            break;
                        case 18: // WMP
                            InsertWMP();
                            break;
                        default:
                            // ignore
                            break;
                    }
                }
                // Runs after every recognised or unrecognised tag, so pushed states and font
                // combos follow the command's effect on the selection.
                UpdateView();
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                MessageBox.Show(this, "An error occurred: " + msg, "Critical Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        #region "Menu Methods"

        private void cmdAuthor_MouseLeave(System.Object sender, System.EventArgs e)
        {
            // Leaving the button clears the press flag, so the next timer tick can hide it again.
            bCmdAuthorMouseDown = false;
            cmdAuthor.Hide();
            cmdAuthorTimer.Enabled = false;
        }
        private void lblAuthor_MouseEnter(System.Object sender, System.EventArgs e)
        {
            // cmdAuthor is 50 by 20 pixels at (1, 2) and covers the 56-pixel-wide Author label, so
            // hovering the label swaps in a clickable button.
            cmdAuthor.Show();
            cmdAuthorTimer.Enabled = true;
        }
        /// <summary>
        /// Restarting the timer delays the auto-hide of the Author button while the mouse keeps
        /// moving over it.
        /// </summary>
        private void cmdAuthor_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            cmdAuthorTimer.Enabled = false;
            cmdAuthorTimer.Enabled = true;
        }

        /// <summary>
        /// Set on mouse down so the timer does not hide the button during a press. It is cleared
        /// only when the mouse leaves the button.
        /// </summary>
        private bool bCmdAuthorMouseDown = false;
        private void cmdAuthorTimer_Tick(System.Object sender, System.EventArgs e)
        {
            // The timer keeps running after a tick, so the button is hidden again at each tick
            // once the mouse has stopped moving over it.
            if (!bCmdAuthorMouseDown)
            {
                cmdAuthor.Hide();
            }
        }

        private void cmdAuthor_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            bCmdAuthorMouseDown = true;
        }

        private void ConfigMenu()
        {

            // The menu is built from the embedded XML's "/menu" node and loaded into EditorMenu's
            // commands, using Images16 for icons.
            XmlDocument doc = (XmlDocument)(App.GetEmbeddedResource("Resources/ArticleEditorMenu.xml"));
            Galvirel.Applications.Util.Menuing.MagicMenuLoader.LoadMenu(this, Images16, EditorMenu.MenuCommands, doc.SelectSingleNode("/menu"));
        }
        /// <summary>
        /// Looks for a menu command by exact text first, then with mnemonic markers removed.
        /// "&amp;&amp;" is protected as "*_", single "&amp;" characters are dropped, and "*_" is
        /// then turned back into a literal "&amp;". For example, "Post &amp;&amp;&amp; Close"
        /// becomes "Post &amp; Close".
        /// </summary>
        private Crownwood.Magic.Menus.MenuCommand MenuCmdByName(Crownwood.Magic.Menus.MenuCommand ParentCommand, string name)
        {
            Crownwood.Magic.Collections.MenuCommandCollection MC = null;
            // A null parent means the search runs over the top-level menu bar. Otherwise it runs
            // over that command's children only, not deeper levels.
            if (ParentCommand == null)
            {
                MC = EditorMenu.MenuCommands;
            }
            else
            {
                MC = ParentCommand.MenuCommands;
            }
            Crownwood.Magic.Menus.MenuCommand r = null;
            for (int i = 0; i < MC.Count; i++)
            {
                if (MC[i].Text == name)
                {
                    r = MC[i];
                    break;
                }
            }
            if (r == null)
            {
                for (int i = 0; i < MC.Count; i++)
                {
                    if (MC[i].Text.Replace("&&", "*_").Replace("&", "").Replace("*_", "&") == name)
                    {
                        r = MC[i];
                        break;
                    }
                }
            }
            return r;
        }

        public void EditorMenuFilePost__Close_Click(object sender, EventArgs e)
        {
            // Menu entry for post and close. It takes the same path as the toolbar button.
            PostAndClose();
        }
        public void EditorMenuFilePost_Click(object sender, EventArgs e)
        {
            // Passing true saves before posting, and the returned result is not used here.
            Post(true);
        }


        public void EditorMenuFileSave_Click(object sender, EventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Filter index 1 writes the raw article XML. Other choices write a plain HTML page,
        /// replaced by the default drop's "article" or "ArticlePage" template output when one
        /// exists. If the template fails, the plain page is used. CreateText is opened before the
        /// switch, so the file exists even if building the text throws.
        /// </summary>
        public void EditorMenuFileExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            // With AddExtension off, the file name is used exactly as typed, so no .ba or .htm
            // suffix is added.
            sfd.AddExtension = false;
            sfd.CheckFileExists = false;
            sfd.CheckPathExists = true;
            sfd.Filter = "Article files (*.ba)|*.ba|HTML files (*.htm, *.html)|*.htm;*.html|All files (*.*)|*.*";
            // The dialog starts in the blog's source folder only when that file exists.
            if (File.Exists(this.Article.OwnerBlog.SourceFile))
            {
                sfd.InitialDirectory = Galvirel.MiscUtil.GetFileDir(this.Article.OwnerBlog.SourceFile);
            }
            if (sfd.ShowDialog(this) != DialogResult.Cancel)
            {
                string fn = sfd.FileName;
                // CreateText replaces any existing file with the same name.
                StreamWriter sw = File.CreateText(fn);
                string sText = this.Article.Body;
                // FilterIndex is 1-based, so 1 is the "*.ba" entry and both other filters take the
                // HTML path.
                switch (sfd.FilterIndex)
                {
                    case 1:
                        sText = this.Article.ArticleNode.OuterXml;
                        break;
                    default:
                        // Find out what drop would be used and how
                        sText = "<html>\r\n<head>\r\n\t<title>" + this.Article.Title +
                            "</title>\r\n\t<base href=\"" + Galvirel.MiscUtil.GetFileDir(this.Article.Url) +
                            "\">\r\n</head>\r\n<body>" + this.Article.Body + "</body>\r\n</html>";
                        if (this.Article.OwnerBlog.DefaultDrop != null)
                        {
                            Drop drop = this.Article.OwnerBlog.DefaultDrop;
                            Template tArticle = null;
                            // "article" is preferred. "ArticlePage" is used only when the drop has
                            // no "article" template.
                            if (drop.Templates["article"] != null)
                            {
                                tArticle = drop.Templates["article"];
                            }
                            else if (drop.Templates["ArticlePage"] != null)
                            {
                                tArticle = drop.Templates["ArticlePage"];
                            }
                            if (tArticle != null)
                            {
                                try
                                {
                                    sText = tArticle.ExecTemplate(null, this.Article.OwnerBlog, drop, this.Article, Template.TemplateContext.ArticlePage, null,
                                        Drop.PublishMode.Export);
                                }
                                catch { }
                            }
                        }
                        break;
                }
                sw.Write(sText);
                // Closing the writer flushes the text to disk.
                sw.Close();
            }
        }
        public void EditorMenuFileClose_Click(object sender, EventArgs e)
        {
            // Close runs ArticleEditor_Closing, which may prompt to save and can cancel.
            this.Close();
        }
        public void EditorMenuEditCut_Click(object sender, EventArgs e)
        {
            Cut();
        }
        public void EditorMenuEditCopy_Click(object sender, EventArgs e)
        {
            Copy();
        }
        public void EditorMenuEditPaste_Click(object sender, EventArgs e)
        {
            Paste();
        }
        public void EditorMenuEditDelete_Click(object sender, EventArgs e)
        {
            DeleteText();
        }
        public void EditorMenuEditUndo_Click(object sender, EventArgs e)
        {
            Undo();
        }
        public void EditorMenuEditRedo_Click(object sender, EventArgs e)
        {
            Redo();
        }
        public void EditorMenuHelpContents_Click(object sender, EventArgs e)
        {
            // Opens the help contents address in an external browser, not inside this form.
            App.OpenExternalBrowser(App.Help.ContentsUrl);
        }
        public void EditorMenuHelpSearch_Click(object sender, EventArgs e)
        {
            App.OpenExternalBrowser(App.Help.SearchUrl);
        }
        private void ResetEditorFont()
        {
            // Set the appropriate styles
            Editor.BodyStyleCssText = "font-face:" + this.Font.FontFamily.Name + ";font-size:" + this.Font.SizeInPoints.ToString() + "pt;";
        }
        /// <summary>
        /// txtUrl_Resize is called by hand so the hint label matches the URL box width before the
        /// first resize.
        /// </summary>
        private void ArticleEditor_Load(object sender, System.EventArgs e)
        {
            try
            {
                // The mode tabs switch to flat buttons here, at load time, instead of the Buttons
                // appearance set in the designer.
                EditorModeTabs.Appearance = TabAppearance.FlatButtons;
                txtUrl_Resize(null, null);
                // The menu and editor font are set up at load time, after the constructor and any
                // Article assignment.
                this.ConfigMenu();
                this.ResetEditorFont();
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                MessageBox.Show(this, msg, "Critical Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// With a main form, posting is handed to it and this window is only hidden. The
        /// post-and-close argument is always true there, so App.AutoSaveBlogs affects only the
        /// standalone path.
        /// </summary>
        public void PostAndClose()
        {
            bool bSaveFirst = App.AutoSaveBlogs;
            if (App.fMainForm != null)
            {
                // The window is hidden before the main form starts posting, so it leaves the
                // screen at once.
                this.Hide();
                App.fMainForm.PostAndCloseEditor(this, this.Article, true);
            }
            else
            {
                // In standalone mode the window closes only when Post reports success, so a failed
                // post leaves it open.
                if (this.Post(bSaveFirst))
                {
                    this.Close();
                }
            }
        }
        /// <summary>
        /// Returns false only when the save fails or a standalone post fails. With a main form, the
        /// post result is not awaited, so this returns true.
        /// </summary>
        public bool Post(bool bSaveFirst)
        {
            if (bSaveFirst)
            {
                // A failed save stops the post, so unsaved control values are never posted.
                if (!(this.Save()))
                {
                    return false;
                }
            }
            if (App.fMainForm != null)
            {
                App.fMainForm.PostArticle(this.Article, true);
            }
            else
            {
                // The standalone path posts synchronously and returns that post's success flag.
                return (this.Article.Post(true).PostSuccess);
            }
            return true;
        }

        /// <summary>
        /// LockId is set after copying so that the id derived from the title is frozen from the
        /// first save onward. The "new" attribute is removed even when the save failed.
        /// </summary>
        public bool Save()
        {
            // Controls are copied onto the article before the blog is saved, so the file holds
            // what is on screen.
            this.UpdateToArticle();
            this.Article.LockId = true;
            bool ret = this.Article.OwnerBlog.Save();
            // Brings this window back to the front after the blog save.
            this.Activate();
            if (ret)
            {
                // Only a successful save clears Dirty, so a failed save leaves the star in the
                // caption.
                this.Dirty = false;
            }
            if (this.Article.ArticleNode.Attributes["new"] != null)
            {
                this.Article.ArticleNode.Attributes.Remove(this.Article.ArticleNode.Attributes["new"]);
            }
            return ret;
        }

        public void Browse()
        {
            // Uses the stored article URL, not the text in txtUrl.
            App.OpenExternalBrowser(this.Article.Url);
        }

        /// <summary>
        /// External handlers get the first chance, and setting Handled skips the built-in flow. The
        /// "remove from web" prompt appears only if some drop reference has a non-empty
        /// publishDate.
        /// </summary>
        public void DeleteArticle()
        {
            Article.ArticleEventArgs ea = new Article.ArticleEventArgs(this.Article, false);
            if (requestDeleteArticleHandler != null)
            {
                // Every subscriber runs in order and shares the same event args, so any one of
                // them can set Handled.
                requestDeleteArticleHandler(this, ea);
            }
            if (!(ea.Handled))
            {
                DialogResult dr = MessageBox.Show(this,
                    "Are you sure you want to delete this article?", "Delete article?", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (dr == DialogResult.Cancel)
                {
                    return;
                }
                bool bRemove = false;
                if (this.Article.DropReferences.Count > 0)
                {
                    // The scan stops at the first drop reference with a non-empty publishDate. One
                    // such reference is enough to ask about removal from the web.
                    for (int i = 0; i < this.Article.DropReferences.Count; i++)
                    {
                        if (this.Article.DropReferences[i].Settings["publishDate"] != "")
                        {
                            bRemove = true;
                            break;
                        }
                    }
                }
                if (bRemove)
                {
                    DialogResult dr1 = MessageBox.Show(this,
                        "Remove this article from the web as well?", "Remove from web?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
                    if (dr1 == DialogResult.Cancel)
                    {
                        return;
                    }
                    if (dr1 == DialogResult.No)
                    {
                        bRemove = false;
                    }
                }
                if (bRemove)
                {
                    // Yes takes the remote removal path on the owner blog.
                    this.Article.OwnerBlog.RemoveRemotePost(this.Article, true, true);
                }
                else
                {
                    // No, or an article that was never published, only removes the article from
                    // the blog locally.
                    this.Article.OwnerBlog.RemoveArticle(this.Article);
                }
                // Closing runs ArticleEditor_Closing and ArticleEditor_Closed, which detaches this
                // form from the article and the collection.
                this.Close();
            }
        }
        private void MainToolbar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Cases match the Tag strings of the five main toolbar buttons. A tag that matches no
            // case does nothing, and the return values of Post and Save are ignored here.
            switch (e.Button.Tag.ToString())
            {
                case "PostClose":
                    this.PostAndClose();
                    break;
                case "Post":
                    this.Post(true);
                    break;
                case "Save":
                    this.Save();
                    break;
                case "Browse":
                    this.Browse();
                    break;
                case "Delete":
                    this.DeleteArticle();
                    break;
            }
        }

        /// <summary>
        /// Copies every control back onto the article. The body is taken from whichever editor is
        /// visible. ModifyDate is stamped only for articles that were already published. Unless
        /// LockId is set, the Id is regenerated from the title, so renaming an unsaved article
        /// changes its id. Each drop tab's save script then runs. A drop tab without a settings
        /// browser would leave br null and throw, which the catch shows as a message.
        /// </summary>
        public void UpdateToArticle()
        {
            try
            {
                this.Article.Title = txtTitle.Text;
                // The author fields come from the form's properties, which the description dialog
                // updates, not from txtAuthor's text.
                this.Article.Author = this.Author;
                this.Article.AuthorEmail = this.AuthorEmail;
                this.Article.AuthorNickname = this.AuthorNickname;
                this.Article.AuthorUrl = this.AuthorUrl;
                string sBody = "";
                if (TextMode)
                {
                    sBody = txtEditor.Text;
                }
                else
                {
                    sBody = Editor.Html;
                }
                this.Article.Body = sBody;
                this.Article.Category = cboCategory.Text;
                DateTime dtCreateDate = this.dtCreateDate.Value;
                string sCreateDate = Galvirel.MiscUtil.DateToRFC822String(dtCreateDate, true);
                this.Article.CreateDateString = sCreateDate;
                this.Article.Language = cboLanguage.Text;
                // An empty PublishDateString leaves ModifyDate untouched, so unpublished articles
                // keep no modify stamp.
                if (this.Article.PublishDateString != "")
                {
                    this.Article.ModifyDateString = Galvirel.MiscUtil.GetCurrentDateString();
                }
                this.Article.Significance = cboSignificance.Text;
                // The article's Url is assigned only when the text differs.
                if (this.Article.Url != txtUrl.Text)
                {
                    this.Article.Url = txtUrl.Text;
                }
                this.Article.UseSummaryDescription = chkUseSummary.Checked;
                this.Article.Description = txtSummary.Text;
                if (!this.Article.LockId)
                {
                    this.Article.Id = Util.CreateId(this.Article.Title);
                }

                // Drop tabs are processed in tab order, each running its own browser's save script
                // against the article.
                for (int t = 2; t < EditorTabs.TabPages.Count; t++)
                {
                    Galvirel.Applications.BlogObjects.Publishing.WinForms.CustomSettingsBrowser br = null;
                    for (int i = 0; i < EditorTabs.TabPages[t].Controls.Count; i++)
                    {
                        if (EditorTabs.TabPages[t].Controls[i].GetType() == typeof(Galvirel.Applications.BlogObjects.Publishing.WinForms.CustomSettingsBrowser))
                        {
                            br = (Galvirel.Applications.BlogObjects.Publishing.WinForms.CustomSettingsBrowser)EditorTabs.TabPages[t].Controls[i];
                            break;
                        }
                    }
                    br.ExecScript(br.SaveScript);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\r\n\r\n" + ex.StackTrace);
            }
        }

        private void cboFont_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!ResettingView)
            {
                // The combo's text, not its index, is passed on, so "Default Font" at index 0 is
                // applied as that literal name.
                SetEditorFontName(cboFont.Text);
                UpdateView();
                // Focus returns to the WYSIWYG surface after choosing a font.
                Editor.Focus();
            }
        }
        /// <summary>
        /// In HTML mode this always wraps the selection in FONT FACE, even for "[Default Font]".
        /// Only the WYSIWYG path maps that value to an empty name.
        /// </summary>
        public void SetEditorFontName(string fontName)
        {
            // This guard also covers direct callers such as cboFont_KeyDown.
            if (!ResettingView)
            {
                if (TextMode)
                {
                    int s = txtEditor.SelectionStart;
                    int l = txtEditor.SelectionLength;
                    string f = "<FONT FACE=\"" + fontName + "\">";
                    txtEditor.SelectedText =
                        f + txtEditor.SelectedText + "</FONT>";
                    txtEditor.SelectionStart = s + f.Length;
                    txtEditor.SelectionLength = l;
                }
                else
                {
                    if (fontName != "[Default Font]")
                    {
                        Editor.Selection.FontName = fontName;
                    }
                    else
                    {
                        Editor.Selection.FontName = "";
                    }
                }
            }
        }
        /// <summary>
        /// htmlSize is the HTML font size from 1 to 7.
        /// </summary>
        public void SetEditorFontSize(int htmlSize)
        {
            if (!ResettingView)
            {
                if (TextMode)
                {
                    int s = txtEditor.SelectionStart;
                    int l = txtEditor.SelectionLength;
                    // For example, size 4 gives the 15-character tag <FONT SIZE="4">, so the start
                    // of the reselected text moves by 15.
                    string f = "<FONT SIZE=\"" + htmlSize + "\">";
                    txtEditor.SelectedText =
                        f + txtEditor.SelectedText + "</FONT>";
                    txtEditor.SelectionStart = s + f.Length;
                    txtEditor.SelectionLength = l;
                }
                else
                {
                    Editor.Selection.FontSize = htmlSize;
                    // Only the WYSIWYG path refreshes the view, because the combos are disabled in
                    // HTML mode.
                    UpdateView();
                }
            }
        }

        private void cboFont_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // A name typed into the editable combo is not picked from the list, so it raises no
            // index change, and Enter applies it.
            if (e.KeyData == Keys.Enter)
            {
                this.SetEditorFontName(cboFont.Text);
            }
        }

        private void cboFontSize_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!ResettingView)
            {
                // Items begin with their size digit, for example "4 - Medium Large" gives 4. This
                // relies on the list's fixed format and single-digit sizes.
                int size = int.Parse(cboFontSize.Text.Substring(0, 1));
                // In HTML mode this wraps the selection in a FONT SIZE tag. In WYSIWYG mode it
                // sets the selection's size.
                this.SetEditorFontSize(size);
                Editor.Focus();
            }
        }

        private void Article_SettingChanged(object sender, Galvirel.Applications.StringModifiedEventArgs e)
        {
            // Only the "id" setting matters here, and the editor key becomes the bare new id.
            if (e.Name == "id")
            {
                this.Id = e.NewValue;
                App.Log("Article \"" + this.Article.Title + "\" ID changed from " +
                    e.OldValue + " to " + e.NewValue + ".", Util.LogLevel.DEBUG);
            }
        }

        /// <summary>
        /// Unhooks article and collection events so the shared objects do not keep this form alive.
        /// The "__BlogCollection" flag is not cleared.
        /// </summary>
        private void ArticleEditor_Closed(object sender, System.EventArgs e)
        {
            try
            {
                if (baArticle != null)
                {
                    if (ehArticle_Changed != null)
                    {
                        // Detaching both handlers stops the article from raising Dirty on a closed
                        // form.
                        baArticle.Changed -= ehArticle_Changed;
                    }
                    if (ehArticle_SettingChanged != null)
                    {
                        baArticle.SettingChanged -= ehArticle_SettingChanged;
                    }
                }
                baArticle = null;
                if (BlogChangedEventHandlers["__BlogCollection"] != null)
                {
                    // A new delegate for the same method and target is equal to the one added
                    // earlier, so this removes the original subscription.
                    Blogs.CollectionChanged -= new EventHandler(Blogs_BlogCollectionChanged);
                }
                clnBlogs = null;
                if (App.fMainForm != null)
                {
                    // The main form's status is reverted only if it still shows EditingArticle, so
                    // a status set elsewhere in the meantime is kept.
                    if (App.fMainForm.CurrentStatus == MainForm.StatusType.EditingArticle)
                    {
                        App.fMainForm.RevertStatus();
                    }
                    App.fMainForm.CloseArticleEditor(this, true);
                }
            }
            catch { }
        }
        /// <summary>
        /// Extra drop tabs are removed one at a time while selected, before the form closes.
        /// Removing an unselected page could otherwise leave the tab control pointing at a disposed
        /// page.
        /// </summary>
        private void ArticleEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.Dirty)
            {
                // Yes saves and keeps the window open if the save fails. No closes without saving,
                // and Cancel keeps the window open.
                DialogResult dr = MessageBox.Show(this, "Article has changed. Save changes?", "Save changes?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
                else if (dr == DialogResult.Yes)
                {
                    if (!(this.Save()))
                    {
                        e.Cancel = true;
                    }
                }
            }
            if (e.Cancel == false)
            {
                try
                {
                    while (EditorTabs.TabPages.Count > 2)
                    {
                        try
                        {
                            // Each page is selected and then removed. The inner catch lets the
                            // loop try again on a page that failed to go.
                            EditorTabs.SelectedTab = EditorTabs.TabPages[EditorTabs.TabPages.Count - 1];
                            this.EditorTabs.TabPages.Remove(EditorTabs.SelectedTab);
                        }
                        catch { }
                    }
                    // After the loop, Content is selected so the tab control ends on a fixed page.
                    EditorTabs.SelectedTab = EditorTabs.TabPages[0];
                }
                catch { }
            }
        }

        /// <summary>
        /// Editor.Text is the rendered plain text, which exists only in WYSIWYG mode. In HTML mode
        /// the editor is switched over briefly, then back. The raw text and selection are saved and
        /// restored, so the round trip through MSHTML does not rewrite what the user typed.
        /// </summary>
        private void cmdCopySummaryText_Click(object sender, System.EventArgs e)
        {
            bool bTextModeBefore = this.TextMode;
            string sHTML = "";
            int s = 0, l = 0;
            if (bTextModeBefore)
            {
                sHTML = this.txtEditor.Text;
                s = txtEditor.SelectionStart;
                l = txtEditor.SelectionLength;
                // Switching off HTML mode pushes the raw text into the DHTML editor, so its plain
                // text reflects the latest markup.
                this.TextMode = false;
            }
            txtSummary.Text = this.Editor.Text;
            if (bTextModeBefore)
            {
                this.TextMode = true;
                // The saved raw text replaces the round-tripped markup, and the original selection
                // is restored.
                this.txtEditor.Text = sHTML;
                txtEditor.SelectionStart = s;
                txtEditor.SelectionLength = l;
            }
        }

        private void ArticleEditor_Activated(object sender, System.EventArgs e)
        {
            if (App.fMainForm != null)
            {
                if (App.fMainForm.CurrentStatus != MainForm.StatusType.EditingArticle)
                {
                    // Activating the editor marks the main form as editing an article, and
                    // RevertStatus undoes that when the form closes.
                    App.fMainForm.CurrentStatus = MainForm.StatusType.EditingArticle;
                }
            }
            UpdateView();
        }

        private void Editor_HtmlSelectionChange(mshtml.HTMLDocument document, mshtml.IHTMLEventObj e)
        {
            // Selection, focus and select-start events all refresh the toolbar to match the
            // cursor.
            UpdateView();
        }

        private void Editor_HtmlMouseUp(mshtml.HTMLDocument document, mshtml.IHTMLEventObj e)
        {
            UpdateView();
        }

        private void Editor_HtmlChanged(mshtml.HTMLDocument document, mshtml.IHTMLEventObj e)
        {
            // Any HTML change marks the form dirty without comparing against the stored body.
            Dirty = true;
            UpdateView();
        }

        public bool ShowArticleDescriptionDialog()
        {
            DescriptionDialog dd = new DescriptionDialog();
            dd.Text = "Article Description";
            dd.Value_Name = txtTitle.Text;
            dd.Value_Description = txtSummary.Text;
            dd.BrowseUrl = txtUrl.Text;
            dd.Author = this.Author;
            dd.AuthorEmail = this.AuthorEmail;
            dd.AuthorNickname = this.AuthorNickname;
            dd.AuthorUrl = this.AuthorUrl;
            // Either the dialog result or its own Cancel flag aborts, and nothing is copied back.
            if ((dd.ShowDialog(this) == DialogResult.Cancel) || (dd.Cancel))
            {
                return false;
            }
            // Each value is written only when it differs. Unchanged author values therefore do not
            // re-run ResetAuthor, and an unchanged summary does not raise TextChanged.
            if (txtTitle.Text != dd.Value_Name)
            {
                txtTitle.Text = dd.Value_Name;
            }
            if (txtSummary.Text != dd.Value_Description)
            {
                // Setting the summary raises TextChanged, which marks Dirty only while the summary
                // checkbox is checked.
                txtSummary.Text = dd.Value_Description;
            }
            if (txtUrl.Text != dd.BrowseUrl)
            {
                txtUrl.Text = dd.BrowseUrl;
            }
            if (this.Author != dd.Author)
            {
                this.Author = dd.Author;
            }
            if (this.AuthorEmail != dd.AuthorEmail)
            {
                this.AuthorEmail = dd.AuthorEmail;
            }
            if (this.AuthorNickname != dd.AuthorNickname)
            {
                this.AuthorNickname = dd.AuthorNickname;
            }
            if (this.AuthorUrl != dd.AuthorUrl)
            {
                this.AuthorUrl = dd.AuthorUrl;
            }
            return true;
        }

        private void txtUrl_Resize(object sender, System.EventArgs e)
        {
            // The hint stays 5 pixels narrower than the URL box. For example, a box 351 pixels
            // wide gives a label 346 pixels wide.
            lblUrlInfo.Width = txtUrl.Width - 5;
        }

        private void lblUrlInfo_MouseEnter(object sender, System.EventArgs e)
        {
            // The hint hides as soon as the mouse reaches it, uncovering the box, and it comes
            // back only on the next ResetArticle with an empty URL.
            lblUrlInfo.Visible = false;
        }

        private void cmdAuthor_Click(object sender, System.EventArgs e)
        {
            ShowArticleDescriptionDialog();
        }

        /// <summary>
        /// A plain click with no text selected on an underlined author opens the details dialog. A
        /// drag-select is left for editing.
        /// </summary>
        private void txtAuthor_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (txtAuthor.Font.Underline && txtAuthor.SelectionLength == 0)
            {
                // Reuses the button's click handler, so the same dialog opens.
                cmdAuthor_Click(cmdAuthor, new EventArgs());
            }
        }

        private void txtAuthor_MouseEnter(object sender, System.EventArgs e)
        {
            if (txtAuthor.Font.Underline)
            {
                // The hand cursor signals the clickable underlined state, and the I-beam marks the
                // box as plain editable text.
                txtAuthor.Cursor = Cursors.Hand;
            }
            else
            {
                txtAuthor.Cursor = Cursors.IBeam;
            }
        }

        /// <summary>
        /// The title is compared with the article only when focus leaves the box. On a change this
        /// writes bDirty directly and passes the unsaved title to CheckFormText, because setting
        /// Dirty would rebuild the caption from the article's old title.
        /// </summary>
        private void txtTitle_Leave(object sender, System.EventArgs e)
        {
            if (this.Article == null) return;
            if (txtTitle.Text != this.Article.Title)
            {
                CheckFormText(txtTitle.Text);
                bDirty = true;
            }
        }

        private void Article_Changed(object sender, Galvirel.Applications.ElementModifiedEventArgs e)
        {
            // Any element change on the article marks the form dirty, even one made by another
            // window.
            Dirty = true;
        }

        /// <summary>
        /// A click into the HTML editor runs the title check, since focus moving into the MSHTML
        /// surface may not raise Leave on txtTitle.
        /// </summary>
        private void Editor_HtmlMouseDown(mshtml.HTMLDocument document, mshtml.IHTMLEventObj e)
        {
            txtTitle_Leave(txtTitle, new EventArgs());
        }

        private void cboSignificance_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Comparing with the article keeps a reload from marking the form dirty.
            if (cboSignificance.Text != this.Article.Significance)
            {
                Dirty = true;
            }
        }

        private void dtCreateDate_ValueChanged(object sender, System.EventArgs e)
        {
            // ResetArticle sets the picker from the article, so this comparison matches and Dirty
            // is not set during a load.
            if (dtCreateDate.Value != this.Article.CreateDate)
            {
                Dirty = true;
            }
        }

        private void cboCategory_Leave(object sender, System.EventArgs e)
        {
            if (this.Article == null) return;
            // The category is compared only when focus leaves the combo, so typing alone does not
            // set Dirty.
            if (cboCategory.Text != this.Article.Category)
            {
                Dirty = true;
            }
        }

        /// <summary>
        /// Cancelling either prompt restores the selection, which re-enters this handler with
        /// equal items and so does nothing.
        /// </summary>
        private void cboBlog_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cboBlog.SelectedItem != this.Article.OwnerBlog)
            {
                // OK goes on to the publish question, if any, and then to the move itself.
                DialogResult dr = MessageBox.Show(this, "Do you want to move this article to another blog?", "Move article?", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

                if (dr == DialogResult.Cancel)
                {
                    cboBlog.SelectedItem = this.Article.OwnerBlog;
                    return;
                }
                if (this.Article.Published)
                {
                    dr = MessageBox.Show(this, "Remove/unpublish article from previous web site?", "Delete article from old web?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dr == DialogResult.Cancel)
                    {
                        cboBlog.SelectedItem = this.Article.OwnerBlog;
                        return;
                    }
                    if (dr == DialogResult.Yes)
                    {
                        // The wait cursor is shown only around the remote removal.
                        this.Cursor = Cursors.WaitCursor;
                        this.Article.RemoveRemotePost(true);
                        this.Cursor = Cursors.Default;
                    }
                }
                // The ownership change happens only after all prompts pass. Answering No to the
                // removal question moves the article but leaves the old published copy.
                this.Article.ChangeOwnerBlog((Galvirel.Applications.BlogObjects.Blog)cboBlog.SelectedItem);
            }
        }

        private void cboLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Compares the combo's text with the article, so selecting the same language leaves
            // Dirty alone.
            if (cboLanguage.Text != this.Article.Language)
            {
                Dirty = true;
            }
        }

        private void txtUrl_Leave(object sender, System.EventArgs e)
        {
            if (this.Article == null) return;
            // Like the title and category, the URL is checked only when focus leaves the box.
            if (txtUrl.Text != this.Article.Url)
            {
                Dirty = true;
            }
        }

        private void chkUseSummary_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkUseSummary.Checked != this.Article.UseSummaryDescription)
            {
                Dirty = true;
            }
            // The colours follow the checkbox whether or not Dirty changed.
            ToggleDescriptionEnabled();
        }
        private void ToggleDescriptionEnabled()
        {
            // The summary box stays editable either way, and only its colours show whether the
            // summary is in use.
            if (chkUseSummary.Checked)
            {
                txtSummary.BackColor = System.Drawing.SystemColors.Window;
                txtSummary.ForeColor = System.Drawing.SystemColors.ControlText;
            }
            else
            {
                txtSummary.BackColor = System.Drawing.SystemColors.Control;
                txtSummary.ForeColor = System.Drawing.SystemColors.ControlDark;
            }
        }

        /// <summary>
        /// Text changes mark the form dirty only while the summary is in use. Unchecked edits still
        /// count once the box is checked, because chkUseSummary_CheckedChanged compares the flag.
        /// </summary>
        private void txtSummary_TextChanged(object sender, System.EventArgs e)
        {
            // While unchecked, edits change the box without marking the form dirty.
            if (chkUseSummary.Checked && txtSummary.Text != this.Article.Description)
            {
                Dirty = true;
            }
        }
    }
}
