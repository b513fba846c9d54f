// Stand-in for the Crownwood.Magic library (menu bars, popup menus and tab strips), which can't be had
// here. Written from its callers in this program, over Mono's Windows Forms; only the members they use.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.Magic.Collections;
using Crownwood.Magic.Common;
using Crownwood.Magic.Menus;

namespace Crownwood.Magic.Common
{
	public enum VisualStyle { IDE, Plain }

	public enum Direction { Horizontal, Vertical }
}

namespace Crownwood.Magic.Collections
{
	/// <summary>
	/// The commands of a menu bar, a popup menu or a submenu. One command may stand in several
	/// collections at once (the popup menus reuse the main menu's commands).
	/// </summary>
	public class MenuCommandCollection : CollectionBase
	{
		public event EventHandler Changed;

		public MenuCommand this[int index]
		{
			get { return (MenuCommand)this.List[index]; }
		}

		/// <summary>
		/// The first command whose text is the given text, mnemonic included; null if none.
		/// </summary>
		public MenuCommand this[string text]
		{
			get
			{
				foreach (MenuCommand cmd in this.List)
				{
					if (cmd.Text == text)
						return cmd;
				}
				return null;
			}
		}

		public int Add(MenuCommand cmd)
		{
			return this.List.Add(cmd);
		}

		public void AddRange(MenuCommand[] cmds)
		{
			foreach (MenuCommand cmd in cmds)
				this.List.Add(cmd);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			this.OnChanged();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			this.OnChanged();
		}

		protected override void OnClearComplete()
		{
			this.OnChanged();
		}

		private void OnChanged()
		{
			if (this.Changed != null)
				this.Changed(this, EventArgs.Empty);
		}
	}

	public class TabPageCollection : IEnumerable
	{
		private Crownwood.Magic.Controls.TabControl owner;

		internal TabPageCollection(Crownwood.Magic.Controls.TabControl owner)
		{
			this.owner = owner;
		}

		private System.Windows.Forms.TabControl.TabPageCollection Pages
		{
			get { return ((System.Windows.Forms.TabControl)this.owner).TabPages; }
		}

		public int Count
		{
			get { return this.Pages.Count; }
		}

		public Crownwood.Magic.Controls.TabPage this[int index]
		{
			get { return (Crownwood.Magic.Controls.TabPage)this.Pages[index]; }
		}

		public void Add(Crownwood.Magic.Controls.TabPage page)
		{
			page.Owner = this.owner;
			this.Pages.Add(page);
			this.owner.ShowIcon(page);
		}

		public void AddRange(Crownwood.Magic.Controls.TabPage[] pages)
		{
			foreach (Crownwood.Magic.Controls.TabPage page in pages)
				this.Add(page);
		}

		internal void Insert(int index, Crownwood.Magic.Controls.TabPage page)
		{
			this.Pages.Insert(Math.Min(index, this.Pages.Count), page);
		}

		/// <summary>
		/// Removes the page; when it is the selected one, its neighbour is selected first, as Mono's
		/// tab control would go on pointing at the removed page, and the change is told once it is gone.
		/// </summary>
		public void Remove(Crownwood.Magic.Controls.TabPage page)
		{
			int index = this.Pages.IndexOf(page);
			bool selected = index >= 0 && index == this.owner.SelectedIndex;
			if (selected)
				this.owner.SelectQuietly(index > 0 ? index - 1 : (this.Pages.Count > 1 ? 1 : -1));
			this.Pages.Remove(page);
			if (selected)
				this.owner.OnSelectionChanged();
		}

		public void RemoveAt(int index)
		{
			this.Pages.RemoveAt(index);
		}

		public IEnumerator GetEnumerator()
		{
			return this.Pages.GetEnumerator();
		}
	}
}

namespace Crownwood.Magic.Menus
{
	public enum Animation { System, Yes, No }

	public delegate void CommandHandler(MenuCommand item);

	/// <summary>
	/// A menu item: "-" as its text makes a separator.
	/// </summary>
	public class MenuCommand
	{
		private MenuCommandCollection menuCommands = new MenuCommandCollection();

		public string Text = "";
		public string Description = "";
		public bool Enabled = true;
		public bool Checked = false;
		public bool Visible = true;
		public bool Break = false;
		public bool RadioCheck = false;
		public Shortcut Shortcut = Shortcut.None;
		public Image Image = null;
		public ImageList ImageList = null;
		public int ImageIndex = -1;

