/*
 * Runs the desktop weblog client as a set of static services. Start drives start-up: it either
 * builds the splash screen and main form or, on a quiet start, only drains the on-disk file queue,
 * and afterwards keeps the process alive until the publish queue has no unfinished items. Settings
 * live under a per-user registry key built by RegKey, and the sound, folder, seed and last-run
 * properties read and write it through GetRegSetting and SaveRegSetting. Sounds come from files,
 * the Windows media folder or embedded resources extracted beside the program, and winmm plays
 * them. Imported articles go into the primary blog and are queued for posting, and a terminating
 * unhandled exception yields a report the user may choose to send.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Diagnostics;
using System.Resources;
using System.IO;
using System.Text;
using System.Configuration;
using System.Windows.Forms;
using Galvirel;
using Galvirel.Applications;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Publishing;
using Galvirel.Applications.BlogObjects.Rss;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui;
using Microsoft.Win32;
using System.Xml;
using System.Runtime.InteropServices;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2 {
	
	public partial class App {

        /// <summary>
        /// Takes a file name and flag bits; the string overloads of PlaySound call it.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "sndPlaySoundA")]
        private static extern int sndPlaySoundA(string lpszSoundName, int uFlags);

        /// <summary>
        /// Plays a sound image held in memory; the byte-array overloads always set the memory flag
        /// for it.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "PlaySound")]
        internal static extern int PlaySound(byte[] pszSound, IntPtr hMod, int fdwSound);

        /// <summary>
        /// These ANSI calls fill the caller's buffer and return the length written, or the size
        /// needed when the buffer is too short; GetWinDir, GetWinSysDir and GetTempPath use that
        /// second case to retry.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetWindowsDirectoryA")]
        private static extern int GetWindowsDirectoryA(StringBuilder lpBuffer, int nSize);
        [DllImport("kernel32", EntryPoint = "GetSystemDirectoryA")]
        private static extern int GetSystemDirectoryA(StringBuilder lpBuffer, int nSize);
        [DllImport("kernel32", EntryPoint = "GetTempPathA")]
        private static extern int GetTempPathA(int nBufferLength, StringBuilder lpBuffer);

        /// <summary>
        /// PrevInstance uses this to bring running copies to the front.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern int SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Both anchor manifest-resource lookups; ClassType.Namespace is the prefix
        /// GetEmbeddedResource adds to bare resource names.
        /// </summary>
        internal static System.Reflection.Assembly Assembly { get { return ClassType.Assembly; } }
        internal static Type ClassType { get { return typeof(App); } }

		public const string ProjectShortName = "PowerBlog 2";
		public const string FullName = "PowerBlog Personal Client 2";
		public const string Subtitle = "Personal Client";
		public const string Slogan = "The Essential Weblog Publishing Client";
		public const string CompanyName = "Galvirel Information Systems";

		/// <summary>
		/// RegKey splits this on '/' and opens or creates one subkey per part under
		/// HKEY_CURRENT_USER\Software.
		/// </summary>
		public const string RegPath = "Galvirel Information Systems/PowerBlog/PersonalClient2";
		public const string AppKey = "XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX";
		public const string AppPackageName = "PowerBlog.PersonalClient.2";
        // Sounds //
            public const string DEFSND_BEGINPUBLISH = "";
            /// <summary>
            /// Paths starting with "Resources/" are played from disk when present, or else written
            /// out from the embedded resource of the same name by PlaySoundResource; the
            /// registry-backed sound properties fall back to these.
            /// </summary>
            public const string DEFSND_BLOGPUBLISHSUCCESS = "Resources/Sounds/Success.wav";
            public const string DEFSND_BLOGPUBLISHSEMISUCCESS = "Resources/Sounds/BackgroundDing.wav";
            public const string DEFSND_BLOGPUBLISHFAIL = "Resources/Sounds/Fail.wav";

            public const string DEFSND_ARTICLEPUBLISHSUCCESS = "Resources/Sounds/Success.wav";
            public const string DEFSND_ARTICLEPUBLISHSEMISUCCESS = "Resources/Sounds/BackgroundDing.wav";
            public const string DEFSND_ARTICLEPUBLISHFAIL = "Resources/Sounds/Fail.wav";
            
            public const string DEFSND_IMPORTSUCCESS = "Resources/Sounds/SomethingNew.wav";
            public const string DEFSND_STARTUP = "Resources/Sounds/thunder.wav";
        // </Sounds> //
        public static FontFamily[] SystemFonts;

        /// <summary>
        /// PlayEventSound maps each value to a registry-backed sound path. Startup is the only
        /// event that can still play on a first run when sounds are turned off.
        /// </summary>
        public enum SoundEvent {
            BlogPublishSuccess,
            BlogPublishSemiSuccess,
            BlogPublishFail,
            ArticlePublishSuccess,
            ArticlePublishSemiSuccess,
            ArticlePublishFail,
            ImportComplete,
            Startup
        }

        public static HelpClass Help = new HelpClass();

        /// <summary>
        /// Created at load. PublishQueue_RequestExit sets it to null to end Start's wait loop, and
        /// AddAndPublishToPrimaryBlog makes a new one if it finds it null.
        /// </summary>
        public static IPublishQueue PublishQueue = new PublishQueue();
        internal static int NewArticleCount = 0;
		public static bool DebugMode = false;
		/// <summary>
		/// Set only while Start runs the main form; Log, PrimaryBlog, OpenNewsgroup and the crash
		/// handler check it to choose their path.
		/// </summary>
		internal static MainForm fMainForm = null;
		private static SplashScreen fSplash = null;
		/// <summary>
		/// Cache PrimaryBlog uses when no main form exists; once non-null it is reused for the rest
		/// of the run.
		/// </summary>
		private static Blog primaryBlog = null;
        private static ArticleEditorCollection EditorWin = null;
        private static ViewConfig viewsettings = new ViewConfig();

        public Hashtable BlogDelegates = new Hashtable();
        public Hashtable ArticleDelegates = new Hashtable();

        /// <summary>
        /// Must be set before Start runs, because SilentStart reads its Length with no null check.
        /// </summary>
        public static string[] StartupArgs;

		/// <summary>
		/// The start-up that follows the checks of Main.
		/// </summary>
		private static void Start() {
			// The loading form only appears on a first, non-silent run, and it is closed once the
			// splash screen takes over.
			LoadingForm loadingForm = new LoadingForm();
			if (UserConfig.FirstRun && !SilentStart) {
				loadingForm.Show();
			}
            bool registered = true;
			if (!registered) {
				try {
					Registration.CheckRegistration(true);
				} catch (Registration.UnregisteredException e) {
					if (MessageBox.Show(e.Message + " Click OK to register.", "Unregistered", MessageBoxButtons.OKCancel, MessageBoxIcon.Stop) == System.Windows.Forms.DialogResult.OK) {
						OpenExternalBrowser("http://www.blogclient.example/App/PersonalClient/v2/UpgradeFree/");
						return;
					} else {
						MessageBox.Show("PowerBlog will continue normally, but publishing will be disabled.", "Publishing Disabled", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
			// Only the date part survives storage; see LastRun.
			LastRun = DateTime.Now;
            // Globals.AppUserPath takes UserDir as resolved at this point. The environment config
            // read further down can still change sUserDir, but only later reads of UserDir see
            // that change.
            Globals.AppUserPath = Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.App.UserDir;
			// Saving the start-up folder makes AppDir return it on every later read, in this run
			// and the next.
			SaveRegSetting("Settings", "AppPath", Application.StartupPath);
            Util.UserSeed = Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.App.GetUserSeed();
			App myapp = new App();
			string typename = myapp.GetType().FullName;
			myapp = null;
			// From here on, exceptions that no code catches reach AppUnhandledException.
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(AppUnhandledException);
			// A quiet start (-q or /q) skips all UI and only processes the file queue.
			if (!SilentStart) {
				if (loadingForm.Visible) {
					loadingForm.Close();
				}
				fSplash = new SplashScreen();
				fSplash.ShowingAbout = false;
				fSplash.Show();
				fSplash.Refresh();
				if (UserConfig.PlayStartupSound || UserConfig.FirstRun) {
					PlayEventSound(SoundEvent.Startup);
				}
				// The embedded config is read as an XmlDocument. A path element named User
				// overrides the user folder and other names are skipped. A debug element whose
				// text is exactly "true" turns DebugMode on.
				XmlDocument envsettings = (XmlDocument)App.GetEmbeddedResource("Resources/Debug/environment.config");
				XmlNodeList pNodes = envsettings.SelectNodes("/config/paths/path");
				if (pNodes != null)
				{
					for (int i = 0; i < pNodes.Count; i++)
					{
						switch (pNodes[i].Attributes["name"].Value)
						{
							case "User":
								sUserDir = pNodes[i].InnerText;
								break;
							default:
								continue;
						}
					}
				}
				if (envsettings.SelectSingleNode("/config/debug") != null)
				{ DebugMode = (envsettings.SelectSingleNode("/config/debug").InnerText == "true"); }
				// Application.Run blocks until the main form closes. Meanwhile LoadStatusUpdate
				// feeds progress to the splash, and fMainForm_OnLoad closes it when the form
				// loads.
				try {
					fMainForm = new MainForm();
					fMainForm.LoadStatusUpdate += fSplash.UpdateLoadStatus;
					RegistryKey key = RegKey;
					fMainForm.Load += fMainForm_OnLoad;
					Application.Run(fMainForm);
				} catch (Exception ex) {
					UnhandledExceptionEventArgs e = new UnhandledExceptionEventArgs(ex, true);
					AppUnhandledException(fMainForm, e);
				}
				// Cleared so that Log and PrimaryBlog stop using the closed form while the queue
				// wait below runs.
				fMainForm = null;
			} else {
				CheckFileQueue();
			}
			// AllowUnload and the exit event let posts still in progress finish after the main
			// form is gone; with no unfinished items Start goes straight on.
			if (PublishQueue != null) {
				PublishQueue.AllowUnload = true;
				if (PublishQueue.UnfinishedCount > 0) {
					PublishQueue.RequestExit += PublishQueue_RequestExit;
					PublishQueue.RaiseRequestExitOnZeroCount = true;
					PublishQueue queue = (PublishQueue)PublishQueue;
					queue.Show();
					queue.Focus();
					// Blocks by pumping messages until PublishQueue_RequestExit sets PublishQueue
					// to null, which happens once the queue's unfinished count falls to zero.
					// Without the DoEvents call the queue window would never process work and the
					// loop would never end. The window is then closed here, on its own thread.
					while (PublishQueue != null) {
						System.Windows.Forms.Application.DoEvents();
						System.Threading.Thread.Sleep(5);
					}
					queue.Close();
				}
			}
            // Cleared only at the very end of Start, so first-run behaviour covers the whole of
            // this run.
            UserConfig.FirstRun = false;
        }

		/// <summary>
		/// Returns a per-user number kept in the registry. The default "9999" means none is stored
		/// yet, so a value from 0 to 126 is drawn and saved, and later runs return that same value.
		/// Example: nothing stored gives 9999, Next yields 57, "57" is saved and 57 is returned. A
		/// stored value that doesn't parse leaves seed at 40, which is returned and not saved.
		/// </summary>
		private static int GetUserSeed() {
			int seed = 40;
			string s = GetRegSetting("Settings", "Seed", "9999");
			try {
				seed = int.Parse(s);
			} catch {
			}
			if (seed == 9999) {
				seed = MiscUtil.Random.Next(127);
				App.SaveRegSetting("Settings", "Seed", seed.ToString());
			}
			return seed;
		}

		/// <summary>
		/// Start wires this to the main form's Load event before Application.Run, so the splash
		/// stays up until the form is ready.
		/// </summary>
		private static void fMainForm_OnLoad(object sender, System.EventArgs e) {
			fSplash.Close();
		}

		/// <summary>
		/// Processes files left in the queue folder under AppDir, each an item to import and
		/// publish. Returns true whenever the folder held any file at the start, even if none was
		/// imported; returns false when the folder is missing or empty.
		/// </summary>
		public static bool CheckFileQueue() {
			string queue = AppDir + "\\PowerBlogQueue";
			XmlDocument doc;
			if (Directory.Exists(queue)) {
				string[] files = Directory.GetFiles(queue);
				bool success = files.Length > 0;
				foreach (string fileQueueItem in files) {
					bool remove = false;
					// The path is kept as found; only the extension is compared without case.
					string filePath = fileQueueItem;
						// Only the extension is matched, without case; files with any other
						// extension stay where they are.
						switch (MiscUtil.GetFileExtension(filePath, true).ToLower()) {
							// An RSS item becomes a Blog built against the primary blog. If
							// anything throws, or there is no primary blog, remove stays false and
							// the file is kept for a later pass.
							case "rssitem":
								doc = new XmlDocument();
								try {
									doc.Load(filePath);
									RssDocument rssdoc = new RssDocument(doc);
									Blog blog = rssdoc.ToBlog(PrimaryBlog);
									remove = AddAndPublishToPrimaryBlog(blog);
								} catch {
								}
								break;
							// A .ba file holds one article element at its root. The second load
							// replaces the document with that article wrapped in blog/articles so
							// the Blog constructor accepts it. Errors here are not caught and
							// leave CheckFileQueue.
							case "ba":
								doc = new XmlDocument();
								doc.Load(filePath);
								doc.LoadXml("<blog><articles>" + doc.SelectSingleNode("/article").OuterXml + "</articles></blog>");
								Blog article = new Blog(doc);
								remove = AddAndPublishToPrimaryBlog(article);
								break;
						}
					// Only items the primary blog accepted are deleted; if the delete fails, that
					// is ignored and the file is processed again on the next pass.
					if (remove) {
						try {
							File.Delete(filePath);
						} catch {
						}
					}
				}
				// The folder itself is removed only once nothing is left in it; a failed removal
				// is ignored.
				if (Directory.GetFiles(queue).Length == 0) {
					try {
						Directory.Delete(queue);
					} catch {
					}
				}
				return success;
			}
			return false;
		}

        /// <summary>
        /// Wraps one article in an array so it takes the same import-and-queue path.
        /// </summary>
        public static bool AddAndPublishToPrimaryBlog(Article article) {
			Article[] arts = new Article[1];
			arts[0] = article;
			return AddAndPublishToPrimaryBlog(arts);
		}

		/// <summary>
		/// Each article is imported into the primary blog, replacing any with the same Id. The
		/// blog's own copy, fetched back by Id, is queued together with its Post method, found by
		/// reflection. Returns false only when there is no primary blog; otherwise it returns true
		/// without waiting for any post.
		/// </summary>
		public static bool AddAndPublishToPrimaryBlog(Article[] articles) {
			if (PrimaryBlog == null)
				return false;
			foreach (Article article in articles) {
				Blog b = Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.App.PrimaryBlog;
				b.ImportArticles(true, Blog.ImportDuplicateIdOption.ReplaceOriginal, article.ArticleNode);
				Article a = b.Articles[article.Id];
				// The queue is null after RequestExit has ended Start's wait, so a fresh one is
				// made here.
				if (PublishQueue == null) {
					PublishQueue = new PublishQueue();
				}
                PublishQueue.AddQueueItem(a.GetType().GetMethod("Post"), true, a, QueueItemClass.Article, QueueItemAction.Post, a.Id, true);
			}
			return true;
		}

		/// <summary>
		/// Sends every article of the given blog through the array overload.
		/// </summary>
		public static bool AddAndPublishToPrimaryBlog(Blog blog) {
			return AddAndPublishToPrimaryBlog(blog.Articles.ToArray());
		}

		/// <summary>
		/// True when any start-up argument, trimmed and lower-cased, equals -q or /q; for example "
		/// /Q " counts. The arguments are scanned again on every read.
		/// </summary>
		public static bool SilentStart {
			get {
				for (int c = 0; c < StartupArgs.Length; c++) {
					string arg = (string)StartupArgs.GetValue(c);
					if (arg.ToLower().Trim() == "-q" || arg.ToLower().Trim() == "/q") {
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Raised on the queue's worker thread, so the window is left to Start to close.
		/// </summary>
		private static void PublishQueue_RequestExit(object sender, EventArgs e) {
			PublishQueue = null;
		}

		/// <summary>
		/// Replaces the {$App.Version$} token with the product version, then lets the shell open
		/// the URL. A Win32Exception is shown only for one error code and is otherwise dropped; any
		/// other exception is shown.
		/// </summary>
		public static void OpenExternalBrowser(string URL) {
			URL = URL.Replace("{$App.Version$}", Application.ProductVersion);
			try {
				System.Diagnostics.Process.Start(URL);
			} catch (System.ComponentModel.Win32Exception ex) {
				if (ex.ErrorCode == -2147467259) {
					MessageBox.Show(ex.Message);
				}
			} catch (Exception ex) {
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Opens the start page set in UserConfig.
		/// </summary>
		public static void OpenExternalBrowser() {
			OpenExternalBrowser(UserConfig.StartupUrl);
		}

		/// <summary>
		/// The overloads default to the DETAILED level and Normal severity.
		/// </summary>
		public static void Log(string Text) {
			Log(Text, PersonalClient2.Util.LogLevel.DETAILED);
		}

		public static void Log(string Text, PersonalClient2.Util.LogLevel Level) {
			Log(Text, Level, PersonalClient2.Util.LogEventSeverity.Normal);
		}

		/// <summary>
		/// Messages reach only the main form's log; when there is no main form they are dropped.
		/// </summary>
		public static void Log(string Text, PersonalClient2.Util.LogLevel Level, PersonalClient2.Util.LogEventSeverity Severity) {
			if (fMainForm != null) {
				fMainForm.Log(Text, Level, Severity);
				switch (Severity) {
					case PersonalClient2.Util.LogEventSeverity.Error:
						Text = "Error: " + Text;
						break;
					case PersonalClient2.Util.LogEventSeverity.MajorError:
						Text = "Major Error: " + Text;
						break;
					case PersonalClient2.Util.LogEventSeverity.Critical:
						Text = "CRITICAL ERROR: " + Text;
						break;
				}
			}
		}

		public static void Beep() {
			Microsoft.VisualBasic.Interaction.Beep();
		}

		/// <summary>
		/// Each read walks HKEY_CURRENT_USER\Software and the parts of RegPath, creating any
		/// missing key, and returns the deepest key opened for writing. A new handle is made on
		/// every access.
		/// </summary>
		internal static RegistryKey RegKey {
			get {
				RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software");
				foreach (string path in RegPath.Split(new char[] {'/' })) {
					reg = reg.CreateSubKey(path);
				}
				return reg;
			}
		}

		/// <summary>
		/// OpenSubKey is tried first so that reading a setting never creates its section. A missing
		/// section or value returns Default, and a stored value comes back through ToString.
		/// </summary>
		public static string GetRegSetting(string Section, string KeyValue, string Default) {
			if (RegKey.OpenSubKey(Section) == null) {
				return Default;
			}
			object value = RegKey.CreateSubKey(Section).GetValue(KeyValue);
			if (value == null) {
				return Default;
			}
			return value.ToString();
		}

		/// <summary>
		/// Creates the section if needed and stores the value as a string.
		/// </summary>
		public static void SaveRegSetting(string Section, string ValueName, string NewValue) {
			RegistryKey skey = RegKey.CreateSubKey(Section);
			skey.SetValue(ValueName, NewValue);
		}

		/// <summary>
		/// Made on first read. The setter can replace or clear it, and a null is replaced again on
		/// the next read.
		/// </summary>
		public static ArticleEditorCollection EditorWindows {
			get {
				if (EditorWin == null) {
					EditorWin = new ArticleEditorCollection();
				}
				return EditorWin;
			}
			set {
				EditorWin = value;
			}
		}

		private static UserConfig userConfig;
		/// <summary>
		/// Created on first use and shared for the rest of the run.
		/// </summary>
		public static UserConfig UserConfig {
			get {
				if (userConfig == null) {
					userConfig = new UserConfig();
				}
				return userConfig;
			}
		}

		public static ViewConfig UserViewSettings {
			get {
				return viewsettings;
			}
		}

        /// <summary>
        /// Plays nothing when sounds are off, except the startup sound on a first run. Each event
        /// maps to its registry-backed path; an event with no case leaves the path empty, and
        /// PlaySoundResource then does nothing.
        /// </summary>
        public static void PlayEventSound(SoundEvent context) {
            if (!UserConfig.PlaySounds && !(UserConfig.FirstRun && context == SoundEvent.Startup)) {
                return;
            }
            string se = "";
            switch (context) {
                case SoundEvent.Startup:
                    se = StartupSound;
                    break;
                case SoundEvent.BlogPublishSuccess:
                    se = BlogPublishSuccessSound;
                    break;
                case SoundEvent.BlogPublishSemiSuccess:
                    se = BlogPublishSemiSuccessSound;
                    break;
                case SoundEvent.BlogPublishFail:
                    se = BlogPublishFailSound;
                    break;
                case SoundEvent.ArticlePublishSuccess:
                    se = ArticlePublishSuccessSound;
                    break;
                case SoundEvent.ArticlePublishSemiSuccess:
                    se = ArticlePublishSemiSuccessSound;
                    break;
                case SoundEvent.ImportComplete:
                    se = ImportSuccessSound;
                    break;
                case SoundEvent.ArticlePublishFail:
                    se = ArticlePublishFailSound;
                    break;
            }
            PlaySoundResource(se);
        }
        /// <summary>
        /// An existing file path plays at once. A missing path beginning with "Resources/" is first
        /// written once from the embedded resource to the same relative place under AppDir, so
        /// "Resources/Sounds/Fail.wav" goes to AppDir\Resources\Sounds\Fail.wav. The relative name
        /// is then passed to the string PlaySound, which looks under the startup folder. Any other
        /// missing path plays nothing.
        /// </summary>
        internal static void PlaySoundResource(string se) {
            if (se != "") {
                if (File.Exists(se)) {
                    App.PlaySound(se, false, true);
                } else if (se.IndexOf("Resources/") == 0) {
                    string tmpPath = AppDir + @"\" + se.Replace("/", @"\");
                    if (!Directory.Exists(MiscUtil.GetFileDir(tmpPath))) {
                        MiscUtil.CreatePath(MiscUtil.GetFileDir(tmpPath));
                    }
                    if (!File.Exists(tmpPath)) {
                        // A missing resource ends the call quietly, and an empty one writes no
                        // file.
                        Stream tmpStream = (Stream)GetEmbeddedResource(se);
                        if (tmpStream == null) {
                            return;
                        }
                        BinaryReader br = new BinaryReader(tmpStream);
                        byte[] tmpBytes;
                        tmpBytes = br.ReadBytes((int)br.BaseStream.Length);
                        if (tmpBytes != null && tmpBytes.Length > 0) {
                            FileStream f = File.Create(tmpPath);
                            f.Write(tmpBytes, 0, tmpBytes.Length);
                            f.Close();
                        }
                    }
                    App.PlaySound(se, false, true);
                }
            }
        }

        /// <summary>
        /// Plays the bytes asynchronously, ignoring errors as asked, with every other option off.
        /// </summary>
        internal static int PlaySound(byte[] audio, bool bSynchronous, bool bIgnoreErrors) {
            return PlaySound(audio, bSynchronous, bIgnoreErrors, false, false, false);
        }
        internal static int PlaySound(byte[] audio, 
            bool bSynchronous, 
            bool bIgnoreErrors, 
            bool bNoDefault, 
            bool bLoop, 
            bool bNoStop) {
            // Starts from the winmm memory bit (4), because the bytes are the sound itself.
            // Asynchronous adds 1, no-default 2, loop 8 and no-stop 16. Example: asynchronous and
            // looping gives 4 + 1 + 8 = 13.
            int uFlags = 4;
            if (!bSynchronous) {
                uFlags = uFlags + 1;
            }
            if (bNoDefault) {
                uFlags = uFlags + 2;
            }
            if (bLoop) {
                uFlags = uFlags + 8;
            }
            if (bNoStop) {
                uFlags = uFlags + 16;
            }
            // When bIgnoreErrors is set, a thrown exception becomes a return of 0; otherwise it is
            // thrown again.
            try {
                return App.PlaySound(audio, IntPtr.Zero, uFlags);
            } catch (Exception ex) {
                if (!bIgnoreErrors) {
                    throw ex;
                } else {
                    return 0;
                }
            }
        }

        internal static int PlaySound(string sSoundFile, bool bSynchronous, bool bIgnoreErrors) {
            return PlaySound(sSoundFile, bSynchronous, bIgnoreErrors, false, false, false);
        }
        /// <summary>
        /// A name that isn't an existing file is looked for in order: under the startup folder, in
        /// the media folder beside the system folder, and there again with .wav added. If none
        /// exists and errors are ignored, the name goes on unchanged.
        /// </summary>
        internal static int PlaySound(string sSoundFile, 
            bool bSynchronous, 
            bool bIgnoreErrors, 
            bool bNoDefault, 
            bool bLoop, 
            bool bNoStop) {
            string sMedia;
            if (!File.Exists(sSoundFile)) {
                // The system folder's parent, with a trailing backslash added so that names can be
                // appended.
                sMedia = Directory.GetParent(GetWinSysDir()).FullName;
                if (sMedia.Substring(sMedia.Length - 1, 1) != @"\") {
                    sMedia = sMedia + @"\";
                }
                if (File.Exists(Application.StartupPath + @"\" + sSoundFile)) {
                    sSoundFile = Application.StartupPath + @"\" + sSoundFile;
                } else if (File.Exists(sMedia + @"media\" + sSoundFile)) {
                    sSoundFile = sMedia + @"media\" + sSoundFile;
                } else if (File.Exists(sMedia + @"media\" + sSoundFile + ".wav")) {
                    sSoundFile = sMedia + @"media\" + sSoundFile + ".wav";
                } else if (!bIgnoreErrors) {
                    throw new FileNotFoundException("Sound file doesn't exist.");
                }
            }
            // The same bits as the byte overload but without the memory bit, because sndPlaySoundA
            // receives a file name; asynchronous alone gives 1.
            long uFlags = 0;
            if (!bSynchronous) {
                uFlags = 1;
            }
            if (bNoDefault) {
                uFlags = uFlags + 2;
            }
            if (bLoop) {
                uFlags = uFlags + 8;
            }
            if (bNoStop) {
                uFlags = uFlags + 16;
            }
            try {
                return sndPlaySoundA(sSoundFile, (int)uFlags);
            } catch (Exception ex) {
                if (!bIgnoreErrors) {
                    throw ex;
                } else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Lists embedded .wav names in the relative form PlaySoundResource accepts. Example:
        /// "&lt;namespace&gt;.Resources.Sounds.Fail.wav" is cut at "Resources" and becomes
        /// "Resources/Sounds/Fail/wav", which turns into "Resources/Sounds/Fail.wav".
        /// </summary>
        public static string[] ResourceSoundPaths {
            get {
                string[] resources = Assembly.GetManifestResourceNames();
                ArrayList match = new ArrayList();
                foreach (string resource in resources) {
                    if (resource.ToLower().EndsWith(".wav")) {
                        match.Add(resource.Substring(resource.IndexOf("Resources")).Replace(".", "/").Replace("/wav", ".wav"));
                    }
                }
                return (string[])match.ToArray(typeof(string));
            }
        }

        /// <summary>
        /// Each sound property reads its value from the Sounds registry section, falling back to
        /// the matching default, and a write stores the new path there.
        /// </summary>
        public static string StartupSound {
            get { return GetRegSetting("Sounds", "Startup", DEFSND_STARTUP); }
            set { SaveRegSetting("Sounds", "Startup", value); }
        }
        /// <summary>
        /// Defaults to empty, which PlaySoundResource treats as no sound.
        /// </summary>
        public static string BeginPublishSound {
            get { return GetRegSetting("Sounds", "BeginPublish", ""); }
            set { SaveRegSetting("Sounds", "BeginPublish", value); }
        }
        public static string ArticlePublishSuccessSound {
            get { return GetRegSetting("Sounds", "ArticlePublishSuccess", DEFSND_ARTICLEPUBLISHSUCCESS); }
            set { SaveRegSetting("Sounds", "ArticlePublishSuccess", value); }
        }
        public static string ArticlePublishSemiSuccessSound {
            get { return GetRegSetting("Sounds", "ArticlePublishSemiSuccess", DEFSND_ARTICLEPUBLISHSEMISUCCESS); }
            set { SaveRegSetting("Sounds", "ArticlePublishSemiSuccess", value); }
        }
        public static string ArticlePublishFailSound {
            get { return GetRegSetting("Sounds", "ArticlePublishFail", DEFSND_ARTICLEPUBLISHFAIL); }
            set { SaveRegSetting("Sounds", "ArticlePublishFail", value); }
        }
        public static string BlogPublishSuccessSound {
            get { return GetRegSetting("Sounds", "BlogPublishSuccess", DEFSND_BLOGPUBLISHSUCCESS); }
            set { SaveRegSetting("Sounds", "BlogPublishSuccess", value); }
        }
        public static string BlogPublishSemiSuccessSound {
            get { return GetRegSetting("Sounds", "BlogPublishSemiSuccess", DEFSND_BLOGPUBLISHSEMISUCCESS); }
            set { SaveRegSetting("Sounds", "BlogPublishSemiSuccess", value); }
        }
        public static string BlogPublishFailSound {
            get { return GetRegSetting("Sounds", "BlogPublishFail", DEFSND_BLOGPUBLISHFAIL); }
            set { SaveRegSetting("Sounds", "BlogPublishFail", value); }
        }
        public static string ImportSuccessSound {
            get { return GetRegSetting("Sounds", "ImportSuccess", DEFSND_IMPORTSUCCESS); }
            set { SaveRegSetting("Sounds", "ImportSuccess", value); }
        }

        /// <summary>
        /// Stays empty until UserDir resolves it or Start's environment config sets it.
        /// </summary>
        private static string sUserDir = "";
        /// <summary>
        /// Resolved once and cached. When the registry holds no saved path, or holds the same path
        /// the framework gives, the parent of Application.UserAppDataPath is used, saved for later
        /// runs, and the version-level folder is deleted. Any other saved path is used as it is.
        /// </summary>
        public static string UserDir {
            get {
                if (sUserDir == "") {
                    string savedDir = GetRegSetting("Settings", "UserAppDataPath", Application.UserAppDataPath);
                    string newdir = "";
                    if (savedDir == Application.UserAppDataPath) {
                        newdir = Directory.GetParent(savedDir).FullName;
                        SaveRegSetting("Settings", "UserAppDataPath", newdir);
                        Directory.Delete(savedDir);
                        sUserDir = newdir;
                    } else {
                        sUserDir = savedDir;
                    }
                }
                return sUserDir;
            }
        }
        /// <summary>
        /// Prefers the AppPath value that Start saves. Without it, the executable path is returned
        /// if it names a folder, or else cut at its last backslash, so C:\Apps\Client\app.exe gives
        /// C:\Apps\Client.
        /// </summary>
        public static string AppDir {
            get {
                string dir = GetRegSetting("Settings", "AppPath", "");
                if (dir != "") {
                    return dir;
                }
                if (Directory.Exists(Application.ExecutablePath)) {
                    return Application.ExecutablePath;
                } else {
                    return Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf(@"\"));
                }
            }
        }

        /// <summary>
        /// Fills a 255-character buffer with spaces and calls the API. If the returned length
        /// exceeds the trimmed text, the buffer was too short, so the call is retried with that
        /// size plus one. The result is cut to the returned length; 0 means failure and gives an
        /// empty string.
        /// </summary>
        internal static string GetWinDir() {
            StringBuilder sPath;
            int nSize;
            sPath = new StringBuilder(255);
            for (int i = 0; i < sPath.Capacity; i++) {
                sPath.Append(" ");
            }
            nSize = GetWindowsDirectoryA(sPath, 255);
            if (nSize > sPath.ToString().Trim().Length) {
                sPath = new StringBuilder(nSize + 1);
                for (int i = 0; i < sPath.Capacity; i++) {
                    sPath.Append(" ");
                }
                nSize = GetWindowsDirectoryA(sPath, nSize + 1);
            }
            if (nSize > 0) {
                return sPath.ToString().Substring(0, nSize);
            } else {
                return "";
            }
        }
        /// <summary>
        /// Same buffer-and-retry steps as GetWinDir, for the system folder; PlaySound uses its
        /// parent to find the media folder.
        /// </summary>
        internal static string GetWinSysDir() {
            StringBuilder sPath;
            int nSize;
            sPath = new StringBuilder(255);
            for (int i = 0; i < sPath.Capacity; i++) {
                sPath.Append(" ");
            }
            nSize = GetSystemDirectoryA(sPath, 255);
            if (nSize > sPath.ToString().Trim().Length) {
                sPath = new StringBuilder(nSize + 1);
                for (int i = 0; i < sPath.Capacity; i++) {
                    sPath.Append(" ");
                }
                nSize = GetSystemDirectoryA(sPath, nSize + 1);
            }
            if (nSize > 0) {
                return sPath.ToString().Substring(0, nSize);
            } else {
                return "";
            }
        }
        /// <summary>
        /// Same buffer-and-retry steps for the temp folder; note that GetTempPathA takes the length
        /// first.
        /// </summary>
        internal static string GetTempPath() {
            StringBuilder sPath;
            int nSize;
            sPath = new StringBuilder(255);
            for (int i = 0; i < sPath.Capacity; i++) {
                sPath.Append(" ");
            }
            nSize = GetTempPathA(255, sPath);
            if (nSize > sPath.ToString().Trim().Length) {
                sPath = new StringBuilder(nSize + 1);
                for (int i = 0; i < sPath.Capacity; i++) {
                    sPath.Append(" ");
                }
                nSize = GetTempPathA(nSize + 1, sPath);
            }
            if (nSize > 0) {
                return sPath.ToString().Substring(0, nSize);
            } else {
                return "";
            }
        }

        private static Hashtable resourceTypeTable = null;
        /// <summary>
        /// Turns slashes and backslashes into dots and adds the class namespace unless the name
        /// already starts with it. The result depends on the last extension: text for txt and
        /// htm(l), an XmlDocument for xml, a ConfigXmlDocument for config, an Icon, a Bitmap for
        /// image types, otherwise the raw stream, or null when no resource has that name. Example:
        /// "Resources/Sounds/Fail.wav" becomes "&lt;namespace&gt;.Resources.Sounds.Fail.wav" and
        /// comes back as a stream.
        /// </summary>
        public static object GetEmbeddedResource(string resName) {
            if (resourceTypeTable == null) {
                Hashtable tt = new Hashtable(34, 0.5F);
                tt.Add("txt", 0);
                tt.Add("htm", 1);
                tt.Add("html", 2);
                tt.Add("xml", 3);
                tt.Add("config", 4);
                tt.Add("ico", 5);
                tt.Add("bmp", 6);
                tt.Add("gif", 7);
                tt.Add("jpg", 8);
                tt.Add("jpeg", 9);
                tt.Add("exif", 10);
                tt.Add("wmf", 11);
                tt.Add("emf", 12);
                tt.Add("png", 13);
                tt.Add("tif", 14);
                tt.Add("tiff", 15);
                resourceTypeTable = tt;
            }
            resName = resName.Replace("/", ".").Replace(@"\", ".");
            if (resName.IndexOf(ClassType.Namespace) != 0) {
                resName = ClassType.Namespace + "." + resName;
            }
            Stream tmpStream = Assembly.GetManifestResourceStream(resName);
            if (tmpStream != null) {
                string ext = resName.Substring(resName.LastIndexOf(".") + 1);
                StreamReader r;
                switch (ext.ToLower()) {
                    case "txt":
                    case "htm":
                    case "html":
                        r = new StreamReader(tmpStream);
                        return r.ReadToEnd();
                    case "xml":
                        r = new StreamReader(tmpStream);
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(r.ReadToEnd());
                        return doc;
                    case "config":
                        r = new StreamReader(tmpStream);
                        System.Configuration.ConfigXmlDocument cdoc = new System.Configuration.ConfigXmlDocument();
                        cdoc.LoadXml(r.ReadToEnd());
                        return cdoc;
                    case "ico":
                        return new Icon(tmpStream);
                    case "bmp":
                    case "gif":
                    case "jpg":
                    case "jpeg":
                    case "exif":
                    case "wmf":
                    case "emf":
                    case "png":
                    case "tif":
                    case "tiff":
                        return new Bitmap(tmpStream);
                    default:
                        return tmpStream;
                }
            }
            return null;
        }

		public static void ShowErrorMessage(Exception ex) {
			MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Handles the domain's unhandled-exception event and the errors Start catches from the
		/// message loop. The report text is built first, and a non-terminating event ends there.
		/// Otherwise a sound plays synchronously, and if the user agrees, the report is posted as
		/// form fields to a web mail service, with the outcome shown in a message box.
		/// </summary>
		private static void AppUnhandledException(object sender, System.UnhandledExceptionEventArgs e) {
			if (fSplash != null) {
				try {
					if (fSplash.Visible) {
						fSplash.Close();
					}
				} catch {
				}
			}
			string AppData;
			StringBuilder sb = new StringBuilder();
			sb.Append(Application.ProductName + " " + Application.ProductVersion + "\r\n\r\n");
			Exception ex = e.ExceptionObject as Exception;
			if (ex != null) {
				sb.Append(ex.ToString());
				// The main form's log is appended for context; a failure while reading it is
				// ignored.
				if (fMainForm != null) {
					try {
						sb.Append("\r\n\r\n");
						sb.Append(fMainForm.txtLog.Text);
					} catch {
					}
				}
			} else {
				// Thrown objects that are not Exception are described by their type and ToString.
				sb.Append(string.Format("Non-CLS-Compliant exception: Type={0}, String={1}", e.ExceptionObject.GetType(), e.ExceptionObject.ToString()));
			}
			AppData = sb.ToString();
			if (!(e.IsTerminating)) {
				return;
			}
			try {
				App.PlaySound("Resources/Sounds/fartoh.wav", true, true);
			} catch {
			}
			string message = string.Format("{0} has encountered a problem and needs to close. We are sorry for the inconvenience.\n\nPlease tell {1} about this problem.\nWe have created an error report that you can send to help us improve {0}. We will treat this report as confidential and anonymous.\n\nWould you like to send the report?", Application.ProductName, Application.CompanyName);
			if (MessageBox.Show(message, Application.ProductName + " Error", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes) {
				try {
					System.Net.WebClient wc = new System.Net.WebClient();
					System.Collections.Specialized.NameValueCollection coll = new System.Collections.Specialized.NameValueCollection();
					coll.Add("To", "support@blogclient.example");
					coll.Add("From", "user@blogclient.example");
					coll.Add("Subject", "PowerBlog Error");
					coll.Add("Body", AppData);
					coll.Add("AppKey", "YOUR_APP_KEY");
					wc.UploadValues("http://services.blogclient.example/webmailer.aspx", "POST", coll);
					MessageBox.Show("Sent. Thank you.", "PowerBlog Error Report", MessageBoxButtons.OK, MessageBoxIcon.Information);
				} catch (Exception mailEx) {
					MessageBox.Show("Couldn't send error report. " + mailEx.ToString());
				}
			}
		}

		public static string FileUrlEncode(string filePath) {
			return PersonalClient2.Util.FileUrlEncode(filePath);
		}

		public static string FileUrlDecode(string url) {
			return PersonalClient2.Util.FileUrlDecode(url);
		}

		public static bool CBln(object value) {
			return MiscUtil.CBln(value);
		}

		private static bool bAutoSaveBlogs = CBln(App.GetRegSetting("Settings", "AutoSaveBlogs", "True"));
		/// <summary>
		/// Reads and writes UserConfig.AutoSaveBlogs, the same setting PrimaryBlog gives to the
		/// blog it loads.
		/// </summary>
		public static bool AutoSaveBlogs {
			get {
				return UserConfig.AutoSaveBlogs;
			}
			set {
				UserConfig.AutoSaveBlogs = value;
			}
		}

		/// <summary>
		/// OK opens the URL externally. Cancel opens it in the main form's own reader, and nothing
		/// happens when there is no main form.
		/// </summary>
		public static void OpenNewsgroup(string url) {
			if (MessageBox.Show("If you have a newsreader on your system, clicking OK will open the URL. Otherwise, clicking Cancel will open a simple read-only NNTP newsgroup reader within PowerBlog.", "Open External Newsreader?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK) {
				OpenExternalBrowser(url);
			} else {
				if (fMainForm != null) {
					fMainForm.OpenNntpBlog(url, true, true);
				}
			}
		}

		/// <summary>
		/// Counts processes with this process's name, so more than one means another copy is
		/// running. With activate, each of them, this one included, is brought to the foreground in
		/// turn.
		/// </summary>
		private static bool PrevInstance(bool activate) {
			Process[] instances = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
			if (instances.Length > 1) {
				if (activate) {
					foreach (Process prevInstance in instances) {
						SetForegroundWindow(prevInstance.MainWindowHandle);
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Without the main form, the first call builds a collection from the DefaultBlogs list,
		/// and the primary blog it finds is kept, saving itself as the main form's blogs do, for
		/// the rest of the run. Entries starting with "file:" are decoded to paths first. A source
		/// shorter than 5 characters makes Substring throw, and that error is logged.
		/// </summary>
		public static Blog PrimaryBlog {
			get {
				// With a main form, its loaded collection decides, and the cache is not touched.
				if (fMainForm != null) {
					return fMainForm.LoadedBlogs.PrimaryBlog;
				} else if (primaryBlog != null) {
					return primaryBlog;
				} else {
					BlogCollection loadedBlogs = new BlogCollection();
					int c;
					foreach (string sourceDef in UserConfig.DefaultBlogs) {
						string source = sourceDef;
						try {
							Blog newBlog = null;
							if (source.Substring(0, 5) == "file:") {
								source = FileUrlDecode(source);
							}
							if (File.Exists(source)) {
								Blog sourceBlog = null;
								// A source already loaded is not added twice, and a path that
								// isn't an existing file is skipped.
								for (c = 0; c <= loadedBlogs.Count - 1; c++) {
									if (loadedBlogs[c].SourceFile == source) {
										sourceBlog = (Blog)loadedBlogs[c];
										break;
									}
								}
								if (sourceBlog == null) {
									newBlog = new Blog(source);
								}
							}
							if (newBlog != null)
								loadedBlogs.Add(newBlog);
						} catch (Exception ex) {
							Log(ex.Message + " : " + source, PersonalClient2.Util.LogLevel.DETAILED, PersonalClient2.Util.LogEventSeverity.MajorError);
						}
					}
					// The blog whose Id equals the configured primary id becomes primary. With no
					// match, the collection's own PrimaryBlog is taken as it stands.
					string PrimaryBlogId = UserConfig.PrimaryDefaultBlog;
					foreach (Blog b in loadedBlogs) {
						if (b.Id == PrimaryBlogId) {
							loadedBlogs.PrimaryBlog = b;
							break;
						}
					}
					// A null result is not cached, so the next read loads the list again.
					primaryBlog = loadedBlogs.PrimaryBlog;
					if (primaryBlog != null) {
						primaryBlog.AutoSave = UserConfig.AutoSaveBlogs;
					}
					return primaryBlog;
				}
			}
		}

		/// <summary>
		/// Stored under LRUnit on the application key as short date text passed through
		/// MiscUtil.ASCIIEncode, so the time of day is lost. A missing or unreadable value reads as
		/// the current time.
		/// </summary>
		internal static DateTime LastRun {
			get {
				try {
					string lrc = RegKey.GetValue("LRUnit").ToString();
					lrc = MiscUtil.ASCIIDecode(lrc, 1);
					return DateTime.Parse(lrc);
				} catch {
					return DateTime.Now;
				}
			}
			set {
				string lrc = MiscUtil.ASCIIEncode(value.ToShortDateString(), 1);
				RegKey.SetValue("LRUnit", lrc);
			}
		}

	}
}
