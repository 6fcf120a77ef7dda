/*
 * Checks the playlist picker and the playlist summary viewer by reaching their private controls
 * through reflection, ticking nodes or setting filters as a user would, and then reading back what
 * each form reports. The picker test builds a nested tree, changes the ticks and calls the OK
 * handler directly. The viewer test changes the name filter and the kind box in turn and recounts
 * the list after each change.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace iTunesLibraryManager.Tests
{
	public class PlaylistDialogTests
	{
		/// <summary>
		/// Reads a private instance field by its exact name. A misspelt name makes GetField return
		/// null, so the call fails with a NullReferenceException instead of an assertion message.
		/// </summary>
		internal static T Field<T>(object form, string name)
		{
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>
		/// Tag holds the id that the picker reports back. Giving SelectedImageIndex the same value
		/// as ImageIndex keeps the icon from changing when the node is selected.
		/// </summary>
		static TreeNode Playlist(string name, string id, int imageIndex)
		{
			TreeNode tn = new TreeNode(name);
			tn.Tag = id;
			tn.ImageIndex = imageIndex;
			tn.SelectedImageIndex = imageIndex;
			return tn;
		}

		[Fact]
		public void OkReturnsTheIdsOfTheTickedNodesAtEveryLevel()
		{
			// As Library's GET_PLAYLIST_TREE builds it: a root whose children are the top-level
			// playlists, a folder (image 0) holding its own.
			TreeNode root = new TreeNode("Root Playlists Node");
			TreeNode folder = Playlist("Folder", "F1", 0);
			folder.Nodes.Add(Playlist("Top Rated", "S1", 2));
			folder.Nodes.Add(Playlist("Road Mix", "P2", 1));
			root.Nodes.Add(Playlist("Party", "P1", 1));
			root.Nodes.Add(folder);
			root.Nodes.Add(Playlist("Genius Mix", "G1", 3));
			SelectedPlaylistsCollection saved = new SelectedPlaylistsCollection();
			saved.addPlaylist("P1");

			PlaylistSelector f = new PlaylistSelector(root, saved);
			TreeView tv = Field<TreeView>(f, "tvPlaylists");
			// The root itself is not shown. Its three children become the top-level nodes: Party,
			// Folder and Genius Mix.
			Assert.Equal(3, tv.Nodes.Count);
			Assert.True(tv.Nodes[0].Checked);
			Assert.False(tv.Nodes[1].Checked);

			tv.Nodes[0].Checked = false;
			// This ticks Top Rated inside Folder, so the result must include ticks from below the
			// top level.
			tv.Nodes[1].Nodes[0].Checked = true;
			tv.Nodes[2].Checked = true;
			// The handler is called with a null sender, just as a button click would call it.
			f.GetType().GetMethod("btnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, EventArgs.Empty });

			Assert.True(f.okClicked);
			Assert.Equal(2, f.selectedPlaylistCount);
			// Ids are listed in tree order and only for ticked nodes: Party was unticked, Folder
			// stays unticked, so the result is S1 then G1.
			Assert.Equal("S1, G1", f.selectedPlaylists.ToString());
			// The collection handed to the picker is left as it was; the new choice is only in
			// selectedPlaylists.
			Assert.True(saved.contains("P1"));
		}

		[Fact]
		public void ViewerNarrowsThePlaylistsByKindAndByName()
		{
			LibraryStatistics stats = new LibraryStatistics();
			stats.addPlaylistSummary(new iTunesPlaylistSummary("Rock Mix", false, 3));
			stats.addPlaylistSummary(new iTunesPlaylistSummary("Top Rated", true, 5));
			stats.addPlaylistSummary(new iTunesPlaylistSummary("Rock Smart", true, 2));
			stats.addPlaylistSummary(new iTunesPlaylistSummary("Jazz", false, 1));

			iTunesPlaylistSummaryViewer viewer = new iTunesPlaylistSummaryViewer(stats);
			ListView lv = Field<ListView>(viewer, "lvPlaylists");
			Assert.Equal(4, lv.Items.Count);

			// The filter ignores case, so "rOCK" keeps Rock Mix and Rock Smart, which is 2 of the
			// 4 items.
			Field<TextBox>(viewer, "tbFilter").Text = "rOCK";
			Assert.Equal(2, lv.Items.Count);

			// The kind filter combines with the name filter. Index 2 keeps only smart playlists,
			// and the sub-items give the kind and the count.
			Field<ComboBox>(viewer, "cbKind").SelectedIndex = 2;
			Assert.Single(lv.Items);
			Assert.Equal(new string[] { "Rock Smart", "Smart", "2" },
				new string[] { lv.Items[0].Text, lv.Items[0].SubItems[1].Text, lv.Items[0].SubItems[2].Text });

			Field<ComboBox>(viewer, "cbKind").SelectedIndex = 1;
			Assert.Equal("Rock Mix", lv.Items[0].Text);
			Assert.Single(lv.Items);
		}
	}
}
