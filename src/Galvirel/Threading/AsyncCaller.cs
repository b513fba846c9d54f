using System.Collections;
using System.Threading;

namespace Galvirel.Threading
{
	/// <summary>
	/// Runs a method on a worker thread. Every thread started is kept in Threads until the
	/// application removes it.
	/// </summary>
	public class AsyncCaller
	{
		private static ThreadList threads = new ThreadList();
		private Thread thread;

		public AsyncCaller(ThreadStart method)
		{
			this.thread = new Thread(method);
			this.thread.IsBackground = true;
			lock (threads)
			{
				threads.Add(this.thread);
			}
			this.thread.Start();
		}

		public Thread Thread
		{
			get
			{
				return this.thread;
			}
		}

		public static ThreadList Threads
		{
			get
			{
				return threads;
			}
		}
	}

	public class ThreadList : CollectionBase
	{
		public Thread this[int index]
		{
			get
			{
				return (Thread)this.List[index];
			}
		}

		public int Add(Thread thread)
		{
			return this.List.Add(thread);
		}
	}
}
