/*
 * Runs the update check, a bug report and a crash report against a local Stubs.ServicesServer by
 * pointing WebRequest.DefaultWebProxy at it. WithServices writes a packages file that offers a
 * chosen version and starts the server on a free port. A finally block restores the proxy and
 * stops the server. Each test drives the real dialogs through the StartTests and MainWindowTests
 * helpers, answers them as they appear, and reads what the server wrote into its folder.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui;
using Xunit;

/// <summary>
/// The jobs that reach the program's web services: the update check, a bug report and a crash
/// report, each through the services' stand-in, set as the proxy as the user's http_proxy does.
/// </summary>
public class ServicesTests
{
	/// <summary>Runs the jobs with the stand-in as the proxy, offering that version of the program.</summary>
	private static void WithServices(string version, string folder, Action job)
	{
		string packages = BlogTests.TempFile(".txt");
		// Only the version field differs between tests, and it decides whether an update is
		// offered.
		File.WriteAllText(packages, "PowerBlog.PersonalClient.2 " + version + " http://download.example/pb.exe\n");
		int port = BlogTests.FreePort();
		Stubs.ServicesServer server = new Stubs.ServicesServer(port, packages, folder);
		server.Start();
		IWebProxy proxy = WebRequest.DefaultWebProxy;
		WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
		try
		{
			job();
		}
		finally
		{
			WebRequest.DefaultWebProxy = proxy;
			server.Stop();
		}
	}

	/// <summary>The text of the message box the start shows, if any, answered with No.</summary>
	private static string PromptAtStart()
	{
		string prompt = null;
		// Empty start arguments and a new queue give a plain start with nothing left over from
		// other tests.
		App.StartupArgs = new string[0];
		App.PublishQueue = new Galvirel.Applications.BlogObjects.Publishing.PublishQueue();
		StartTests.RunWithWatcher(StartTests.Start, open =>
		{
			foreach (Form f in open)
			{
				// If the update prompt is open on the visible main window, it is answered No
				// first. Only a pass that finds no prompt closes the window and releases its log
				// file.
				if (f is MainForm && f.Visible)
				{
					// The update prompt is the main window's own, shown while it loads.
					foreach (Form owned in f.OwnedForms)
					{
						if (owned.Text == "Update Available" && owned.Visible)
						{
							prompt = MainWindowTests.MessageText(owned);
							MainWindowTests.Click(owned, "No");
							return false;
						}
					}
					f.Close();
					MainWindowTests.ReleaseLogFile((MainForm)f);
					return true;
				}
			}
			return false;
		});
		return prompt;
	}

	[Fact]
	public void TheUpdateCheckAtStartOffersOnlyANewerVersion()
	{
		// current starts as "", not null, so the Null check shows that PromptAtStart found no
		// prompt.
		string newer = null, current = "";
		// AutoUpdate is on for both starts and is turned off in finally, so later starts skip the
		// check.
		UserConfig.AutoUpdate = true;
		try
		{
			WithServices("99.0.0.0", BlogTests.TempFile(""), () => newer = PromptAtStart());
			WithServices(Application.ProductVersion, BlogTests.TempFile(""), () => current = PromptAtStart());
		}
		finally
		{
			UserConfig.AutoUpdate = false;
		}
		Assert.Contains("CURRENT VERSION: 99.0.0.0", newer);
		Assert.Contains("INSTALLED VERSION: " + Application.ProductVersion, newer);
		Assert.Null(current);
	}

	[Fact]
	public void ABugReportIsSentFromTheHelpMenu()
	{
		string folder = BlogTests.TempFile("");
		bool sent = false;
		WithServices("1.0.0.0", folder, () => MainWindowTests.InMainWindow(main =>
		{
			// The answer is registered before ShowBugReport opens the dialog, so it fills in the
			// form and sends it when the dialog appears.
			MainWindowTests.Answer(main, f => f is BugReport, f =>
			{
				MainWindowTests.Find(f, "txtShort").Text = "The log is empty";
				MainWindowTests.Find(f, "txtEmail").Text = "me@example.org";
				MainWindowTests.Click(f, "Send");
			});
			sent = main.ShowBugReport();
		}));
		Assert.True(sent);
		// The first report the server stores is bug-1.txt in the folder given to WithServices.
		string report = File.ReadAllText(Path.Combine(folder, "bug-1.txt"));
		Assert.Contains("shortDesc: The log is empty", report);
		Assert.Contains("email: me@example.org", report);
	}

	[Fact]
	public void ACrashReportIsSentWhenTheUserAgrees()
	{
		string folder = BlogTests.TempFile("");
		string thanks = null;
		// AppUnhandledException is private and static, so it is invoked by reflection with a null
		// sender and the exception's event arguments.
		WithServices("1.0.0.0", folder, () => StartTests.RunWithWatcher(() =>
			typeof(App).GetMethod("AppUnhandledException", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] {null, new UnhandledExceptionEventArgs(new InvalidOperationException("Broken on purpose"), true)}), open =>
		{
			foreach (Form f in open)
			{
				// Yes on the error dialog sends the report. The error-report dialog then shows the
				// result, which is captured before the dialog is closed with OK.
				if (f.Text == Application.ProductName + " Error")
				{
					MainWindowTests.Click(f, "Yes");
				}
				else if (f.Text == "PowerBlog Error Report")
				{
					thanks = MainWindowTests.MessageText(f);
					MainWindowTests.Click(f, "OK");
				}
			}
			return false;
		}));
		Assert.Equal("Sent. Thank you.", thanks);
		// The crash report arrives as mail, stored as mail-1.txt, with the exception message in
		// its text.
		string mail = File.ReadAllText(Path.Combine(folder, "mail-1.txt"));
		Assert.Contains("Subject: PowerBlog Error", mail);
		Assert.Contains("Broken on purpose", mail);
	}
}
