/*
 * Shows a blog's settings and writes back only those the user changed. Setting Blog fills the
 * controls and adds the drops to the combo box in Drops order, so the selected combo index is also
 * an index into Drops when OK is clicked. The file path is shown read-only and is never written
 * back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Galvirel.Applications.BlogObjects.Publishing;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
	/// <summary>
	/// A blog's settings: whether it publishes, and the drop it publishes through first. OK
	/// writes them into the blog.
	/// </summary>
	public class BlogConfig : System.Windows.Forms.Form {
		private System.Windows.Forms.CheckBox chkPublishEnabled;
		private System.Windows.Forms.Label lblDefaultDrop;
		private System.Windows.Forms.ComboBox cboDefaultDrop;
		private System.Windows.Forms.Label lblFile;
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private Blog blog;

		public BlogConfig() {
			InitializeComponent();
		}

		public Blog Blog {
			get {
				return this.blog;
			}
			set {
				this.blog = value;
				this.Text = "Blog Settings: " + value.Name;
				this.chkPublishEnabled.Checked = value.PublishEnabled;
				this.txtFile.Text = value.SourceFile;
				// The combo is cleared first so a second assignment doesn't keep the earlier
				// blog's drops; if no drop equals DefaultDrop, nothing gets selected.
				this.cboDefaultDrop.Items.Clear();
				for (int i = 0; i < value.Drops.Count; i++) {
					this.cboDefaultDrop.Items.Add(value.Drops[i].Name);
					if (value.Drops[i] == value.DefaultDrop) {
						this.cboDefaultDrop.SelectedIndex = i;
					}
				}
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.chkPublishEnabled = new System.Windows.Forms.CheckBox();
			this.lblDefaultDrop = new System.Windows.Forms.Label();
			this.cboDefaultDrop = new System.Windows.Forms.ComboBox();
			this.lblFile = new System.Windows.Forms.Label();
			this.txtFile = new System.Windows.Forms.TextBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// chkPublishEnabled
			// 
			this.chkPublishEnabled.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkPublishEnabled.Location = new System.Drawing.Point(8, 8);
			this.chkPublishEnabled.Name = "chkPublishEnabled";
			this.chkPublishEnabled.Size = new System.Drawing.Size(304, 20);
			this.chkPublishEnabled.TabIndex = 0;
			this.chkPublishEnabled.Text = "&Publishing enabled";
			// 
			// lblDefaultDrop
			// 
			this.lblDefaultDrop.Location = new System.Drawing.Point(8, 40);
			this.lblDefaultDrop.Name = "lblDefaultDrop";
			this.lblDefaultDrop.Size = new System.Drawing.Size(96, 16);
			this.lblDefaultDrop.TabIndex = 1;
			this.lblDefaultDrop.Text = "Primary &drop:";
			// 
			// cboDefaultDrop
			// 
			this.cboDefaultDrop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDefaultDrop.Location = new System.Drawing.Point(104, 36);
			this.cboDefaultDrop.Name = "cboDefaultDrop";
			this.cboDefaultDrop.Size = new System.Drawing.Size(208, 21);
			this.cboDefaultDrop.TabIndex = 2;
			// 
			// lblFile
			// 
			this.lblFile.Location = new System.Drawing.Point(8, 72);
			this.lblFile.Name = "lblFile";
			this.lblFile.Size = new System.Drawing.Size(96, 16);
			this.lblFile.TabIndex = 3;
			this.lblFile.Text = "File:";
			// 
			// txtFile
			// 
			this.txtFile.Location = new System.Drawing.Point(104, 68);
			this.txtFile.Name = "txtFile";
			this.txtFile.ReadOnly = true;
			this.txtFile.Size = new System.Drawing.Size(208, 21);
			this.txtFile.TabIndex = 4;
			this.txtFile.Text = "";
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Location = new System.Drawing.Point(156, 100);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 5;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Location = new System.Drawing.Point(236, 100);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 6;
			this.cmdCancel.Text = "Cancel";
			// 
			// BlogConfig
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(320, 132);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdCancel,
																		  this.cmdOK,
																		  this.txtFile,
																		  this.lblFile,
																		  this.cboDefaultDrop,
																		  this.lblDefaultDrop,
																		  this.chkPublishEnabled});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BlogConfig";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Blog Settings";
			this.ResumeLayout(false);
		}
		#endregion

		private void cmdOK_Click(object sender, System.EventArgs e) {
			if (this.blog.PublishEnabled != this.chkPublishEnabled.Checked) {
				this.blog.PublishEnabled = this.chkPublishEnabled.Checked;
			}
			// With no selection, DefaultDrop is left as it was.
			if (this.cboDefaultDrop.SelectedIndex > -1 && this.blog.Drops[this.cboDefaultDrop.SelectedIndex] != this.blog.DefaultDrop) {
				this.blog.DefaultDrop = this.blog.Drops[this.cboDefaultDrop.SelectedIndex];
			}
		}
	}
}
