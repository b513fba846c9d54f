/*
 * Queues publishing work as reflected method calls and runs it in the background while a window
 * lists each item and its status. AddQueueItem appends to a shared list and starts a worker thread
 * when none is alive. The worker takes the first item still marked Waiting, invokes it, records
 * Done or Failed, and counts down the unfinished total. Locking the list guards the list, the
 * counter and the worker reference, and ShowItems marshals each list refresh to the window's
 * thread.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Galvirel.Applications.BlogObjects.Utilities;

namespace Galvirel.Applications.BlogObjects.Publishing
{
	public enum QueueItemClass
	{
		Article,
		Blog,
		Drop
	}

	public enum QueueItemAction
	{
		/// <summary>Publishing a blog or a drop.</summary>
		Publish,
		/// <summary>Posting a new article.</summary>
		Post,
		/// <summary>Posting an article again after it changed.</summary>
		EditPost
	}

	/// <summary>
	/// A piece of work for the queue: a method to call on a target with its arguments.
	/// </summary>
	public class PublishQueueItem
	{
		private MethodInfo method;
		private bool prompt;
		private object target;
		private QueueItemClass itemClass;
		private QueueItemAction action;
		private string id;
		private object[] args;
		private string text;
		/// <summary>
		/// This is also the scheduling marker: RunQueue only takes items that read exactly
		/// "Waiting", then sets "Running", then "Done" or a "Failed: ..." message, so changing
		/// these strings changes which items run.
		/// </summary>
		internal string Status = "Waiting";

		public PublishQueueItem(MethodInfo method, bool prompt, object target, QueueItemClass itemClass, QueueItemAction action, string id, object[] args)
		{
			this.method = method;
			this.prompt = prompt;
			this.target = target;
			this.itemClass = itemClass;
			this.action = action;
			this.id = id;
			this.args = args;
			this.text = action + " " + itemClass;
		}

		public string Id
		{
			get
			{
				return this.id;
			}
		}

		public object Target
		{
			get
			{
				return this.target;
			}
		}

		public QueueItemClass Class
		{
			get
			{
				return this.itemClass;
			}
		}

		public QueueItemAction Action
		{
			get
			{
				return this.action;
			}
		}

		/// <summary>
		/// What the queue window shows for the item.
		/// </summary>
		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		internal void Run()
		{
			// Invoke wraps any exception the called method throws, and RunQueue unwraps it for the
			// status text.
			this.method.Invoke(this.target, this.args);
		}
	}

	public interface IPublishQueue
	{
		void AddQueueItem(PublishQueueItem item);
		void AddQueueItem(MethodInfo method, bool prompt, object target, QueueItemClass itemClass, QueueItemAction action, object id, params object[] args);
		int UnfinishedCount { get; }
		bool AllowUnload { set; }
		bool RaiseRequestExitOnZeroCount { set; }
		string ActivityText { set; }
		short Progress { set; }
		void Close();
		event EventHandler RequestExit;
		event PublishQueue.QueueEventHandler StartingQueueItem;
		event PublishQueue.QueueEventHandler StoppedQueueItem;
	}

	/// <summary>
	/// The publish queue: a window listing the work queued, which it runs one item at a time,
	/// in order, on a worker thread. Its events are raised on that thread. Until AllowUnload is
	/// set, closing the window only hides it.
	/// </summary>
	public class PublishQueue : Form, IPublishQueue
	{
		public class QueueEventArgs : EventArgs
		{
			private PublishQueueItem item;

			public QueueEventArgs(PublishQueueItem item)
			{
				this.item = item;
			}

			public PublishQueueItem Item
			{
				get
				{
					return this.item;
				}
			}
		}

		public delegate void QueueEventHandler(object sender, QueueEventArgs e);

		/// <summary>
		/// Items are never removed, so the window keeps showing finished and failed ones; the lock
		/// on this list also guards unfinished and worker.
		/// </summary>
		private ArrayList waiting = new ArrayList();
		private int unfinished = 0;
		private Thread worker = null;
		private bool allowUnload = false;
		private bool raiseRequestExitOnZeroCount = false;
		private ListView lstItems;
		private Label lblActivity;
		private ProgressBar prgProgress;

		public event EventHandler RequestExit;
		public event QueueEventHandler StartingQueueItem;
		public event QueueEventHandler StoppedQueueItem;

		public PublishQueue()
		{
			this.InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lstItems = new ListView();
			this.lblActivity = new Label();
			this.prgProgress = new ProgressBar();
			this.SuspendLayout();
			this.lstItems.Dock = DockStyle.Fill;
			this.lstItems.View = View.Details;
			this.lstItems.FullRowSelect = true;
			this.lstItems.Columns.Add("Item", 300, HorizontalAlignment.Left);
			this.lstItems.Columns.Add("Status", 100, HorizontalAlignment.Left);
			this.lblActivity.Dock = DockStyle.Bottom;
			this.lblActivity.Size = new Size(420, 20);
			this.prgProgress.Dock = DockStyle.Bottom;
			this.prgProgress.Size = new Size(420, 16);
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(420, 240);
			this.Controls.Add(this.lstItems);
			this.Controls.Add(this.lblActivity);
			this.Controls.Add(this.prgProgress);
			this.Font = new Font("Tahoma", 8.25F);
			this.Name = "PublishQueue";
			this.Text = "Publish Queue";
			this.ResumeLayout(false);
		}

		public void AddQueueItem(PublishQueueItem item)
		{
			lock (this.waiting)
			{
				this.waiting.Add(item);
				this.unfinished++;
				// A worker that is still alive will reach the new item on its next scan, because
				// RunQueue clears worker under this same lock before it exits; only when none is
				// alive is a new thread started.
				if (this.worker == null || !this.worker.IsAlive)
				{
					this.worker = new Thread(new ThreadStart(this.RunQueue));
					this.worker.IsBackground = true;
					this.worker.Start();
				}
			}
			this.ShowItems();
		}

		public void AddQueueItem(MethodInfo method, bool prompt, object target, QueueItemClass itemClass, QueueItemAction action, object id, params object[] args)
		{
			this.AddQueueItem(new PublishQueueItem(method, prompt, target, itemClass, action, Convert.ToString(id), args));
		}

		/// <summary>
		/// Runs the items in the order they came until none waits.
		/// </summary>
		private void RunQueue()
		{
			while (true)
			{
				PublishQueueItem item;
				lock (this.waiting)
				{
					item = null;
					// Scanning from the start each time keeps items in the order they were added,
					// even ones added while an earlier item ran.
					foreach (PublishQueueItem i in this.waiting)
					{
						if (i.Status == "Waiting")
						{
							item = i;
							break;
						}
					}
					if (item == null)
					{
						// Clearing the reference while still holding the lock is what lets
						// AddQueueItem tell that a new thread is needed.
						this.worker = null;
						return;
					}
					item.Status = "Running";
				}
				this.ShowItems();
				if (this.StartingQueueItem != null)
				{
					this.StartingQueueItem(this, new QueueEventArgs(item));
				}
				try
				{
					item.Run();
					item.Status = "Done";
				}
				catch (Exception ex)
				{
					// Uses the inner exception's message when there is one, which for a call
					// through Invoke is the called method's own error.
					item.Status = "Failed: " + (ex.InnerException != null ? ex.InnerException.Message : ex.Message);
				}
				if (this.StoppedQueueItem != null)
				{
					this.StoppedQueueItem(this, new QueueEventArgs(item));
				}
				int left;
				lock (this.waiting)
				{
					// Every item counts down once, whether it finished or failed: with two items
					// queued, left is 1 after the first and 0 after the second, which is when
					// RequestExit may fire.
					left = --this.unfinished;
				}
				this.ShowItems();
				if (left == 0 && this.raiseRequestExitOnZeroCount && this.RequestExit != null)
				{
					this.RequestExit(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Refreshes the list from the window's own thread, once it has a window.
		/// </summary>
		private void ShowItems()
		{
			// Before the window has a handle BeginInvoke cannot post, so the refresh is skipped;
			// OnShown refreshes once the window exists.
			if (!this.IsHandleCreated)
			{
				return;
			}
			this.BeginInvoke(new MethodInvoker(delegate
			{
				this.lstItems.BeginUpdate();
				this.lstItems.Items.Clear();
				// The list is read here on the window's thread while the worker may change it, so
				// the same lock is taken.
				lock (this.waiting)
				{
					foreach (PublishQueueItem item in this.waiting)
					{
						this.lstItems.Items.Add(new ListViewItem(new string[] {item.Text, item.Status}));
					}
				}
				this.lstItems.EndUpdate();
			}));
		}

		public int UnfinishedCount
		{
			get
			{
				return this.unfinished;
			}
		}

		public bool AllowUnload
		{
			set
			{
				this.allowUnload = value;
			}
		}

		/// <summary>
		/// When set, RequestExit is raised as the last unfinished item ends.
		/// </summary>
		public bool RaiseRequestExitOnZeroCount
		{
			set
			{
				this.raiseRequestExitOnZeroCount = value;
			}
		}

		public string ActivityText
		{
			set
			{
				if (this.IsHandleCreated)
				{
					this.BeginInvoke(new MethodInvoker(delegate { this.lblActivity.Text = value; }));
				}
			}
		}

		public short Progress
		{
			set
			{
				if (this.IsHandleCreated)
				{
					// Clamped to the bar's 0 to 100 range: 150 shows as 100, and -5 shows as 0.
					this.BeginInvoke(new MethodInvoker(delegate { this.prgProgress.Value = Math.Max((short)0, Math.Min((short)100, value)); }));
				}
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (!this.allowUnload)
			{
				// Cancelling the close keeps the form and its queue alive for later items; setting
				// AllowUnload lets the window really close.
				e.Cancel = true;
				this.Hide();
			}
			base.OnClosing(e);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			this.ShowItems();
		}
	}
}
