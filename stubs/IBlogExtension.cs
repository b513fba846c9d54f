// Stand-in for Syndication.Extensibility.IBlogExtension, the "blog this" plug-in interface of RSS
// readers, which can't be had here: the interface with the members this program's plug-in implements.
using System.Windows.Forms;
using System.Xml.XPath;

namespace Syndication.Extensibility
{
	public interface IBlogExtension
	{
		/// <summary>The reader hands an item (an RSS fragment) to the plug-in.</summary>
		void BlogItem(IXPathNavigable rssFragment, bool edited);

		bool HasEditingGUI { get; }

		string DisplayName { get; }

		void Configure(IWin32Window parent);

		bool HasConfiguration { get; }
	}
}
