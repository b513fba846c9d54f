using System;
using System.Drawing;
using System.Windows.Forms;
using Galvirel.Controls.CodeEditor.Document;

namespace Galvirel.Controls.CodeEditor
{
	/// <summary>
	/// The script and template editors' text box: plain text in a fixed-width font, many steps
	/// of undo and redo, and a document that keeps the syntax mode chosen for it (the text is
	/// not coloured).
	/// </summary>
	public class TextEditorControl : UserControl
	{
		private TextBox box = new TextBox();
		private UndoHistory history;
		private DefaultDocument document = new DefaultDocument();

		/// <summary>
		/// Accepted; the box shows no line numbers.
		/// </summary>
		public bool ShowLineNumbers = false;

		public TextEditorControl()
		{
			this.box.Multiline = true;
			this.box.AcceptsReturn = true;
			this.box.AcceptsTab = true;
			this.box.WordWrap = false;
			this.box.ScrollBars = ScrollBars.Both;
			this.box.Font = new Font(FontFamily.GenericMonospace, 9F);
			this.box.Dock = DockStyle.Fill;
			this.Controls.Add(this.box);
			this.history = new UndoHistory(this.box);
			this.box.TextChanged += delegate
			{
				this.document.OnTextContentChanged(this);
				this.OnTextChanged(EventArgs.Empty);
			};
			this.box.KeyPress += delegate(object s, KeyPressEventArgs e) { this.OnKeyPress(e); };
		}

		/// <summary>
		/// The box the text is typed in, for its key and mouse events.
		/// </summary>
		public Control ActiveTextAreaControl
		{
			get
			{
				return this.box;
			}
		}

		public IDocument Document
		{
			get
			{
				return this.document;
			}
		}

		public override string Text
		{
			get
			{
				return this.box.Text;
			}
			set
			{
				this.box.Text = value;
			}
		}

		public int TextLength
		{
			get
			{
				return this.box.TextLength;
			}
		}

		/// <summary>
		/// The selected text; setting it puts the text in place of the selection, at the caret
		/// when nothing is selected.
		/// </summary>
		public string SelectedText
		{
			get
			{
				return this.box.SelectedText;
			}
			set
			{
				this.box.SelectedText = value;
			}
		}

		public bool CanUndo
		{
			get
			{
				return this.history.CanUndo;
			}
		}

		public bool CanRedo
		{
			get
			{
				return this.history.CanRedo;
			}
		}

		public void Undo()
		{
			this.history.Undo();
		}

		public void Redo()
		{
			this.history.Redo();
		}
	}
}
