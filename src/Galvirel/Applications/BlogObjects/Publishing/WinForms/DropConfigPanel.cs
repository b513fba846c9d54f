using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galvirel.Applications.BlogObjects.Publishing.WinForms
{
	/// <summary>
	/// A drop's settings panel, shown inline by the program or in a window by ShowConfigUI.
	/// </summary>
	public interface IDropConfigForm
	{
		Drop Drop { get; }

		/// <summary>Asks the program to open the script editor on the script whose id is the description.</summary>
		event DescribedEventHandler ShowScriptEditor;

		/// <summary>Asks the program to open the template editor on the template whose id is the description.</summary>
		event DescribedEventHandler ShowTemplateEditor;

		/// <summary>The settings were saved into the drop.</summary>
		event EventHandler ConfigSaved;
	}

	/// <summary>
	/// A box for each of the drop's settings, with Save, Templates and Scripts buttons.
	/// </summary>
	public class DropConfigPanel : UserControl, IDropConfigForm
	{
		private Drop drop;
		private TextBox[] boxes;
		private string[] names;

		public event DescribedEventHandler ShowScriptEditor;
		public event DescribedEventHandler ShowTemplateEditor;
		public event EventHandler ConfigSaved;

		public DropConfigPanel(Drop drop)
		{
			this.drop = drop;
			this.Font = new Font("Tahoma", 8.25F);
			string[] settings = drop.ConfigSettings;
			this.names = new string[settings.Length];
			this.boxes = new TextBox[settings.Length];
			for (int i = 0; i < settings.Length; i++)
			{
				string[] parts = settings[i].Split('|');
				this.names[i] = parts[0];
				Label label = new Label();
				label.Text = parts[1] + ":";
				label.Location = new Point(8, 12 + i * 28);
				label.Size = new Size(130, 20);
				TextBox box = new TextBox();
				box.Location = new Point(140, 8 + i * 28);
				box.Size = new Size(240, 20);
				box.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				if (parts[0] == "password")
				{
					box.PasswordChar = '*';
					box.Text = drop.Settings["password"] == "" ? "" : drop.Password.DecodedValue;
				}
				else
				{
					box.Text = drop.Settings[parts[0]];
				}
				this.boxes[i] = box;
				this.Controls.Add(label);
				this.Controls.Add(box);
			}
			int y = 16 + settings.Length * 28;
			this.AddButton("&Save", 140, y, new EventHandler(this.cmdSave_Click));
			this.AddButton("&Templates...", 220, y, delegate { this.drop.OnShowTemplateEditor(""); if (this.ShowTemplateEditor != null) this.ShowTemplateEditor(this, new DescribedEventArgs("")); });
			this.AddButton("S&cripts...", 300, y, delegate { this.drop.OnShowScriptEditor(""); if (this.ShowScriptEditor != null) this.ShowScriptEditor(this, new DescribedEventArgs("")); });
			this.Size = new Size(392, y + 36);
		}

		private void AddButton(string text, int x, int y, EventHandler click)
		{
			Button b = new Button();
			b.Text = text;
			b.Location = new Point(x, y);
			b.Size = new Size(75, 23);
			b.FlatStyle = FlatStyle.System;
			b.Click += click;
			this.Controls.Add(b);
		}

		public Drop Drop
		{
			get
			{
				return this.drop;
			}
		}

		/// <summary>
		/// Writes the boxes into the drop's settings.
		/// </summary>
		public void Save()
		{
			for (int i = 0; i < this.names.Length; i++)
			{
				if (this.names[i] == "password")
				{
					this.drop.Password.DecodedValue = this.boxes[i].Text;
				}
				else
				{
					this.drop.Settings[this.names[i]] = this.boxes[i].Text;
				}
			}
			if (this.ConfigSaved != null)
			{
				this.ConfigSaved(this, EventArgs.Empty);
			}
		}

		private void cmdSave_Click(object sender, EventArgs e)
		{
			this.Save();
		}

		/// <summary>
		/// A window around the panel: OK saves the settings, Cancel leaves them.
		/// </summary>
		internal Form CreateWindow()
		{
			Form form = new Form();
			form.Text = "Drop settings: " + this.drop.Name;
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.StartPosition = FormStartPosition.CenterParent;
			form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
			form.ClientSize = new Size(this.Width, this.Height + 40);
			form.Controls.Add(this);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(this.Width - 168, this.Height + 8);
			ok.Click += new EventHandler(this.cmdSave_Click);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Location = new Point(this.Width - 88, this.Height + 8);
			form.Controls.Add(ok);
			form.Controls.Add(cancel);
			form.AcceptButton = ok;
			form.CancelButton = cancel;
			return form;
		}
	}
}
