/*
 * Drives three editing controls directly, with no main window. It checks the HTML box's formatting
 * of a selection with undo and redo, the code editor's insertion at the caret with undo and redo,
 * and a settings browser whose drop script both renders the article and writes back to it.
 */
using System.Windows.Forms;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.Publishing.WinForms;
using Galvirel.Controls.CodeEditor;
using Xunit;

public class ControlsTests
{
	[Fact]
	public void TheHtmlBoxFormatsExactlyTheSelectionAndUndoesIt()
	{
		Galvirel.DHTMLTextBox.DHTMLTextBox editor = new Galvirel.DHTMLTextBox.DHTMLTextBox();
		editor.Reset("<p>Hello world</p>");
		TextBox box = (TextBox)editor.Controls[0];
		// The inner text box holds the markup. "<p>Hello " is 9 characters, so selecting 5 from
		// index 9 covers exactly "world".
		box.Select(9, 5);
		editor.Selection.Bold = !editor.Selection.Bold;
		Assert.Equal("<p>Hello <STRONG>world</STRONG></p>", editor.Html);
		Assert.True(editor.Selection.Bold);
		Assert.Equal("world", box.SelectedText);
		// The font size wraps the selection in FONT inside the STRONG. After this, Bold reads
		// false even though the STRONG tag still encloses the text.
		editor.Selection.FontSize = 5;
		Assert.Equal("<p>Hello <STRONG><FONT SIZE=\"5\">world</FONT></STRONG></p>", editor.Html);
		Assert.Equal(5, editor.Selection.FontSize);
		Assert.False(editor.Selection.Bold);
		// Text is the content without markup. The second Undo then returns to the original markup,
		// and Redo reapplies the bold.
		editor.Undo();
		editor.Selection.Bold = false;
		Assert.Equal("Hello world", editor.Text);
		editor.Undo();
		Assert.Equal("<p>Hello world</p>", editor.Html);
		editor.Redo();
		Assert.Equal("<p>Hello <STRONG>world</STRONG></p>", editor.Html);
	}

	[Fact]
	public void TheCodeEditorInsertsAtTheCaretAndUndoesEachStep()
	{
		TextEditorControl editor = new TextEditorControl();
		editor.Text = "var a;";
		((TextBox)editor.ActiveTextAreaControl).Select(4, 0);
		editor.SelectedText = "{$Blog.Name$}";
		Assert.Equal("var {$Blog.Name$}a;", editor.Text);
		Assert.True(editor.CanUndo);
		editor.Undo();
		Assert.Equal("var a;", editor.Text);
		Assert.True(editor.CanRedo);
		editor.Redo();
		Assert.Equal("var {$Blog.Name$}a;", editor.Text);
	}

	[Fact]
	public void ADropsSettingsScriptsDriveThePageAndTheArticle()
	{
		Blog blog = new Blog();
		Drop drop = blog.CreateDrop("FileFtpDrop");
		Article article = blog.CreateArticle("a");
		article.Title = "Hello";
		Script script = drop.Scripts.Create("ShowArticleUI");
		// When the category is empty the script shows the title in bold; otherwise it stores
		// "saved" into the category. This lets one script serve as both ShowScript and SaveScript.
		script.Value = "if (Article.Category == '') document.body.innerHTML = '<b>' + Article.Title + '</b>'; else Article.Category = 'saved';";
		CustomSettingsBrowser br = new CustomSettingsBrowser();
		br.InitialHtml = "<h5>No Settings Configured</h5>";
		br.Drop = drop;
		br.Blog = blog;
		br.Article = article;
		br.ShowScript = script;
		br.SaveScript = script;
		// By now the show script has run: the hosted browser's body holds the rendered title.
		Assert.Equal("<b>Hello</b>", ((mshtml.HTMLDocument)((AxSHDocVw.AxWebBrowser)br.Controls[0]).Document).body.innerHTML);
		// A non-empty category makes the same script take its save branch when it is run through
		// ExecScript.
		article.Category = "x";
		br.ExecScript(br.SaveScript);
		Assert.Equal("saved", article.Category);
	}
}
