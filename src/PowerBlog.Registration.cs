/*
 * Decides whether the trial copy may still run by keeping its start date in two places: an encoded
 * file beside the executable and an encoded registry value. IsRegistered returns true, so
 * CheckRegistration and IsExpired return at their first test, and the date logic runs only if that
 * property changes. When it does, CheckRegistration first checks that the two stored dates agree,
 * then IsExpired moves the start date forward by time the program sat unused and reports expiry
 * after 30 days. ResetDates and both date setters rewrite the file and the registry, so later
 * reads see the new dates.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.AllaFenOnline;
using Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2.Gui;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2
{
    public class Registration
    {
        /// <summary>
        /// Win32 call that reports whether the machine has an internet connection; the flags it
        /// writes out are discarded.
        /// </summary>
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);

        public const string RegisterUrl = "http://www.blog-client.example/App/PersonalClient/v2/UpgradeFree/";

        public Registration()
        {
        }

        /// <summary>
        /// Fixed at true, which makes IsExpired and CheckRegistration return before any date is
        /// read.
        /// </summary>
        public static bool IsRegistered
        {
            get
            {
				return true;
            }
        }

        private static bool NetVerifyAccount(string email, string txn)
        {
            var p = new VerifyReg();
            bool ret = p.VerifyRegistration("PowerBlog.PersonalClient.2", email, txn);
            return ret;
        }

        /// <summary>
        /// Asks the system afresh on each access; nothing is cached.
        /// </summary>
        public static bool IsConnectedToInternet
        {
            get
            {
                int Desc;
                return InternetGetConnectedState(out Desc, 0);
            }
        }

        /// <summary>
        /// Identifies if the trial period has run out. The trial is good for
        /// 30 days from the registration date.
        /// </summary>
        public static bool IsExpired
        {
            get
			{
				if (IsRegistered == true)
				{
					return false;
				}

                // App.LastRun is taken as the last time the program was used; the gap from then to
                // now decides how far the start date is moved.
                DateTime appLastrun = App.LastRun;

                long regDate = appLastrun.Ticks;
                long tickNow = DateTime.Now.Ticks;
                // The length of one day in ticks, computed from the clock rather than written as a
                // constant.
                long tickTomorrow = DateTime.Now.AddDays(1).Ticks - tickNow;
                long tickLastRun = tickNow - regDate;

                // Days away beyond a two-day grace do not count toward the trial: a last run 5
                // days ago moves the start date forward 3 days, and both the file and the registry
                // are rewritten with it.
                if (tickLastRun > tickTomorrow * 2)
                {
                    tickLastRun = tickLastRun - (tickTomorrow * 2);
                    long fromTick = RegDate.Ticks;
                    long toTick = fromTick + tickLastRun;
                    DateTime toDate = new DateTime(toTick);
                    FileDate = toDate;
                    RegDate = toDate;
                }

               	DateTime appRegdate = RegDate;
                TimeSpan dstRegdaet = DateTime.Now - appRegdate;
                // The span is checked both ways, so a start date more than 30 days in the future
                // also counts as expired.
                if (dstRegdaet.Days > 30 || dstRegdaet.Days < -30)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Checks to see if the basic registration has been expired.
        /// </summary>
        internal static bool CheckRegistration(bool throwException)
        {
			if ( IsRegistered == true )
			{
				return true;
			}              
			// The agreement check runs before the expiry test and throws UnregisteredException on
			// a mismatch, even when throwException is false.
			CheckCorruptHaxx0red();
			if ( IsExpired == true )
            {
                if (throwException == true)
                {
                    throw new UnregisteredException("This trial version has expired.");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the same moment to both stores, which makes them agree for CheckCorruptHaxx0red.
        /// </summary>
        internal static void ResetDates()
        {
            DateTime now = DateTime.Now;
            FileDate = now;
            RegDate = now;
        }

        /// <summary>
        /// With the file present, the registry value must exist (if missing it is rebuilt from the
        /// file date) and lie within about a day of the file date. Without the file, a missing
        /// registry value restarts the trial from now, while a value that is found throws inside
        /// the try and is swallowed, leaving both stores as they are.
        /// </summary>
        private static void CheckCorruptHaxx0red() 
        {
            if ( File.Exists(System.Windows.Forms.Application.ExecutablePath + ".reg") )
            {
                //attempt to ensure that the reg key exists
                RegistryKey rk = App.RegKey;
                try 
                {
                    object o = rk.GetValue(MiscUtil.ASCIIDecode("l33t_haxx0r", 2), null);
                    if (o == null)
                    {
                        //the key doesn't exist, assume they deleted the regkey
                        //set the reg key to match the file date.
                        RegDate = FileDate;
                    }
                    long ticks = RegDate.Ticks - FileDate.Ticks;
                    //One day is 864,000,000,000 ticks. Allow a drift of a little over one day either way.
                    if (ticks < -1000000000000L || ticks > 1000000000000L)
                    {
                        throw new Exception("No match");
                    }
                }
                catch (Exception e) 
                {
                    // Every failure inside the try, including a file or registry value that cannot
                    // be read or parsed, comes out as this single exception type, with the cause
                    // kept as its inner exception.
                    throw new UnregisteredException("Haxx0r! Or maybe you just had to do a system reinstall recently. Oh well, bye.",e);
                }
            } 
            else 
            {
                RegistryKey rk = App.RegKey;
                try 
                {
                    object o = rk.GetValue(MiscUtil.ASCIIEncode("l33t_haxx0r", 2), null);
                    if (o != null) 
                    { 
                        throw new Exception("Non-null match");
                    }
                    //can't find it, assume the user uninstalled and reinstalled
                    //reset the dates.
                    ResetDates();
                }
                catch (Exception) 
                {
                }
            }
        }

        /// <summary>
        /// The file holds the date text encoded with key 47 and is opened anew on each get and set;
        /// getting it throws when the file does not exist.
        /// </summary>
        internal static DateTime FileDate
        {
            get
            {
                StreamReader sr = File.OpenText(System.Windows.Forms.Application.ExecutablePath + ".reg");
                string str = sr.ReadToEnd();
                sr.Close();
                return DateTime.Parse(MiscUtil.ASCIIDecode(str, 47));
            }
            set
            {
                StreamWriter sw = File.CreateText(System.Windows.Forms.Application.ExecutablePath + ".reg");
				sw.Write(MiscUtil.ASCIIEncode(value.ToString(), 47));
                sw.Close();
            }
        }

        /// <summary>
        /// Stored under App.RegKey with key 49; a value that cannot be parsed yields the current
        /// time rather than an exception.
        /// </summary>
        internal static DateTime RegDate
        {
            get
            {
                RegistryKey rk = App.RegKey;
				string r1 = rk.GetValue(MiscUtil.ASCIIEncode("l33t_haxx0r", 2), MiscUtil.ASCIIDecode(DateTime.Now.ToString(), 49)).ToString();
                DateTime dt;
				try
                {
                    dt = DateTime.Parse(MiscUtil.ASCIIDecode(r1, 49));
                }
                catch
                {
                    dt = DateTime.Now;
                }
                return dt;
            }
            set
            {
                RegistryKey rk = App.RegKey;
                rk.SetValue(MiscUtil.ASCIIEncode("l33t_haxx0r", 2), MiscUtil.ASCIIEncode(value.ToString(), (int)49));
            }
        }

        /// <summary>
        /// Application.Run starts a message loop for the form and blocks until the form closes.
        /// </summary>
        public static void ShowRegistrationDialog()
        {
            var regForm = new RegistrationForm();
            System.Windows.Forms.Application.Run(regForm);
            var dr =regForm.DialogResult;
        }

		/// <summary>
		/// Opens the registration page in the user's external browser.
		/// </summary>
		public static void GoUrl()
		{
            App.OpenExternalBrowser(RegisterUrl);
        }

        /// <summary>
        /// Raised by the trial checks: CheckRegistration throws it on expiry, and
        /// CheckCorruptHaxx0red throws it when the stored dates disagree or cannot be read.
        /// </summary>
        public class UnregisteredException : Exception
        {
            public UnregisteredException(string Message)
                : base(Message) { }
            public UnregisteredException(string Message, Exception InnerException)
                : base(Message, InnerException) { }
        }
    }
}
