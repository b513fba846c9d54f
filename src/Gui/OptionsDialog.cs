/*
 * Edits user settings and one sound file per event in a modal dialog, and saves nothing until OK
 * is pressed. Load copies values from UserConfig and App into the controls while bLoading is set,
 * so the change handlers those assignments raise do not count as edits. After that, any user
 * change enables OK. Sound edits are buffered as "event|file" strings in SoundFileChanges whenever
 * the event selection moves. cmdOK_Click writes the controls to UserConfig and replays the buffer
 * into App's sound properties. The list, combo box and OK handlers share bLoading, SoundFileDirty
 * and DirtySoundEvent, and rely on each other setting and clearing them in order.
 */
using System;
using System.Collections; 
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui
{
	/// <summary>
	/// Summary description for Options.
	/// </summary>
	public class OptionsDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl MainTabs;
		private System.Windows.Forms.TabPage ApplicationTab;
		private System.Windows.Forms.Panel OKCancelPanel;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtStartupUrl;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button cmdDefaultStartupUrl;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkCheckForUpdates;
		private System.Windows.Forms.CheckBox chkDropUpdates;
		private System.Windows.Forms.TabPage SoundsTab;
		private System.Windows.Forms.GroupBox SoundGroup;
		private System.Windows.Forms.CheckBox chkEnableSounds;
		private System.Windows.Forms.CheckBox chkPlayStartupSound;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.ListBox lstSoundEvents;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Button cmdDefaultSound;
		private System.Windows.Forms.Button cmdPlaySound;
		private System.Windows.Forms.Button cmdBrowseSoundFile;
		private System.Windows.Forms.ComboBox txtSoundFile;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox chkAutoSave;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Starts true so that change events raised by InitializeComponent and by the assignments
		/// in OptionsDialog_Load are ignored. The selection handler also raises it briefly while it
		/// fills the combo box.
		/// </summary>
		private bool bLoading = true;
		/// <summary>
		/// Pending sound choices as "event|file" strings, in the order they were made. The
		/// selection handler reads them back to show unsaved edits, and cmdOK_Click applies them.
		/// </summary>
		private ArrayList SoundFileChanges = new ArrayList();
		/// <summary>
		/// True once the user has changed the combo text since the last event was loaded into it.
		/// It stays true until that edit is appended to SoundFileChanges.
		/// </summary>
		private bool SoundFileDirty = false;
		/// <summary>
		/// Name of the list event that the pending combo edit belongs to. It is set from the
		/// selection at the moment of the edit.
		/// </summary>
		private string DirtySoundEvent = "";

		public OptionsDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OptionsDialog));
			this.MainTabs = new System.Windows.Forms.TabControl();
			this.ApplicationTab = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chkAutoSave = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkDropUpdates = new System.Windows.Forms.CheckBox();
			this.chkCheckForUpdates = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cmdDefaultStartupUrl = new System.Windows.Forms.Button();
			this.txtStartupUrl = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SoundsTab = new System.Windows.Forms.TabPage();
			this.chkEnableSounds = new System.Windows.Forms.CheckBox();
			this.SoundGroup = new System.Windows.Forms.GroupBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lstSoundEvents = new System.Windows.Forms.ListBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.txtSoundFile = new System.Windows.Forms.ComboBox();
			this.cmdBrowseSoundFile = new System.Windows.Forms.Button();
			this.cmdDefaultSound = new System.Windows.Forms.Button();
			this.cmdPlaySound = new System.Windows.Forms.Button();
			this.chkPlayStartupSound = new System.Windows.Forms.CheckBox();
			this.OKCancelPanel = new System.Windows.Forms.Panel();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.MainTabs.SuspendLayout();
			this.ApplicationTab.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SoundsTab.SuspendLayout();
			this.SoundGroup.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.OKCancelPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// MainTabs
			// 
			this.MainTabs.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.ApplicationTab,
																				   this.SoundsTab});
			this.MainTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MainTabs.Location = new System.Drawing.Point(4, 4);
			this.MainTabs.Name = "MainTabs";
			this.MainTabs.SelectedIndex = 0;
			this.MainTabs.Size = new System.Drawing.Size(408, 302);
			this.MainTabs.TabIndex = 0;
			// 
			// ApplicationTab
			// 
			this.ApplicationTab.AutoScroll = true;
			this.ApplicationTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.groupBox2,
																						 this.groupBox1,
																						 this.panel1,
																						 this.txtStartupUrl,
																						 this.label1});
			this.ApplicationTab.DockPadding.All = 4;
			this.ApplicationTab.Location = new System.Drawing.Point(4, 22);
			this.ApplicationTab.Name = "ApplicationTab";
			this.ApplicationTab.Size = new System.Drawing.Size(392, 276);
			this.ApplicationTab.TabIndex = 0;
			this.ApplicationTab.Text = "Application";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.chkAutoSave});
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox2.Location = new System.Drawing.Point(4, 148);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(384, 48);
			this.groupBox2.TabIndex = 5;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Auto-Save";
			// 
			// chkAutoSave
			// 
			this.chkAutoSave.Dock = System.Windows.Forms.DockStyle.Top;
			this.chkAutoSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkAutoSave.Location = new System.Drawing.Point(3, 17);
			this.chkAutoSave.Name = "chkAutoSave";
			this.chkAutoSave.Size = new System.Drawing.Size(378, 24);
			this.chkAutoSave.TabIndex = 0;
			this.chkAutoSave.Text = "Enable auto-saving of local blog files (recommended)";
			this.chkAutoSave.CheckedChanged += new System.EventHandler(this.chkAutoSave_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.chkDropUpdates,
																					this.chkCheckForUpdates});
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox1.Location = new System.Drawing.Point(4, 69);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(384, 79);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "PowerBlog Application Updates";
			// 
			// chkDropUpdates
			// 
			this.chkDropUpdates.Dock = System.Windows.Forms.DockStyle.Top;
			this.chkDropUpdates.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkDropUpdates.Location = new System.Drawing.Point(3, 41);
			this.chkDropUpdates.Name = "chkDropUpdates";
			this.chkDropUpdates.Size = new System.Drawing.Size(378, 24);
			this.chkDropUpdates.TabIndex = 1;
			this.chkDropUpdates.Text = "Auto-install drop updates (experimental)";
			this.chkDropUpdates.CheckedChanged += new System.EventHandler(this.chkDropUpdates_CheckedChanged);
			// 
			// chkCheckForUpdates
			// 
			this.chkCheckForUpdates.Dock = System.Windows.Forms.DockStyle.Top;
			this.chkCheckForUpdates.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkCheckForUpdates.Location = new System.Drawing.Point(3, 17);
			this.chkCheckForUpdates.Name = "chkCheckForUpdates";
			this.chkCheckForUpdates.Size = new System.Drawing.Size(378, 24);
			this.chkCheckForUpdates.TabIndex = 0;
			this.chkCheckForUpdates.Text = "Check for application updates at startup";
			this.chkCheckForUpdates.CheckedChanged += new System.EventHandler(this.chkCheckForUpdates_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.cmdDefaultStartupUrl});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(4, 45);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(384, 24);
			this.panel1.TabIndex = 3;
			// 
			// cmdDefaultStartupUrl
			// 
			this.cmdDefaultStartupUrl.Dock = System.Windows.Forms.DockStyle.Right;
			this.cmdDefaultStartupUrl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdDefaultStartupUrl.Location = new System.Drawing.Point(288, 0);
			this.cmdDefaultStartupUrl.Name = "cmdDefaultStartupUrl";
			this.cmdDefaultStartupUrl.Size = new System.Drawing.Size(96, 24);
			this.cmdDefaultStartupUrl.TabIndex = 0;
			this.cmdDefaultStartupUrl.Text = "Set to default";
			this.cmdDefaultStartupUrl.Click += new System.EventHandler(this.cmdDefaultStartupUrl_Click);
			// 
			// txtStartupUrl
			// 
			this.txtStartupUrl.Dock = System.Windows.Forms.DockStyle.Top;
			this.txtStartupUrl.Location = new System.Drawing.Point(4, 24);
			this.txtStartupUrl.Name = "txtStartupUrl";
			this.txtStartupUrl.Size = new System.Drawing.Size(384, 21);
			this.txtStartupUrl.TabIndex = 2;
			this.txtStartupUrl.Text = "";
			this.txtStartupUrl.TextChanged += new System.EventHandler(this.txtStartupUrl_TextChanged);
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Location = new System.Drawing.Point(4, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(384, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "Startup URL:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SoundsTab
			// 
			this.SoundsTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.chkEnableSounds,
																					this.SoundGroup,
																					this.chkPlayStartupSound});
			this.SoundsTab.DockPadding.All = 8;
			this.SoundsTab.Location = new System.Drawing.Point(4, 22);
			this.SoundsTab.Name = "SoundsTab";
			this.SoundsTab.Size = new System.Drawing.Size(400, 276);
			this.SoundsTab.TabIndex = 1;
			this.SoundsTab.Text = "Sounds";
			// 
			// chkEnableSounds
			// 
			this.chkEnableSounds.Location = new System.Drawing.Point(16, 40);
			this.chkEnableSounds.Name = "chkEnableSounds";
			this.chkEnableSounds.Size = new System.Drawing.Size(184, 16);
			this.chkEnableSounds.TabIndex = 0;
			this.chkEnableSounds.Text = "Enable audio feedback (sounds)";
			this.chkEnableSounds.CheckedChanged += new System.EventHandler(this.chkEnableSounds_CheckedChanged);
			// 
			// SoundGroup
			// 
			this.SoundGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.panel2});
			this.SoundGroup.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SoundGroup.Location = new System.Drawing.Point(8, 40);
			this.SoundGroup.Name = "SoundGroup";
			this.SoundGroup.Size = new System.Drawing.Size(384, 228);
			this.SoundGroup.TabIndex = 1;
			this.SoundGroup.TabStop = false;
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.lstSoundEvents,
																				 this.panel3});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.DockPadding.All = 8;
			this.panel2.Location = new System.Drawing.Point(3, 17);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(378, 208);
			this.panel2.TabIndex = 0;
			// 
			// lstSoundEvents
			// 
			this.lstSoundEvents.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstSoundEvents.Items.AddRange(new object[] {
																"Startup",
																"Begin publish",
																"Blog publish success",
																"Blog publish semi-success",
																"Blog publish fail",
																"Article publish success",
																"Article publish semi-success",
																"Article publish fail",
																"Import success"});
			this.lstSoundEvents.Location = new System.Drawing.Point(8, 8);
			this.lstSoundEvents.Name = "lstSoundEvents";
			this.lstSoundEvents.Size = new System.Drawing.Size(362, 160);
			this.lstSoundEvents.TabIndex = 0;
			this.lstSoundEvents.SelectedIndexChanged += new System.EventHandler(this.lstSoundEvents_SelectedIndexChanged);
			// 
			// panel3
			// 
			this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.txtSoundFile,
																				 this.cmdBrowseSoundFile,
																				 this.cmdDefaultSound,
																				 this.cmdPlaySound});
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.DockPadding.All = 4;
			this.panel3.Location = new System.Drawing.Point(8, 172);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(362, 28);
			this.panel3.TabIndex = 1;
			// 
			// txtSoundFile
			// 
			this.txtSoundFile.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtSoundFile.Location = new System.Drawing.Point(4, 4);
			this.txtSoundFile.Name = "txtSoundFile";
			this.txtSoundFile.Size = new System.Drawing.Size(234, 21);
			this.txtSoundFile.TabIndex = 4;
			this.txtSoundFile.TextChanged += new System.EventHandler(this.txtSoundFile_TextChanged);
			this.txtSoundFile.SelectedValueChanged += new System.EventHandler(this.txtSoundFile_TextChanged);
			// 
			// cmdBrowseSoundFile
			// 
			this.cmdBrowseSoundFile.Dock = System.Windows.Forms.DockStyle.Right;
			this.cmdBrowseSoundFile.Location = new System.Drawing.Point(238, 4);
			this.cmdBrowseSoundFile.Name = "cmdBrowseSoundFile";
			this.cmdBrowseSoundFile.Size = new System.Drawing.Size(24, 20);
			this.cmdBrowseSoundFile.TabIndex = 3;
			this.cmdBrowseSoundFile.Text = "...";
			this.cmdBrowseSoundFile.Click += new System.EventHandler(this.cmdBrowseSoundFile_Click);
			// 
			// cmdDefaultSound
			// 
			this.cmdDefaultSound.Dock = System.Windows.Forms.DockStyle.Right;
			this.cmdDefaultSound.Location = new System.Drawing.Point(262, 4);
			this.cmdDefaultSound.Name = "cmdDefaultSound";
			this.cmdDefaultSound.Size = new System.Drawing.Size(56, 20);
			this.cmdDefaultSound.TabIndex = 1;
			this.cmdDefaultSound.Text = "Default";
			this.cmdDefaultSound.Click += new System.EventHandler(this.cmdDefaultSound_Click);
			// 
			// cmdPlaySound
			// 
			this.cmdPlaySound.Dock = System.Windows.Forms.DockStyle.Right;
			this.cmdPlaySound.Location = new System.Drawing.Point(318, 4);
			this.cmdPlaySound.Name = "cmdPlaySound";
			this.cmdPlaySound.Size = new System.Drawing.Size(40, 20);
			this.cmdPlaySound.TabIndex = 2;
			this.cmdPlaySound.Text = "Play";
			this.cmdPlaySound.Click += new System.EventHandler(this.cmdPlaySound_Click);
			// 
			// chkPlayStartupSound
			// 
			this.chkPlayStartupSound.Dock = System.Windows.Forms.DockStyle.Top;
			this.chkPlayStartupSound.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkPlayStartupSound.Location = new System.Drawing.Point(8, 8);
			this.chkPlayStartupSound.Name = "chkPlayStartupSound";
			this.chkPlayStartupSound.Size = new System.Drawing.Size(384, 32);
			this.chkPlayStartupSound.TabIndex = 2;
			this.chkPlayStartupSound.Text = "Play startup sound";
			this.chkPlayStartupSound.CheckedChanged += new System.EventHandler(this.chkPlayStartupSound_CheckedChanged);
			// 
			// OKCancelPanel
			// 
			this.OKCancelPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.cmdOK,
																						this.cmdCancel});
			this.OKCancelPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.OKCancelPanel.Location = new System.Drawing.Point(4, 306);
			this.OKCancelPanel.Name = "OKCancelPanel";
			this.OKCancelPanel.Size = new System.Drawing.Size(408, 40);
			this.OKCancelPanel.TabIndex = 1;
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Enabled = false;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Location = new System.Drawing.Point(264, 8);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(64, 24);
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Location = new System.Drawing.Point(336, 8);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(64, 24);
			this.cmdCancel.TabIndex = 0;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// OptionsDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(416, 350);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.MainTabs,
																		  this.OKCancelPanel});
			this.DockPadding.All = 4;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "OptionsDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.Load += new System.EventHandler(this.OptionsDialog_Load);
			this.MainTabs.ResumeLayout(false);
			this.ApplicationTab.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.SoundsTab.ResumeLayout(false);
			this.SoundGroup.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.OKCancelPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void OptionsDialog_Load(object sender, System.EventArgs e)
		{
			// Add the built-in sound paths first so that choosing one from the drop-down also
			// raises a change.
			txtSoundFile.Items.AddRange(App.ResourceSoundPaths);

			chkPlayStartupSound.Checked = UserConfig.PlayStartupSound;
			txtStartupUrl.Text = UserConfig.StartupUrl;
			chkCheckForUpdates.Checked = UserConfig.AutoUpdate;
			chkDropUpdates.Checked = UserConfig.AutoInstallDropUpdates;
			chkAutoSave.Checked = UserConfig.AutoSaveBlogs;
			// During loading this runs UpdateView through the change event, and again here for
			// an unchanged box, so the sound group matches the stored setting without enabling OK.
			chkEnableSounds.Checked = UserConfig.PlaySounds;
			UpdateView();

			// Clear the flag before selecting the first event so that handler runs normally. It
			// manages the flag itself and loads the first event's sound.
			bLoading = false;
			lstSoundEvents.SelectedIndex = 0;
		}

		private void chkPlayStartupSound_CheckedChanged(object sender, System.EventArgs e)
		{
			// Changes made while the form loads do not count as edits, so OK stays disabled until
			// the user changes something.
			if(!bLoading)
				cmdOK.Enabled = true;
		}

		/// <summary>
		/// Only reachable after an edit, because OK starts disabled and only the change handlers
		/// enable it. General settings are copied straight from the controls. Sound changes reach
		/// App only through the buffered entries below.
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			UserConfig.PlayStartupSound = chkPlayStartupSound.Checked;
			UserConfig.StartupUrl = txtStartupUrl.Text;
			UserConfig.AutoUpdate = chkCheckForUpdates.Checked;
			UserConfig.AutoInstallDropUpdates = chkDropUpdates.Checked;
			UserConfig.AutoSaveBlogs = chkAutoSave.Checked;
			UserConfig.PlaySounds = chkEnableSounds.Checked;

			// An edit to the event still selected has been saved only when the selection changed,
			// so it must be added here or it is lost.
			if(SoundFileDirty)
			{
				SoundFileChanges.Add(DirtySoundEvent + "|" + txtSoundFile.Text);
				SoundFileDirty = false;
			}

			// Sound files
			string sEvent, sFile;
			// Entries are applied in the order they were added, so the newest entry for an event
			// wins. Each entry is split at its first "|": "Startup|C:\a.wav" gives "Startup" and
			// "C:\a.wav".
			foreach (string s in SoundFileChanges)
			{
				// Every entry is built by this class as event + "|" + file, so IndexOf always
				// finds a separator. Event names contain no "|", so any "|" inside the file part
				// is kept in sFile.
				sEvent = s.Substring(0, s.IndexOf("|"));
				sFile = s.Substring(s.IndexOf("|") + 1);
				// These cases, the list items and the cases in the selection handler and the
				// Default handler must use exactly the same event names. An entry with an unknown
				// name is silently ignored.
				switch(sEvent)
				{
					case "Startup":
						App.StartupSound = sFile;
						break;
					case "Begin publish":
						App.BeginPublishSound = sFile;
						break;
					case "Blog publish success":
						App.BlogPublishSuccessSound = sFile;
						break;
					case "Blog publish semi-success":
						App.BlogPublishSemiSuccessSound = sFile;
						break;
					case "Blog publish fail":
						App.BlogPublishFailSound = sFile;
						break;
					case "Article publish success":
						App.ArticlePublishSuccessSound = sFile;
						break;
					case "Article publish semi-success":
						App.ArticlePublishSemiSuccessSound = sFile;
						break;
					case "Article publish fail":
						App.ArticlePublishFailSound = sFile;
						break;
					case "Import success":
						App.ImportSuccessSound = sFile;
						break;
				}
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Neither UserConfig nor App has been written by this point, so closing here drops every
		/// buffered change, including SoundFileChanges.
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();		
		}

		/// <summary>
		/// Setting Text raises txtStartupUrl_TextChanged, which enables OK because loading has
		/// finished.
		/// </summary>
		private void cmdDefaultStartupUrl_Click(object sender, System.EventArgs e)
		{
			// The {$App.Version$} token is stored as literal text.
			txtStartupUrl.Text = "http://www.blogclient.example/?inApp=true&version={$App.Version$}";
		}

		private void txtStartupUrl_TextChanged(object sender, System.EventArgs e)
		{
			if(!bLoading)
				cmdOK.Enabled = true;		
		}

		private void chkCheckForUpdates_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!bLoading)
				cmdOK.Enabled = true;		
		}

		private void chkDropUpdates_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!bLoading)
				cmdOK.Enabled = true;		
		}

		private void chkAutoSave_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!bLoading)
				cmdOK.Enabled = true;		
		}

		/// <summary>
		/// Unlike the other handlers, this one calls UpdateView even while loading. That way the
		/// sound group's enabled state follows the box when Load sets it.
		/// </summary>
		private void chkEnableSounds_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!bLoading)
				cmdOK.Enabled = true;		
			UpdateView();
		}

		private void UpdateView()
		{
			// Disabling the group greys out the event list and every sound control together.
			SoundGroup.Enabled = chkEnableSounds.Checked;
		}

		/// <summary>
		/// Fills the combo box for the newly selected event. The newest buffered entry for that
		/// event is used if one exists; otherwise the value currently held in App is shown.
		/// </summary>
		private void lstSoundEvents_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Save the pending edit under the event it was made for before the selection moves on.
			// Each switch appends a new "event|file" entry, so one event can gather duplicates.
			if(SoundFileDirty)
				SoundFileChanges.Add(DirtySoundEvent + "|" + txtSoundFile.Text);

			// Raise the loading flag so that loading the stored path into the combo box does not
			// count as a user edit or enable OK.
			bLoading = true;
			txtSoundFile.Text = "";			

			// The loop does not stop at the first match, so sFoundFile ends as the last matching
			// entry. This matches the newest-wins order in cmdOK_Click. For example, with entries
			// "Startup|a.wav" then "Startup|b.wav", the box shows b.wav.
			bool bFound = false;
			string sFoundFile = "";
			foreach(string s in SoundFileChanges)
			{
				// The match must start at position 0 and include the trailing "|". That way "Blog
				// publish success" matches only its own entries and never a longer name that
				// shares its prefix.
				if(s.IndexOf(lstSoundEvents.SelectedItem.ToString() + "|") == 0)
				{
					sFoundFile = s.Substring(s.IndexOf("|") + 1);
					bFound = true;
				}
			}

			// With no buffered entry, the stored App value is shown. An event name not in the
			// switch leaves the box empty.
			if(!bFound)
			{
				// Get from original settings
				if(lstSoundEvents.SelectedItem != null)
				{
					switch(lstSoundEvents.SelectedItem.ToString())
					{
						case "Startup":
							txtSoundFile.Text = App.StartupSound;
							break;
						case "Begin publish":
							txtSoundFile.Text = App.BeginPublishSound;
							break;
						case "Blog publish success":
							txtSoundFile.Text = App.BlogPublishSuccessSound;
							break;
						case "Blog publish semi-success":
							txtSoundFile.Text = App.BlogPublishSemiSuccessSound;
							break;
						case "Blog publish fail":
							txtSoundFile.Text = App.BlogPublishFailSound;
							break;
						case "Article publish success":
							txtSoundFile.Text = App.ArticlePublishSuccessSound;
							break;
						case "Article publish semi-success":
							txtSoundFile.Text = App.ArticlePublishSemiSuccessSound;
							break;
						case "Article publish fail":
							txtSoundFile.Text = App.ArticlePublishFailSound;
							break;
						case "Import success":
							txtSoundFile.Text = App.ImportSuccessSound;
							break;
					}
				}
			}
			else
				txtSoundFile.Text = sFoundFile;
				
			
			// The text set above did not mark anything dirty, because bLoading was true when
			// TextChanged fired. Clearing SoundFileDirty also discards the flag for the edit that
			// was just appended.
			bLoading = false;
			SoundFileDirty = false;
		}

		/// <summary>
		/// Wired to both TextChanged and SelectedValueChanged, so typing a path and picking a
		/// built-in path from the drop-down both count as edits.
		/// </summary>
		private void txtSoundFile_TextChanged(object sender, System.EventArgs e)
		{
			if(!bLoading)
			{
				SoundFileDirty = true;
				// Record which event the edit belongs to. The selection may change before the edit
				// is saved.
				DirtySoundEvent = lstSoundEvents.SelectedItem.ToString();
				cmdOK.Enabled = true;	
			}
			
		}

		/// <summary>
		/// The text may be a built-in "Resources/" path or a file on disk; either is passed as is.
		/// Any exception is shown to the user instead of escaping the click handler.
		/// </summary>
		private void cmdPlaySound_Click(object sender, System.EventArgs e)
		{
			if(txtSoundFile.Text != "")
			{
				try
				{
					App.PlaySoundResource(txtSoundFile.Text);
				}
				catch(Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Writing the combo text raises txtSoundFile_TextChanged. That marks the default as a
		/// pending edit for the selected event and enables OK. App is not changed until OK.
		/// </summary>
		private void cmdDefaultSound_Click(object sender, System.EventArgs e)
		{
			switch(lstSoundEvents.SelectedItem.ToString())
			{
				case "Startup":
					txtSoundFile.Text = "Resources/Sounds/thunder.wav";
					break;
				case "Begin publish":
					// Begin publish has no default sound. An empty path also makes Play do
					// nothing.
					txtSoundFile.Text = "";
					break;
				case "Blog publish success":
					txtSoundFile.Text = "Resources/Sounds/Success.wav";
					break;
				case "Blog publish semi-success":
					txtSoundFile.Text = "Resources/Sounds/BackgroundDing.wav";
					break;
				case "Blog publish fail":
					txtSoundFile.Text = "Resources/Sounds/Fail.wav";
					break;
				case "Article publish success":
					txtSoundFile.Text = "Resources/Sounds/Success.wav";
					break;
				case "Article publish semi-success":
					txtSoundFile.Text = "Resources/Sounds/BackgroundDing.wav";
					break;
				case "Article publish fail":
					txtSoundFile.Text = "Resources/Sounds/Fail.wav";
					break;
				case "Import success":
					txtSoundFile.Text = "Resources/Sounds/SomethingNew.wav";
					break;
			}
		}

		/// <summary>
		/// Only WAV files are offered. The combo text is replaced only when the dialog returns OK.
		/// Through TextChanged, that makes the chosen path a pending edit for the selected event.
		/// </summary>
		private void cmdBrowseSoundFile_Click(object sender, System.EventArgs e)
		{
			// show open dialog
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "WAV files (*.wav)|*.wav";
			dlg.Title = "Sound file";
			// Paths beginning with "Resources/" name built-in sounds rather than files on disk.
			// Only an existing file path is used to prefill the dialog. The empty catch covers
			// text that is not a valid path.
			if(!txtSoundFile.Text.StartsWith("Resources/"))
			{
				try
				{
					if(File.Exists(txtSoundFile.Text))
					{
						dlg.FileName = txtSoundFile.Text;
					}
				}
				catch{}
			}
			// Passing this as owner keeps the file dialog modal over the options dialog.
			DialogResult res = dlg.ShowDialog(this);
			if(res == DialogResult.OK)
			{
				txtSoundFile.Text = dlg.FileName;
			}
		}

	}
}
