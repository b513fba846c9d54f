/*
 * Collects a bug report and sends it through the bugs service in one blocking call. The Send
 * button carries no DialogResult, so the dialog stays open until cmdSend_Click sets OK after a
 * successful call. A failure shows its message and leaves the text in place for another try.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.BugSvc;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
	/// <summary>
	/// Reports a bug to the makers through the bug report web service: the user's address and
	/// name, what went wrong and how to make it happen again, with the program's version. OK
	/// once it is sent.
	/// </summary>
	public class BugReport : System.Windows.Forms.Form {
		private System.Windows.Forms.Label lblEmail;
		private System.Windows.Forms.TextBox txtEmail;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblShort;
		private System.Windows.Forms.TextBox txtShort;
		private System.Windows.Forms.Label lblLong;
		private System.Windows.Forms.TextBox txtLong;
		private System.Windows.Forms.Label lblSteps;
		private System.Windows.Forms.TextBox txtSteps;
		private System.Windows.Forms.Button cmdSend;
		private System.Windows.Forms.Button cmdCancel;

		public BugReport() {
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.lblEmail = new System.Windows.Forms.Label();
			this.txtEmail = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblShort = new System.Windows.Forms.Label();
			this.txtShort = new System.Windows.Forms.TextBox();
			this.lblLong = new System.Windows.Forms.Label();
			this.txtLong = new System.Windows.Forms.TextBox();
			this.lblSteps = new System.Windows.Forms.Label();
			this.txtSteps = new System.Windows.Forms.TextBox();
			this.cmdSend = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblEmail
			// 
			this.lblEmail.Location = new System.Drawing.Point(8, 12);
			this.lblEmail.Name = "lblEmail";
			this.lblEmail.Size = new System.Drawing.Size(96, 16);
			this.lblEmail.TabIndex = 0;
			this.lblEmail.Text = "Your &e-mail:";
			// 
			// txtEmail
			// 
			this.txtEmail.Location = new System.Drawing.Point(104, 8);
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.Size = new System.Drawing.Size(288, 21);
			this.txtEmail.TabIndex = 1;
			this.txtEmail.Text = "";
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 40);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(96, 16);
			this.lblName.TabIndex = 2;
			this.lblName.Text = "Your &name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(104, 36);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(288, 21);
			this.txtName.TabIndex = 3;
			this.txtName.Text = "";
			// 
			// lblShort
			// 
			this.lblShort.Location = new System.Drawing.Point(8, 68);
			this.lblShort.Name = "lblShort";
			this.lblShort.Size = new System.Drawing.Size(96, 16);
			this.lblShort.TabIndex = 4;
			this.lblShort.Text = "&Summary:";
			// 
			// txtShort
			// 
			this.txtShort.Location = new System.Drawing.Point(104, 64);
			this.txtShort.Name = "txtShort";
			this.txtShort.Size = new System.Drawing.Size(288, 21);
			this.txtShort.TabIndex = 5;
			this.txtShort.Text = "";
			// 
			// lblLong
			// 
			this.lblLong.Location = new System.Drawing.Point(8, 96);
			this.lblLong.Name = "lblLong";
			this.lblLong.Size = new System.Drawing.Size(96, 16);
			this.lblLong.TabIndex = 6;
			this.lblLong.Text = "&What happened:";
			// 
			// txtLong
			// 
			this.txtLong.Location = new System.Drawing.Point(104, 92);
			this.txtLong.Multiline = true;
			this.txtLong.Name = "txtLong";
			this.txtLong.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtLong.Size = new System.Drawing.Size(288, 64);
			this.txtLong.TabIndex = 7;
			this.txtLong.Text = "";
			// 
			// lblSteps
			// 
			this.lblSteps.Location = new System.Drawing.Point(8, 168);
			this.lblSteps.Name = "lblSteps";
			this.lblSteps.Size = new System.Drawing.Size(96, 16);
			this.lblSteps.TabIndex = 8;
			this.lblSteps.Text = "&Steps to repeat:";
			// 
			// txtSteps
			// 
			this.txtSteps.Location = new System.Drawing.Point(104, 164);
			this.txtSteps.Multiline = true;
			this.txtSteps.Name = "txtSteps";
			this.txtSteps.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtSteps.Size = new System.Drawing.Size(288, 64);
			this.txtSteps.TabIndex = 9;
			this.txtSteps.Text = "";
			// 
			// cmdSend
			// 
			this.cmdSend.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdSend.Location = new System.Drawing.Point(236, 240);
			this.cmdSend.Name = "cmdSend";
			this.cmdSend.TabIndex = 10;
			this.cmdSend.Text = "S&end";
			this.cmdSend.Click += new System.EventHandler(this.cmdSend_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Location = new System.Drawing.Point(316, 240);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 11;
			this.cmdCancel.Text = "Cancel";
			// 
			// BugReport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(400, 272);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdCancel,
																		  this.cmdSend,
																		  this.txtSteps,
																		  this.lblSteps,
																		  this.txtLong,
																		  this.lblLong,
																		  this.txtShort,
																		  this.lblShort,
																		  this.txtName,
																		  this.lblName,
																		  this.txtEmail,
																		  this.lblEmail});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BugReport";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Report a Bug";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Sends the report; on success the dialog closes with OK, else the reason is shown and
		/// the report stays open.
		/// </summary>
		private void cmdSend_Click(object sender, System.EventArgs e) {
			// Only the summary is required; name, e-mail and the other fields may be sent empty.
			if (this.txtShort.Text.Trim() == "") {
				MessageBox.Show(this, "Please give the bug a summary.", "Report a Bug", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			string version = Application.ProductName + " " + Application.ProductVersion + " on " + Environment.OSVersion;
			try {
				this.Cursor = Cursors.WaitCursor;
				// The product name, version and OS are not sent as a separate value but appended
				// after a blank line to the "what happened" text.
				new bugs().ReportBug(this.txtEmail.Text, this.txtName.Text, this.txtShort.Text, this.txtLong.Text + "\r\n\r\n" + version, this.txtSteps.Text, "", new byte[0]);
				this.DialogResult = DialogResult.OK;
			} catch (Exception ex) {
				MessageBox.Show(this, "The report couldn't be sent: " + ex.Message, "Report a Bug", MessageBoxButtons.OK, MessageBoxIcon.Error);
			} finally {
				// Runs whether or not the call throws, so the wait cursor is always restored.
				this.Cursor = Cursors.Default;
			}
		}
	}
}
