using System.Collections;
using System.Xml;

namespace Galvirel.Applications.BlogObjects.Collections
{
	/// <summary>
	/// The attributes of an element as named string settings; a missing one reads as "".
	/// </summary>
	public class SettingsCollection
	{
		private XmlElement element;

		public event StringModifiedEventHandler Changed;

		public SettingsCollection(XmlElement element)
		{
			this.element = element;
		}

		public string this[string name]
		{
			get
			{
				return this.element.GetAttribute(name);
			}
			set
			{
				string old = this.element.GetAttribute(name);
				if (old != value || !this.element.HasAttribute(name))
				{
					this.element.SetAttribute(name, value);
					if (old != value && this.Changed != null)
					{
						this.Changed(this, new StringModifiedEventArgs(name, old, value));
					}
				}
			}
		}
	}

	/// <summary>
	/// Where an article was published: one reference for each drop, with its publishDate.
	/// </summary>
	public class DropReference
	{
		private SettingsCollection settings;

		internal DropReference(XmlElement element)
		{
			this.settings = new SettingsCollection(element);
		}

		public SettingsCollection Settings
		{
			get
			{
				return this.settings;
			}
		}
	}

	public class DropReferenceList
	{
		private XmlNode node;

		internal DropReferenceList(XmlNode node)
		{
			this.node = node;
		}

		public int Count
		{
			get
			{
				return this.node.SelectNodes("dropreference").Count;
			}
		}

		public DropReference this[int index]
		{
			get
			{
				return new DropReference((XmlElement)this.node.SelectNodes("dropreference")[index]);
			}
		}

		/// <summary>
		/// The reference for the drop; null when there is none.
		/// </summary>
		internal DropReference Find(string dropId)
		{
			XmlElement element = (XmlElement)this.node.SelectSingleNode("dropreference[@dropId='" + dropId + "']");
			return element == null ? null : new DropReference(element);
		}

		/// <summary>
		/// The reference for the drop, created when there is none.
		/// </summary>
		internal DropReference For(string dropId)
		{
			DropReference reference = this.Find(dropId);
			if (reference != null)
			{
				return reference;
			}
			XmlElement element = (XmlElement)this.node.AppendChild(this.node.OwnerDocument.CreateElement("dropreference"));
			element.SetAttribute("dropId", dropId);
			element.SetAttribute("publishDate", "");
			return new DropReference(element);
		}
	}
}
