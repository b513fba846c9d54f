using System;
using System.Drawing;
using System.Text;
using System.Xml;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Utilities;

namespace Galvirel.Applications.BlogObjects.Publishing
{
	/// <summary>
	/// A drop: a place a blog is published to or read from, kept in a &lt;drop&gt; element of the
	/// blog's document. The attributes of that element are its Settings; it holds its
	/// &lt;scripts&gt; and &lt;templates&gt;. Each kind of drop is a subclass named by the
	/// element's dropType; a drop of an unknown type keeps its data and does nothing.
	/// </summary>
	public partial class Drop
	{
		#region Nested types
		/// <summary>
		/// Which articles a publish takes, or what it is for.
		/// </summary>
		public enum PublishMode
		{
			/// <summary>Articles that are new or changed since they were published.</summary>
			PublishNewAndUpdated,
			/// <summary>Every article.</summary>
			PublishAll,
			/// <summary>Articles never published.</summary>
			PublishNew,
			/// <summary>The pages only, over the direct connection; no article is updated.</summary>
			Remote,
			/// <summary>Rendering to a file.</summary>
			Export,
			/// <summary>Rendering for a preview.</summary>
			None
		}

		public class DropEventArgs : EventArgs
		{
			private Drop drop;

			public DropEventArgs(Drop drop)
			{
				this.drop = drop;
			}

			public Drop Drop
			{
				get
				{
					return this.drop;
				}
			}
		}

		public delegate void DropEventHandler(object sender, DropEventArgs e);

		public class PublishEventArgs : DropEventArgs
		{
			public PublishEventArgs(Drop drop) : base(drop)
			{
			}
		}

		public delegate void PublishEventHandler(object sender, PublishEventArgs e);

		public class PublishResultsEventArgs : DropEventArgs
		{
			private PublishResult result;

			public PublishResultsEventArgs(Drop drop, PublishResult result) : base(drop)
			{
				this.result = result;
			}

			public PublishResult Result
			{
				get
				{
					return this.result;
				}
			}
		}

		public delegate void PublishResultsEventHandler(object sender, PublishResultsEventArgs e);

		public class DropLogEventArgs : DropEventArgs
		{
			private string message;
			private Utilities.Util.LogLevel logLevel;
			private Utilities.Util.LogEventSeverity logEventSeverity;

			public DropLogEventArgs(Drop drop, string message, Utilities.Util.LogLevel logLevel, Utilities.Util.LogEventSeverity logEventSeverity) : base(drop)
			{
				this.message = message;
				this.logLevel = logLevel;
				this.logEventSeverity = logEventSeverity;
			}

			public string Message
			{
				get
				{
					return this.message;
				}
			}

			public Utilities.Util.LogLevel LogLevel
			{
				get
				{
					return this.logLevel;
				}
			}

			public Utilities.Util.LogEventSeverity LogEventSeverity
			{
				get
				{
					return this.logEventSeverity;
				}
			}
		}

		public delegate void DropLogEventHandler(object sender, DropLogEventArgs e);
		#endregion

		private XmlElement dropNode;
		private Blog ownerBlog;
		private SettingsCollection settings;

		#region Events
		public event StringModifiedEventHandler SettingChanged;
		public event CredentialsRequestedEventHandler CredentialsRequested;
		public event DropLogEventHandler LogEvent;
		public event PublishEventHandler PublishBlogStarted;
		public event StatusUpdateEventHandler PublishBlogProgress;
		public event PublishResultsEventHandler PublishBlogStopped;
		public event DescribedEventHandler ImportStarted;
		public event StatusUpdateEventHandler ImportProgress;
		public event DescribedEventHandler ImportStopped;
		public event DropEventHandler SynchronizeStarted;
		public event StatusUpdateEventHandler SynchronizeProgress;
		public event DropEventHandler SynchronizeStopped;
		/// <summary>Asks the program to open the script editor on the script whose id is the description.</summary>
		public event DescribedEventHandler ShowScriptEditor;
		/// <summary>Asks the program to open the template editor on the template whose id is the description.</summary>
		public event DescribedEventHandler ShowTemplateEditor;
		#endregion

		public Drop()
		{
		}

		/// <summary>
		/// Sets the drop on its element; called once, right after construction.
		/// </summary>
		internal virtual void Attach(Blog ownerBlog, XmlElement dropNode)
		{
			this.ownerBlog = ownerBlog;
			this.dropNode = dropNode;
			this.settings = new SettingsCollection(dropNode);
			this.settings.Changed += new StringModifiedEventHandler(this.Settings_Changed);
		}

		/// <summary>
		/// A drop of the type the element names: the subclass of that name, or a plain Drop.
		/// </summary>
		internal static Drop Create(Blog ownerBlog, XmlElement dropNode)
		{
			string typeName = dropNode.GetAttribute("dropType");
			Type type = typeof(Drop);
			foreach (Type t in typeof(Drop).Assembly.GetTypes())
			{
				if (t.IsSubclassOf(typeof(Drop)) && t.Name == typeName)
				{
					type = t;
					break;
				}
			}
			Drop drop = (Drop)Activator.CreateInstance(type);
			drop.Attach(ownerBlog, dropNode);
			return drop;
		}

		private void Settings_Changed(object sender, StringModifiedEventArgs e)
		{
			this.ownerBlog.Dirty = true;
			if (this.SettingChanged != null)
			{
				this.SettingChanged(this, e);
			}
		}

