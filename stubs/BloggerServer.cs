// Stand-in for a blog server of the Blogger API, which can't be had here: a small XML-RPC server on
// 127.0.0.1 serving blogger.newPost, editPost, deletePost, getRecentPosts, getTemplate and
// setTemplate for one account, keeping the posts and templates as files in a folder.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace Stubs
{
	public class BloggerServer
	{
		private HttpListener listener = new HttpListener();
		private string folder;
		private string user;
		private string password;

		public BloggerServer(int port, string folder, string user, string password)
		{
			this.folder = folder;
			this.user = user;
			this.password = password;
			Directory.CreateDirectory(folder);
			this.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			this.listener.Start();
			Thread t = new Thread(this.Serve);
			t.IsBackground = true;
			t.Start();
		}

		public void Stop()
		{
			this.listener.Stop();
		}

		private void Serve()
		{
			while (this.listener.IsListening)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = this.listener.GetContext();
				}
				catch (HttpListenerException)
				{
					return;
				}
				string answer;
				try
				{
					XmlDocument call = new XmlDocument();
					call.Load(ctx.Request.InputStream);
					string method = call.SelectSingleNode("/methodCall/methodName").InnerText;
					XmlNodeList values = call.SelectNodes("/methodCall/params/param/value");
					object[] args = new object[values.Count];
					for (int i = 0; i < args.Length; i++)
						args[i] = Read(values[i]);
					StringBuilder sb = new StringBuilder();
					Write(sb, this.Dispatch(method, args));
					answer = "<methodResponse><params><param>" + sb + "</param></params></methodResponse>";
				}
				catch (Exception ex)
				{
					Hashtable fault = new Hashtable();
					fault["faultCode"] = 1;
					fault["faultString"] = ex.Message;
					StringBuilder sb = new StringBuilder();
					Write(sb, fault);
					answer = "<methodResponse><fault>" + sb + "</fault></methodResponse>";
				}
				byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?>" + answer);
				ctx.Response.ContentType = "text/xml";
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
		}

		/// <summary>Runs a call: args[0] is the app key, the login follows the blog or post id.</summary>
		private object Dispatch(string method, object[] args)
		{
			if ((string)args[2] != this.user || (string)args[3] != this.password)
				throw new UnauthorizedAccessException("Wrong login or password.");
			// For newPost, getRecentPosts, getTemplate and setTemplate, args[1] is the blog id,
			// which this stub never reads: every call works on the one folder. The Blogger API
			// instead works on the blog that the id names.
			string id = (string)args[1];
			switch (method)
			{
				// The publish flag that newPost and editPost take in args[5] is not read here, so
				// a post is stored the same either way. In the Blogger API that flag says whether
				// to publish the post at once.
				case "blogger.newPost":
					string postId = DateTime.Now.Ticks.ToString();
					this.SavePost(postId, (string)args[4], DateTime.Now);
					return postId;
				case "blogger.editPost":
					this.SavePost(id, (string)args[4], this.LoadPost(id).Created);
					return true;
				case "blogger.deletePost":
					File.Delete(this.PostFile(id));
					return true;
				case "blogger.getRecentPosts":
					ArrayList posts = new ArrayList();
					foreach (string file in Directory.GetFiles(this.folder, "*.post"))
						posts.Add(this.LoadPost(Path.GetFileNameWithoutExtension(file)));
					posts.Sort();
					object[] recent = new object[Math.Min((int)args[4], posts.Count)];
					for (int i = 0; i < recent.Length; i++)
					{
						Post p = (Post)posts[i];
						Hashtable h = new Hashtable();
						h["postid"] = p.Id;
						h["userid"] = this.user;
						h["dateCreated"] = p.Created;
						h["content"] = p.Content;
						recent[i] = h;
					}
					return recent;
				case "blogger.getTemplate":
					string template = Path.Combine(this.folder, "template_" + args[4] + ".html");
					return File.Exists(template) ? File.ReadAllText(template) : "";
				case "blogger.setTemplate":
					File.WriteAllText(Path.Combine(this.folder, "template_" + args[5] + ".html"), (string)args[4]);
					return true;
				default:
					throw new NotSupportedException("Unknown method " + method + ".");
			}
		}

		private class Post : IComparable
		{
			public string Id;
			public DateTime Created;
			public string Content;

			/// <summary>Newest first.</summary>
			public int CompareTo(object other)
			{
				return ((Post)other).Created.CompareTo(this.Created);
			}
		}

		private string PostFile(string id)
		{
			if (id == "" || id.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				throw new ArgumentException("No post " + id + ".");
			return Path.Combine(this.folder, id + ".post");
		}

		private void SavePost(string id, string content, DateTime created)
		{
			File.WriteAllText(this.PostFile(id), created.ToString("o", CultureInfo.InvariantCulture) + "\n" + content);
		}

		private Post LoadPost(string id)
		{
			if (!File.Exists(this.PostFile(id)))
				throw new ArgumentException("No post " + id + ".");
			string text = File.ReadAllText(this.PostFile(id));
			Post p = new Post();
			p.Id = id;
			p.Created = DateTime.Parse(text.Substring(0, text.IndexOf('\n')), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			p.Content = text.Substring(text.IndexOf('\n') + 1);
			return p;
		}

		private static object Read(XmlNode value)
		{
			XmlNode typed = value.FirstChild as XmlElement;
			if (typed == null)
				return value.InnerText;
			switch (typed.Name)
			{
				case "int":
				case "i4":
					return int.Parse(typed.InnerText);
				case "boolean":
					return typed.InnerText == "1";
				default:
					return typed.InnerText;
			}
		}

		private static void Write(StringBuilder sb, object value)
		{
			sb.Append("<value>");
			if (value is bool)
				sb.Append("<boolean>" + ((bool)value ? 1 : 0) + "</boolean>");
			else if (value is int)
				sb.Append("<int>" + value + "</int>");
			else if (value is DateTime)
				sb.Append("<dateTime.iso8601>" + ((DateTime)value).ToString("yyyyMMdd'T'HH:mm:ss", CultureInfo.InvariantCulture) + "</dateTime.iso8601>");
			else if (value is Hashtable)
			{
				sb.Append("<struct>");
				foreach (DictionaryEntry de in (Hashtable)value)
				{
					sb.Append("<member><name>" + de.Key + "</name>");
					Write(sb, de.Value);
					sb.Append("</member>");
				}
				sb.Append("</struct>");
			}
			else if (value is object[])
			{
				sb.Append("<array><data>");
				foreach (object item in (object[])value)
					Write(sb, item);
				sb.Append("</data></array>");
			}
			else
				sb.Append("<string>" + System.Security.SecurityElement.Escape((string)value) + "</string>");
			sb.Append("</value>");
		}
	}
}
