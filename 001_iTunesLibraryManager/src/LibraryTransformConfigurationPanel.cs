// SHELL ONLY (issue 3 open).
using System.Windows.Forms;

namespace iTunesLibraryManager
{
	public class LibraryTransformConfigurationPanel : UserControl
	{
		public LibraryTransformConfigurationPanel(LibraryTransformConfiguration config, iTunesLibraryManager mainForm)
		{
		}

		public void updateSelectedPlaylistsLabel(int count)
		{
		}
	}
}
