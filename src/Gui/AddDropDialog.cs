/*
 * Shows a dialog listing publishing drop types that the user can check. The built-in descriptors
 * from Drop.SupportedDropTypeDescriptors come first, then one entry for each readable *.drop XML
 * file in the application's Scripted Drops folder. The load handler fills the checked list and
 * ScriptedDrops together, so a list index past the built-in count maps to ScriptedDrops at that
 * index minus the built-in count. After the dialog closes, callers read Cancel or DialogResult,
 * then Values, which turns the checked indexes back into descriptors. OK, Cancel and Escape all
 * close the form through OK_Click or CancelDialog.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using System.Data;
using System.Xml;
using System.Resources;
using System.IO;

using Galvirel;
using Galvirel.Applications.BlogObjects.Publishing;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui
{
	/// <summary>
	/// Lets the user select one or more publishing drop types.
	/// </summary>
	public class AddDropDialog : Form
	{
		private PictureBox pictureBox1;
		private Button cmdHelp;
		private Label label1;
		private Label label2;

		private Button cmdCancel;
		private Button cmdOK;

		/// <summary>
		/// Descriptors built from scripted drop files, kept in the same order as their descriptions
		/// were appended to DropTypes after the built-in entries.
		/// </summary>
		private ArrayList ScriptedDrops = new ArrayList();

		// Drops
		private CheckedListBox DropTypes;
		/// <summary>
		/// Set by CancelDialog, and cleared by OK_Click or by assigning false to Cancel.
		/// </summary>
		private bool bCancel = false;

		private Container components = null;

		public AddDropDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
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
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddDropDialog));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.cmdHelp = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.DropTypes = new System.Windows.Forms.CheckedListBox();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(120, 256);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// cmdHelp
			// 
			this.cmdHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdHelp.Location = new System.Drawing.Point(8, 272);
			this.cmdHelp.Name = "cmdHelp";
			this.cmdHelp.Size = new System.Drawing.Size(72, 24);
			this.cmdHelp.TabIndex = 3;
			this.cmdHelp.Text = "Help";
			this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(136, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(328, 32);
			this.label1.TabIndex = 2;
			this.label1.Text = "Select A Publishing Mechanism";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(136, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(328, 56);
			this.label2.TabIndex = 3;
			this.label2.Text = "A \"drop\" is a publishing mechanism. Select one or more drop types from the choic" +
				"es below to enable your blog\'s publishing capabilities.";
			// 
			// DropTypes
			// 
			this.DropTypes.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.DropTypes.CheckOnClick = true;
			this.DropTypes.Location = new System.Drawing.Point(136, 104);
			this.DropTypes.Name = "DropTypes";
			this.DropTypes.Size = new System.Drawing.Size(328, 146);
			this.DropTypes.TabIndex = 0;
			this.DropTypes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DropTypes_KeyDown);
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdCancel.Location = new System.Drawing.Point(392, 272);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(72, 24);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Location = new System.Drawing.Point(312, 272);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(72, 24);
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// AddDropDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(472, 302);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.DropTypes);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cmdHelp);
			this.Controls.Add(this.pictureBox1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddDropDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Drop Type Selector";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AddDropDialog_KeyDown);
			this.Load += new System.EventHandler(this.AddDropDialog_Load);
			this.Activated += new System.EventHandler(this.AddDropDialog_Activated);
			this.ResumeLayout(false);
		}
		#endregion

		#region AddDropDialog_Load
		/// <summary>
		/// The built-in entries must be added before the scripted ones, because Values tells the
		/// two kinds apart by list index alone.
		/// </summary>
		private void AddDropDialog_Load(object sender, System.EventArgs e)
		{
			// Get the list of available Drops from the Drop class.
			Publishing.DropTypeDescriptor[] values = Publishing.Drop.SupportedDropTypeDescriptors;	

			// Add each description to the list.
			for (int i=0; i < values.Length; i++)
			{
				Publishing.DropTypeDescriptor value = (Publishing.DropTypeDescriptor)values.GetValue(i);
				DropTypes.Items.Add(value.Description);
			}

			// Load any custom drop definitions.
			string sDropFiles = App.AppDir + @"\Scripted Drops";
			// If the folder is missing, the list holds only the built-in entries.
			if (Directory.Exists(sDropFiles))
			{
				string[] sDrops = Directory.GetFiles(sDropFiles, "*.drop");
				foreach (string sDrop in sDrops)
				{
					string sFilename = sDrop;
					// A name without a backslash is joined to the folder path, so the existence
					// check and the load both see a full path.
					if (sFilename.IndexOf(@"\") == -1)
					{
						sFilename = sDropFiles + @"\" + sFilename ;
					}
					if (File.Exists(sFilename))
					{
						// Load the file.
						XmlDocument oDoc = new XmlDocument();
						// With no resolver, Load does not fetch external DTDs or entities that the
						// file refers to.
						oDoc.XmlResolver = null;
						// A file that can't be read as XML is skipped.
						try { oDoc.Load(sFilename); } catch (Exception) { continue; }

						XmlNode dropNode = oDoc.SelectSingleNode("drop");
						string sDropType = XmlUtil.GetXmlAttribute(dropNode, "dropType");
						string sDropDesc = XmlUtil.GetXmlAttribute(dropNode, "description");
						string sDropVer = XmlUtil.GetXmlAttribute(dropNode, "version");
						double fDropVer = 0;
						// An empty version attribute leaves the version at 0. Otherwise it is
						// parsed with the invariant culture, so "1.5" reads as 1.5 whatever the
						// user's locale.
						if (sDropVer != "")
						{
							fDropVer = double.Parse(sDropVer, System.Globalization.CultureInfo.InvariantCulture);
						}
						// A non-empty description child element overrides the description
						// attribute.
						XmlNode xmlNodeDrop = XmlUtil.GetSubNode(dropNode, "description");
						if (xmlNodeDrop != null)
						{
							if (xmlNodeDrop.InnerText != "")
							{
								sDropDesc = xmlNodeDrop.InnerText;
							}
						}
						
						// Describe this drop
						Publishing.DropTypeDescriptor oNew = new DropTypeDescriptor(null, fDropVer, "CustomScriptedDrop:" + sFilename, sDropDesc, sDropDesc, null, null);
						// The descriptor's type string carries the full file path after a fixed
						// prefix.
						this.ScriptedDrops.Add(oNew);
						DropTypes.Items.Add(oNew.Description);
					}
				}
			}
		}
		#endregion

		#region FormProperties

		/// <summary>
		/// Setting true closes the dialog as cancelled. Setting false only clears the flag and
		/// leaves the form open.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return this.bCancel;
			}
			set
			{
				if (value)
				{
					this.CancelDialog();
				}
				else
				{
					this.bCancel = false;
				}
			}
		}

		private void CancelDialog()
		{
			this.bCancel = true;
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		private void OK_Click()
		{
			this.bCancel = false;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Maps each checked index back to a descriptor. Example: with 3 built-in types and 2
		/// scripted files, checked indexes 1 and 4 yield the built-in descriptor at 1 and
		/// ScriptedDrops[1]. The built-in array is fetched again here, so the split holds only
		/// while it has the same length as when the list was filled. With nothing checked, the
		/// result is an empty array.
		/// </summary>
		public Publishing.DropTypeDescriptor[] Values
		{
			get
			{
				ArrayList arValues = new ArrayList();

				// Get all possible values, since they are private
				Publishing.DropTypeDescriptor[] values = Drop.SupportedDropTypeDescriptors;

				// Get selected list of items
				for (int i = 0; i < this.DropTypes.CheckedIndices.Count; i++)
				{
					// Use checkbox index into list.
					// Anything past the end of values
					// is a scripted drop addition.
					int iIndex = this.DropTypes.CheckedIndices[i];
					if (iIndex < values.Length)
					{
						arValues.Add((Publishing.DropTypeDescriptor)values.GetValue(iIndex));
					}
					else
					{
						// Scripted paths are recorded here.
						arValues.Add((Publishing.DropTypeDescriptor)ScriptedDrops[iIndex - values.Length]);
					}
				}

				// Return array of selected drops
				return (Publishing.DropTypeDescriptor[])arValues.ToArray(typeof(Publishing.DropTypeDescriptor));
			}
		}
		#endregion

		#region Buttons
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			CancelDialog();
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			OK_Click();
		}

		private void cmdHelp_Click(object sender, System.EventArgs e)
		{
			App.OpenExternalBrowser("http://www.blogclient.example/docs/");
		}
		#endregion

		#region Open frame behaviors
		private void AddDropDialog_Activated(object sender, System.EventArgs e)
		{
			// Highlights the first entry when nothing is highlighted. This moves the selection,
			// not any check mark.
			if (this.DropTypes.Items.Count > 0 && this.DropTypes.SelectedIndex < 0)
			{
				this.DropTypes.SelectedIndex = 0;
			}
		}
		#endregion

		#region Keyboard
		/// <summary>
		/// Escape in the list cancels the dialog the same way the Cancel button does.
		/// </summary>
		private void DropTypes_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// closes the form if the ESC key is pressed
			if( e.KeyCode == Keys.Escape )
			{
				this.CancelDialog();
			}
		}

		/// <summary>
		/// Handles Escape at form level as well as in the list.
		/// </summary>
		private void AddDropDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// closes the form if the ESC key is pressed
			if( e.KeyCode == Keys.Escape )
			{
				this.CancelDialog();
			}
		}
		#endregion
	}
}
