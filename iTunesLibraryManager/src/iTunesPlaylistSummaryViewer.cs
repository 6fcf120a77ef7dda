/*
 * Lists the playlists of a LibraryStatistics in a details view, with name, kind and track count. A
 * kind drop-down chooses among all, standard or smart playlists, and a text box filters by name.
 * Every change to either control queries the statistics again and rebuilds the whole list. The
 * first fill happens in the constructor, when selecting the first drop-down entry raises the
 * change event.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace iTunesLibraryManager
{
    /// <summary>
    /// Lists the analysed library's playlists with their kind and track count, narrowed by kind
    /// and by a name filter.
    /// </summary>
    public class iTunesPlaylistSummaryViewer : System.Windows.Forms.Form
    {
        private LibraryStatistics stats;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelKind;
        private System.Windows.Forms.ComboBox cbKind;
        private System.Windows.Forms.Label labelFilter;
        private System.Windows.Forms.TextBox tbFilter;
        private System.Windows.Forms.ListView lvPlaylists;
        private System.Windows.Forms.ColumnHeader chName;
        private System.Windows.Forms.ColumnHeader chKind;
        private System.Windows.Forms.ColumnHeader chTracks;

        public iTunesPlaylistSummaryViewer(LibraryStatistics stats)
        {
            InitializeComponent();

            // Must be set before SelectedIndex below, because that assignment raises
            // SelectedIndexChanged, which reads stats.
            this.stats = stats;
            cbKind.SelectedIndex = 0;
        }

        /// <summary>
        /// An empty filter is passed as null, which keeps every playlist.
        /// </summary>
        private void displayPlaylists()
        {
            string filter = (tbFilter.Text.Length > 0) ? tbFilter.Text : null;
            ArrayList playlists;
            // Indexes follow the drop-down items: 0 All, 1 Standard, 2 Smart. Index 0 and any
            // other value fall through to all playlists.
            if (cbKind.SelectedIndex == 1)
            {
                playlists = stats.getStandardPlaylists(filter);
            }
            else if (cbKind.SelectedIndex == 2)
            {
                playlists = stats.getSmartPlaylists(filter);
            }
            else
            {
                playlists = stats.getAllPlaylists(filter);
            }

            // Suspends redrawing while the list is cleared and refilled.
            lvPlaylists.BeginUpdate();
            lvPlaylists.Items.Clear();
            foreach (iTunesPlaylistSummary playlist in playlists)
            {
                string kind = "Standard";
                // Genius is tested first, so a playlist that is both Genius and smart shows as
                // "Genius".
                if (playlist.isGeniusPlaylist())
                {
                    kind = "Genius";
                }
                else if (playlist.isSmartPlaylist())
                {
                    kind = "Smart";
                }
                lvPlaylists.Items.Add(new ListViewItem(new string[] {
                    playlist.getName(),
                    kind,
                    playlist.getTrackCount().ToString() }));
            }
            lvPlaylists.EndUpdate();
            // The title shows how many playlists matched, for example "Playlists - 12".
            this.Text = "Playlists - " + playlists.Count.ToString();
        }

        private void cbKind_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            displayPlaylists();
        }

        private void tbFilter_TextChanged(object sender, System.EventArgs e)
        {
            // Runs on every keystroke, so the list narrows as the user types.
            displayPlaylists();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelKind = new System.Windows.Forms.Label();
            this.cbKind = new System.Windows.Forms.ComboBox();
            this.labelFilter = new System.Windows.Forms.Label();
            this.tbFilter = new System.Windows.Forms.TextBox();
            this.lvPlaylists = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chKind = new System.Windows.Forms.ColumnHeader();
            this.chTracks = new System.Windows.Forms.ColumnHeader();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.tbFilter);
            this.panelTop.Controls.Add(this.labelFilter);
            this.panelTop.Controls.Add(this.cbKind);
            this.panelTop.Controls.Add(this.labelKind);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(10, 10);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(446, 34);
            this.panelTop.TabIndex = 0;
            // 
            // labelKind
            // 
            this.labelKind.AutoSize = true;
            this.labelKind.Location = new System.Drawing.Point(0, 6);
            this.labelKind.Name = "labelKind";
            this.labelKind.Size = new System.Drawing.Size(31, 13);
            this.labelKind.TabIndex = 0;
            this.labelKind.Text = "Show:";
            // 
            // cbKind
            // 
            this.cbKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbKind.FormattingEnabled = true;
            this.cbKind.Items.AddRange(new object[] {
            "All Playlists",
            "Standard Playlists",
            "Smart Playlists"});
            this.cbKind.Location = new System.Drawing.Point(45, 3);
            this.cbKind.Name = "cbKind";
            this.cbKind.Size = new System.Drawing.Size(140, 21);
            this.cbKind.TabIndex = 1;
            this.cbKind.SelectedIndexChanged += new System.EventHandler(this.cbKind_SelectedIndexChanged);
            // 
            // labelFilter
            // 
            this.labelFilter.AutoSize = true;
            this.labelFilter.Location = new System.Drawing.Point(200, 6);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Size = new System.Drawing.Size(38, 13);
            this.labelFilter.TabIndex = 2;
            this.labelFilter.Text = "Name:";
            // 
            // tbFilter
            // 
            this.tbFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFilter.Location = new System.Drawing.Point(244, 3);
            this.tbFilter.Name = "tbFilter";
            this.tbFilter.Size = new System.Drawing.Size(202, 20);
            this.tbFilter.TabIndex = 3;
            this.tbFilter.TextChanged += new System.EventHandler(this.tbFilter_TextChanged);
            // 
            // lvPlaylists
            // 
            this.lvPlaylists.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chKind,
            this.chTracks});
            this.lvPlaylists.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvPlaylists.FullRowSelect = true;
            this.lvPlaylists.Location = new System.Drawing.Point(10, 44);
            this.lvPlaylists.Name = "lvPlaylists";
            this.lvPlaylists.Size = new System.Drawing.Size(446, 362);
            this.lvPlaylists.TabIndex = 4;
            this.lvPlaylists.UseCompatibleStateImageBehavior = false;
            this.lvPlaylists.View = System.Windows.Forms.View.Details;
            // 
            // chName
            // 
            this.chName.Text = "Name";
            this.chName.Width = 260;
            // 
            // chKind
            // 
            this.chKind.Text = "Kind";
            this.chKind.Width = 80;
            // 
            // chTracks
            // 
            this.chTracks.Text = "Tracks";
            // 
            // iTunesPlaylistSummaryViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(466, 416);
            this.Controls.Add(this.lvPlaylists);
            this.Controls.Add(this.panelTop);
            this.Name = "iTunesPlaylistSummaryViewer";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Text = "Playlists";
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
