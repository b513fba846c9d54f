/*
 * Process entry point that runs in a single-threaded apartment and passes its arguments unchanged
 * to another App.Main.
 */
namespace Galvirel.Applications.PowerBlog.PersonalClient2.StartupApp
{
	public class App
	{		
		
		[System.STAThread]
		static void Main(string[] args)
		{
			Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.App.Main(args);
		}
		
	}
}
