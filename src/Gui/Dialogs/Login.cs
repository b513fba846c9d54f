/*
 * Collects a user name and a password under a prompt that the caller can replace through Message.
 * The caller may preset Username and Password, shows the form, and then reads them back along with
 * Save. The password box masks its input with asterisks. The Cancel button's handler sets Cancel
 * to true, and the button's Cancel DialogResult closes the form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Galvirel.Applications.BlogObjects.Collections;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Dialogs {
	/// <summary>
	/// Asks for the login of a drop's server; Save is set when the user wants it kept.
	/// </summary>
	public class Login : System.Windows.Forms.Form {
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Label lblUsername;
		private System.Windows.Forms.TextBox txtUsername;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.CheckBox chkSave;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		public bool Cancel = false;

		public Login() {
			InitializeComponent();
		}

		public string Username {
			get {
				return this.txtUsername.Text;
			}
			set {
				this.txtUsername.Text = value;
			}
		}

		public string Password {
			get {
				return this.txtPassword.Text;
			}
			set {
				this.txtPassword.Text = value;
			}
		}

		public string Message {
			set {
				this.lblMessage.Text = value;
			}
		}

		/// <summary>
		/// Whether the login is to be kept with the drop.
		/// </summary>
		public bool Save {
			// Reads the check box, which starts unchecked, so Save is false unless the user ticks
			// it.
			get {
				return this.chkSave.Checked;
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.lblMessage = new System.Windows.Forms.Label();
			this.lblUsername = new System.Windows.Forms.Label();
			this.txtUsername = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.chkSave = new System.Windows.Forms.CheckBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(8, 8);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(304, 32);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "Please enter your login.";
			// 
			// lblUsername
			// 
			this.lblUsername.Location = new System.Drawing.Point(8, 52);
			this.lblUsername.Name = "lblUsername";
			this.lblUsername.Size = new System.Drawing.Size(80, 16);
			this.lblUsername.TabIndex = 1;
			this.lblUsername.Text = "&User name:";
			// 
			// txtUsername
			// 
			this.txtUsername.Location = new System.Drawing.Point(88, 48);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(224, 21);
			this.txtUsername.TabIndex = 2;
			this.txtUsername.Text = "";
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(8, 80);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(80, 16);
			this.lblPassword.TabIndex = 3;
			this.lblPassword.Text = "&Password:";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(88, 76);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(224, 21);
			this.txtPassword.TabIndex = 4;
			this.txtPassword.Text = "";
			// 
			// chkSave
			// 
			this.chkSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkSave.Location = new System.Drawing.Point(88, 104);
			this.chkSave.Name = "chkSave";
			this.chkSave.Size = new System.Drawing.Size(224, 20);
			this.chkSave.TabIndex = 5;
			this.chkSave.Text = "&Remember this login";
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Location = new System.Drawing.Point(156, 132);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 20;
			this.cmdOK.Text = "OK";
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Location = new System.Drawing.Point(236, 132);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 21;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// Login
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(320, 164);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
														  this.cmdCancel,
														  this.cmdOK,
														  this.chkSave,
														  this.txtPassword,
														  this.lblPassword,
														  this.txtUsername,
														  this.lblUsername,
														  this.lblMessage});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Login";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Login";
			this.ResumeLayout(false);
		}
		#endregion

		private void cmdCancel_Click(object sender, System.EventArgs e) {
			this.Cancel = true;
		}
	}
}
