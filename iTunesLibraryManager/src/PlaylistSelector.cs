/*
 * Copies a caller's playlist tree into a check-box tree view and ticks each node whose Tag, a
 * playlist ID string, is in the given selection. When OK is clicked, it walks the whole tree and
 * gathers the Tag of every ticked node into a new collection and count. Callers read okClicked,
 * selectedPlaylists and selectedPlaylistCount after the form closes. selectedPlaylists is assigned
 * only in the OK handler, so it is meaningful only when okClicked is true.
 */
using System;
using System.Windows.Forms;

namespace iTunesLibraryManager
{
	/// <summary>
	/// Shows the playlist tree that Library builds, with a check box on every playlist and folder.
	/// </summary>
	public class PlaylistSelector : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView tvPlaylists;
		private System.Windows.Forms.ImageList imageListPlaylists;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// Starts false and is set true only by OK; Cancel, or Escape through CancelButton, sets it
		/// false.
		/// </summary>
		public bool okClicked = false;
		/// <summary>
		/// Counts ticked nodes at every depth, folders included. A ticked folder with two ticked
		/// playlists under it gives 3.
		/// </summary>
		public int selectedPlaylistCount = 0;
		public SelectedPlaylistsCollection selectedPlaylists;

		/// <summary>
		/// The children of the root node are copied, so the caller's tree is left as it was. Each
		/// node is checked when its Tag, the Playlist Persistent ID, is in the given selection.
		/// </summary>
		public PlaylistSelector(TreeNode playlists, SelectedPlaylistsCollection selectedPlaylists)
		{
			InitializeComponent();

			foreach (TreeNode node in playlists.Nodes)
			{
				// Clone copies each subtree, so ticking in this dialog never touches the caller's
				// nodes.
				this.tvPlaylists.Nodes.Add((TreeNode)node.Clone());
			}
			checkSelectedNodes(this.tvPlaylists.Nodes, selectedPlaylists);
		}

		private void checkSelectedNodes(TreeNodeCollection nodes, SelectedPlaylistsCollection selection)
		{
			foreach (TreeNode node in nodes)
			{
				// Every node is assigned, so nodes not in the selection are unticked even if the
				// source tree had them ticked.
				node.Checked = selection.contains((string)node.Tag);
				checkSelectedNodes(node.Nodes, selection);
			}
		}

		private void addCheckedNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				// A folder's tick does not imply its children; each node counts only by its own
				// box, and the recursion also descends under unticked nodes.
				if (node.Checked)
				{
					this.selectedPlaylists.addPlaylist((string)node.Tag);
					this.selectedPlaylistCount++;
				}
				addCheckedNodes(node.Nodes);
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// A fresh collection and a zeroed count make the result hold only what is ticked now.
			this.selectedPlaylists = new SelectedPlaylistsCollection();
			this.selectedPlaylistCount = 0;
			addCheckedNodes(this.tvPlaylists.Nodes);
			this.okClicked = true;
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.okClicked = false;
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tvPlaylists = new System.Windows.Forms.TreeView();
			this.imageListPlaylists = new System.Windows.Forms.ImageList(this.components);
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tvPlaylists
			// 
			this.tvPlaylists.CheckBoxes = true;
			this.tvPlaylists.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvPlaylists.ImageIndex = 1;
			this.tvPlaylists.ImageList = this.imageListPlaylists;
			this.tvPlaylists.Location = new System.Drawing.Point(10, 10);
			this.tvPlaylists.Name = "tvPlaylists";
			this.tvPlaylists.SelectedImageIndex = 1;
			this.tvPlaylists.Size = new System.Drawing.Size(344, 376);
			this.tvPlaylists.TabIndex = 0;
			// 
			// imageListPlaylists
			// 
			// Images 0 folder, 1 playlist, 2 smart, 3 genius, as Library sets ImageIndex; all
			// four are blank placeholders.
			this.imageListPlaylists.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListPlaylists.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListPlaylists.Images.Add(new System.Drawing.Bitmap(16, 16));
			this.imageListPlaylists.Images.Add(new System.Drawing.Bitmap(16, 16));
			this.imageListPlaylists.Images.Add(new System.Drawing.Bitmap(16, 16));
			this.imageListPlaylists.Images.Add(new System.Drawing.Bitmap(16, 16));
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Controls.Add(this.btnOK);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Location = new System.Drawing.Point(10, 386);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(344, 40);
			this.panelButtons.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(188, 10);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 30);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(269, 10);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 30);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// PlaylistSelector
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(364, 436);
			this.Controls.Add(this.tvPlaylists);
			this.Controls.Add(this.panelButtons);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PlaylistSelector";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Choose Playlists";
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
