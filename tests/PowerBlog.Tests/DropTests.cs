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
	internal static object Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	/// <summary>Selects the drop in the main window's tree, as a click on it does.</summary>
	private static void SelectDrop(MainForm main, Drop drop)
	{
		BlogTreeView tree = (BlogTreeView)Field(main, "BlogTree");
		tree.SelectedNode = tree.FindDropNode(drop);
	}

	private static MenuCommand DropMenu(MainForm main, string sub, string item)
	{
		return ((MenuControl)Field(main, "MainMenu")).MenuCommands["&Drop"].MenuCommands[sub].MenuCommands[item];
	}

	private static T Open<T>() where T : Form
	{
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
		string folder = BlogTests.TempFile("");
		Blog saved = MainWindowTests.BlogFile(folder);
		saved.Drops[0].Templates["ArticlePage"].Value = "<p>{$eval(Greeting())$}</p>";
		saved.Save();
		MainWindowTests.InMainWindow(main =>
		{
			Blog blog = main.OpenBlog(saved.SourceFile);
			SelectDrop(main, blog.Drops[0]);
			Assert.True(DropMenu(main, "Scripts", "New Script...").Enabled);
			MainWindowTests.Answer(main, f => f is InputBox, f =>
			{
				((InputBox)f).Value = "Greeting";
				MainWindowTests.Click(f, "OK");
			});
			main.MainMenuDropScriptsNew_Script_Click(null, null);
			ScriptEditor editor = Open<ScriptEditor>();
			Assert.True(((Button)Field(editor, "cmdAddCustom")).Enabled);
			((Control)Field(editor, "Editor")).Text = "return 'Hello from ' + Blog.Name;";
			((Button)Field(editor, "cmdSave")).PerformClick();
			editor.Close();
			Assert.True(main.SaveBlog(blog));
			main.PublishBlog(blog, Drop.PublishMode.PublishAll);
			MainWindowTests.Wait(2000);
		});
		Assert.Equal("return 'Hello from ' + Blog.Name;", new Blog(saved.SourceFile).Drops[0].Scripts["Greeting"].Value);
		Assert.Equal("<p>Hello from Jobs</p>", File.ReadAllText(Path.Combine(folder, "first.html")));
	}
}
