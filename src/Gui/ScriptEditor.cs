/*
 * Edits the scripts of one drop in a working copy and copies that copy back to the drop only when
 * the user saves. Setting OwnerDrop copies the drop's scripts into sL, a list backed by its own
 * XML document, and fills ItemList, which holds the same scripts in the same order. Changing the
 * selection writes the editor, type and source fields back into the script that was shown, then
 * loads the newly selected one. The bResetting flag stops these programmatic changes from marking
 * the form dirty. Save first flushes the visible editor, then SaveScripts makes the owner's list
 * match sL, clears Dirty, marks the blog dirty and raises Saved. OwnerDrop must be set before the
 * form loads, because the Load handler reads the selected item of the type combo.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Galvirel.Applications.BlogObjects.Publishing;
using Crownwood.Magic.Menus;
using System.Xml;
using Galvirel.Controls.CodeEditor;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui
{
	/// <summary>
	/// A script with an empty value is listed as its id wrapped in square brackets, and most
	/// handlers below strip or add that marker to turn a list entry back into an id for sL.
	/// </summary>
	public class ScriptEditor : Form {
        /// <summary>
        /// The accessors are synchronized on the instance. Handlers are invoked only from
        /// SaveScripts.
        /// </summary>
        private EventHandler savedHandlers;
        /// <summary>
        /// Subscribers are notified at the end of SaveScripts. By then the owner's scripts have
        /// already been updated and the blog marked dirty, so a handler reads the saved state.
        /// </summary>
        public event EventHandler Saved {
		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		    add { savedHandlers =(EventHandler)Delegate.Combine(savedHandlers, value); }
		    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { savedHandlers =(EventHandler)Delegate.Remove(savedHandlers, value);  }
		}
        private System.Windows.Forms.Panel LeftPanel;
		private System.Windows.Forms.ListBox ItemList;
		private System.Windows.Forms.Panel LeftButtonPanel;
		private System.Windows.Forms.Panel TopPanel;
		private System.Windows.Forms.Panel RightButtonPanel;
		private System.Windows.Forms.Splitter splitter1;
		private TextEditorControl Editor;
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
		private System.Windows.Forms.Label lblExtResInfo;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// True while txtSrc has focus. It is set by txtSrc_Enter, cleared by txtSrc_Leave and read
		/// by txtSrc_MouseLeave.
		/// </summary>
		private bool bSrcEnter = false;
		/// <summary>
		/// Guard flag raised around programmatic changes and lowered right after. While it is true,
		/// the change handlers do not set Dirty and ItemList_SelectedIndexChanged does nothing.
		/// </summary>
		private bool bResetting = false;
        /// <summary>
        /// Working copy of the owner's scripts, built by the OwnerDrop setter. It stays null until
        /// that setter runs, so the selection handler and SaveScripts check it first.
        /// </summary>
        private Galvirel.Applications.BlogObjects.Collections.DropScriptList sL = null;
        /// <summary>
        /// The drop being edited. ClearAll sets it back to null, and SaveScripts and
        /// AddCustomScript return early while it is null.
        /// </summary>
        private Drop pOwnerDrop = null;
        private bool bDirty = false;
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
        private Crownwood.Magic.Menus.MenuCommand mnuHelpScriptReference;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button cmdDownload;
        private Panel EditorPanel;
        private Crownwood.Magic.Menus.MenuCommand mnuHelpDiscussion;
        private Crownwood.Magic.Menus.MenuCommand mnuEditSep1;
        private Crownwood.Magic.Menus.MenuCommand mnuEditUndo;
        private Crownwood.Magic.Menus.MenuCommand mnuEditRedo;
		/// <summary>
        /// The basic constructor
        /// </summary>
		public ScriptEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // The code editor is built here rather than in InitializeComponent, so it can only be
            // added once EditorPanel exists. With Dock set to Fill, the panel sets its bounds, so
            // the Location and Size below only hold until the first layout.
            Editor = new TextEditorControl();
            Editor.Dock = System.Windows.Forms.DockStyle.Fill;
            Editor.BackColor = System.Drawing.SystemColors.Window;
            Editor.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            Editor.Location = new System.Drawing.Point(180, 112);
            Editor.Name = "Editor";
            Editor.ShowLineNumbers = true;
            Editor.Size = new System.Drawing.Size(444, 246);
            Editor.TabIndex = 4;
            // The right-click popup and key handling are hooked on the active text area, and
            // sender in Editor_MouseUp is that area.
            Editor.ActiveTextAreaControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Editor_MouseUp);
            Editor.ActiveTextAreaControl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ActiveTextAreaControl_KeyPress);
            Editor.Document.TextContentChanged += new EventHandler(this.Editor_TextChanged);
            Editor.TextChanged += new EventHandler(this.Editor_TextChanged);
            // EditorPanel fills whatever space the top panel, button panel, splitter and left
            // panel leave, so the editor takes the remaining area.
            EditorPanel.Controls.Add(Editor);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, because during
			// finalization they may already have been collected.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScriptEditor));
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
            this.cmdSave = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.EditorFormMenu = new Crownwood.Magic.Menus.MenuControl();
            this.mnuFile = new Crownwood.Magic.Menus.MenuCommand();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.mnuFileImport = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuFileExport = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuFileSep = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuFileExit = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuEdit = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuEditUndo = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuEditRedo = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuEditSep1 = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuEditCut = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuEditCopy = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuEditPaste = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuEditDelete = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuHelp = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuHelpContents = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuHelpSearch = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuHelpSep = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuHelpScriptReference = new Crownwood.Magic.Menus.MenuCommand();
            this.mnuHelpDiscussion = new Crownwood.Magic.Menus.MenuCommand();
            this.FormNamePanel = new System.Windows.Forms.Panel();
            this.lblFormName = new System.Windows.Forms.Label();
            this.EditorPanel = new System.Windows.Forms.Panel();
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
            this.LeftPanel.Size = new System.Drawing.Size(176, 342);
            this.LeftPanel.TabIndex = 0;
            // 
            // ItemList
            // 
            this.ItemList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ItemList.IntegralHeight = false;
            this.ItemList.Location = new System.Drawing.Point(0, 0);
            this.ItemList.Name = "ItemList";
            this.ItemList.Size = new System.Drawing.Size(176, 302);
            this.ItemList.TabIndex = 0;
            this.ItemList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ItemList_KeyDown);
            this.ItemList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ItemList_MouseUp);
            this.ItemList.SelectedIndexChanged += new System.EventHandler(this.ItemList_SelectedIndexChanged);
            // 
            // LeftButtonPanel
            // 
            this.LeftButtonPanel.Controls.Add(this.cmdRemove);
            this.LeftButtonPanel.Controls.Add(this.cmdAddCustom);
            this.LeftButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.LeftButtonPanel.Location = new System.Drawing.Point(0, 302);
            this.LeftButtonPanel.Name = "LeftButtonPanel";
            this.LeftButtonPanel.Size = new System.Drawing.Size(176, 40);
            this.LeftButtonPanel.TabIndex = 1;
            // 
            // cmdRemove
            // 
            this.cmdRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdRemove.Location = new System.Drawing.Point(96, 8);
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Size = new System.Drawing.Size(72, 24);
            this.cmdRemove.TabIndex = 1;
            this.cmdRemove.Text = "Remove";
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            this.cmdRemove.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmdRemove_KeyDown);
            // 
            // cmdAddCustom
            // 
            this.cmdAddCustom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdAddCustom.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdAddCustom.Location = new System.Drawing.Point(8, 8);
            this.cmdAddCustom.Name = "cmdAddCustom";
            this.cmdAddCustom.Size = new System.Drawing.Size(80, 24);
            this.cmdAddCustom.TabIndex = 0;
            this.cmdAddCustom.Text = "Add Custom";
            this.cmdAddCustom.Click += new System.EventHandler(this.cmdAddCustom_Click);
            this.cmdAddCustom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmdAddCustom_KeyDown);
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
            this.lblExtResInfo.MouseEnter += new System.EventHandler(this.lblExtResInfo_MouseEnter);
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdBrowse.Location = new System.Drawing.Point(416, 28);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(24, 24);
            this.cmdBrowse.TabIndex = 4;
            this.cmdBrowse.Text = "...";
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // txtSrc
            // 
            this.txtSrc.Location = new System.Drawing.Point(104, 28);
            this.txtSrc.Name = "txtSrc";
            this.txtSrc.Size = new System.Drawing.Size(312, 21);
            this.txtSrc.TabIndex = 3;
            this.txtSrc.Text = "";
            this.txtSrc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSrc_KeyDown);
            this.txtSrc.TextChanged += new System.EventHandler(this.txtSrc_TextChanged);
            this.txtSrc.MouseEnter += new System.EventHandler(this.txtSrc_MouseEnter);
            this.txtSrc.Leave += new System.EventHandler(this.txtSrc_Leave);
            this.txtSrc.MouseLeave += new System.EventHandler(this.txtSrc_MouseLeave);
            this.txtSrc.Enter += new System.EventHandler(this.txtSrc_Enter);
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
            this.cboType.Location = new System.Drawing.Point(104, 4);
            this.cboType.Name = "cboType";
            this.cboType.Size = new System.Drawing.Size(200, 21);
            this.cboType.TabIndex = 1;
            this.cboType.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cboType_KeyDown);
            this.cboType.TextChanged += new System.EventHandler(this.cboType_TextChanged);
            this.cboType.SelectedIndexChanged += new System.EventHandler(this.cboType_SelectedIndexChanged);
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(8, 8);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(88, 16);
            this.lblType.TabIndex = 0;
            this.lblType.Text = "Script Type:";
            // 
            // RightButtonPanel
            // 
            this.RightButtonPanel.Controls.Add(this.cmdDownload);
            this.RightButtonPanel.Controls.Add(this.cmdSave);
            this.RightButtonPanel.Controls.Add(this.cmdCancel);
            this.RightButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.RightButtonPanel.Location = new System.Drawing.Point(180, 358);
            this.RightButtonPanel.Name = "RightButtonPanel";
            this.RightButtonPanel.Size = new System.Drawing.Size(444, 40);
            this.RightButtonPanel.TabIndex = 2;
            // 
            // cmdDownload
            // 
            this.cmdDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDownload.Enabled = false;
            this.cmdDownload.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdDownload.Location = new System.Drawing.Point(224, 8);
            this.cmdDownload.Name = "cmdDownload";
            this.cmdDownload.Size = new System.Drawing.Size(64, 24);
            this.cmdDownload.TabIndex = 2;
            this.cmdDownload.Text = "Download";
            this.cmdDownload.Click += new System.EventHandler(this.cmdDownload_Click);
            // 
            // cmdSave
            // 
            this.cmdSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdSave.Location = new System.Drawing.Point(296, 8);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(64, 24);
            this.cmdSave.TabIndex = 1;
            this.cmdSave.Text = "Save";
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            this.cmdSave.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmdSave_KeyDown);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdCancel.Location = new System.Drawing.Point(368, 8);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(64, 24);
            this.cmdCancel.TabIndex = 0;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            this.cmdCancel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmdCancel_KeyDown);
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitter1.Location = new System.Drawing.Point(176, 56);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(4, 342);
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
            this.EditorFormMenu.MenuCommands.AddRange(new Crownwood.Magic.Menus.MenuCommand[] {
            this.mnuFile,
            this.mnuEdit,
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
            this.mnuFile.MenuCommands.AddRange(new Crownwood.Magic.Menus.MenuCommand[] {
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
            this.mnuFileImport.Click += new System.EventHandler(this.mnuFileImport_Click);
            // 
            // mnuFileExport
            // 
            this.mnuFileExport.Description = "Export";
            this.mnuFileExport.ImageIndex = 7;
            this.mnuFileExport.ImageList = this.imageList1;
            this.mnuFileExport.Text = "&Export ...";
            this.mnuFileExport.Click += new System.EventHandler(this.mnuFileExport_Click);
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
            this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Description = "Edit";
            this.mnuEdit.ImageList = this.imageList1;
            this.mnuEdit.MenuCommands.AddRange(new Crownwood.Magic.Menus.MenuCommand[] {
            this.mnuEditUndo,
            this.mnuEditRedo,
            this.mnuEditSep1,
            this.mnuEditCut,
            this.mnuEditCopy,
            this.mnuEditPaste,
            this.mnuEditDelete});
            this.mnuEdit.Text = "&Edit";
            this.mnuEdit.Click += new System.EventHandler(this.mnuEdit_Click);
            // 
            // mnuEditUndo
            // 
            this.mnuEditUndo.Description = "Undo";
            this.mnuEditUndo.ImageIndex = 13;
            this.mnuEditUndo.ImageList = this.imageList1;
            this.mnuEditUndo.Text = "&Undo";
            this.mnuEditUndo.Click += new System.EventHandler(this.mnuEditUndo_Click);
            // 
            // mnuEditRedo
            // 
            this.mnuEditRedo.Description = "Redo";
            this.mnuEditRedo.ImageIndex = 14;
            this.mnuEditRedo.ImageList = this.imageList1;
            this.mnuEditRedo.Text = "&Redo";
            this.mnuEditRedo.Click += new System.EventHandler(this.mnuEditRedo_Click);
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
            this.mnuEditCut.Click += new System.EventHandler(this.mnuEditCut_Click);
            // 
            // mnuEditCopy
            // 
            this.mnuEditCopy.Description = "Copy";
            this.mnuEditCopy.ImageIndex = 2;
            this.mnuEditCopy.ImageList = this.imageList1;
            this.mnuEditCopy.Text = "&Copy";
            this.mnuEditCopy.Click += new System.EventHandler(this.mnuEditCopy_Click);
            // 
            // mnuEditPaste
            // 
            this.mnuEditPaste.Description = "Paste";
            this.mnuEditPaste.ImageIndex = 3;
            this.mnuEditPaste.ImageList = this.imageList1;
            this.mnuEditPaste.Text = "&Paste";
            this.mnuEditPaste.Click += new System.EventHandler(this.mnuEditPaste_Click);
            // 
            // mnuEditDelete
            // 
            this.mnuEditDelete.Description = "Delete";
            this.mnuEditDelete.ImageIndex = 0;
            this.mnuEditDelete.ImageList = this.imageList1;
            this.mnuEditDelete.Text = "&Delete";
            this.mnuEditDelete.Click += new System.EventHandler(this.mnuEditDelete_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.Description = "Help";
            this.mnuHelp.ImageList = this.imageList1;
            this.mnuHelp.MenuCommands.AddRange(new Crownwood.Magic.Menus.MenuCommand[] {
            this.mnuHelpContents,
            this.mnuHelpSearch,
            this.mnuHelpSep,
            this.mnuHelpScriptReference,
            this.mnuHelpDiscussion});
            this.mnuHelp.Text = "&Help";
            // 
            // mnuHelpContents
            // 
            this.mnuHelpContents.Description = "Contents";
            this.mnuHelpContents.ImageIndex = 5;
            this.mnuHelpContents.ImageList = this.imageList1;
            this.mnuHelpContents.Text = "&Contents";
            this.mnuHelpContents.Click += new System.EventHandler(this.mnuHelpContents_Click);
            // 
            // mnuHelpSearch
            // 
            this.mnuHelpSearch.Description = "Search for help on ...";
            this.mnuHelpSearch.ImageIndex = 6;
            this.mnuHelpSearch.ImageList = this.imageList1;
            this.mnuHelpSearch.Text = "&Search for help on ...";
            this.mnuHelpSearch.Click += new System.EventHandler(this.mnuHelpSearch_Click);
            // 
            // mnuHelpSep
            // 
            this.mnuHelpSep.Description = "MenuItem";
            this.mnuHelpSep.ImageList = this.imageList1;
            this.mnuHelpSep.Text = "-";
            // 
            // mnuHelpScriptReference
            // 
            this.mnuHelpScriptReference.Description = "Script Reference";
            this.mnuHelpScriptReference.ImageIndex = 6;
            this.mnuHelpScriptReference.ImageList = this.imageList1;
            this.mnuHelpScriptReference.Text = "Script Reference";
            this.mnuHelpScriptReference.Click += new System.EventHandler(this.mnuHelpScriptReference_Click);
            // 
            // mnuHelpDiscussion
            // 
            this.mnuHelpDiscussion.Description = "MenuItem";
            this.mnuHelpDiscussion.Image = ((System.Drawing.Image)(resources.GetObject("mnuHelpDiscussion.Image")));
            this.mnuHelpDiscussion.Text = "Discussion";
            this.mnuHelpDiscussion.Click += new System.EventHandler(this.mnuHelpDiscussion_Click);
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
            this.lblFormName.Text = "Script Editor";
            this.lblFormName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EditorPanel
            // 
            this.EditorPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.EditorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EditorPanel.Location = new System.Drawing.Point(180, 112);
            this.EditorPanel.Name = "EditorPanel";
            this.EditorPanel.Size = new System.Drawing.Size(444, 246);
            this.EditorPanel.TabIndex = 7;
            // 
            // ScriptEditor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(624, 398);
            this.Controls.Add(this.EditorPanel);
            this.Controls.Add(this.TopPanel);
            this.Controls.Add(this.RightButtonPanel);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.LeftPanel);
            this.Controls.Add(this.FormNamePanel);
            this.Controls.Add(this.EditorFormMenu);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ScriptEditor";
            this.Text = "Script Editor";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ScriptEditor_Closing);
            this.Load += new System.EventHandler(this.ScriptEditor_Load);
            this.Activated += new System.EventHandler(this.ScriptEditor_Activated);
            this.Deactivate += new System.EventHandler(this.ScriptEditor_Deactivate);
            this.LeftPanel.ResumeLayout(false);
            this.LeftButtonPanel.ResumeLayout(false);
            this.TopPanel.ResumeLayout(false);
            this.RightButtonPanel.ResumeLayout(false);
            this.FormNamePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// The hint label overlaps txtSrc. Hiding it on hover uncovers the box beneath so it can be
		/// clicked.
		/// </summary>
		private void lblExtResInfo_MouseEnter(object sender, System.EventArgs e) {
			lblExtResInfo.Visible = false;
		}

		private void txtSrc_MouseLeave(object sender, System.EventArgs e)
		{
			// lblExtResInfo sits over txtSrc as a hint. It reappears on mouse leave only when the
			// box is empty and does not have focus.
			if (txtSrc.Text.Length == 0 && !bSrcEnter) {
				lblExtResInfo.Visible = true;
			}
		}

		private void txtSrc_MouseEnter(object sender, System.EventArgs e)
		{
			lblExtResInfo.Visible = false;
		}

		/// <summary>
		/// Setting bSrcEnter keeps txtSrc_MouseLeave from bringing the hint back while the user is
		/// typing in the box.
		/// </summary>
		private void txtSrc_Enter(object sender, System.EventArgs e)
		{
			lblExtResInfo.Visible = false;
			bSrcEnter = true;		
		}

		private void txtSrc_Leave(object sender, System.EventArgs e)
		{
			bSrcEnter = false;
			if (txtSrc.Text.Length == 0)
				lblExtResInfo.Visible = true;
			// CheckSrc runs outside bResetting here, so fetched text marks the form dirty.
			CheckSrc();
		}

		/// <summary>
		/// When the dialog is accepted, the new URL goes into txtSrc, and txtSrc_TextChanged marks
		/// the form dirty. The source is only fetched later, when focus leaves the box and
		/// txtSrc_Leave runs CheckSrc.
		/// </summary>
		private void cmdBrowse_Click(object sender, System.EventArgs e)
		{
            UrlDialog fU = new UrlDialog();
            fU.Url = txtSrc.Text;
            fU.ShowDialog(this);
            if (!fU.Cancel)
            {
                txtSrc.Text = fU.Url;
                txtSrc.Focus();
                // Selecting the whole URL lets the next keystroke replace it.
                txtSrc.SelectionStart = 0;
                txtSrc.SelectionLength = txtSrc.Text.Length;
                lblExtResInfo.Visible = false;
            }
		}
		
		/// <summary>
		/// Sets the highlighting for the language the OwnerDrop setter selected. The combo must
		/// have a selected item when this runs.
		/// </summary>
		private void ScriptEditor_Load(object sender, EventArgs e)
		{
            ResetColorCodingType();
		}
                
        private void ScriptEditor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Cancel_Click();
        }

        /// <summary>
        /// Esc from any of these controls goes through Cancel_Click, so unsaved edits are still
        /// offered for saving.
        /// </summary>
        private void cboType_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) Cancel_Click();
        }

        private void txtSrc_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) Cancel_Click();
        }

        private void ItemList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) Cancel_Click();
        }

        private void cmdAddCustom_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) Cancel_Click();
        }

        private void cmdRemove_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) Cancel_Click();
        }

        private void cmdPreview_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) Cancel_Click();
        }

        private void cmdSave_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) Cancel_Click();
        }

        private void cmdCancel_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) Cancel_Click();
        }

        /// <summary>
        /// Routing Esc through Close keeps the unsaved-changes prompt in ScriptEditor_Closing in
        /// effect.
        /// </summary>
        private void Cancel_Click() {
            this.Close();
        }

		/// <summary>
		/// The Cancel button takes the same path as Esc, so it can be stopped by the prompt in
		/// ScriptEditor_Closing.
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e) {
            Cancel_Click();
		}

        /// <summary>
        /// Resets the form for another drop. The OwnerDrop setter calls it first. sL and the
        /// combo's item list are left for the caller to replace.
        /// </summary>
        public void ClearAll()
        {
            // Held while clearing so the controls' change handlers do not set Dirty; it is then
            // reset explicitly.
            bResetting = true;
            pOwnerDrop = null;
            ItemList.Items.Clear();
            cboType.Text = "";
            txtSrc.Text = "";
            Editor.Text = "";
            this.Dirty = false;
            prevSelected = null;
            bResetting = false;
        }

        /// <summary>
        /// Returns the working copy, not the owner's list. Until the user saves, it can differ from
        /// OwnerDrop.Scripts, and it is null before OwnerDrop is set.
        /// </summary>
        public Galvirel.Applications.BlogObjects.Collections.DropScriptList Scripts
        {
            get { return sL; }
        }

        /// <summary>
        /// The ItemList entry whose script the editor is showing, stored as its display text,
        /// brackets included. The selection handler writes the editor back into it, and ClearAll
        /// sets it to null so that nothing is written back after a reset.
        /// </summary>
        private object prevSelected = null;
        
        /// <summary>
        /// Setting this rebuilds the whole form for the new drop: language choices, working copy,
        /// list entries and title.
        /// </summary>
        public Drop OwnerDrop
        {
            get { return pOwnerDrop;  }
            set
            {
                ClearAll();
                // ClearAll ends with bResetting false, so it is raised again here. Filling the
                // combo and list then does not mark the form dirty.
                bResetting = true;
                pOwnerDrop = value;
                // value must not be null, because it is dereferenced at once.
                string[] slist = pOwnerDrop.SupportedScriptLanguages;
                cboType.Items.Clear();
                for (int i = 0; i < slist.Length; i++)
                    cboType.Items.Add(slist.GetValue(i));
                // The first language is selected while bResetting is set, so
                // cboType_SelectedIndexChanged neither marks the form dirty nor changes the
                // highlighting. The Load handler applies the highlighting later.
                if (cboType.Items.Count > 0) cboType.SelectedIndex = 0;
                Galvirel.Applications.BlogObjects.Collections.DropScriptList pL = (Galvirel.Applications.BlogObjects.Collections.DropScriptList)pOwnerDrop.Scripts;
                // Scripts are copied into a list backed by a detached XML document. Edits stay
                // local, and closing without saving leaves the owner's scripts as they were.
                XmlDocument xDoc = new XmlDocument();
                // The empty scripts root element is the node the new DropScriptList is built on.
                xDoc.LoadXml("<scripts />");
                XmlNode sNode = xDoc.SelectSingleNode("/scripts");
                sL = new Galvirel.Applications.BlogObjects.Collections.DropScriptList(sNode);
                for (int i = 0; i < pL.Count; i ++) {
                    Galvirel.Applications.BlogObjects.Publishing.Script tmp = sL.Create(((Script)pL[i]).Id);
                    tmp.Id = ((Script)pL[i]).Id;
                    tmp.Language = ((Script)pL[i]).Language;
                    tmp.Locked = ((Script)pL[i]).Locked;
                    tmp.Remote = ((Script)pL[i]).Remote;
                    tmp.ResetScriptControl = ((Script)pL[i]).ResetScriptControl;
                    tmp.Value = ((Script)pL[i]).Value;
                    tmp.SourceFile = ((Script)pL[i]).SourceFile;
                }
                // sL was filled in the owner's order, so the list entries added here take the same
                // indexes as their scripts.
                for (int i = 0; i < sL.Count; i++) 
                {
                    // A script with an empty Value is listed as "[Id]". CurrentScript,
                    // CheckBrackets and Editor_TextChanged rely on this marker and strip it to get
                    // the id back.
                    if (((Script)sL[i]).Value == "")
                        ItemList.Items.Add("[" + ((Script)sL[i]).Id + "]");
                    else
                        ItemList.Items.Add(((Script)sL[i]).Id);
                }
                // Add Custom is enabled only when the drop's SupportList reports custom scripts.
                cmdAddCustom.Enabled = OwnerDrop.SupportList["CustomScripts"];
                // Nothing is selected yet, so only the label is updated here and the window
                // caption keeps its previous text.
                UpdateWindowTitle();
                bResetting = false;
            }
        }

        private void UpdateWindowTitle() {
            if (OwnerDrop == null) return;
            string bName = OwnerDrop.OwnerBlog.Name;
            // Example: a 20-character name becomes its first 12 characters plus "...", 15
            // characters in all. Names of up to 15 characters are kept whole.
            if (bName.Length > 15) bName = bName.Substring(0, 12) + "...";
            string dName = OwnerDrop.Name;
            if (dName.Length > 15) dName = dName.Substring(0, 12) + "...";
            // Example: a blog named "Notes" and a drop named "Main" give "Notes : Main : Scripts".
            lblFormName.Text = bName + " : " + dName  + " : Scripts";
            // The window caption shows the selected script's id, for example "header Script" for
            // an item "[header]", because CurrentScript strips the brackets.
            if (this.CurrentScript != null) {
                this.Text = this.CurrentScript.Id + " Script";
            }
        }

        /// <summary>
        /// Every user edit sets this through the change handlers, and SaveScripts clears it.
        /// ScriptEditor_Closing reads it to decide whether to prompt.
        /// </summary>
        public bool Dirty
        {
            get { return bDirty; }
            set
            {
                bDirty = value;
                // The Save button is enabled exactly while there are unsaved changes.
                cmdSave.Enabled = value;
            }

        }

        private void Editor_TextChanged(object sender, EventArgs e)
        {
            // During programmatic loads nothing is marked dirty and the markers are left alone.
            // With nothing selected, an edit does not mark the form dirty either.
            if (bResetting != true)
                if (ItemList.SelectedItem != null) {
                    Dirty = true;
                    string selItem = ItemList.SelectedItem.ToString();
                    // Keeps the bracket marker in step with the content. The entry gains brackets
                    // when both the editor and the source are empty, and loses them otherwise.
                    // This handler is hooked to both the document event and the control event, so
                    // it may run twice for one edit; the checks make a second run change nothing.
                    if (Editor.TextLength == 0 && txtSrc.TextLength == 0)
                    {
                        // Example: with the editor and the source both empty, the entry "header"
                        // becomes "[header]".
                        if (!(selItem.Substring(0, 1) == "[" && selItem.Substring(selItem.Length - 1, 1) == "]"))
                        {
                            bResetting = true;
                            string newItem = "[" + selItem + "]";
                            int i = ItemList.SelectedIndex;
                            // Insert followed by RemoveAt replaces the entry's text at the same
                            // index. The selection is then restored, and bResetting stops that
                            // reselection from saving or reloading anything.
                            ItemList.Items.Insert(i, newItem);
                            ItemList.Items.RemoveAt(i + 1);
                            ItemList.SelectedIndex = i;
                            bResetting = false;
                        }
                    }
                    else
                    {
                        if (selItem.Substring(0, 1) == "[" && selItem.Substring(selItem.Length - 1, 1) == "]")
                        {
                            bResetting = true;
                            // Example: "[header]" becomes "header" once text is typed or a source
                            // is entered. Substring(1, Length - 2) drops the first and last
                            // characters.
                            string newItem = selItem.Substring(1, selItem.Length - 2);
                            int i = ItemList.SelectedIndex;
                            ItemList.Items.Insert(i, newItem);
                            ItemList.Items.RemoveAt(i + 1);
                            ItemList.SelectedIndex = i;
                            bResetting = false;
                        }
                    }
				}

        }

        /// <summary>
        /// Maps the selected list entry to its script in sL by id. The getter returns null when
        /// nothing is selected.
        /// </summary>
        public Script CurrentScript
        {
            get
            {
                if (ItemList.SelectedItem == null) return null;

                string sId = ItemList.SelectedItem.ToString();

                if (sId.Substring(0, 1) == "[" && sId.Substring(sId.Length - 1, 1) == "]")
                    sId = sId.Substring(1, sId.Length - 2);

                return ((Script)sL[sId]);
            }
            // Selects the list entry whose id matches. If there is none, the script is appended to
            // sL and to ItemList together and then selected.
            set
            {
                for (int i = 0; i < ItemList.Items.Count; i++) 
                {
                    string sId = ItemList.Items[i].ToString();
                    if (sId.Substring(0, 1) == "[" && sId.Substring(sId.Length - 1, 1) == "]")
                        sId = sId.Substring(1, sId.Length - 2);
                    if (value.Id == sId) 
                    {
                        // Selecting the entry raises ItemList_SelectedIndexChanged, which saves
                        // the outgoing script and loads this one.
                        ItemList.SetSelected(i, true);
                        this.Activate();
                        return;
                    }
                }
                // sL and ItemList are appended together so their indexes stay aligned.
                sL.Add(value);
                ItemList.Items.Add(value.Id);
                // This selection loads the new script into the editor through
                // ItemList_SelectedIndexChanged.
                ItemList.SelectedIndex = ItemList.Items.Count - 1;
                if (value.Value == "" && value.SourceFile == "")
                {
                    ItemList.SelectedItem = "[" + value.Id + "]";
                }
            }
        }

		/// <summary>
		/// The editor, type and source fields are written back into the previously selected script
		/// before the new one is shown. Edits live only in sL until SaveScripts copies them to the
		/// owner. bResetting is held so that loading the new script's text and language does not
		/// mark the form dirty.
		/// </summary>
		private void ItemList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Nothing happens before OwnerDrop has built sL, or while a guarded change is under
            // way. That guard also covers the calls this handler makes itself.
            if (bResetting != true && sL != null)
            {
                bResetting = true;
                
                // prevSelected is null on the first selection after ClearAll, so no write-back
                // happens then.
                if (prevSelected != null)
                {
                    string objId = prevSelected.ToString();
                    if (objId.Substring(0, 1) == "[" && objId.Substring(objId.Length - 1, 1) == "]")
                        objId = objId.Substring(1, objId.Length - 2);
                    // The lookup is checked, so an id that is not in sL skips the write-back
                    // instead of failing.
                    if (sL[objId] != null)
                    {
                        ((Script)sL[objId]).Value = Editor.Text;
                        ((Script)sL[objId]).Language = cboType.Text;
                        ((Script)sL[objId]).SourceFile = txtSrc.Text;
                    }
                }
                Script cS = CurrentScript;
                if (cS != null)
                {
                    cboType.SelectedItem = cS.Language;
                    // Enabled first, so CheckSrc keeps this text for a script with no source.
                    Editor.Enabled = true;
                    Editor.Text = cS.Value;
                    // Locked scripts cannot be removed, and only remote scripts can be downloaded.
                    cmdRemove.Enabled = !cS.Locked;
                    cmdDownload.Enabled = cS.Remote;
                    // Recorded before txtSrc is filled, so the next selection change writes back
                    // into this script.
                    prevSelected = ItemList.SelectedItem;
                    // Set while bResetting is still held, so txtSrc_TextChanged does not mark the
                    // form dirty.
                    txtSrc.Text = CurrentScript.SourceFile;

                    // disable editor if src is not empty.
                    CheckSrc();
                }
                bResetting = false;
                // Called after the flag is lowered, so the caption follows the newly selected
                // script.
                UpdateWindowTitle();
            }
		}

        /// <summary>
        /// Called from the selection handler, where bResetting is held, and from txtSrc_Leave,
        /// where it is not.
        /// </summary>
        private void CheckSrc() 
        {
            // A non-empty source replaces the editor contents with the fetched text and locks the
            // editor. When the selection later changes, this fetched text is written back as the
            // script's Value.
            if (txtSrc.Text.Trim() !="") 
            { // the script is an external file... download the file...

                // tmpValue starts as the current editor text, so a failed fetch writes the same
                // text back.
                string tmpValue = Editor.Text;
                try {
                    // If the fetch throws, the error is shown and the editor keeps its current
                    // text.
                    tmpValue = Util.StringFromURL(txtSrc.Text);
                } catch (Exception ex) {
                    MessageBox.Show(this, ex.Message, "Error");
                }

                Editor.Text = tmpValue; 
                Editor.Enabled = false;
            } else 
            { // there's no src, so let each script deal with the editor on it's own.
                // Clears only when the editor was locked. This drops fetched text once the source
                // is emptied, but leaves an ordinary script's text alone.
                if (!Editor.Enabled) 
                {
                    Editor.Enabled = true;
                    Editor.Text = "";
                }
            }
        }

        /// <summary>
        /// Makes the owner's scripts match sL. Removals come first, then creation and updates, and
        /// the remote push is done per script.
        /// </summary>
        private void SaveScripts()
        {
            if (OwnerDrop == null || sL == null) return;
            // Owner scripts whose ids are no longer in sL were removed here, and leave the owner too.
            for (int i = OwnerDrop.Scripts.Count - 1; i >= 0; i--)
            {
                if (sL[((Script)OwnerDrop.Scripts[i]).Id] == null)
                    OwnerDrop.Scripts.RemoveAt(i);
            }
            for (int i = 0; i < sL.Count; i++)
            {
                // The ids present in sL are created or updated on the owner.
                if ((Script)OwnerDrop.Scripts[((Script)sL[i]).Id] == null) {
                    // Create adds an entry with this id to the owner's list, so the indexer
                    // lookups below find it.
                    Galvirel.Applications.BlogObjects.Publishing.Script tmp = OwnerDrop.Scripts.Create(((Script)sL[i]).Id);
                }
                ((Script)OwnerDrop.Scripts[((Script)sL[i]).Id]).Language = ((Script)sL[i]).Language;
                ((Script)OwnerDrop.Scripts[((Script)sL[i]).Id]).Locked = ((Script)sL[i]).Locked;
                ((Script)OwnerDrop.Scripts[((Script)sL[i]).Id]).ResetScriptControl = ((Script)sL[i]).ResetScriptControl;
                ((Script)OwnerDrop.Scripts[((Script)sL[i]).Id]).Remote = ((Script)sL[i]).Remote;
                ((Script)OwnerDrop.Scripts[((Script)sL[i]).Id]).Value = ((Script)sL[i]).Value;
                ((Script)OwnerDrop.Scripts[((Script)sL[i]).Id]).SourceFile = ((Script)sL[i]).SourceFile;
                // A failed remote update is reported, and the loop carries on with the next
                // script. Dirty is still cleared after the loop.
                try
                {
                    // The remote copy is sent only after all local fields have been copied, so it
                    // carries the edited values.
                    if (((Script)sL[i]).Remote)
                        OwnerDrop.SetRemoteScript(((Script)OwnerDrop.Scripts[((Script)sL[i]).Id]));
                }
                catch (Exception er) {
                    MessageBox.Show(this, er.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            this.Dirty = false;
            // Marks the owning blog dirty so that its own save includes the changed scripts, then
            // raises Saved.
            OwnerDrop.OwnerBlog.Dirty = true;
            // Raised only when at least one handler is registered, with this form as sender.
            if (savedHandlers != null) savedHandlers(this, new EventArgs());
        }
        
        private void cmdSave_Click(object sender, System.EventArgs e)
        {
            // Called with null arguments only to flush the visible editor into the current script,
            // since prevSelected still names it. Without this, the last edits would not reach sL
            // before SaveScripts reads it.
            ItemList_SelectedIndexChanged(null, null);
            SaveScripts();
        }

        /// <summary>
        /// A choice from the list marks the form dirty and switches the highlighting. The flag
        /// keeps handlers that fire during the switch from running this again.
        /// </summary>
        private void cboType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!bResetting)
            {
                bResetting = true;
                Dirty = true;
                ResetColorCodingType();
                bResetting = false;
            }
        }

        private void ResetColorCodingType()
        {
            // cboType must have a selected item, so OwnerDrop has to be set before the form loads.
            // Matching is case-insensitive after trimming. An unknown language falls to default
            // and keeps whatever highlighting was already active.
            switch (cboType.SelectedItem.ToString().Trim().ToLower())
            {
                case "javascript":
                case "jscript":

                    Editor.Document.HighlightingStrategy = Galvirel.Controls.CodeEditor.Document.HighlightingStrategyFactory.CreateHighlightingStrategy("JavaScript");
                    break;
                case "vbscript":
                case "vb":
                case "vb.net":
                    Editor.Document.HighlightingStrategy = Galvirel.Controls.CodeEditor.Document.HighlightingStrategyFactory.CreateHighlightingStrategy("VBNET");
                    break;
                case "c#":
                    Editor.Document.HighlightingStrategy = Galvirel.Controls.CodeEditor.Document.HighlightingStrategyFactory.CreateHighlightingStrategy("C#");
                    break;
                case "xslt":
                    Editor.Document.HighlightingStrategy = Galvirel.Controls.CodeEditor.Document.HighlightingStrategyFactory.CreateHighlightingStrategy("XML");
                    break;
                default:
                    break;
            }

            

        }
        /// <summary>
        /// Typing a language name marks the form dirty, but only a selection from the list changes
        /// the highlighting.
        /// </summary>
        private void cboType_TextChanged(object sender, System.EventArgs e)
        {
            if (!bResetting)
            {
                bResetting = true;
                Dirty = true;
                bResetting = false;
            }
        }

        /// <summary>
        /// Only marks the form dirty. Fetching the source waits until focus leaves the box.
        /// </summary>
        private void txtSrc_TextChanged(object sender, System.EventArgs e)
        {
            if (!bResetting)
            {
                bResetting = true;
                Dirty = true;
                bResetting = false;
            }
        }
        		        
        /// <summary>
        /// Asks for a new id, checks it, and adds an empty script to sL and ItemList. It returns
        /// the new script, or null when the owner is unset, the dialog is cancelled or the name is
        /// refused.
        /// </summary>
        public Script AddCustomScript()
        {
            if (OwnerDrop == null || sL == null) return null;
            InputBox iB = new InputBox();
            iB.Caption = "Enter Script Name";
            iB.Message = "Enter the name of the new script. It should not contain any spaces or special characters, and cannot be a name already in the collection.";
            if (iB.ShowDialog() == DialogResult.Cancel) return null;
            // Only an all-blank name is refused here. sName keeps any spaces, so "my script" is
            // rejected later at the space.
            if (iB.Value.Trim() == "") return null;
            string sName = iB.Value;
            // The comparison is case-sensitive, so "Header" is accepted next to an existing
            // "header".
            for (int i = 0; i < sL.Count; i++)
            {
                if (((Script)sL[i]).Id == sName) 
                { 
                    MessageBox.Show(this, "Id already exists!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
            }
            for (int i = 0; i < sName.Length; i++) {
                if (i == 0) 
                {
                    try 
                    {
                        // int.Parse succeeds only for a single digit, so reaching the message
                        // means the first character is 0-9. Any other first character throws, and
                        // the empty catch lets the check go on. Example: "2col" is refused and
                        // "col2" passes.
                        int q = int.Parse(sName.Substring(i, 1));
                        MessageBox.Show(this, "Id cannot start with a number.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return null;
                    }
                    catch {}
                }
                // Only ASCII letters, digits and underscore are allowed.
                if ("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ01234567890_".IndexOf(sName.Substring(i, 1)) == -1)
                {
                    MessageBox.Show(this, "Invalid character: " + sName.Substring(i, 1), "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
            }
            // A new script has no value yet, so it is listed in brackets.
            Galvirel.Applications.BlogObjects.Publishing.Script tmp = sL.Create(sName);
            // The entry is added right after sL.Create, which appends to sL, so both keep the same
            // order.
            ItemList.Items.Add("[" + tmp.Id + "]");
            // Selecting the new entry writes the previous script back and shows the new, empty
            // one.
            ItemList.SelectedIndex = ItemList.Items.Count - 1;
            return tmp;
        }

        private void cmdAddCustom_Click(object sender, System.EventArgs e)
        {
            this.AddCustomScript();
        }

		private void cmdRemove_Click(object sender, System.EventArgs e)
		{
            RemoveSelected();
		}

        /// <summary>
        /// Removes the selected script from the working copy only. The owner loses it when
        /// SaveScripts runs.
        /// </summary>
        public void RemoveSelected() 
        {
            if (ItemList.SelectedIndex > -1 && this.CurrentScript != null)
            {
                int q = ItemList.SelectedIndex;
                // The list index is used directly on sL, so ItemList and sL must hold the same
                // scripts in the same order. Every add and remove here touches both.
                if (((Script)sL[q]).Locked) return;
                // The selection moves before the removal, and bResetting is still false at that
                // point. ItemList_SelectedIndexChanged therefore writes the editor back into the
                // outgoing script and loads its neighbour. With only one item left, the selection
                // goes to -1 and nothing is loaded.
                if (q < ItemList.Items.Count - 1)
                    ItemList.SelectedIndex = q + 1;
                else if (q > 0)
                    ItemList.SelectedIndex = q - 1; 
                else
                    ItemList.SelectedIndex = -1;
                // Held so the index shift caused by RemoveAt does not run the save-and-load step a
                // second time.
                bResetting = true;
                ItemList.Items.RemoveAt(q);
                sL.RemoveAt(q);
                bResetting = false;
            }
        }

        private void cmdDownload_Click(object sender, System.EventArgs e)
        {
            DownloadSelected();
        }

        /// <summary>
        /// Edits to the editor text and language made here go through the change handlers and mark
        /// the form dirty. They reach the owner only when the user saves.
        /// </summary>
        public void DownloadSelected() {
            try {
                // Replaces the editor text and the language with the owner's remote copy. Any
                // exception, including one raised when no script is selected, is shown as a
                // warning.
                Script nS = OwnerDrop.GetRemoteScript(this.CurrentScript.Id);
                Editor.Text = nS.Value;
                cboType.Text = nS.Language;
            } catch (Exception e) {
                MessageBox.Show(this, e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Imports one or more files, chosen by extension, into the working copy or the editor.
        /// </summary>
        private void mnuFileImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Multiselect = true;
            fd.Filter = "Script file (*.vbs, *.js)|*.vbs,*.js|Script Collection file (*.scripts)|*.scripts|Blog file (*.blog)|*.blog|Drop file (*.drop)|*.drop|All files (*.*)|*.*";
            if (fd.ShowDialog(this) == DialogResult.Cancel) return;
            // Only the first selected file is checked for existence here. The others are opened in
            // the loop, and a missing one raises an error that the catch below shows.
            string fn = fd.FileName;
            if (fn == "") return;
            if (!File.Exists(fn)) { MessageBox.Show(this, "File doesn't exist: " + fn , "File not found", MessageBoxButtons.OK, MessageBoxIcon.Warning); return;}
            try
            {
                for (int i = 0; i < fd.FileNames.Length; i++)
                {
                    string _fn = (string)fd.FileNames.GetValue(i);
                    string ext = "";
                    if (_fn.LastIndexOf(".") > -1)
                        ext = _fn.Substring(_fn.LastIndexOf("."));
                    // The extension is taken from the last dot and compared case-sensitively, so
                    // "SITE.BLOG" falls through to ImportFile. An exception in any file stops the
                    // remaining files.
                    switch (ext)
                    {
                        case ".blog":
                            XmlDocument xDoc = new XmlDocument();
                            // With no resolver, external resources referenced by the file are not
                            // fetched while loading.
                            xDoc.XmlResolver = null;
                            xDoc.Load(_fn);
                            // Reads the root blog element. SetScriptsFromBlogNode then narrows it
                            // to the default drop's scripts.
                            this.SetScriptsFromBlogNode(xDoc.SelectSingleNode("/blog"));
                            break;
                        case ".drop":
                            xDoc = new XmlDocument();
                            xDoc.XmlResolver = null;
                            xDoc.Load(_fn);
                            this.SetScriptsFromDropNode(xDoc.SelectSingleNode("/drop"));
                            break;
                        case ".scripts":
                            xDoc = new XmlDocument();
                            xDoc.XmlResolver = null;
                            xDoc.Load(_fn);
                            this.SetScriptsFromScriptsNode(xDoc.SelectSingleNode("/scripts"));
                            break;
                        default:
                            // When several files are selected, each becomes its own script named
                            // after the file. With a single file, its text replaces the current
                            // editor contents.
                            this.ImportFile(_fn, (fd.FileNames.Length > 1));
                            break;
                    }
                }

            }
            catch (Exception er)
            {
                MessageBox.Show(this, er.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Reads the whole file as text. With fnAsId false, the text replaces the editor contents
        /// of the current script, and Editor_TextChanged marks the form dirty when an item is
        /// selected.
        /// </summary>
        public void ImportFile(string fn, bool fnAsId)
        {
            StreamReader oR = new StreamReader(fn);
            string tmpV = oR.ReadToEnd();
            oR.Close();
            if (!fnAsId)
            {
                Editor.Text = tmpV;
            }
            else
            {
                // The id is the file name up to its first dot, so "C:\scripts\menu.min.js" gives
                // "menu".
                string iName = fn.Substring(fn.LastIndexOf("\\") + 1, fn.Length - (fn.LastIndexOf("\\") + 1));
                if (iName.IndexOf(".") > -1)
                    iName = iName.Substring(0, iName.IndexOf("."));
                // An unknown id goes through the CurrentScript setter, which adds it to both sL
                // and ItemList before the text is set.
                if (sL[iName] == null)
                {
                    Galvirel.Applications.BlogObjects.Publishing.Script q = new Script();
                    q.Id = iName;
                    this.CurrentScript = q;
                }
                else
                {
                    this.CurrentScript = ((Script)sL[iName]);
                }
                // The text is set after the selection has moved, so it lands in the chosen script
                // and is written back on the next selection change or save.
                Editor.Text = tmpV;
            }
        }

        public void SetScriptsFromBlogNode(XmlNode blogNode)
        {
            Blog b = new Blog(blogNode);
            XmlNode dNode = blogNode.SelectSingleNode("drops/drop[@dropId=\"" + b.DefaultDrop.Id + "\"]");
            this.SetScriptsFromDropNode(dNode);
        }

        public void SetScriptsFromDropNode(XmlNode dropNode)
        {
            // Passes the drop's scripts child element on to the merge.
            this.SetScriptsFromScriptsNode(dropNode.SelectSingleNode("scripts"));
        }

        public void SetScriptsFromScriptsNode(XmlNode scriptsNode)
        {
            Galvirel.Applications.BlogObjects.Collections.DropScriptList nL = new Galvirel.Applications.BlogObjects.Collections.DropScriptList(scriptsNode);
            // AddOrUpdate merges the imported scripts into the local list by id. Local scripts
            // missing from the file are kept.
            // A new id is appended to both sL and ItemList, which hold the same scripts in the same order.
            for (int i = 0; i < nL.Count; i++)
            {
                if (sL[((Script)nL[i]).Id] == null)
                    ItemList.Items.Add(((Script)nL[i]).Id);
                // Local scripts with the same id are overwritten by the imported ones.
                sL.AddOrUpdate((Script)nL[i]);
            }
            // Merged values can leave list entries with the wrong marker, so the brackets are
            // recomputed.
            CheckBrackets();
            // The editor is refreshed only when an item is selected and the displayed text of the
            // selection is an id in the imported set.
            if (ItemList.SelectedItem != null && nL[ItemList.SelectedItem.ToString()] != null)
                Editor.Text = ((Script)nL[ItemList.SelectedItem.ToString()]).Value;
        }
        
        /// <summary>
        /// Unlike Editor_TextChanged, the marker here depends on Value alone, and the source is not
        /// considered.
        /// </summary>
        private void CheckBrackets() 
        {
            // Assumes ItemList has an entry at every index of sL, in the same order.
            for (int i = 0; i < sL.Count; i++) 
            {
                bool sV = ((Script)sL[i]).Value == "";
                string sId = ItemList.Items[i].ToString();
                bool sB = sId.Substring(0, 1) == "[" && sId.Substring(sId.Length - 1, 1) == "]";
                if (sV && !sB)
                {
                    // Example: "footer" with an empty value becomes "[footer]".
                    ItemList.Items[i] = "[" + sId + "]";
                }
                else if (!sV)
                {
                    if (sB)
                        ItemList.Items[i] = sId.Substring(1, sId.Length - 2);

                }
            }
        }

        private void mnuFileExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog sd = new SaveFileDialog();
            sd.Filter = "Script file (*.vbs, *.js)|*.vbs,*.js|Multi script file [export all] (*.scripts)|*.scripts|All files (*.*)|*.*";
            sd.OverwritePrompt = true;
            if (sd.ShowDialog(this) == DialogResult.Cancel) return;
            string fn = sd.FileName;
            if (fn == "") return;
            // Unless the multi-script option is chosen, the file receives only the text shown in
            // the editor.
            string vstr = Editor.Text;
            // FilterIndex is 1-based and follows the order of the entries in Filter.
            switch (sd.FilterIndex)
            {
                case 1:
                    // An extension is appended only for VBScript and JScript/JavaScript. Names of
                    // other languages are saved exactly as typed.
                    if (fn.Substring(fn.Length - 4).ToLower() != ".vbs" && fn.Substring(fn.Length - 3).ToLower() != ".js")
                    {
                        // Example: "script" saved with the type VBScript becomes "script.vbs".
                        // Matching is case-insensitive, but it is not trimmed.
                        switch (cboType.Text.ToLower()) 
                        {
                            case "vbscript" :
                                fn += ".vbs";
                                break;
                            case "jscript" :
                            case "javascript" :
                                fn += ".js";
                                break;
                        }
                    }
                    break;
                case 2:
                    // Example: "all" becomes "all.scripts". The length check keeps Substring from
                    // reading before the start of a short name.
                    if (fn.Length < 8 || fn.Substring(fn.Length - 8).ToLower() != ".scripts")
                        fn += ".scripts";
                    // Exports every script in sL as XML, not just the one shown.
                    vstr = sL.ToXmlDocument().OuterXml;                    
                    break;
            }
            // Passing false overwrites any existing file instead of appending to it.
            StreamWriter sw = new StreamWriter(fn, false);
            sw.Write(vstr);
            sw.Flush();
            sw.Close();
        }

        private void mnuFileExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void mnuEditCut_Click(object sender, EventArgs e)
        {
            // The selection is removed before the clipboard is set. Both steps use the text
            // captured first, so the removal does not lose it.
            string sTmp = Editor.SelectedText;
            Editor.SelectedText = "";
            Clipboard.SetDataObject(sTmp);
        }

        private void mnuEditCopy_Click(object sender, EventArgs e)
        {
            // Copies only the editor selection. Text in txtSrc or the list is not affected.
            Clipboard.SetDataObject(Editor.SelectedText);
        }

        private void mnuEditPaste_Click(object sender, EventArgs e)
        {
            // Nothing is pasted when the clipboard holds no text, such as an image.
            object data = Clipboard.GetDataObject().GetData(typeof(string));
            if (data == null) return;
            string pVal = data.ToString();
            Editor.SelectedText = pVal;
        }

        private void mnuEditDelete_Click(object sender, EventArgs e)
        {
            // Deletes the selection without touching the clipboard.
            Editor.SelectedText = "";
        }

        private void mnuHelpContents_Click(object sender, EventArgs e)
        {
            // Help pages open in the external browser.
            App.OpenExternalBrowser(App.Help.ContentsUrl);
        }

        private void mnuHelpSearch_Click(object sender, EventArgs e)
        {
            App.OpenExternalBrowser(App.Help.SearchUrl);
        }

        private void mnuHelpScriptReference_Click(object sender, EventArgs e)
        {
            App.OpenExternalBrowser(App.Help.ScriptsUrl);
        }

        private void ItemList_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Focus returns to the editor after a click in the list, so typing goes into the newly
            // loaded script.
            Editor.Focus();
        }

        /// <summary>
        /// No prompt appears when nothing has changed since the last save or load.
        /// </summary>
        private void ScriptEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.Dirty) 
            {
                DialogResult r = MessageBox.Show(this, "Save changes to scripts?", "Save changes?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                // Cancel keeps the form open. No closes it without copying any edits to the owner.
                if (r == DialogResult.Cancel) { e.Cancel = true; return; }
                // Yes saves as the Save button does, the visible editor first.
                if (r == DialogResult.Yes)
                    this.cmdSave_Click(null, null);
            }
        }

        private void ScriptEditor_Activated(object sender, System.EventArgs e)
        {
            // Checked for null, so the editor also works when no main form exists.
            if (App.fMainForm != null)
                App.fMainForm.CurrentStatus = MainForm.StatusType.EditingScript;
        }

        private void ScriptEditor_Deactivate(object sender, System.EventArgs e)
        {
            // Reverts only if the status is still EditingScript, so a status set by another window
            // in the meantime is kept.
            if (App.fMainForm != null && App.fMainForm.CurrentStatus == MainForm.StatusType.EditingScript)
                App.fMainForm.RevertStatus();
        }

        private void mnuHelpDiscussion_Click(object sender, System.EventArgs e)
        {
            App.OpenNewsgroup("news://news.weblog-client.example/weblog.scripting");
        }

        private void Editor_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) {
                // The popup reuses the Edit menu's own command objects, so undo and redo state is
                // refreshed before each opening.
                mnuEditUndo.Enabled = Editor.CanUndo;
                mnuEditRedo.Enabled = Editor.CanRedo;
                PopupMenu p = new PopupMenu();
                // The same command objects as the Edit menu are listed, so the popup items run the
                // same click handlers.
                MenuCommand mc = mnuEdit;
                for (int i = 0; i < mc.MenuCommands.Count; i++) {
                    p.MenuCommands.Add(mc.MenuCommands[i]);
                }
                // The popup is placed at the text area's screen origin plus the mouse offset
                // within it.
                Point sPoint = ((Control)sender).PointToScreen(new Point(0,0));
                p.TrackPopup(new Point(sPoint.X + e.X, sPoint.Y + e.Y));
            }
        }

        private void ActiveTextAreaControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            
        }

        private void mnuEditUndo_Click(object sender, EventArgs e)
        {
            this.Editor.Undo();
        }

        private void mnuEditRedo_Click(object sender, EventArgs e)
        {
            this.Editor.Redo();
        }

        /// <summary>
        /// Refreshes Undo and Redo from the editor's history each time the Edit menu is clicked, as
        /// the popup does before it opens.
        /// </summary>
        private void mnuEdit_Click(object sender, EventArgs e)
        {
            mnuEditUndo.Enabled = Editor.CanUndo;
            mnuEditRedo.Enabled = Editor.CanRedo;
        }

		
	}
}
