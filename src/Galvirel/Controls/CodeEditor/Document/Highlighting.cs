/*
 * Keeps one process-wide table of syntax modes by name and hands them to editor documents.
 * ResourceSyntaxModeProvider reads mode names from an XML resource embedded in an assembly;
 * HighlightingManager.AddSyntaxModeFileProvider copies them into its shared table;
 * HighlightingStrategyFactory looks a name up there and falls back to a fresh "Default" mode when
 * it is absent. A mode carries only its name. Because DefaultDocument asks for "Default" when it
 * is constructed, providers must be added first for a loaded Default mode to reach new documents.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Galvirel.Controls.CodeEditor.Document
{
	/// <summary>
	/// A syntax mode: a language the editor knows, by name.
	/// </summary>
	public interface IHighlightingStrategy
	{
		string Name { get; }
	}

	public interface IDocument
	{
		IHighlightingStrategy HighlightingStrategy { get; set; }
		event EventHandler TextContentChanged;
	}

	internal class DefaultDocument : IDocument
	{
		/// <summary>
		/// Runs when the document is constructed, so a document made before any provider is added
		/// gets the fallback mode, not a loaded one.
		/// </summary>
		private IHighlightingStrategy strategy = HighlightingStrategyFactory.CreateHighlightingStrategy("Default");

		public event EventHandler TextContentChanged;

		public IHighlightingStrategy HighlightingStrategy
		{
			get
			{
				return this.strategy;
			}
			set
			{
				this.strategy = value;
			}
		}

		internal void OnTextContentChanged(object sender)
		{
			// With no subscribers nothing is raised; otherwise handlers get the given sender and
			// EventArgs.Empty.
			if (this.TextContentChanged != null)
			{
				this.TextContentChanged(sender, EventArgs.Empty);
			}
		}
	}

	internal class SyntaxMode : IHighlightingStrategy
	{
		private string name;

		public SyntaxMode(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}
	}

	/// <summary>
	/// The syntax modes the program has loaded, by name.
	/// </summary>
	public class HighlightingManager
	{
		/// <summary>
		/// Created once when the class is first used; every caller shares this instance through
		/// Manager.
		/// </summary>
		private static HighlightingManager manager = new HighlightingManager();
		private Hashtable modes = new Hashtable();

		private HighlightingManager()
		{
		}

		public static HighlightingManager Manager
		{
			get
			{
				return manager;
			}
		}

		public void AddSyntaxModeFileProvider(ResourceSyntaxModeProvider provider)
		{
			foreach (SyntaxMode mode in provider.Modes)
			{
				// Indexer assignment, not Add, so a mode whose name is already present replaces
				// the earlier one instead of throwing.
				this.modes[mode.Name] = mode;
			}
		}

		internal IHighlightingStrategy this[string name]
		{
			get
			{
				// Hashtable gives null for an unknown name, which the factory turns into the
				// Default mode.
				return (IHighlightingStrategy)this.modes[name];
			}
		}
	}

	public class HighlightingStrategyFactory
	{
		private HighlightingStrategyFactory()
		{
		}

		/// <summary>
		/// The loaded mode of that name; the plain "Default" mode when none is loaded.
		/// </summary>
		public static IHighlightingStrategy CreateHighlightingStrategy(string name)
		{
			IHighlightingStrategy mode = HighlightingManager.Manager[name];
			// Each miss builds a new SyntaxMode, so two fallbacks are distinct objects with the
			// same name.
			return mode != null ? mode : new SyntaxMode("Default");
		}
	}

	/// <summary>
	/// Reads the syntax modes listed in an embedded SyntaxModes.xml
	/// (&lt;SyntaxModes&gt;&lt;Mode name="..."/&gt;...).
	/// </summary>
	public class ResourceSyntaxModeProvider
	{
		private ArrayList modes = new ArrayList();

		public ResourceSyntaxModeProvider()
		{
		}

		internal ArrayList Modes
		{
			get
			{
				return this.modes;
			}
		}

		public void LoadCallingSyntaxModes(string resourceName, Assembly assembly)
		{
			// GetManifestResourceStream returns null when the assembly holds no resource of that
			// name, hence the explicit check.
			Stream stream = assembly.GetManifestResourceStream(resourceName);
			if (stream == null)
			{
				throw new FileNotFoundException("The syntax modes resource is missing.", resourceName);
			}
			XmlDocument doc = new XmlDocument();
			// The using block disposes the stream once loaded, also when Load throws on malformed
			// XML.
			using (stream)
			{
				doc.Load(stream);
			}
			// Only Mode elements directly under a root SyntaxModes element are read; each call
			// appends, so loading twice lists the modes twice.
			foreach (XmlElement mode in doc.SelectNodes("/SyntaxModes/Mode"))
			{
				this.modes.Add(new SyntaxMode(mode.GetAttribute("name")));
			}
		}
	}
}
