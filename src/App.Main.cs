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


using Galvirel;
using Galvirel.Applications.BlogObjects;
using Galvirel.Applications.BlogObjects.Rss;
using Galvirel.Applications.BlogObjects.Collections;
using Galvirel.Applications.BlogObjects.Publishing;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2
{
    public partial class App
    {
        /* core application start and management routines */
        [STAThread]
        public static void Main(string[] args)
        {
            // Arguments are stored first, so they are already set before the PrevInstance check
            // and Start run.
            StartupArgs = args;
            // When PrevInstance reports true, Main returns at once, with no expiry check and no
            // Start.
            if (PrevInstance(true)) { return; }

            DateTime expDate = DateTime.Parse("January 30, 2004");
            // DateTime.Now is local time and the parsed date has no time part, so only a moment
            // after midnight at its start counts as expired, and then just the message box is
            // shown.
            if (DateTime.Now > expDate)
            { MessageBox.Show("This pre-release software has expired. Please visit http://www.weblog-client.example/ to obtain an update.", "PowerBlog Personal Client has expired"
                ); }
            else
            {
                // The key is set only on the unexpired path, before Start is called.
                Globals.LicenseKey = AppKey;
                Start();
            }
        }
    }
}
