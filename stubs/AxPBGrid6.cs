// Stand-in for AxPBGrid6 / PBGrid6, the article list grid control, which can't be had here. A working
// grid over a details ListView: rows and columns numbered from 1, cells with text, bold and colours,
// row selection, sorting by a clicked column, and the events this program handles, with mouse
// positions in twips. Only the members this program uses.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PBGrid6
{
	public class cGridFont
	{
		private ListViewItem.ListViewSubItem cell;

		internal cGridFont(ListViewItem.ListViewSubItem cell)
		{
			this.cell = cell;
		}

		public bool Bold
		{
			get { return this.cell.Font.Bold; }
			set { this.cell.Font = new Font(this.cell.Font, value ? FontStyle.Bold : FontStyle.Regular); }
		}
	}

	public class cGridCell
	{
		private ListViewItem.ListViewSubItem cell;
		private Color defaultBackColor;

		internal cGridCell(ListViewItem.ListViewSubItem cell, Color defaultBackColor)
		{
			this.cell = cell;
			this.defaultBackColor = defaultBackColor;
		}

		public object Text
		{
			get { return this.cell.Text; }
			set { this.cell.Text = Convert.ToString(value); }
		}

		public cGridFont Font
		{
			get { return new cGridFont(this.cell); }
		}

		/// <summary>The cell's background as an OLE colour.</summary>
		public uint BackColor
		{
			get { return (uint)ColorTranslator.ToOle(this.cell.BackColor); }
			set { this.cell.BackColor = ColorTranslator.FromOle((int)value); }
		}

		public void DefaultBackColor()
		{
			this.cell.BackColor = this.defaultBackColor;
		}
	}
}

namespace AxPBGrid6
{
	public class __PBGrid_KeyDownEvent
	{
		public int keyCode;
		public int shift;
		public bool bDoDefault = true;

		public __PBGrid_KeyDownEvent(int keyCode, int shift)
		{
			this.keyCode = keyCode;
			this.shift = shift;
		}
	}

	/// <summary>A mouse event: button 1 left, 2 right, 4 middle; x and y in twips.</summary>
	public class __PBGrid_MouseUpEvent
	{
		public int button;
		public int shift;
		public float x;
		public float y;

		public __PBGrid_MouseUpEvent(int button, int shift, float x, float y)
		{
			this.button = button;
			this.shift = shift;
			this.x = x;
			this.y = y;
		}
	}

	public class __PBGrid_MouseDownEvent : __PBGrid_MouseUpEvent
	{
		public __PBGrid_MouseDownEvent(int button, int shift, float x, float y) : base(button, shift, x, y) { }
	}

	public class __PBGrid_MouseMoveEvent : __PBGrid_MouseUpEvent
	{
		public __PBGrid_MouseMoveEvent(int button, int shift, float x, float y) : base(button, shift, x, y) { }
	}

	public class __PBGrid_AfterMouseDownEvent : __PBGrid_MouseUpEvent
	{
		public __PBGrid_AfterMouseDownEvent(int button, int shift, float x, float y) : base(button, shift, x, y) { }
	}

	public class __PBGrid_SelectionChangeEvent
	{
		public int lRow;
		public int lCol;

		public __PBGrid_SelectionChangeEvent(int lRow, int lCol)
		{
			this.lRow = lRow;
			this.lCol = lCol;
		}
	}

	public class __PBGrid_ColumnClickEvent
	{
		public int lCol;

		public __PBGrid_ColumnClickEvent(int lCol)
		{
			this.lCol = lCol;
		}
	}

	public class __PBGrid_DblClickEvent
	{
	}

	public class __PBGrid_ColumnWidthChangingEvent
	{
		public int lCol;

		public __PBGrid_ColumnWidthChangingEvent(int lCol)
		{
			this.lCol = lCol;
		}
	}

