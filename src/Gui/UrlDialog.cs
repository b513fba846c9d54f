/*
 * A small dialog that takes either a local file path or a network URL, with two radio buttons
 * choosing which box counts. Typing in a box, or clicking its radio button, icon or label,
 * switches to that mode and clears the other box. The bResetting flag stops these handlers from
 * retriggering one another. On OK, a file path goes through App.FileUrlEncode, or the URL text is
 * used as typed, and the result is stored in Url. The caller can preset Url before showing the
 * dialog to fill the matching box.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
	/// <summary>
	/// Summary description for UrlDialog.
	/// </summary>
	public class UrlDialog : System.Windows.Forms.Form {
		private System.Windows.Forms.RadioButton rdoFile;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Label lblFile;
		private System.Windows.Forms.Label lblUrl;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.TextBox txtFileUrl;
		private System.Windows.Forms.TextBox txtNetUrl;
		private System.Windows.Forms.Button cmdBrowseFile;
		private System.Windows.Forms.RadioButton rdoNet;
		/// <summary>
		/// The getter returns sUrl. The setter stores the value and, unless it is empty, places it
		/// in the file box or the URL box, focused and selected.
		/// </summary>
		public string Url {
			get {
				return sUrl;
			}
			set {
				sUrl = value;
				if (value != "") {
					if (value.StartsWith("file://")) {
						// Setting this text raises txtFileUrl_TextChanged, which switches to file
						// mode and clears the URL box. So a preset file URL also selects the mode.
						txtFileUrl.Text = App.FileUrlDecode(value);
						txtFileUrl.Focus();
						txtFileUrl.SelectionStart = 0;
						txtFileUrl.SelectionLength = txtFileUrl.Text.Length;
					} else {
						txtNetUrl.Text = value;
						txtNetUrl.Focus();
						if (txtNetUrl.Text.IndexOf("http://") == 0) {
							txtNetUrl.SelectionStart = 7;
							txtNetUrl.SelectionLength = txtNetUrl.Text.Length - 7;
						} else {
							txtNetUrl.SelectionStart = 0;
							txtNetUrl.SelectionLength = txtNetUrl.Text.Length;
						}
					}
				}
			}
		}
		/// <summary>
		/// Public. Writing it directly skips the setter, so no box is filled and no mode changes.
		/// </summary>
		public string sUrl = "";
		/// <summary>
		/// Set only by the Cancel button or Escape; closing the window another way leaves it false.
		/// </summary>
		public bool Cancel = false;
		private bool bResetting = false; // checkbox event circular dependency prevention device
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UrlDialog() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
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
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UrlDialog));
			this.rdoFile = new System.Windows.Forms.RadioButton();
			this.rdoNet = new System.Windows.Forms.RadioButton();
			this.txtFileUrl = new System.Windows.Forms.TextBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.lblFile = new System.Windows.Forms.Label();
			this.lblUrl = new System.Windows.Forms.Label();
			this.txtNetUrl = new System.Windows.Forms.TextBox();
			this.cmdBrowseFile = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// rdoFile
			// 
			this.rdoFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rdoFile.Location = new System.Drawing.Point(8, 16);
			this.rdoFile.Name = "rdoFile";
			this.rdoFile.Size = new System.Drawing.Size(16, 24);
			this.rdoFile.TabIndex = 5;
			this.rdoFile.CheckedChanged += new System.EventHandler(this.rdoFile_CheckedChanged);
			// 
			// rdoNet
			// 
			this.rdoNet.Checked = true;
			this.rdoNet.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rdoNet.Location = new System.Drawing.Point(8, 42);
			this.rdoNet.Name = "rdoNet";
			this.rdoNet.Size = new System.Drawing.Size(16, 24);
			this.rdoNet.TabIndex = 6;
			this.rdoNet.TabStop = true;
			this.rdoNet.Text = "radioButton2";
			this.rdoNet.CheckedChanged += new System.EventHandler(this.rdoNet_CheckedChanged);
			// 
			// txtFileUrl
			// 
			this.txtFileUrl.Location = new System.Drawing.Point(80, 16);
			this.txtFileUrl.Name = "txtFileUrl";
			this.txtFileUrl.Size = new System.Drawing.Size(240, 21);
			this.txtFileUrl.TabIndex = 1;
			this.txtFileUrl.Text = "";
			this.txtFileUrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFileUrl_KeyDown);
			this.txtFileUrl.TextChanged += new System.EventHandler(this.txtFileUrl_TextChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(24, 18);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 16);
			this.pictureBox1.TabIndex = 3;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(24, 44);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(16, 16);
			this.pictureBox2.TabIndex = 4;
			this.pictureBox2.TabStop = false;
			this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
			// 
			// lblFile
			// 
			this.lblFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblFile.Location = new System.Drawing.Point(48, 18);
			this.lblFile.Name = "lblFile";
			this.lblFile.Size = new System.Drawing.Size(32, 16);
			this.lblFile.TabIndex = 5;
			this.lblFile.Text = "File:";
			this.lblFile.Click += new System.EventHandler(this.lblFile_Click);
			// 
			// lblUrl
			// 
			this.lblUrl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblUrl.Location = new System.Drawing.Point(48, 46);
			this.lblUrl.Name = "lblUrl";
			this.lblUrl.Size = new System.Drawing.Size(32, 16);
			this.lblUrl.TabIndex = 6;
			this.lblUrl.Text = "URL:";
			this.lblUrl.Click += new System.EventHandler(this.lblUrl_Click);
			// 
			// txtNetUrl
			// 
			this.txtNetUrl.Location = new System.Drawing.Point(80, 44);
			this.txtNetUrl.Name = "txtNetUrl";
			this.txtNetUrl.Size = new System.Drawing.Size(240, 21);
			this.txtNetUrl.TabIndex = 0;
			this.txtNetUrl.Text = "http://";
			this.txtNetUrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNetUrl_KeyDown);
			this.txtNetUrl.TextChanged += new System.EventHandler(this.txtNetUrl_TextChanged);
			// 
			// cmdBrowseFile
			// 
			this.cmdBrowseFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdBrowseFile.Location = new System.Drawing.Point(328, 16);
			this.cmdBrowseFile.Name = "cmdBrowseFile";
			this.cmdBrowseFile.Size = new System.Drawing.Size(64, 24);
			this.cmdBrowseFile.TabIndex = 2;
			this.cmdBrowseFile.Text = "Browse...";
			this.cmdBrowseFile.Click += new System.EventHandler(this.cmdBrowseFile_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Location = new System.Drawing.Point(320, 80);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(72, 24);
			this.cmdCancel.TabIndex = 4;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Location = new System.Drawing.Point(240, 80);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(72, 24);
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// UrlDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(400, 110);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdOK,
																		  this.cmdCancel,
																		  this.cmdBrowseFile,
																		  this.txtNetUrl,
																		  this.txtFileUrl,
																		  this.lblUrl,
																		  this.lblFile,
																		  this.pictureBox2,
																		  this.pictureBox1,
																		  this.rdoNet,
																		  this.rdoFile});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UrlDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Enter a URL";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// OK_Click runs inside the click handler, so Url is stored before ShowDialog returns to
		/// the caller.
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e) {
			OK_Click();
		}

		private void txtFileUrl_TextChanged(object sender, System.EventArgs e) {
			if ( !bResetting ) {
				bResetting = true;
				// Clearing the other box raises its TextChanged, which would switch the mode back
				// and clear this box; bResetting makes such nested events return at once. Every
				// handler below follows the same pattern.
				rdoNet.Checked = false;
				rdoFile.Checked = true;
				this.txtNetUrl.Text = "";
				bResetting = false;
			}
		}

		/// <summary>
		/// This runs on every change of Checked, unchecking as well as checking. Outside a nested
		/// update it forces file mode and clears the URL box.
		/// </summary>
		private void rdoFile_CheckedChanged(object sender, System.EventArgs e) {
			if (!this.bResetting) {
				this.bResetting = true;
				this.rdoNet.Checked = false;
				this.rdoFile.Checked = true;
				this.txtNetUrl.Text = "";
				this.bResetting = false;
			}
		}

		/// <summary>
		/// The file icon and label act as extra click targets for the file radio button.
		/// </summary>
		private void pictureBox1_Click(object sender, System.EventArgs e) {
			if ( !bResetting ) {
				bResetting = true;
				rdoNet.Checked = false;
				rdoFile.Checked = true;
				this.txtNetUrl.Text = "";
				bResetting = false;
			}
		}

		private void lblFile_Click(object sender, System.EventArgs e) {
			if ( !bResetting ) {
				bResetting = true;
				rdoNet.Checked = false;
				rdoFile.Checked = true;
				this.txtNetUrl.Text = "";
				bResetting = false;
			}
		}

		private void cmdBrowseFile_Click(object sender, System.EventArgs e) {
			if ( !bResetting ) {
				bResetting = true;
				rdoNet.Checked = false;
				rdoFile.Checked = true;
				this.txtNetUrl.Text = "";
				bResetting = false;
			}
			// The mode switches to file even if this dialog is then cancelled; a chosen file name
			// enters the file box, whose TextChanged keeps file mode.
			System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
			// Only one path can be chosen; FileName then holds it.
			dlg.Multiselect = false;
			System.Windows.Forms.DialogResult result = dlg.ShowDialog(this);
			// Any result other than Cancel copies the chosen path into the file box.
			if (result != System.Windows.Forms.DialogResult.Cancel) {
				this.txtFileUrl.Text = dlg.FileName;
			}
			// The file dialog is created on each click and disposed here after use.
			dlg.Dispose();
		}

		/// <summary>
		/// Mirror of the file handler: it forces URL mode and clears the file box.
		/// </summary>
		private void rdoNet_CheckedChanged(object sender, System.EventArgs e) {
			if (!this.bResetting) {
				this.bResetting = true;
				this.rdoFile.Checked = false;
				this.rdoNet.Checked = true;
				this.txtFileUrl.Text = "";
				this.bResetting = false;
			}
		}

		/// <summary>
		/// The URL icon and label act as extra click targets for the URL radio button.
		/// </summary>
		private void pictureBox2_Click(object sender, System.EventArgs e) {
			if ( !bResetting ) {
				bResetting = true;
				rdoFile.Checked = false;
				rdoNet.Checked = true;
				this.txtFileUrl.Text = "";
				bResetting = false;
			}
		}

		private void lblUrl_Click(object sender, System.EventArgs e) {
			if ( !bResetting ) {
				bResetting = true;
				rdoFile.Checked = false;
				rdoNet.Checked = true;
				this.txtFileUrl.Text = "";
				bResetting = false;
			}
		}

		private void txtNetUrl_TextChanged(object sender, System.EventArgs e) {
			if ( !bResetting ) {
				bResetting = true;
				rdoFile.Checked = false;
				rdoNet.Checked = true;
				this.txtFileUrl.Text = "";
				bResetting = false;
			}
		}

		/// <summary>
		/// This leaves Url unchanged, so the caller should check Cancel or the DialogResult before
		/// reading Url.
		/// </summary>
		private void Cancel_Click() {
			Cancel = true;
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}
		private void OK_Click() {
			// If neither button is checked, Url keeps its value. Assigning through the Url
			// property also refills the matching box.
			if ( rdoFile.Checked ) {
				this.Url = App.FileUrlEncode(this.txtFileUrl.Text);
			} else if (rdoNet.Checked) {
				this.Url = this.txtNetUrl.Text;
			}
			// Setting the result before Close makes ShowDialog return OK to the caller.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e) {
			Cancel_Click();
		}

		/// <summary>
		/// Enter and Escape are handled in the text boxes because the form sets no AcceptButton or
		/// CancelButton.
		/// </summary>
		private void txtFileUrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == System.Windows.Forms.Keys.Escape) {
				Cancel_Click();
			} else if (e.KeyCode == System.Windows.Forms.Keys.Return) {
				OK_Click();
			}
		}

		/// <summary>
		/// The same keys as in the file box, so Enter and Escape work in either box.
		/// </summary>
		private void txtNetUrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == System.Windows.Forms.Keys.Escape) {
				Cancel_Click();
			} else if (e.KeyCode == System.Windows.Forms.Keys.Return) {
				OK_Click();
			}
		}
	}
}
