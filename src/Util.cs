/*
 * Holds the client's help addresses, small URL and HTML helpers, and a loader that builds
 * Crownwood Magic menu commands from XML. LoadMenu walks "item" elements in document order and
 * derives a handler name for each from the ids or names of the item, its parent items and the root
 * menu. It finds that method on the form by reflection, wires it to Click, sets the picture,
 * flags, shortcut and description, then recurses into a nested "menu". The string overloads load
 * XML from text or from a "file:" path and pass the root "menu" element on; the command and
 * control overloads only supply the collection to fill.
 */
using Galvirel;
using Galvirel.Applications.Util;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.PowerBlog;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Reflection;
using Microsoft.Win32;



namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2
{
	/// <summary>
	/// This class holds helper URLs for the various sections which point to
	/// the appropriate help files.
	/// </summary>
	public class HelpClass
	{
		/// <summary>
		/// Each address ends with the running product version as its ver query value, read when a
		/// HelpClass is constructed.
		/// </summary>
		public string ContentsUrl  = "http://www.blog-client.example/docs/client/?ver=" + Application.ProductVersion.ToString();
		public string SearchUrl    = "http://www.blog-client.example/docs/client/?ver=" + Application.ProductVersion.ToString() + "&search=true";
		public string ScriptsUrl   = "http://www.blog-client.example/docs/client/scripting/?ver=" + Application.ProductVersion.ToString();
		public string TemplatesUrl = "http://www.blog-client.example/docs/client/templates/?ver=" + Application.ProductVersion.ToString();
		public string FtpDropUrl    = "http://www.blog-components.example/docs/client/drops/fileftp/?ver=" + Application.ProductVersion.ToString();
		public string BloggerDropUrl = "http://www.blog-components.example/docs/client/drops/blogger/?ver=" + Application.ProductVersion.ToString();
		public string ActiveXDropUrl = "http://www.blog-components.example/docs/client/drops/axscript/?ver=" + Application.ProductVersion.ToString();
	}

	/// <summary>
	/// The application's helpers, beside those of the object library it extends.
	/// </summary>
	public class Util : Galvirel.Applications.BlogObjects.Utilities.Util
	{
		/// <summary>
		/// The user's seed, picked once and kept in the registry.
		/// </summary>
		public static int UserSeed = 0;

		/// <summary>
		/// The document of the hidden browser, kept for the program's HTML work.
		/// </summary>
		public static mshtml.HTMLDocument SharedHtmlDocument = null;

		/// <summary>
		/// The file: URL of a path, as blog lists keep them.
		/// </summary>
		public static string FileUrlEncode(string filePath)
		{
			return new Uri(Path.GetFullPath(filePath)).AbsoluteUri;
		}

		public static string FileUrlDecode(string url)
		{
			return new Uri(url).LocalPath;
		}

		public static string UrlEncode(string s)
		{
			// Form-style encoding from System.Web: spaces become "+", so "a b&c" turns into
			// "a+b%26c".
			return System.Web.HttpUtility.UrlEncode(s);
		}

		/// <summary>
		/// Each script runs in a script engine of its own, so there is no shared engine to reset.
		/// </summary>
		public static void ResetScriptControl()
		{
		}

		/// <summary>
		/// The article as a web page of its own.
		/// </summary>
		public static string GenerateArticleHtml(Article article)
		{
			// Bodies stored as display text are converted to HTML first; any other body goes into
			// the page as it is. The title appears twice, as the page title and as the first
			// heading.
			string body = article.BodyEncoding == Article.BodyTextEncoding.DisplayText ? TextToHtml(article.Body) : article.Body;
			return "<html>\r\n<head>\r\n\t<title>" + article.Title + "</title>\r\n</head>\r\n<body>\r\n<h1>" + article.Title + "</h1>\r\n" + body + "\r\n</body>\r\n</html>";
		}
	}

}

namespace Galvirel.Applications.Util.Menuing
{
	/// <summary>
	/// Builds menu commands from an xml fragment. Each "item" element becomes a
	/// menu command. Its click is wired to a method found from the menu's id
	/// (or name), the ids (or names) of the item and its parents and a "_Click"
	/// suffix. A "fullId" attribute replaces the item part of that name, and a
	/// "call" attribute names the method directly. Dots in the call walk through
	/// fields and properties of the form.
	/// </summary>
	internal class MagicMenuLoader
	{
		/// <summary>
		/// Pairs a method with the object to call it on, since a dotted call name can resolve to a
		/// member of a field or property rather than of the form itself.
		/// </summary>
		private class OwnedMethodInfo
		{
			public MethodInfo Method = null;
			public object Owner = null;

