/*
 * Keeps the main form's status bar and main menu in step with application activity and saved user
 * settings. A five-deep history of StatusType values is pushed when CurrentStatus changes and
 * popped by RevertStatus. A change enables StatusBarTickerTrigger, and StatusbarTicker_Tick then
 * redraws the date and time, a spaced-out status name and an icon taken from Images16 by the
 * status value. Status text has two layers: SetTempStatusText saves the lasting text in
 * RealStatusText before showing a temporary one, and mouse movement over the form or its main
 * controls calls ResetStatusText to put the lasting text back. ConfigMenu loads the menu from an
 * embedded XML resource, then calls the same click handlers a user would until each view toggle
 * matches App.UserViewSettings. The other handlers route menu commands to dialogs, publish modes
 * and drop imports, attaching import event handlers only around the one drop call.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Galvirel.Applications;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.PowerBlog;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls;
using Galvirel.Applications.BlogObjects.Publishing;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
	public partial class MainForm : System.Windows.Forms.Form {
		/// <summary>
		/// Hooks MouseMove on the form and on each listed control, so moving the pointer over any
		/// of them restores the saved status text, for example after a menu description was shown.
		/// A control that is not listed here leaves a temporary text in place.
		/// </summary>
		private void AddMouseMoveEventHandlers() {

			this.MouseMove += new MouseEventHandler(this.MainForm_MouseMove);
			this.BlogTitle.MouseMove += new MouseEventHandler(this.MainFormControls_MouseMove);
			this.BlogTitleArea.MouseMove += new MouseEventHandler(this.MainFormControls_MouseMove);
			this.MainToolbar.MouseMove += new MouseEventHandler(this.MainFormControls_MouseMove);
			this.BlogTree.MouseMove += new MouseEventHandler(this.MainFormControls_MouseMove);
			this.ViewTabs.MouseMove += new MouseEventHandler(this.MainFormControls_MouseMove);
			this.txtLog.MouseMove += new MouseEventHandler(this.MainFormControls_MouseMove);
			this.sbStatusBar.MouseMove += new MouseEventHandler(this.MainFormControls_MouseMove);
		}

		/// <summary>
		/// The coordinates are not used; every mouse move, wherever it lands, only restores the
		/// lasting status text.
		/// </summary>
		public void MainFormControls_MouseMove(object sender, int x, int y) {
			this.ResetStatusText();
		}

		/// <summary>
		/// Routes the standard mouse event to the coordinate overload, so the form and its controls
		/// share one reset path.
		/// </summary>
		public void MainFormControls_MouseMove(object sender, MouseEventArgs e) {
			this.MainFormControls_MouseMove(sender, e.X, e.Y);
		}

		public void MainForm_MouseMove(object sender, MouseEventArgs e) {
			this.MainFormControls_MouseMove(sender, e.X, e.Y);
		}

		/// <summary>
		/// Each button's tooltip is copied into its Text so the buttons show captions. This has to
		/// happen before SizeMainToolbar, which adds caption height only when some button has text.
		/// </summary>
		private void ConfigToolbar() {
			this.MainToolbar.ImageList = this.Images16;
			for (int i = 0; i < this.MainToolbar.Buttons.Count; i++)
				this.MainToolbar.Buttons[i].Text = this.MainToolbar.Buttons[i].ToolTipText;
			this.SizeMainToolbar();
		}

		/// <summary>
		/// The button height is the image height plus padding, plus room for captions. The toolbar
		/// height then adds its divider and border. Example: 16-pixel images with captions give
		/// 6+16+16 = 38 for each button; a divider makes it 40, and a Fixed3D border makes the
		/// toolbar 44. A hidden toolbar gets height 0, so its panel collapses.
		/// </summary>
		private void SizeMainToolbar() {
			if (!this.MainToolbar.Visible) {
				this.MainToolbar.Height = 0;
				this.ToolbarPanel.Height = 0;
				return;
			}

			int height = 6 + this.MainToolbar.ImageSize.Height;

			// The scan stops at the first button with a non-empty caption, so one captioned button
			// is enough to reserve caption height for every button.
			bool anyHasText = false;
			for (int i = 0; i < this.MainToolbar.Buttons.Count; i++)
				if (this.MainToolbar.Buttons[i].Text != "") {
					anyHasText = true;
					break;
				}

			if (anyHasText)
				height += 16;

			// Button height is fixed before the divider and border are added, because those
			// enlarge only the toolbar and not each button.
			this.MainToolbar.ButtonSize = new Size(this.MainToolbar.ButtonSize.Width, height);
			if (this.MainToolbar.Divider)
				height += 2;
			if (this.MainToolbar.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
				height += 2;
			else if (this.MainToolbar.BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D)
				height += 4;

			this.MainToolbar.Height = height;
			// The holding panel follows the toolbar, so the layout below moves up or down with it.
			this.ToolbarPanel.Height = this.MainToolbar.Height;
		}

		public void MainToolbar_Resize(object sender, System.EventArgs e) {
			if (this.MainToolbar.Buttons.Count > 1) {
				if (this.MainToolbar.ImageSize.Height == 16 && this.MainToolbar.Buttons[1].Text == "")
					return;
				if (this.MainToolbar.ImageSize.Height != 32 && this.MainToolbar.Buttons[1].Text != "")
					return;
			}
		}

		/// <summary>
		/// Pops the history only if the current status is still the given one. Otherwise nothing
		/// changes and the current status is returned. Example: if SavingBlog was pushed and then
		/// PublishingBlog, RevertStatus(SavingBlog) returns PublishingBlog and keeps both entries.
		/// </summary>
		public MainForm.StatusType RevertStatus(MainForm.StatusType fromStatusType) {

			if (this.CurrentStatus == fromStatusType)
				return this.RevertStatus();
			else
				return this.CurrentStatus;

		}

		/// <summary>
		/// Shifts every history slot one step toward current. Idle fills the oldest slot, so after
		/// five reverts with no new pushes the status is Idle. Progress is cleared on each revert.
		/// </summary>
		public MainForm.StatusType RevertStatus() {

			this.stCurrentStatus = this.stPreviousStatus0;
			this.stPreviousStatus0 = this.stPreviousStatus1;
			this.stPreviousStatus1 = this.stPreviousStatus2;
			this.stPreviousStatus2 = this.stPreviousStatus3;
			this.stPreviousStatus3 = this.stPreviousStatus4;
			this.stPreviousStatus4 = MainForm.StatusType.Idle;
			this.CurrentStatus = this.stCurrentStatus;
			this.Progress = 0;
			return this.stCurrentStatus;

		}

		/// <summary>
		/// Setting the same value again does nothing, so repeated sets do not fill the history with
		/// duplicates. Otherwise the old current status is pushed, the oldest entry
		/// (stPreviousStatus4) is dropped, and the ticker trigger is enabled; the display itself is
		/// not redrawn here.
		/// </summary>
		public MainForm.StatusType CurrentStatus {
			set {

				if (this.stCurrentStatus == value)
					return;

				// Slots are copied from oldest to newest so each one is read before it is
				// overwritten.
				this.stPreviousStatus4 = this.stPreviousStatus3;
				this.stPreviousStatus3 = this.stPreviousStatus2;
				this.stPreviousStatus2 = this.stPreviousStatus1;
				this.stPreviousStatus1 = this.stPreviousStatus0;
				this.stPreviousStatus0 = this.stCurrentStatus;
				this.stCurrentStatus = value;
				this.StatusBarTickerTrigger.Enabled = true;
			}
			get { return this.stCurrentStatus; }
		}

		/// <summary>
		/// Same as CurrentStatus, but it redraws the status bar at once by calling the tick handler
		/// directly. The handler does not read its null sender and arguments.
		/// </summary>
		public MainForm.StatusType Status {
			set {
				this.CurrentStatus = value;
				this.StatusbarTicker_Tick(null, null);
			}
			get { return this.CurrentStatus; }
		}

		/// <summary>
		/// Every read flips the value between 1 and 0 and returns the new value. Reading it twice
		/// in one tick, or in a debugger, therefore changes the animation phase.
		/// </summary>
		private int StatusIconToggle {
			get {

				if (this.iStatusIconToggle == 0)
					this.iStatusIconToggle = 1;
				else
					this.iStatusIconToggle = 0;
				return this.iStatusIconToggle;
			}
		}

		/// <summary>
		/// The status icon of each image, made on first use and kept, so the ticker makes no new
		/// bitmap or icon handle on each tick.
		/// </summary>
		private System.Collections.Hashtable StatusIcons = new System.Collections.Hashtable();
		/// <summary>
		/// Looks up the cache by image index. A missing entry is converted once from a copy of the
		/// Images16 image through ImageToIcon; later calls return the same Icon.
		/// </summary>
		private Icon StatusIcon(int index) {
			if (this.StatusIcons[index] == null)
				this.StatusIcons[index] = this.ImageToIcon(new Bitmap(this.Images16.Images[index]));
			return (Icon)this.StatusIcons[index];
		}

		/// <summary>
		/// Clearing RealStatusText makes the text set here the lasting text, so a later
		/// ResetStatusText has nothing to restore.
		/// </summary>
		public void SetStatusText(string t) {
			this.RealStatusText = "";
			this.MainStatusPanel.Text = t;
		}

		/// <summary>
		/// The setter goes through Control.Invoke, so SetStatusText runs on the form's UI thread
		/// and the caller waits until it has run. The getter returns the saved lasting text while a
		/// temporary text is on show.
		/// </summary>
		public string StatusText {
			set {

				System.Action<string> d = new Action<string>(this.SetStatusText);
				object[] a = new object[1];
				a[0] = value;
				base.Invoke(d, a);
			}
			get {
				if (this.RealStatusText == "")
					return this.MainStatusPanel.Text;
				else
					return this.RealStatusText;
			}
		}

		private System.Delegate SetTempStatusText_Delegate {
			get {
				return new Action<string>(this.SetTempStatusText);
			}
		}

		/// <summary>
		/// The lasting text is saved only when nothing is saved yet, so a chain of temporary texts
		/// still restores the first one. If the lasting text was itself empty, nothing is saved and
		/// nothing is restored. The text is also copied into App.PublishQueue.ActivityText. Unlike
		/// the StatusText setter, this runs on the caller's thread without Invoke.
		/// </summary>
		public void SetTempStatusText(string text) {

			if (this.RealStatusText == "")
				this.RealStatusText = this.MainStatusPanel.Text;
			this.MainStatusPanel.Text = text;
			App.PublishQueue.ActivityText = text;
		}

		/// <summary>
		/// The getter returns whatever the panel shows now, temporary or lasting.
		/// </summary>
		public string TempStatusText {
			set {
				this.SetTempStatusText(value);
			}
			get {
				return this.MainStatusPanel.Text;
			}
		}

		/// <summary>
		/// Restores through the StatusText setter, so the call is marshalled and SetStatusText
		/// clears RealStatusText. Later mouse moves then do nothing until another temporary text is
		/// set.
		/// </summary>
		public void ResetStatusText() {
			if (this.RealStatusText != "")
				this.StatusText = this.RealStatusText;
		}

		/// <summary>
		/// The date panel is assigned only when the formatted text changes, which avoids redrawing
		/// it on every tick.
		/// </summary>
		private void StatusbarTicker_Tick(object sender, System.EventArgs e) {

			try {

				string date = DateTime.Now.ToShortDateString() + ' ' + DateTime.Now.ToShortTimeString();
				if (date != this.DateTimePanel.Text)
					this.DateTimePanel.Text = date;

				// Inserts a space before each character after the first that equals its own upper
				// case, so the enum name SavingBlog becomes "Saving Blog". After an insert, i++
				// steps onto the moved capital, and the loop's own i++ then passes it. Digits
				// equal their upper case too, so a digit also gets a space before it.
				string opText = this.CurrentStatus.ToString();
				for (int i = 1; i < opText.Length; i++)
					if (opText.Substring(i, 1).ToUpper() == opText.Substring(i, 1)) {
						opText = opText.Substring(0, i) + " " + opText.Substring(i);
						i++;
					}
				// Icon index is the status's integer value, so the Images16 order must follow the
				// StatusType values. The two active states alternate each tick between two images
				// chosen by the toggle.
				switch (this.CurrentStatus) {
					case MainForm.StatusType.SavingBlog:
						this.StatusImagePanel.Icon = this.StatusIcon((int)this.CurrentStatus + this.StatusIconToggle);
						break;
					case MainForm.StatusType.PublishingBlog:
						this.StatusImagePanel.Icon = this.StatusIcon((int)this.CurrentStatus + this.StatusIconToggle * 24);
						break;
					default:
						// For other states the icon is only set again when the status text changes.
						if (this.OperationStatus.Text != opText)
							this.StatusImagePanel.Icon = this.StatusIcon((int)this.CurrentStatus);
						break;
				}
				// The text is assigned only after the icon switch. The default branch compares
				// against the old text, and assigning first would stop it from ever updating the
				// icon.
				if (this.OperationStatus.Text != opText)
					this.OperationStatus.Text = opText;
			} catch (Exception ex) {
				try {
					this.Log(ex.Message, Util.LogLevel.BASIC, Util.LogEventSeverity.Error);
				} catch { }
			}
		}

		/// <summary>
		/// Builds the menu from the embedded MainMenu.xml. For each toggle it compares the menu
		/// check with the saved setting and calls the click handler only on a mismatch, because
		/// those handlers flip state rather than set it.
		/// </summary>
		private void ConfigMenu() {
			XmlDocument xmlMainMenu = (XmlDocument)App.GetEmbeddedResource("Resources/MainMenu.xml");

			Galvirel.Applications.Util.Menuing.MagicMenuLoader.LoadMenu(this, Images16, this.MainMenu.MenuCommands, xmlMainMenu.SelectSingleNode("/menu"));
			Crownwood.Magic.Menus.MenuCommand cmd;

			// AutoPreview is set straight from the setting; its handler is not called at startup.
			cmd = MenuCmdByName(new string[] {"View","AutoPreview"});
			cmd.Checked = App.UserViewSettings.AutoPreview;

			cmd = MenuCmdByName(new string[] {"View","Log","Show Log"});
			// This handler acts only while bMenuToggle is false, so the log view matches the
			// setting only in that case.
			if(cmd.Checked != App.UserViewSettings.DisplayLog)
				this.MainMenuViewLogShow_Log_Click(cmd,new System.EventArgs());

			cmd = MenuCmdByName(new string[] {"View","Log","Log To File"});
			if(cmd.Checked != App.UserViewSettings.LogToFile)
				this.MainMenuViewLogLog_To_File_Click(cmd,new System.EventArgs());
			
			cmd = MenuCmdByName(new string[] {"View","Toolbar","Show Toolbar"});
			if(cmd.Checked != App.UserViewSettings.DisplayMainToolbar)
				this.MainMenuViewToolbarShow_Toolbar_Click(cmd,new System.EventArgs());
			
			cmd = MenuCmdByName(new string[] {"View","Toolbar","Show Captions"});
			if(cmd.Checked != App.UserViewSettings.DisplayMainToolbarCaptions)
				this.MainMenuViewToolbarShow_Captions_Click(cmd,new System.EventArgs());
			
			cmd = MenuCmdByName(new string[] {"View","Preview Pane"});
			if(cmd.Checked != App.UserViewSettings.DisplayPreviewPane)
				this.MainMenuViewPreview_Pane_Click(cmd,new System.EventArgs());
			
			cmd = MenuCmdByName(new string[] {"View","Status Bar"});
			if(cmd.Checked != App.UserViewSettings.DisplayStatusBar)
				this.MainMenuViewStatus_Bar_Click(cmd,new System.EventArgs());
			
			cmd = MenuCmdByName(new string[] {"View","Title Panel"});
			if(cmd.Checked != App.UserViewSettings.DisplayTitlePanel)
				this.MainMenuViewTitle_Panel_Click(cmd,new System.EventArgs());
			
			cmd = MenuCmdByName(new string[] {"View","Log","Focus On Log Window"});
			if(cmd.Checked != App.UserViewSettings.FocusLogWindow)
				this.MainMenuViewLogFocus_On_Log_Window_Click(cmd,new System.EventArgs());

			// Only this lookup is null-checked; the command is hidden once Registration reports
			// the product registered.
			cmd = MenuCmdByName(new string[] {"Tools","Register PowerBlog Personal Client"});
			if(cmd != null && Registration.IsRegistered)
				cmd.Visible = false;

			// The log-level handlers receive the register command as sender but do not read it;
			// each one only sets LogLevel. An unlisted level leaves LogLevel unchanged.
			switch(App.UserViewSettings.LogLevel) {
				case Util.LogLevel.NONE:
					this.MainMenuViewLogLog_LevelNONE_Click(cmd,new System.EventArgs());
					break;
				case Util.LogLevel.BASIC:
					this.MainMenuViewLogLog_LevelBASIC_Click(cmd,new System.EventArgs());
					break;
				case Util.LogLevel.DETAILED:
					this.MainMenuViewLogLog_LevelDETAILED_Click(cmd,new System.EventArgs());
					break;
				case Util.LogLevel.DEBUG:
					this.MainMenuViewLogLog_LevelDEBUG_Click(cmd,new System.EventArgs());
					break;
				default:
					break;
			}

			// Small is checked first. Only when that does not apply is Large looked up, and its
			// handler runs only if the setting is Large and the item is not already checked.
			cmd = MenuCmdByName(new string[] {"View","Toolbar","Icon Size", "Small"});
			if(App.UserViewSettings.MainToolbarIconSize == IconSize.Small && cmd.Checked == false)
				this.MainMenuViewToolbarIcon_SizeSmall_Click(cmd, new System.EventArgs());
			else {
				cmd = MenuCmdByName(new string[] {"View","Toolbar","Icon Size", "Large"});
				if(App.UserViewSettings.MainToolbarIconSize == IconSize.Large && cmd.Checked == false)
					this.MainMenuViewToolbarIcon_SizeLarge_Click(cmd, new System.EventArgs());
			}

		}

		#region MainMenu Events

		public void MainMenuFileExit_Click(object sender, System.EventArgs e) {
			this.Close();
		}

		/// <summary>
		/// Shows the highlighted command's description as temporary text, which the next mouse move
		/// over the form replaces with the lasting text.
		/// </summary>
		private void MainMenu_Selected(Crownwood.Magic.Menus.MenuCommand menuCommand) {
			this.TempStatusText = menuCommand.Description;
		}

		/// <summary>
		/// Create a new Blog
		/// </summary>
		public void MainMenuFileNew_Blog_Click(object sender, System.EventArgs e) {
			this.StartNewBlog();
		}

		/// <summary>
		/// Create a new Article
		/// </summary>
		public void MainMenuFileNew_Blog_Article_Click(object sender, System.EventArgs e) {
			this.StartNewArticle();
		}

		/// <summary>
		/// Open an existing Blog by appending an existing blog file to the collection
		/// </summary>
		public void MainMenuFileOpen_Blog_Click(object sender, System.EventArgs e) {
			this.ShowOpenBlogDialog();
		}

		/// <summary>
		/// Add a new blog to the collection
		/// </summary>
		public void MainMenuFileAdd_New_Blog_Click(object sender, System.EventArgs e) {
			this.ShowNewBlogDialog();
		}

		/// <summary>
		/// Add an existing blog file to the collection
		/// </summary>
		public void MainMenuFileAdd_Blog_Click(object sender, System.EventArgs e) {
			this.ShowOpenBlogDialog();
		}

		/// <summary>
		/// Import articles from an xml document into the currently selected Blog
		/// </summary>
		public void MainMenuFileImportBlog_Articles_Click(object sender, System.EventArgs e) {
			this.ShowImportBlogArticlesDialog();
		}

		/// <summary>
		/// Import a drops articles into the currently selected blog's local collection
		/// </summary>
		public void MainMenuFileImportDrop_Click(object sender, System.EventArgs e) {
			this.ShowImportDropDialog();
		}

		/// <summary>
		/// Creates an xml doc in RSS 2.0 format from the current's blogs articles
		/// </summary>
		public void MainMenuFileExportRSS_20_Document_Click(object sender, System.EventArgs e) {
			this.ShowExportRSSDialog();
		}

		/// <summary>
		/// Copy the selected drop articles to the local blog collection
		/// </summary>
		public void MainMenuFileExportSelected_Drop_Click(object sender, System.EventArgs e) {
			this.ExportSelectedDrop();
		}

		/// <summary>
		/// Copy all remote blog posts to the local blog collection, regardless of whether they
		/// are already in the local collection or not.
		/// </summary>
		public void MainMenuFileExportAll_Drops_Click(object sender, System.EventArgs e) {
			this.ExportSelectedBlogDrops();
		}

		/// <summary>
		/// Close the selected tab
		/// </summary>
		public void MainMenuFileClose_Click(object sender, System.EventArgs e) {
			// Does nothing when no tab is selected.
			if (this.DocList.SelectedTab != null)
				this.CloseDocListPage(this.DocList.SelectedTab);
		}

		/// <summary>
		/// Close all open tabs
		/// </summary>
		public void MainMenuFileClose_All_Click(object sender, System.EventArgs e) {
			// Walks backwards so that closing a page does not shift the indices still to be
			// visited. Each page is selected first because the close handler gets only the list
			// and empty arguments, so the selection is what identifies the page.
			for (int i = this.DocList.TabPages.Count - 1; i >= 0; i--) {
				this.DocList.SelectedTab = this.DocList.TabPages[i];
				this.DocList_ClosePressed(this.DocList, new System.EventArgs());
			}

		}

		/// <summary>
		/// Save the selected blog
		/// </summary>
		public void MainMenuFileSave_Blog_Click(object sender, System.EventArgs e) {
			this.SaveBlog();
		}

		/// <summary>
		/// Save the selected blog as (prompts for filename change)
		/// </summary>
		public void MainMenuFileSave_Blog_As_Click(object sender, System.EventArgs e) {
			this.SaveBlogAs();
		}

		/// <summary>
		/// Export the selected article as html or as a ba file(without connection to the colleciton)
		/// </summary>
		public void MainMenuFileSave_Article_copy_As__Click(object sender, System.EventArgs e) {
			// Without a selected article nothing happens. The default name is the title plus
			// ".ba", so "My Post" becomes "My Post.ba". FilterIndex is 1-based: 1 writes the
			// article XML and 2 writes generated HTML. Any error in either branch is shown in a
			// message box.
			Article article = this.SelectedArticle;
			if (article != null) {

				SaveFileDialog sfd = new SaveFileDialog();
				sfd.Title = "Save article copy";
				sfd.FileName = article.Title + ".ba";
				sfd.Filter = "Article files (*.ba)|*.ba|HTML files (*.htm,*.html)|*.htm;*.html";

				if (sfd.ShowDialog() != DialogResult.Cancel) {

					try {
						switch (sfd.FilterIndex) {

							case 1: {
								XmlDocument xdSave = new XmlDocument();
								// Loading OuterXml into a new document makes the article node the
								// root, so the file holds that article alone without its
								// collection.
								xdSave.LoadXml(article.ArticleNode.OuterXml);
								xdSave.Save(sfd.FileName);
								break;
							}

							case 2: {

								string saveText = Util.GenerateArticleHtml(article);
								// The finally closes the writer even if Write throws; the
								// exception then reaches the outer catch.
								StreamWriter outfile = System.IO.File.CreateText(sfd.FileName);
								try {
									outfile.Write(saveText);
								} finally {
									outfile.Close();
								}
								break;
							}
						}
					} catch (Exception ex) {
						MessageBox.Show(this, ex.Message, "Error while saving file", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Save all open blogs
		/// </summary>
		public void MainMenuFileSave_All_Click(object sender, System.EventArgs e) {
			// Saves blogs in list order. An exception from one Save leaves the remaining blogs
			// unsaved and propagates.
			for (int blogIndex = 0;blogIndex < this.LoadedBlogs.Count;blogIndex++)
				this.LoadedBlogs[blogIndex].Save();
		}

		public void MainMenuEditFind_Click(object sender, System.EventArgs e) {
			if (this.SelectedBlogBrowser != null)
				this.SelectedBlogBrowser.ShowFind();
		}

		public void MainMenuEditReplace_Click(object sender, System.EventArgs e) {
			// A new modeless dialog is made on each click and linked to this form.
			ReplaceDialog rd = new ReplaceDialog();
			rd.MainForm = this;
			rd.Show();
		}

		#region View Menu

		public void MainMenuViewToolbarShow_Toolbar_Click(object sender, System.EventArgs e) {
			this.ToggleShowToolbar();
		}

		public void MainMenuViewToolbarShow_Captions_Click(object sender, System.EventArgs e) {
			this.ToggleToolbarCaptions();
		}

		public void MainMenuViewToolbarIcon_SizeSmall_Click(object sender, System.EventArgs e) {
			this.SetMainToolbarIconSize(false);
		}

		public void MainMenuViewToolbarIcon_SizeLarge_Click(object sender, System.EventArgs e) {
			this.SetMainToolbarIconSize(true);
		}

		public void MainMenuViewStatus_Bar_Click(object sender, System.EventArgs e) {
			this.ToggleStatusBarVisibility();
		}

		public void MainMenuViewRefresh_Lists_Click(object sender, System.EventArgs e) {
			// Only pages whose control is exactly BlogBrowser are refreshed; a type derived from
			// it does not pass this equality test.
			foreach (Crownwood.Magic.Controls.TabPage tabPage in this.DocList.TabPages) {
				System.Windows.Forms.Control control = tabPage.Control;
				if (control.GetType() == typeof(BlogBrowser))
					((BlogBrowser)control).ResetArticleList();
			}
		}

		/// <summary>
		/// A selected web browser takes priority. The blog list is reloaded only when no web
		/// browser is selected. Refresh2 takes its argument by reference, so a local null is
		/// passed.
		/// </summary>
		public void MainMenuViewRefresh_Current_Browser_Click(object sender, System.EventArgs e) {
			object nulObj = null;
			if (this.SelectedWebBrowser != null)
				this.SelectedWebBrowser.Browser.Refresh2(ref nulObj);
			else {
				if (this.SelectedBlogBrowser != null)
					this.SelectedBlogBrowser.ResetArticleList();
			}
		}

		public void MainMenuViewNew_Web_Browser_Click(object sender, System.EventArgs e) {
			this.OpenBrowser();
		}

		public void MainMenuViewNew_External_Web_Browser_Click(object sender, System.EventArgs e) {
			App.OpenExternalBrowser(UserConfig.StartupUrl);
		}

		public void MainMenuViewTitle_Panel_Click(object sender, System.EventArgs e) {
			this.ToggleTitlePanelVisibility();
		}

		public void MainMenuViewAutoPreview_Click(object sender, System.EventArgs e) {
			this.ToggleAutoPreview();
		}

		public void MainMenuViewPreview_Pane_Click(object sender, System.EventArgs e) {
			this.TogglePreviewPane();
		}

		public void MainMenuViewHighlight_Hover_Click(object sender, System.EventArgs e) {
			this.ToggleHoverRows();
		}

		public void MainMenuViewLogShow_Log_Click(object sender, System.EventArgs e) {
			if (!bMenuToggle)
				this.ToggleLogView();
		}

		/// <summary>
		/// Looks up the command itself and ignores sender, toggles the check and stores it.
		/// ConfigMenu relies on this, calling the handler once to flip it to match the setting.
		/// </summary>
		public void MainMenuViewLogLog_To_File_Click(object sender, System.EventArgs e) {
			Crownwood.Magic.Menus.MenuCommand cmd = MenuCmdByName(new string[] {"View","Log","Log To File"});
			cmd.Checked = !cmd.Checked;
			App.UserViewSettings.LogToFile = cmd.Checked;
		}

		public void MainMenuViewLogFocus_On_Log_Window_Click(object sender, System.EventArgs e) {
			Crownwood.Magic.Menus.MenuCommand cmd = MenuCmdByName(new string[] {"View","Log","Focus On Log Window"});
			cmd.Checked = !cmd.Checked;
			App.UserViewSettings.FocusLogWindow = cmd.Checked;
		}

		/// <summary>
		/// Each log-level item sets LogLevel directly; it does not toggle.
		/// </summary>
		public void MainMenuViewLogLog_LevelNONE_Click(object sender, System.EventArgs e) {
			this.LogLevel = Util.LogLevel.NONE;
		}

		public void MainMenuViewLogLog_LevelBASIC_Click(object sender, System.EventArgs e) {
			this.LogLevel = Util.LogLevel.BASIC;
		}

		public void MainMenuViewLogLog_LevelDETAILED_Click(object sender, System.EventArgs e) {
			this.LogLevel = Util.LogLevel.DETAILED;
		}

		public void MainMenuViewLogLog_LevelDEBUG_Click(object sender, System.EventArgs e) {
			this.LogLevel = Util.LogLevel.DEBUG;
		}

		#endregion

		#region Blog Menu

		/// <summary>
		/// Create a new Blog
		/// </summary>
		public void MainMenuBlogNew_Blog_Click(object sender, System.EventArgs e) {
			this.ShowNewBlogDialog();
		}

		/// <summary>
		/// Create a new Article
		/// </summary>
		public void MainMenuBlogNew_Blog_Article_Click(object sender, System.EventArgs e) {
			this.StartNewArticle();
		}

		/// <summary>
		/// Publish articles marked as New or Updated (default action)
		/// </summary>
		public void MainMenuBlogPublish_New__Updated_default_Click(object sender, System.EventArgs e) {
			// Like the other publish items, does nothing when no blog is selected. This entry and
			// the New and Updated submenu item both use PublishNewAndUpdated.
			Blog blog = this.SelectedBlog;
			if (blog != null)
				this.PublishBlog(blog, Drop.PublishMode.PublishNewAndUpdated);
		}

		/// <summary>
		/// Publish all articles
		/// </summary>
		public void MainMenuBlogPublishAll_articles_update_all_posts_Click(object sender, System.EventArgs e) {
			Blog blog = this.SelectedBlog;
			if (blog != null)
				this.PublishBlog(blog, Drop.PublishMode.PublishAll);
		}

		/// <summary>
		/// Publish articles marked New or Updated (default action)
		/// </summary>
		public void MainMenuBlogPublishNew_and_updated_articles_Click(object sender, System.EventArgs e) {
			Blog blog = this.SelectedBlog;
			if (blog != null)
				this.PublishBlog(blog, Drop.PublishMode.PublishNewAndUpdated);
		}

		/// <summary>
		/// Publish articles with status of New
		/// </summary>
		public void MainMenuBlogPublishNew_articles_only_Click(object sender, System.EventArgs e) {
			Blog blog = this.SelectedBlog;
			if (blog != null)
				this.PublishBlog(blog, Drop.PublishMode.PublishNew);
		}

		/// <summary>
		/// Publish via direct connection
		/// </summary>
		public void MainMenuBlogPublishRemotely_no_article_updates_Click(object sender, System.EventArgs e) {
			Blog blog = this.SelectedBlog;
			if (blog != null)
				this.PublishBlog(blog, Drop.PublishMode.Remote);
		}

		/// <summary>
		/// Create a new drop publishing mechanism
		/// </summary>
		public void MainMenuBlogNew_Drop_Publishing_Mechanism_Click(object sender, System.EventArgs e) {
			Blog blog = this.SelectedBlog;
			if (blog != null)
				this.ShowNewDropDialog(blog);
		}

		/// <summary>
		/// Import the recent articles into the local collection
		/// </summary>
		public void MainMenuBlogImport_Recent_Articles_Click(object sender, System.EventArgs e) {

			// Imports only when a blog is selected and it has a default drop.
			Blog blog = this.SelectedBlog;
			if (blog != null)
				if (blog.DefaultDrop != null)
					this.ImportRecentArticles(blog.DefaultDrop);

		}
		
		/// <summary>
		/// copy all remote posts into local collection
		/// </summary>
		public void MainMenuBlogImport_All_Articles_Click(object sender, System.EventArgs e) {
			Blog blog = this.SelectedBlog;
			if (blog != null)
				if (blog.DefaultDrop != null)
					this.ImportAllArticles(blog.DefaultDrop);
		}

		public void MainMenuBlogImport_Templates_Click(object sender, System.EventArgs e) {

			Blog blog = this.SelectedBlog;
			if (blog != null)
				if (blog.DefaultDrop != null) {
					Drop sc = blog.DefaultDrop;
					this.ImportRemoteTemplates(sc);
				}

		}

		/// <summary>
		/// Handlers are attached before the import and detached right after it returns, so repeated
		/// imports do not stack duplicate subscriptions. LogEvent is removed with a new delegate,
		/// which equals the added one because both share the same target and method. If the import
		/// throws, the handlers stay attached.
		/// </summary>
		public void ImportRemoteTemplates(Drop drop) {

			DescribedEventHandler deleteStarted = new DescribedEventHandler(this.Drop_ImportStarted);
			drop.ImportStarted += deleteStarted;
			StatusUpdateEventHandler deleteProgress = new StatusUpdateEventHandler(this.Drop_ImportProgress);
			drop.ImportProgress += deleteProgress;
			DescribedEventHandler deleteStopped = new DescribedEventHandler(this.Drop_ImportStopped);
			drop.ImportStopped += deleteStopped;
			drop.LogEvent += new Drop.DropLogEventHandler(this.Drop_LogEvent);

			drop.ImportRemoteTemplates();

			drop.ImportStarted -= deleteStarted;
			drop.ImportProgress -= deleteProgress;
			drop.ImportStopped -= deleteStopped;
			drop.LogEvent -= new Drop.DropLogEventHandler(this.Drop_LogEvent);
		}

		/// <summary>
		/// Toggles whether the selected blog is enabled for publishing
		/// </summary>
		public void MainMenuBlogEnabled_Click(object sender, System.EventArgs e) {
			// Flips the blog's publish flag and copies the result into the menu check, so both
			// always agree after a click.
			if (this.SelectedBlog != null) {
				Crownwood.Magic.Menus.MenuCommand cmd = MenuCmdByName(new string[] {"Blog","Enabled"});
				Blog blog = this.SelectedBlog;
				if (blog != null) {
					blog.PublishEnabled = !blog.PublishEnabled;
					cmd.Checked = blog.PublishEnabled;
				}
			}
		}

		/// <summary>
		/// Makes the selected blog the primary blog
		/// </summary>
		public void MainMenuBlogPrimary_Click(object sender, System.EventArgs e) {
			if (this.SelectedBlog != null)
				this.BlogTree.PrimaryBlog = this.SelectedBlog;
		}

		/// <summary>
		/// edit the selected blog's properties
		/// </summary>
		public void MainMenuBlogDescription_Click(object sender, System.EventArgs e) {
			if (this.SelectedBlog != null)
				this.ShowBlogDescriptionDialog(this.SelectedBlog);
		}

		/// <summary>
		/// configure the selected blog's update settings
		/// </summary>
		public void MainMenuBlogConfiguration_Click(object sender, System.EventArgs e) {
			if (this.SelectedBlog != null)
				this.ShowBlogConfigurationDialog(this.SelectedBlog);
		}

		/// <summary>
		/// close all open editor windows that participate in the selected blog
		/// </summary>
		public void MainMenuBlogClose_Open_Articles_Click(object sender, System.EventArgs e) {
			// Walks backwards so that, if closing a window removes it from App.EditorWindows, the
			// indices still to be visited do not shift. Windows with no article are skipped.
			Blog blog = this.SelectedBlog;
			if (blog != null) {
				for (int editorIndex = App.EditorWindows.Count - 1; editorIndex >= 0; editorIndex--)
					if (App.EditorWindows[editorIndex].Article != null)
						if (App.EditorWindows[editorIndex].Article.OwnerBlog == blog)
							App.EditorWindows[editorIndex].Close();
			}
		}

		public void MainMenuBlogRemove_Click(object sender, System.EventArgs e) {
			if (this.SelectedBlog != null)
				this.QueryRemoveBlog(this.SelectedBlog);
		}

		/// <summary>
		/// Display the currently selected blog in a web browser (if the blog has been published
		/// the location of its url is used, otherwise the local file is displayed)
		/// </summary>
		public void MainMenuBlogView_In_Browser_Click(object sender, System.EventArgs e) {
			// The address comes first from the blog's Url, then from its default drop's Url, and
			// otherwise a browser opens with no address given.
			if (this.SelectedBlog != null) {
				if (this.SelectedBlog.Url != "")
					this.OpenBrowser(this.SelectedBlog.Url);
				else
					if (this.SelectedBlog.DefaultDrop != null)
						this.OpenBrowser(this.SelectedBlog.DefaultDrop.Url);
					else
						this.OpenBrowser();
			}
		}

		/// <summary>
		/// Same choice of address as the internal browser, but opened outside the application.
		/// </summary>
		public void MainMenuBlogView_In_External_Browser_Click(object sender, System.EventArgs e) {
			if (this.SelectedBlog != null) {
				if (this.SelectedBlog.Url != "")
					App.OpenExternalBrowser(this.SelectedBlog.Url);
				else
					if (this.SelectedBlog.DefaultDrop != null)
						App.OpenExternalBrowser(this.SelectedBlog.DefaultDrop.Url);
					else
						App.OpenExternalBrowser();
			}
		}

		public void MainMenuBlogReload_Click(object sender, System.EventArgs e) {
			if (this.SelectedBlogBrowser != null)
				this.SelectedBlogBrowser.ResetArticleList();
		}

		#endregion

		#region Drop Menu

		public void MainMenuDropNew_Drop_Click(object sender, System.EventArgs e) {
			this.ShowNewDropDialog(this.SelectedBlog);
		}

		/// <summary>
		/// Publish articles marked as New or Updated (default action)
		/// </summary>
		public void MainMenuDropPublish_New__Updated_default_Click(object sender, System.EventArgs e) {
			// Delegates to the New and Updated handler, so both Drop entries publish in the same
			// mode.
			this.MainMenuDropPublishNew_and_updated_articles_Click(sender, e);
		}

		public void MainMenuDropPublishNew_and_updated_articles_Click(object sender, System.EventArgs e) {
			Drop drop = this.SelectedDrop;
			if (drop != null)
				this.PublishBlog(drop, Drop.PublishMode.PublishNewAndUpdated);
		}

		public void MainMenuDropPublishAll_articles_update_all_Click(object sender, System.EventArgs e) {
			Drop drop = this.SelectedDrop;
			if (drop != null)
				this.PublishBlog(drop, Drop.PublishMode.PublishAll);
		}

		public void MainMenuDropPublishNew_articles_only_Click(object sender, System.EventArgs e) {
			Drop drop = this.SelectedDrop;
			if (drop != null)
				this.PublishBlog(drop, Drop.PublishMode.PublishNew);
		}

		public void MainMenuDropPublishRemotely_no_article_updates_Click(object sender, System.EventArgs e) {
			Drop drop = this.SelectedDrop;
			if (drop != null)
				this.PublishBlog(drop, Drop.PublishMode.Remote);
		}

		/// <summary>
		/// Makes the selected drop its owning blog's default drop, which the Blog menu's import and
		/// browse items then use.
		/// </summary>
		public void MainMenuDropPrimary_Click(object sender, System.EventArgs e) {
			Drop drop = this.SelectedDrop;
			if (drop != null)
				drop.OwnerBlog.DefaultDrop = drop;
		}

		/// <summary>
		/// Does nothing for a null drop, or when its SupportList does not report ImportRecentPosts.
		/// The number of posts fetched comes from the drop's MaxRecentPosts.
		/// </summary>
		public void ImportRecentArticles(Drop drop) {

			if (drop == null)
				return;

			if (drop.SupportList["ImportRecentPosts"]) {

				DescribedEventHandler deleteStarted = new DescribedEventHandler(this.Drop_ImportStarted);
				drop.ImportStarted += deleteStarted;
				StatusUpdateEventHandler deleteProgress = new StatusUpdateEventHandler(this.Drop_ImportProgress);
				drop.ImportProgress += deleteProgress;
				DescribedEventHandler deleteStopped = new DescribedEventHandler(this.Drop_ImportStopped);
				drop.ImportStopped += deleteStopped;
				drop.LogEvent += new Drop.DropLogEventHandler(this.Drop_LogEvent);

				drop.ImportRecentPosts(drop.MaxRecentPosts);

				drop.ImportStarted -= deleteStarted;
				drop.ImportProgress -= deleteProgress;
				drop.ImportStopped -= deleteStopped;
				drop.LogEvent -= new Drop.DropLogEventHandler(this.Drop_LogEvent);

			}

		}

		/// <summary>
		/// Imports all the drop's posts, shown in the status bar and the log as the recent ones are.
		/// </summary>
		public void ImportAllArticles(Drop drop) {
			// Unlike ImportRecentArticles, reads no SupportList entry before importing. Each
			// removal uses a new delegate equal to the one added, so it detaches that
			// subscription.
			drop.ImportStarted += new DescribedEventHandler(this.Drop_ImportStarted);
			drop.ImportProgress += new StatusUpdateEventHandler(this.Drop_ImportProgress);
			drop.ImportStopped += new DescribedEventHandler(this.Drop_ImportStopped);
			drop.LogEvent += new Drop.DropLogEventHandler(this.Drop_LogEvent);
			drop.ImportAllPosts();
			drop.ImportStarted -= new DescribedEventHandler(this.Drop_ImportStarted);
			drop.ImportProgress -= new StatusUpdateEventHandler(this.Drop_ImportProgress);
			drop.ImportStopped -= new DescribedEventHandler(this.Drop_ImportStopped);
			drop.LogEvent -= new Drop.DropLogEventHandler(this.Drop_LogEvent);
		}

		#endregion

		#endregion

	}
}
