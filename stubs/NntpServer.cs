// Stand-in for a news (NNTP) server, which can't be had here: a small server on 127.0.0.1 serving the
// articles kept in a folder, one subfolder per newsgroup and one file per article, named by its
// number. It answers MODE READER, GROUP, ARTICLE and QUIT.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Stubs
{
	public class NntpServer : TcpServer
	{
		private string folder;

		public NntpServer(int port, string folder) : base(port)
		{
			this.folder = folder;
		}

		protected override void Talk(TcpClient client)
		{
			using (client)
			{
				NetworkStream s = client.GetStream();
				StreamReader reader = new StreamReader(s, Encoding.ASCII);
				StreamWriter writer = new StreamWriter(s, new UTF8Encoding(false));
				writer.NewLine = "\r\n";
				writer.WriteLine("200 news stand-in ready");
				writer.Flush();
				string group = null;
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					string[] words = line.Split(' ');
					switch (words[0].ToUpper())
					{
						case "MODE":
							writer.WriteLine("200 reader mode");
							break;
						case "GROUP":
							string dir = Path.Combine(this.folder, words[1]);
							if (words[1].IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !Directory.Exists(dir))
							{
								writer.WriteLine("411 no such group");
								break;
							}
							group = dir;
							int first = int.MaxValue, last = 0, count = 0;
							foreach (string f in Directory.GetFiles(dir))
							{
								int n;
								if (int.TryParse(Path.GetFileName(f), out n))
								{
									first = Math.Min(first, n);
									last = Math.Max(last, n);
									count++;
								}
							}
							if (count == 0)
								first = 1;
							writer.WriteLine("211 " + count + " " + first + " " + last + " " + words[1]);
							break;
						// Unlike a real NNTP server, ARTICLE here takes only an article number:
						// with no argument, or with a message-id in angle brackets, it answers 423
						// instead of serving the current article or the one with that id.
						case "ARTICLE":
							string file = group == null ? null : Path.Combine(group, words.Length > 1 ? words[1] : "");
							int number;
							if (group == null)
								writer.WriteLine("412 no group selected");
							else if (words.Length < 2 || !int.TryParse(words[1], out number) || !File.Exists(file))
								writer.WriteLine("423 no such article");
							else
							{
								writer.WriteLine("220 " + words[1] + " article follows");
								foreach (string l in File.ReadAllText(file).Replace("\r\n", "\n").Split('\n'))
									writer.WriteLine(l.StartsWith(".") ? "." + l : l);
								writer.WriteLine(".");
							}
							break;
						case "QUIT":
							writer.WriteLine("205 bye");
							writer.Flush();
							return;
						default:
							writer.WriteLine("500 unknown command");
							break;
					}
					writer.Flush();
				}
			}
		}
	}
}
