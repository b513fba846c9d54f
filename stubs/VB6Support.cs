// Stand-in for the two members of Microsoft.VisualBasic.Compatibility's VB6.Support that this program
// calls; that assembly is not part of Mono.
using System.Drawing;

namespace Microsoft.VisualBasic.Compatibility.VB6
{
	public sealed class Support
	{
		private Support()
		{
		}

		public static float TwipsPerPixelX()
		{
			using (Graphics g = Graphics.FromImage(new Bitmap(1, 1)))
				return 1440f / g.DpiX;
		}

		public static float TwipsPerPixelY()
		{
			using (Graphics g = Graphics.FromImage(new Bitmap(1, 1)))
				return 1440f / g.DpiY;
		}
	}
}
