// The part the stand-in servers on 127.0.0.1 share (the news server, the web services proxy): a
// listener that hands each connection to the server on a thread of its own.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Stubs
{
	public abstract class TcpServer
	{
		private TcpListener listener;

		protected TcpServer(int port)
		{
			this.listener = new TcpListener(IPAddress.Loopback, port);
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
			while (true)
			{
				TcpClient client;
				try
				{
					client = this.listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				Thread t = new Thread(() => this.Talk(client));
				t.IsBackground = true;
				t.Start();
			}
		}

		/// <summary>Serves one connection and closes it.</summary>
		protected abstract void Talk(TcpClient client);
	}
}
