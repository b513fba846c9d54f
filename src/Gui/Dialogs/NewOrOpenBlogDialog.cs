/*
 * Offers two radio choices, a new blog (checked at start) or an existing blog file, and returns
 * the pick through Value. The Cancel button's handler sets Cancel.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Galvirel.Applications.BlogObjects.Collections;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Dialogs {
	/// <summary>
	/// Asks whether to start a new blog or open an existing one.
	/// </summary>
	public class NewOrOpenBlogDialog : System.Windows.Forms.Form {
		public enum OpenBlogOption {
			NewBlog,
			OpenBlog
		}

		private System.Windows.Forms.RadioButton rdoNew;
		private System.Windows.Forms.RadioButton rdoOpen;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		public bool Cancel = false;

		public NewOrOpenBlogDialog() {
			InitializeComponent();
		}

		/// <summary>
		/// The OpenBlogOption chosen.
		/// </summary>
		public object Value {
			// Returns a boxed OpenBlogOption, so callers must cast it back. Any state other than
			// rdoNew being checked counts as OpenBlog.
			get {
				return this.rdoNew.Checked ? OpenBlogOption.NewBlog : OpenBlogOption.OpenBlog;
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.rdoNew = new System.Windows.Forms.RadioButton();
			this.rdoOpen = new System.Windows.Forms.RadioButton();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// rdoNew
			// 
			this.rdoNew.Checked = true;
			this.rdoNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rdoNew.Location = new System.Drawing.Point(16, 12);
			this.rdoNew.Name = "rdoNew";
			this.rdoNew.Size = new System.Drawing.Size(288, 20);
			this.rdoNew.TabIndex = 0;
			this.rdoNew.TabStop = true;
			this.rdoNew.Text = "Create a &new blog";
			// 
			// rdoOpen
			// 
			this.rdoOpen.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rdoOpen.Location = new System.Drawing.Point(16, 36);
			this.rdoOpen.Name = "rdoOpen";
			this.rdoOpen.Size = new System.Drawing.Size(288, 20);
			this.rdoOpen.TabIndex = 1;
			this.rdoOpen.Text = "&Open an existing blog file";
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Location = new System.Drawing.Point(156, 68);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 20;
			this.cmdOK.Text = "OK";
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Location = new System.Drawing.Point(236, 68);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 21;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// NewOrOpenBlogDialog
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(320, 100);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
														  this.cmdCancel,
														  this.cmdOK,
														  this.rdoOpen,
														  this.rdoNew});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewOrOpenBlogDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add a Blog";
			this.ResumeLayout(false);
		}
		#endregion

		private void cmdCancel_Click(object sender, System.EventArgs e) {
			this.Cancel = true;
		}
	}
}