		public event EventHandler Click;

		public MenuCommand()
		{
		}

		public MenuCommand(string text)
		{
			this.Text = text;
		}

		public MenuCommand(string text, EventHandler clickHandler)
		{
			this.Text = text;
			this.Click += clickHandler;
		}

		public MenuCommandCollection MenuCommands
		{
			get { return this.menuCommands; }
		}

		internal void PerformClick()
		{
			if (this.Click != null)
				this.Click(this, EventArgs.Empty);
		}

		/// <summary>
		/// A Windows Forms item showing this command as it is now; its submenu is filled when it opens.
		/// </summary>
		internal ToolStripItem CreateItem(CommandHandler selected, CommandHandler chosen)
		{
			if (this.Text == "-")
				return new ToolStripSeparator();
			ToolStripMenuItem item = new ToolStripMenuItem();
			item.Tag = this;
			this.UpdateItem(item);
			item.Click += delegate { if (this.MenuCommands.Count == 0) chosen(this); };
			item.MouseEnter += delegate { if (selected != null) selected(this); };
			if (this.MenuCommands.Count > 0)
			{
				item.DropDownItems.Add(new ToolStripSeparator());
				item.DropDownOpening += delegate { Fill(item.DropDownItems, this.MenuCommands, selected, chosen); };
			}
			return item;
		}

		internal void UpdateItem(ToolStripMenuItem item)
		{
			item.Text = this.Text;
			item.ToolTipText = this.Description;
			item.Enabled = this.Enabled;
			item.Checked = this.Checked;
			item.Available = this.Visible;
			item.Image = this.Image;
			if (item.Image == null && this.ImageList != null && this.ImageIndex >= 0 && this.ImageIndex < this.ImageList.Images.Count)
				item.Image = this.ImageList.Images[this.ImageIndex];
			if (this.Shortcut != Shortcut.None)
				item.ShortcutKeyDisplayString = new KeysConverter().ConvertToString((Keys)this.Shortcut);
		}

		internal static void Fill(ToolStripItemCollection items, MenuCommandCollection cmds, CommandHandler selected, CommandHandler chosen)
		{
			items.Clear();
			foreach (MenuCommand cmd in cmds)
			{
				ToolStripItem item = cmd.CreateItem(selected, chosen);
				if (cmd.Break && items.Count > 0)
					items.Add(new ToolStripSeparator());
				items.Add(item);
			}
		}

		/// <summary>
		/// The enabled and visible command, in these or their submenus, whose shortcut is the key.
		/// </summary>
		internal static MenuCommand FindShortcut(MenuCommandCollection cmds, Keys key)
		{
			foreach (MenuCommand cmd in cmds)
			{
				if (!cmd.Visible || !cmd.Enabled)
					continue;
				if (cmd.Shortcut != Shortcut.None && (Keys)cmd.Shortcut == key && cmd.MenuCommands.Count == 0)
					return cmd;
				MenuCommand found = FindShortcut(cmd.MenuCommands, key);
				if (found != null)
					return found;
			}
			return null;
		}
	}

	/// <summary>
	/// The menu bar: shows its commands, raises Click on the one chosen (by mouse or by its shortcut
	/// anywhere in the form) and Selected with the one highlighted.
	/// </summary>
	public class MenuControl : Control
	{
		private MenuCommandCollection menuCommands = new MenuCommandCollection();
		private MenuStrip strip = new MenuStrip();
		private Form hookedForm = null;

		public Animation AnimateStyle = Animation.System;
		public int AnimateTime = 100;
		public Crownwood.Magic.Common.Direction Direction = Crownwood.Magic.Common.Direction.Horizontal;
		public Color HighlightTextColor = SystemColors.MenuText;
		public VisualStyle Style = VisualStyle.IDE;

		public event CommandHandler Selected;

		public MenuControl()
		{
			this.strip.Dock = DockStyle.Fill;
			this.strip.Renderer = new ToolStripProfessionalRenderer();
			this.Controls.Add(this.strip);
			this.menuCommands.Changed += new EventHandler(this.CommandsChanged);
		}

		public MenuCommandCollection MenuCommands
		{
			get { return this.menuCommands; }
		}

		private void CommandsChanged(object sender, EventArgs e)
		{
			MenuCommand.Fill(this.strip.Items, this.menuCommands, new CommandHandler(this.OnSelected), delegate(MenuCommand cmd) { cmd.PerformClick(); });
			foreach (ToolStripItem item in this.strip.Items)
			{
				ToolStripMenuItem menuItem = item as ToolStripMenuItem;
				if (menuItem != null)
					menuItem.DropDownOpening += new EventHandler(this.TopItemOpening);
			}
		}

