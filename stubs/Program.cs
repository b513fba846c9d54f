// Starts the stand-in servers of stubs/ from the command line.
using System;
using System.Threading;

namespace Stubs
{
	/// <summary>Starts the stand-in servers from the command line.</summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			if (args.Length == 5 && args[0] == "blogger")
			{
				new BloggerServer(int.Parse(args[1]), args[2], args[3], args[4]).Start();
				Console.WriteLine("Blogger API server on http://127.0.0.1:" + args[1] + "/ (Ctrl+C stops it)");
				Thread.Sleep(Timeout.Infinite);
			}
			if (args.Length == 3 && args[0] == "nntp")
			{
				new NntpServer(int.Parse(args[1]), args[2]).Start();
				Console.WriteLine("News server on 127.0.0.1:" + args[1] + " (Ctrl+C stops it)");
				Thread.Sleep(Timeout.Infinite);
			}
			if (args.Length == 4 && args[0] == "services")
			{
				new ServicesServer(int.Parse(args[1]), args[2], args[3]).Start();
				Console.WriteLine("Web services proxy on http://127.0.0.1:" + args[1] + "/ (Ctrl+C stops it)");
				Thread.Sleep(Timeout.Infinite);
			}
			Console.WriteLine("usage: Stubs.exe blogger <port> <folder> <login> <password>");
			Console.WriteLine("       Stubs.exe nntp <port> <folder>");
			Console.WriteLine("       Stubs.exe services <port> <packages file> <folder>");
		}
	}
}
