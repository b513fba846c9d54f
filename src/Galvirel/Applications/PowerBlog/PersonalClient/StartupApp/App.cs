using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Galvirel.Applications.PowerBlog.PersonalClient.StartupApp
{
	public class App
	{
		[STAThread]
		static void Main(string[] args)
		{
			try
			{
				string path = System.Windows.Forms.Application.ExecutablePath;
				// Keeps everything up to and including the last directory separator, so the library
				// is looked for beside the running executable rather than in the current working
				// directory.
				path = path.Substring(0, path.LastIndexOf(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar;
				if ((File.Exists(path + "Galvirel.Applications.PowerBlog.PersonalClient2.dll")))
				{
					Assembly asm = Assembly.LoadFile(path + "Galvirel.Applications.PowerBlog.PersonalClient2.dll");
					Type appType = asm.GetType("Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.App");
					// Passing args wrapped in an object array hands the whole string array to Main
					// as its single parameter.
					appType.InvokeMember("Main", BindingFlags.InvokeMethod, null, null, new object[]{args});
				}
				else
					MessageBox.Show("File not found: " + path + "Galvirel.Applications.PowerBlog.PersonalClient2.dll");

			}
			catch(Exception e)
			{
				// Any failure while loading or starting, including exceptions thrown from the
				// client's own Main, ends here as a message box.
				MessageBox.Show(e.Message,
								"Error",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
			}
		}
	}
}
