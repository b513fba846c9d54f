/*
 * Declares an icon size enum whose underlying values, 16 and 32, are what ViewConfig stores, and
 * two delegates taking status update event arguments.
 */
using System.Windows.Forms;

namespace Galvirel.Applications.BlogObjects.PowerBlog.PersonalClient2
{
	#region "public enums"
	public enum IconSize : int
	{
		Small = 16,
		Large = 32
	}
	#endregion
}

namespace Galvirel.Applications
{
	#region "public delegates"
	public delegate void TempStatusTextEventHandler(object sender, StatusUpdateEventArgs e);
	public delegate void LoadStatusUpdateEventHandler(object sender, StatusUpdateEventArgs e);
	#endregion
}
