using System.Xml;

namespace Galvirel.Applications.BlogObjects.Publishing
{
	/// <summary>
	/// What templates and scripts share: an element of their drop's &lt;templates&gt; or
	/// &lt;scripts&gt;, whose text is the value. A SourceFile names where the value is read from
	/// instead; Locked items can't be deleted, Remote ones live on the drop's server.
	/// </summary>
	public abstract class DropItem
	{
		internal XmlElement Element;

		protected DropItem(string elementName)
		{
			this.Element = new XmlDocument().CreateElement(elementName);
		}

		internal DropItem(XmlElement element)
		{
			this.Element = element;
		}

		public string Id
		{
			get
			{
				return this.Element.GetAttribute("id");
			}
			set
			{
				this.Element.SetAttribute("id", value);
			}
		}

		public string Language
		{
			get
			{
				return this.Element.GetAttribute("language");
			}
			set
			{
				this.Element.SetAttribute("language", value);
			}
		}

		public string Value
		{
			get
			{
				return this.Element.InnerText;
			}
			set
			{
				this.Element.InnerText = value;
			}
		}

		public string SourceFile
		{
			get
			{
				return this.Element.GetAttribute("sourceFile");
			}
			set
			{
				this.Element.SetAttribute("sourceFile", value);
			}
		}

		public bool Locked
		{
			get
			{
				return MiscUtil.CBln(this.Element.GetAttribute("locked"));
			}
			set
			{
				this.Element.SetAttribute("locked", value.ToString());
			}
		}

		public bool Remote
		{
			get
			{
				return MiscUtil.CBln(this.Element.GetAttribute("remote"));
			}
			set
			{
				this.Element.SetAttribute("remote", value.ToString());
			}
		}
	}

	/// <summary>
	/// A drop's code, in one of the script languages its drop supports.
	/// </summary>
	public class Script : DropItem
	{
		public Script() : base("script")
		{
		}

		internal Script(XmlElement element) : base(element)
		{
		}

		/// <summary>
		/// Whether the script engine starts afresh before the script runs.
		/// </summary>
		public bool ResetScriptControl
		{
			get
			{
				return MiscUtil.CBln(this.Element.GetAttribute("resetScriptControl"));
			}
			set
			{
				this.Element.SetAttribute("resetScriptControl", value.ToString());
			}
		}
	}

	/// <summary>
	/// A page layout of a drop, rendered by ExecTemplate.
	/// </summary>
	public partial class Template : DropItem
	{
		public Template() : base("template")
		{
		}

		internal Template(XmlElement element) : base(element)
		{
		}
	}
}
