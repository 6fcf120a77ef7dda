// SHELL ONLY (issue 4 open).
using System.Windows.Forms;

namespace iTunesLibraryManager
{
	public class PlaylistSelector : Form
	{
		public bool okClicked = false;
		public int selectedPlaylistCount = 0;
		public SelectedPlaylistsCollection selectedPlaylists;

		public PlaylistSelector(TreeNode playlists, SelectedPlaylistsCollection selectedPlaylists)
		{
		}
	}
}