		private void TopItemOpening(object sender, EventArgs e)
		{
			// The program changes text, checks and enabled states after the bar is built.
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			((MenuCommand)item.Tag).UpdateItem(item);
		}

		private void OnSelected(MenuCommand cmd)
		{
			if (this.Selected != null)
				this.Selected(cmd);
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			Form form = this.FindForm();
			if (form != null && form != this.hookedForm)
			{
				this.hookedForm = form;
				form.KeyPreview = true;
				form.KeyDown += new KeyEventHandler(this.FormKeyDown);
			}
		}

		private void FormKeyDown(object sender, KeyEventArgs e)
		{
			MenuCommand cmd = MenuCommand.FindShortcut(this.menuCommands, e.KeyData);
			if (cmd != null)
			{
				e.Handled = true;
				cmd.PerformClick();
			}
		}
	}

	/// <summary>
	/// A context menu: TrackPopup shows the commands at a screen point and waits until one is chosen
	/// (raising its Click and returning it) or the menu is dismissed (returning null).
	/// </summary>
	public class PopupMenu
	{
		private MenuCommandCollection menuCommands = new MenuCommandCollection();

		public MenuCommandCollection MenuCommands
		{
			get { return this.menuCommands; }
		}

		public MenuCommand TrackPopup(Point screenPos)
		{
			MenuCommand chosen = null;
			bool open = true;
			ContextMenuStrip strip = new ContextMenuStrip();
			MenuCommand.Fill(strip.Items, this.menuCommands, null, delegate(MenuCommand cmd) { chosen = cmd; });
			strip.Closed += delegate { open = false; };
			Dismisser dismisser = new Dismisser(strip);
			Application.AddMessageFilter(dismisser);
			strip.Show(screenPos);
			while (open)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			Application.RemoveMessageFilter(dismisser);
			if (chosen != null)
				chosen.PerformClick();
			return chosen;
		}

		/// <summary>
		/// Closes the menu on Escape or on a click outside it and its open submenus.
		/// </summary>
		private class Dismisser : IMessageFilter
		{
			private const int WM_KEYDOWN = 0x100, WM_LBUTTONDOWN = 0x201, WM_RBUTTONDOWN = 0x204, VK_ESCAPE = 0x1B;
			private ContextMenuStrip strip;

			public Dismisser(ContextMenuStrip strip)
			{
				this.strip = strip;
			}

			public bool PreFilterMessage(ref Message m)
			{
				if ((m.Msg == WM_KEYDOWN && (int)m.WParam == VK_ESCAPE)
					|| ((m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN) && !Over(this.strip, Cursor.Position)))
				{
					this.strip.Close();
					return m.Msg == WM_KEYDOWN;
				}
				return false;
			}

			private static bool Over(ToolStripDropDown dropDown, Point pos)
			{
				if (dropDown.Visible && dropDown.Bounds.Contains(pos))
					return true;
				foreach (ToolStripItem item in dropDown.Items)
				{
					ToolStripMenuItem menuItem = item as ToolStripMenuItem;
					if (menuItem != null && menuItem.HasDropDownItems && Over(menuItem.DropDown, pos))
						return true;
				}
				return false;
			}
		}
	}
}

namespace Crownwood.Magic.Controls
{
	/// <summary>
	/// A tab strip whose pages are Crownwood TabPages; with ShowClose, the selected tab shows a close
	/// button that raises ClosePressed.
	/// </summary>
	public class TabControl : System.Windows.Forms.TabControl
	{
		public enum VisualAppearance { MultiDocument, MultiForm, MultiBox }

		private Crownwood.Magic.Collections.TabPageCollection tabPages;
		private bool showClose = false;
		private ImageList icons = null;

		public VisualAppearance Appearance = VisualAppearance.MultiForm;
		public bool IDEPixelArea = false;
		public bool InsetPlain = false;
		public bool ShowArrows = false;
		public VisualStyle Style = VisualStyle.IDE;

		public event EventHandler ClosePressed;
		public event EventHandler SelectionChanged;

		public TabControl()
		{
			this.tabPages = new Crownwood.Magic.Collections.TabPageCollection(this);
			this.Alignment = TabAlignment.Bottom;
		}

