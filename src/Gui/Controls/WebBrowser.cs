/*
 * Wraps an AxWebBrowser ActiveX control with a small toolbar (back button, address combo box and
 * go button). It re-raises the browser's title, navigation-complete, status-text and progress
 * events as its own. Navigate is the entry point for loads: it fills in a version token and can
 * block until the page stops loading, pumping messages while a 50 ms timer bounds the wait for
 * loading to start. Completed navigations update the address box and its drop-down history, and
 * the toolbar handlers drive the browser's back, forward and navigate calls. Unload disposes the
 * control and drops the browser reference, after which Browser returns null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using AxSHDocVw;
using Galvirel.Applications;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls
{
	/// <summary>
	/// A "web browser" user control encapsulates a preconfigured ieframe object for 
	/// website display (e.g., template preview, guestbook viewing, etc.), along with
	/// a simple navigation toolbar. The ieframe refers to the browsing object that 
	/// Internet Explorer uses and allows developers to embed web browsing capabilities in 
	/// their own apps: http://support.microsoft.com/default.aspx?scid=kb;EN-US;207854
	/// </summary>
	public class WebBrowser : System.Windows.Forms.UserControl
	{
		#region Web Browser Headers and Define
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.Timer BrowserNavStartTimeout;
		private System.Windows.Forms.Panel NavToolbar;
		private System.Windows.Forms.Button cmdGo;
		private System.Windows.Forms.Button cmdBack;
		private System.Windows.Forms.ComboBox txtNavigation;
		private System.ComponentModel.IContainer components;
		#region Browser Object
		private AxSHDocVw.AxWebBrowser IE;

		#region IOleCommandTarget references
		private System.Guid cmdGuid;
		private enum MiscCommandTarget
		{
			Find	= 1,
			ViewSource,
			Options
		}
		#endregion
		#endregion

		public object Container;

		public WebBrowser()
		{
			InitializeComponent();
		}

		#region Event Fields and Properties
		#region OnTitleChanged
		public event StringModifiedEventHandler TitleChanged;
		#endregion
		#region OnNavigateComplete
		public event AxSHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler NavigateComplete;
		#endregion
		#region OnStatusTextChanged
		public event DescribedEventHandler StatusTextChanged;		
		#endregion
		#region OnProgressChange
		public event AxSHDocVw.DWebBrowserEvents2_ProgressChangeEventHandler ProgressChange;
		#endregion

		#region OnNavigateComplete
		/// <summary>
		/// Blank pages leave the address box alone. Any other URL is shown in the box and added to
		/// the drop-down once, matched by exact string. Listeners are told in both cases.
		/// </summary>
		private void IE_NavigateComplete(object sender, AxSHDocVw.DWebBrowserEvents2_NavigateComplete2Event e) 
		{
			if ((string)e.uRL != "about:blank")
			{
				// Update the URL field
				this.txtNavigation.Text = (string)e.uRL;
				
				// Update url list in field
				bool bFound = false;				
				for (int i = 0; i < this.txtNavigation.Items.Count; i++)
				{
					if ((string)this.txtNavigation.Items[i] == (string)e.uRL)
					{
						bFound = true;
					}
				}
				
				if (!bFound)
				{
					txtNavigation.Items.Add(txtNavigation.Text);
				}
			}

			if (NavigateComplete != null)
				NavigateComplete(this,e);				
		}
		#endregion

		#region IE_OnTitleChanged
		/// <summary>
		/// The event arguments take the stored title before it is overwritten, so listeners get
		/// both the old and the new text. The first change reports null as the old value.
		/// </summary>
		private void IE_TitleChanged(object sender, AxSHDocVw.DWebBrowserEvents2_TitleChangeEvent e)
		{
			// Fire the event for external listeners
			StringModifiedEventArgs args = new StringModifiedEventArgs("Title", this.CurrentTitle, e.text);
			this.CurrentTitle = e.text;
			if (this.TitleChanged != null)
				this.TitleChanged(this, args);
		}
		#endregion
		private string CurrentTitle;
		public string Title
		{
			get
			{
				return this.CurrentTitle;
			}
		}

		public AxSHDocVw.AxWebBrowser Browser
		{
			get
			{
				return this.IE;
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Disabling itself on the first tick ends the first waiting loop in Navigate, even when
		/// the browser never reports busy.
		/// </summary>
		private void BrowserNavStartTimeout_Tick(object sender, System.EventArgs e)
		{
			this.BrowserNavStartTimeout.Enabled = false;
		}

		#region Navigate
		public void Navigate(string destination)
		{
			Navigate(destination, false);
		}

		/// <summary>
		/// The "{$App.Version$}" token in the destination is replaced with the application's
		/// product version before navigating. Flags 0 and an empty target frame, post data and
		/// headers are passed by reference, as the browser call requires.
		/// </summary>
		public void Navigate(string destination, bool synchronous)
		{
			object nNull = 0;
			object sEmpty = "";
			this.IE.Navigate(destination.Replace("{$App.Version$}", Application.ProductVersion.ToString()), ref nNull, ref sEmpty, ref sEmpty, ref sEmpty);

			// Synchronous mode waits in two phases, calling DoEvents so that events, including the
			// timer tick, keep running. It waits first until the browser turns busy or about 50 ms
			// pass, then until the browser is no longer busy. Without the first phase, the second
			// loop could exit before loading had begun.
			if (synchronous)
			{
				BrowserNavStartTimeout.Enabled = true;
				while (IE.Busy == false && BrowserNavStartTimeout.Enabled == true)
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(0);
				}
				while (IE.Busy == true)
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(0);
				}
			}
		}
		#endregion

		#region NavToolbar
		private void NavToolbar_Resize(object sender, System.EventArgs e)
		{
			// FYI: Multiple lefts/widths cause the form to redraw multiple times.
			// Currently, resize isn't that often so I'm not going to bother.
			this.txtNavigation.Width = (this.NavToolbar.Width - this.txtNavigation.Left - this.cmdGo.Width);
			this.cmdGo.Left = this.txtNavigation.Left + this.txtNavigation.Width ;
		}

		/// <summary>
		/// Enter selects the text and runs the go button's handler. Marking the key handled keeps
		/// it from being processed further.
		/// </summary>
		private void txtNavigation_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// if the Enter key is pressed
			if (e.KeyCode == System.Windows.Forms.Keys.Enter)
			{
				this.txtNavigation.SelectAll();
				this.cmdGo_Click(sender, new System.EventArgs());
				e.Handled = true;
			}
		}

		private void txtNavigation_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// prevent Windows from beeping every time Enter is pressed
			if (e.KeyChar == "\n".ToCharArray()[0] || e.KeyChar == "\r".ToCharArray()[0])
				e.Handled = true;
		}

		/// <summary>
		/// A typed address is navigated. While the box still shows the page, forward history is
		/// tried, and the address is navigated when GoForward throws, for example when there is no
		/// forward entry.
		/// </summary>
		private void cmdGo_Click(object sender, System.EventArgs e)
		{
			// Move Focus
			this.IE.Focus();
					
			// Navigate
			try
			{
				if (this.txtNavigation.Text != this.IE.LocationURL)
					this.Navigate(this.txtNavigation.Text);
				else
					this.IE.GoForward();
			}
			catch
			{
				this.Navigate(this.txtNavigation.Text);
			}		
		}

		/// <summary>
		/// Any exception from GoBack, such as when there is no earlier page, is ignored. Focus
		/// moves to the browser only when going back worked.
		/// </summary>
		private void cmdBack_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.IE.GoBack();
				this.IE.Focus();
			}
			catch {}
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Any exception raised while disposing is swallowed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{		
				if (disposing && components != null)
					components.Dispose();
				base.Dispose(disposing);
			}
			catch{}
		}
		#endregion

		#region Text Box Controls
		/// <summary>
		/// Selecting all on focus lets a typed address replace the old one.
		/// </summary>
		private void txtNavigation_Enter(object sender, System.EventArgs e)
		{
			this.txtNavigation.SelectAll();
		}
		#endregion

		#region Window ID
		private string winId;
		public string WindowId
		{
			set
			{
				this.winId = value;
			}
			get
			{
				return winId;
			}
		}

		/// <summary>
		/// Reads the browser's own location, which can differ from the address box while the user
		/// is typing.
		/// </summary>
		public string CurrentUrl
		{
			get
			{
				return this.IE.LocationURL;
			}
		}

		/// <summary>
		/// Returns the browser's document cast to the MSHTML document type.
		/// </summary>
		public mshtml.HTMLDocument Document
		{
			get
			{
				return (mshtml.HTMLDocument)this.IE.Document;
			}
		}
		#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebBrowser));
			this.BrowserNavStartTimeout = new System.Windows.Forms.Timer(this.components);
			this.NavToolbar = new System.Windows.Forms.Panel();
			this.txtNavigation = new System.Windows.Forms.ComboBox();
			this.cmdBack = new System.Windows.Forms.Button();
			this.cmdGo = new System.Windows.Forms.Button();
			this.IE = new AxSHDocVw.AxWebBrowser();
			this.NavToolbar.SuspendLayout();
			this.IE.BeginInit();
			this.SuspendLayout();
			// 
			// BrowserNavStartTimeout
			// 
			this.BrowserNavStartTimeout.Interval = 50;
			this.BrowserNavStartTimeout.Tick += new System.EventHandler(this.BrowserNavStartTimeout_Tick);
			// 
			// NavToolbar
			// 
			this.NavToolbar.Controls.Add(this.txtNavigation);
			this.NavToolbar.Controls.Add(this.cmdBack);
			this.NavToolbar.Controls.Add(this.cmdGo);
			this.NavToolbar.Dock = System.Windows.Forms.DockStyle.Top;
			this.NavToolbar.Location = new System.Drawing.Point(0, 0);
			this.NavToolbar.Name = "NavToolbar";
			this.NavToolbar.Size = new System.Drawing.Size(296, 32);
			this.NavToolbar.TabIndex = 1;
			this.NavToolbar.Resize += new System.EventHandler(this.NavToolbar_Resize);
			// 
			// txtNavigation
			// 
			this.txtNavigation.Location = new System.Drawing.Point(32, 4);
			this.txtNavigation.Name = "txtNavigation";
			this.txtNavigation.Size = new System.Drawing.Size(216, 21);
			this.txtNavigation.TabIndex = 3;
			this.txtNavigation.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNavigation_KeyDown);
			this.txtNavigation.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNavigation_KeyPress);
			this.txtNavigation.Enter += new System.EventHandler(this.txtNavigation_Enter);
			// 
			// cmdBack
			// 
			this.cmdBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdBack.Image = ((System.Drawing.Image)(resources.GetObject("cmdBack.Image")));
			this.cmdBack.Location = new System.Drawing.Point(4, 4);
			this.cmdBack.Name = "cmdBack";
			this.cmdBack.Size = new System.Drawing.Size(24, 20);
			this.cmdBack.TabIndex = 2;
			this.cmdBack.TabStop = false;
			this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
			// 
			// cmdGo
			// 
			this.cmdGo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdGo.Image = ((System.Drawing.Image)(resources.GetObject("cmdGo.Image")));
			this.cmdGo.Location = new System.Drawing.Point(256, 4);
			this.cmdGo.Name = "cmdGo";
			this.cmdGo.Size = new System.Drawing.Size(24, 20);
			this.cmdGo.TabIndex = 1;
			this.cmdGo.TabStop = false;
			this.cmdGo.Click += new System.EventHandler(this.cmdGo_Click);
			// 
			// IE
			// 
			this.IE.Enabled = true;
			this.IE.Location = new System.Drawing.Point(8, 40);
			this.IE.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("IE.OcxState")));
			this.IE.Size = new System.Drawing.Size(300, 150);
			this.IE.TabIndex = 2;
			this.IE.StatusTextChange += new AxSHDocVw.DWebBrowserEvents2_StatusTextChangeEventHandler(this.IE_StatusTextChange);
			this.IE.TitleChange += new AxSHDocVw.DWebBrowserEvents2_TitleChangeEventHandler(this.IE_TitleChanged);
			this.IE.NavigateComplete2 += new AxSHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler(this.IE_NavigateComplete);
			this.IE.ProgressChange += new AxSHDocVw.DWebBrowserEvents2_ProgressChangeEventHandler(this.IE_ProgressChange);
			// 
			// WebBrowser
			// 
			this.Controls.Add(this.IE);
			this.Controls.Add(this.NavToolbar);
			this.Name = "WebBrowser";
			this.Size = new System.Drawing.Size(296, 152);
			this.NavToolbar.ResumeLayout(false);
			this.IE.EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region StatusTextChanged
		/// <summary>
		/// Wraps the status text in DescribedEventArgs and forwards it only when a listener is
		/// attached.
		/// </summary>
		private void IE_StatusTextChange(object sender, AxSHDocVw.DWebBrowserEvents2_StatusTextChangeEvent e)
		{
			if (this.StatusTextChanged != null)
				this.StatusTextChanged(this, new DescribedEventArgs((string)e.text));
		}
		#endregion 

		/// <summary>
		/// Disposes first, then sets the browser visible inside a try that ignores any error, then
		/// clears the reference. Later calls to Browser return null.
		/// </summary>
		public void Unload()
		{
			this.Dispose(true);
			try
			{
				this.IE.Visible = true;
			}
			catch{}
			this.IE = null;
		}
		
		#region IE_ProgressChanged
		/// <summary>
		/// Passes the browser's progress arguments through unchanged, with this control as the
		/// sender.
		/// </summary>
		private void IE_ProgressChange(object sender, AxSHDocVw.DWebBrowserEvents2_ProgressChangeEvent e)
		{
			if (this.ProgressChange != null)
				this.ProgressChange(this,e);
		}
		#endregion
	}
}