			public OwnedMethodInfo(MethodInfo mi, object obj)
			{
				this.Method	= mi;
				this.Owner	= obj;
			}
		}
		
		/// <summary>
		/// Adapts a parameterless method to an EventHandler; sender and event args are dropped.
		/// </summary>
		private class ParamlessMethodInvoker
		{
			MethodInfo Method	= null;
			object Owner		= null;

			public ParamlessMethodInvoker(MethodInfo mi, object owner)
			{
				this.Method = mi;
				this.Owner	= owner;
			}

			public ParamlessMethodInvoker(OwnedMethodInfo omi)
			{
				this.Method = omi.Method;
				this.Owner	= omi.Owner;
			}
		
			public void Invoke(object sender, EventArgs e)
			{
				this.Method.Invoke(this.Owner, new object[]{});
			}
		}
		


		public static void LoadMenu(System.Windows.Forms.Form FormContext, System.Windows.Forms.ImageList imageList, Crownwood.Magic.Collections.MenuCommandCollection cmdCol, System.Xml.XmlNode xmlMenuNode)
		{
            // Only direct "item" children are read here; items of nested menus are picked up by
            // the recursion further down.
            XmlNodeList xnlNodes = xmlMenuNode.SelectNodes("item");
			if (xnlNodes != null)
			{
				for (int i = 0; i < xnlNodes.Count; i++)
				{
					XmlNode xnMenuNode = xnlNodes[i];
					// Every item needs a "name", which is both the text shown and the fallback id;
					// without it this line throws.
					string menuName = xnMenuNode.Attributes["name"].Value;
					Crownwood.Magic.Menus.MenuCommand mnuCmdNew = new Crownwood.Magic.Menus.MenuCommand(menuName);

					// id
					string id = "";
					if (xnMenuNode.Attributes["id"] != null)
					{
						id = xnMenuNode.Attributes["id"].Value;
					}
					else
					{
						id = xnMenuNode.Attributes["name"].Value;
					}

					// walk up the chain
					XmlNode xnParent = xnMenuNode.ParentNode;
					do
					{
						if (xnParent.Name == "item")
						{
							if (xnParent.Attributes["id"] != null)
							{
								id = "" + xnParent.Attributes["id"].Value + id;
							}
							else
							{
								id = "" + xnParent.Attributes["name"].Value + id;
							}
						}
						xnParent = xnParent.ParentNode;
					}
					while (xnParent != null);

					// set the id of the xml
					if (xmlMenuNode.SelectSingleNode("/menu").Attributes["id"] != null)
					{
						id = "" + xmlMenuNode.SelectSingleNode("/menu").Attributes["id"].Value + "" + MagicMenuLoader.CleanMethodName(id) + "_Click";
					}
					else
					{
                        id = "" + xmlMenuNode.SelectSingleNode("/menu").Attributes["name"].Value + "" + MagicMenuLoader.CleanMethodName(id) + "_Click";
					}

					// overide the id with a fullId
					if (xnMenuNode.Attributes["fullId"] != null)
					{
						if (xmlMenuNode.SelectSingleNode("/menu").Attributes["id"] != null)
						{
							id = "" + xmlMenuNode.SelectSingleNode("/menu").Attributes["id"].Value + "" + MagicMenuLoader.CleanMethodName(xnMenuNode.Attributes["fullId"].Value) + "_Click";
						}
						else
						{
							id = "" + xmlMenuNode.SelectSingleNode("/menu").Attributes["name"].Value + "" + MagicMenuLoader.CleanMethodName(xnMenuNode.Attributes["fullId"].Value) + "_Click";
						}
					}

					// overide the id with call
					if (xnMenuNode.Attributes["call"] != null)
					{
						id = xnMenuNode.Attributes["call"].Value;
					}

					// call the click event
					OwnedMethodInfo mi = null;
					// A plain name is looked up among the form's public methods; a dotted one is
					// resolved member by member through GetMenuCall.
					if (id.IndexOf(".") == -1)
					{
                        mi = new OwnedMethodInfo(FormContext.GetType().GetMethod(id), FormContext);
					}
					else
					{
                        mi = GetMenuCall(id, FormContext);
					}

                    // A name that resolves to nothing leaves the command without a Click handler
                    // rather than throwing.
                    if (mi != null && mi.Method != null) 
                    {
                        ParameterInfo[] paramInfo = mi.Method.GetParameters();
                        // Only methods shaped (object, EventArgs) or with no parameters are wired;
                        // a method of any other shape leaves the command without a handler.
                        if (paramInfo.Length == 2
                            && ((ParameterInfo)paramInfo.GetValue(0)).ParameterType == typeof(object)
                            && ((ParameterInfo)paramInfo.GetValue(1)).ParameterType == typeof(EventArgs))
                        {
                            mnuCmdNew.Click += (EventHandler) Delegate.CreateDelegate(typeof(EventHandler), mi.Owner, mi.Method.Name);
                        }
                        else if (paramInfo.Length == 0)
                        {
                            mnuCmdNew.Click += new EventHandler(new ParamlessMethodInvoker(mi).Invoke);
                        }
                    }

					// picture
					if (xnMenuNode.Attributes["picture"] != null)
					{
						Image imgPicture = null;
                        string picture = xnMenuNode.Attributes["picture"].Value;
						// A relative picture path is resolved against the current directory.
						if (!File.Exists(picture))
						{
							if (xnMenuNode.Attributes["id"] != null)
							{
								throw new FileNotFoundException("Invalid picture identifier for menu item \"" + xnMenuNode.Attributes["id"].Value + "\". File not found.", picture);
							}
							throw new FileNotFoundException("Invalid picture identifier for menu item \"" + xnMenuNode.Attributes["name"].Value + "\". File not found.", picture);
						}
						// The type comes from the last four characters, lowercased, so ".PNG" is
						// accepted while ".jpeg" reaches the default case and throws.
						string ext = picture.Substring(picture.Length - 4).ToLower();
						switch (ext)
						{
							case ".ico":
                                Stream fileStream = File.Open(picture, FileMode.Open);
								Icon icon = new Icon(fileStream, 16, 16); //Store stream in icon
								fileStream.Close();
								imgPicture = icon.ToBitmap();
								break;
							case ".bmp":
							case ".png":
							case ".gif":
							case ".jpg":
							case ".tif":
                                imgPicture = new Bitmap(picture);
								break;
							default:
								throw new Exception("Invalid picture identifier for menu item \"" + xnMenuNode.Attributes["name"].Value + "\". Only GIF, JPG, BMP, PNG, TIF, ICO files allowed.");
						}
						if (imgPicture != null)
						{
							mnuCmdNew.Image = imgPicture;
						}
					}
					else if (xnMenuNode.Attributes["imageIndex"] != null)
					{
						mnuCmdNew.ImageList = imageList;
						mnuCmdNew.ImageIndex = int.Parse(xnMenuNode.Attributes["imageIndex"].Value);
					}

					if (xnMenuNode.Attributes["visible"] != null)
					{
						mnuCmdNew.Visible = CBln(xnMenuNode.Attributes["visible"].Value);
					}
					if (xnMenuNode.Attributes["checked"] != null)
					{
						mnuCmdNew.Checked = CBln(xnMenuNode.Attributes["checked"].Value);
					}
					if (xnMenuNode.Attributes["break"] != null)
					{
						mnuCmdNew.Break = CBln(xnMenuNode.Attributes["break"].Value);
					}
					if (xnMenuNode.Attributes["enabled"] != null)
					{
						mnuCmdNew.Enabled = CBln(xnMenuNode.Attributes["enabled"].Value);
					}
					if (xnMenuNode.Attributes["radioCheck"] != null)
					{
						mnuCmdNew.RadioCheck = CBln(xnMenuNode.Attributes["radioCheck"].Value);
					}
					if (xnMenuNode.Attributes["shortcut"] != null)
					{
						string sht = xnMenuNode.Attributes["shortcut"].Value;
						sht = sht.Replace("-", "");
						sht = sht.Replace(" ", "");
						sht = sht.Replace("+", "");
						// Separators are removed so that "Ctrl+Shift-S" parses as the Shortcut
						// name CtrlShiftS, matched without regard to case; a name that is not in
						// the enum throws.
						mnuCmdNew.Shortcut = (Shortcut) Enum.Parse(typeof(Shortcut), sht, true);
					}
					if (xnMenuNode.Attributes["description"] != null)
					{
						mnuCmdNew.Description = xnMenuNode.Attributes["description"].Value;
					}
					else if (xnMenuNode.SelectSingleNode("description") != null)
					{
						mnuCmdNew.Description = xnMenuNode.SelectSingleNode("description").InnerText;
					}
					else
					{
						// The default description is the text with mnemonic ampersands removed:
						// "Save && &Close" becomes "Save & Close", and the "^_^" marker keeps the
						// doubled ampersand as a single literal one.
						mnuCmdNew.Description = mnuCmdNew.Text.Replace("&&", "^_^").Replace("&", "").Replace("^_^", "&");
					}

					// recurse thru kids
					if (xnMenuNode.SelectNodes("menu").Count > 0)
					{
						MagicMenuLoader.LoadMenu(FormContext, imageList, mnuCmdNew.MenuCommands, xnMenuNode.SelectSingleNode("menu"));
					}

					// add the new command
					cmdCol.Add(mnuCmdNew);
				}
			}
		}

