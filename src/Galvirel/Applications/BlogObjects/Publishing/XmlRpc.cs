/*
 * Calls a remote procedure over XML-RPC. Call writes the method name and each argument into a
 * methodCall document through the recursive WriteValue, posts it, and turns the answer back into
 * .NET values with the recursive ReadValue. A fault answer is read as a struct and its faultString
 * is thrown; otherwise the first returned param is the result.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace Galvirel.Applications.BlogObjects.Publishing
{
	/// <summary>
	/// An XML-RPC client: strings, ints, booleans, dates, arrays (object[]) and structs
	/// (Hashtable) each way. A fault answer is thrown.
	/// </summary>
	internal class XmlRpc
	{
		private XmlRpc()
		{
		}

		public static object Call(string url, string method, params object[] args)
		{
			StringBuilder sb = new StringBuilder("<?xml version=\"1.0\"?><methodCall><methodName>" + method + "</methodName><params>");
			foreach (object arg in args)
			{
				sb.Append("<param>");
				WriteValue(sb, arg);
				sb.Append("</param>");
			}
			sb.Append("</params></methodCall>");
			// ContentLength must be the byte count of the UTF-8 body, which is larger than the
			// character count when non-ASCII text is sent.
			byte[] body = Encoding.UTF8.GetBytes(sb.ToString());
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.Method = "POST";
			request.ContentType = "text/xml";
			request.ContentLength = body.Length;
			using (Stream s = request.GetRequestStream())
			{
				s.Write(body, 0, body.Length);
			}
			XmlDocument answer = new XmlDocument();
			using (WebResponse response = request.GetResponse())
			{
				answer.Load(response.GetResponseStream());
			}
			XmlNode fault = answer.SelectSingleNode("/methodResponse/fault/value");
			if (fault != null)
			{
				Hashtable f = (Hashtable)ReadValue(fault);
				throw new InvalidOperationException("The server refused " + method + ": " + f["faultString"]);
			}
			return ReadValue(answer.SelectSingleNode("/methodResponse/params/param/value"));
		}

		private static void WriteValue(StringBuilder sb, object value)
		{
			sb.Append("<value>");
			if (value is int)
			{
				sb.Append("<int>" + value + "</int>");
			}
			else if (value is bool)
			{
				sb.Append("<boolean>" + ((bool)value ? "1" : "0") + "</boolean>");
			}
			else if (value is DateTime)
			{
				// The date is written with no time zone, in the same fixed form that ReadValue
				// parses back.
				sb.Append("<dateTime.iso8601>" + ((DateTime)value).ToString("yyyyMMdd'T'HH:mm:ss", CultureInfo.InvariantCulture) + "</dateTime.iso8601>");
			}
			else if (value is Hashtable)
			{
				sb.Append("<struct>");
				foreach (DictionaryEntry de in (Hashtable)value)
				{
					sb.Append("<member><name>" + de.Key + "</name>");
					WriteValue(sb, de.Value);
					sb.Append("</member>");
				}
				sb.Append("</struct>");
			}
			else if (value is object[])
			{
				sb.Append("<array><data>");
				foreach (object item in (object[])value)
				{
					WriteValue(sb, item);
				}
				sb.Append("</data></array>");
			}
			else
			{
				// Anything not matched above goes as a string, and null becomes an empty string;
				// HtmlEncode escapes characters such as & and < that would otherwise break the
				// XML.
				sb.Append("<string>" + System.Web.HttpUtility.HtmlEncode(Convert.ToString(value)) + "</string>");
			}
			sb.Append("</value>");
		}

		private static object ReadValue(XmlNode value)
		{
			XmlNode typed = value.SelectSingleNode("*");
			if (typed == null)
			{
				// In XML-RPC a value with no type element is a string, so its text is returned as
				// it is.
				return value.InnerText;
			}
			switch (typed.Name)
			{
				case "int":
				case "i4":
					return Int32.Parse(typed.InnerText);
				case "boolean":
					// Only "1" reads as true; any other text is false.
					return typed.InnerText.Trim() == "1";
				case "dateTime.iso8601":
					// The text must match this exact form, or ParseExact throws.
					return DateTime.ParseExact(typed.InnerText.Trim(), "yyyyMMdd'T'HH:mm:ss", CultureInfo.InvariantCulture);
				case "struct":
					Hashtable h = new Hashtable();
					foreach (XmlNode member in typed.SelectNodes("member"))
					{
						h[member.SelectSingleNode("name").InnerText] = ReadValue(member.SelectSingleNode("value"));
					}
					return h;
				case "array":
					XmlNodeList items = typed.SelectNodes("data/value");
					object[] a = new object[items.Count];
					for (int i = 0; i < a.Length; i++)
					{
						a[i] = ReadValue(items[i]);
					}
					return a;
				default:
					// Other types, such as string or double, come back as their text.
					return typed.InnerText;
			}
		}
	}
}
