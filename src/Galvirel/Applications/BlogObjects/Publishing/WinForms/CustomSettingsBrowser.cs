using System;
using System.Collections;
using System.Windows.Forms;

namespace Galvirel.Applications.BlogObjects.Publishing.WinForms
{
	/// <summary>
	/// A drop's settings page for an article, in the article editor: a browser showing
	/// InitialHtml, which the drop's scripts (JScript) drive. ShowScript runs once the page is
	/// shown; the editor runs SaveScript when it saves. The scripts see SettingsBrowser (the
	/// browser), document (its page), Drop, Blog and Article.
	/// </summary>
	public class CustomSettingsBrowser : UserControl
	{
		private AxSHDocVw.AxWebBrowser browser = new AxSHDocVw.AxWebBrowser();
		private string initialHtml = "";
		private Script showScript = null;

		public Drop Drop;
		public Blog Blog;
		public Article Article;
		public Script SaveScript;

		public CustomSettingsBrowser()
		{
			this.browser.Dock = DockStyle.Fill;
			this.Controls.Add(this.browser);
		}

		public string InitialHtml
		{
			get
			{
				return this.initialHtml;
			}
			set
			{
				this.initialHtml = value;
				object none = null;
				this.browser.Navigate("about:blank", ref none, ref none, ref none, ref none);
				while (this.browser.Busy)
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(0);
				}
				((mshtml.HTMLDocument)this.browser.Document).body.innerHTML = value;
			}
		}

		/// <summary>
		/// Setting the script runs it on the page.
		/// </summary>
		public Script ShowScript
		{
			get
			{
				return this.showScript;
			}
			set
			{
				this.showScript = value;
				this.ExecScript(value);
			}
		}

		/// <summary>
		/// Runs a JScript script on the page; a script in another language can't run here.
		/// </summary>
		public void ExecScript(Script script)
		{
			if (script == null || script.Value == "")
			{
				return;
			}
			string language = script.Language.ToLower();
			if (language != "" && language != "jscript" && language != "javascript")
			{
				throw new NotSupportedException("Scripts in " + script.Language + " can't run here; only JScript runs.");
			}
			Hashtable scope = new Hashtable();
			scope["SettingsBrowser"] = this.browser;
			scope["document"] = this.browser.Document;
			scope["Drop"] = this.Drop;
			scope["Blog"] = this.Blog;
			scope["Article"] = this.Article;
			ScriptHost.Eval(script.Value, scope);
		}
	}
}
