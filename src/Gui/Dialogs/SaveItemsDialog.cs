/*
 * Shows a checked list of the item names passed in Value, with every item ticked, and returns the
 * indices still ticked through SelectedIndices. The Save, Don't Save and Cancel buttons close the
 * form with the OK, No and Cancel results.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Galvirel.Applications.BlogObjects.Collections;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Dialogs {
	/// <summary>
	/// Lists the unsaved items (Value), all ticked; SelectedIndices are the ones still ticked
	/// when the user saves. "Don't Save" saves none.
	/// </summary>
	public class SaveItemsDialog : System.Windows.Forms.Form {
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.CheckedListBox lstItems;
		private System.Windows.Forms.Button cmdNo;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		public bool Cancel = false;

		public SaveItemsDialog() {
			InitializeComponent();
		}

		public string[] Value {
			set {
				this.lstItems.Items.Clear();
				foreach (string item in value) {
					this.lstItems.Items.Add(item, true);
				}
			}
		}

		public CheckedListBox.CheckedIndexCollection SelectedIndices {
			get {
				// Returns the list control's own collection, and its indices follow the order of
				// the array given to Value.
				return this.lstItems.CheckedIndices;
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.lblMessage = new System.Windows.Forms.Label();
			this.lstItems = new System.Windows.Forms.CheckedListBox();
			this.cmdNo = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(8, 8);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(304, 16);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "Save changes to the following items?";
			// 
			// lstItems
			// 
			this.lstItems.CheckOnClick = true;
			this.lstItems.Location = new System.Drawing.Point(8, 28);
			this.lstItems.Name = "lstItems";
			this.lstItems.Size = new System.Drawing.Size(304, 116);
			this.lstItems.TabIndex = 1;
			// 
			// cmdNo
			// 
			this.cmdNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.cmdNo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdNo.Location = new System.Drawing.Point(76, 156);
			this.cmdNo.Name = "cmdNo";
			this.cmdNo.TabIndex = 2;
			this.cmdNo.Text = "&Don't Save";
			this.cmdNo.Click += new System.EventHandler(this.cmdNo_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Location = new System.Drawing.Point(156, 156);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 20;
			this.cmdOK.Text = "&Save";
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Location = new System.Drawing.Point(236, 156);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 21;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// SaveItemsDialog
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(320, 188);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
														  this.cmdCancel,
														  this.cmdOK,
														  this.cmdNo,
														  this.lstItems,
														  this.lblMessage});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SaveItemsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "PowerBlog";
			this.ResumeLayout(false);
		}
		#endregion

		private void cmdCancel_Click(object sender, System.EventArgs e) {
			this.Cancel = true;
		}

		private void cmdNo_Click(object sender, System.EventArgs e) {
			// Unticks every item before the No result closes the form, so SelectedIndices is empty
			// after Don't Save.
			for (int i = 0; i < this.lstItems.Items.Count; i++) {
				this.lstItems.SetItemChecked(i, false);
			}
		}
	}
}
