/*
 * Opens the article editor on its own message loop, for a new article of a blog saved to a
 * temporary file. It checks that every public EditorMenu…_Click method of the editor is bound to a
 * menu command. It then writes a title and body, saves, and reads the file back. Field reads a
 * private instance field and is also used by the other test classes.
 */
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.Magic.Menus;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui;
using Xunit;

public class EditorTests
{
	internal static object Field(object o, string name)
	{
		// GetField gives null for an unknown name, so the GetValue call then throws.
		return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	/// <summary>The names of the methods bound to the commands of a menu bar.</summary>
	internal static ArrayList BoundHandlers(MenuControl menu)
	{
		ArrayList bound = new ArrayList();
		// Walks the menu tree breadth-first by appending each command's children to the list being
		// iterated.
		ArrayList commands = new ArrayList(menu.MenuCommands);
		for (int i = 0; i < commands.Count; i++)
		{
			MenuCommand cmd = (MenuCommand)commands[i];
			commands.AddRange(cmd.MenuCommands);
			// Click is read as the event's backing field. A command with no handler holds null and
			// adds no names.
			System.Delegate click = (System.Delegate)typeof(MenuCommand).GetField("Click", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cmd);
			foreach (System.Delegate d in click == null ? new System.Delegate[0] : click.GetInvocationList())
			{
				bound.Add(d.Method.Name);
			}
		}
		return bound;
	}

	[Fact]
	public void ANewArticleWrittenInTheEditorIsSavedWithItsBlog()
	{
		// The fonts the main window lists when it loads.
		Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.App.SystemFonts = System.Drawing.FontFamily.Families;
		string file = BlogTests.TempFile(".blog");
		Blog blog = new Blog();
		// The drop's settings tab is shown by one script and stored by the other.
		Galvirel.Applications.BlogObjects.Publishing.Drop drop = blog.CreateDrop("FileFtpDrop");
		drop.Scripts.Create("ShowArticleUI").Value = "document.body.innerHTML = '<b>' + Article.Title + '</b>';";
		drop.Scripts.Create("SaveArticleUI").Value = "Article.Category = 'from the drop';";
		blog.SaveAs(file);
		Article art = blog.CreateArticle();
		ArticleEditor editor = null;
		ArrayList unbound = new ArrayList();
		bool saved = false;
		StartTests.RunWithWatcher(() =>
		{
			// The editor runs on the watcher's thread through Application.Run. The second delegate
			// returns false until the editor is visible, and true once the job is done.
			editor = new ArticleEditor(art, new BlogCollection(new Blog[] {blog}));
			Application.Run(editor);
		}, open =>
		{
			if (editor == null || !editor.Visible)
			{
				return false;
			}
			ArrayList bound = BoundHandlers((MenuControl)Field(editor, "EditorMenu"));
			foreach (MethodInfo m in typeof(ArticleEditor).GetMethods())
			{
				if (m.Name.StartsWith("EditorMenu") && m.Name.EndsWith("_Click") && !bound.Contains(m.Name))
				{
					unbound.Add(m.Name);
				}
			}
			// Paste in HTML mode with no text on the clipboard pastes nothing.
			editor.TextMode = true;
			Clipboard.SetImage(new System.Drawing.Bitmap(4, 4));
			editor.EditorMenuEditPaste_Click(null, null);
			editor.TextMode = false;
			((TextBox)Field(editor, "txtTitle")).Text = "Hello World";
			((Galvirel.DHTMLTextBox.DHTMLTextBox)Field(editor, "Editor")).Html = "<p>Hi</p>";
			// The reloaded article is found as hello_world, the id this title gives. Its category
			// comes from the drop's SaveArticleUI script.
			saved = editor.Save();
			editor.Close();
			return true;
		});
		Assert.Empty(unbound);
		Assert.True(saved);
		Article back = new Blog(file).Articles["hello_world"];
		Assert.Equal("Hello World", back.Title);
		Assert.Equal("<p>Hi</p>", back.Body);
		Assert.Equal("from the drop", back.Category);
		Assert.True(back.LockId);
	}
}
