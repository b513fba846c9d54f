/*
 * Edits a drop's templates in a working copy and writes them back to the drop only when the user
 * saves. Setting OwnerDrop copies every template into tL, a list over an in-memory XML node.
 * ItemList shows the same ids in the same order, in brackets while a template is empty. Changing
 * the selection first writes the editor, type box and source box into the template recorded in
 * prevSelected, then loads the newly selected one. The bResetting flag keeps change handlers from
 * marking the form dirty or relabelling entries while code, rather than the user, changes the
 * controls. Save copies tL back onto the drop and raises Saved; the menus insert tag text, import
 * files into tL and export the editor or tL to disk.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;

using Galvirel.Applications.BlogObjects.Publishing;
using Magic = Crownwood.Magic.Menus;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
	/// <summary>
	/// OwnerDrop must be set before the form can edit anything, because tL stays null until then.
	/// Several entry points return early on a null drop or list: AddCustomTemplate, SaveTemplates,
	/// StartNewTemplate and the selection handler.
	/// </summary>
	public class TemplateEditor : System.Windows.Forms.Form {
		private System.Windows.Forms.Panel LeftPanel;
		private System.Windows.Forms.ListBox ItemList;
		private System.Windows.Forms.Panel LeftButtonPanel;
		private System.Windows.Forms.Panel TopPanel;
		private System.Windows.Forms.Panel RightButtonPanel;
		private System.Windows.Forms.Splitter splitter1;
		/// <summary>
		/// Built in the constructor rather than in InitializeComponent, and added to EditorPanel
		/// only after the designer code has created that panel.
		/// </summary>
		private Galvirel.Controls.CodeEditor.TextEditorControl Editor;
		private System.Windows.Forms.Button cmdAddCustom;
		private System.Windows.Forms.Button cmdRemove;
		private System.Windows.Forms.Label lblFormName;
		private System.Windows.Forms.Panel FormNamePanel;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.Label lblSrc;
		private System.Windows.Forms.Button cmdBrowse;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdSave;
		private System.Windows.Forms.TextBox txtSrc;
		private System.Windows.Forms.ComboBox cboType;
		private System.Windows.Forms.Button cmdPreview;
		private System.Windows.Forms.Label lblExtResInfo;
		private Crownwood.Magic.Menus.MenuControl EditorFormMenu;
		private Crownwood.Magic.Menus.MenuCommand mnuFileImport;
		private Crownwood.Magic.Menus.MenuCommand mnuFileExport;
		private Crownwood.Magic.Menus.MenuCommand mnuFileSep;
		private Crownwood.Magic.Menus.MenuCommand mnuFileExit;
		private Crownwood.Magic.Menus.MenuCommand mnuFile;
		private Crownwood.Magic.Menus.MenuCommand mnuEdit;
		private Crownwood.Magic.Menus.MenuCommand mnuEditCut;
		private Crownwood.Magic.Menus.MenuCommand mnuEditCopy;
		private Crownwood.Magic.Menus.MenuCommand mnuEditPaste;
		private Crownwood.Magic.Menus.MenuCommand mnuEditDelete;
		private Crownwood.Magic.Menus.MenuCommand mnuHelp;
		private Crownwood.Magic.Menus.MenuCommand mnuHelpContents;
		private Crownwood.Magic.Menus.MenuCommand mnuHelpSearch;
		private Crownwood.Magic.Menus.MenuCommand mnuHelpSep;
		private Crownwood.Magic.Menus.MenuCommand mnuHelpTemplateReference;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Button cmdDownload;
		private Crownwood.Magic.Menus.MenuCommand mnuHelpDiscussion;
		private System.Windows.Forms.Panel EditorPanel;
		private Crownwood.Magic.Menus.MenuCommand mnuEditSep1;
		private Crownwood.Magic.Menus.MenuCommand mnuEditUndo;
		private Crownwood.Magic.Menus.MenuCommand mnuEditRedo;
		private Crownwood.Magic.Menus.MenuCommand mnuTags;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsGeneral;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsBlog;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsDrop;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArchive;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticle;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsGeneralWmp;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsGeneralWmpTitle;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsGeneralWmpAuthor;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsGeneralWmpAlbum;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsGeneralWmpDuration;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsBlogUrl;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsBlogId;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsBlogName;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsBlogDescription;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsBlogAuthor;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsBlogAuthorEmail;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsBlogAuthorNickname;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsBlogAuthorUrl;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsDropUrl;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsDropId;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsDropName;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsDropDescription;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsDropAuthor;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsDropAuthorNickname;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsDropAuthorEmail;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsDropAuthorUrl;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArchiveIndexRange;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArchiveCategory;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArchiveDateRange;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArchiveDateRangeShort;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArchiveDateRangeLong;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArchiveName;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArchiveUrl;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleIndex;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleTitle;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleData;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleBody;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleBodyText;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleCategory;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleAuthor;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleAuthorNickname;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleAuthorEmail;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleId;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleAuthorUrl;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleCreateDate;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleModifyDate;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticlePublishDate;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleDescription;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleLanguage;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleSignificance;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArticleUrl;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsGeneralSep1;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsGeneralConditionalBlock;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsGeneralEval;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsBlogIterator;
		private Crownwood.Magic.Menus.MenuCommand mnuTagsArchiveIterator;
		/// <summary>
		/// Container created in InitializeComponent and passed to imageList1's constructor; Dispose
		/// disposes it when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Occurs when the changes to the modified template list have been saved to the drop.
		/// </summary>
		public event EventHandler Saved;

		/// <summary>
		/// True while txtSrc has keyboard focus, so moving the mouse out of an empty, focused box
		/// doesn't bring the hint label back over it.
		/// </summary>
		private bool bSrcEnter = false;
		/// <summary>
		/// Re-entrancy guard. While it is true, the change handlers neither set Dirty, nor swap
		/// bracketed labels, nor write the editor back to a template. Code that sets it must clear
		/// it afterwards; WriteToTemplate restores whatever value it found.
		/// </summary>
		private bool bResetting = false;

		/// <summary>
		/// Working copy of the drop's templates. It is null until OwnerDrop is set, and its index
		/// order must match ItemList.Items, because RemoveSelected and CheckBrackets use one index
		/// for both.
		/// </summary>
		private Galvirel.Applications.BlogObjects.Collections.DropTemplateList tL = null;
		/// <summary>
		/// The drop being edited. Its own template list is read when OwnerDrop is set and written
		/// only by SaveTemplates.
		/// </summary>
		private Galvirel.Applications.BlogObjects.Publishing.Drop pOwnerDrop = null;

		/// <summary>
		/// Backing field for Dirty; change it through the property so the Save button follows it.
		/// </summary>
		private bool bDirty = false;
	
		/// <summary>
		/// The list entry, possibly bracketed, whose contents are currently in the editor.
		/// ItemList_SelectedIndexChanged writes the editor back to it before loading another
		/// template.
		/// </summary>
		private object prevSelected = null;

		/// <summary>
		/// Runs the designer setup first, then creates the code editor and docks it inside
		/// EditorPanel.
		/// </summary>
		public TemplateEditor() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Create TextEditorControl
			//
			Editor = new Galvirel.Controls.CodeEditor.TextEditorControl();
	
			//
			// Editor
			//
			this.Editor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Editor.BackColor = System.Drawing.SystemColors.Window;
			this.Editor.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Editor.Location = new System.Drawing.Point(180, 112);
			this.Editor.Name = "Editor";
			this.Editor.ShowLineNumbers = true;
			this.Editor.Size = new System.Drawing.Size(444, 246);
			this.Editor.TabIndex = 4;
			// The highlighting strategy is looked up by name from the factory and attached to the
			// editor's document.
			this.Editor.Document.HighlightingStrategy = Galvirel.Controls.CodeEditor.Document.HighlightingStrategyFactory.CreateHighlightingStrategy("PowerBlogTemplate");
			this.Editor.ActiveTextAreaControl.MouseUp += new MouseEventHandler(this.Editor_MouseUp);
			this.Editor.ActiveTextAreaControl.KeyPress += new KeyPressEventHandler(this.ActiveTextAreaControl_KeyPress);
			// Both the document's content change and the control's TextChanged run the same
			// handler, so one edit can call it more than once. That is harmless, because the
			// handler relabels an entry only when its brackets disagree with the content.
			this.Editor.Document.TextContentChanged += new EventHandler(this.Editor_TextChanged);
			this.Editor.TextChanged += new EventHandler(this.Editor_TextChanged);
			// Key presses also run the text handler; see Editor_KeyPress.
			this.Editor.KeyPress += new KeyPressEventHandler(this.Editor_KeyPress);


			//
			// EditorPanel
			//
			this.EditorPanel.Controls.Add(this.Editor);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Managed components are disposed only on an explicit Dispose, not when called from a
			// finalizer.
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TemplateEditor));
			this.LeftPanel = new System.Windows.Forms.Panel();
			this.ItemList = new System.Windows.Forms.ListBox();
			this.LeftButtonPanel = new System.Windows.Forms.Panel();
			this.cmdRemove = new System.Windows.Forms.Button();
			this.cmdAddCustom = new System.Windows.Forms.Button();
			this.TopPanel = new System.Windows.Forms.Panel();
			this.lblExtResInfo = new System.Windows.Forms.Label();
			this.cmdBrowse = new System.Windows.Forms.Button();
			this.txtSrc = new System.Windows.Forms.TextBox();
			this.lblSrc = new System.Windows.Forms.Label();
			this.cboType = new System.Windows.Forms.ComboBox();
			this.lblType = new System.Windows.Forms.Label();
			this.RightButtonPanel = new System.Windows.Forms.Panel();
			this.cmdDownload = new System.Windows.Forms.Button();
			this.cmdPreview = new System.Windows.Forms.Button();
			this.cmdSave = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.EditorFormMenu = new Magic.MenuControl();
			this.mnuFile = new Magic.MenuCommand();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.mnuFileImport = new Magic.MenuCommand();
			this.mnuFileExport = new Magic.MenuCommand();
			this.mnuFileSep = new Magic.MenuCommand();
			this.mnuFileExit = new Magic.MenuCommand();
			this.mnuEdit = new Magic.MenuCommand();
			this.mnuEditUndo = new Magic.MenuCommand();
			this.mnuEditRedo = new Magic.MenuCommand();
			this.mnuEditSep1 = new Magic.MenuCommand();
			this.mnuEditCut = new Magic.MenuCommand();
			this.mnuEditCopy = new Magic.MenuCommand();
			this.mnuEditPaste = new Magic.MenuCommand();
			this.mnuEditDelete = new Magic.MenuCommand();
			this.mnuTags = new Magic.MenuCommand();
			this.mnuTagsGeneral = new Magic.MenuCommand();
			this.mnuTagsGeneralConditionalBlock = new Magic.MenuCommand();
			this.mnuTagsGeneralEval = new Magic.MenuCommand();
			this.mnuTagsGeneralSep1 = new Magic.MenuCommand();
			this.mnuTagsGeneralWmp = new Magic.MenuCommand();
			this.mnuTagsGeneralWmpTitle = new Magic.MenuCommand();
			this.mnuTagsGeneralWmpAuthor = new Magic.MenuCommand();
			this.mnuTagsGeneralWmpAlbum = new Magic.MenuCommand();
			this.mnuTagsGeneralWmpDuration = new Magic.MenuCommand();
			this.mnuTagsBlog = new Magic.MenuCommand();
			this.mnuTagsBlogUrl = new Magic.MenuCommand();
			this.mnuTagsBlogId = new Magic.MenuCommand();
			this.mnuTagsBlogName = new Magic.MenuCommand();
			this.mnuTagsBlogDescription = new Magic.MenuCommand();
			this.mnuTagsBlogAuthor = new Magic.MenuCommand();
			this.mnuTagsBlogAuthorNickname = new Magic.MenuCommand();
			this.mnuTagsBlogAuthorEmail = new Magic.MenuCommand();
			this.mnuTagsBlogAuthorUrl = new Magic.MenuCommand();
			this.mnuTagsDrop = new Magic.MenuCommand();
			this.mnuTagsDropUrl = new Magic.MenuCommand();
			this.mnuTagsDropId = new Magic.MenuCommand();
			this.mnuTagsDropName = new Magic.MenuCommand();
			this.mnuTagsDropDescription = new Magic.MenuCommand();
			this.mnuTagsDropAuthor = new Magic.MenuCommand();
			this.mnuTagsDropAuthorNickname = new Magic.MenuCommand();
			this.mnuTagsDropAuthorEmail = new Magic.MenuCommand();
			this.mnuTagsDropAuthorUrl = new Magic.MenuCommand();
			this.mnuTagsArchive = new Magic.MenuCommand();
			this.mnuTagsArchiveName = new Magic.MenuCommand();
			this.mnuTagsArchiveIndexRange = new Magic.MenuCommand();
			this.mnuTagsArchiveCategory = new Magic.MenuCommand();
			this.mnuTagsArchiveDateRange = new Magic.MenuCommand();
			this.mnuTagsArchiveDateRangeShort = new Magic.MenuCommand();
			this.mnuTagsArchiveDateRangeLong = new Magic.MenuCommand();
			this.mnuTagsArchiveUrl = new Magic.MenuCommand();
			this.mnuTagsArticle = new Magic.MenuCommand();
			this.mnuTagsArticleId = new Magic.MenuCommand();
			this.mnuTagsArticleIndex = new Magic.MenuCommand();
			this.mnuTagsArticleTitle = new Magic.MenuCommand();
			this.mnuTagsArticleData = new Magic.MenuCommand();
			this.mnuTagsArticleBody = new Magic.MenuCommand();
			this.mnuTagsArticleBodyText = new Magic.MenuCommand();
			this.mnuTagsArticleCategory = new Magic.MenuCommand();
			this.mnuTagsArticleAuthor = new Magic.MenuCommand();
			this.mnuTagsArticleAuthorNickname = new Magic.MenuCommand();
			this.mnuTagsArticleAuthorEmail = new Magic.MenuCommand();
			this.mnuTagsArticleAuthorUrl = new Magic.MenuCommand();
			this.mnuTagsArticleCreateDate = new Magic.MenuCommand();
			this.mnuTagsArticleModifyDate = new Magic.MenuCommand();
			this.mnuTagsArticlePublishDate = new Magic.MenuCommand();
			this.mnuTagsArticleDescription = new Magic.MenuCommand();
			this.mnuTagsArticleLanguage = new Magic.MenuCommand();
			this.mnuTagsArticleSignificance = new Magic.MenuCommand();
			this.mnuTagsArticleUrl = new Magic.MenuCommand();
			this.mnuHelp = new Magic.MenuCommand();
			this.mnuHelpContents = new Magic.MenuCommand();
			this.mnuHelpSearch = new Magic.MenuCommand();
			this.mnuHelpSep = new Magic.MenuCommand();
			this.mnuHelpTemplateReference = new Magic.MenuCommand();
			this.mnuHelpDiscussion = new Magic.MenuCommand();
			this.FormNamePanel = new System.Windows.Forms.Panel();
			this.lblFormName = new System.Windows.Forms.Label();
			this.EditorPanel = new System.Windows.Forms.Panel();
			this.mnuTagsBlogIterator = new Magic.MenuCommand();
			this.mnuTagsArchiveIterator = new Magic.MenuCommand();
			this.LeftPanel.SuspendLayout();
			this.LeftButtonPanel.SuspendLayout();
			this.TopPanel.SuspendLayout();
			this.RightButtonPanel.SuspendLayout();
			this.FormNamePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// LeftPanel
			// 
			this.LeftPanel.Controls.Add(this.ItemList);
			this.LeftPanel.Controls.Add(this.LeftButtonPanel);
			this.LeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.LeftPanel.Location = new System.Drawing.Point(0, 56);
			this.LeftPanel.Name = "LeftPanel";
			this.LeftPanel.Size = new System.Drawing.Size(176, 358);
			this.LeftPanel.TabIndex = 0;
			// 
			// ItemList
			// 
			this.ItemList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ItemList.IntegralHeight = false;
			this.ItemList.Location = new System.Drawing.Point(0, 0);
			this.ItemList.Name = "ItemList";
			this.ItemList.Size = new System.Drawing.Size(176, 318);
			this.ItemList.TabIndex = 0;
			this.ItemList.KeyDown += new KeyEventHandler(this.ItemList_KeyDown);
			this.ItemList.MouseUp += new MouseEventHandler(this.ItemList_MouseUp);
			this.ItemList.SelectedIndexChanged += new EventHandler(this.ItemList_SelectedIndexChanged);
			// 
			// LeftButtonPanel
			// 
			this.LeftButtonPanel.Controls.Add(this.cmdRemove);
			this.LeftButtonPanel.Controls.Add(this.cmdAddCustom);
			this.LeftButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.LeftButtonPanel.Location = new System.Drawing.Point(0, 318);
			this.LeftButtonPanel.Name = "LeftButtonPanel";
			this.LeftButtonPanel.Size = new System.Drawing.Size(176, 40);
			this.LeftButtonPanel.TabIndex = 1;
			// 
			// cmdRemove
			// 
			this.cmdRemove.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.cmdRemove.FlatStyle = FlatStyle.System;
			this.cmdRemove.Location = new System.Drawing.Point(96, 8);
			this.cmdRemove.Name = "cmdRemove";
			this.cmdRemove.Size = new System.Drawing.Size(72, 24);
			this.cmdRemove.TabIndex = 1;
			this.cmdRemove.Text = "Remove";
			this.cmdRemove.Click += new EventHandler(this.cmdRemove_Click);
			this.cmdRemove.KeyDown += new KeyEventHandler(this.cmdRemove_KeyDown);
			// 
			// cmdAddCustom
			// 
			this.cmdAddCustom.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.cmdAddCustom.FlatStyle = FlatStyle.System;
			this.cmdAddCustom.Location = new System.Drawing.Point(8, 8);
			this.cmdAddCustom.Name = "cmdAddCustom";
			this.cmdAddCustom.Size = new System.Drawing.Size(80, 24);
			this.cmdAddCustom.TabIndex = 0;
			this.cmdAddCustom.Text = "Add Custom";
			this.cmdAddCustom.Click += new EventHandler(this.cmdAddCustom_Click);
			this.cmdAddCustom.KeyDown += new KeyEventHandler(this.cmdAddCustom_KeyDown);
			// 
			// TopPanel
			// 
			this.TopPanel.Controls.Add(this.lblExtResInfo);
			this.TopPanel.Controls.Add(this.cmdBrowse);
			this.TopPanel.Controls.Add(this.txtSrc);
			this.TopPanel.Controls.Add(this.lblSrc);
			this.TopPanel.Controls.Add(this.cboType);
			this.TopPanel.Controls.Add(this.lblType);
			this.TopPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.TopPanel.Location = new System.Drawing.Point(180, 56);
			this.TopPanel.Name = "TopPanel";
			this.TopPanel.Size = new System.Drawing.Size(444, 56);
			this.TopPanel.TabIndex = 1;
			// 
			// lblExtResInfo
			// 
			this.lblExtResInfo.BackColor = System.Drawing.SystemColors.Window;
			this.lblExtResInfo.ForeColor = System.Drawing.SystemColors.Control;
			this.lblExtResInfo.Location = new System.Drawing.Point(112, 32);
			this.lblExtResInfo.Name = "lblExtResInfo";
			this.lblExtResInfo.Size = new System.Drawing.Size(296, 14);
			this.lblExtResInfo.TabIndex = 5;
			this.lblExtResInfo.Text = "Optional; loads data as src=\"...\".";
			this.lblExtResInfo.MouseEnter += new EventHandler(this.lblExtResInfo_MouseEnter);
			// 
			// cmdBrowse
			// 
			this.cmdBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cmdBrowse.Location = new System.Drawing.Point(416, 28);
			this.cmdBrowse.Name = "cmdBrowse";
			this.cmdBrowse.Size = new System.Drawing.Size(24, 24);
			this.cmdBrowse.TabIndex = 4;
			this.cmdBrowse.Text = "...";
			this.cmdBrowse.Click += new EventHandler(this.cmdBrowse_Click);
			// 
			// txtSrc
			// 
			this.txtSrc.Location = new System.Drawing.Point(104, 28);
			this.txtSrc.Name = "txtSrc";
			this.txtSrc.Size = new System.Drawing.Size(312, 21);
			this.txtSrc.TabIndex = 3;
			this.txtSrc.Text = "";
			this.txtSrc.KeyDown += new KeyEventHandler(this.txtSrc_KeyDown);
			this.txtSrc.TextChanged += new EventHandler(this.txtSrc_TextChanged);
			this.txtSrc.MouseEnter += new EventHandler(this.txtSrc_MouseEnter);
			this.txtSrc.Leave += new EventHandler(this.txtSrc_Leave);
			this.txtSrc.MouseLeave += new EventHandler(this.txtSrc_MouseLeave);
			this.txtSrc.Enter += new EventHandler(this.txtSrc_Enter);
			// 
			// lblSrc
			// 
			this.lblSrc.Location = new System.Drawing.Point(8, 32);
			this.lblSrc.Name = "lblSrc";
			this.lblSrc.Size = new System.Drawing.Size(104, 16);
			this.lblSrc.TabIndex = 2;
			this.lblSrc.Text = "External Resource:";
			// 
			// cboType
			// 
			this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboType.Location = new System.Drawing.Point(104, 4);
			this.cboType.Name = "cboType";
			this.cboType.Size = new System.Drawing.Size(200, 21);
			this.cboType.TabIndex = 1;
			this.cboType.KeyDown += new KeyEventHandler(this.cboType_KeyDown);
			this.cboType.TextChanged += new EventHandler(this.cboType_TextChanged);
			this.cboType.SelectedIndexChanged += new EventHandler(this.cboType_SelectedIndexChanged);
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(8, 8);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(88, 16);
			this.lblType.TabIndex = 0;
			this.lblType.Text = "Template Type:";
			// 
			// RightButtonPanel
			// 
			this.RightButtonPanel.Controls.Add(this.cmdDownload);
			this.RightButtonPanel.Controls.Add(this.cmdPreview);
			this.RightButtonPanel.Controls.Add(this.cmdSave);
			this.RightButtonPanel.Controls.Add(this.cmdCancel);
			this.RightButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.RightButtonPanel.Location = new System.Drawing.Point(180, 374);
			this.RightButtonPanel.Name = "RightButtonPanel";
			this.RightButtonPanel.Size = new System.Drawing.Size(444, 40);
			this.RightButtonPanel.TabIndex = 2;
			// 
			// cmdDownload
			// 
			this.cmdDownload.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.cmdDownload.Enabled = false;
			this.cmdDownload.FlatStyle = FlatStyle.System;
			this.cmdDownload.Location = new System.Drawing.Point(224, 8);
			this.cmdDownload.Name = "cmdDownload";
			this.cmdDownload.Size = new System.Drawing.Size(64, 24);
			this.cmdDownload.TabIndex = 3;
			this.cmdDownload.Text = "Download";
			this.cmdDownload.Click += new EventHandler(this.cmdDownload_Click);
			// 
			// cmdPreview
			// 
			this.cmdPreview.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.cmdPreview.FlatStyle = FlatStyle.System;
			this.cmdPreview.Location = new System.Drawing.Point(152, 8);
			this.cmdPreview.Name = "cmdPreview";
			this.cmdPreview.Size = new System.Drawing.Size(64, 24);
			this.cmdPreview.TabIndex = 2;
			this.cmdPreview.Text = "Preview";
			this.cmdPreview.Click += new EventHandler(this.cmdPreview_Click);
			this.cmdPreview.KeyDown += new KeyEventHandler(this.cmdPreview_KeyDown);
			// 
			// cmdSave
			// 
			this.cmdSave.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.cmdSave.FlatStyle = FlatStyle.System;
			this.cmdSave.Location = new System.Drawing.Point(296, 8);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Size = new System.Drawing.Size(64, 24);
			this.cmdSave.TabIndex = 1;
			this.cmdSave.Text = "Save";
			this.cmdSave.Click += new EventHandler(this.cmdSave_Click);
			this.cmdSave.KeyDown += new KeyEventHandler(this.cmdSave_KeyDown);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.cmdCancel.FlatStyle = FlatStyle.System;
			this.cmdCancel.Location = new System.Drawing.Point(368, 8);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(64, 24);
			this.cmdCancel.TabIndex = 0;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
			this.cmdCancel.KeyDown += new KeyEventHandler(this.cmdCancel_KeyDown);
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.splitter1.Location = new System.Drawing.Point(176, 56);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(4, 358);
			this.splitter1.TabIndex = 3;
			this.splitter1.TabStop = false;
			// 
			// EditorFormMenu
			// 
			this.EditorFormMenu.AnimateStyle = Crownwood.Magic.Menus.Animation.System;
			this.EditorFormMenu.AnimateTime = 100;
			this.EditorFormMenu.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.EditorFormMenu.Direction = Crownwood.Magic.Common.Direction.Horizontal;
			this.EditorFormMenu.Dock = System.Windows.Forms.DockStyle.Top;
			this.EditorFormMenu.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.EditorFormMenu.HighlightTextColor = System.Drawing.SystemColors.MenuText;
			this.EditorFormMenu.Location = new System.Drawing.Point(0, 0);
			this.EditorFormMenu.MenuCommands.AddRange(new Magic.MenuCommand[] {
																				  this.mnuFile,
																				  this.mnuEdit,
																				  this.mnuTags,
																				  this.mnuHelp});
			this.EditorFormMenu.Name = "EditorFormMenu";
			this.EditorFormMenu.Size = new System.Drawing.Size(624, 25);
			this.EditorFormMenu.Style = Crownwood.Magic.Common.VisualStyle.IDE;
			this.EditorFormMenu.TabIndex = 5;
			this.EditorFormMenu.TabStop = false;
			// 
			// mnuFile
			// 
			this.mnuFile.Description = "File";
			this.mnuFile.ImageList = this.imageList1;
			this.mnuFile.MenuCommands.AddRange(new Magic.MenuCommand[] {
																		   this.mnuFileImport,
																		   this.mnuFileExport,
																		   this.mnuFileSep,
																		   this.mnuFileExit});
			this.mnuFile.Text = "&File";
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// mnuFileImport
			// 
			this.mnuFileImport.Description = "Import";
			this.mnuFileImport.ImageIndex = 8;
			this.mnuFileImport.ImageList = this.imageList1;
			this.mnuFileImport.Text = "&Import ...";
			this.mnuFileImport.Click += new EventHandler(this.mnuFileImport_Click);
			// 
			// mnuFileExport
			// 
			this.mnuFileExport.Description = "Export";
			this.mnuFileExport.ImageIndex = 7;
			this.mnuFileExport.ImageList = this.imageList1;
			this.mnuFileExport.Text = "&Export ...";
			this.mnuFileExport.Click += new EventHandler(this.mnuFileExport_Click);
			// 
			// mnuFileSep
			// 
			this.mnuFileSep.Description = "MenuItem";
			this.mnuFileSep.ImageList = this.imageList1;
			this.mnuFileSep.Text = "-";
			// 
			// mnuFileExit
			// 
			this.mnuFileExit.Description = "Exit";
			this.mnuFileExit.ImageIndex = 4;
			this.mnuFileExit.ImageList = this.imageList1;
			this.mnuFileExit.Text = "&Close";
			this.mnuFileExit.Click += new EventHandler(this.mnuFileExit_Click);
			// 
			// mnuEdit
			// 
			this.mnuEdit.Description = "Edit";
			this.mnuEdit.ImageList = this.imageList1;
			this.mnuEdit.MenuCommands.AddRange(new Magic.MenuCommand[] {
																		   this.mnuEditUndo,
																		   this.mnuEditRedo,
																		   this.mnuEditSep1,
																		   this.mnuEditCut,
																		   this.mnuEditCopy,
																		   this.mnuEditPaste,
																		   this.mnuEditDelete});
			this.mnuEdit.Text = "&Edit";
			this.mnuEdit.Click += new EventHandler(this.mnuEdit_Click);
			// 
			// mnuEditUndo
			// 
			this.mnuEditUndo.Description = "Undo";
			this.mnuEditUndo.ImageIndex = 13;
			this.mnuEditUndo.ImageList = this.imageList1;
			this.mnuEditUndo.Text = "&Undo";
			this.mnuEditUndo.Click += new EventHandler(this.mnuEditUndo_Click);
			// 
			// mnuEditRedo
			// 
			this.mnuEditRedo.Description = "Redo";
			this.mnuEditRedo.ImageIndex = 14;
			this.mnuEditRedo.ImageList = this.imageList1;
			this.mnuEditRedo.Text = "&Redo";
			this.mnuEditRedo.Click += new EventHandler(this.mnuEditRedo_Click);
			// 
			// mnuEditSep1
			// 
			this.mnuEditSep1.Description = "-";
			this.mnuEditSep1.Text = "-";
			// 
			// mnuEditCut
			// 
			this.mnuEditCut.Description = "Cut";
			this.mnuEditCut.ImageIndex = 1;
			this.mnuEditCut.ImageList = this.imageList1;
			this.mnuEditCut.Text = "Cu&t";
			this.mnuEditCut.Click += new EventHandler(this.mnuEditCut_Click);
			// 
			// mnuEditCopy
			// 
			this.mnuEditCopy.Description = "Copy";
			this.mnuEditCopy.ImageIndex = 2;
			this.mnuEditCopy.ImageList = this.imageList1;
			this.mnuEditCopy.Text = "&Copy";
			this.mnuEditCopy.Click += new EventHandler(this.mnuEditCopy_Click);
			// 
			// mnuEditPaste
			// 
			this.mnuEditPaste.Description = "Paste";
			this.mnuEditPaste.ImageIndex = 3;
			this.mnuEditPaste.ImageList = this.imageList1;
			this.mnuEditPaste.Text = "&Paste";
			this.mnuEditPaste.Click += new EventHandler(this.mnuEditPaste_Click);
			// 
			// mnuEditDelete
			// 
			this.mnuEditDelete.Description = "Delete";
			this.mnuEditDelete.ImageIndex = 0;
			this.mnuEditDelete.ImageList = this.imageList1;
			this.mnuEditDelete.Text = "&Delete";
			this.mnuEditDelete.Click += new EventHandler(this.mnuEditDelete_Click);
			// 
			// mnuTags
			// 
			this.mnuTags.Description = "Tags";
			this.mnuTags.MenuCommands.AddRange(new Magic.MenuCommand[] {
																		   this.mnuTagsGeneral,
																		   this.mnuTagsBlog,
																		   this.mnuTagsDrop,
																		   this.mnuTagsArchive,
																		   this.mnuTagsArticle});
			this.mnuTags.Text = "&Tags";
			// 
			// mnuTagsGeneral
			// 
			this.mnuTagsGeneral.Description = "General";
			this.mnuTagsGeneral.MenuCommands.AddRange(new Magic.MenuCommand[] {
																				  this.mnuTagsGeneralConditionalBlock,
																				  this.mnuTagsGeneralEval,
																				  this.mnuTagsGeneralSep1,
																				  this.mnuTagsGeneralWmp});
			this.mnuTagsGeneral.Text = "&General";
			// 
			// mnuTagsGeneralConditionalBlock
			// 
			this.mnuTagsGeneralConditionalBlock.Description = "Conditional Block";
			this.mnuTagsGeneralConditionalBlock.Text = "&Conditional Block";
			this.mnuTagsGeneralConditionalBlock.Click += new EventHandler(this.mnuTagsGeneralConditionalBlock_Click);
			// 
			// mnuTagsGeneralEval
			// 
			this.mnuTagsGeneralEval.Description = "Eval (Script)";
			this.mnuTagsGeneralEval.Text = "&Eval (Script)";
			this.mnuTagsGeneralEval.Click += new EventHandler(this.mnuTagsGeneralEval_Click);
			// 
			// mnuTagsGeneralSep1
			// 
			this.mnuTagsGeneralSep1.Description = "-";
			this.mnuTagsGeneralSep1.Text = "-";
			// 
			// mnuTagsGeneralWmp
			// 
			this.mnuTagsGeneralWmp.Description = "Windows Media Player";
			this.mnuTagsGeneralWmp.ImageIndex = 15;
			this.mnuTagsGeneralWmp.ImageList = this.imageList1;
			this.mnuTagsGeneralWmp.MenuCommands.AddRange(new Magic.MenuCommand[] {
																					 this.mnuTagsGeneralWmpTitle,
																					 this.mnuTagsGeneralWmpAuthor,
																					 this.mnuTagsGeneralWmpAlbum,
																					 this.mnuTagsGeneralWmpDuration});
			this.mnuTagsGeneralWmp.Text = "&Windows Media Player";
			// 
			// mnuTagsGeneralWmpTitle
			// 
			this.mnuTagsGeneralWmpTitle.Description = "Windows Media Player: Title";
			this.mnuTagsGeneralWmpTitle.Text = "&Title";
			this.mnuTagsGeneralWmpTitle.Click += new EventHandler(this.mnuTagsGeneralWmpTitle_Click);
			// 
			// mnuTagsGeneralWmpAuthor
			// 
			this.mnuTagsGeneralWmpAuthor.Description = "Windows Media Player: Author";
			this.mnuTagsGeneralWmpAuthor.Text = "A&uthor";
			this.mnuTagsGeneralWmpAuthor.Click += new EventHandler(this.mnuTagsGeneralWmpAuthor_Click);
			// 
			// mnuTagsGeneralWmpAlbum
			// 
			this.mnuTagsGeneralWmpAlbum.Description = "Windows Media Player: Album";
			this.mnuTagsGeneralWmpAlbum.Text = "&Album";
			this.mnuTagsGeneralWmpAlbum.Click += new EventHandler(this.mnuTagsGeneralWmpAlbum_Click);
			// 
			// mnuTagsGeneralWmpDuration
			// 
			this.mnuTagsGeneralWmpDuration.Description = "Windows Media Player: Duration";
			this.mnuTagsGeneralWmpDuration.Text = "&Duration";
			this.mnuTagsGeneralWmpDuration.Click += new EventHandler(this.mnuTagsGeneralWmpDuration_Click);
			// 
			// mnuTagsBlog
			// 
			this.mnuTagsBlog.Description = "Blog";
			this.mnuTagsBlog.ImageIndex = 16;
			this.mnuTagsBlog.ImageList = this.imageList1;
			this.mnuTagsBlog.MenuCommands.AddRange(new Magic.MenuCommand[] {
																			   this.mnuTagsBlogUrl,
																			   this.mnuTagsBlogId,
																			   this.mnuTagsBlogName,
																			   this.mnuTagsBlogDescription,
																			   this.mnuTagsBlogAuthor,
																			   this.mnuTagsBlogAuthorNickname,
																			   this.mnuTagsBlogAuthorEmail,
																			   this.mnuTagsBlogAuthorUrl,
																			   this.mnuTagsBlogIterator});
			this.mnuTagsBlog.Text = "&Blog";
			// 
			// mnuTagsBlogUrl
			// 
			this.mnuTagsBlogUrl.Description = "Blog URL";
			this.mnuTagsBlogUrl.Text = "&URL";
			this.mnuTagsBlogUrl.Click += new EventHandler(this.mnuTagsBlogUrl_Click);
			// 
			// mnuTagsBlogId
			// 
			this.mnuTagsBlogId.Description = "Blog ID";
			this.mnuTagsBlogId.Text = "&ID";
			this.mnuTagsBlogId.Click += new EventHandler(this.mnuTagsBlogId_Click);
			// 
			// mnuTagsBlogName
			// 
			this.mnuTagsBlogName.Description = "Blog Name";
			this.mnuTagsBlogName.Text = "&Name";
			this.mnuTagsBlogName.Click += new EventHandler(this.mnuTagsBlogName_Click);
			// 
			// mnuTagsBlogDescription
			// 
			this.mnuTagsBlogDescription.Description = "Blog Description";
			this.mnuTagsBlogDescription.Text = "&Description";
			this.mnuTagsBlogDescription.Click += new EventHandler(this.mnuTagsBlogDescription_Click);
			// 
			// mnuTagsBlogAuthor
			// 
			this.mnuTagsBlogAuthor.Description = "Blog Author";
			this.mnuTagsBlogAuthor.Text = "&Author";
			this.mnuTagsBlogAuthor.Click += new EventHandler(this.mnuTagsBlogAuthor_Click);
			// 
			// mnuTagsBlogAuthorNickname
			// 
			this.mnuTagsBlogAuthorNickname.Description = "Blog Author Nickname";
			this.mnuTagsBlogAuthorNickname.Text = "Author Nic&kname";
			this.mnuTagsBlogAuthorNickname.Click += new EventHandler(this.mnuTagsBlogAuthorNickname_Click);
			// 
			// mnuTagsBlogAuthorEmail
			// 
			this.mnuTagsBlogAuthorEmail.Description = "Blog Author Email";
			this.mnuTagsBlogAuthorEmail.Text = "Author &Email";
			this.mnuTagsBlogAuthorEmail.Click += new EventHandler(this.mnuTagsBlogAuthorEmail_Click);
			// 
			// mnuTagsBlogAuthorUrl
			// 
			this.mnuTagsBlogAuthorUrl.Description = "Blog Author URL";
			this.mnuTagsBlogAuthorUrl.Text = "Author UR&L";
			this.mnuTagsBlogAuthorUrl.Click += new EventHandler(this.mnuTagsBlogAuthorUrl_Click);
			// 
			// mnuTagsDrop
			// 
			this.mnuTagsDrop.Description = "Drop";
			this.mnuTagsDrop.ImageIndex = 19;
			this.mnuTagsDrop.ImageList = this.imageList1;
			this.mnuTagsDrop.MenuCommands.AddRange(new Magic.MenuCommand[] {
																			   this.mnuTagsDropUrl,
																			   this.mnuTagsDropId,
																			   this.mnuTagsDropName,
																			   this.mnuTagsDropDescription,
																			   this.mnuTagsDropAuthor,
																			   this.mnuTagsDropAuthorNickname,
																			   this.mnuTagsDropAuthorEmail,
																			   this.mnuTagsDropAuthorUrl});
			this.mnuTagsDrop.Text = "&Drop";
			// 
			// mnuTagsDropUrl
			// 
			this.mnuTagsDropUrl.Description = "Drop URL";
			this.mnuTagsDropUrl.Text = "&URL";
			this.mnuTagsDropUrl.Click += new EventHandler(this.mnuTagsDropUrl_Click);
			// 
			// mnuTagsDropId
			// 
			this.mnuTagsDropId.Description = "Drop ID";
			this.mnuTagsDropId.Text = "&ID";
			this.mnuTagsDropId.Click += new EventHandler(this.mnuTagsDropId_Click);
			// 
			// mnuTagsDropName
			// 
			this.mnuTagsDropName.Description = "Drop Name";
			this.mnuTagsDropName.Text = "&Name";
			this.mnuTagsDropName.Click += new EventHandler(this.mnuTagsDropName_Click);
			// 
			// mnuTagsDropDescription
			// 
			this.mnuTagsDropDescription.Description = "Drop Description";
			this.mnuTagsDropDescription.Text = "&Description";
			this.mnuTagsDropDescription.Click += new EventHandler(this.mnuTagsDropDescription_Click);
			// 
			// mnuTagsDropAuthor
			// 
			this.mnuTagsDropAuthor.Description = "Drop Author";
			this.mnuTagsDropAuthor.Text = "&Author";
			this.mnuTagsDropAuthor.Click += new EventHandler(this.mnuTagsDropAuthor_Click);
			// 
			// mnuTagsDropAuthorNickname
			// 
			this.mnuTagsDropAuthorNickname.Description = "Drop Author Nickname";
			this.mnuTagsDropAuthorNickname.Text = "Author Nic&kname";
			this.mnuTagsDropAuthorNickname.Click += new EventHandler(this.mnuTagsDropAuthorNickname_Click);
			// 
			// mnuTagsDropAuthorEmail
			// 
			this.mnuTagsDropAuthorEmail.Description = "Drop Author Email";
			this.mnuTagsDropAuthorEmail.Text = "Author &Email";
			this.mnuTagsDropAuthorEmail.Click += new EventHandler(this.mnuTagsDropAuthorEmail_Click);
			// 
			// mnuTagsDropAuthorUrl
			// 
			this.mnuTagsDropAuthorUrl.Description = "Drop Author URL";
			this.mnuTagsDropAuthorUrl.Text = "Author UR&L";
			this.mnuTagsDropAuthorUrl.Click += new EventHandler(this.mnuTagsDropAuthorUrl_Click);
			// 
			// mnuTagsArchive
			// 
			this.mnuTagsArchive.Description = "Archive";
			this.mnuTagsArchive.ImageIndex = 17;
			this.mnuTagsArchive.ImageList = this.imageList1;
			this.mnuTagsArchive.MenuCommands.AddRange(new Magic.MenuCommand[] {
																				  this.mnuTagsArchiveName,
																				  this.mnuTagsArchiveIndexRange,
																				  this.mnuTagsArchiveCategory,
																				  this.mnuTagsArchiveDateRange,
																				  this.mnuTagsArchiveUrl,
																				  this.mnuTagsArchiveIterator});
			this.mnuTagsArchive.Text = "Ar&chive";
			// 
			// mnuTagsArchiveName
			// 
			this.mnuTagsArchiveName.Description = "ArchiveName";
			this.mnuTagsArchiveName.Text = "&Name";
			this.mnuTagsArchiveName.Click += new EventHandler(this.mnuTagsArchiveName_Click);
			// 
			// mnuTagsArchiveIndexRange
			// 
			this.mnuTagsArchiveIndexRange.Description = "Archive Index Range";
			this.mnuTagsArchiveIndexRange.Text = "&Index Range (for Index-based archives)";
			this.mnuTagsArchiveIndexRange.Click += new EventHandler(this.mnuTagsArchiveIndexRange_Click);
			// 
			// mnuTagsArchiveCategory
			// 
			this.mnuTagsArchiveCategory.Description = "Archive Category";
			this.mnuTagsArchiveCategory.Text = "&Category (for Category-based archives)";
			this.mnuTagsArchiveCategory.Click += new EventHandler(this.mnuTagsArchiveCategory_Click);
			// 
			// mnuTagsArchiveDateRange
			// 
			this.mnuTagsArchiveDateRange.Description = "Archive Date Range";
			this.mnuTagsArchiveDateRange.MenuCommands.AddRange(new Magic.MenuCommand[] {
																							this.mnuTagsArchiveDateRangeShort,
																							this.mnuTagsArchiveDateRangeLong});
			this.mnuTagsArchiveDateRange.Text = "&Date Range";
			// 
			// mnuTagsArchiveDateRangeShort
			// 
			this.mnuTagsArchiveDateRangeShort.Description = "Archive Date Range: Short Format";
			this.mnuTagsArchiveDateRangeShort.Text = "&Short format";
			this.mnuTagsArchiveDateRangeShort.Click += new EventHandler(this.mnuTagsArchiveDateRangeShort_Click);
			// 
			// mnuTagsArchiveDateRangeLong
			// 
			this.mnuTagsArchiveDateRangeLong.Description = "Archive Date Range: Long Format";
			this.mnuTagsArchiveDateRangeLong.Text = "&Long format";
			this.mnuTagsArchiveDateRangeLong.Click += new EventHandler(this.mnuTagsArchiveDateRangeLong_Click);
			// 
			// mnuTagsArchiveUrl
			// 
			this.mnuTagsArchiveUrl.Description = "Archive URL";
			this.mnuTagsArchiveUrl.Text = "&URL";
			this.mnuTagsArchiveUrl.Click += new EventHandler(this.mnuTagsArchiveUrl_Click);
			// 
			// mnuTagsArticle
			// 
			this.mnuTagsArticle.Description = "Article";
			this.mnuTagsArticle.ImageIndex = 18;
			this.mnuTagsArticle.ImageList = this.imageList1;
			this.mnuTagsArticle.MenuCommands.AddRange(new Magic.MenuCommand[] {
																				  this.mnuTagsArticleId,
																				  this.mnuTagsArticleIndex,
																				  this.mnuTagsArticleTitle,
																				  this.mnuTagsArticleData,
																				  this.mnuTagsArticleBody,
																				  this.mnuTagsArticleBodyText,
																				  this.mnuTagsArticleCategory,
																				  this.mnuTagsArticleAuthor,
																				  this.mnuTagsArticleAuthorNickname,
																				  this.mnuTagsArticleAuthorEmail,
																				  this.mnuTagsArticleAuthorUrl,
																				  this.mnuTagsArticleCreateDate,
																				  this.mnuTagsArticleModifyDate,
																				  this.mnuTagsArticlePublishDate,
																				  this.mnuTagsArticleDescription,
																				  this.mnuTagsArticleLanguage,
																				  this.mnuTagsArticleSignificance,
																				  this.mnuTagsArticleUrl});
			this.mnuTagsArticle.Text = "&Article";
			// 
			// mnuTagsArticleId
			// 
			this.mnuTagsArticleId.Description = "Article: ID";
			this.mnuTagsArticleId.Text = "&ID";
			this.mnuTagsArticleId.Click += new EventHandler(this.mnuTagsArticleId_Click);
			// 
			// mnuTagsArticleIndex
			// 
			this.mnuTagsArticleIndex.Description = "Article: Index";
			this.mnuTagsArticleIndex.Text = "Inde&x";
			this.mnuTagsArticleIndex.Click += new EventHandler(this.mnuTagsArticleIndex_Click);
			// 
			// mnuTagsArticleTitle
			// 
			this.mnuTagsArticleTitle.Description = "Article: Title";
			this.mnuTagsArticleTitle.Text = "&Title";
			this.mnuTagsArticleTitle.Click += new EventHandler(this.mnuTagsArticleTitle_Click);
			// 
			// mnuTagsArticleData
			// 
			this.mnuTagsArticleData.Description = "Article: Data";
			this.mnuTagsArticleData.Text = "&Data";
			this.mnuTagsArticleData.Click += new EventHandler(this.mnuTagsArticleData_Click);
			// 
			// mnuTagsArticleBody
			// 
			this.mnuTagsArticleBody.Description = "Article: Body";
			this.mnuTagsArticleBody.Text = "&Body";
			this.mnuTagsArticleBody.Click += new EventHandler(this.mnuTagsArticleBody_Click);
			// 
			// mnuTagsArticleBodyText
			// 
			this.mnuTagsArticleBodyText.Description = "Article: Body Text";
			this.mnuTagsArticleBodyText.Text = "Bod&y Text";
			this.mnuTagsArticleBodyText.Click += new EventHandler(this.mnuTagsArticleBodyText_Click);
			// 
			// mnuTagsArticleCategory
			// 
			this.mnuTagsArticleCategory.Description = "Article: Category";
			this.mnuTagsArticleCategory.Text = "&Category";
			this.mnuTagsArticleCategory.Click += new EventHandler(this.mnuTagsArticleCategory_Click);
			// 
			// mnuTagsArticleAuthor
			// 
			this.mnuTagsArticleAuthor.Description = "Article: Author";
			this.mnuTagsArticleAuthor.Text = "&Author";
			this.mnuTagsArticleAuthor.Click += new EventHandler(this.mnuTagsArticleAuthor_Click);
			// 
			// mnuTagsArticleAuthorNickname
			// 
			this.mnuTagsArticleAuthorNickname.Description = "Article: Author Nickname";
			this.mnuTagsArticleAuthorNickname.Text = "Author Nic&kname";
			this.mnuTagsArticleAuthorNickname.Click += new EventHandler(this.mnuTagsArticleAuthorNickname_Click);
			// 
			// mnuTagsArticleAuthorEmail
			// 
			this.mnuTagsArticleAuthorEmail.Description = "Article: Author Email";
			this.mnuTagsArticleAuthorEmail.Text = "Author &Email";
			this.mnuTagsArticleAuthorEmail.Click += new EventHandler(this.mnuTagsArticleAuthorEmail_Click);
			// 
			// mnuTagsArticleAuthorUrl
			// 
			this.mnuTagsArticleAuthorUrl.Description = "Article: Author URL";
			this.mnuTagsArticleAuthorUrl.Text = "Author UR&L";
			this.mnuTagsArticleAuthorUrl.Click += new EventHandler(this.mnuTagsArticleAuthorUrl_Click);
			// 
			// mnuTagsArticleCreateDate
			// 
			this.mnuTagsArticleCreateDate.Description = "Article: Create Date";
			this.mnuTagsArticleCreateDate.Text = "&Create Date";
			this.mnuTagsArticleCreateDate.Click += new EventHandler(this.mnuTagsArticleCreateDate_Click);
			// 
			// mnuTagsArticleModifyDate
			// 
			this.mnuTagsArticleModifyDate.Description = "Article: Modify Date";
			this.mnuTagsArticleModifyDate.Text = "&Modify Date";
			this.mnuTagsArticleModifyDate.Click += new EventHandler(this.mnuTagsArticleModifyDate_Click);
			// 
			// mnuTagsArticlePublishDate
			// 
			this.mnuTagsArticlePublishDate.Description = "Article: Publish Date";
			this.mnuTagsArticlePublishDate.Text = "&Publish Date";
			this.mnuTagsArticlePublishDate.Click += new EventHandler(this.mnuTagsArticlePublishDate_Click);
			// 
			// mnuTagsArticleDescription
			// 
			this.mnuTagsArticleDescription.Description = "Article: Description";
			this.mnuTagsArticleDescription.Text = "&Description";
			this.mnuTagsArticleDescription.Click += new EventHandler(this.mnuTagsArticleDescription_Click);
			// 
			// mnuTagsArticleLanguage
			// 
			this.mnuTagsArticleLanguage.Description = "Article: Language";
			this.mnuTagsArticleLanguage.Text = "Lan&guage";
			this.mnuTagsArticleLanguage.Click += new EventHandler(this.mnuTagsArticleLanguage_Click);
			// 
			// mnuTagsArticleSignificance
			// 
			this.mnuTagsArticleSignificance.Description = "Article: Significance";
			this.mnuTagsArticleSignificance.Text = "&Significance";
			this.mnuTagsArticleSignificance.Click += new EventHandler(this.mnuTagsArticleSignificance_Click);
			// 
			// mnuTagsArticleUrl
			// 
			this.mnuTagsArticleUrl.Description = "ArticleUrl";
			this.mnuTagsArticleUrl.Text = "&URL";
			this.mnuTagsArticleUrl.Click += new EventHandler(this.mnuTagsArticleUrl_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Description = "Help";
			this.mnuHelp.ImageList = this.imageList1;
			this.mnuHelp.MenuCommands.AddRange(new Magic.MenuCommand[] {
																		   this.mnuHelpContents,
																		   this.mnuHelpSearch,
																		   this.mnuHelpSep,
																		   this.mnuHelpTemplateReference,
																		   this.mnuHelpDiscussion});
			this.mnuHelp.Text = "&Help";
			// 
			// mnuHelpContents
			// 
			this.mnuHelpContents.Description = "Contents";
			this.mnuHelpContents.ImageIndex = 5;
			this.mnuHelpContents.ImageList = this.imageList1;
			this.mnuHelpContents.Text = "&Contents";
			this.mnuHelpContents.Click += new EventHandler(this.mnuHelpContents_Click);
			// 
			// mnuHelpSearch
			// 
			this.mnuHelpSearch.Description = "Search for help on ...";
			this.mnuHelpSearch.ImageIndex = 6;
			this.mnuHelpSearch.ImageList = this.imageList1;
			this.mnuHelpSearch.Text = "&Search for help on ...";
			this.mnuHelpSearch.Click += new EventHandler(this.mnuHelpSearch_Click);
			// 
			// mnuHelpSep
			// 
			this.mnuHelpSep.Description = "MenuItem";
			this.mnuHelpSep.ImageList = this.imageList1;
			this.mnuHelpSep.Text = "-";
			// 
			// mnuHelpTemplateReference
			// 
			this.mnuHelpTemplateReference.Description = "Template Reference";
			this.mnuHelpTemplateReference.ImageIndex = 12;
			this.mnuHelpTemplateReference.ImageList = this.imageList1;
			this.mnuHelpTemplateReference.Text = "Template &Reference";
			this.mnuHelpTemplateReference.Click += new EventHandler(this.mnuHelpTemplateReference_Click);
			// 
			// mnuHelpDiscussion
			// 
			this.mnuHelpDiscussion.Description = "MenuItem";
			this.mnuHelpDiscussion.Image = ((System.Drawing.Image)(resources.GetObject("mnuHelpDiscussion.Image")));
			this.mnuHelpDiscussion.Text = "Discussion";
			this.mnuHelpDiscussion.Click += new EventHandler(this.mnuHelpDiscussion_Click);
			// 
			// FormNamePanel
			// 
			this.FormNamePanel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.FormNamePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.FormNamePanel.Controls.Add(this.lblFormName);
			this.FormNamePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.FormNamePanel.DockPadding.Bottom = 2;
			this.FormNamePanel.DockPadding.Left = 8;
			this.FormNamePanel.DockPadding.Right = 2;
			this.FormNamePanel.DockPadding.Top = 2;
			this.FormNamePanel.Location = new System.Drawing.Point(0, 25);
			this.FormNamePanel.Name = "FormNamePanel";
			this.FormNamePanel.Size = new System.Drawing.Size(624, 31);
			this.FormNamePanel.TabIndex = 6;
			// 
			// lblFormName
			// 
			this.lblFormName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblFormName.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblFormName.ForeColor = System.Drawing.SystemColors.Control;
			this.lblFormName.Location = new System.Drawing.Point(8, 2);
			this.lblFormName.Name = "lblFormName";
			this.lblFormName.Size = new System.Drawing.Size(612, 25);
			this.lblFormName.TabIndex = 0;
			this.lblFormName.Text = "Template Editor";
			this.lblFormName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// EditorPanel
			// 
			this.EditorPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.EditorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.EditorPanel.Location = new System.Drawing.Point(180, 112);
			this.EditorPanel.Name = "EditorPanel";
			this.EditorPanel.Size = new System.Drawing.Size(444, 262);
			this.EditorPanel.TabIndex = 7;
			// 
			// mnuTagsBlogIterator
			// 
			this.mnuTagsBlogIterator.Description = "Blog Article Iterator";
			this.mnuTagsBlogIterator.Text = "Articles Iterat&or";
			this.mnuTagsBlogIterator.Click += new EventHandler(this.mnuTagsBlogIterator_Click);
			// 
			// mnuTagsArchiveIterator
			// 
			this.mnuTagsArchiveIterator.Description = "Archive List Iterator";
			this.mnuTagsArchiveIterator.Text = "Archive Index Iterat&or";
			this.mnuTagsArchiveIterator.Click += new EventHandler(this.mnuTagsArchiveIterator_Click);
			// 
			// TemplateEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(624, 414);
			this.Controls.Add(this.EditorPanel);
			this.Controls.Add(this.TopPanel);
			this.Controls.Add(this.RightButtonPanel);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.LeftPanel);
			this.Controls.Add(this.FormNamePanel);
			this.Controls.Add(this.EditorFormMenu);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "TemplateEditor";
			this.Text = "Template Editor";
			this.KeyDown += new KeyEventHandler(this.TemplateEditor_KeyDown);
			this.Closing += new CancelEventHandler(this.TemplateEditor_Closing);
			this.Load += new EventHandler(this.TemplateEditor_Load);
			this.Activated += new EventHandler(this.TemplateEditor_Activated);
			this.Deactivate += new EventHandler(this.TemplateEditor_Deactivate);
			this.LeftPanel.ResumeLayout(false);
			this.LeftButtonPanel.ResumeLayout(false);
			this.TopPanel.ResumeLayout(false);
			this.RightButtonPanel.ResumeLayout(false);
			this.FormNamePanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#region UI Code

		/// <summary>
		/// The hint label sits over the left part of txtSrc like a placeholder. Hiding it on hover
		/// lets the click reach the text box underneath.
		/// </summary>
		private void lblExtResInfo_MouseEnter(object sender, System.EventArgs e) {
			this.lblExtResInfo.Visible = false;
		}

		/// <summary>
		/// The hint comes back only if the box is empty and does not hold focus.
		/// </summary>
		private void txtSrc_MouseLeave(object sender, System.EventArgs e) {
			if (this.txtSrc.Text.Length == 0 && !this.bSrcEnter)
				this.lblExtResInfo.Visible = true;
		}

		private void txtSrc_MouseEnter(object sender, System.EventArgs e) {
			this.lblExtResInfo.Visible = false;
		}
		
		/// <summary>
		/// Focus hides the hint and records that the box is active, so the MouseLeave handler stays
		/// quiet.
		/// </summary>
		private void txtSrc_Enter(object sender, System.EventArgs e) {
			this.lblExtResInfo.Visible = false;
			this.bSrcEnter = true;
		}

		/// <summary>
		/// On losing focus the hint is shown again for an empty box, and the source is checked.
		/// </summary>
		private void txtSrc_Leave(object sender, System.EventArgs e) {
			this.bSrcEnter = false;
			if (this.txtSrc.Text.Length == 0)
				this.lblExtResInfo.Visible = true;

			// CheckSrc fetches the text from a non-blank source and locks the editor, or unlocks
			// the editor if the source was cleared.
			this.CheckSrc();
		}

		/// <summary>
		/// Opens UrlDialog preloaded with the current source. On accept the URL is written into
		/// txtSrc, which marks the form dirty through txtSrc_TextChanged. The text is selected and
		/// focused, so leaving the box later runs CheckSrc on the new URL.
		/// </summary>
		private void cmdBrowse_Click(object sender, System.EventArgs e) {
			UrlDialog d = new UrlDialog();
			d.Url = this.txtSrc.Text;
			d.ShowDialog(this);
			if (!d.Cancel) {
				this.txtSrc.Text = d.Url;
				this.txtSrc.Focus();
				this.txtSrc.SelectionStart = 0;
				this.txtSrc.SelectionLength = this.txtSrc.Text.Length;
				this.lblExtResInfo.Visible = false;
			} 
		}

		private void TemplateEditor_Load(object sender, System.EventArgs e) {
		}

		/// <summary>
		/// Escape is routed to Cancel_Click. The per-control KeyDown handlers below do the same, so
		/// Escape closes the form from whichever control receives the key.
		/// </summary>
		private void TemplateEditor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// ESC
			if (e.KeyCode == System.Windows.Forms.Keys.Escape) {
				Cancel_Click();
			}
		}

		private void Editor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == System.Windows.Forms.Keys.Escape) {
				Cancel_Click();
			}
		}
		
		private void cboType_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == System.Windows.Forms.Keys.Escape) {
				Cancel_Click();
			}
		}
		
		private void txtSrc_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == System.Windows.Forms.Keys.Escape) {
				Cancel_Click();
			}
		}
		
		private void ItemList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == System.Windows.Forms.Keys.Escape) {
				Cancel_Click();
			}
		}		
		
		private void cmdAddCustom_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == System.Windows.Forms.Keys.Escape) {
				Cancel_Click();
			}
		}
		
		private void cmdRemove_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == System.Windows.Forms.Keys.Escape) {
				Cancel_Click();
			}
		}

		private void cmdPreview_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == System.Windows.Forms.Keys.Escape) {
				Cancel_Click();
			}
		}

		private void cmdSave_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == System.Windows.Forms.Keys.Escape) {
				Cancel_Click();
			}
		}
				
		private void cmdCancel_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == System.Windows.Forms.Keys.Escape) {
				Cancel_Click();
			}
		}

		/// <summary>
		/// Only closes the form. Any save prompt comes from TemplateEditor_Closing, which checks
		/// Dirty.
		/// </summary>
		private void Cancel_Click() {
			this.Close();
		}   				   
		
		/// <summary>
		/// The Cancel button takes the same close path as Escape, so unsaved changes still trigger
		/// the Closing prompt.
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e) {
			this.Cancel_Click();
		}

		/// <summary>
		/// bResetting is held for the whole reset so clearing the controls doesn't trigger dirty
		/// marking or write-back to a template.
		/// </summary>
		public void ClearAll() {
			this.bResetting = true;
			// Only the drop reference is dropped here; tL keeps its old list until OwnerDrop
			// assigns a new one.
			this.pOwnerDrop = null;
			this.ItemList.Items.Clear();
			this.cboType.Text = "";
			this.txtSrc.Text = "";
			this.Editor.Text = "";
			// Through the property, so the Save button is disabled as well.
			this.Dirty = false;
			// Cleared so the next selection change doesn't write editor contents into a template
			// from the previous drop.
			this.prevSelected = null;
			this.bResetting = false;
		}
		
		/// <summary>
		/// Exposes the working copy, not the drop's own list. It is null until OwnerDrop has been
		/// set, and changes made through it reach the drop only on save.
		/// </summary>
		public Galvirel.Applications.BlogObjects.Collections.DropTemplateList Templates {
			get { return this.tL; }
		}

		public Galvirel.Applications.BlogObjects.Publishing.Drop OwnerDrop {
			get {
				return this.pOwnerDrop;
			}
			// Setting the drop rebuilds the working copy: tL is a fresh list over an in-memory
			// "<templates />" node, filled with copies of the drop's templates. Edits stay off the
			// drop until SaveTemplates.
			set {
				// ClearAll ends by clearing bResetting, so the flag is raised again on the next
				// line for the rest of the rebuild.
				this.ClearAll();
				this.bResetting = true;
				this.pOwnerDrop = value;
				// A null value throws here, after ClearAll has already run.
				string[] sLangs = pOwnerDrop.SupportedTemplateLanguages;
				this.cboType.Items.Clear();
				for (int i = 0; i < sLangs.Length; i++) {
					// Every supported language becomes an item in the type box, in the order the
					// drop returns them.
					this.cboType.Items.Add(sLangs.GetValue(i));
				}
				// Selects the first supported language so the type box is never blank when
				// languages exist.
				if (this.cboType.Items.Count > 0)
					this.cboType.SelectedIndex = 0;

				// The drop's list is read only here, as the source for the copies below.
				Galvirel.Applications.BlogObjects.Collections.DropTemplateList templates = this.pOwnerDrop.Templates;
				//
				// Temporary list stuff
				//
				XmlDocument t_dom = new XmlDocument();
				// A standalone XmlDocument holds the working list, so creating and editing
				// templates in tL never touches the drop's own XML.
				t_dom.LoadXml("<templates />");
				XmlNode t_tn = t_dom.SelectSingleNode("/templates");
				this.tL = new Galvirel.Applications.BlogObjects.Collections.DropTemplateList(t_tn);

				// Each template is recreated by id in tL, and its language, remote and locked
				// flags, source file and value are copied across one by one.
				for (int i = 0; i < templates.Count; i++) {
					string id = ((Template)templates[i]).Id;
					Template newT = this.tL.Create(id);
					newT.Language = ((Template)templates[i]).Language;
					newT.Remote = ((Template)templates[i]).Remote;
					newT.Locked = ((Template)templates[i]).Locked;
					newT.SourceFile = ((Template)templates[i]).SourceFile;
					newT.Value = ((Template)templates[i]).Value;	
				}
				// Entries with an empty value are shown bracketed, matching the rule in
				// Editor_TextChanged.
				for (int i = 0; i < this.tL.Count; i++) {
					if (((Template)this.tL[i]).Value == "") {
						this.ItemList.Items.Add("[" + ((Template)this.tL[i]).Id + "]");
					} else {
						this.ItemList.Items.Add(((Template)this.tL[i]).Id);
					}
				}

				// Add Custom is enabled only when the drop's SupportList reports "CustomTemplates"
				// as supported.
				this.cmdAddCustom.Enabled = this.OwnerDrop.SupportList["CustomTemplates"];

				// Nothing is selected yet, so this updates the header label but not the window
				// text.
				this.UpdateWindowTitle();
				// Cleared only after the list and type box are filled, so filling them neither
				// marks the form dirty nor loads a template.
				this.bResetting = false;
			}
		}

		/// <summary>
		/// Names longer than 15 characters are cut to 12 plus "...", so a 20-character blog name
		/// shows as its first 12 characters followed by "..." (15 characters total).
		/// </summary>
		private void UpdateWindowTitle() {
			if (this.OwnerDrop == null)
				return;
			string blogName = this.OwnerDrop.OwnerBlog.Name;
			if (blogName.Length > 15)
				blogName = blogName.Substring(0, 12) + "...";
			string dropName = this.OwnerDrop.Name;
			if (dropName.Length > 15)
				dropName = dropName.Substring(0, 12) + "...";
			this.lblFormName.Text = blogName + " : " + dropName + " : Templates";

			// The window caption changes only while a template is selected; otherwise it keeps its
			// previous text.
			if (this.CurrentTemplate != null)
				this.Text = this.CurrentTemplate.Id + " Template";
		}
		
		/// <summary>
		/// The setter couples the flag to cmdSave.Enabled, so Save is enabled exactly while there
		/// are unsaved changes.
		/// </summary>
		public bool Dirty {
			get {
				return this.bDirty;
			}
			set {
				this.bDirty = value;
				this.cmdSave.Enabled = value;
			}
		}

		/// <summary>
		/// Keeps the list label in step with content: an item shows as "[id]" while both the editor
		/// and the external source box are empty, and as plain "id" otherwise. The replacement is
		/// inserted at the same index, the old entry removed and the index reselected under
		/// bResetting so the selection handler doesn't write back mid-swap.
		/// </summary>
		private void Editor_TextChanged(object sender, System.EventArgs e) {
			// Does nothing during programmatic resets or when no list entry is selected. Any user
			// edit to the selected template marks the form dirty.
			if (!this.bResetting && this.ItemList.SelectedItem != null) {
				this.Dirty = true;

				// This is the displayed label, so it may still carry brackets.
				string id = this.ItemList.SelectedItem.ToString();

				// For example, clearing all the text of "header" while the source box is empty
				// relabels the entry "[header]".
				if (this.Editor.TextLength == 0 && this.txtSrc.TextLength == 0) {
					// Id of at least one character is assumed; an empty list entry would make
					// Substring throw.
					if (!(id.Substring(0, 1) == "[" && id.Substring(id.Length - 1, 1) == "]")) {
						this.bResetting = true;
						string newId = "[" + id + "]";
						int i = this.ItemList.SelectedIndex;
						this.ItemList.Items.Insert(i, newId);
						// Inserting at i pushed the old entry down to i + 1, so that is the index
						// removed.
						this.ItemList.Items.RemoveAt(i + 1);
						// Reselecting under bResetting keeps ItemList_SelectedIndexChanged from
						// writing back or reloading during the swap.
						this.ItemList.SelectedIndex = i;
						this.bResetting = false;
					}
				} else {
					if (id.Substring(0, 1) == "[" && id.Substring(id.Length - 1, 1) == "]") {
						this.bResetting = true;
						// Strips one bracket from each end, so "[footer]" becomes "footer" once
						// text or a source is present.
						string newId = id.Substring(1, id.Length - 2);
						int i = this.ItemList.SelectedIndex;
						this.ItemList.Items.Insert(i, newId);
						this.ItemList.Items.RemoveAt(i + 1);
						this.ItemList.SelectedIndex = i;
						this.bResetting = false;
					}
				}
			}
		}
		
		/// <summary>
		/// List entries may carry display brackets, so the getter strips one leading "[" and
		/// trailing "]" before looking up tL. For example "[header]" resolves to tL["header"].
		/// </summary>
		public Template CurrentTemplate {
			get {
				// With no selection there is no current template.
				if (this.ItemList.SelectedItem == null)
					return null;		

				string id = this.ItemList.SelectedItem.ToString();
				if (id.Substring(0, 1) == "[" && id.Substring(id.Length - 1, 1) == "]") {
					id = id.Substring(1, id.Length - 2);
				}

				// Gives null when tL has no template with that id; the callers' null checks rely
				// on this.
				return this.tL[id];
			}
			// If a template with the same id is already listed it is only selected and the form
			// brought to front; otherwise it is appended to tL and the list, and selected.
			set {
				// A null template is rejected with an explicit exception before the list is
				// searched.
				if (value == null)
					throw new NullReferenceException();

				// Check if this is already in the ItemList
				for (int i = 0; i < this.ItemList.Items.Count; i++) {
					string tm = this.ItemList.Items[i].ToString();
					if (tm.Substring(0, 1) == "[" && tm.Substring(tm.Length - 1, 1) == "]") {
						tm = tm.Substring(1, tm.Length - 2);
					}
					// Ids are compared exactly against the label with its brackets removed.
					if (value.Id == tm) {
						// Selecting fires ItemList_SelectedIndexChanged, which saves the outgoing
						// template and loads this one.
						this.ItemList.SetSelected(i, true);
						this.Activate();
						return;
					}
				}

				// The caller's object itself is added to tL, and its label is appended to the list
				// in the same position.
				this.tL.Add(value);
				this.ItemList.Items.Add(value.Id);
				// Selecting the new last entry runs the selection handler, which writes back the
				// previous template and loads this one into the editor.
				this.ItemList.SelectedIndex = this.ItemList.Items.Count - 1; // Select newly added item
				// Re-selects by the bracketed label when the new template has neither value nor
				// source file.
				if (value.Value == "" && value.SourceFile == "") {
					this.ItemList.SelectedItem = "[" + value.Id + "]";
				}
			}
		}

		/// <summary>
		/// Flushes the editor fields into the previously selected template before loading the newly
		/// selected one. Without this step, switching items would lose edits, so the order (write
		/// old, then read new) must be kept. bResetting stays true throughout so the field
		/// assignments below don't mark the editor dirty or rebracket list entries.
		/// </summary>
		private void ItemList_SelectedIndexChanged(object sender, System.EventArgs e) {
			// Ignored while a reset is in progress or before any drop has been loaded.
			if (!this.bResetting && this.tL != null) {
				this.bResetting = true;
				// Save changes to the previously selected item
				if (this.prevSelected != null) {
					string id = prevSelected.ToString();
					if (id.Substring(0, 1) == "[" && id.Substring(id.Length - 1, 1) == "]") {
						id = id.Substring(1, id.Length - 2);
					}
					// Nothing is written back if the previous id no longer resolves in tL.
					if (this.tL[id] != null)
						this.WriteToTemplate(id);
				}

				this.bResetting = true;
				Template t = this.CurrentTemplate;
				if (t != null) {
					// The type box is set to the template's language string.
					this.cboType.SelectedItem = t.Language;
					// Enabled first, so CheckSrc keeps this text for a template with no source.
					this.Editor.Enabled = true;
					this.Editor.Text = t.Value;
					// prevSelected records the list entry (possibly bracketed) whose contents now
					// sit in the editor; the next selection change writes back to it.
					this.prevSelected = this.ItemList.SelectedItem;
          // Locked templates cannot be removed, so the Remove button follows the flag.
          this.cmdRemove.Enabled = !t.Locked;
					// Download is offered only for remote templates.
					this.cmdDownload.Enabled = t.Remote;
					this.txtSrc.Text = t.SourceFile;
					// Runs after the source box is filled. A non-blank source replaces the text
					// just loaded with the fetched content and locks the editor.
					this.CheckSrc();
				}
				// Cleared before the title update, so later user edits count again.
				this.bResetting = false;

				// The caption picks up the newly selected template's id.
				this.UpdateWindowTitle();
			}
		}
		
		/// <summary>
		/// Copies editor text, type and source box into the named template in tL. The previous
		/// bResetting value is restored afterwards so callers that already hold it keep holding it.
		/// </summary>
		private void WriteToTemplate(string id) {
			// Saves the caller's flag so that, for example, ItemList_SelectedIndexChanged still
			// holds the guard after this returns.
			bool stat = this.bResetting;
			this.bResetting = true;
			Template t = (Template)this.tL[id];
			if (t != null) {
				t.Value = this.Editor.Text;
				// The language comes from the type box text, so it is blank when no type is
				// selected.
				t.Language = this.cboType.Text;
				// The source box text is stored as typed, even when it is blank.
				t.SourceFile = this.txtSrc.Text;
			}
			this.bResetting = stat;
		}

		/// <summary>
		/// A non-blank source box loads the template text from that URL and disables the editor, so
		/// the text can't be edited. On a load failure the message is shown and the current editor
		/// text is kept. Clearing the source re-enables the editor and empties it, but only if it
		/// had been disabled.
		/// </summary>
		private void CheckSrc() {
			// Trim makes a source of only spaces count as blank.
			if (this.txtSrc.Text.Trim() != "") {
				// Starting from the current text means a failed fetch leaves the editor unchanged.
				string s = this.Editor.Text;
				try {
					// Fetches the template text from the URL in the source box; any exception is
					// caught and shown as a message.
					s = Util.StringFromURL(this.txtSrc.Text);
				} catch (Exception e) {
					System.Windows.Forms.MessageBox.Show(this, e.Message, "Error");
				}
				this.Editor.Text = s;
				// The editor is disabled even after a failed fetch, because the source box is
				// still non-blank.
				this.Editor.Enabled = false;
			} else {
				// Only a previously disabled editor is cleared. A template that never had a source
				// keeps its text, which is why the selection handler enables the editor before
				// setting Text.
				if (!this.Editor.Enabled) {
					this.Editor.Enabled = true;
					this.Editor.Text = "";
				}
			}
		}
		
		/// <summary>
		/// Copies every template in the working list tL onto the drop's own list, creating missing
		/// ids first. Templates removed from tL are deleted from the drop too. For each remote
		/// template the user is asked whether to upload. Upload errors are reported per template
		/// and do not stop the loop.
		/// </summary>
		private void SaveTemplates() {
			if (this.OwnerDrop == null || this.tL == null)
				return;
			// Walks backwards so that RemoveAt doesn't shift entries the loop has not visited yet.
			for (int i = this.OwnerDrop.Templates.Count - 1; i >= 0; i--) {
				if (this.tL[((Template)this.OwnerDrop.Templates[i]).Id] == null)
					this.OwnerDrop.Templates.RemoveAt(i);
			}
			for (int i = 0; i < this.tL.Count; i++) {
				// A null lookup means the drop lacks this id, so it is created before its fields
				// are copied.
				if (((Template)this.OwnerDrop.Templates[((Template)this.tL[i]).Id]) == null)
					this.OwnerDrop.Templates.Create(((Template)this.tL[i]).Id);
				((Template)this.OwnerDrop.Templates[((Template)this.tL[i]).Id]).Language = ((Template)this.tL[i]).Language;
				((Template)this.OwnerDrop.Templates[((Template)this.tL[i]).Id]).Remote = ((Template)this.tL[i]).Remote;
				((Template)this.OwnerDrop.Templates[((Template)this.tL[i]).Id]).Locked = ((Template)this.tL[i]).Locked;
				((Template)this.OwnerDrop.Templates[((Template)this.tL[i]).Id]).SourceFile = ((Template)this.tL[i]).SourceFile;
				((Template)this.OwnerDrop.Templates[((Template)this.tL[i]).Id]).Value = ((Template)this.tL[i]).Value;

				try {
					// The question is asked once per remote template, so saving three remote
					// templates asks three times.
					if (((Template)this.tL[i]).Remote) {
						DialogResult rst = System.Windows.Forms.MessageBox.Show(this,
							"Upload changes to remote server?", "Upload templates?",
							MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						if (rst == DialogResult.Yes) {
							// Uploads the drop's own copy, which has just been updated from tL.
							this.OwnerDrop.SetRemoteTemplate((Template)this.OwnerDrop.Templates[((Template)this.tL[i]).Id]);
						}
					}
				} catch (Exception e) {
					System.Windows.Forms.MessageBox.Show(this,
							e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}				
			}
			// Marks the owning blog dirty so it is persisted by its owner, then raises Saved.
			this.Dirty = false;
			this.OwnerDrop.OwnerBlog.Dirty = true;
			// Raised only when a handler is attached; it fires even when some uploads failed.
			if (this.Saved != null)
				this.Saved(this, new System.EventArgs());
		}
		
		/// <summary>
		/// Save button handler: flushes the editor into tL, then copies tL onto the drop.
		/// </summary>
		private void cmdSave_Click(object sender, System.EventArgs e) {
			// Called with null arguments to push the current editor contents into tL before
			// copying tL onto the drop; skipping it would save the last-selected template without
			// its latest edits.
			this.ItemList_SelectedIndexChanged(null, null);
			// Runs after the flush, so tL already holds the editor's latest text, type and source.
			this.SaveTemplates();
		}

		/// <summary>
		/// A type change only marks the form dirty; the value reaches the template in
		/// WriteToTemplate.
		/// </summary>
		private void cboType_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (!this.bResetting) {
				this.bResetting = true;
				this.Dirty = true;
				this.bResetting = false;
			}
		}

		private void cboType_TextChanged(object sender, System.EventArgs e) {
			if (!this.bResetting) {
				this.bResetting = true;
				this.Dirty = true;
				this.bResetting = false;
			}
		}

		/// <summary>
		/// Typing a source only marks the form dirty. The URL is fetched later, by CheckSrc when
		/// the box loses focus or a template is selected.
		/// </summary>
		private void txtSrc_TextChanged(object sender, System.EventArgs e) {
			if (!this.bResetting) {
				this.bResetting = true;
				this.Dirty = true;
				this.bResetting = false;
			}
		}

		/// <summary>
		/// Returns null on cancel, a blank name, or an id already in tL (matched exactly,
		/// case-sensitive). New templates start empty, so they are listed bracketed.
		/// </summary>
		public Template AddCustomTemplate() {
			if (this.OwnerDrop == null || this.tL == null)
				return null;

			// InputBox supplies the caption, message and entered value.
			InputBox i = new InputBox();
			i.Caption = "Enter Template Name";
			i.Message = "Enter the name of the new template.";
			if (i.ShowDialog() == DialogResult.Cancel)
				return null;
			// A name of only spaces is rejected, but the untrimmed value becomes the id, so " a"
			// keeps its leading space.
			if (i.Value.Trim() == "")
				return null;
			string v = i.Value;
			for (int u = 0; u < this.tL.Count; u++) {
				// The duplicate check is case-sensitive, so "Header" and "header" can both exist.
				if (((Template)this.tL[u]).Id == v) {
					System.Windows.Forms.MessageBox.Show(this, "Id already exists!", "Error",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return null;
				}
			}
			
			// Create appends to tL while the label is appended to the list, which keeps both in
			// the same order.
			Template newT = this.tL.Create(v);
			this.ItemList.Items.Add("[" + newT.Id + "]");
			// Selecting the new entry saves the previous template and loads the new empty one into
			// the editor.
			this.ItemList.SelectedIndex = this.ItemList.Items.Count - 1; // Select new item

			return newT;
		}

		private void cmdAddCustom_Click(object sender, System.EventArgs e) {
			this.AddCustomTemplate();
		}

		private void cmdRemove_Click(object sender, System.EventArgs e) {
			this.RemoveSelected();
		}

		/// <summary>
		/// Moves the selection to the next item (or the previous one, if the last item was removed)
		/// before removing, so the selection handler saves the outgoing template while it still
		/// exists. The removal itself runs under bResetting. The list index is used as the tL
		/// index, which relies on both lists staying in the same order.
		/// </summary>
		public void RemoveSelected() {
			// Needs a selection that resolves to a template in tL.
			if (this.ItemList.SelectedIndex > -1 && this.CurrentTemplate != null) {
				int b = this.ItemList.SelectedIndex;
				// The list index is used directly as the tL index. Locked templates are kept
				// without any message.
				if (((Template)this.tL[b]).Locked)
					return;
				// With three items, removing index 2 selects index 1. Removing index 0 selects
				// index 1, which becomes index 0 once the removal shifts the list.
				if (b < this.ItemList.Items.Count - 1)
					this.ItemList.SelectedIndex = b + 1;
				else if (b > 0)
					this.ItemList.SelectedIndex = b - 1;
				else
					this.ItemList.SelectedIndex = -1;
				this.bResetting = true;
				// Both lists drop the same index under the guard, so no handler reacts to the
				// removal.
				this.ItemList.Items.RemoveAt(b);
				this.tL.RemoveAt(b);
				this.bResetting = false;
			}
		}

		private void cmdDownload_Click(object sender, System.EventArgs e) {
			this.DownloadSelected();
		}

		/// <summary>
		/// Replaces the editor text and type with the remote copy; the local template only changes
		/// once the selection changes or Save is pressed.
		/// </summary>
		public void DownloadSelected() {
			// Asks before replacing the editor contents with the remote copy.
			try {
				DialogResult rst = System.Windows.Forms.MessageBox.Show(this, "Download templates from remote server?", "Download templates?",
					MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				if (rst == DialogResult.OK) {
					// If nothing is selected, the exception from CurrentTemplate.Id is caught
					// below and shown as a message.
					Template t = this.OwnerDrop.GetRemoteTemplate(this.CurrentTemplate.Id);
					// Setting the text goes through Editor_TextChanged, which marks the form
					// dirty.
					this.Editor.Text = t.Value;
					this.cboType.Text = t.Language;
				}
			} catch (Exception e) {
				System.Windows.Forms.MessageBox.Show(this,
					e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		#endregion

		#region Menu
		/// <summary>
		/// The file-exists check covers only the first selected file. The file type follows the
		/// last extension, for example "a.b.drop" imports as .drop. With several plain files each
		/// one becomes a template named after its file title; with a single plain file only the
		/// editor text is replaced. An error aborts the remaining files.
		/// </summary>
		private void mnuFileImport_Click(object sender, System.EventArgs e) {
			System.Windows.Forms.OpenFileDialog d = new System.Windows.Forms.OpenFileDialog();
			// Several files can be chosen; each is handled in turn in the loop below.
			d.Multiselect = true;
			d.Filter = "Template file (*.htt)|*.htt|" +
				"Template Collection file (*.templates)|*.templates|Blog file (*.blog)|*.blog|Drop file (*.drop)|*.drop|" +
				"HTML file (*.htm, *.html)|*.htm;*.html|All files (*.*)|*.*";

			if (d.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel) {
				return;
			}

			// Guards against an empty file name returned with an OK result.
			if (d.FileName == "") {
				return;
			}

			// Checked once before the loop; later files in the selection are opened without this
			// test.
			if (!File.Exists(d.FileName)) {
				System.Windows.Forms.MessageBox.Show(this, "File doesn't exist: " + d.FileName,
					"File not found", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			try {
				System.Xml.XmlDocument t_dom;
				for (int n = 0; n < d.FileNames.Length; n++) {
					string fn = (string)d.FileNames.GetValue(n);
					string filterExtension = "";
					// A name with no dot keeps an empty extension and falls to the default case.
					if (fn.LastIndexOf(".") > -1)
						filterExtension = fn.Substring(fn.LastIndexOf("."));

					// Extension matching is case-sensitive, so ".BLOG" is read as a plain file.
					switch (filterExtension) {
						case ".blog":
							// BLOG type
							t_dom = new XmlDocument();
							// XmlResolver is set to null so loading does not fetch external DTDs
							// or entities.
							t_dom.XmlResolver = null;
							t_dom.Load(fn);
							// Templates come from the blog's default drop; see
							// SetTemplatesFromBlogNode.
							this.SetTemplatesFromBlogNode(t_dom.SelectSingleNode("/blog"));
							break;

						case ".drop":
							// DROP type
							t_dom = new XmlDocument();
							t_dom.XmlResolver = null;
							t_dom.Load(fn);
							// A drop file supplies its own templates child node.
							this.SetTemplatesFromDropNode(t_dom.SelectSingleNode("/drop"));
							break;

						case ".templates":
							// TEMPLATES type
							t_dom = new XmlDocument();
							t_dom.XmlResolver = null;
							t_dom.Load(fn);
							// A template collection file supplies the templates node directly.
							this.SetTemplatesFromTemplatesNode(t_dom.SelectSingleNode("/templates"));
							break;

						default:
							// FILE type
							this.ImportFile(fn, d.FileNames.Length > 1);
							break;
					}
				}
			} catch (Exception eX) {
				// One message reports the first failure; files after it in the selection are not
				// processed.
				System.Windows.Forms.MessageBox.Show(this, eX.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// fnAsId false means the content goes into the current editor only. Otherwise the title is
		/// taken up to its first dot, so "page.main.htt" becomes id "page", and that template is
		/// created or selected before the text is set.
		/// </summary>
		public void ImportFile(string fn, bool fnAsId) {
			// Reads the whole file into memory before deciding where the text goes.
			StreamReader r1 = new StreamReader(fn);
			string dat = r1.ReadToEnd();
			r1.Close();

			// With a single file the editor text is replaced and no template is created or
			// selected.
			if (!fnAsId) {
				this.Editor.Text = dat;
				return;
			}

			// Extract the file title from the fn
			string fileTitle = fn.Substring(fn.LastIndexOf("\\") + 1, fn.Length - (fn.LastIndexOf("\\") + 1));

			// Try to identify the end of the name, i.e. make sure any extensions are removed
			if (fileTitle.IndexOf(".") > -1)
				fileTitle = fileTitle.Substring(0, fileTitle.IndexOf("."));

			// An unknown title becomes a new template, added to tL and the list through the
			// CurrentTemplate setter.
			if (this.tL[fileTitle] == null) {
				// New template
				Template newT = new Template();
				newT.Id = fileTitle;
				this.CurrentTemplate = newT;
			} else {
				// An existing template is selected, which writes the outgoing template back first.
				this.CurrentTemplate = this.tL[fileTitle];
			}

			// Set after selection, so the text lands in the newly selected template. It reaches tL
			// on the next selection change or on save.
			this.Editor.Text = dat;
		}	

		public void SetTemplatesFromBlogNode(System.Xml.XmlNode blogNode) {
			// A Blog object is built over the node to find the default drop's id.
			Blog b = new Blog(blogNode);
			// The XPath picks the drop element whose dropId attribute equals that id.
			System.Xml.XmlNode dropNode = blogNode.SelectSingleNode("drops/drop[@dropId=\"" + b.DefaultDrop.Id + "\"]");
			this.SetTemplatesFromDropNode(dropNode);
		}

		public void SetTemplatesFromDropNode(System.Xml.XmlNode dropNode) {
			// Uses the drop's child "templates" node.
			this.SetTemplatesFromTemplatesNode(dropNode.SelectSingleNode("templates"));
		}

		/// <summary>
		/// Merges imported templates into tL by id, then refreshes the list brackets. The selected
		/// template's editor text, if one is selected, is refreshed if the import contains it.
		/// </summary>
		public void SetTemplatesFromTemplatesNode(System.Xml.XmlNode templatesNode) {
			// Wraps the imported node so its templates can be read by index and id.
			Galvirel.Applications.BlogObjects.Collections.DropTemplateList temp = new Galvirel.Applications.BlogObjects.Collections.DropTemplateList(templatesNode);
			for (int i = 0; i < temp.Count; i++) {
				// A new id is appended to both tL and the list box, which hold the same order.
				if (this.tL[temp[i].Id] == null)
					this.ItemList.Items.Add(temp[i].Id);
				// Imported entries replace or add templates in tL by id.
				this.tL.AddOrUpdate(temp[i]);
			}
			// Labels are recomputed from the values after the merge.
			this.CheckBrackets();

			// When the selected entry's label matches an imported id, the editor is refreshed,
			// which also marks the form dirty.
			if (this.ItemList.SelectedItem != null && temp[this.ItemList.SelectedItem.ToString()] != null) {
				this.Editor.Text = ((Template)temp[this.ItemList.SelectedItem.ToString()]).Value;
			}
		}

		/// <summary>
		/// Here notEmpty is true when the value IS empty. Such items get brackets and all others
		/// lose them. The list index is used as the tL index.
		/// </summary>
		private void CheckBrackets() {
			// Walks tL and uses the same index into the list box, so both must hold the same
			// number of entries in the same order.
			for (int i = 0; i < this.tL.Count; i++) {
				bool notEmpty = ((Template)this.tL[i]).Value == "";
				string s = this.ItemList.Items[i].ToString();
				bool bracketed = (s.Substring(0, 1) == "[" && s.Substring(s.Length - 1, 1) == "]");
				if (notEmpty && !bracketed) {
					// For example, an imported template "footer" with an empty value becomes
					// "[footer]".
					ItemList.Items[i] = "[" + s + "]";
				} else if (!notEmpty) {
					if (bracketed) {
						// A bracketed entry whose template now has a value loses its brackets.
						ItemList.Items[i] = s.Substring(1, s.Length - 2);
					}
				}
			}
		}

		private void mnuFileExport_Click(object sender, System.EventArgs e) {
			System.Windows.Forms.SaveFileDialog d = new System.Windows.Forms.SaveFileDialog();
			d.Filter = "Template file (*.htt)|*.htt|" +
				"Multi template file [export all] (*.templates)|*.templates|" +
				"All files (*.*)|*.*";
			// The dialog asks before overwriting an existing file.
			d.OverwritePrompt = true;
			if (d.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel) {
				return;
			}

			if (d.FileName == "")
				return;

			// By default the editor text is written to the chosen name unchanged, which is what
			// the third filter, All files, does.
			string n = d.FileName;
			string s = this.Editor.Text;
			// FilterIndex is 1-based. For .htt and .templates the extension is appended if
			// missing. The .templates choice writes all of tL as XML instead of the editor text.
			switch (d.FilterIndex) {
				case 1: // Extension required for this option
					// The check ignores case, so "page.HTT" is kept as it is, while "page" becomes
					// "page.htt".
					if (n.Substring(n.Length - 4).ToLower() != ".htt")
						n = n + ".htt";
					break;

				case 2: // View all custom templates for drop as XML, using special node types, in this case the fileext is templates
					if (n.Substring(n.Length - 10).ToLower() != ".templates")
						n = n + ".templates";
					// Select all of the custom templates and write them to a file, using whatever notation is necessart to encode them
					s = this.tL.ToXmlDocument().OuterXml;
					break;

			}
			// The file is overwritten, not appended to.
			StreamWriter w = new StreamWriter(n, false);
			w.Write(s);
			w.Flush();
			w.Close();
		}

		private void mnuFileExit_Click(object sender, System.EventArgs e) {
			this.Close();
		}

		private void mnuEditCut_Click(object sender, System.EventArgs e) {
			// The selection is captured before it is cleared so it can still go to the clipboard.
			string copyText = this.Editor.SelectedText;
			this.Editor.SelectedText = "";
			System.Windows.Forms.Clipboard.SetDataObject(copyText);
		}

		private void mnuEditCopy_Click(object sender, System.EventArgs e) {
			System.Windows.Forms.Clipboard.SetDataObject(this.Editor.SelectedText);
		}

		private void mnuEditPaste_Click(object sender, System.EventArgs e) {
			// Asks the clipboard for string data; the result is null when no text is available.
			object data = System.Windows.Forms.Clipboard.GetDataObject().GetData(typeof(System.String));
			if (data == null)
				return;
			string text = data.ToString();
			// The pasted text replaces the selection or is inserted at the caret.
			this.Editor.SelectedText = text;
		}

		private void mnuEditDelete_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "";
		}

		/// <summary>
		/// Opens the help contents address held by App.Help in an external browser.
		/// </summary>
		private void mnuHelpContents_Click(object sender, System.EventArgs e) {
			App.OpenExternalBrowser(App.Help.ContentsUrl);
		}

		private void mnuHelpSearch_Click(object sender, System.EventArgs e) {
			App.OpenExternalBrowser(App.Help.SearchUrl);
		}

		private void mnuHelpTemplateReference_Click(object sender, System.EventArgs e) {
			App.OpenExternalBrowser(App.Help.TemplatesUrl);
		}

		/// <summary>
		/// Clicking the list moves focus to the editor, so the user can type straight away.
		/// </summary>
		private void ItemList_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			this.Editor.Focus();
		}

		/// <summary>
		/// Cancel keeps the form open; Yes saves first; No closes and discards the working copy.
		/// </summary>
		private void TemplateEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// A clean form closes without asking.
			if (this.Dirty) {
				System.Windows.Forms.DialogResult r = System.Windows.Forms.MessageBox.Show(this, "Save changes to templates?", "Save changes?",
					MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
				if (r == System.Windows.Forms.DialogResult.Cancel) {
					// Cancelling the dialog cancels the close, so the form stays open with its
					// edits.
					e.Cancel = true;
					return;
				}
				if (r == System.Windows.Forms.DialogResult.Yes) {
					// Saves as the Save button does, the editor first.
					this.cmdSave_Click(null, null);
				}
			}
		}

		/// <summary>
		/// Writes the editor into the current template first so the preview reflects unsaved edits.
		/// </summary>
		private void cmdPreview_Click(object sender, System.EventArgs e) {
			// Previewing needs a selected template.
			if (this.CurrentTemplate == null)
				return;
			// Unsaved edits are copied into the working template so the preview shows them.
			this.WriteToTemplate(this.CurrentTemplate.Id);
			TemplatePreview dF = new TemplatePreview();
			// The preview gets the working template together with the owning drop.
			dF.SetTemplate(this.CurrentTemplate, this.OwnerDrop);
			dF.ShowDialog(this);
		}

		/// <summary>
		/// While this form is active the main form reports the template-editing status.
		/// </summary>
		private void TemplateEditor_Activated(object sender, System.EventArgs e) {
			if (App.fMainForm != null)
				App.fMainForm.CurrentStatus = MainForm.StatusType.EditingTemplate;
		}

		private void TemplateEditor_Deactivate(object sender, System.EventArgs e) {
			// The status is reverted only if it is still the editing status, so a status set
			// meanwhile by another form is kept.
			if (App.fMainForm != null && App.fMainForm.CurrentStatus == MainForm.StatusType.EditingTemplate)
				App.fMainForm.RevertStatus();
		}

		/// <summary>
		/// Runs the Add Custom handler directly when a drop is loaded, whether or not the button is
		/// enabled.
		/// </summary>
		public void StartNewTemplate() {
			if (OwnerDrop != null) {
				this.cmdAddCustom_Click(this.cmdAddCustom, new EventArgs());
			}
		}

		/// <summary>
		/// Opens the discussion newsgroup through App.OpenNewsgroup.
		/// </summary>
		private void mnuHelpDiscussion_Click(object sender, System.EventArgs e) {
			App.OpenNewsgroup("news://news.templates.example/discussion.templates");
		}

		/// <summary>
		/// The edit menu's own commands are reused in a popup at the click point, which is
		/// converted from the editor's origin to screen coordinates.
		/// </summary>
		private void Editor_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			// Only a right click opens the context menu.
			if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				// Undo and Redo are enabled from the editor's state just before the popup appears.
				this.mnuEditUndo.Enabled = this.Editor.CanUndo;
				this.mnuEditRedo.Enabled = this.Editor.CanRedo;
				Magic.PopupMenu p = new Magic.PopupMenu();
				// The Edit menu's own commands are reused, so the popup shows the same items and
				// runs the same handlers.
				for (int i = 0; i < this.mnuEdit.MenuCommands.Count; i++) {
					p.MenuCommands.Add(this.mnuEdit.MenuCommands[i]);
				}
				// The sender's screen origin plus the click offset gives the popup position. For
				// example, an origin of (300, 200) and a click at (10, 20) opens it at (310, 220).
				Point t = ((System.Windows.Forms.Control)sender).PointToScreen(new Point(0, 0));
				p.TrackPopup(new Point(t.X + e.X, t.Y + e.Y));
			}
		}

		private void ActiveTextAreaControl_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			
		}

		#endregion

		/// <summary>
		/// Opening the Edit menu refreshes Undo and Redo from the editor's state.
		/// </summary>
		private void mnuEdit_Click(object sender, System.EventArgs e) {
			this.mnuEditUndo.Enabled = this.Editor.CanUndo;
			this.mnuEditRedo.Enabled = this.Editor.CanRedo;
		}

		private void mnuEditUndo_Click(object sender, System.EventArgs e) {
			this.Editor.Undo();
		}

		private void mnuEditRedo_Click(object sender, System.EventArgs e) {
			this.Editor.Redo();
		}

		/// <summary>
		/// Each tag handler assigns SelectedText, which replaces any selection or inserts the tag
		/// at the caret.
		/// </summary>
		private void mnuTagsGeneralWmpTitle_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$WMP.Title$}";
		}

		private void mnuTagsGeneralWmpAuthor_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$WMP.Author$}";
		}

		private void mnuTagsGeneralWmpAlbum_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$WMP.Album$}";
		}

		private void mnuTagsGeneralWmpDuration_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$WMP.DurationString$}";
		}

		private void mnuTagsBlogUrl_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Blog.Url$}";
		}

		private void mnuTagsBlogId_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Blog.Id$}";
		}

		private void mnuTagsBlogName_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Blog.Name$}";
		}

		private void mnuTagsBlogDescription_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Blog.Description$}";
		}

		private void mnuTagsBlogAuthor_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Blog.Author$}";
		}

		private void mnuTagsBlogAuthorEmail_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Blog.AuthorEmail$}";
		}

		private void mnuTagsBlogAuthorNickname_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Blog.AuthorNickname$}";
		}

		private void mnuTagsBlogAuthorUrl_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Blog.AuthorUrl$}";
		}

		private void mnuTagsDropUrl_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Drop.Url$}";
		}

		private void mnuTagsDropId_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Drop.Id$}";
		}

		private void mnuTagsDropName_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Drop.Name$}";
		}

		private void mnuTagsDropDescription_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Drop.Description$}";
		}

		private void mnuTagsDropAuthor_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Drop.Author$}";
		}

		private void mnuTagsDropAuthorNickname_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Drop.AuthorNickname$}";
		}

		private void mnuTagsDropAuthorEmail_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Drop.AuthorEmail$}";
		}

		private void mnuTagsDropAuthorUrl_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Drop.AuthorUrl$}";
		}

		private void mnuTagsArchiveIndexRange_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Archive.IndexRange$}";
		}

		private void mnuTagsArchiveCategory_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Archive.Category$}";
		}

		private void mnuTagsArchiveDateRangeShort_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Archive.DateRangeShort$}";
		}

		private void mnuTagsArchiveDateRangeLong_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Archive.DateRangeLong$}";
		}

		private void mnuTagsArchiveName_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Archive.Name$}";
		}

		private void mnuTagsArchiveUrl_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Archive.Url$}";
		}

		private void mnuTagsArticleIndex_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$ArticleIndex$}";
		}

		private void mnuTagsArticleTitle_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.Title$}";
		}

		private void mnuTagsArticleData_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$ArticleData$}";
		}

		private void mnuTagsArticleBody_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.Body$}";
		}

		private void mnuTagsArticleBodyText_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.BodyText$}";
		}

		private void mnuTagsArticleCategory_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.Category$}";
		}

		private void mnuTagsArticleAuthor_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.Author$}";
		}

		private void mnuTagsArticleAuthorNickname_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.AuthorNickname$}";
		}

		private void mnuTagsArticleAuthorEmail_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.AuthorEmail$}";
		}

		private void mnuTagsArticleAuthorUrl_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.AuthorUrl$}";
		}

		private void mnuTagsArticleId_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.Id$}";
		}

		private void mnuTagsArticleCreateDate_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.CreateDate$}";
		}

		private void mnuTagsArticleModifyDate_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.ModifyDate$}";
		}

		private void mnuTagsArticlePublishDate_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.PublishDate$}";
		}

		private void mnuTagsArticleDescription_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.Description$}";
		}

		private void mnuTagsArticleLanguage_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.Language$}";
		}

		private void mnuTagsArticleSignificance_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.Significance$}";
		}

		private void mnuTagsArticleUrl_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$Article.Url$}";
		}

		/// <summary>
		/// Inserts the opening and closing markers with nothing between them, for the user to fill
		/// in.
		/// </summary>
		private void mnuTagsGeneralConditionalBlock_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "<$if:true$><$endif$>";
		}

		/// <summary>
		/// Inserts an eval tag whose argument is a placeholder for the user to replace.
		/// </summary>
		private void mnuTagsGeneralEval_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "{$eval(JScript_here)$}";
		}

		/// <summary>
		/// A line break between the tags puts the iterator body on its own line.
		/// </summary>
		private void mnuTagsBlogIterator_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "<BlogArticles>\r\n</BlogArticles>";
		}

		private void mnuTagsArchiveIterator_Click(object sender, System.EventArgs e) {
			this.Editor.SelectedText = "<ArchiveIndex>\r\n</ArchiveIndex>";
		}

		/// <summary>
		/// Key presses also run the text-changed logic, so dirty state and brackets follow typing.
		/// </summary>
		private void Editor_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			// Passes a fresh EventArgs, since the handler ignores its arguments.
			this.Editor_TextChanged(sender, new EventArgs());
		}
		
	}
}
