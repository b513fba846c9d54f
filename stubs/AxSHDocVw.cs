// Stand-in for AxSHDocVw, the Internet Explorer browser control, which can't be had here. A browser
// engine is a renderer, so this is a plain stand-in: it loads a page's text (a file, an http(s) URL or
// about:blank), shows that text in a read-only box, keeps the page as an mshtml document and raises the
// navigation events this program handles. As with the browser, Navigate returns at once and the page
// loads when the message loop next runs, Busy meanwhile. Only the members this program uses.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class DWebBrowserEvents2_BeforeNavigate2Event
	{
		public object pDisp;
		public object uRL;
		public bool cancel;

		public DWebBrowserEvents2_BeforeNavigate2Event(object pDisp, object uRL)
		{
			this.pDisp = pDisp;
			this.uRL = uRL;
		}
	}

	public class DWebBrowserEvents2_NavigateComplete2Event
	{
		public object pDisp;
		public object uRL;

		public DWebBrowserEvents2_NavigateComplete2Event(object pDisp, object uRL)
		{
			this.pDisp = pDisp;
			this.uRL = uRL;
		}
	}

	public class DWebBrowserEvents2_TitleChangeEvent
	{
		public string text;

		public DWebBrowserEvents2_TitleChangeEvent(string text)
		{
			this.text = text;
		}
	}

	public class DWebBrowserEvents2_StatusTextChangeEvent
	{
		public string text;

		public DWebBrowserEvents2_StatusTextChangeEvent(string text)
		{
			this.text = text;
		}
	}

	public class DWebBrowserEvents2_ProgressChangeEvent
	{
		public int progress;
		public int progressMax;

		public DWebBrowserEvents2_ProgressChangeEvent(int progress, int progressMax)
		{
			this.progress = progress;
			this.progressMax = progressMax;
		}
	}

	public class DWebBrowserEvents2_NewWindow2Event
	{
		public object ppDisp;
		public bool cancel;
	}

	public delegate void DWebBrowserEvents2_BeforeNavigate2EventHandler(object sender, DWebBrowserEvents2_BeforeNavigate2Event e);
	public delegate void DWebBrowserEvents2_NavigateComplete2EventHandler(object sender, DWebBrowserEvents2_NavigateComplete2Event e);
	public delegate void DWebBrowserEvents2_TitleChangeEventHandler(object sender, DWebBrowserEvents2_TitleChangeEvent e);
	public delegate void DWebBrowserEvents2_StatusTextChangeEventHandler(object sender, DWebBrowserEvents2_StatusTextChangeEvent e);
	public delegate void DWebBrowserEvents2_ProgressChangeEventHandler(object sender, DWebBrowserEvents2_ProgressChangeEvent e);
	public delegate void DWebBrowserEvents2_NewWindow2EventHandler(object sender, DWebBrowserEvents2_NewWindow2Event e);

	/// <summary>
	/// The browser control.
	/// </summary>
	public class AxWebBrowser : Control, ISupportInitialize
	{
		private TextBox view = new TextBox();
		private mshtml.HTMLDocument document = null;
		private ArrayList history = new ArrayList();
		private int current = -1;
		private string locationURL = "";
		private string pending = null;
		private bool pendingToHistory = false;

		public Control ContainingControl;
		public AxHost.State OcxState;

		public event DWebBrowserEvents2_BeforeNavigate2EventHandler BeforeNavigate2;
		public event DWebBrowserEvents2_NavigateComplete2EventHandler NavigateComplete2;
		public event DWebBrowserEvents2_TitleChangeEventHandler TitleChange;
		public event DWebBrowserEvents2_StatusTextChangeEventHandler StatusTextChange;
		public event DWebBrowserEvents2_ProgressChangeEventHandler ProgressChange;
		public event DWebBrowserEvents2_NewWindow2EventHandler NewWindow2;

		public AxWebBrowser()
		{
			this.view.Multiline = true;
			this.view.ReadOnly = true;
			this.view.ScrollBars = ScrollBars.Both;
			this.view.Dock = DockStyle.Fill;
			this.Controls.Add(this.view);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		/// <summary>
		/// The loaded page; null until a page has loaded.
		/// </summary>
		public object Document
		{
			get { return this.document; }
		}

		public string LocationURL
		{
			get { return this.locationURL; }
		}

		/// <summary>
		/// True from Navigate until the page has loaded.
		/// </summary>
		public bool Busy
		{
			get { return this.pending != null; }
		}

		public void Navigate(string URL, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
		{
			this.Begin(URL, true);
		}

		private void Begin(string url, bool toHistory)
		{
			this.pending = url;
			this.pendingToHistory = toHistory;
			if (!this.IsHandleCreated)
			{
				this.CreateHandle();
			}
			this.BeginInvoke(new MethodInvoker(this.LoadPending));
		}

		private void LoadPending()
		{
			string url = this.pending;
			if (url == null)
			{
				return;
			}
			if (this.Load(url) && this.pendingToHistory)
			{
				this.history.RemoveRange(this.current + 1, this.history.Count - this.current - 1);
				this.history.Add(url);
				this.current = this.history.Count - 1;
			}
			if (this.pending == url)
			{
				this.pending = null;
			}
		}

		/// <summary>Throws when there is no page to go back to, as the browser does.</summary>
		public void GoBack()
		{
			if (this.current <= 0)
				throw new InvalidOperationException("No page to go back to.");
			this.current--;
			this.Begin((string)this.history[this.current], false);
		}

		/// <summary>Throws when there is no page to go forward to, as the browser does.</summary>
		public void GoForward()
		{
			if (this.current >= this.history.Count - 1)
				throw new InvalidOperationException("No page to go forward to.");
			this.current++;
			this.Begin((string)this.history[this.current], false);
		}

		public void Refresh2(ref object level)
		{
			if (this.current >= 0)
				this.Begin((string)this.history[this.current], false);
		}

		/// <summary>
		/// Drops the page still to load.
		/// </summary>
		public void Stop()
		{
			this.pending = null;
		}

		/// <summary>
		/// Loads a page and raises the navigation events; false when BeforeNavigate2 cancelled it.
		/// A page that can't be read shows the reason.
		/// </summary>
		private bool Load(string url)
		{
			DWebBrowserEvents2_BeforeNavigate2Event before = new DWebBrowserEvents2_BeforeNavigate2Event(this, url);
			if (this.BeforeNavigate2 != null)
				this.BeforeNavigate2(this, before);
			if (before.cancel)
				return false;
			this.OnStatusTextChange("Opening page " + url + "...");
			this.OnProgressChange(0, 100);
			string html;
			try
			{
				html = ReadPage(url);
			}
			catch (Exception ex)
			{
				html = "<html><head><title>The page cannot be displayed</title></head><body>The page cannot be displayed: " + WebUtility.HtmlEncode(ex.Message) + "</body></html>";
			}
			this.document = new mshtml.HTMLDocument(html);
			this.document.Changed += new EventHandler(this.DocumentChanged);
			this.locationURL = url;
			this.view.Text = this.document.Text;
			this.OnProgressChange(100, 100);
			if (this.TitleChange != null)
				this.TitleChange(this, new DWebBrowserEvents2_TitleChangeEvent(this.document.title != "" ? this.document.title : url));
			if (this.NavigateComplete2 != null)
				this.NavigateComplete2(this, new DWebBrowserEvents2_NavigateComplete2Event(this, url));
			this.OnStatusTextChange("Done");
			return true;
		}

		private static string ReadPage(string url)
		{
			if (url.ToLower().Trim() == "about:blank")
				return "";
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
			{
				using (WebClient client = new WebClient())
					return client.DownloadString(uri);
			}
			if (uri != null && uri.IsFile)
				url = uri.LocalPath;
			return File.ReadAllText(url);
		}

		private void DocumentChanged(object sender, EventArgs e)
		{
			this.view.Text = this.document.Text;
		}

		private void OnStatusTextChange(string text)
		{
			if (this.StatusTextChange != null)
				this.StatusTextChange(this, new DWebBrowserEvents2_StatusTextChangeEvent(text));
		}

		private void OnProgressChange(int progress, int progressMax)
		{
			if (this.ProgressChange != null)
				this.ProgressChange(this, new DWebBrowserEvents2_ProgressChangeEvent(progress, progressMax));
		}
	}
}
