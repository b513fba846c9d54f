using System.Threading;

namespace Galvirel
{
	/// <summary>
	/// State the application hands to the library at start-up.
	/// </summary>
	public class Globals
	{
		/// <summary>
		/// The folder where the library keeps user data.
		/// </summary>
		public static string AppUserPath = "";
		public static string LicenseKey = "";
		/// <summary>
		/// The drop types are built in, so they are loaded once the library is.
		/// </summary>
		public static bool DropTypesLoaded = true;
		public static bool AutoLoadRemoteDropTypes = false;
		/// <summary>
		/// A background thread the application ends on exit, when one runs.
		/// </summary>
		public static Thread BgThread = null;

		private Globals()
		{
		}
	}
}
