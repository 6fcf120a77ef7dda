// SHELL ONLY (issue 4 open).
using System.Windows.Forms;

namespace iTunesLibraryManager
{
	public class iTunesPlaylistSummaryViewer : Form
	{
		public iTunesPlaylistSummaryViewer(LibraryStatistics stats)
		{
		}
	}
}
