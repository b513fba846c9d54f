/*
 * Lets the user choose where a dropped file goes: the first radio plus a blog picked from the
 * drop-down, or the second radio. The caller sets Blogs, may preset SelectedDropMethod, shows the
 * form, and then reads SelectedDropMethod and SelectedBlog. Cancel is set only by the Cancel
 * button's click handler.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Galvirel.Applications.BlogObjects.Collections;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Dialogs {
	/// <summary>
	/// Asks what to do with a .drop file: import it into one of the open blogs, or keep it with
	/// the program's scripted drops.
	/// </summary>
	public class DropImportMethodDialog : System.Windows.Forms.Form {
		public enum ImportDropMethod {
			ToBlog,
			ToPB
		}

		private System.Windows.Forms.RadioButton rdoToBlog;
		private System.Windows.Forms.ComboBox cboBlogs;
		private System.Windows.Forms.RadioButton rdoToPB;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private BlogCollection blogs;
		public bool Cancel = false;

		public DropImportMethodDialog() {
			InitializeComponent();
		}

		public BlogCollection Blogs {
			set {
				this.blogs = value;
				this.cboBlogs.Items.Clear();
				foreach (Blog b in value) {
					this.cboBlogs.Items.Add(b.Name);
				}
				// Selects the first blog so that SelectedBlog is not null right after a non-empty
				// list is set. An empty list leaves the index at -1.
				if (value.Count > 0) {
					this.cboBlogs.SelectedIndex = 0;
				}
			}
		}

		public ImportDropMethod SelectedDropMethod {
			get {
				return this.rdoToBlog.Checked ? ImportDropMethod.ToBlog : ImportDropMethod.ToPB;
			}
			set {
				this.rdoToBlog.Checked = value == ImportDropMethod.ToBlog;
				this.rdoToPB.Checked = value == ImportDropMethod.ToPB;
			}
		}

		/// <summary>
		/// The blog chosen to import the drop into; null when none is.
		/// </summary>
		public Blog SelectedBlog {
			get {
				// Item i in the drop-down is blog i of the stored collection, because the setter
				// adds the names in enumeration order. If Blogs was never set, the list is empty
				// and the index of -1 returns null before the collection is read.
				return this.cboBlogs.SelectedIndex < 0 ? null : this.blogs[this.cboBlogs.SelectedIndex];
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.rdoToBlog = new System.Windows.Forms.RadioButton();
			this.cboBlogs = new System.Windows.Forms.ComboBox();
			this.rdoToPB = new System.Windows.Forms.RadioButton();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// rdoToBlog
			// 
			this.rdoToBlog.Checked = true;
			this.rdoToBlog.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rdoToBlog.Location = new System.Drawing.Point(16, 12);
			this.rdoToBlog.Name = "rdoToBlog";
			this.rdoToBlog.Size = new System.Drawing.Size(288, 20);
			this.rdoToBlog.TabIndex = 0;
			this.rdoToBlog.TabStop = true;
			this.rdoToBlog.Text = "Add the drop to the &blog:";
			// 
			// cboBlogs
			// 
			this.cboBlogs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboBlogs.Location = new System.Drawing.Point(36, 36);
			this.cboBlogs.Name = "cboBlogs";
			this.cboBlogs.Size = new System.Drawing.Size(268, 21);
			this.cboBlogs.TabIndex = 1;
			// 
			// rdoToPB
			// 
			this.rdoToPB.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rdoToPB.Location = new System.Drawing.Point(16, 68);
			this.rdoToPB.Name = "rdoToPB";
			this.rdoToPB.Size = new System.Drawing.Size(288, 20);
			this.rdoToPB.TabIndex = 2;
			this.rdoToPB.Text = "Keep it with PowerBlog's &scripted drops";
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Location = new System.Drawing.Point(156, 100);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 20;
			this.cmdOK.Text = "OK";
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Location = new System.Drawing.Point(236, 100);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 21;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// DropImportMethodDialog
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(320, 132);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
														  this.cmdCancel,
														  this.cmdOK,
														  this.rdoToPB,
														  this.cboBlogs,
														  this.rdoToBlog});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DropImportMethodDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import Drop";
			this.ResumeLayout(false);
		}
		#endregion

		private void cmdCancel_Click(object sender, System.EventArgs e) {
			this.Cancel = true;
		}
	}
}
