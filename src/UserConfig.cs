/*
 * Keeps the user's startup lists (blogs, webs, RSS and newsgroup sources) in an XML document, and
 * a set of user preferences in registry settings. The constructor loads the XML file whose path
 * comes from the Settings/UserConfigFile registry value, or builds an empty pbconfig skeleton, and
 * holds the result in ConfigDoc. The list properties then read and rewrite the children of
 * pbconfig/startup in that in-memory document. Nothing reaches disk until Save is called, which
 * writes the whole document back and records the path it used. The static properties skip the XML
 * and read or write one registry value per call through App.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using Galvirel;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2
{
    public class UserConfig
    {
        /// <summary>
        /// StartupUrl returns this when no StartupUrl registry value exists; nothing here replaces
        /// the {$App.Version$} token, so it comes back as written.
        /// </summary>
        public const string DefaultStartupUrl = "http://www.blogclient.example/?inApp=true&version={$App.Version$}";

        /// <summary>
        /// The one in-memory copy of the config file, set by the constructor and shared by every
        /// list property and by Save; edits made through the setters are lost unless Save runs
        /// afterwards.
        /// </summary>
        private System.Xml.XmlDocument ConfigDoc = null;


        public UserConfig()
        {
            // read the configuration path location, default is current user.
            string sFileName = "";
            // When the user directory is missing the name stays empty, so only a registry value
            // can supply a path; an empty name fails File.Exists below and the default skeleton is
            // used.
            if (System.IO.Directory.Exists(App.UserDir))
            {
                sFileName = App.UserDir + @"\powerblog.config";
            }
            // A stored Settings/UserConfigFile value takes the place of the user-dir path, which
            // is passed as the fallback.
            sFileName = App.GetRegSetting("Settings","UserConfigFile",sFileName);

            // load the xml DOM, or create a new one if it doesn't exist
            System.Xml.XmlDocument cfgDoc = new XmlDocument();
            if(System.IO.File.Exists(sFileName))
            {
                try
                {
                    cfgDoc.Load(sFileName);
                
                }
                catch
                {
                    // if there is an error loading the file, we just assume that it doesn't existing and 
                    // initialize the config file with defaults
                }
            }

            // An empty OuterXml means the document holds nothing, as when no file existed, so the
            // default skeleton is built in its place.
            if(cfgDoc.OuterXml == "")
            {
                // loadxml creates it loaded versions of the PB config file............
                cfgDoc.LoadXml("<?xml version=\"1.0\"?>\n" +
                               "<pbconfig version=\"" + Application.ProductVersion + "\">" +
                               "\t<startup>" +
                               "\t\t<blogs>" +
                               "\t\t</blogs>" +
                               "\t\t<webs>" +
                               "\t\t</webs>" +
                               "\t\t<rssSubscriptions>" +
                               "\t\t</rssSubscriptions>" +
                               "\t\t<ngSubscriptions>" +
                               "\t\t</ngSubscriptions>" +
                               "\t</startup>" +
                               "</pbconfig>");
            }


            this.ConfigDoc = cfgDoc;

        }


        /// <summary>
        /// Works out the path the way the constructor does, except that the user-dir fallback is
        /// used without checking that the directory exists, and MiscUtil.CreatePath is called on
        /// the file's folder before writing. Any exception from creating, writing, deleting or
        /// moving is caught and shown as a warning box rather than thrown.
        /// </summary>
        public void Save()
        {
            // figure out where to save the config file
            string sFileName = App.UserDir + @"\powerblog.config";
            sFileName = App.GetRegSetting("Settings","UserConfigFile", sFileName);
            
            

            // attempt to write it out, warn if you can't
            try
            {
                // The new file is written beside the old one, which is replaced only once the
                // write has worked, so a failure partway through leaves the old file as it was.
                MiscUtil.CreatePath(MiscUtil.GetFileDir(sFileName));

                System.IO.StreamWriter sw = System.IO.File.CreateText(sFileName + ".new");
                try
                {
                    sw.Write( this.ConfigDoc.OuterXml );
                    sw.Flush();
                }
                finally
                {
                    // Closing in finally releases the .new file even when Write throws, so the
                    // next Save can recreate it.
                    sw.Close();
                }
                // File.Move fails if the target exists, so the old file is deleted first; between
                // these two lines only the .new copy is on disk.
                if(System.IO.File.Exists(sFileName)){System.IO.File.Delete(sFileName);}
                System.IO.File.Move(sFileName + ".new", sFileName);
            }
            catch(System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Could not write powerblog.config to \"" + sFileName + "\". Check your security settings in " + App.UserDir + ". \n\n(Internal error: " + e.Message + ")", "PowerBlog Error",MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Runs after the try/catch, so the path is recorded even when the write failed, and
            // the next constructor reads from it.
            App.SaveRegSetting("Settings","UserConfigFile",sFileName);




        }


        #region "public properties"

        /// <summary>
        /// The getter returns the text of every child of pbconfig/startup/webs, whatever its
        /// element name; when that element is missing, SelectSingleNode returns null, ChildNodes
        /// throws and the catch gives an empty array. The setter creates startup and webs as
        /// needed, clears webs, then adds one url element per entry that is not blank after
        /// trimming, in order, so {"a", " ", "b"} stores two url elements.
        /// </summary>
        public String[] DefaultWebs
        {
            get
            {
                ArrayList arrDefaultWebs = new ArrayList();
                XmlNodeList nodes;
                try
                {
                    nodes = this.ConfigDoc.SelectSingleNode("/pbconfig/startup/webs").ChildNodes;
                }
                catch
                {
                    return new String[0];
                }

                

                foreach(XmlNode aNode in nodes)
                {
                    arrDefaultWebs.Add(aNode.InnerText);
                }

                return (String[])arrDefaultWebs.ToArray(typeof(string));
            }
            set
            {

                if( this.ConfigDoc == null)return;
                
                XmlNode startupWebsNode = this.ConfigDoc.SelectSingleNode("pbconfig/startup/webs");
                if(startupWebsNode == null)
                {
                    if( this.ConfigDoc.SelectSingleNode("pbconfig/startup") == null)
                    {
                        System.Xml.XmlNode startupNode = this.ConfigDoc.CreateElement("startup");
                        this.ConfigDoc.SelectSingleNode("pbconfig").AppendChild(startupNode);
                    }
                    


                    System.Xml.XmlNode websNode = ConfigDoc.CreateElement("webs");
                    this.ConfigDoc.SelectSingleNode("pbconfig/startup").AppendChild(websNode);

                    startupWebsNode = this.ConfigDoc.SelectSingleNode("pbconfig/startup/webs");
                }
                // Clearing first makes the setter replace the list rather than append to it;
                // duplicates in value are kept.
                startupWebsNode.InnerXml = "";
                
                for(int i=0; i<value.Length; i++)
                {
                    String sURL = (string)value.GetValue(i);
                    if(sURL.Trim() != "" )
                    {
                        XmlNode newNode = ConfigDoc.CreateElement("url");
                        newNode.InnerText = sURL;

                        startupWebsNode.AppendChild(newNode);
                    }
                }

            }
        }
        /// <summary>
        /// The getter keeps only children named file or url and drops any other element; a file
        /// entry such as C:\blogs\main.blog comes back through App.FileUrlEncode, while a url entry
        /// comes back exactly as stored.
        /// </summary>
        public String[] DefaultBlogs
        {
            get
            {
                ArrayList arrDefaultBlogs = new ArrayList();
                XmlNodeList nodes;
                try
                {
                    nodes = this.ConfigDoc.SelectSingleNode("/pbconfig/startup/blogs").ChildNodes;
                }
                catch
                {
                    return new String[0];
                }

                foreach(XmlNode aNode in nodes)
                {
                    switch(aNode.Name)
                    {
                        case "file":
                            // encode file paths properly
                            arrDefaultBlogs.Add(App.FileUrlEncode(aNode.InnerText));
                            break;
                        case "url":
                            arrDefaultBlogs.Add(aNode.InnerText);
                            break;
                    }

                }

                return (String[])arrDefaultBlogs.ToArray(typeof(string));
            }
            set
            {

                if( this.ConfigDoc == null)return;
                
                XmlNode startupBlogsNode = this.ConfigDoc.SelectSingleNode("pbconfig/startup/blogs");
                if(startupBlogsNode == null)
                {
                    if( this.ConfigDoc.SelectSingleNode("pbconfig/startup") == null)
                    {
                        System.Xml.XmlNode startupNode = this.ConfigDoc.CreateElement("startup");
                        this.ConfigDoc.SelectSingleNode("pbconfig").AppendChild(startupNode);
                    }
                    


                    System.Xml.XmlNode blogsNode = ConfigDoc.CreateElement("blogs");
                    this.ConfigDoc.SelectSingleNode("pbconfig/startup").AppendChild(blogsNode);

                    startupBlogsNode = this.ConfigDoc.SelectSingleNode("pbconfig/startup/blogs");
                }
                startupBlogsNode.InnerXml = "";

                for(int i=0; i<value.Length; i++)
                {
                    string fName = (string)value.GetValue(i);
                    if(fName.Trim() != "" )
                    {
                        // Paths are written as file elements and addresses (http:, file:) as url
                        // elements, so the getter gives each back as it was set.
                        XmlNode blogNode = ConfigDoc.CreateElement(fName.IndexOf("://") > -1 ? "url" : "file");
                        blogNode.InnerText = fName;
                        startupBlogsNode.AppendChild(blogNode);
                    }
                }



                
            }


        }

        /// <summary>
        /// Stores one blog as the primary attribute of the blogs element. Unlike the list
        /// properties, neither accessor catches anything, so both need pbconfig/startup/blogs to
        /// exist, which the default skeleton supplies. The getter returns an empty string when the
        /// attribute is absent. The DefaultBlogs setter clears only the element's children, so
        /// rewriting the list keeps this attribute.
        /// </summary>
        public string PrimaryDefaultBlog
        {
            get
            {
                // find the startup/blogs node
                XmlNode theNode = this.ConfigDoc.SelectSingleNode("/pbconfig/startup/blogs");

                // return the xml attribute
                XmlAttribute attr = theNode.Attributes["primary"];
                if(attr != null)
                {
                    return attr.Value;
                }else
                    return "";
                
            }
            set
            {
                // get the node
                XmlNode theNode = this.ConfigDoc.SelectSingleNode("/pbconfig/startup/blogs");

                // set the attribute value
                XmlUtil.SetXmlAttribute(theNode, "primary", value);

                
            }
        }
        

        /// <summary>
        /// Works like DefaultWebs but on pbconfig/startup/rss with src elements. The constructor's
        /// skeleton names its element rssSubscriptions, not rss, so on a fresh document the getter
        /// returns an empty array and the first set adds a separate rss element beside it.
        /// </summary>
        public String[] DefaultRssSubscriptions
        {
            get
            {
                ArrayList arrDefaultWebs = new ArrayList();
                XmlNodeList nodes;
                try
                {
                    nodes = this.ConfigDoc.SelectSingleNode("/pbconfig/startup/rss").ChildNodes;
                }
                catch
                {
                    return new String[0];
                }



                foreach(XmlNode aNode in nodes)
                {
                    arrDefaultWebs.Add(aNode.InnerText);
                }

                return (String[])arrDefaultWebs.ToArray(typeof(string));
            }
            set
            {

                if( this.ConfigDoc == null)return;

                XmlNode startupRssNode = this.ConfigDoc.SelectSingleNode("pbconfig/startup/rss");
                if(startupRssNode == null)
                {
                    if( this.ConfigDoc.SelectSingleNode("pbconfig/startup") == null)
                    {
                        System.Xml.XmlNode startupNode = this.ConfigDoc.CreateElement("startup");
                        this.ConfigDoc.SelectSingleNode("pbconfig").AppendChild(startupNode);
                    }



                    System.Xml.XmlNode rssNode = ConfigDoc.CreateElement("rss");
                    this.ConfigDoc.SelectSingleNode("pbconfig/startup").AppendChild(rssNode);

                    startupRssNode = this.ConfigDoc.SelectSingleNode("pbconfig/startup/rss");
                }
                startupRssNode.InnerXml = "";

                for(int i=0; i<value.Length; i++)
                {
                    String sSrc = (string)value.GetValue(i);
                    if(sSrc.Trim() != "" )
                    {
                        XmlNode newNode = ConfigDoc.CreateElement("src");
                        newNode.InnerText = sSrc;

                        startupRssNode.AppendChild(newNode);
                    }
                }

            }
        }


        /// <summary>
        /// Same pattern on pbconfig/startup/ng with src elements; the skeleton's ngSubscriptions
        /// element is a different node, so a fresh document reads as empty until the setter creates
        /// ng.
        /// </summary>
        public String[] DefaultNewsgroupSubscriptions
        {
            get
            {
                ArrayList arrDefaultWebs = new ArrayList();
                XmlNodeList nodes;
                try
                {
                    nodes = this.ConfigDoc.SelectSingleNode("/pbconfig/startup/ng").ChildNodes;
                }
                catch
                {
                    return new String[0];
                }



                foreach(XmlNode aNode in nodes)
                {
                    arrDefaultWebs.Add(aNode.InnerText);
                }

                return (String[])arrDefaultWebs.ToArray(typeof(string));
            }
            set
            {

                if( this.ConfigDoc == null)return;

                XmlNode startupNgNode = this.ConfigDoc.SelectSingleNode("pbconfig/startup/ng");
                if(startupNgNode == null)
                {
                    if( this.ConfigDoc.SelectSingleNode("pbconfig/startup") == null)
                    {
                        System.Xml.XmlNode startupNode = this.ConfigDoc.CreateElement("startup");
                        this.ConfigDoc.SelectSingleNode("pbconfig").AppendChild(startupNode);
                    }



                    System.Xml.XmlNode ngNode = ConfigDoc.CreateElement("ng");
                    this.ConfigDoc.SelectSingleNode("pbconfig/startup").AppendChild(ngNode);

                    startupNgNode = this.ConfigDoc.SelectSingleNode("pbconfig/startup/ng");
                }
                // Clearing InnerXml drops the previous src children, so the list is replaced, not
                // extended.
                startupNgNode.InnerXml = "";

                for(int i=0; i<value.Length; i++)
                {
                    String sSrc = (string)value.GetValue(i);
                    if(sSrc.Trim() != "" )
                    {
                        XmlNode newNode = ConfigDoc.CreateElement("src");
                        newNode.InnerText = sSrc;

                        startupNgNode.AppendChild(newNode);
                    }
                }


            }
        }


        /// <summary>
        /// Uses no instance state; the Hashtable indexer gives null for a missing key, so a key
        /// that is absent and a key mapped to null both return false, and a null key throws
        /// ArgumentNullException.
        /// </summary>
        public bool BlogFileLoaded(Hashtable ht, object key)
        {
        
            return ht[key] != null;
        }

        //=======[ User-oriented settings ]==================================
        public static bool AutoSaveBlogs
        {
            // Booleans are stored as bool.ToString(), that is "True" or "False", and read back
            // through App.CBln; if that throws, the getter reports false instead of the default.
            // An unset value here defaults to True.
            set{ App.SaveRegSetting("Settings", "AutoSaveBlogs", value.ToString());}
            get
            {
                try{return App.CBln(App.GetRegSetting("Settings", "AutoSaveBlogs", "True"));}
                catch{return false;}
            }
        }

        public static bool AutoInstallDropUpdates
        {
            set{ App.SaveRegSetting("Settings", "AutoInstallDropUpdates", value.ToString());}
            get
            {
                try{return App.CBln(App.GetRegSetting("Settings", "AutoInstallDropUpdates", "True"));}
                catch{return false;}
            }
        }

        /// <summary>
        /// Unlike most flags here, this defaults to False when the registry holds no value.
        /// </summary>
        public static bool AutoUpdate
        {
            set{ App.SaveRegSetting("Settings", "AutoUpdate", value.ToString());}
            get
            {
                try{return App.CBln(App.GetRegSetting("Settings", "AutoUpdate", "False"));}
                catch{return false;}
            }
        }

        public static bool PlaySounds
        {
            set{ App.SaveRegSetting("Settings", "PlaySounds", value.ToString());}
            get
            {
                try{return App.CBln(App.GetRegSetting("Settings", "PlaySounds", "True"));}
                catch{return false;}
            }
        }

        /// <summary>
        /// Defaults to True, so it reads true until something stores false; a value CBln cannot
        /// parse reads as false, the same as a stored False.
        /// </summary>
        public static bool FirstRun
        {
            set{ App.SaveRegSetting("Settings", "FirstRun", value.ToString());}
            get
            {
                try{return App.CBln(App.GetRegSetting("Settings", "FirstRun", "True"));}
                catch{return false;}
            }
        }


        /// <summary>
        /// Kept under the Registration section rather than Settings, with an empty default.
        /// </summary>
        public static string PBNetEmail
        {
            set{ App.SaveRegSetting("Registration", "PowerBlog.net Username", value);}
            get{ return App.GetRegSetting("Registration", "PowerBlog.net Username", "");}
        }

        /// <summary>
        /// Stored through MiscUtil.ASCIIEncode with 22 and read back through ASCIIDecode with the
        /// same 22; both sides must keep that argument matching or earlier stored values will not
        /// read back. An unset value decodes from the empty default.
        /// </summary>
        public static string PBNetPassword
        {
            set{ App.SaveRegSetting("Registration", "PowerBlog.net Password",MiscUtil.ASCIIEncode(value,22));}
            get{ return MiscUtil.ASCIIDecode(App.GetRegSetting("Registration", "PowerBlog.net Password", ""),22);}
            
        }

        /// <summary>
        /// Defaults to False, unlike PlaySounds.
        /// </summary>
        public static bool PlayStartupSound
        {
            set{ App.SaveRegSetting("Settings", "PlayStartupSound", value.ToString());}
            get
            {
                try{return App.CBln(App.GetRegSetting("Settings", "PlayStartupSound", "False"));}
                catch{return false;}
            }
        }

        /// <summary>
        /// Returns the stored string unchanged, falling back to DefaultStartupUrl with its version
        /// token still in place.
        /// </summary>
        public static string StartupUrl
        {
            set{ App.SaveRegSetting("Settings", "StartupUrl", value);}
            get{ return App.GetRegSetting("Settings", "StartupUrl", UserConfig.DefaultStartupUrl);}
        }

        #endregion

        
    }
}
