/*
 * Shows a fixed registration notice. Close returns Cancel, and Register Online calls
 * Registration.GoUrl and then closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
	/// <summary>
	/// Tells how to register the program, and opens the registration page on request.
	/// </summary>
	public class RegistrationForm : System.Windows.Forms.Form {
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Button cmdRegister;
		private System.Windows.Forms.Button cmdClose;

		public RegistrationForm() {
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.lblMessage = new System.Windows.Forms.Label();
			this.cmdRegister = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(8, 8);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(304, 64);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "Register PowerBlog on the registration page. Click \"Register Online\" to open it in your web browser.";
			// 
			// cmdRegister
			// 
			this.cmdRegister.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdRegister.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdRegister.Location = new System.Drawing.Point(128, 80);
			this.cmdRegister.Name = "cmdRegister";
			this.cmdRegister.Size = new System.Drawing.Size(104, 23);
			this.cmdRegister.TabIndex = 1;
			this.cmdRegister.Text = "&Register Online";
			this.cmdRegister.Click += new System.EventHandler(this.cmdRegister_Click);
			// 
			// cmdClose
			// 
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdClose.Location = new System.Drawing.Point(237, 80);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.TabIndex = 2;
			this.cmdClose.Text = "Close";
			// 
			// RegistrationForm
			// 
			this.AcceptButton = this.cmdRegister;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.cmdClose;
			this.ClientSize = new System.Drawing.Size(320, 112);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdClose,
																		  this.cmdRegister,
																		  this.lblMessage});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RegistrationForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Register PowerBlog";
			this.ResumeLayout(false);
		}
		#endregion

		private void cmdRegister_Click(object sender, System.EventArgs e) {
			// The button also carries the OK DialogResult, so a modal caller sees OK after this
			// handler runs.
			Registration.GoUrl();
			this.Close();
		}
	}
}
