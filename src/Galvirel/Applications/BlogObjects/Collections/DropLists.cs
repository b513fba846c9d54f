using System;
using System.Collections;
using System.Xml;
using Galvirel.Applications.BlogObjects.Publishing;

namespace Galvirel.Applications.BlogObjects.Collections
{
	/// <summary>
	/// The drops of a blog.
	/// </summary>
	public class DropList : CollectionBase
	{
		public event EventHandler DropListChanged;

		public Drop this[int index]
		{
			get
			{
				return (Drop)this.List[index];
			}
		}

		/// <summary>
		/// The drop with that id; null when there is none.
		/// </summary>
		public Drop this[string id]
		{
			get
			{
				foreach (Drop d in this.List)
				{
					if (d.Id == id)
					{
						return d;
					}
				}
				return null;
			}
		}

		internal void Add(Drop drop)
		{
			this.List.Add(drop);
		}

		/// <summary>
		/// Removes the drop and its element from the blog; false when the blog doesn't hold it.
		/// </summary>
		public bool Remove(Drop drop)
		{
			if (!this.List.Contains(drop))
			{
				return false;
			}
			drop.DropNode.ParentNode.RemoveChild(drop.DropNode);
			this.List.Remove(drop);
			drop.OwnerBlog.Dirty = true;
			return true;
		}

		protected override void OnInsertComplete(int index, object value)
		{
			this.OnDropListChanged();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			this.OnDropListChanged();
		}

		private void OnDropListChanged()
		{
			if (this.DropListChanged != null)
			{
				this.DropListChanged(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// A live view of the items of a &lt;scripts&gt; or &lt;templates&gt; element.
	/// </summary>
	public abstract class DropItemList
	{
		private XmlNode node;
		private string itemName;

		protected DropItemList(XmlNode node, string itemName)
		{
			this.node = node;
			this.itemName = itemName;
		}

		public int Count
		{
			get
			{
				return this.node.SelectNodes(this.itemName).Count;
			}
		}

		protected XmlElement ElementAt(int index)
		{
			return (XmlElement)this.node.SelectNodes(this.itemName)[index];
		}

		protected XmlElement ElementOf(string id)
		{
			foreach (XmlElement e in this.node.SelectNodes(this.itemName))
			{
				if (e.GetAttribute("id") == id)
				{
					return e;
				}
			}
			return null;
		}

		protected XmlElement CreateElement(string id)
		{
			XmlElement e = this.node.OwnerDocument.CreateElement(this.itemName);
			e.SetAttribute("id", id);
			return (XmlElement)this.node.AppendChild(e);
		}

		/// <summary>
		/// Adds a copy of the item's element.
		/// </summary>
		protected XmlElement AddElement(DropItem item)
		{
			return (XmlElement)this.node.AppendChild(this.node.OwnerDocument.ImportNode(item.Element, true));
		}

		/// <summary>
		/// Replaces the item of the same id with a copy of this one, or adds the copy.
		/// </summary>
		protected void AddOrUpdateElement(DropItem item)
		{
			XmlElement old = this.ElementOf(item.Id);
			XmlNode copy = this.node.OwnerDocument.ImportNode(item.Element, true);
			if (old == null)
			{
				this.node.AppendChild(copy);
			}
			else
			{
				this.node.ReplaceChild(copy, old);
			}
		}

		public void RemoveAt(int index)
		{
			this.node.RemoveChild(this.ElementAt(index));
		}

		/// <summary>
		/// Removes the item, which was read from this list.
		/// </summary>
		public void Remove(DropItem item)
		{
			if (item.Element.ParentNode == this.node)
			{
				this.node.RemoveChild(item.Element);
			}
		}

		/// <summary>
		/// The list as a document of its own, as exported to a file.
		/// </summary>
		public XmlDocument ToXmlDocument()
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.ImportNode(this.node, true));
			return doc;
		}
	}

	public class DropScriptList : DropItemList
	{
		public DropScriptList(XmlNode scriptsNode) : base(scriptsNode, "script")
		{
		}

		public Script this[int index]
		{
			get
			{
				return new Script(this.ElementAt(index));
			}
		}

		/// <summary>
		/// The script with that id; null when there is none.
		/// </summary>
		public Script this[string id]
		{
			get
			{
				XmlElement e = this.ElementOf(id);
				return e == null ? null : new Script(e);
			}
		}

		public Script Create(string id)
		{
			return new Script(this.CreateElement(id));
		}

		public void Add(Script script)
		{
			this.AddElement(script);
		}

		public void AddOrUpdate(Script script)
		{
			this.AddOrUpdateElement(script);
		}
	}

	public class DropTemplateList : DropItemList
	{
		public DropTemplateList(XmlNode templatesNode) : base(templatesNode, "template")
		{
		}

		public Template this[int index]
		{
			get
			{
				return new Template(this.ElementAt(index));
			}
		}

		/// <summary>
		/// The template with that id; null when there is none.
		/// </summary>
		public Template this[string id]
		{
			get
			{
				XmlElement e = this.ElementOf(id);
				return e == null ? null : new Template(e);
			}
		}

		public Template Create(string id)
		{
			return new Template(this.CreateElement(id));
		}

		public void Add(Template template)
		{
			this.AddElement(template);
		}

		public void AddOrUpdate(Template template)
		{
			this.AddOrUpdateElement(template);
		}
	}
}