	public class __PBGrid_ColumnWidthStartChangeEvent : __PBGrid_ColumnWidthChangingEvent
	{
		public __PBGrid_ColumnWidthStartChangeEvent(int lCol) : base(lCol) { }
	}

	public class __PBGrid_ColumnWidthChangedEvent : __PBGrid_ColumnWidthChangingEvent
	{
		public __PBGrid_ColumnWidthChangedEvent(int lCol) : base(lCol) { }
	}

	public delegate void __PBGrid_KeyDownEventHandler(object sender, __PBGrid_KeyDownEvent e);
	public delegate void __PBGrid_MouseUpEventHandler(object sender, __PBGrid_MouseUpEvent e);
	public delegate void __PBGrid_MouseDownEventHandler(object sender, __PBGrid_MouseDownEvent e);
	public delegate void __PBGrid_MouseMoveEventHandler(object sender, __PBGrid_MouseMoveEvent e);
	public delegate void __PBGrid_AfterMouseDownEventHandler(object sender, __PBGrid_AfterMouseDownEvent e);
	public delegate void __PBGrid_SelectionChangeEventHandler(object sender, __PBGrid_SelectionChangeEvent e);
	public delegate void __PBGrid_ColumnClickEventHandler(object sender, __PBGrid_ColumnClickEvent e);
	public delegate void __PBGrid_DblClickEventHandler(object sender, __PBGrid_DblClickEvent e);
	public delegate void __PBGrid_ColumnWidthStartChangeEventHandler(object sender, __PBGrid_ColumnWidthStartChangeEvent e);
	public delegate void __PBGrid_ColumnWidthChangingEventHandler(object sender, __PBGrid_ColumnWidthChangingEvent e);
	public delegate void __PBGrid_ColumnWidthChangedEventHandler(object sender, __PBGrid_ColumnWidthChangedEvent e);

	/// <summary>
	/// The grid. PB_Setup lays out the article list's columns; the key, blog key and body columns
	/// stay hidden, the body column showing once a row's preview is shown.
	/// </summary>
	public class AxPBGrid : Control, ISupportInitialize
	{
		private const int TWIPS_PER_PIXEL = 15;
		private static readonly string[] ColumnKeys = { "COL_KEY", "COL_BLOGKEY", "COL_SIGNIFICANCE", "COL_PUBLISH", "COL_TITLE", "COL_AUTHOR", "COL_CREATEDATE", "COL_PUBLISHDATE", "COL_MODIFYDATE", "COL_CATEGORY", "COL_BODY" };
		private static readonly string[] ColumnTitles = { "", "", "!", "Published", "Title", "Author", "Created", "Published on", "Modified", "Category", "Preview" };
		private static readonly int[] ColumnWidths = { 0, 0, 20, 70, 220, 100, 120, 120, 120, 90, 0 };

		private ListView list = new ListView();
		private bool changingSelection = false;
		private bool widthChanging = false;
		private int sortColumn = 0;
		private bool sortAscending = true;

		public Control ContainingControl;
		public AxHost.State OcxState;
		public bool PB_HandleSorting = false;
		public bool PB_Resetting = false;

		public event __PBGrid_KeyDownEventHandler KeyDownEvent;
		public event __PBGrid_MouseUpEventHandler MouseUpEvent;
		public event __PBGrid_MouseDownEventHandler MouseDownEvent;
		public event __PBGrid_MouseMoveEventHandler MouseMoveEvent;
		public event __PBGrid_AfterMouseDownEventHandler AfterMouseDown;
		public event __PBGrid_SelectionChangeEventHandler SelectionChange;
		public event __PBGrid_ColumnClickEventHandler ColumnClick;
		public event __PBGrid_DblClickEventHandler DblClick;
		public event __PBGrid_ColumnWidthStartChangeEventHandler ColumnWidthStartChange;
		public event __PBGrid_ColumnWidthChangingEventHandler ColumnWidthChanging;
		public event __PBGrid_ColumnWidthChangedEventHandler ColumnWidthChanged;
		public event EventHandler ColumnOrderChanged;

