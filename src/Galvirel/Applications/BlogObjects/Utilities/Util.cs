using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace Galvirel.Applications.BlogObjects.Utilities
{
	/// <summary>
	/// Helpers of the object library, and the log levels and severities that the library and
	/// the application share.
	/// </summary>
	public class Util
	{
		/// <summary>
		/// How much is logged, from nothing to everything; a message is logged when its level is
		/// not above the chosen one.
		/// </summary>
		public enum LogLevel
		{
			NONE,
			BASIC,
			DETAILED,
			DEBUG
		}

		/// <summary>
		/// How serious a logged event is, in increasing order.
		/// </summary>
		public enum LogEventSeverity
		{
			Debug,
			Normal,
			Warning,
			Error,
			MajorError,
			Critical
		}

		protected Util()
		{
		}

		/// <summary>
		/// An id made from a text such as an article's title: its letters and digits in lower
		/// case, each other run of characters as one underscore. A text with neither gives a
		/// random id.
		/// </summary>
		public static string CreateId(string text)
		{
			StringBuilder sb = new StringBuilder();
			bool gap = false;
			foreach (char c in text.Trim().ToLower())
			{
				if (Char.IsLetterOrDigit(c))
				{
					if (gap && sb.Length > 0)
					{
						sb.Append('_');
					}
					sb.Append(c);
					gap = false;
				}
				else
				{
					gap = true;
				}
			}
			return sb.Length > 0 ? sb.ToString() : CreateId("ID", 16);
		}

		/// <summary>
		/// A unique id: the prefix followed by length random letters and digits.
		/// </summary>
		public static string CreateId(string prefix, int length)
		{
			return prefix + MiscUtil.RandomString(length, true);
		}

		/// <summary>
		/// The text at an http(s) or file URL, or in a file; throws when it can't be read.
		/// </summary>
		public static string StringFromURL(string url)
		{
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
			{
				using (WebClient client = new WebClient())
				{
					client.Encoding = Encoding.UTF8;
					return client.DownloadString(uri);
				}
			}
			if (uri != null && uri.IsFile)
			{
				url = uri.LocalPath;
			}
			return File.ReadAllText(url);
		}

		/// <summary>
		/// Plain text as HTML: markup characters escaped and line breaks kept.
		/// </summary>
		public static string TextToHtml(string text)
		{
			return HttpUtility.HtmlEncode(text).Replace("\r\n", "\n").Replace("\n", "<br />\r\n");
		}
	}
}
