using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui;
using Galvirel.Controls;

namespace Galvirel.DHTMLTextBox
{
	/// <summary>
	/// The article editor's HTML box. No HTML editing engine runs here, so it edits the
	/// document's HTML as text; its selection commands put around the selected text the same
	/// markup that the article editor's HTML mode puts there.
	/// </summary>
	public class DHTMLTextBox : UserControl
	{
		public delegate void HTMLEventHandler(mshtml.HTMLDocument document, mshtml.IHTMLEventObj e);

		private TextBox box = new TextBox();
		private UndoHistory history;
		private SelRange selection;

		public bool AutoReset = false;
		/// <summary>
		/// The style of the document's body; it has no effect on the HTML text shown here.
		/// </summary>
		public string BodyStyleCssText = "";
		public Color BorderColor = Color.Empty;

		public event HTMLEventHandler HtmlMouseDown;
		public event HTMLEventHandler HtmlMouseUp;
		public event HTMLEventHandler HtmlChanged;
		public event HTMLEventHandler HtmlFocusIn;
		public event HTMLEventHandler HtmlFocusOut;
		public event HTMLEventHandler HtmlActivate;
		public event HTMLEventHandler HtmlSelectionChange;
		public event HTMLEventHandler HtmlSelectStart;

		public DHTMLTextBox()
		{
			this.box.Multiline = true;
			this.box.AcceptsReturn = true;
			this.box.AcceptsTab = true;
			this.box.ScrollBars = ScrollBars.Vertical;
			this.box.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.box.Dock = DockStyle.Fill;
			this.Controls.Add(this.box);
			this.history = new UndoHistory(this.box);
			this.selection = new SelRange(this.box);
			this.box.TextChanged += delegate { this.Raise(this.HtmlChanged); };
			this.box.MouseDown += delegate { this.Raise(this.HtmlSelectStart); this.Raise(this.HtmlMouseDown); };
			this.box.MouseUp += delegate { this.Raise(this.HtmlMouseUp); this.Raise(this.HtmlSelectionChange); };
			this.box.KeyUp += delegate { this.Raise(this.HtmlSelectionChange); };
			this.box.Enter += delegate { this.Raise(this.HtmlFocusIn); this.Raise(this.HtmlActivate); };
			this.box.Leave += delegate { this.Raise(this.HtmlFocusOut); };
		}

		private void Raise(HTMLEventHandler handler)
		{
			if (handler != null)
			{
				handler(new mshtml.HTMLDocument(this.box.Text), null);
			}
		}

		/// <summary>
		/// The document's HTML.
		/// </summary>
		public string Html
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

		/// <summary>
		/// The document's text as a reader sees it, without its markup.
		/// </summary>
		public override string Text
		{
			get
			{
				return HttpUtility.HtmlDecode(Regex.Replace(this.box.Text, "<[^>]*>", ""));
			}
			set
			{
				this.Html = HttpUtility.HtmlEncode(value);
			}
		}

		public SelRange Selection
		{
			get
			{
				return this.selection;
			}
		}

		public new System.Windows.Forms.BorderStyle BorderStyle
		{
			get
			{
				return this.box.BorderStyle;
			}
			set
			{
				this.box.BorderStyle = value;
			}
		}

		public int TopMargin
		{
			get
			{
				return this.Padding.Top;
			}
			set
			{
				this.Padding = new Padding(this.Padding.Left, value, this.Padding.Right, this.Padding.Bottom);
			}
		}

		public int BottomMargin
		{
			get
			{
				return this.Padding.Bottom;
			}
			set
			{
				this.Padding = new Padding(this.Padding.Left, this.Padding.Top, this.Padding.Right, value);
			}
		}

		public int LeftMargin
		{
			get
			{
				return this.Padding.Left;
			}
			set
			{
				this.Padding = new Padding(value, this.Padding.Top, this.Padding.Right, this.Padding.Bottom);
			}
		}

		public int RightMargin
		{
			get
			{
				return this.Padding.Right;
			}
			set
			{
				this.Padding = new Padding(this.Padding.Left, this.Padding.Top, value, this.Padding.Bottom);
			}
		}

