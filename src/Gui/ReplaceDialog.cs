/*
 * A find-and-replace tool window that searches the articles of the main form's selected blog for
 * the text in cboFind and rewrites matches in Title and Body with the text in cboReplace. FindNext
 * keeps a cursor in ArticleIndex and BlogIndex between calls, so Find Next, Replace and Replace
 * All each resume from where the last search stopped. UpdateView reads the MainForm reference, set
 * through the property before use, and enables the scope radios and action controls from its
 * selection and loaded blogs. Every focus, activation and option change calls UpdateView again.
 */
namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Timers;
	using Galvirel.Applications.BlogObjects.Utilities;


	/// <summary>
	/// Summary description for Replace.
	/// </summary>
	public class ReplaceDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblFindWhat;
		private System.Windows.Forms.Label lblReplaceWith;
		private System.Windows.Forms.ComboBox cboFind;
		private System.Windows.Forms.ComboBox cboReplace;
		private System.Windows.Forms.Button cmdFind;
		private System.Windows.Forms.Button cmdReplaceAll;
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.CheckBox chkMatchCase;
		private System.Windows.Forms.CheckBox chkMatchWholeWord;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rdoCurrentArticle;
		private System.Windows.Forms.RadioButton rdoCurrentBlog;
		private System.Windows.Forms.RadioButton rdoAllBlogs;
		private System.Windows.Forms.CheckBox chkSearchUp;
		private System.Windows.Forms.Button cmdReplace;
		private System.Windows.Forms.Panel panel1;
		private Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.BlogBrowser ArticleList;

		/// <summary>
		/// Search cursor shared by FindNext, ReplaceAll and the all-blogs branch; ArticleIndex is
		/// the next article to read in the selected blog.
		/// </summary>
		int ArticleIndex = 0;
		int BlogIndex = 0;

		// Reference to mainform object
		MainForm	fMainForm	=	null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ReplaceDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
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
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ReplaceDialog));
			this.lblFindWhat = new System.Windows.Forms.Label();
			this.lblReplaceWith = new System.Windows.Forms.Label();
			this.cboFind = new System.Windows.Forms.ComboBox();
			this.cboReplace = new System.Windows.Forms.ComboBox();
			this.cmdFind = new System.Windows.Forms.Button();
			this.cmdReplace = new System.Windows.Forms.Button();
			this.cmdReplaceAll = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.chkMatchCase = new System.Windows.Forms.CheckBox();
			this.chkMatchWholeWord = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rdoAllBlogs = new System.Windows.Forms.RadioButton();
			this.rdoCurrentBlog = new System.Windows.Forms.RadioButton();
			this.rdoCurrentArticle = new System.Windows.Forms.RadioButton();
			this.chkSearchUp = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ArticleList = new Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.BlogBrowser();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblFindWhat
			// 
			this.lblFindWhat.Location = new System.Drawing.Point(8, 8);
			this.lblFindWhat.Name = "lblFindWhat";
			this.lblFindWhat.Size = new System.Drawing.Size(72, 16);
			this.lblFindWhat.TabIndex = 0;
			this.lblFindWhat.Text = "Fi&nd:";
			// 
			// lblReplaceWith
			// 
			this.lblReplaceWith.Location = new System.Drawing.Point(8, 32);
			this.lblReplaceWith.Name = "lblReplaceWith";
			this.lblReplaceWith.Size = new System.Drawing.Size(72, 16);
			this.lblReplaceWith.TabIndex = 1;
			this.lblReplaceWith.Text = "Re&place with:";
			// 
			// cboFind
			// 
			this.cboFind.Enabled = false;
			this.cboFind.Location = new System.Drawing.Point(96, 8);
			this.cboFind.Name = "cboFind";
			this.cboFind.Size = new System.Drawing.Size(232, 21);
			this.cboFind.TabIndex = 4;
			this.cboFind.Enter += new System.EventHandler(this.cboFind_Enter);
			// 
			// cboReplace
			// 
			this.cboReplace.Enabled = false;
			this.cboReplace.Location = new System.Drawing.Point(96, 32);
			this.cboReplace.Name = "cboReplace";
			this.cboReplace.Size = new System.Drawing.Size(232, 21);
			this.cboReplace.TabIndex = 5;
			this.cboReplace.Enter += new System.EventHandler(this.cboReplace_Enter);
			// 
			// cmdFind
			// 
			this.cmdFind.Enabled = false;
			this.cmdFind.Location = new System.Drawing.Point(336, 8);
			this.cmdFind.Name = "cmdFind";
			this.cmdFind.Size = new System.Drawing.Size(72, 24);
			this.cmdFind.TabIndex = 6;
			this.cmdFind.Text = "&Find Next";
			this.cmdFind.Click += new System.EventHandler(this.cmdFind_Click);
			this.cmdFind.Enter += new System.EventHandler(this.cmdFind_Enter);
			// 
			// cmdReplace
			// 
			this.cmdReplace.Enabled = false;
			this.cmdReplace.Location = new System.Drawing.Point(336, 36);
			this.cmdReplace.Name = "cmdReplace";
			this.cmdReplace.Size = new System.Drawing.Size(72, 24);
			this.cmdReplace.TabIndex = 7;
			this.cmdReplace.Text = "&Replace";
			this.cmdReplace.Click += new System.EventHandler(this.cmdReplace_Click);
			this.cmdReplace.Enter += new System.EventHandler(this.cmdReplace_Enter);
			// 
			// cmdReplaceAll
			// 
			this.cmdReplaceAll.Enabled = false;
			this.cmdReplaceAll.Location = new System.Drawing.Point(336, 64);
			this.cmdReplaceAll.Name = "cmdReplaceAll";
			this.cmdReplaceAll.Size = new System.Drawing.Size(72, 24);
			this.cmdReplaceAll.TabIndex = 8;
			this.cmdReplaceAll.Text = "Replace &All";
			this.cmdReplaceAll.Click += new System.EventHandler(this.cmdReplaceAll_Click);
			this.cmdReplaceAll.Enter += new System.EventHandler(this.cmdReplaceAll_Enter);
			// 
			// cmdClose
			// 
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.Location = new System.Drawing.Point(336, 92);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(72, 24);
			this.cmdClose.TabIndex = 9;
			this.cmdClose.Text = "Close";
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// chkMatchCase
			// 
			this.chkMatchCase.Checked = true;
			this.chkMatchCase.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkMatchCase.Enabled = false;
			this.chkMatchCase.Location = new System.Drawing.Point(8, 64);
			this.chkMatchCase.Name = "chkMatchCase";
			this.chkMatchCase.Size = new System.Drawing.Size(144, 16);
			this.chkMatchCase.TabIndex = 10;
			this.chkMatchCase.Text = "Match &case";
			this.chkMatchCase.Enter += new System.EventHandler(this.chkMatchCase_Enter);
			this.chkMatchCase.CheckedChanged += new System.EventHandler(this.chkMatchCase_CheckedChanged);
			// 
			// chkMatchWholeWord
			// 
			this.chkMatchWholeWord.Enabled = false;
			this.chkMatchWholeWord.Location = new System.Drawing.Point(8, 88);
			this.chkMatchWholeWord.Name = "chkMatchWholeWord";
			this.chkMatchWholeWord.Size = new System.Drawing.Size(144, 16);
			this.chkMatchWholeWord.TabIndex = 11;
			this.chkMatchWholeWord.Text = "Match &whole word";
			this.chkMatchWholeWord.Enter += new System.EventHandler(this.chkMatchWholeWord_Enter);
			this.chkMatchWholeWord.CheckedChanged += new System.EventHandler(this.chkMatchWholeWord_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rdoAllBlogs);
			this.groupBox1.Controls.Add(this.rdoCurrentBlog);
			this.groupBox1.Controls.Add(this.rdoCurrentArticle);
			this.groupBox1.Location = new System.Drawing.Point(152, 64);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(176, 72);
			this.groupBox1.TabIndex = 12;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Search";
			// 
			// rdoAllBlogs
			// 
			this.rdoAllBlogs.Enabled = false;
			this.rdoAllBlogs.Location = new System.Drawing.Point(8, 40);
			this.rdoAllBlogs.Name = "rdoAllBlogs";
			this.rdoAllBlogs.Size = new System.Drawing.Size(160, 16);
			this.rdoAllBlogs.TabIndex = 2;
			this.rdoAllBlogs.Text = "All Blogs";
			this.rdoAllBlogs.Enter += new System.EventHandler(this.rdoAllBlogs_Enter);
			this.rdoAllBlogs.CheckedChanged += new System.EventHandler(this.rdoAllBlogs_CheckedChanged);
			// 
			// rdoCurrentBlog
			// 
			this.rdoCurrentBlog.Checked = true;
			this.rdoCurrentBlog.Enabled = false;
			this.rdoCurrentBlog.Location = new System.Drawing.Point(8, 24);
			this.rdoCurrentBlog.Name = "rdoCurrentBlog";
			this.rdoCurrentBlog.Size = new System.Drawing.Size(160, 16);
			this.rdoCurrentBlog.TabIndex = 1;
			this.rdoCurrentBlog.TabStop = true;
			this.rdoCurrentBlog.Text = "Current Blog";
			this.rdoCurrentBlog.Enter += new System.EventHandler(this.rdoCurrentBlog_Enter);
			this.rdoCurrentBlog.CheckedChanged += new System.EventHandler(this.rdoCurrentBlog_CheckedChanged);
			// 
			// rdoCurrentArticle
			// 
			this.rdoCurrentArticle.Enabled = false;
			this.rdoCurrentArticle.Location = new System.Drawing.Point(8, 16);
			this.rdoCurrentArticle.Name = "rdoCurrentArticle";
			this.rdoCurrentArticle.Size = new System.Drawing.Size(160, 16);
			this.rdoCurrentArticle.TabIndex = 0;
			this.rdoCurrentArticle.Text = "Current Article";
			this.rdoCurrentArticle.Visible = false;
			this.rdoCurrentArticle.Enter += new System.EventHandler(this.rdoCurrentArticle_Enter);
			this.rdoCurrentArticle.CheckedChanged += new System.EventHandler(this.rdoCurrentArticle_CheckedChanged);
			// 
			// chkSearchUp
			// 
			this.chkSearchUp.Enabled = false;
			this.chkSearchUp.Location = new System.Drawing.Point(8, 112);
			this.chkSearchUp.Name = "chkSearchUp";
			this.chkSearchUp.Size = new System.Drawing.Size(136, 16);
			this.chkSearchUp.TabIndex = 13;
			this.chkSearchUp.Text = "Search &up";
			this.chkSearchUp.Enter += new System.EventHandler(this.chkSearchUp_Enter);
			this.chkSearchUp.CheckedChanged += new System.EventHandler(this.chkSearchUp_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.cmdReplace);
			this.panel1.Controls.Add(this.cmdFind);
			this.panel1.Controls.Add(this.cboFind);
			this.panel1.Controls.Add(this.lblReplaceWith);
			this.panel1.Controls.Add(this.lblFindWhat);
			this.panel1.Controls.Add(this.chkSearchUp);
			this.panel1.Controls.Add(this.cmdClose);
			this.panel1.Controls.Add(this.cboReplace);
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Controls.Add(this.chkMatchWholeWord);
			this.panel1.Controls.Add(this.chkMatchCase);
			this.panel1.Controls.Add(this.cmdReplaceAll);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(414, 144);
			this.panel1.TabIndex = 14;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// ArticleList
			// 
			this.ArticleList.AutoPreview = false;
			this.ArticleList.Blog = null;
			this.ArticleList.CurrentArticle = null;
			this.ArticleList.CurrentView = Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls.BlogBrowser.BlogBrowserView.Article;
			this.ArticleList.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			this.ArticleList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ArticleList.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ArticleList.HoverRows = false;
			this.ArticleList.Location = new System.Drawing.Point(0, 144);
			this.ArticleList.Name = "ArticleList";
			this.ArticleList.SelectedArticle = null;
			this.ArticleList.SelectedDrop = null;
			this.ArticleList.ShowDeleted = false;
			this.ArticleList.ShowDropsTab = false;
			this.ArticleList.ShowPreviewPane = true;
			this.ArticleList.Size = new System.Drawing.Size(414, 0);
			this.ArticleList.Status = "";
			this.ArticleList.TabIndex = 0;
			this.ArticleList.Visible = false;
			// 
			// ReplaceDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(414, 144);
			this.Controls.Add(this.ArticleList);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ReplaceDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Replace";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.ReplaceDialog_Load);
			this.Activated += new System.EventHandler(this.ReplaceDialog_Activated);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void __Close()
		{
			// Close
			Close();
		}

		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			__Close();
		}

		private void ReplaceDialog_Activated(object sender, System.EventArgs e)
		{
			// The window stays on top while the user changes selection in the main form, so each
			// activation and each control's Enter re-runs UpdateView to match that selection.
			UpdateView();
		}

		private void cboFind_Enter(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void cboReplace_Enter(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void chkMatchCase_Enter(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void chkMatchWholeWord_Enter(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void chkSearchUp_Enter(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void rdoCurrentBlog_Enter(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void rdoCurrentArticle_Enter(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void rdoAllBlogs_Enter(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void cmdFind_Enter(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void cmdReplace_Enter(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void cmdReplaceAll_Enter(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void chkMatchCase_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateView();
			// The option's state is never read by the search; ReplaceText matches case-sensitively
			// whatever these check boxes say.
			MessageBox.Show(this, "This option is not implemented.");
		}

		private void chkMatchWholeWord_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateView();
			MessageBox.Show(this, "This option is not implemented.");
		}

		private void chkSearchUp_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateView();
			MessageBox.Show(this, "This option is not implemented.");
		}

		private void rdoCurrentArticle_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void rdoCurrentBlog_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateView();
		}
		
		private void rdoAllBlogs_CheckedChanged(object sender, System.EventArgs e)
		{
			// A search over all blogs is not tied to one blog's list, so the list is disabled
			// while that scope is chosen.
			ArticleList.Enabled = ! rdoAllBlogs.Checked;
			UpdateView();
		}

		public MainForm MainForm
		{
			get
			{
				return (this.fMainForm);
			}
			set
			{
				this.fMainForm = value;
				// Re-evaluating here enables the controls as soon as a main form is attached;
				// until then UpdateView treats everything as unselected.
				UpdateView();
			}
		}

		#region Event-handlers

		private void ReplaceDialog_Load(object sender, System.EventArgs e)
		{
			// Hide drops tab and preview pane
			ArticleList.ShowDropsTab = false;
			ArticleList.ShowPreviewPane = false;
			UpdateView();
		}

		#endregion


		private void UpdateView()
		{
			/*
			 * Lock or unlock available control according to the state of this form.
			 * 
			 */
		
			Article SelectedArticle;
			Blog SelectedBlog;
			bool HasLoadedBlogs;
			// With no main form every flag is false, so all find and replace controls stay
			// disabled; the click handlers rely on this when they dereference MainForm without a
			// null check.
			if (fMainForm != null)
			{
				SelectedArticle = fMainForm.SelectedArticle;
				SelectedBlog = fMainForm.SelectedBlog;
				HasLoadedBlogs = fMainForm.LoadedBlogs.Count > 0;
			}
			else
			{
				SelectedArticle = null;
				SelectedBlog = null;
				HasLoadedBlogs = false;
			}
		

			rdoCurrentArticle.Enabled = (SelectedArticle != null);
			rdoCurrentBlog.Enabled = (SelectedBlog != null);
			rdoAllBlogs.Enabled = HasLoadedBlogs;

			// The text boxes and buttons are usable when any scope has something to search.
			// UpdateView does not touch the check boxes, so they keep the disabled state set in
			// InitializeComponent.
			cboFind.Enabled = (SelectedArticle != null) || (SelectedBlog != null) || HasLoadedBlogs;
			cboReplace.Enabled = (SelectedArticle != null) || (SelectedBlog != null) || HasLoadedBlogs;
			cmdFind.Enabled = (SelectedArticle != null) || (SelectedBlog != null) || HasLoadedBlogs;
			cmdReplace.Enabled =  (SelectedArticle != null) || (SelectedBlog != null) || HasLoadedBlogs;
			cmdReplaceAll.Enabled = (SelectedArticle != null) || (SelectedBlog != null) || HasLoadedBlogs;
		}

		private void cmdFind_Click(object sender, System.EventArgs e)
		{
			Cursor OldCursor = Cursor;
			// The old cursor is restored at the end, whether or not a match was found.
			Cursor = Cursors.WaitCursor;
			
			Article SearchResult;
			SearchResult = FindNext();
			
			if (SearchResult == null)
			{
				MessageBox.Show(this, "No matches", "No matches found.", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				// Selecting the match in the main form is how the result is shown to the user.
				this.MainForm.SelectedArticle = SearchResult;
			}
			
			Cursor =  OldCursor;
		}

		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		/// <summary>
		/// An article matches when its Title or its BodyText holds the find text, as ReplaceText
		/// rewrites both.
		/// </summary>
		public ArticleFilter GetFilter()
		{
			/*
			 * Result must look something like this:
			 

	<ARTICLEFILTER SHOWDELETED="True" SHOWUNDELETED="True">
		<SUBFILTERSMATCHQUALITY>1</SUBFILTERSMATCHQUALITY>
		<ARTICLEFILTER SHOWDELETED="True" SHOWUNDELETED="True">
			<REQUIRECONTAINS  Name="Title" Value="as"  />
		</ARTICLEFILTER>
		<ARTICLEFILTER SHOWDELETED="True" SHOWUNDELETED="True">
			<REQUIRECONTAINS  Name="BodyText" Value="as"  />
		</ARTICLEFILTER>
	</ARTICLEFILTER>

			 */

			ArticleFilter AllArticles = new ArticleFilter();
			// Both flags are set on every filter so deleted articles are searched as well as live
			// ones.
			AllArticles.ShowDeleted = true;
			AllArticles.ShowUndeleted = true;
			

			ArticleFilter MatchingTitleAndBody = new ArticleFilter();
			MatchingTitleAndBody.ShowDeleted = true;
			MatchingTitleAndBody.ShowUndeleted = true;
			MatchingTitleAndBody.RequireContains.Add("Title", this.cboFind.Text);

			ArticleFilter FindText = new ArticleFilter();
			FindText.ShowDeleted = true;
			FindText.ShowUndeleted = true;
			FindText.RequireContains.Add("BodyText", this.cboFind.Text);

			AllArticles.SubFilters.Add(MatchingTitleAndBody);
			AllArticles.SubFilters.Add(FindText);
			// Any means one sub-filter matching is enough, giving Title OR BodyText.
			AllArticles.SubFiltersMatchQuality = ArticleFilter.MatchQuality.Any;

			return AllArticles;
		}


		public Article FindNext()
		{
			/*
			 * What kind of searches to make?
			 *		- single (current) article
			 *		- in current blog
			 *		- in all loaded blogs
			 */

			ArticleFilter InFilter = GetFilter();
			// When the current-article radio is checked, nothing below runs and the result is
			// null.
			Article Result = null;

			// If we should not search inside current article only
			if (this.rdoCurrentArticle.Checked == false)
			{
				// If we should search for text in current blog?
				if (this.rdoCurrentBlog.Checked == true)
				{
					// If we have a selected blog
					if (this.MainForm.SelectedBlog != null)
					{
						// n starts one behind the cursor and the loop stops when ArticleIndex
						// comes back round to it. Example: with ArticleIndex 3, n is 2, reading
						// starts at article 3, and ArticleIndex moves one past each article read
						// so the next call resumes after a returned match.
						int n = this.ArticleIndex - 1;
						while (n != this.ArticleIndex)
						{
							if (this.MainForm.SelectedBlog.Articles.Count <= this.ArticleIndex)
							{
								this.MainForm.TempStatusText = "Passed the end of article list.";
								this.ArticleIndex = -1;
							}

							Result = this.MainForm.SelectedBlog.Articles[ArticleIndex];
							ArticleIndex++;
							// From a start of 0, n is -1, which ArticleIndex cannot reach by
							// counting up, so it is raised to 0 after the first read.
							if (n == -1)
							{
								n++;
							}

							if  (Result != null)
							{
								if (InFilter.Match(Result) == true)
								{
									return Result;
								}
							}
						}
					}	
				}
				else if(this.rdoAllBlogs.Checked == true)
				{
					// All available blogs
					for (; BlogIndex < this.MainForm.LoadedBlogs.Count; BlogIndex++)
					{
						// This branch only advances the indexes to the end of each blog's list
						// without reading any article, then posts a status, resets both indexes to
						// zero and returns null.
						for (; ArticleIndex < this.MainForm.LoadedBlogs[BlogIndex].Articles.Count; ArticleIndex++)
						{
						}
						this.ArticleIndex = 0;
					}

					this.MainForm.TempStatusText = "Passed the end of blog list.";					
					this.ArticleIndex = 0;
					this.BlogIndex = 0;
				}

			}

			return null;
			
		}

		private void cmdReplaceAll_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show(this, "Replacing is not undoable. Proceed?", "Proceed to replace all?", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)  == DialogResult.OK)
			{
				Cursor OldCursor = Cursor;
				Cursor =  Cursors.WaitCursor;
				if (rdoAllBlogs.Checked)
				{
					ReplaceAll();
				}
				else if (rdoCurrentBlog.Checked)
				{
					// Current-blog scope grows the window to 400 pixels tall and recenters it,
					// opening space below the 144-pixel panel where ArticleList is docked to fill.
					this.Height = 400;
					this.CenterToScreen();
					ReplaceAll();
				}

				Cursor =  OldCursor;
			}		
		}

		
		private void ReplaceAll()
		{
		
			if(rdoAllBlogs.Checked)
				BlogIndex = 0 ;
			// Resetting the cursor makes the replace pass start at the first article rather than
			// after the last Find Next.
			if( rdoAllBlogs.Checked || rdoCurrentBlog.Checked )
			{
				BlogIndex = 0;
				ArticleIndex = 0;
			}


			Article SearchResult;
			System.Collections.ArrayList Replaced = new System.Collections.ArrayList();
			// FindNext goes round the list, so the loop ends when it returns null or comes back
			// to an article already replaced. Each call resumes after the article it last returned.
			do 
			{
				SearchResult	=	FindNext();
				if(SearchResult != null && Replaced.Contains(SearchResult))
					SearchResult = null;
				if(SearchResult != null)
				{
					Replaced.Add(SearchResult);
					// Each replaced article is added as a row to ArticleList.
					ArticleList.AddArticleListRow(SearchResult);
					ReplaceText(SearchResult, this.cboFind.Text, this.cboReplace.Text);
				}
			} while (SearchResult != null);

		}

		private void ReplaceText(Article art, string find, string replace)
		{
			// An empty find text is skipped because String.Replace throws on an empty search
			// value. Example: Title "a cat a" with find "a" and replace "the" becomes "the cthet
			// the", as every occurrence is replaced.
			if (find.Length > 0 && art.Title.IndexOf(find) >= 0)
				art.Title = art.Title.Replace(find, replace);
			if (find.Length > 0 && art.Body.IndexOf(find) >= 0)
				art.Body = art.Body.Replace(find, replace);
		}

		private void ReplaceText(Article art)
		{
			ReplaceText(art, this.cboFind.Text, this.cboReplace.Text);
		}

		private void cmdReplace_Click(object sender, System.EventArgs e)
		{
			Cursor OldCursor = Cursor;
			Cursor = Cursors.WaitCursor;

			// If the article already selected in the main form matches, it is rewritten in place
			// and FindNext is called only to move the cursor past it; its result is discarded.
			if (this.MainForm.SelectedArticle != null && GetFilter().Match(this.MainForm.SelectedArticle) == true)
			{
				ReplaceText(this.MainForm.SelectedArticle);
				FindNext();
				Cursor = OldCursor;
				return;
			}
        
			Article SearchResult;
			// Otherwise the next match from the cursor is rewritten directly, without being
			// selected in the main form.
			SearchResult = FindNext();
			
			if(SearchResult != null)
			{
				ReplaceText(SearchResult);
			}
			Cursor = OldCursor;

		}
	}
}