		public AxPBGrid()
		{
			this.list.View = View.Details;
			this.list.FullRowSelect = true;
			this.list.MultiSelect = true;
			this.list.HideSelection = false;
			this.list.AllowColumnReorder = true;
			this.list.Dock = DockStyle.Fill;
			this.list.SelectedIndexChanged += new EventHandler(this.ListSelectionChanged);
			this.list.ColumnClick += new ColumnClickEventHandler(this.ListColumnClick);
			this.list.DoubleClick += delegate { if (this.DblClick != null) this.DblClick(this, new __PBGrid_DblClickEvent()); };
			this.list.KeyDown += new KeyEventHandler(this.ListKeyDown);
			this.list.MouseDown += new MouseEventHandler(this.ListMouseDown);
			this.list.MouseUp += delegate(object s, MouseEventArgs e) { if (this.MouseUpEvent != null) this.MouseUpEvent(this, new __PBGrid_MouseUpEvent(Button(e), Shift(), e.X * TWIPS_PER_PIXEL, e.Y * TWIPS_PER_PIXEL)); };
			this.list.MouseMove += delegate(object s, MouseEventArgs e) { if (this.MouseMoveEvent != null) this.MouseMoveEvent(this, new __PBGrid_MouseMoveEvent(Button(e), Shift(), e.X * TWIPS_PER_PIXEL, e.Y * TWIPS_PER_PIXEL)); };
			this.list.ColumnWidthChanging += new ColumnWidthChangingEventHandler(this.ListColumnWidthChanging);
			this.list.ColumnWidthChanged += new ColumnWidthChangedEventHandler(this.ListColumnWidthChanged);
			this.list.ColumnReordered += delegate { if (this.ColumnOrderChanged != null) this.ColumnOrderChanged(this, EventArgs.Empty); };
			this.Controls.Add(this.list);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public int Rows
		{
			get { return this.list.Items.Count; }
		}

		public int Columns
		{
			get { return this.list.Columns.Count; }
		}

		/// <summary>The focused selected row, 0 for none; setting it selects that row alone.</summary>
		public int SelectedRow
		{
			get
			{
				if (this.list.FocusedItem != null && this.list.FocusedItem.Selected)
					return this.list.FocusedItem.Index + 1;
				return this.list.SelectedIndices.Count > 0 ? this.list.SelectedIndices[0] + 1 : 0;
			}
			set
			{
				this.changingSelection = true;
				try
				{
					this.list.SelectedItems.Clear();
					if (value > 0)
					{
						ListViewItem item = this.list.Items[value - 1];
						item.Selected = true;
						item.Focused = true;
						item.EnsureVisible();
					}
				}
				finally
				{
					this.changingSelection = false;
				}
			}
		}

		public bool Redraw
		{
			set
			{
				if (value)
					this.list.EndUpdate();
				else
					this.list.BeginUpdate();
			}
		}

		/// <summary>Removes the rows; with all, the columns as well.</summary>
		public void Clear(bool all)
		{
			this.list.Items.Clear();
			if (all)
				this.list.Columns.Clear();
		}

		public void PB_Setup(int layout, string appName, string blogId)
		{
			this.list.Columns.Clear();
			for (int i = 0; i < ColumnKeys.Length; i++)
			{
				ColumnHeader column = this.list.Columns.Add(ColumnKeys[i], ColumnTitles[i], ColumnWidths[i]);
				column.Tag = ColumnKeys[i];
			}
		}

		public object get_ColumnIndex(string key)
		{
			return this.list.Columns.IndexOfKey(key) + 1;
		}

		public string get_ColumnKey(int col)
		{
			return (string)this.list.Columns[col - 1].Tag;
		}

		/// <summary>Adds a row before the given one, or at the end for a row below 1.</summary>
		public void AddRow(int rowBefore, string key, bool visible, int height, bool group, int indent)
		{
			ListViewItem item = new ListViewItem();
			item.Name = key;
			item.UseItemStyleForSubItems = false;
			for (int i = 1; i < this.list.Columns.Count; i++)
				item.SubItems.Add("");
			if (rowBefore < 1 || rowBefore > this.list.Items.Count)
				this.list.Items.Add(item);
			else
				this.list.Items.Insert(rowBefore - 1, item);
		}

		public void RemoveRow(int row)
		{
			this.list.Items.RemoveAt(row - 1);
		}

		/// <summary>The row's cell of that column; for a column the grid lacks, one kept nowhere.</summary>
		private ListViewItem.ListViewSubItem CellAt(int row, int col)
		{
			ListViewItem item = this.list.Items[row - 1];
			return col >= 1 && col <= item.SubItems.Count ? item.SubItems[col - 1] : new ListViewItem.ListViewSubItem();
		}

		public PBGrid6.cGridCell get_Cell(int row, int col)
		{
			return new PBGrid6.cGridCell(this.CellAt(row, col), this.list.BackColor);
		}

		public bool get_CellSelected(int row, int col)
		{
			return this.list.Items[row - 1].Selected;
		}

		public void set_CellSelected(int row, int col, bool selected)
		{
			this.changingSelection = true;
			this.list.Items[row - 1].Selected = selected;
			this.changingSelection = false;
		}

		/// <summary>The 1-based row and column under a point of the grid, in pixels; 0 where none.</summary>
		public void CellFromPoint(int x, int y, ref int row, ref int col)
		{
			ListViewHitTestInfo hit = this.list.HitTest(x, y);
			row = hit.Item == null ? 0 : hit.Item.Index + 1;
			col = hit.SubItem == null ? 0 : hit.Item.SubItems.IndexOf(hit.SubItem) + 1;
		}

		public void PB_SetMousePointer(int pointer)
		{
			this.Cursor = pointer == 11 ? Cursors.WaitCursor : Cursors.Default;
		}

		public void PB_SetArticleHdrColumn(int row, int col, string text, string fontName, bool bold)
		{
			ListViewItem.ListViewSubItem cell = this.CellAt(row, col);
			cell.Text = text;
			cell.Font = new Font(fontName, this.Font.Size, bold ? FontStyle.Bold : FontStyle.Regular);
		}

		public void PB_SetArticleSigColumn(int row, int col, string significance)
		{
			this.CellAt(row, col).Text = significance;
		}

		public void PB_SetArticlePubColumn(int row, int col, string publishDate, bool modified, bool deleted)
		{
			string state = "";
			if (deleted)
				state = "Deleted";
			else if (publishDate != "")
				state = modified ? "Modified" : "Published";
			this.CellAt(row, col).Text = state;
		}

		/// <summary>The row's body preview, shown in the body column when show is set.</summary>
		public void PB_SetArticleBdyColumn(int row, int col, string text, bool show, string fontName, bool bold, bool italic, int win32Color)
		{
			ListViewItem.ListViewSubItem cell = this.CellAt(row, col);
			cell.Text = show ? text : "";
			cell.Font = new Font(fontName, this.Font.Size, (bold ? FontStyle.Bold : FontStyle.Regular) | (italic ? FontStyle.Italic : FontStyle.Regular));
			cell.ForeColor = ColorTranslator.FromWin32(win32Color);
			if (show && col >= 1 && col <= this.list.Columns.Count && this.list.Columns[col - 1].Width == 0)
				this.list.Columns[col - 1].Width = 300;
		}

		/// <summary>Sorts the rows by the last clicked column, dates as dates.</summary>
		public void Sort()
		{
			if (this.sortColumn < 1 || this.sortColumn > this.list.Columns.Count)
				return;
			ListViewItem[] items = new ListViewItem[this.list.Items.Count];
			this.list.Items.CopyTo(items, 0);
			Array.Sort(items, new RowComparer(this.sortColumn - 1, this.sortAscending));
			this.list.BeginUpdate();
			this.list.Items.Clear();
			this.list.Items.AddRange(items);
			this.list.EndUpdate();
		}

		public void PB_ReSort()
		{
			this.Sort();
		}

		private class RowComparer : IComparer
		{
			private int column;
			private bool ascending;

			public RowComparer(int column, bool ascending)
			{
				this.column = column;
				this.ascending = ascending;
			}

			public int Compare(object a, object b)
			{
				string x = ((ListViewItem)a).SubItems[this.column].Text;
				string y = ((ListViewItem)b).SubItems[this.column].Text;
				DateTime dx, dy;
				int result = DateTime.TryParse(x, out dx) && DateTime.TryParse(y, out dy) ? dx.CompareTo(dy) : String.Compare(x, y, true);
				return this.ascending ? result : -result;
			}
		}

		private void ListColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (this.PB_HandleSorting)
			{
				this.sortAscending = this.sortColumn == e.Column + 1 ? !this.sortAscending : true;
				this.sortColumn = e.Column + 1;
				this.Sort();
			}
			if (this.ColumnClick != null)
				this.ColumnClick(this, new __PBGrid_ColumnClickEvent(e.Column + 1));
		}