		/// <summary>
		/// Loads a new document; what was undoable before is forgotten.
		/// </summary>
		public void Reset(string html)
		{
			this.box.Text = html;
			this.history.Clear();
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

	/// <summary>
	/// The selected part of the HTML, with the formatting commands that apply to it. A format is
	/// on when the selection sits right inside its tags; turning it on puts the tags around the
	/// selection, turning it off takes them away; the same text stays selected.
	/// </summary>
	public class SelRange
	{
		private TextBox box;

		internal SelRange(TextBox box)
		{
			this.box = box;
		}

		private string Before
		{
			get
			{
				return this.box.Text.Substring(0, this.box.SelectionStart);
			}
		}

		private string After
		{
			get
			{
				return this.box.Text.Substring(this.box.SelectionStart + this.box.SelectionLength);
			}
		}

		/// <summary>
		/// The opening tag right before the selection that matches the pattern, or null when its
		/// closing tag does not follow right after the selection.
		/// </summary>
		private Match Around(string openPattern, string close)
		{
			Match m = Regex.Match(this.Before, "(" + openPattern + ")$", RegexOptions.IgnoreCase);
			if (m.Success && this.After.ToLower().StartsWith(close.ToLower()))
			{
				return m;
			}
			return null;
		}

		private void Wrap(string open, string close)
		{
			int s = this.box.SelectionStart;
			int l = this.box.SelectionLength;
			this.box.SelectedText = open + this.box.SelectedText + close;
			this.box.SelectionStart = s + open.Length;
			this.box.SelectionLength = l;
		}

		private void Unwrap(Match open, string close)
		{
			int s = this.box.SelectionStart - open.Length;
			int l = this.box.SelectionLength;
			string text = this.box.Text;
			this.box.Text = text.Substring(0, s) + text.Substring(s + open.Length, l) + text.Substring(s + open.Length + l + close.Length);
			this.box.SelectionStart = s;
			this.box.SelectionLength = l;
		}

		/// <summary>
		/// Whether the selection sits inside the tag or its short form (STRONG or B, say);
		/// turning it on puts the tag around it, turning it off takes away whichever is there.
		/// </summary>
		private bool Get(string tag, string shortTag)
		{
			return this.Around("<" + tag + ">", "</" + tag + ">") != null || this.Around("<" + shortTag + ">", "</" + shortTag + ">") != null;
		}

		private void Set(bool on, string tag, string shortTag)
		{
			if (on && !this.Get(tag, shortTag))
			{
				this.Wrap("<" + tag + ">", "</" + tag + ">");
			}
			foreach (string t in new string[] {tag, shortTag})
			{
				Match m = this.Around("<" + t + ">", "</" + t + ">");
				if (!on && m != null)
				{
					this.Unwrap(m, "</" + t + ">");
				}
			}
		}

		public bool Bold
		{
			get
			{
				return this.Get("STRONG", "B");
			}
			set
			{
				this.Set(value, "STRONG", "B");
			}
		}

		public bool Italic
		{
			get
			{
				return this.Get("EM", "I");
			}
			set
			{
				this.Set(value, "EM", "I");
			}
		}

		public bool Underline
		{
			get
			{
				return this.Get("U", "U");
			}
			set
			{
				this.Set(value, "U", "U");
			}
		}

		/// <summary>
		/// The font the selection is set in; "" for the default font.
		/// </summary>
		public string FontName
		{
			get
			{
				Match m = this.Around("<FONT FACE=\"([^\"]*)\">", "</FONT>");
				return m == null ? "" : m.Groups[2].Value;
			}
			set
			{
				Match m = this.Around("<FONT FACE=\"[^\"]*\">", "</FONT>");
				if (m != null)
				{
					this.Unwrap(m, "</FONT>");
				}
				if (value != "")
				{
					this.Wrap("<FONT FACE=\"" + value + "\">", "</FONT>");
				}
			}
		}

		/// <summary>
		/// The HTML size of the selection's font, 1 to 7; 3 is the normal size.
		/// </summary>
		public int FontSize
		{
			get
			{
				Match m = this.Around("<FONT SIZE=\"([1-7])\">", "</FONT>");
				return m == null ? 3 : Int32.Parse(m.Groups[2].Value);
			}
			set
			{
				Match m = this.Around("<FONT SIZE=\"[1-7]\">", "</FONT>");
				if (m != null)
				{
					this.Unwrap(m, "</FONT>");
				}
				this.Wrap("<FONT SIZE=\"" + value + "\">", "</FONT>");
			}
		}

		public Color ForeColor
		{
			set
			{
				this.Wrap("<FONT COLOR=\"" + ColorTranslator.ToHtml(value) + "\">", "</FONT>");
			}
		}

		/// <summary>
		/// Puts the markup in place of the selection.
		/// </summary>
		public string Html
		{
			set
			{
				this.box.SelectedText = value;
			}
		}

		public void Cut()
		{
			this.box.Cut();
		}

		public void Copy()
		{
			this.box.Copy();
		}

		public void Paste()
		{
			this.box.Paste();
		}

		public void Delete()
		{
			this.box.SelectedText = "";
		}

		public void Indent()
		{
			this.Wrap("<BLOCKQUOTE>", "</BLOCKQUOTE>");
		}

		public void Outdent()
		{
			Match m = this.Around("<BLOCKQUOTE>", "</BLOCKQUOTE>");
			if (m != null)
			{
				this.Unwrap(m, "</BLOCKQUOTE>");
			}
		}

		private void List(string tag)
		{
			string items = "";
			foreach (string line in this.box.SelectedText.Replace("\r\n", "\n").Split('\n'))
			{
				items += "<LI>" + line + "</LI>\r\n";
			}
			this.box.SelectedText = "<" + tag + ">\r\n" + items + "</" + tag + ">";
		}

		public void InsertOrderedList()
		{
			this.List("OL");
		}

		public void InsertUnorderedList()
		{
			this.List("UL");
		}

		public void JustifyLeft()
		{
			this.Wrap("<DIV ALIGN=\"left\">", "</DIV>");
		}

		public void JustifyRight()
		{
			this.Wrap("<DIV ALIGN=\"right\">", "</DIV>");
		}

		public void JustifyCenter()
		{
			this.Wrap("<DIV ALIGN=\"center\">", "</DIV>");
		}

		/// <summary>
		/// Asks for an address and makes the selection a link to it.
		/// </summary>
		public void CreateLink()
		{
			string url = Ask("Hyperlink", "Address of the link:", "http://");
			if (url != null)
			{
				this.Wrap("<a href=\"" + url + "\">", "</a>");
			}
		}

		/// <summary>
		/// Asks for an image's address and puts the image in place of the selection.
		/// </summary>
		public void InsertImage()
		{
			string url = Ask("Image", "Address of the image:", "http://");
			if (url != null)
			{
				this.box.SelectedText = "<img src=\"" + url + "\">";
			}
		}

		private string Ask(string caption, string message, string value)
		{
			InputBox ib = new InputBox();
			ib.Caption = caption;
			ib.Message = message;
			ib.Value = value;
			return ib.ShowDialog(this.box.FindForm()) == DialogResult.OK ? ib.Value : null;
		}
	}
}
