/*
 * Checks that resources embedded in the program's assembly load: the main form's 32-pixel image
 * list and its icon, a menu image of the template editor, a sound, and the editor's list of syntax
 * modes registered with the highlighting manager. Each name is Ns plus a resource path and must
 * match the manifest name exactly.
 */
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Galvirel.Controls.CodeEditor.Document;
using Xunit;

public class ResourcesTests
{
	/// <summary>
	/// The assembly is found through Blog, one of the program's types.
	/// </summary>
	private static readonly Assembly Program = typeof(Galvirel.Applications.BlogObjects.Blog).Assembly;
	private const string Ns = "Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.";

	[Fact]
	public void TheFormsImageListsAndIconsReadBackThroughTheResourceManager()
	{
		ResourceManager resources = new ResourceManager(Ns + "Gui.MainForm", Program);
		ImageList images = new ImageList();
		images.ImageSize = new Size(32, 32);
		images.ImageStream = (ImageListStreamer)resources.GetObject("Images32.ImageStream");
		// Index 68 is read next, so the list must hold more than 68 images.
		Assert.True(images.Images.Count > 68);
		Assert.Equal(new Size(32, 32), images.Images[68].Size);
		Assert.Equal(new Size(32, 32), ((Icon)resources.GetObject("$this.Icon")).Size);
		Assert.NotNull(new ResourceManager(Ns + "Gui.TemplateEditor", Program).GetObject("mnuHelpDiscussion.Image") as Bitmap);
		Assert.NotNull(Program.GetManifestResourceStream(Ns + "Resources.Sounds.Success.wav"));
	}

	[Fact]
	public void TheEditorsSyntaxModesComeFromTheEmbeddedList()
	{
		ResourceSyntaxModeProvider provider = new ResourceSyntaxModeProvider();
		provider.LoadCallingSyntaxModes(Ns + "Resources.SyntaxModes.xml", Program);
		HighlightingManager.Manager.AddSyntaxModeFileProvider(provider);
		Assert.Equal("PowerBlogTemplate", HighlightingStrategyFactory.CreateHighlightingStrategy("PowerBlogTemplate").Name);
		// A name with no registered mode falls back to the Default strategy and does not fail.
		Assert.Equal("Default", HighlightingStrategyFactory.CreateHighlightingStrategy("COBOL").Name);
		// A resource name that is not in the assembly throws FileNotFoundException.
		Assert.Throws<System.IO.FileNotFoundException>(() => new ResourceSyntaxModeProvider().LoadCallingSyntaxModes(Ns + "Resources.Missing.xml", Program));
	}
}
