/*
 * Exposes user-interface preferences as properties, each of which reads or writes one value in the
 * Settings registry section through App on every access, so nothing is cached and an instance
 * holds no state. Booleans are stored as "True" or "False", integers as decimal text, the icon
 * size as its number and the log level as its enum name.
 */
using System;
using System.Windows.Forms;

using Galvirel;






namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2
{
    /* Personal Client view options
     *
     * this class defines all of the user-configurable settings there are for setting the 
     * options of the user interface
     *
     */
    public class ViewConfig
    {
        #region "local public properties"
        /// <summary>
        /// The only property in this class whose getter catches a CBln failure and returns false;
        /// the others let the exception reach the caller.
        /// </summary>
        public bool AutoPreview
        {
            set{ App.SaveRegSetting("Settings", "ViewAutoPreview", value.ToString());}
            get
            {
                try{return App.CBln(App.GetRegSetting("Settings", "ViewAutoPreview", "False"));}
                catch{return false;}
            }
        }



        public bool LogToFile
        {
            set{ App.SaveRegSetting("Settings", "LogToFile", value.ToString()); }
            get{ return App.CBln(App.GetRegSetting("Settings", "LogToFile", "True"));}
        }
        
        /// <summary>
        /// The registry key is ShowLog, not DisplayLog.
        /// </summary>
        public bool DisplayLog
        {
            set{ App.SaveRegSetting("Settings", "ShowLog", value.ToString()); }
            get{ return App.CBln(App.GetRegSetting("Settings", "ShowLog", "True"));}
        }


        public bool DisplayPreviewPane
        {
            set{ App.SaveRegSetting("Settings", "ViewPreviewPane", value.ToString()); }
            get{ return App.CBln(App.GetRegSetting("Settings", "ViewPreviewPane", "True"));}
        }

        public bool DisplayTitlePanel
        {
            set{ App.SaveRegSetting("Settings", "ViewTitlePanel", value.ToString()); }
            get{ return App.CBln(App.GetRegSetting("Settings", "ViewTitlePanel", "True"));}
        }


        /// <summary>
        /// Saved as the underlying number, so Large is stored as "32". The getter casts whatever
        /// integer it parses without checking it, so a stored 24 yields an IconSize that is neither
        /// Small nor Large, and non-numeric text throws FormatException.
        /// </summary>
        public IconSize MainToolbarIconSize
        {
            set{ App.SaveRegSetting("Settings", "MainToolbarIconSize", ((Int32)value).ToString("d") ); }
            get{ return (IconSize)Int32.Parse(App.GetRegSetting("Settings", "MainToolbarIconSize", ((Int32)IconSize.Small).ToString()));}
        }


        public bool DisplayStatusBar
        {
            set{ App.SaveRegSetting("Settings", "ViewStatusBar", value.ToString()); }
            get{ return App.CBln(App.GetRegSetting("Settings", "ViewStatusBar", "True"));}
        }


        /// <summary>
        /// The key is ShowMainToolbarCaptions; like the other display flags it defaults to True.
        /// </summary>
        public bool DisplayMainToolbarCaptions
        {
            set{ App.SaveRegSetting("Settings", "ShowMainToolbarCaptions", value.ToString()); }
            get{ return App.CBln(App.GetRegSetting("Settings", "ShowMainToolbarCaptions", "True"));}
        }

        public bool DisplayMainToolbar
        {
            set{ App.SaveRegSetting("Settings", "ShowMainToolbar", value.ToString()); }
            get{ return App.CBln(App.GetRegSetting("Settings", "ShowMainToolbar", "True"));}
        }

        /// <summary>
        /// Saved by enum name and parsed ignoring case, so "detailed" reads as DETAILED; an unknown
        /// name makes Enum.Parse throw ArgumentException. An unset value defaults to DETAILED.
        /// </summary>
        public Util.LogLevel LogLevel
        {
            set{ App.SaveRegSetting("Settings", "LogLevel", value.ToString()); }
            get
            {
                string loggingLevel = App.GetRegSetting("Settings", "LogLevel", Util.LogLevel.DETAILED.ToString());
                return (Util.LogLevel)Enum.Parse(typeof(Util.LogLevel), loggingLevel, true);
            }
        }

        public bool FocusLogWindow
        {
            set{ App.SaveRegSetting("Settings", "FocusLogWindow", value.ToString()); }
            get{ return App.CBln(App.GetRegSetting("Settings", "FocusLogWindow", "True"));}
        }

        /// <summary>
        /// The four bounds default to 0 when unset, and Int32.Parse throws on stored text that is
        /// not a whole number, such as an empty string.
        /// </summary>
        public int MainForm_Top
        {
            set{ App.SaveRegSetting("Settings", "MainForm_Top", value.ToString()); }
            get{ return Int32.Parse(App.GetRegSetting("Settings", "MainForm_Top", "0"));}
        }

        public int MainForm_Left
        {
            set{ App.SaveRegSetting("Settings", "MainForm_Left", value.ToString()); }
            get{ return Int32.Parse(App.GetRegSetting("Settings", "MainForm_Left", "0"));}
        }

        public int MainForm_Height
        {
            set{ App.SaveRegSetting("Settings", "MainForm_Height", value.ToString()); }
            get{ return Int32.Parse(App.GetRegSetting("Settings", "MainForm_Height", "0"));}
        }

        public int MainForm_Width
        {
            set{ App.SaveRegSetting("Settings", "MainForm_Width", value.ToString()); }
            get{ return Int32.Parse(App.GetRegSetting("Settings", "MainForm_Width", "0"));}
        }


        /// <summary>
        /// Defaults to True, so with nothing stored this reads as maximized whatever the stored
        /// bounds are.
        /// </summary>
        public bool MainForm_Maximize
        {
            set{ App.SaveRegSetting("Settings", "MainForm_Maximize", value.ToString()); }
            get{ return App.CBln(App.GetRegSetting("Settings", "MainForm_Maximize", "True"));}
        }

        /// <summary>
        /// Stored under the key HoverRows, which differs from the property name.
        /// </summary>
        public bool ArticleListHoverRows
        {
            set{ App.SaveRegSetting("Settings", "HoverRows", value.ToString()); }
            get{ return App.CBln(App.GetRegSetting("Settings", "HoverRows", "True"));}
        }

        /// <summary>
        /// Stored under ArticleList_Height; an unset value reads as 160.
        /// </summary>
        public int ArticleListHeight
        {
            set{ App.SaveRegSetting("Settings", "ArticleList_Height", value.ToString()); }
            get{ return Int32.Parse(App.GetRegSetting("Settings", "ArticleList_Height", "160"));}
        }
       

        #endregion
    }
}
