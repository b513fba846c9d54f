// Stand-in for mshtml, the document object model of the Internet Explorer control, which can't be had
// here. Only the members this program uses; the parsing and the DOM work are HtmlAgilityPack's.
using System;

namespace mshtml
{
	public interface IHTMLElement
	{
		string innerHTML { get; set; }
	}

	public interface IHTMLWindow2
	{
		object execScript(string code, string language);
	}

	public interface IHTMLEventObj
	{
	}

	public interface DispHTMLDocument
	{
		IHTMLElement body { get; }
		string title { get; }
		IHTMLWindow2 parentWindow { get; }
	}

	/// <summary>
	/// A loaded page. A text that has no body element is taken as the body's content, as the browser
	/// does.
	/// </summary>
	public class HTMLDocument : DispHTMLDocument
	{
		private HtmlAgilityPack.HtmlDocument document = new HtmlAgilityPack.HtmlDocument();
		private HTMLBody bodyElement;

		/// <summary>Raised when the page's markup is changed through the DOM.</summary>
		public event EventHandler Changed;

		public HTMLDocument(string html)
		{
			this.document.LoadHtml(html);
			HtmlAgilityPack.HtmlNode body = this.document.DocumentNode.SelectSingleNode("//body");
			if (body == null)
			{
				this.document.LoadHtml("<html><head></head><body>" + html + "</body></html>");
				body = this.document.DocumentNode.SelectSingleNode("//body");
			}
			this.bodyElement = new HTMLBody(this, body);
		}

		public IHTMLElement body
		{
			get { return this.bodyElement; }
		}

		public string title
		{
			get
			{
				HtmlAgilityPack.HtmlNode node = this.document.DocumentNode.SelectSingleNode("//title");
				return node == null ? "" : HtmlAgilityPack.HtmlEntity.DeEntitize(node.InnerText).Trim();
			}
		}

		public IHTMLWindow2 parentWindow
		{
			get { return new HTMLWindow(); }
		}

		/// <summary>The page's text as a reader sees it, without the markup.</summary>
		public string Text
		{
			get { return HtmlAgilityPack.HtmlEntity.DeEntitize(this.bodyElement.Node.InnerText); }
		}

		internal void OnChanged()
		{
			if (this.Changed != null)
				this.Changed(this, EventArgs.Empty);
		}
	}

	public class HTMLBody : IHTMLElement
	{
		private HTMLDocument owner;
		internal HtmlAgilityPack.HtmlNode Node;

		internal HTMLBody(HTMLDocument owner, HtmlAgilityPack.HtmlNode node)
		{
			this.owner = owner;
			this.Node = node;
		}

		public string innerHTML
		{
			get { return this.Node.InnerHtml; }
			set
			{
				this.Node.InnerHtml = value;
				this.owner.OnChanged();
			}
		}
	}

	internal class HTMLWindow : IHTMLWindow2
	{
		/// <summary>
		/// No script engine runs in this stand-in: the script is not run, and nothing is returned.
		/// </summary>
		public object execScript(string code, string language)
		{
			return null;
		}
	}
}
