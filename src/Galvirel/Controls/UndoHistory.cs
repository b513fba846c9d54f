using System.Collections;
using System.Windows.Forms;

namespace Galvirel.Controls
{
	/// <summary>
	/// Undo and redo for a text box, many steps deep: each change of its text is a step.
	/// </summary>
	internal class UndoHistory
	{
		private TextBox box;
		private Stack undo = new Stack();
		private Stack redo = new Stack();
		private string last;
		private bool restoring = false;

		public UndoHistory(TextBox box)
		{
			this.box = box;
			this.last = box.Text;
			box.TextChanged += delegate
			{
				if (!this.restoring && box.Text != this.last)
				{
					this.undo.Push(this.last);
					this.redo.Clear();
				}
				this.last = box.Text;
			};
		}

		public bool CanUndo
		{
			get
			{
				return this.undo.Count > 0;
			}
		}

		public bool CanRedo
		{
			get
			{
				return this.redo.Count > 0;
			}
		}

		public void Undo()
		{
			if (this.CanUndo)
			{
				this.redo.Push(this.box.Text);
				this.Restore((string)this.undo.Pop());
			}
		}

		public void Redo()
		{
			if (this.CanRedo)
			{
				this.undo.Push(this.box.Text);
				this.Restore((string)this.redo.Pop());
			}
		}

		/// <summary>
		/// Forgets every step, as when a new text is loaded.
		/// </summary>
		public void Clear()
		{
			this.undo.Clear();
			this.redo.Clear();
			this.last = this.box.Text;
		}

		private void Restore(string text)
		{
			this.restoring = true;
			this.box.Text = text;
			this.box.SelectionStart = text.Length;
			this.restoring = false;
		}
	}
}
