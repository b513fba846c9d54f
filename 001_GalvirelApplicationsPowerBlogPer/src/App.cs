using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using Microsoft.VisualBasic;
using System.Configuration;
using System.Threading;
using System.Collections;
using System.Runtime;

using Microsoft.Win32;

using MagicLibrary;

using Galvirel;
using Galvirel.Applications.PowerBlog.BlogObjects;
using Galvirel.Applications.PowerBlog.BlogObjects.Rss;
using Galvirel.Applications.PowerBlog.BlogObjects.Collections;
using Galvirel.Applications.PowerBlog.BlogObjects.Publishing;
using Galvirel.Applications.PowerBlog.PersonalClient2;

namespace Galvirel.Applications.PowerBlog.PersonalClient2
{
    public class App
    {
        /* main app information and declarations */
        public const string ProjectShortName = "PowerBlog 2";
        public const string FullName = "PowerBlog Personal Client 2";
        public const string Subtitle = "Personal Client";
        public const string Slogan = "The Essential Weblog Publishing Client";
        public const string CompanyName = "Galvirel Information Systems";
        public const string AppKey = "XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX";
        public const string AppPackageName = "PowerBlog.PersonalClient.2";
        public static FontFamily[] SystemFonts;

        internal static int NewArticleCount = 0;

        public static bool DebugMode = false;
        
        public static string[] StartupArgs;

        internal static MainForm fMainForm = null;
        private static SplashScreen fSplash = null;        
        private static ArticleEditorCollection EditorWin = null;

        private static UserConfig userConfig;
        private static ViewConfig viewsettings = new ViewConfig();
        private static string sUserDir = "";
        /// <summary>
        /// This is a static initializer, so it reads the registry when the type initializes, before
        /// Main runs. It uses the same key path as RegKey.
        /// </summary>
        private static bool bAutoSaveBlogs = CBln(GetRegSetting("Settings", "AutoSaveBlogs", "True"));

        public Hashtable BlogDelegates = new Hashtable();
        public Hashtable ArticleDelegates = new Hashtable();

        /* sound effect enumeration */
        public enum SoundEvent
        {
            BlogPublishSuccess = 0,
            BlogPublishSemiSuccess,
            BlogPublishFail,
            ArticlePublishSuccess,
            ArticlePublishSemiSuccess,
            ArticlePublishFail,
            ImportComplete,
            Startup
        }

        /* windows apis */
        [System.Runtime.InteropServices.DllImport("winmm.dll")] 
        private static extern int sndPlaySoundA(string lpszSoundName, int uFlags);
        [System.Runtime.InteropServices.DllImport("winmm.dll")]
        internal static extern int PlaySound(byte[] pszSound, short hMod, long fdwSound);
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern int GetWindowsDirectoryA(System.Text.StringBuilder lpBuffer, int nSize);
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern int GetSystemDirectoryA(System.Text.StringBuilder lpBuffer, int nSize);
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern int GetTempPathA(int nBufferLength, System.Text.StringBuilder lpBuffer);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SetForegroundWindow(IntPtr hWnd);

        /* utility props */
        internal static System.Reflection.Assembly Assembly
        { get { return System.Reflection.Assembly.GetExecutingAssembly(); } }
        internal static Type ClassType { get { return typeof(App); } }