		public static void LoadMenu(System.Windows.Forms.Form FormContext, System.Windows.Forms.ImageList imageList, Crownwood.Magic.Collections.MenuCommandCollection cmdCol, string xml)
		{
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, DTDs and external entities referenced by the XML are not fetched.
			xmlDoc.XmlResolver = null;
			// Text starting with "file:" is a path loaded from disk, and anything else is parsed
			// as XML; input shorter than five characters makes Substring throw.
			if (xml.Substring(0, 5) == "file:")
			{
				string file = xml.Substring(5);
				xmlDoc.Load(file);
			}
			else
			{
				xmlDoc.LoadXml(xml);
			}
			// The document's root element must be "menu"; name building reads its id or name again
			// later through the same absolute path.
			XmlNode xmlMenu = xmlDoc.SelectSingleNode("/menu");
			MagicMenuLoader.LoadMenu(FormContext, imageList, cmdCol, xmlMenu);
		}


		public static void LoadMenu(System.Windows.Forms.Form FormContext, System.Windows.Forms.ImageList imageList, Crownwood.Magic.Menus.MenuCommand cmd, string xml)
		{
			MagicMenuLoader.LoadMenu(FormContext, imageList, cmd.MenuCommands, xml);
		}
		public static void LoadMenu(System.Windows.Forms.Form FormContext, System.Windows.Forms.ImageList imageList, Crownwood.Magic.Menus.MenuControl ctrl, string xml)
		{
			MagicMenuLoader.LoadMenu(FormContext, imageList, ctrl.MenuCommands, xml);
		}

