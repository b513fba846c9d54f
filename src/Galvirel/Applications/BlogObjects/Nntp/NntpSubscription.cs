/*
 * Reads a newsgroup into the blog over NNTP. SynchronizeItems takes host, port and group from the
 * Url, asks GROUP for the group's numbered range, and fetches each article after the one stored in
 * the lastArticle setting. ReadBlock reads each answer and TakeArticle finds or makes the blog's
 * article by Message-ID. lastArticle is written after each article taken, so a run that fails
 * midway starts next time after the last one stored; the finally block always closes the
 * connection.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Galvirel.Applications.BlogObjects.Publishing;

namespace Galvirel.Applications.BlogObjects.Nntp
{
	/// <summary>
	/// A subscription to a newsgroup, its Url being news://host[:port]/group: each
	/// synchronisation reads the group's articles that came since the last one over NNTP and
	/// adds them, as plain text, to the blog.
	/// </summary>
	public class NntpSubscription : Drop
	{
		private const int NntpPort = 119;

		protected override string[] SupportedFeatures
		{
			get
			{
				return new string[] {"Synchronize"};
			}
		}

		public override bool UsesConfigUI
		{
			get
			{
				return true;
			}
		}

		protected internal override string[] ConfigSettings
		{
			get
			{
				return new string[] {"dropName|Name", "url|news:// URL"};
			}
		}

		private class Connection
		{
			private TcpClient client;
			private StreamReader reader;
			private StreamWriter writer;

			public Connection(string host, int port)
			{
				this.client = new TcpClient(host, port);
				NetworkStream s = this.client.GetStream();
				this.reader = new StreamReader(s, Encoding.UTF8);
				this.writer = new StreamWriter(s, Encoding.ASCII);
				this.writer.NewLine = "\r\n";
				// The server speaks first; only the greetings 200 and 201 are accepted, and
				// anything else throws.
				this.Expect(this.reader.ReadLine(), "200", "201");
			}

			private string Expect(string line, params string[] codes)
			{
				// The status code is the first three characters; a shorter line is compared whole,
				// and a closed connection, read as null, throws as well.
				if (line == null || Array.IndexOf(codes, line.Length >= 3 ? line.Substring(0, 3) : line) < 0)
				{
					throw new IOException("The news server answered: " + line);
				}
				return line;
			}

			public string Command(string command, params string[] codes)
			{
				this.writer.WriteLine(command);
				this.writer.Flush();
				return this.Expect(this.reader.ReadLine(), codes);
			}

			/// <summary>
			/// The lines of a multi-line answer, up to its closing dot.
			/// </summary>
			public string ReadBlock()
			{
				StringBuilder sb = new StringBuilder();
				string line;
				while ((line = this.reader.ReadLine()) != null && line != ".")
				{
					// A line the server began with an extra dot, so it could not be taken for the
					// end mark, loses that dot here.
					sb.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
				}
				return sb.ToString();
			}

			public void Close()
			{
				try
				{
					this.Command("QUIT", "205");
				}
				finally
				{
					this.client.Close();
				}
			}
		}

		protected override void SynchronizeItems()
		{
			// news://host[:port]/group; Uri takes "news" URLs as having no host.
			string[] parts = this.Url.Substring(this.Url.IndexOf("//") + 2).Split('/');
			string[] server = parts[0].Split(':');
			string group = parts[parts.Length - 1];
			Connection news = new Connection(server[0], server.Length > 1 ? Int32.Parse(server[1]) : NntpPort);
			try
			{
				// 211 count first last group
				string[] answer = news.Command("GROUP " + group, "211").Split(' ');
				// For the answer "211 120 3000 3119 a.b", first is 3000 and last is 3119.
				int first = Int32.Parse(answer[2]), last = Int32.Parse(answer[3]);
				int known = this.Settings["lastArticle"] == "" ? 0 : Int32.Parse(this.Settings["lastArticle"]);
				// With lastArticle "3050" the loop starts at 3051, and with none stored at first;
				// progress for 3051 reads 52 of 120.
				for (int n = Math.Max(first, known + 1); n <= last; n++)
				{
					this.OnSynchronizeProgress("Reading article " + n + " of " + group, n - first + 1, last - first + 1);
					// 423 means that number has no article, so it is skipped without moving
					// lastArticle past it.
					if (news.Command("ARTICLE " + n, "220", "423").StartsWith("423"))
					{
						continue;
					}
					this.TakeArticle(news.ReadBlock());
					this.Settings["lastArticle"] = n.ToString();
				}
			}
			finally
			{
				news.Close();
			}
		}

		/// <summary>
		/// Takes a news article (headers, a blank line, the text) in, known by its Message-ID.
		/// </summary>
		private void TakeArticle(string text)
		{
			// Headers end at the first blank line; without one, the whole text is headers and the
			// body is empty.
			int split = text.IndexOf("\r\n\r\n");
			string headers = split < 0 ? text : text.Substring(0, split);
			string body = split < 0 ? "" : text.Substring(split + 4);
			bool created;
			Article a = this.ArticleForItem(Header(headers, "Message-ID"), out created);
			a.Settings["bodyencoding"] = Article.BodyTextEncoding.DisplayText.ToString();
			a.Title = Header(headers, "Subject");
			a.Author = Header(headers, "From");
			a.Body = body.TrimEnd();
			if (Header(headers, "Date") != "")
			{
				a.CreateDateString = Header(headers, "Date");
			}
		}

		/// <summary>
		/// The first header whose name matches, ignoring case, with its value trimmed; "" when
		/// there is none.
		/// </summary>
		private static string Header(string headers, string name)
		{
			foreach (string line in headers.Split(new string[] {"\r\n"}, StringSplitOptions.None))
			{
				if (line.ToLower().StartsWith(name.ToLower() + ":"))
				{
					return line.Substring(name.Length + 1).Trim();
				}
			}
			return "";
		}
	}
}
