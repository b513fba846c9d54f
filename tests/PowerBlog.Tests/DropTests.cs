/*
 * Drives the main window's drop jobs end to end. It covers creating a script and a template, and
 * the script and template editors with removal, import from another blog and saving on close. It
 * also covers adding, renaming, describing, disabling, exporting, removing and importing a whole
 * drop. Each test builds blog files on disk, runs its job through MainWindowTests.InMainWindow and
 * queues MainWindowTests.Answer before the call that shows a dialog. Afterwards it reloads the
 * saved blog file to check what was stored. Private fields of the forms are reached through
 * EditorTests.Field.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.Magic.Menus;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Controls;
using Xunit;

/// <summary>
/// The jobs of a blog's drops in the main window: the drops themselves, their templates and
/// scripts.
/// </summary>
public class DropTests
{
	/// <summary>Selects the drop in the main window's tree, as a click on it does.</summary>
	private static void SelectDrop(MainForm main, Drop drop)
	{
		// Menu handlers are called with null arguments and act on the drop whose node is selected
		// here.
		BlogTreeView tree = (BlogTreeView)EditorTests.Field(main, "BlogTree");
		tree.SelectedNode = tree.FindDropNode(drop);
	}

	private static MenuCommand DropMenu(MainForm main, string sub, string item)
	{
		// Menu keys are captions with their ampersands, as in "&Drop".
		return ((MenuControl)EditorTests.Field(main, "MainMenu")).MenuCommands["&Drop"].MenuCommands[sub].MenuCommands[item];
	}

	internal static T Open<T>() where T : Form
	{
		// Returns the first open form of that type, or null when none is open.
		foreach (Form f in Application.OpenForms)
		{
			if (f is T)
			{
				return (T)f;
			}
		}
		return null;
	}

	[Fact]
	public void ANewScriptOfAFileDropIsSavedWithTheBlogAndRunsWhenItIsPublished()
	{
		// An empty extension makes this path the folder the file drop publishes to; first.html is
		// read from it afterwards.
		string folder = BlogTests.TempFile("");
		Blog saved = MainWindowTests.BlogFile(folder);
		// The template calls Greeting, a script the test only adds later through the menu. The
		// page can hold the greeting only if that script was saved with the drop and run at
		// publishing.
		saved.Drops[0].Templates["ArticlePage"].Value = "<p>{$eval(Greeting())$}</p>";
		saved.Save();
		MainWindowTests.InMainWindow(main =>
		{
			Blog blog = main.OpenBlog(saved.SourceFile);
			SelectDrop(main, blog.Drops[0]);
			Assert.True(DropMenu(main, "Scripts", "New Script...").Enabled);
			// The answer is queued before the menu handler runs, because the handler shows the
			// name box modally and does not return until it is closed.
			MainWindowTests.Answer(main, f => f is InputBox, f =>
			{
				((InputBox)f).Value = "Greeting";
				MainWindowTests.Click(f, "OK");
			});
			main.MainMenuDropScriptsNew_Script_Click(null, null);
			ScriptEditor editor = Open<ScriptEditor>();
			Assert.True(((Button)EditorTests.Field(editor, "cmdAddCustom")).Enabled);
			((Control)EditorTests.Field(editor, "Editor")).Text = "return 'Hello from ' + Blog.Name;";
			((Button)EditorTests.Field(editor, "cmdSave")).PerformClick();
			editor.Close();
			// Saving the blog writes the script that cmdSave stored in the drop. Publishing goes
			// through the queue, so the test pumps messages for two seconds before the window
			// closes.
			Assert.True(main.SaveBlog(blog));
			main.PublishBlog(blog, Drop.PublishMode.PublishAll);
			MainWindowTests.Wait(2000);
		});
		Assert.Equal("return 'Hello from ' + Blog.Name;", new Blog(saved.SourceFile).Drops[0].Scripts["Greeting"].Value);
		// "Jobs" is the name BlogFile gives every blog.
		Assert.Equal("<p>Hello from Jobs</p>", File.ReadAllText(Path.Combine(folder, "first.html")));
	}

	/// <summary>
	/// A blog whose file drop holds, beside its own items, one to remove, one whose text comes
	/// from a file, and one the source blog also holds; and the source blog, with that item and
	/// two new ones.
	/// </summary>
	private static Blog DropItems(bool templates, out string source)
	{
		// Both blogs get three items: Shared is in both, Fresh and Other are only in the source,
		// and Gone and Linked are only in the saved blog. Values read "imported <id>" in the
		// source and "old <id>" in the saved blog. Only Linked gets a source file, and its text
		// "from a file" is what the editor is expected to show and keep for it.
		Blog from = MainWindowTests.BlogFile(BlogTests.TempFile(""));
		Blog saved = MainWindowTests.BlogFile(BlogTests.TempFile(""));
		string linked = BlogTests.TempFile(".txt");
		File.WriteAllText(linked, "from a file");
		foreach (Blog b in new Blog[] {from, saved})
		{
			Drop d = b.Drops[0];
			DropItem[] items = templates
				? new DropItem[] {d.Templates.Create("Shared"), d.Templates.Create(b == from ? "Fresh" : "Gone"), d.Templates.Create(b == from ? "Other" : "Linked")}
				: new DropItem[] {d.Scripts.Create("Shared"), d.Scripts.Create(b == from ? "Fresh" : "Gone"), d.Scripts.Create(b == from ? "Other" : "Linked")};
			foreach (DropItem item in items)
			{
				item.Value = b == from ? "imported " + item.Id : "old " + item.Id;
			}
			// In the source the third item is Other, whose empty source file leaves its value as
			// its own text.
			items[2].SourceFile = b == from ? "" : linked;
			b.Save();
		}
		source = from.SourceFile;
		return saved;
	}

	/// <summary>
	/// Opens the drop's editor from the Drop menu, removes Gone, imports the source blog's items,
	/// shows the linked item and then the shared one, edits Fresh and closes the editor with Yes;
	/// then the saved blog holds each change.
	/// </summary>
	private static void EveryChangeInTheEditorIsSaved(bool templates, Func<MainForm, Form> open, Action<Form, System.Xml.XmlNode> import, Action<Form> remove)
	{
		string source;
		Blog saved = DropItems(templates, out source);
		MainWindowTests.InMainWindow(main =>
		{
			Blog blog = main.OpenBlog(saved.SourceFile);
			SelectDrop(main, blog.Drops[0]);
			Form editor = open(main);
			ListBox list = (ListBox)EditorTests.Field(editor, "ItemList");
			// Gone is selected first so that the remove action applies to it.
			list.SelectedItem = "Gone";
			remove(editor);
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.Load(source);
			import(editor, doc.SelectSingleNode("/blog"));
			// Linked and Shared are only shown; Fresh is selected last so the text set next goes
			// to it.
			list.SelectedItem = "Linked";
			list.SelectedItem = "Shared";
			list.SelectedItem = "Fresh";
			((Control)EditorTests.Field(editor, "Editor")).Text = "edited Fresh";
			// The "Save changes?" prompt comes from Close, so its Yes answer is queued first.
			MainWindowTests.Answer(main, f => f.Text == "Save changes?", f => MainWindowTests.Click(f, "Yes"));
			editor.Close();
			Assert.True(main.SaveBlog(blog));
		});
		// The blog is reloaded from its file, so only what was written to disk counts.
		Drop d = new Blog(saved.SourceFile).Drops[0];
		string values = "";
		for (int i = 0; i < (templates ? d.Templates.Count : d.Scripts.Count); i++)
		{
			DropItem item = templates ? (DropItem)d.Templates[i] : d.Scripts[i];
			values += item.Id + "=" + item.Value + "|";
		}
		// The drop's own items come first, so only the end of the list is fixed. It must be Shared
		// with the imported value, Linked with its file's text, the edited Fresh, then Other
		// appended by the import.
		Assert.EndsWith("Shared=imported Shared|Linked=from a file|Fresh=edited Fresh|Other=imported Other|", values);
		Assert.DoesNotContain("Gone", values);
	}

	[Fact]
	public void TheScriptEditorImportsABlogsScriptsAndSavesEveryChangeOnClose()
	{
		EveryChangeInTheEditorIsSaved(false, main =>
		{
			main.MainMenuDropScriptsScript_Editor_Click(null, null);
			ScriptEditor editor = Open<ScriptEditor>();
			// Paste with no text on the clipboard pastes nothing.
			Clipboard.SetImage(new System.Drawing.Bitmap(4, 4));
			// The editor's private paste handler is invoked by reflection while the clipboard
			// holds only an image.
			typeof(ScriptEditor).GetMethod("mnuEditPaste_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] {null, EventArgs.Empty});
			return editor;
		}, (editor, blog) => ((ScriptEditor)editor).SetScriptsFromBlogNode(blog), editor => ((ScriptEditor)editor).RemoveSelected());
	}

	[Fact]
	public void TheTemplateEditorImportsABlogsTemplatesAndSavesEveryChangeOnClose()
	{
		EveryChangeInTheEditorIsSaved(true, main =>
		{
			main.MainMenuDropTemplatesTemplate_Editor_Click(null, null);
			TemplateEditor editor = Open<TemplateEditor>();
			// With no template chosen, Preview does nothing.
			((ListBox)EditorTests.Field(editor, "ItemList")).SelectedIndex = -1;
			((Button)EditorTests.Field(editor, "cmdPreview")).PerformClick();
			return editor;
		}, (editor, blog) => ((TemplateEditor)editor).SetTemplatesFromBlogNode(blog), editor => ((TemplateEditor)editor).RemoveSelected());
	}

	/// <summary>The node of that text under the drop's node in the main window's tree.</summary>
	private static TreeNode DropChild(MainForm main, Drop drop, string text)
	{
		// Searches breadth-first: each node's children are appended to the list while the loop
		// runs over it, so nodes at any depth are reached. Returns null when no node has that
		// text.
		System.Collections.ArrayList nodes = new System.Collections.ArrayList(((BlogTreeView)EditorTests.Field(main, "BlogTree")).FindDropNode(drop).Nodes);
		for (int i = 0; i < nodes.Count; i++)
		{
			TreeNode node = (TreeNode)nodes[i];
			if (node.Text == text)
			{
				return node;
			}
			nodes.AddRange(node.Nodes);
		}
		return null;
	}

	[Fact]
	public void ANewTemplateIsPreviewedSavedWithTheBlogAndDeleted()
	{
		Blog saved = MainWindowTests.BlogFile(BlogTests.TempFile(""), "Alpha", "Beta");
		string shown = null;
		MainWindowTests.InMainWindow(main =>
		{
			Blog blog = main.OpenBlog(saved.SourceFile);
			SelectDrop(main, blog.Drops[0]);
			MainWindowTests.Answer(main, f => f is InputBox, f =>
			{
				((InputBox)f).Value = "Teaser";
				MainWindowTests.Click(f, "OK");
			});
			main.MainMenuDropTemplatesNew_Template_Click(null, null);
			TemplateEditor editor = Open<TemplateEditor>();
			((Control)EditorTests.Field(editor, "Editor")).Text = "<BlogArticles><b>{$Article.Title$}</b></BlogArticles>";
			MainWindowTests.Answer(main, f => f is TemplatePreview, f =>
			{
				// The preview's HTML is read while the dialog is still open and checked only after
				// the main window closes.
				shown = ((mshtml.HTMLDocument)((AxSHDocVw.AxWebBrowser)EditorTests.Field(f, "OutputBrowser")).Document).body.innerHTML;
				f.Close();
			});
			((Button)EditorTests.Field(editor, "cmdPreview")).PerformClick();
			((Button)EditorTests.Field(editor, "cmdSave")).PerformClick();
			editor.Close();
			Assert.True(main.SaveBlog(blog));
			Assert.Equal("<BlogArticles><b>{$Article.Title$}</b></BlogArticles>", new Blog(saved.SourceFile).Drops[0].Templates["Teaser"].Value);
			((BlogTreeView)EditorTests.Field(main, "BlogTree")).SelectedNode = DropChild(main, blog.Drops[0], "Teaser");
			// The delete confirmation is queued before the handler, which acts on the selected
			// Teaser node.
			MainWindowTests.Answer(main, f => f.Text == "Delete?", f => MainWindowTests.Click(f, "OK"));
			main.MainMenuDropTemplatesDelete_Template_Click(null, null);
			Assert.Null(blog.Drops[0].Templates["Teaser"]);
		});
		Assert.Contains("<b>Alpha</b>", shown);
		Assert.Contains("<b>Beta</b>", shown);
	}

	/// <summary>Answers the drop type selector with the File/FTP drop, and that drop's description and settings.</summary>
	internal static void AnswerNewFileDrop(MainForm main, string name, string folder)
	{
		// The three answers are queued in the order the dialogs appear: the type list, the
		// description, then the settings form, whose title carries the drop's name.
		MainWindowTests.Answer(main, f => f is AddDropDialog, f =>
		{
			CheckedListBox types = (CheckedListBox)MainWindowTests.Find(f, "DropTypes");
			types.SetItemChecked(types.FindString("File / FTP"), true);
			MainWindowTests.Click(f, "OK");
		});
		MainWindowTests.Answer(main, f => f.Text == "Drop Description", f =>
		{
			MainWindowTests.Find(f, "txtName").Text = name;
			MainWindowTests.Click(f, "OK");
		});
		MainWindowTests.Answer(main, f => f.Text == "Drop settings: " + name, f =>
		{
			// The text boxes in the settings form's first child are collected in order, and the
			// third is the destination folder, as the later check of Settings["destination"]
			// shows.
			System.Collections.ArrayList boxes = new System.Collections.ArrayList();
			foreach (Control c in f.Controls[0].Controls)
			{
				if (c is TextBox)
				{
					boxes.Add(c);
				}
			}
			((TextBox)boxes[2]).Text = folder;
			MainWindowTests.Click(f, "OK");
		});
	}

	[Fact]
	public void ADropIsAddedRenamedDescribedDisabledRemovedAndImported()
	{
		Blog saved = MainWindowTests.BlogFile(BlogTests.TempFile(""));
		string dropFile = BlogTests.TempFile(".drop");
		MainWindowTests.InMainWindow(main =>
		{
			Blog blog = main.OpenBlog(saved.SourceFile);
			AnswerNewFileDrop(main, "Mirror", "/tmp/mirror");
			// Every dialog answered above opens from this one call, and the new drop becomes the
			// blog's second.
			main.ShowNewDropDialog(blog);
			Drop added = blog.Drops[1];
			Assert.Equal("Mirror|/tmp/mirror", added.Name + "|" + added.Settings["destination"]);
			SelectDrop(main, added);
			MainWindowTests.Answer(main, f => f.Text == "Rename Drop", f =>
			{
				((InputBox)f).Value = "Copy";
				MainWindowTests.Click(f, "OK");
			});
			main.MainMenuDropRename_Click(null, null);
			MainWindowTests.Answer(main, f => f.Text == "Drop Description", f =>
			{
				MainWindowTests.Find(f, "txtDescription").Text = "A second site";
				MainWindowTests.Click(f, "OK");
			});
			main.MainMenuDropDescription_Click(null, null);
			Assert.Equal("Copy|A second site", added.Name + "|" + added.Description);
			// Disable toggles. The first call disables the drop and the menu then offers Enable;
			// the second call enables it again.
			main.MainMenuDropDisable_Click(null, null);
			Assert.False(added.PublishEnabled);
			Assert.NotNull(((MenuControl)EditorTests.Field(main, "MainMenu")).MenuCommands["&Drop"].MenuCommands["Enable"]);
			main.MainMenuDropDisable_Click(null, null);
			Assert.True(added.PublishEnabled);
			// The drop is exported before it is removed, so that it can be imported back from the
			// file.
			Assert.True(main.ExportDrop(added, dropFile));
			MainWindowTests.Answer(main, f => f.Text == "Remove Drop?", f => MainWindowTests.Click(f, "OK"));
			main.MainMenuDropRemove_Drop_Click(null, null);
			Assert.Single(blog.Drops);
			MainWindowTests.Answer(main, f => f is Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui.Dialogs.DropImportMethodDialog, f =>
			{
				((RadioButton)MainWindowTests.Find(f, "rdoToBlog")).Checked = true;
				((ComboBox)MainWindowTests.Find(f, "cboBlogs")).SelectedIndex = ((System.Collections.IList)main.LoadedBlogs).IndexOf(blog);
				MainWindowTests.Click(f, "OK");
			});
			// The import dialog is told to add the drop to the blog at that blog's index in
			// LoadedBlogs. The drop comes back under its changed name, Copy.
			main.ShowImportDropDialog(dropFile);
			Assert.Equal("Copy", blog.Drops[1].Name);
		});
	}
}
