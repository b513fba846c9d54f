// Stand-in for the program's web services, which are its maker's and can't be had here: an HTTP
// proxy on 127.0.0.1 that the program reaches through the http_proxy setting, its addresses staying
// as written. Whatever host is asked, it answers the version service's isCurrentVersion,
// getCurrentVersion and getCurrentDownloadURL from a file of packages (a line each: package, current
// version, download URL), and keeps each report of the bug service's ReportBug and each mail POSTed
// to the web mailer as a file in a folder.
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Xml;

namespace Stubs
{
	public class ServicesServer : TcpServer
	{
		private string packages;
		private string folder;

		public ServicesServer(int port, string packages, string folder) : base(port)
		{
			this.packages = packages;
			this.folder = folder;
			Directory.CreateDirectory(folder);
		}

		protected override void Talk(TcpClient client)
		{
			using (client)
			{
				try
				{
					this.Answer(client.GetStream());
				}
				catch (IOException)
				{
				}
			}
		}

		private static string ReadLine(Stream s)
		{
			StringBuilder sb = new StringBuilder();
			int c;
			while ((c = s.ReadByte()) >= 0 && c != '\n')
			{
				if (c != '\r')
					sb.Append((char)c);
			}
			return sb.ToString();
		}

		/// <summary>Reads one request (the line, the headers, the body) and writes its answer.</summary>
		private void Answer(Stream s)
		{
			string[] request = ReadLine(s).Split(' ');
			Hashtable headers = new Hashtable();
			for (string line = ReadLine(s); line != ""; line = ReadLine(s))
			{
				int colon = line.IndexOf(':');
				headers[line.Substring(0, colon).Trim().ToLower()] = line.Substring(colon + 1).Trim();
			}
			if ((string)headers["expect"] == "100-continue")
			{
				byte[] go = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
				s.Write(go, 0, go.Length);
			}
			byte[] body = new byte[headers["content-length"] == null ? 0 : int.Parse((string)headers["content-length"])];
			for (int read = 0; read < body.Length; )
			{
				int n = s.Read(body, read, body.Length - read);
				if (n <= 0)
					throw new IOException("The request ended early.");
				read += n;
			}
			string status = "200 OK", type = "text/xml; charset=utf-8", text;
			try
			{
				if (request[1].EndsWith("/webmailer.aspx"))
				{
					this.Keep("mail", Encoding.ASCII.GetString(body).Split('&'));
					type = "text/plain";
					text = "OK";
				}
				else
				{
					text = this.Soap(Encoding.UTF8.GetString(body));
				}
			}
			catch (Exception ex)
			{
				status = "500 Internal Server Error";
				text = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault>"
					+ "<faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>";
			}
			byte[] answer = Encoding.UTF8.GetBytes(text);
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n");
			s.Write(head, 0, head.Length);
			s.Write(answer, 0, answer.Length);
		}

		/// <summary>Runs the call in a SOAP request; the answer's envelope.</summary>
		private string Soap(string request)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(request);
			XmlElement call = (XmlElement)doc.DocumentElement.FirstChild.FirstChild;
			Hashtable args = new Hashtable();
			foreach (XmlNode arg in call.ChildNodes)
				args[arg.LocalName] = arg.InnerText;
			string result;
			switch (call.LocalName)
			{
				case "isCurrentVersion":
					result = (new Version((string)args["version"]) >= new Version(this.Package((string)args["package"])[1])) ? "true" : "false";
					break;
				case "getCurrentVersion":
					result = this.Package((string)args["package"])[1];
					break;
				case "getCurrentDownloadURL":
					result = this.Package((string)args["package"])[2];
					break;
				case "ReportBug":
					string[] fields = new string[call.ChildNodes.Count];
					for (int i = 0; i < fields.Length; i++)
						fields[i] = call.ChildNodes[i].LocalName + "=" + Uri.EscapeDataString(call.ChildNodes[i].InnerText);
					result = this.Keep("bug", fields);
					break;
				default:
					throw new InvalidOperationException("No such call: " + call.LocalName);
			}
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
				+ "<" + call.LocalName + "Response xmlns=\"" + call.NamespaceURI + "\"><" + call.LocalName + "Result>" + SecurityElement.Escape(result)
				+ "</" + call.LocalName + "Result></" + call.LocalName + "Response></soap:Body></soap:Envelope>";
		}

		/// <summary>The package's line of the packages file: its name, current version and download URL.</summary>
		private string[] Package(string name)
		{
			foreach (string line in File.ReadAllLines(this.packages))
			{
				string[] parts = line.Split(new char[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 3 && parts[0] == name)
					return parts;
			}
			throw new ArgumentException("No such package: " + name);
		}

		/// <summary>Keeps the name=value fields (URL-encoded) as a file of "name: value" lines; its name.</summary>
		private string Keep(string kind, string[] fields)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string field in fields)
			{
				int eq = field.IndexOf('=');
				if (eq > 0)
					sb.Append(field.Substring(0, eq) + ": " + Uri.UnescapeDataString(field.Substring(eq + 1).Replace('+', ' ')) + "\r\n");
			}
			lock (this)
			{
				string file = Path.Combine(this.folder, kind + "-" + (Directory.GetFiles(this.folder, kind + "-*").Length + 1) + ".txt");
				File.WriteAllText(file, sb.ToString());
				return Path.GetFileName(file);
			}
		}
	}
}