		public new Crownwood.Magic.Collections.TabPageCollection TabPages
		{
			get { return this.tabPages; }
		}

		public new TabPage SelectedTab
		{
			get { return (TabPage)base.SelectedTab; }
			set { base.SelectedTab = value; }
		}

		public bool PositionTop
		{
			get { return this.Alignment == TabAlignment.Top; }
			set { this.Alignment = value ? TabAlignment.Top : TabAlignment.Bottom; }
		}

		public bool ShowClose
		{
			get { return this.showClose; }
			set
			{
				this.showClose = value;
				this.DrawMode = value ? TabDrawMode.OwnerDrawFixed : TabDrawMode.Normal;
				this.Padding = value ? new Point(14, 3) : new Point(6, 3);
				this.Invalidate();
			}
		}

		internal void ShowIcon(TabPage page)
		{
			if (page.Icon == null || page.ImageIndex >= 0)
				return;
			if (this.ImageList == null)
			{
				this.icons = new ImageList();
				this.ImageList = this.icons;
			}
			this.ImageList.Images.Add(page.Icon);
			page.ImageIndex = this.ImageList.Images.Count - 1;
		}

		private bool quiet = false;

		internal void SelectQuietly(int index)
		{
			this.quiet = true;
			this.SelectedIndex = index;
			this.quiet = false;
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (!this.quiet)
				this.OnSelectionChanged();
		}

		internal void OnSelectionChanged()
		{
			if (this.SelectionChanged != null)
				this.SelectionChanged(this, EventArgs.Empty);
		}

		private Rectangle CloseBox(int index)
		{
			Rectangle r = this.GetTabRect(index);
			return new Rectangle(r.Right - 13, r.Top + (r.Height - 9) / 2, 9, 9);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem(e);
			Rectangle r = this.GetTabRect(e.Index);
			TextRenderer.DrawText(e.Graphics, base.TabPages[e.Index].Text, this.Font, new Rectangle(r.X + 2, r.Y, r.Width - 14, r.Height), this.ForeColor, TextFormatFlags.VerticalCenter);
			if (e.Index == this.SelectedIndex)
			{
				Rectangle x = this.CloseBox(e.Index);
				e.Graphics.DrawLine(SystemPens.ControlText, x.Left, x.Top, x.Right, x.Bottom);
				e.Graphics.DrawLine(SystemPens.ControlText, x.Left, x.Bottom, x.Right, x.Top);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (this.showClose && this.SelectedIndex >= 0 && this.CloseBox(this.SelectedIndex).Contains(e.Location) && this.ClosePressed != null)
				this.ClosePressed(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// A page of a Crownwood TabControl: Title is its tab's text, Control the one control filling it.
	/// </summary>
	public class TabPage : System.Windows.Forms.TabPage
	{
		private Control control = null;
		private bool shown = true;
		private int hiddenIndex = 0;

		internal TabControl Owner = null;

		public Icon Icon = null;
		public ImageList ImageList = null;

		public TabPage()
		{
		}

		public TabPage(string title)
		{
			this.Text = title;
		}

		public TabPage(string title, Control control, Icon icon)
		{
			this.Text = title;
			this.Control = control;
			this.Icon = icon;
		}

		public string Title
		{
			get { return this.Text; }
			set { this.Text = value; }
		}

		public Control Control
		{
			get { return this.control; }
			set
			{
				if (this.control != null)
					this.Controls.Remove(this.control);
				this.control = value;
				if (value != null)
				{
					value.Dock = DockStyle.Fill;
					this.Controls.Add(value);
				}
			}
		}

		public bool Selected
		{
			get { return this.Owner != null && this.Owner.SelectedTab == this; }
			set
			{
				if (value && this.Owner != null)
					this.Owner.SelectedTab = this;
			}
		}

		/// <summary>
		/// Hiding a page takes its tab off the strip; showing it puts the tab back where it was.
		/// </summary>
		public new bool Visible
		{
			get { return this.shown; }
			set
			{
				if (value == this.shown || this.Owner == null)
				{
					this.shown = value;
					return;
				}
				this.shown = value;
				if (value)
					this.Owner.TabPages.Insert(this.hiddenIndex, this);
				else
				{
					this.hiddenIndex = ((System.Windows.Forms.TabControl)this.Owner).TabPages.IndexOf(this);
					this.Owner.TabPages.Remove(this);
				}
			}
		}

		public new void Select()
		{
			this.Selected = true;
		}
	}
}
