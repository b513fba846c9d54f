/*
 * Provides a one-line text prompt whose Caption, Message and Value properties map straight onto
 * the window title, the label and the text box. The caller reads DialogResult to tell OK from
 * Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
	/// <summary>
	/// Asks for one line of text: Caption is the title, Message the question, Value the answer.
	/// </summary>
	public class InputBox : System.Windows.Forms.Form {
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;

		public InputBox() {
			InitializeComponent();
		}

		public string Caption {
			get {
				return this.Text;
			}
			set {
				this.Text = value;
			}
		}

		public string Message {
			get {
				return this.lblMessage.Text;
			}
			set {
				this.lblMessage.Text = value;
			}
		}

		public string Value {
			get {
				return this.txtValue.Text;
			}
			set {
				this.txtValue.Text = value;
				// Selecting the preset text lets the user replace it by typing at once.
				this.txtValue.SelectAll();
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.lblMessage = new System.Windows.Forms.Label();
			this.txtValue = new System.Windows.Forms.TextBox();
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
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(8, 44);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(304, 21);
			this.txtValue.TabIndex = 1;
			this.txtValue.Text = "";
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Location = new System.Drawing.Point(156, 76);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = "OK";
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Location = new System.Drawing.Point(236, 76);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "Cancel";
			// 
			// InputBox
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(320, 108);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cmdCancel,
																		  this.cmdOK,
																		  this.txtValue,
																		  this.lblMessage});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InputBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
