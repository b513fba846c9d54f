/*
 * A plain edit form for a name, description, URL and author details. The caller sets the Value_
 * and author properties before showing it and reads them back afterward, and each property passes
 * straight through to its text box. OK and Cancel close the dialog through their DialogResult, and
 * Cancel also sets the public Cancel flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
	/// <summary>
	/// Edits the name, description, URL and author of a blog, a drop or an article. Cancel is set
	/// when the user cancels.
	/// </summary>
	public class DescriptionDialog : System.Windows.Forms.Form {
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.Label lblUrl;
		private System.Windows.Forms.TextBox txtUrl;
		private System.Windows.Forms.Label lblAuthor;
		private System.Windows.Forms.TextBox txtAuthor;
		private System.Windows.Forms.Label lblAuthorEmail;
		private System.Windows.Forms.TextBox txtAuthorEmail;
		private System.Windows.Forms.Label lblAuthorNickname;
		private System.Windows.Forms.TextBox txtAuthorNickname;
		private System.Windows.Forms.Label lblAuthorUrl;
		private System.Windows.Forms.TextBox txtAuthorUrl;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		/// <summary>
		/// Set by the Cancel button or Escape.
		/// </summary>
		public bool Cancel = false;

		public DescriptionDialog() {
			InitializeComponent();
		}

		/// <summary>
		/// The getters read the text box at call time, so values read after ShowDialog hold the
		/// edits even when the user cancelled; check Cancel or the dialog result first.
		/// </summary>
		public string Value_Name {
			get {
				return this.txtName.Text;
			}
			set {
				this.txtName.Text = value;
			}
		}

		public string Value_Description {
			get {
				return this.txtDescription.Text;
			}
			set {
				this.txtDescription.Text = value;
			}
		}

		public string BrowseUrl {
			get {
				return this.txtUrl.Text;
			}
			set {
				this.txtUrl.Text = value;
			}
		}

		public string Author {
			get {
				return this.txtAuthor.Text;
			}
			set {
				this.txtAuthor.Text = value;
			}
		}

		public string AuthorEmail {
			get {
				return this.txtAuthorEmail.Text;
			}
			set {
				this.txtAuthorEmail.Text = value;
			}
		}

		public string AuthorNickname {
			get {
				return this.txtAuthorNickname.Text;
			}
			set {
				this.txtAuthorNickname.Text = value;
			}
		}

		public string AuthorUrl {
			get {
				return this.txtAuthorUrl.Text;
			}
			set {
				this.txtAuthorUrl.Text = value;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The buttons take tab indexes 20 and 21, after the fields' 0 to 13, so Tab walks through
		/// every field before reaching OK.
		/// </summary>
		private void InitializeComponent() {
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.lblUrl = new System.Windows.Forms.Label();
			this.txtUrl = new System.Windows.Forms.TextBox();
			this.lblAuthor = new System.Windows.Forms.Label();
			this.txtAuthor = new System.Windows.Forms.TextBox();
			this.lblAuthorEmail = new System.Windows.Forms.Label();
			this.txtAuthorEmail = new System.Windows.Forms.TextBox();
			this.lblAuthorNickname = new System.Windows.Forms.Label();
			this.txtAuthorNickname = new System.Windows.Forms.TextBox();
			this.lblAuthorUrl = new System.Windows.Forms.Label();
			this.txtAuthorUrl = new System.Windows.Forms.TextBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 15);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(104, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(112, 12);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(280, 21);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "";
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(8, 44);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(104, 16);
			this.lblDescription.TabIndex = 2;
			this.lblDescription.Text = "Description:";
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(112, 41);
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(280, 48);
			this.txtDescription.TabIndex = 3;
			this.txtDescription.Text = "";
			// 
			// lblUrl
			// 
			this.lblUrl.Location = new System.Drawing.Point(8, 100);
			this.lblUrl.Name = "lblUrl";
			this.lblUrl.Size = new System.Drawing.Size(104, 16);
			this.lblUrl.TabIndex = 4;
			this.lblUrl.Text = "URL:";
			// 
			// txtUrl
			// 
			this.txtUrl.Location = new System.Drawing.Point(112, 97);
			this.txtUrl.Name = "txtUrl";
			this.txtUrl.Size = new System.Drawing.Size(280, 21);
			this.txtUrl.TabIndex = 5;
			this.txtUrl.Text = "";
			// 
			// lblAuthor
			// 
			this.lblAuthor.Location = new System.Drawing.Point(8, 129);
			this.lblAuthor.Name = "lblAuthor";
			this.lblAuthor.Size = new System.Drawing.Size(104, 16);
			this.lblAuthor.TabIndex = 6;
			this.lblAuthor.Text = "Author:";
			// 
			// txtAuthor
			// 
			this.txtAuthor.Location = new System.Drawing.Point(112, 126);
			this.txtAuthor.Name = "txtAuthor";
			this.txtAuthor.Size = new System.Drawing.Size(280, 21);
			this.txtAuthor.TabIndex = 7;
			this.txtAuthor.Text = "";
			// 
			// lblAuthorEmail
			// 
			this.lblAuthorEmail.Location = new System.Drawing.Point(8, 158);
			this.lblAuthorEmail.Name = "lblAuthorEmail";
			this.lblAuthorEmail.Size = new System.Drawing.Size(104, 16);
			this.lblAuthorEmail.TabIndex = 8;
			this.lblAuthorEmail.Text = "Author e-mail:";
			// 
			// txtAuthorEmail
			// 
			this.txtAuthorEmail.Location = new System.Drawing.Point(112, 155);
			this.txtAuthorEmail.Name = "txtAuthorEmail";
			this.txtAuthorEmail.Size = new System.Drawing.Size(280, 21);
			this.txtAuthorEmail.TabIndex = 9;
			this.txtAuthorEmail.Text = "";
			// 
			// lblAuthorNickname
			// 
			this.lblAuthorNickname.Location = new System.Drawing.Point(8, 187);
			this.lblAuthorNickname.Name = "lblAuthorNickname";
			this.lblAuthorNickname.Size = new System.Drawing.Size(104, 16);
			this.lblAuthorNickname.TabIndex = 10;
			this.lblAuthorNickname.Text = "Author nickname:";
			// 
			// txtAuthorNickname
			// 
			this.txtAuthorNickname.Location = new System.Drawing.Point(112, 184);
			this.txtAuthorNickname.Name = "txtAuthorNickname";
			this.txtAuthorNickname.Size = new System.Drawing.Size(280, 21);
			this.txtAuthorNickname.TabIndex = 11;
			this.txtAuthorNickname.Text = "";
			// 
			// lblAuthorUrl
			// 
			this.lblAuthorUrl.Location = new System.Drawing.Point(8, 216);
			this.lblAuthorUrl.Name = "lblAuthorUrl";
			this.lblAuthorUrl.Size = new System.Drawing.Size(104, 16);
			this.lblAuthorUrl.TabIndex = 12;
			this.lblAuthorUrl.Text = "Author URL:";
			// 
			// txtAuthorUrl
			// 
			this.txtAuthorUrl.Location = new System.Drawing.Point(112, 213);
			this.txtAuthorUrl.Name = "txtAuthorUrl";
			this.txtAuthorUrl.Size = new System.Drawing.Size(280, 21);
			this.txtAuthorUrl.TabIndex = 13;
			this.txtAuthorUrl.Text = "";
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Location = new System.Drawing.Point(236, 242);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 20;
			this.cmdOK.Text = "OK";
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Location = new System.Drawing.Point(316, 242);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 21;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// DescriptionDialog
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(400, 274);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdCancel,
																		  this.cmdOK,
																		  this.txtName,
																		  this.lblName,
																		  this.txtDescription,
																		  this.lblDescription,
																		  this.txtUrl,
																		  this.lblUrl,
																		  this.txtAuthor,
																		  this.lblAuthor,
																		  this.txtAuthorEmail,
																		  this.lblAuthorEmail,
																		  this.txtAuthorNickname,
																		  this.lblAuthorNickname,
																		  this.txtAuthorUrl,
																		  this.lblAuthorUrl});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DescriptionDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Description";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Nothing resets Cancel, so once it is set it stays true if the same dialog is shown
		/// again.
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e) {
			this.Cancel = true;
		}
	}
}
