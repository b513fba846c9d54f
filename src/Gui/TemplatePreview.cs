/*
 * Previews a publishing template in two browser tabs: one shows the template markup as a page, the
 * other shows it run against a sample of its drop's blog. SetTemplate stores the template and drop
 * in fields. The Load handler then sends both browsers to a blank page. Each browser's
 * NavigateComplete2 handler reads those fields and writes the body.
 */
#region Using directives

using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Galvirel.Applications.BlogObjects.Publishing;

#endregion

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
	/// <summary>
	/// Summary description for TemplatePreview.
	/// </summary>
	public class TemplatePreview : System.Windows.Forms.Form {
		private Crownwood.Magic.Controls.TabControl Tabs;
		private Crownwood.Magic.Controls.TabPage TagsPage;
		private Crownwood.Magic.Controls.TabPage SampleOutputPage;
		private AxSHDocVw.AxWebBrowser TagsBrowser;
		private AxSHDocVw.AxWebBrowser OutputBrowser;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Null until SetTemplate is called; while it stays null, both handlers leave their pages
		/// blank.
		/// </summary>
		private Template Template = null;
		private Galvirel.Applications.BlogObjects.Publishing.Drop Drop = null;

		public TemplatePreview() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TemplatePreview));
			this.Tabs = new Crownwood.Magic.Controls.TabControl();
			this.TagsPage = new Crownwood.Magic.Controls.TabPage();
			this.SampleOutputPage = new Crownwood.Magic.Controls.TabPage();
			this.TagsBrowser = new AxSHDocVw.AxWebBrowser();
			this.OutputBrowser = new AxSHDocVw.AxWebBrowser();
			this.Tabs.SuspendLayout();
			this.TagsPage.SuspendLayout();
			this.SampleOutputPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.TagsBrowser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.OutputBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// Tabs
			// 
			this.Tabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Tabs.IDEPixelArea = true;
			this.Tabs.Location = new System.Drawing.Point(0, 0);
			this.Tabs.Name = "Tabs";
			this.Tabs.SelectedIndex = 0;
			this.Tabs.SelectedTab = this.TagsPage;
			this.Tabs.Size = new System.Drawing.Size(448, 326);
			this.Tabs.TabIndex = 1;
			this.Tabs.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[] {
																				   this.TagsPage,
																				   this.SampleOutputPage});
			// 
			// TagsPage
			// 
			this.TagsPage.Controls.Add(this.TagsBrowser);
			this.TagsPage.Icon = ((System.Drawing.Icon)(resources.GetObject("TagsPage.Icon")));
			this.TagsPage.Location = new System.Drawing.Point(0, 0);
			this.TagsPage.Name = "TagsPage";
			this.TagsPage.Size = new System.Drawing.Size(448, 301);
			this.TagsPage.TabIndex = 3;
			this.TagsPage.Title = "Tags";
			// 
			// SampleOutputPage
			// 
			this.SampleOutputPage.Controls.Add(this.OutputBrowser);
			this.SampleOutputPage.Icon = ((System.Drawing.Icon)(resources.GetObject("SampleOutputPage.Icon")));
			this.SampleOutputPage.Location = new System.Drawing.Point(0, 0);
			this.SampleOutputPage.Name = "SampleOutputPage";
			this.SampleOutputPage.Selected = false;
			this.SampleOutputPage.Size = new System.Drawing.Size(448, 301);
			this.SampleOutputPage.TabIndex = 4;
			this.SampleOutputPage.Title = "Sample Output";
			// 
			// TagsBrowser
			// 
			this.TagsBrowser.ContainingControl = this;
			this.TagsBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TagsBrowser.Enabled = true;
			this.TagsBrowser.Location = new System.Drawing.Point(0, 0);
			this.TagsBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("TagsBrowser.OcxState")));
			this.TagsBrowser.Size = new System.Drawing.Size(448, 301);
			this.TagsBrowser.TabIndex = 0;
			this.TagsBrowser.NavigateComplete2 += new AxSHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler(this.TagsBrowser_NavigateComplete2);
			// 
			// OutputBrowser
			// 
			this.OutputBrowser.ContainingControl = this;
			this.OutputBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.OutputBrowser.Enabled = true;
			this.OutputBrowser.Location = new System.Drawing.Point(0, 0);
			this.OutputBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("OutputBrowser.OcxState")));
			this.OutputBrowser.Size = new System.Drawing.Size(448, 301);
			this.OutputBrowser.TabIndex = 0;
			this.OutputBrowser.NavigateComplete2 += new AxSHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler(this.OutputBrowser_NavigateComplete2);
			// 
			// TemplatePreview
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 326);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.Tabs});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "TemplatePreview";
			this.Text = "TemplatePreview";
			this.Load += new System.EventHandler(this.TemplatePreview_Load);
			this.Tabs.ResumeLayout(false);
			this.TagsPage.ResumeLayout(false);
			this.SampleOutputPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.TagsBrowser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.OutputBrowser)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Both browsers load about:blank first, and their NavigateComplete2 handlers fill the page
		/// only then. So SetTemplate must be called before the form is shown; nothing re-renders
		/// after a later call.
		/// </summary>
		private void TemplatePreview_Load(object sender, System.EventArgs e) {
			object args = null;
			this.TagsBrowser.Navigate("about:blank", ref args, ref args, ref args, ref args);
			this.OutputBrowser.Navigate("about:blank", ref args, ref args, ref args, ref args);
		}

		/// <summary>
		/// Only stores references. No rendering happens here, so the drop passed in is what the
		/// output tab will later read.
		/// </summary>
		public void SetTemplate(Template tmpl, Galvirel.Applications.BlogObjects.Publishing.Drop drop) {
			Template = tmpl;
			Drop = drop;
		}

		private void TagsBrowser_NavigateComplete2(object sender, AxSHDocVw.DWebBrowserEvents2_NavigateComplete2Event e) {
			// Only the blank page is populated; any later navigation inside a preview is left as
			// loaded.
			if (TagsBrowser.LocationURL.ToLower().Trim() == "about:blank") {
				//populate it
				mshtml.HTMLDocument doc = (mshtml.HTMLDocument) this.TagsBrowser.Document;
				// If the document has no body yet, nothing is written and the page stays blank.
				mshtml.HTMLBody body = (mshtml.HTMLBody) doc.body;
				if (body != null) {
					if (Template != null) {
						string tmplStr = Template.Value;
						// With a non-blank SourceFile, the text read from it is the template;
						// otherwise Value is the template itself.
						if (Template.SourceFile.Trim() != "") {
							tmplStr = Util.StringFromURL(Template.SourceFile);
						}
						// The template goes in as innerHTML, so the browser lays out its tags as
						// markup rather than showing them as text.
						body.innerHTML = tmplStr;
					}
				}
			}
		}

		private void OutputBrowser_NavigateComplete2(object sender, AxSHDocVw.DWebBrowserEvents2_NavigateComplete2Event e) {
			// Same blank-page check and the same choice of template source as the tags tab.
			if ( OutputBrowser.LocationURL.ToLower().Trim() == "about:blank" ) {
				//populate it
				mshtml.HTMLDocument doc = (mshtml.HTMLDocument) this.OutputBrowser.Document;
				mshtml.HTMLBody body = (mshtml.HTMLBody) doc.body;
				if (body != null) {
					if (Template != null) {
						string tmplStr = Template.Value;
						if (Template.SourceFile.Trim() != "") {
							tmplStr = Util.StringFromURL(Template.SourceFile);
						}
						// Drop must be set whenever Template is. The sample uses at most five of
						// the blog's articles, sorted before rendering.
						Galvirel.Applications.BlogObjects.Collections.ArticleSelection selected = new Galvirel.Applications.BlogObjects.Collections.ArticleSelection(Drop.OwnerBlog.Articles.ToTruncatedArray(5));
						selected.Sort();
						// The string ExecTemplate returns replaces the body. It uses the default
						// drop context, the sorted selection and PublishMode.None.
						body.innerHTML = Template.ExecTemplate(tmplStr, null, Drop.OwnerBlog, Drop, null, BlogObjects.Publishing.Template.TemplateContext.DropDefault, selected, Galvirel.Applications.BlogObjects.Publishing.Drop.PublishMode.None);
					}
				}
			}
		}
	}
}