		/// <summary>
		/// Lowercases and trims, then accepts whatever bool.Parse accepts plus "1", "-1", "yes" and
		/// "on"; any other text, including text that cannot be parsed, gives false.
		/// </summary>
		private static bool CBln(string val)
		{
			bool ret = false;
			val = val.ToLower().Trim();
			try
			{
				ret = bool.Parse(val);
			}
			catch (Exception){}
			if (ret == false)
			{
				if (val == "true" || val == "1" || val == "yes" || val == "1" || val == "-1" || val == "on")
				{
					ret = true;
				}
			}
			return ret;
		}

		/// <summary>
		/// Cleans up a method name by replacing spaces with underscores and removing
		/// all characters other than A-Z a-z 0-9 and the underscore.
		/// </summary>
		/// <param name="str">Raw string</param>
		/// <returns>Clean arbitrary text suitable for use as a method name</returns>
		internal static string CleanMethodName(string str)
		{
			str = str.Replace(" ", "_");
			string valid = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789_";
			StringBuilder sb = new StringBuilder();
			// Each character is kept only if it is in the valid set, so "Save As..." becomes
			// "Save_As".
			for (int i = 0; i < str.Length; i++)
			{
				if (valid.IndexOf(str.Substring(i, 1)) > -1)
				{
					sb.Append(str, i, 1);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Handles one dotted segment per call: for "Editor.Find" it reads the public field or
		/// property Editor of the form, then looks up the public method Find on its value. A field
		/// wins over a property of the same name, and a member that is not found returns null,
		/// which leaves the item unwired.
		/// </summary>
		private static OwnedMethodInfo GetMenuCall(string method, Object obj)
		{
			Type objType = obj.GetType();
			if (method.IndexOf(".") == -1)
			{
                return new OwnedMethodInfo(objType.GetMethod(method), obj);
			}
			
			string objOwner = method.Substring(0, method.IndexOf("."));
			method = method.Substring(method.IndexOf(".")+1);
			FieldInfo fi = objType.GetField(objOwner);
			PropertyInfo pi = objType.GetProperty(objOwner);
			
			if (fi != null)
			{
				object obj2 = fi.GetValue(obj);
				return GetMenuCall(method, obj2);
			}
			if (pi != null)
			{
				object obj2 = pi.GetValue(obj, new object[]{});
				return GetMenuCall(method, obj2);
			}
			return null;
		}

	}
}
