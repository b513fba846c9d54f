/*
 * Holds the main window's core state and accessors. The constructor opens an optional log file,
 * subscribes to the publish queue's exit, start and stop events, builds the controls and then
 * makes the blog tree the focused control. Lazy properties expose the tree's loaded blogs and a
 * web site collection. Other properties map tab selection, focus and log level onto the tab list,
 * the status text and the menu. Disposal empties the blog collections before releasing the
 * components.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using Galvirel.Applications;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.PowerBlog;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.Collections;
using Crownwood.Magic.Common;
using Crownwood.Magic.Controls;
using Crownwood.Magic.Menus;


namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui {
	public partial class MainForm : System.Windows.Forms.Form {

		#region Constants

		public const int ICON_BLOG_CLOSED = 61;
		public const int ICON_BLOG_OPEN = 62;


		#endregion

		#region Internal Vars

		private Hashtable QueueItems = new Hashtable();
		private Hashtable QueueEventHandlers = new Hashtable();
		private PublishQueueItem RunningQueueItem = null;
		
		#region Collections

		private BlogCollection clnLoadedBlogs = null;
		public BlogCollection RssBlogs = new BlogCollection();
		public BlogCollection NntpBlogs = new BlogCollection();

		private System.Collections.Specialized.NameValueCollection clnWebSites = null;

		#endregion

		#region Configuration

		/// <summary>
		/// Seeded from the user settings when the form is created; the LogLevel setter keeps this
		/// field and the setting equal afterwards.
		/// </summary>
		private Util.LogLevel llLogLevel = App.UserViewSettings.LogLevel;

		#endregion

		private System.Windows.Forms.Control ctrlSelectedControl = null;		
		
		private string RealStatusText = "";

		#region Status Crap

		private StatusType stCurrentStatus = StatusType.Idle;

		private StatusType stPreviousStatus0 = StatusType.Idle;
		private StatusType stPreviousStatus1 = StatusType.Idle;
		private StatusType stPreviousStatus2 = StatusType.Idle;
		private StatusType stPreviousStatus3 = StatusType.Idle;
		private StatusType stPreviousStatus4 = StatusType.Idle;

		internal int bStatus_OpeningBlog = 0;
		internal int bStatus_OpeningPost = 0;
		internal int bStatus_OpeningDrop = 0;
		internal int bStatus_SavingBlog = 0;
		internal int bStatus_EditingPost = 0;
		internal int bStatus_EditingDrop = 0;
		internal int bStatus_PublishingBlog = 0;
		internal int bStatus_PublishingPost = 0;
		internal int bStatus_Finding = 0;
		internal int bStatus_FindingReplacing = 0;

		private int iStatusIconToggle = 0;

		#endregion

		#region Misc

		private FileStream LogFile = null;
		private StreamWriter LogFileWriter = null;

		public bool Initialized = false;

		private short progress = 0;
		private Pen ProgressPen = new Pen(SystemColors.ControlDark);

		private bool bMenuToggle = false;

		private int iBlogEnumerator = 0;

		/// <summary>
		/// keysd: Drop key strings
		/// values: Specific Drop instance
		/// </summary>
		public Hashtable OpenedTemplateEditors = new Hashtable();
		public Hashtable OpenedScriptEditors = new Hashtable();
		private Hashtable EditorWindowEventHandlers = new Hashtable();

		private bool bLogFontResetting = false;

		private bool TreeContextMenu = false;
		#endregion

		#endregion

		#region Controls and stuff

		public System.Windows.Forms.RichTextBox txtLog;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Properties

		#endregion

		public MainForm() {
			if (App.UserViewSettings.LogToFile) {
				// FileMode.Create truncates any existing log at this path, so each run starts a
				// fresh file.
				LogFile = File.Open(App.AppDir + @"\PowerBlog.log", FileMode.Create, FileAccess.Write);
			}

			App.PublishQueue.RequestExit += new EventHandler(PublishQueue_RequestExit);
			App.PublishQueue.StartingQueueItem += new Galvirel.Applications.BlogObjects.Publishing.PublishQueue.QueueEventHandler(PublishQueue_StartingQueueItem);
			App.PublishQueue.StoppedQueueItem += new Galvirel.Applications.BlogObjects.Publishing.PublishQueue.QueueEventHandler(PublishQueue_StoppedQueueItem);

			InitializeComponent();

			// Comes after InitializeComponent because the setter refreshes the status text and the
			// view.
			SelectedControl = BlogTree;
		}

		#region Helper Functions
		public BlogCollection LoadedBlogs{
			get{
				// The tree's collection reference is cached on first read, so later reads return
				// that same object even if the tree's property would later return another.
				if (clnLoadedBlogs == null) {
					clnLoadedBlogs = BlogTree.LoadedBlogs;
				}
				return clnLoadedBlogs;
			}
		}

		public System.Collections.Specialized.NameValueCollection WebSites{
			get{
				// Created on first access and empty until callers add entries.
				if (clnWebSites == null) {
					clnWebSites = new System.Collections.Specialized.NameValueCollection();
				}
				return clnWebSites;
			}
		}

		public ViewConfig ViewSettings{
			get{
				return App.UserViewSettings;
			}
		}
		/// <summary>
		/// Quicker availability of currently selected TabPage
		/// </summary>
		public Control SelectedTabControl{
			get{
				// Any exception while reading the selected tab's control is swallowed and reported
				// as null.
				try {
					return DocList.SelectedTab.Control;
				} catch {
					return null;
				}
			}
			set{
				// Compares controls by reference and selects the first page whose control matches.
				// No match throws, so callers must pass a control that is hosted in a tab.
				for(int i = 0; i < DocList.TabPages.Count; i++) {
					if (DocList.TabPages[i].Control == value) {
						DocList.SelectedIndex = i;
						return;
					}
				}
				throw new Exception("Specified control not found.");
			}
		}

		/// <summary>
		/// focused control
		/// only used for copy/paste and editing
		/// </summary>
		public Control SelectedControl{
			get{
				// Falls back to the blog tree when nothing, or null, has been set, so this getter
				// returns the tree rather than null.
				return (ctrlSelectedControl == null) ? BlogTree : ctrlSelectedControl;
			}
			set{
				ctrlSelectedControl = value;
				// The status text is reset before the view update runs for the new focus.
				ResetStatusText();
				UpdateView();
			}
		}

		public Util.LogLevel LogLevel{
			get{
				return llLogLevel;
			}
			set{
				llLogLevel = value;
				App.UserViewSettings.LogLevel = value;
				// Each of the four level items is found by its menu caption and checked only when
				// it equals the new value. For example, setting DETAILED leaves just "DE&TAILED"
				// checked and clears the other three.
				MainMenu.MenuCommands["&View"].MenuCommands["Log"].MenuCommands["Log &Level"].MenuCommands["&NONE"].Checked = (value == Util.LogLevel.NONE);
				MainMenu.MenuCommands["&View"].MenuCommands["Log"].MenuCommands["Log &Level"].MenuCommands["&BASIC"].Checked = (value == Util.LogLevel.BASIC);
				MainMenu.MenuCommands["&View"].MenuCommands["Log"].MenuCommands["Log &Level"].MenuCommands["DE&TAILED"].Checked = (value == Util.LogLevel.DETAILED);
				MainMenu.MenuCommands["&View"].MenuCommands["Log"].MenuCommands["Log &Level"].MenuCommands["DE&BUG"].Checked = (value == Util.LogLevel.DEBUG);
			}
		}
		#endregion

		#region Events
		public event LoadStatusUpdateEventHandler LoadStatusUpdate;
		
		/// <summary>
		/// The null check raises the event only when a handler is attached.
		/// </summary>
		private void RaiseLoadStatusUpdate(string Status, short Progress1to100) {
			if (LoadStatusUpdate != null) {
				LoadStatusUpdate(this, new StatusUpdateEventArgs(Status, Progress1to100));
			}
		}
		#endregion

		protected override void Dispose( bool disposing ) {
			if (disposing) {
				// Clears the loaded and RSS blog collections before the container's components are
				// disposed.
				BlogTree.LoadedBlogs.Clear();
				RssBlogs.Clear();
				
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
