using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Galvirel
{
	/// <summary>
	/// General helpers for files, dates, loose booleans and stored values.
	/// </summary>
	public class MiscUtil
	{
		private static Random random = new Random();

		private MiscUtil()
		{
		}

		public static Random Random
		{
			get
			{
				return random;
			}
		}

		/// <summary>
		/// A loose boolean: true, yes, on and any non-zero number are true; null, "" and anything
		/// else are false.
		/// </summary>
		public static bool CBln(object value)
		{
			if (value == null)
			{
				return false;
			}
			if (value is bool)
			{
				return (bool)value;
			}
			string s = value.ToString().Trim().ToLower();
			double d;
			if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				return d != 0;
			}
			return s == "true" || s == "yes" || s == "on" || s == "y";
		}

		/// <summary>
		/// The extension with its dot, for example ".blog"; "" when there is none.
		/// </summary>
		public static string GetFileExtension(string path)
		{
			return GetFileExtension(path, false);
		}

		/// <summary>
		/// The extension, without its dot when stripDot is set.
		/// </summary>
		public static string GetFileExtension(string path, bool stripDot)
		{
			string name = GetFileName(path);
			int dot = name.LastIndexOf(".");
			if (dot < 0)
			{
				return "";
			}
			return stripDot ? name.Substring(dot + 1) : name.Substring(dot);
		}

		/// <summary>
		/// Everything before the last slash or backslash; "" when there is none.
		/// </summary>
		public static string GetFileDir(string path)
		{
			int i = Math.Max(path.LastIndexOf("\\"), path.LastIndexOf("/"));
			return i < 0 ? "" : path.Substring(0, i);
		}

		public static string GetFileName(string path)
		{
			int i = Math.Max(path.LastIndexOf("\\"), path.LastIndexOf("/"));
			return path.Substring(i + 1);
		}

		/// <summary>
		/// Creates the folder and every missing folder above it.
		/// </summary>
		public static void CreatePath(string dir)
		{
			if (dir != "")
			{
				Directory.CreateDirectory(dir);
			}
		}

		/// <summary>
		/// Shifts each character by the key, so that stored values are not plain text;
		/// ASCIIDecode with the same key gives the value back.
		/// </summary>
		public static string ASCIIEncode(string s, int key)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				sb.Append((char)(c + key));
			}
			return sb.ToString();
		}

		public static string ASCIIDecode(string s, int key)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				sb.Append((char)(c - key));
			}
			return sb.ToString();
		}

		/// <summary>
		/// An RFC-822 date, as articles store them: in local time with its offset, or in GMT.
		/// </summary>
		public static string DateToRFC822String(DateTime d, bool localTime)
		{
			if (!localTime)
			{
				return d.ToUniversalTime().ToString("ddd, dd MMM yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " GMT";
			}
			TimeSpan offset = TimeZone.CurrentTimeZone.GetUtcOffset(d);
			string sign = offset < TimeSpan.Zero ? "-" : "+";
			offset = offset.Duration();
			return d.ToString("ddd, dd MMM yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " " + sign + offset.Hours.ToString("00") + offset.Minutes.ToString("00");
		}

		public static string GetCurrentDateString()
		{
			return DateToRFC822String(DateTime.Now, true);
		}

		/// <summary>
		/// Reads a date written in any common form, RFC-822 included; throws when it is none.
		/// </summary>
		public static DateTime ParseDateTime(string s)
		{
			s = s.Trim();
			if (s.Length > 5 && s[3] == ',' && Char.IsLetter(s[0]))
			{
				// The day of the week adds nothing, and a wrong one would fail the parse.
				s = s.Substring(4).Trim();
			}
			if (s.EndsWith(" GMT") || s.EndsWith(" UT"))
			{
				s = s.Substring(0, s.LastIndexOf(" ")) + " +0000";
			}
			if (s.Length > 5 && (s[s.Length - 5] == '+' || s[s.Length - 5] == '-') && s[s.Length - 6] == ' ')
			{
				// "+0100" as the parser wants it: "+01:00".
				s = s.Substring(0, s.Length - 2) + ":" + s.Substring(s.Length - 2);
			}
			return DateTime.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Random letters (and digits when digits is set), for temporary names and ids.
		/// </summary>
		public static string RandomString(int length, bool digits)
		{
			string chars = digits ? "abcdefghijklmnopqrstuvwxyz0123456789" : "abcdefghijklmnopqrstuvwxyz";
			StringBuilder sb = new StringBuilder(length);
			lock (random)
			{
				for (int i = 0; i < length; i++)
				{
					sb.Append(chars[random.Next(chars.Length)]);
				}
			}
			return sb.ToString();
		}
	}
}
