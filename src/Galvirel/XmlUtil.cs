using System.Xml;

namespace Galvirel
{
	public class XmlUtil
	{
		private XmlUtil()
		{
		}

		/// <summary>
		/// The attribute's value; "" when the node or the attribute is missing.
		/// </summary>
		public static string GetXmlAttribute(XmlNode node, string name)
		{
			if (node == null || node.Attributes == null || node.Attributes[name] == null)
			{
				return "";
			}
			return node.Attributes[name].Value;
		}

		/// <summary>
		/// Sets the attribute, creating it when it is missing.
		/// </summary>
		public static void SetXmlAttribute(XmlNode node, string name, string value)
		{
			if (node.Attributes[name] == null)
			{
				node.Attributes.Append(node.OwnerDocument.CreateAttribute(name));
			}
			node.Attributes[name].Value = value;
		}

		/// <summary>
		/// The first child element of that name, or null.
		/// </summary>
		public static XmlNode GetSubNode(XmlNode node, string name)
		{
			return node == null ? null : node.SelectSingleNode(name);
		}
	}
}
