namespace Galvirel.Applications.BlogObjects
{
	/// <summary>
	/// What the media player is playing now. No media player runs here, so nothing is playing
	/// and each field is empty.
	/// </summary>
	public class WMP
	{
		private WMP()
		{
		}

		public static string Title
		{
			get
			{
				return "";
			}
		}

		public static string Author
		{
			get
			{
				return "";
			}
		}

		public static string Album
		{
			get
			{
				return "";
			}
		}

		public static string DurationString
		{
			get
			{
				return "";
			}
		}
	}
}