        /* core application start and management routines */
        [STAThread]
        public static void Main(string[] args)
        {
            StartupArgs = args;
            // The process count includes this process. Any other process with the same name makes
            // this copy exit after bringing every matching main window forward.
            if (PrevInstance(true)) { return; }

            DateTime expDate = DateTime.Parse("January 30, 2004");
            if (DateTime.Now > expDate)
            { MessageBox.Show("This pre-release software has expired. Please visit http://www.weblog-client.example/ to obtain an update.", "PowerBlog Personal Client has expired"
                ); }
            else
            {
                Globals.LicenseKey = AppKey;
                // UserDir is resolved here, before the environment config is read below. The
                // "User" path found there therefore only affects later reads of UserDir.
                Globals.AppUserPath = UserDir;
                // AppDir prefers this stored value. Saving it on every start keeps the queue
                // folder and the extracted sound paths tied to the current install location.
                SaveRegSetting("Settings", "AppPath", Application.StartupPath);
                Util.UserSeed = GenUserSeed();
                App app = new App();
                string AppNS = app.GetType().FullName;
                // The instance is built only to read its full type name and is released at once.
                app = null;
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(AppUnhandledException);
                
                if (!SilentStart)
                {
                    fSplash = new SplashScreen();
                    fSplash.ShowingAbout = false;

                    fSplash.Show();
                    fSplash.Refresh();

                    // A ".config" name comes back as a ConfigXmlDocument, which derives from
                    // XmlDocument, so the cast holds. A missing resource returns null and the
                    // SelectNodes call that follows would throw.
                    XmlDocument envsettings = (XmlDocument)App.GetEmbeddedResource("Resources/Debug/environment.config");
                    XmlNodeList pNodes = envsettings.SelectNodes("/config/paths/path");
                    if (pNodes != null)
                    {
                        for (int i = 0; i < pNodes.Count; i++)
                        {
                            // Only the path named "User" is used. Other names are skipped, and a
                            // path node without a name attribute throws here.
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

                    fMainForm = new MainForm();
                    // The splash shows load progress reported by the main form. It is closed from
                    // the form's Load handler.
                    fMainForm.LoadStatusUpdate += new LoadStatusUpdateEventHandler(fSplash.UpdateLoadStatus);
                    RegistryKey r = App.RegKey;
                    fMainForm.Load += new EventHandler(fMainForm_OnLoad);
                    Application.Run(fMainForm);
                    fMainForm = null;
                }
                else
                {
                    CheckFileQueue();
                }
                // This runs after either the interactive or the silent path, so the process stays
                // alive while queued publishes are unfinished.
                if ((PublishQueue != null) && (PublishQueue.UnfinishedCount > 0))
                {
                    PublishQueue.RequestExit += new EventHandler(PublishQueue_RequestExit);
                    // The queue raises RequestExit when its unfinished count reaches zero. The
                    // handler closes it and nulls PublishQueue, which ends the loop below.
                    PublishQueue.RaiseRequestExitOnZeroCount = true;
                    ((PublishQueue)PublishQueue).Show();
                    ((PublishQueue)PublishQueue).Focus();
                    while (PublishQueue != null)
                    {
                        // don't recommend using Application.DoEvents() here, but I don't want to write another
                        // internal loop, that spins CPU away, and is more bug prone...this will work just fine.
                        Application.DoEvents();
                        // The short sleep stops the message pump loop from using a full core.
                        System.Threading.Thread.Sleep(5);
                    }
                }

                // This is reached on both startup paths, so FirstRun becomes false after any run
                // that gets past the expiry check.
                UserConfig.FirstRun = false;
            }
        }

        public static bool CheckFileQueue() 
        {
            // The queue folder sits under AppDir, which is the registry "AppPath" when that is
            // set.
            string pbqDir = AppDir + "\\" + "PowerBlogQueue";
            if (Directory.Exists(pbqDir))
            {
                string[] pbqFiles = Directory.GetFiles(pbqDir);
                // The result only reports that files were present, not that any of them published.
                bool result = pbqFiles.Length > 0;
                foreach (string s in pbqFiles)
                {                    
                    bool bSucceeded = false;
                    // Lowercasing the path makes the extension match case-insensitive.
                    string file = s.ToLower();                    
                    switch (MiscUtil.GetFileExtension(file, true))
                    {
                        case "rssitem":
                            // item feed
                            XmlDocument rssdoc = new XmlDocument();
                            // Feed items that fail to load or publish are swallowed here and stay
                            // in the folder for a later run.
                            try
                            {
                                rssdoc.Load(file);
                                RssDocument rd = new RssDocument(rssdoc);
                                Blog b = rd.ToBlog();
                                bSucceeded = AddAndPublishToPrimaryBlog(b);
                            }
                            catch
                            {

                            }
                            break;
                        case "ba":
                            // blog article
                            XmlDocument baDoc = new XmlDocument();
                            // This case has no try, so a load or parse failure propagates out of
                            // CheckFileQueue and stops processing the remaining files.
                            baDoc.Load(file);
                            // The single root "article" element is wrapped as blog/articles so the
                            // Blog constructor can read it. A file without a root "article" throws
                            // here.
                            baDoc.LoadXml("<blog><articles>" + baDoc.SelectSingleNode("/article").OuterXml + "</articles></blog>");
                            Blog blog = new Blog(baDoc);
                            bSucceeded = AddAndPublishToPrimaryBlog(blog);
                            break;
                    }
                    // Files are deleted only after a successful hand-off to the queue. A failed
                    // delete leaves the file to be queued again next time.
                    if (bSucceeded)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch
                        {
                        }
                    }
                }
                // The folder is removed only when it is empty, and errors are ignored, so leftover
                // files keep it in place.
                if (Directory.GetFiles(pbqDir).Length == 0)
                {
                    try
                    {
                        Directory.Delete(pbqDir);
                    }
                    catch { }
                }
                return result;
            }
            else { return false; }
        }

        public static IPublishQueue PublishQueue = new PublishQueue();

        public static bool AddAndPublishToPrimaryBlog(Article article)
        {
            return AddAndPublishToPrimaryBlog(new Article[] { article });
        }

        public static bool AddAndPublishToPrimaryBlog(Article[] articles)
        {
            if (PrimaryBlog != null)
            {
                foreach (Article a1 in articles)
                {
                    // When no main form exists, every read of PrimaryBlog reloads the blogs from
                    // the config files, so each article goes into a freshly loaded blog.
                    Blog pb = PrimaryBlog;
                    // Duplicate ids get a new id on import.
                    pb.ImportArticles(true, Blog.ImportDuplicateIdOption.GenerateNewId, a1.ArticleNode);
                    // The imported article is then looked up by the source article's id.
                    Article a = pb.Articles[a1.Id];
                    // The queue is nulled by RequestExit after it drains, so it is recreated on
                    // demand.
                    if (PublishQueue == null) { PublishQueue = new PublishQueue(); }
                    // Post is found by reflection and is invoked later by the queue, not here.
                    PublishQueue.AddQueueItem(a.GetType().GetMethod("Post"), true, a,
                        QueueItemClass.PublishArticle, QueueItemAction.PuT, a.Id, true);
                }
                // This returns true once a primary blog exists, whether or not the queued posts
                // later succeed. It returns false only when there is no primary blog.
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool AddAndPublishToPrimaryBlog(Blog blog) 
        { return AddAndPublishToPrimaryBlog(blog.Articles.ToArray()); }

        public static bool SilentStart
        {
            get
            {
                // StartupArgs is set at the top of Main. Before that it is null and this getter
                // would throw.
                for (int i = 0; i < StartupArgs.Length; i++)
                {
                    string arg = (string)StartupArgs.GetValue(i);
                    // "-q" and "/q" match in any case, with surrounding spaces ignored.
                    if ((arg.ToLower().Trim() == "-q") || (arg.ToLower().Trim() == "/q")) { return true; }
                }
                return false;
            }
        }

        private static int GenUserSeed() 
        {
            // If the stored value is not a number, the seed stays 40 and is never regenerated or
            // saved.
            int seed = 40;
            string value = GetRegSetting("Settings", "Seed", "9999");
            try
            { seed = int.Parse(value); }
            catch { }
            // 9999 marks "no seed yet". A new seed in the range 0 to 126 is drawn once and stored,
            // so later runs reuse it.
            if (seed == 9999)
            { seed = MiscUtil.Random.Next(127); SaveRegSetting("Settings", "Seed", seed.ToString()); }
            return seed;
        }

        private static void fMainForm_OnLoad(object sender, EventArgs e) { fSplash.Close(); }

        /// <summary>
        /// Opens a URL with the normally assigned external browser.
        /// </summary>
        public static void OpenExternalBrowser(string URL)
        {
            // The "url:" prefix hands the address to explorer.exe, which opens it in the
            // registered browser.
            Process.Start("explorer.exe", "url:" + URL);
        }
        
        /// <summary>
        /// Opens the PowerBlog homepage with the normally assigned external browser.
        /// </summary>
        public static void OpenExternalBrowser()
        { OpenExternalBrowser("http://www.weblog-client.example/"); }
        
        /* log functions */
        public static void Log(string Text)
        { Log(Text, Util.LogLevel.Basic, Util.LogEventSeverity.Information); }

        public static void Log(string Text, Util.LogLevel Level)
        { Log(Text, Level, Util.LogEventSeverity.Information); }

        public static void Log(string Text, Util.LogLevel Level, Util.LogEventSeverity Severity)
        {
            // Without a main form, as in silent mode, log text is dropped.
            if (fMainForm != null)
            {
                fMainForm.Log(Text, Level, Severity);
                switch (Severity)
                {
                    case Util.LogEventSeverity.NonCriticalError:
                        Text = "Error: " + Text;
                        break;
                    case Util.LogEventSeverity.MajorError:
                        Text = "Major Error: " + Text;
                        break;
                    case Util.LogEventSeverity.Error:
                        Text = "CRITICAL ERROR: " + Text;
                        break;
                    default:
                        break;
                }
            }
        }

        public static void Beep()
        {
            Interaction.Beep();
        }

        /* registry and appdata routines */
        internal static RegistryKey RegKey
        {
            get
            {
                // CompanyName and ProjectShortName form the registry path
                // HKCU\Software\CompanyName\ProjectShortName. Renaming either constant moves every
                // stored setting to a fresh key. Each call creates or opens the chain again and
                // returns a new key object.
                RegistryKey configkey = Registry.CurrentUser.CreateSubKey("Software");
                configkey = configkey.CreateSubKey(CompanyName);
                configkey = configkey.CreateSubKey(ProjectShortName);
                return configkey;
            }
        }

        public static string GetRegSetting(string Section, string KeyValue, string Default)
        {
            // This probes with OpenSubKey first, so reading a missing section returns the default
            // without creating an empty section key.
            if (RegKey.OpenSubKey(Section) == null) { return Default; }
            object value = RegKey.CreateSubKey(Section).GetValue(KeyValue);
            if (value == null)
            { return Default; }
            else { return value.ToString(); }
        }

        public static void SaveRegSetting(string Section, string ValueName, string NewValue)
        {
            RegistryKey tkey = RegKey.CreateSubKey(Section);
            tkey.SetValue(ValueName, NewValue);
        }

        /* app config settings */
        public static ArticleEditorCollection EditorWindows
        {
            get { if (EditorWin == null) { EditorWin = new ArticleEditorCollection(); } return EditorWin; }
            set { EditorWin = value; }
        }
        
        public static UserConfig UserConfig
        {
            get { if (userConfig == null) { userConfig = new UserConfig(); } return userConfig; }
        }
        
        public static ViewConfig UserViewSettings
        { get { return viewsettings; } }
        
        /* old sound system, deprecated */
        public static void PlayEventSound(SoundEvent context)
        {
            string sndfntrsrc = "";
            switch (context)
            {
                case SoundEvent.Startup:
                    sndfntrsrc = StartupSound;
                    break;
                case SoundEvent.BlogPublishSuccess:
                    sndfntrsrc = BlogPublishSuccessSound;
                    break;
                case SoundEvent.BlogPublishSemiSuccess:
                    sndfntrsrc = BlogPublishSemiSuccessSound;
                    break;
                case SoundEvent.BlogPublishFail:
                    sndfntrsrc = BlogPublishFailSound;
                    break;
                case SoundEvent.ArticlePublishSuccess:
                    sndfntrsrc = ArticlePublishSuccessSound;
                    break;
                case SoundEvent.ArticlePublishSemiSuccess:
                    sndfntrsrc = ArticlePublishSemiSuccessSound;
                    break;
                case SoundEvent.ImportComplete:
                    sndfntrsrc = ImportSuccessSound;
                    break;
                case SoundEvent.ArticlePublishFail:
                    sndfntrsrc = ArticlePublishFailSound;
                    break;
                default:
                    break;
            }
            // An empty sound setting means no sound. BeginPublish defaults to empty, and no event
            // here maps to it.
            if (sndfntrsrc != "")
                if (File.Exists(sndfntrsrc))
                    PlaySound(sndfntrsrc, false, true);
                else if (sndfntrsrc.IndexOf("Resources/") == 0)
                {
                    // For example, "Resources/Sounds/Fail.wav" becomes
                    // AppDir\Resources\Sounds\Fail.wav. The resource is extracted once and reused
                    // after that.
                    string dfltsnd = App.AppDir + "\\" + sndfntrsrc.Replace("/", "\\");
                    if (!Directory.Exists(MiscUtil.GetFileDir(dfltsnd)))
                    {
                        MiscUtil.CreatePath(MiscUtil.GetFileDir(dfltsnd));
                    }
                    if (!File.Exists(dfltsnd))
                    {
                        System.IO.Stream strm = (Stream)App.GetEmbeddedResource(sndfntrsrc);
                        if (strm == null) { return; }
                        BinaryReader br = new BinaryReader(strm);
                        byte[] barry = br.ReadBytes((int)br.BaseStream.Length);
                        // An empty resource creates no file.
                        if ((barry != null) && (barry.Length > 0))
                        {
                            FileStream fs = File.Create(dfltsnd);
                            fs.Write(barry, 0, barry.Length);
                            fs.Close();
                        }
                    }
                    // The relative name is passed on. The string overload resolves it against
                    // StartupPath, which matches AppDir when the stored AppPath is current.
                    PlaySound(sndfntrsrc, false, true);
                }
        }
        internal static int PlaySound(byte[] audio, bool bSynchronous, bool bIgnoreErrors)
        { return PlaySound(audio, bSynchronous, bIgnoreErrors, false, false, false); }
        internal static int PlaySound(byte[] audio, bool bSynchronous, bool bIgnoreErrors, bool bNoDefault, bool bLoop, bool bNoStop)
        {
            // 0x4 is the winmm memory flag, so the bytes are the sound itself. In both overloads,
            // 1 makes playback asynchronous, 2 suppresses the default sound, 8 loops and 16 stops
            // playback from interrupting a sound already playing.
            int lFlags = 0x4;
            if (!bSynchronous) lFlags += 1;
            if (bNoDefault) lFlags += 2;
            if (bLoop) lFlags += 8;
            if (bNoStop) lFlags += 16;
            try { return PlaySound(audio, 0, lFlags); }
            catch (Exception ex) { if (!bIgnoreErrors) throw ex; return 0; }
        }
        internal static int PlaySound(string sSoundFile, bool bSynchronous, bool bIgnoreErrors)
        { return PlaySound(sSoundFile, bSynchronous, bIgnoreErrors, false, false, false); }
        internal static int PlaySound(string sSoundFile, bool bSynchronous, bool bIgnoreErrors, bool bNoDefault, bool bLoop, bool bNoStop)
        {
            if (!File.Exists(sSoundFile))
            {
                // This is the parent of the system directory, whose "media" folder is searched
                // next, with and without ".wav" appended.
                string desktopDir = Directory.GetParent(Environment.SystemDirectory).FullName;
                if (desktopDir.Substring(desktopDir.Length - 1, 1) != "\\") desktopDir += "\\";
                if (File.Exists(Application.StartupPath + "\\" + sSoundFile))
                { sSoundFile = Application.StartupPath + "\\" + sSoundFile; }
                else if (File.Exists(desktopDir + "media\\" + sSoundFile))
                { sSoundFile = desktopDir + "media\\" + sSoundFile; }
                else if (File.Exists(desktopDir + "media\\" + sSoundFile + ".wav"))
                { sSoundFile = desktopDir + "media\\" + sSoundFile + ".wav"; }
                else if (!bIgnoreErrors)
                { throw new FileNotFoundException("Sound file doesn't exist."); }
            }

            int lFlags = 0x0;
            if (!bSynchronous) lFlags += 1;
            if (bNoDefault) lFlags += 2;
            if (bLoop) lFlags += 8;
            if (bNoStop) lFlags += 16;
            try { return sndPlaySoundA(sSoundFile, lFlags); }
            catch (Exception ex) { if (!bIgnoreErrors) throw ex; return 0; }
        }

        public static string StartupSound
        {
            get
            {
                return GetRegSetting("Sounds", "Startup", "Resources/Sounds/thunder.wav");
            }
            set
            {
                SaveRegSetting("Sounds", "Startup", value);
            }
        }

        public static string BeginPublishSound
        {
            get
            {
                return GetRegSetting("Sounds", "BeginPublish", "");
            }
            set
            {
                SaveRegSetting("Sounds", "BeginPublish", value);
            }
        }

        public static string ArticlePublishSuccessSound
        {
            get
            {
                return GetRegSetting("Sounds", "ArticlePublishSuccess", "Resources/Sounds/Success.wav");
            }
            set
            {
                SaveRegSetting("Sounds", "ArticlePublishSuccess", value);
            }
        }

        public static string ArticlePublishSemiSuccessSound
        {
            get
            {
                return GetRegSetting("Sounds", "ArticlePublishSemiSuccess", "Resources/Sounds/BackgroundDing.wav");
            }
            set
            {
                SaveRegSetting("Sounds", "ArticlePublishSemiSuccess", value);
            }
        }

        public static string ArticlePublishFailSound
        {
            get
            {
                return GetRegSetting("Sounds", "ArticlePublishFail", "Resources/Sounds/Fail.wav");
            }
            set
            {
                SaveRegSetting("Sounds", "ArticlePublishFail", value);
            }
        }

        public static string BlogPublishSuccessSound
        {
            get
            {
                return GetRegSetting("Sounds", "BlogPublishSuccess", "Resources/Sounds/Success.wav");
            }
            set
            {
                SaveRegSetting("Sounds", "BlogPublishSuccess", value);
            }
        }

        public static string BlogPublishSemiSuccessSound
        {
            get
            {
                return GetRegSetting("Sounds", "BlogPublishSemiSuccess", "Resources/Sounds/BackgroundDing.wav");
            }
            set
            {
                SaveRegSetting("Sounds", "BlogPublishSemiSuccess", value);
            }
        }

        public static string BlogPublishFailSound
        {
            get
            {
                return GetRegSetting("Sounds", "BlogPublishFail", "Resources/Sounds/Fail.wav");
            }
            set
            {
                SaveRegSetting("Sounds", "BlogPublishFail", value);
            }
        }

        public static string ImportSuccessSound
        {
            get
            {
                return GetRegSetting("Sounds", "ImportSuccess", "Resources/Sounds/SomethingNew.wav");
            }
            set
            {
                SaveRegSetting("Sounds", "ImportSuccess", value);
            }
        }

        #region Path system

        public static string UserDir
        {
            get
            {
                // sUserDir may already hold the "User" path from the environment config.
                if (sUserDir == "")
                {
                    string ret = GetRegSetting("Settings", "UserAppDataPath", Application.UserAppDataPath);
                    string nuad = "";
                    // The first time, the folder stored in the registry is the parent of
                    // UserAppDataPath, since that path ends in a version folder. For example,
                    // ...\Product\1.0 becomes ...\Product. The versioned folder is then deleted,
                    // which throws if it is not empty.
                    if (ret == Application.UserAppDataPath)
                    {
                        nuad = Directory.GetParent(ret).FullName;
                        SaveRegSetting("Settings", "UserAppDataPath", nuad);
                        Directory.Delete(ret);
                        sUserDir = nuad;
                    }
                    else 
                        sUserDir = ret;
                }
                return sUserDir;
            }
        }

        public static string AppDir
        {
            get
            {
                // "AppPath" is written on every start. The executable's folder is used only when
                // that value is empty.
                string appd = GetRegSetting("Settings", "AppPath", "");
                if (appd != "")
                {
                    return appd;
                }
                else
                {
                    if (Directory.Exists(Application.ExecutablePath))
                    {
                        return Application.ExecutablePath;
                    }
                    else
                    {
                        return Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf("\\"));
                    }
                }
            }
        }

        internal static string GetWinDir()
        {
            System.Text.StringBuilder lpBuffer = new System.Text.StringBuilder(255);
            // The buffer is padded with spaces so its trimmed length is zero before the call. A
            // return value larger than the written text means the buffer was too small and the API
            // reported the size it needs.
            for (int i = 0; i < lpBuffer.Capacity; i++) { lpBuffer.Append(" "); }
            int Res = GetWindowsDirectoryA(lpBuffer, 255);
            if (Res > lpBuffer.ToString().Trim().Length)
            {
                lpBuffer = new System.Text.StringBuilder(Res + 1);
                for (int i = 0; i < lpBuffer.Capacity; i++) { lpBuffer.Append(" "); }
                Res = GetWindowsDirectoryA(lpBuffer, 255);
            }
            if (Res > 0)
                return lpBuffer.ToString().Substring(0, Res);
            else
                return "";
        }

        internal static string GetWinSysDir()
        {
            System.Text.StringBuilder lpBuffer = new System.Text.StringBuilder(255);
            for (int i = 0; i < lpBuffer.Capacity; i++) { lpBuffer.Append(" "); }
            int Res = GetSystemDirectoryA(lpBuffer, 255);
            if (Res > lpBuffer.ToString().Trim().Length)
            {
                lpBuffer = new System.Text.StringBuilder(Res + 1);
                for (int i = 0; i < lpBuffer.Capacity; i++) { lpBuffer.Append(" "); }
                Res = GetSystemDirectoryA(lpBuffer, 255);
            }
            if (Res > 0)
                return lpBuffer.ToString().Substring(0, Res);
            else
                return "";
        }

        internal static string GetTempPath()
        {
            System.Text.StringBuilder pszPath = new System.Text.StringBuilder(255);
            for (int i = 0; i < pszPath.Capacity; i++) { pszPath.Append(" "); }
            int Res = GetTempPathA(255, pszPath);
            if (Res > pszPath.ToString().Trim().Length)
            {
                pszPath = new System.Text.StringBuilder(Res + 1);
                for (int i = 0; i < pszPath.Capacity; i++) { pszPath.Append(" "); }
                Res = GetTempPathA(255, pszPath);
            }
            if (Res > 0)
                return pszPath.ToString().Substring(0, Res);
            else
                return "";
        }

        #endregion

        /* utilities */

        /// <summary>
        /// Retrieve an embedded resource. Name is relative to the application's namespace.
        /// Unqualified names are automatically qualified to resource namespace ["/"->"."]. Pathing
        /// Delimiters are automatically changed to resource delimiter.
        /// </summary>
        /// <remarks>
        /// Fully qualified names are supported (they can include the namespace or regular path delimiters)
        /// </remarks>
        public static object GetEmbeddedResource(string resName)
        {
            // Both path delimiters become dots, and a name that does not start with the namespace
            // gets it prefixed. For example, "Resources/Debug/environment.config" becomes
            // "<namespace>.Resources.Debug.environment.config".
            resName = resName.Replace("/", ".").Replace("\\", ".");
            if (resName.IndexOf(ClassType.Namespace) != 0)
            { resName = ClassType.Namespace + "." + resName; }
            Stream strm = Assembly.GetManifestResourceStream(resName);
            if (strm != null)
            {
                // The last dot segment decides the return type: text as string, XML as
                // XmlDocument, config as ConfigXmlDocument, icons and images as objects, and
                // anything else as the raw stream. Callers cast to match.
                string fext = resName.Substring(resName.LastIndexOf(".") + 1);
                switch (fext.ToLower())
                {
                    case "txt":
                    case "htm":
                    case "html":
                        StreamReader sr = new StreamReader(strm);
                        return sr.ReadToEnd();
                    case "xml":
                        StreamReader xsr = new StreamReader(strm);
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xsr.ReadToEnd());
                        return (doc);
                    case "config":
                        StreamReader csr = new StreamReader(strm);
                        ConfigXmlDocument cfgdoc = new ConfigXmlDocument();
                        cfgdoc.LoadXml(csr.ReadToEnd());
                        return (cfgdoc);
                    case "ico":
                        return new Icon(strm);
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
                        return new Bitmap(strm);
                    default:
                        return strm;
                }
            }
            else
            { return null; }
        }

        /// <summary>
        /// Present the user with a simple Message to notify them of an Exception.
        /// </summary>
        public static void ShowErrorMessage(Exception ex)
        {
            MessageBox.Show(ex.Message + " " + ex.StackTrace,
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // After the message is shown, the exception is rethrown to the caller.
            throw ex;
        }

        private static void AppUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (fSplash != null)
            {
                try {
                    if (fSplash.Visible) { fSplash.Close(); }
                }
                catch {}
            }
            StringBuilder excmesg = new StringBuilder();
            excmesg.Append(Application.ProductName + " " + Application.ProductVersion + "\r\n\r\n");
            
            // Non-Exception objects thrown by other languages arrive here uncast and are described
            // by their type and string instead.
            Exception t_exc = (e.ExceptionObject as Exception);
            if (t_exc != null)
            {
                excmesg.Append(t_exc.ToString());
                // The main form's log text is appended to the report when it can be read.
                if (fMainForm != null)
                { try { excmesg.Append("\r\n\r\n"); excmesg.Append(fMainForm.txtLog.Text); } catch {}}
            }
            else
            {
                excmesg.Append("Non-CLS-Compliant exception: Type=" +
                    e.ExceptionObject.GetType() + ", String=" +
                    e.ExceptionObject.ToString());
            }

            // A debugger is launched in both cases. For a terminating exception, the rethrow
            // leaves the shutdown to the CLR.
            if (!e.IsTerminating)
            {
                Debugger.Launch();
            }
            else
            {
                // make the debug window show up
                Debugger.Launch();
                // In this case we let the CLR finish the termination automatically.
                throw (Exception)e.ExceptionObject;
            }
        }

        public static string FileUrlEncode(string filePath)
        {
            return Util.FileUrlEncode(filePath);
        }

        public static string FileUrlDecode(string url)
        {
            return Util.FileUrlDecode(url);
        }

        public static bool CBln(object value) 
        { return MiscUtil.CBln(value); }

        public static bool AutoSaveBlogs
        {
            get
            {
                return UserConfig.AutoSaveBlogs;
            }
            set
            {
                UserConfig.AutoSaveBlogs = value; 
            }
        }

        public static void OpenNewsgroup(string url)
        {
            if (MessageBox.Show("If you have a newsreader on your system, clicking OK will open the URL. Otherwise, clicking Cancel will open a simple read-only NNTP newsgroup reader within PowerBlog.",
                "Open External Newsreader?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                OpenExternalBrowser(url);
            }
            else
            {
                if (fMainForm != null)
                {
                    fMainForm.OpenNntpBlog(url, true, true);
                }
            }
        }

        private static bool PrevInstance(bool activate)
        {
            Process[] pr = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
            if (pr.Length > 1)
            {
                if (activate)
                {
                    foreach (Process curpr in pr)
                    {
                        SetForegroundWindow(curpr.MainWindowHandle);
                    }

                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public static Blog PrimaryBlog
        {
            get
            {
                // With the main form open, its loaded blogs are used. Otherwise the configured
                // default blogs are read from disk each time.
                if (fMainForm != null)
                {
                    return fMainForm.LoadedBlogs.PrimaryBlog;
                }
                else
                {
                    BlogCollection blogs = new BlogCollection();
                    string[] configblogs = UserConfig.DefaultBlogs;
                    for (int i = 0; i < configblogs.Length; i++)
                    {
                        string filename = (string)configblogs.GetValue(i);
                        try
                        {
                            Blog tempb = null;
                            bool dupe = false;
                            // A "file:" URL is decoded before the existence check. Names shorter
                            // than five characters throw here, and that is caught and logged like
                            // any load error.
                            if (filename.Substring(0, 5) == "file:")
                                filename = App.FileUrlDecode(filename);
                            if (File.Exists(filename))
                            {
                                // A blog whose source file was already loaded is skipped.
                                for (int j = 0; j < blogs.Count; j++)
                                {
                                    if (blogs[j].SourceFile == filename)
                                    {
                                        dupe = true;
                                        break;
                                    }
                                }
                                if (!dupe)
                                    tempb = new Blog(filename);
                            }
                            if (tempb != null)
                                blogs.Add(tempb);
                        }
                        catch (Exception e)
                        { Log(e.Message + " : " + filename, Util.LogLevel.Basic, Util.LogEventSeverity.MajorError); }
                    }

                    // The primary blog is matched by Id. With no match, the collection's own
                    // PrimaryBlog value is returned.
                    string PrimaryBlog = UserConfig.PrimaryDefaultBlog;
                    foreach (Blog b in blogs)
                    {
                        if (b.Id == PrimaryBlog)
                        {
                            blogs.PrimaryBlog = b;
                            break;
                        }
                    }

                    return blogs.PrimaryBlog;
                }
            }
        }

        private static void PublishQueue_RequestExit(object sender, EventArgs e)
        {
            // Nulling the queue ends the wait loop in Main. AddAndPublishToPrimaryBlog creates a
            // new queue if it is called again.
            PublishQueue.Close();
            PublishQueue = null;
        }
    }
}