		/// <summary>
		/// The child element of that name, created when it is missing.
		/// </summary>
		protected XmlNode SubNode(string name)
		{
			XmlNode node = this.dropNode.SelectSingleNode(name);
			if (node == null)
			{
				node = this.dropNode.AppendChild(this.dropNode.OwnerDocument.CreateElement(name));
			}
			return node;
		}

		#region Properties
		public XmlNode DropNode
		{
			get
			{
				return this.dropNode;
			}
		}

		public Blog OwnerBlog
		{
			get
			{
				return this.ownerBlog;
			}
		}

		public SettingsCollection Settings
		{
			get
			{
				return this.settings;
			}
		}

		public string Id
		{
			get
			{
				return this.settings["dropId"];
			}
		}

		public string Type
		{
			get
			{
				return this.settings["dropType"];
			}
		}

		public string Name
		{
			get
			{
				return this.settings["dropName"];
			}
			set
			{
				this.settings["dropName"] = value;
			}
		}

		public string Description
		{
			get
			{
				return this.settings["description"];
			}
			set
			{
				this.settings["description"] = value;
			}
		}

		public string Url
		{
			get
			{
				return this.settings["url"];
			}
			set
			{
				this.settings["url"] = value;
			}
		}

		public string Author
		{
			get
			{
				return this.settings["author"];
			}
			set
			{
				this.settings["author"] = value;
			}
		}

		public string AuthorEmail
		{
			get
			{
				return this.settings["authorEmail"];
			}
			set
			{
				this.settings["authorEmail"] = value;
			}
		}

		public string AuthorNickname
		{
			get
			{
				return this.settings["authorNickname"];
			}
			set
			{
				this.settings["authorNickname"] = value;
			}
		}

		public string AuthorUrl
		{
			get
			{
				return this.settings["authorUrl"];
			}
			set
			{
				this.settings["authorUrl"] = value;
			}
		}

		/// <summary>
		/// A disabled drop is left out when its blog publishes.
		/// </summary>
		public bool PublishEnabled
		{
			get
			{
				return this.settings["enabled"] == "" || MiscUtil.CBln(this.settings["enabled"]);
			}
			set
			{
				this.settings["enabled"] = value.ToString();
			}
		}

		public string LoginId
		{
			get
			{
				return this.settings["loginId"];
			}
			set
			{
				this.settings["loginId"] = value;
			}
		}

		/// <summary>
		/// The saved password, kept encoded in the drop's settings.
		/// </summary>
		public EncodedString Password
		{
			get
			{
				return new EncodedString(this.settings, "password");
			}
		}

		public DropScriptList Scripts
		{
			get
			{
				return new DropScriptList(this.SubNode("scripts"));
			}
		}

		public DropTemplateList Templates
		{
			get
			{
				return new DropTemplateList(this.SubNode("templates"));
			}
		}

		/// <summary>
		/// What this kind of drop can do: ImportRecentPosts, ImportAllPosts, ImportTemplates,
		/// CustomTemplates, CustomScripts, Synchronize, PostArticle.
		/// </summary>
		public SupportListCollection SupportList
		{
			get
			{
				return new SupportListCollection(this.SupportedFeatures);
			}
		}

		protected virtual string[] SupportedFeatures
		{
			get
			{
				return new string[0];
			}
		}

		public virtual bool UsesConfigUI
		{
			get
			{
				return false;
			}
		}

		public virtual string[] SupportedScriptLanguages
		{
			get
			{
				return new string[] {"JScript"};
			}
		}

		public virtual string[] SupportedTemplateLanguages
		{
			get
			{
				return new string[] {"PowerBlogTemplate"};
			}
		}

		/// <summary>
		/// The drop's icon: a blank placeholder.
		/// </summary>
		public virtual Icon Icon16
		{
			get
			{
				return Icon.FromHandle(new Bitmap(16, 16).GetHicon());
			}
		}
		#endregion
	}

	/// <summary>
	/// What a publish or a post achieved: posted, published, and what went wrong.
	/// </summary>
	public class PublishResult
	{
		public bool PostSuccess;
		public bool PublishSuccess;
		public string Details = "";
	}

	/// <summary>
	/// A setting kept encoded (base 64), read and written through DecodedValue.
	/// </summary>
	public class EncodedString
	{
		private SettingsCollection settings;
		private string name;

		internal EncodedString(SettingsCollection settings, string name)
		{
			this.settings = settings;
			this.name = name;
		}

		public string DecodedValue
		{
			get
			{
				return Encoding.UTF8.GetString(Convert.FromBase64String(this.settings[this.name]));
			}
			set
			{
				this.settings[this.name] = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
			}
		}
	}

	public class SupportListCollection
	{
		private string[] features;

		internal SupportListCollection(string[] features)
		{
			this.features = features;
		}

		public bool this[string feature]
		{
			get
			{
				return Array.IndexOf(this.features, feature) >= 0;
			}
		}
	}

	/// <summary>
	/// A drop asks for a login: the handler fills LoginId and Password, or sets Cancel.
	/// </summary>
	public class CredentialsRequestedEventArgs : EventArgs
	{
		private Drop drop;
		private string message;

		public bool Cancel = false;
		public string LoginId = "";
		public string Password = "";

		public CredentialsRequestedEventArgs(Drop drop, string message)
		{
			this.drop = drop;
			this.message = message;
			this.LoginId = drop.LoginId;
		}

		public Drop Drop
		{
			get
			{
				return this.drop;
			}
		}

		public string Message
		{
			get
			{
				return this.message;
			}
		}
	}

	public delegate void CredentialsRequestedEventHandler(object sender, CredentialsRequestedEventArgs e);
}