		private void ListSelectionChanged(object sender, EventArgs e)
		{
			if (!this.changingSelection && this.SelectedRow > 0 && this.SelectionChange != null)
				this.SelectionChange(this, new __PBGrid_SelectionChangeEvent(this.SelectedRow, 1));
		}

		private void ListKeyDown(object sender, KeyEventArgs e)
		{
			__PBGrid_KeyDownEvent args = new __PBGrid_KeyDownEvent(e.KeyValue, Shift());
			if (this.KeyDownEvent != null)
				this.KeyDownEvent(this, args);
			if (!args.bDoDefault)
				e.Handled = e.SuppressKeyPress = true;
		}

		private void ListMouseDown(object sender, MouseEventArgs e)
		{
			if (this.MouseDownEvent != null)
				this.MouseDownEvent(this, new __PBGrid_MouseDownEvent(Button(e), Shift(), e.X * TWIPS_PER_PIXEL, e.Y * TWIPS_PER_PIXEL));
			if (this.AfterMouseDown != null)
				this.AfterMouseDown(this, new __PBGrid_AfterMouseDownEvent(Button(e), Shift(), e.X * TWIPS_PER_PIXEL, e.Y * TWIPS_PER_PIXEL));
		}

		private void ListColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
		{
			if (!this.widthChanging && this.ColumnWidthStartChange != null)
				this.ColumnWidthStartChange(this, new __PBGrid_ColumnWidthStartChangeEvent(e.ColumnIndex + 1));
			this.widthChanging = true;
			if (this.ColumnWidthChanging != null)
				this.ColumnWidthChanging(this, new __PBGrid_ColumnWidthChangingEvent(e.ColumnIndex + 1));
		}

		private void ListColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
		{
			this.widthChanging = false;
			if (this.ColumnWidthChanged != null)
				this.ColumnWidthChanged(this, new __PBGrid_ColumnWidthChangedEvent(e.ColumnIndex + 1));
		}

		/// <summary>The mouse button as the grid numbers it: 1 left, 2 right, 4 middle.</summary>
		private static int Button(MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Left: return 1;
				case MouseButtons.Right: return 2;
				case MouseButtons.Middle: return 4;
				default: return 0;
			}
		}

		/// <summary>The modifier keys as the grid numbers them: 1 shift, 2 control, 4 alt.</summary>
		private static int Shift()
		{
			Keys keys = Control.ModifierKeys;
			return ((keys & Keys.Shift) != 0 ? 1 : 0) | ((keys & Keys.Control) != 0 ? 2 : 0) | ((keys & Keys.Alt) != 0 ? 4 : 0);
		}
	}
}
