/*
 * A borderless popup that draws an 8 by 8 grid and follows the pointer to pick a table size. Each
 * mouse move sets rows and columns and repaints; a click records whether a size was picked and
 * hides the form; Escape or losing activation only hide it, leaving Cancel as it was. The caller
 * reads Cancel, SelectedRows and SelectedColumns after it hides.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galvirel.Controls
{
	/// <summary>
	/// The drop-down grid under the "insert table" button: the user points at a cell to choose
	/// that many rows and columns and clicks; Escape or clicking elsewhere cancels. It hides
	/// itself once done.
	/// </summary>
	public class TablePicker : Form
	{
		/// <summary>
		/// Eight cells a side of 18 pixels each, so the grid is 144 pixels square.
		/// </summary>
		private const int Cells = 8, CellSize = 18;
		private int columns = 0, rows = 0;
		private bool cancel = true;

		public TablePicker()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.KeyPreview = true;
			this.BackColor = SystemColors.Window;
			// 145 pixels wide for the grid plus its last border line, 164 high to leave 20 pixels
			// under the grid for the caption.
			this.ClientSize = new Size(Cells * CellSize + 1, Cells * CellSize + 20);
			this.Font = new Font("Tahoma", 8.25F);
			this.DoubleBuffered = true;
		}

		public bool Cancel
		{
			get
			{
				return this.cancel;
			}
		}

		public int SelectedColumns
		{
			get
			{
				return this.columns;
			}
		}

		public int SelectedRows
		{
			get
			{
				return this.rows;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Integer division maps a pixel to its cell, capped at 8: a pointer at (40, 20) gives
			// columns 40/18+1 = 3 and rows 20/18+1 = 2.
			this.columns = Math.Min(Cells, e.X / CellSize + 1);
			this.rows = Math.Min(Cells, e.Y / CellSize + 1);
			this.Invalidate();
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			// A move inside the grid sets both counts to at least 1, so zero here means the click
			// came before any move.
			this.cancel = this.columns == 0 || this.rows == 0;
			this.Hide();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Escape)
			{
				this.Hide();
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			this.Hide();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int r = 0; r < Cells; r++)
			{
				for (int c = 0; c < Cells; c++)
				{
					// Each cell is inset by 1 pixel and 2 pixels smaller than its slot, leaving
					// gaps; the top-left rows-by-columns block is highlighted.
					Rectangle cell = new Rectangle(c * CellSize + 1, r * CellSize + 1, CellSize - 2, CellSize - 2);
					e.Graphics.FillRectangle(r < this.rows && c < this.columns ? SystemBrushes.Highlight : SystemBrushes.Window, cell);
					e.Graphics.DrawRectangle(SystemPens.ControlDark, cell);
				}
			}
			// Shows "Cancel" until a move sets a size, then for example "2 x 3 Table", rows first.
			string caption = this.rows == 0 ? "Cancel" : this.rows + " x " + this.columns + " Table";
			e.Graphics.DrawString(caption, this.Font, SystemBrushes.WindowText, 2, Cells * CellSize + 3);
		}
	}
}
