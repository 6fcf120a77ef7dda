/*
 * Summarises an analysed library in three list views: found files and missing files grouped by
 * extension, and playlist counts with summed track totals for standard, smart and all playlists.
 * The constructor builds the controls and then fills every list once from the supplied
 * LibraryStatistics. Each file row keeps its list of paths in its Tag, and the View Files buttons
 * hand that list to a PathsViewer. The Resize handler keeps the four quadrants even and centres
 * the buttons, and Analyse Again hands control back to the owning LibraryAnalyser form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace iTunesLibraryManager
{
    public class LibraryAnalyserStandardAnalysisPanel : System.Windows.Forms.UserControl 
    {
        /// <summary>
        /// Owning form, called back by Analyse Again; when null that button does nothing.
        /// </summary>
        private LibraryAnalyser libraryAnalyserForm;
        
        /// <summary>
        /// Source of every number shown; read once in displayStats and passed whole to the
        /// playlists viewer.
        /// </summary>
        private LibraryStatistics stats;
        
        private Panel panelTop;
        
        private Panel panelTopLeft;
        
        private GroupBox groupBoxFoundFiles;
        
        private Panel panelFoundFilesListView;
        
        private ListView lvFoundFiles;
        
        private ColumnHeader columnHeader4;
        
        private ColumnHeader columnHeader6;
        
        private Panel panelFoundFilesButton;
        
        private Button btnViewFoundFiles;
        
        private Panel panelTopRight;
        
        private GroupBox groupBox1;
        
        private Panel panel1;
        
        private ListView lvMissingFiles;
        
        private ColumnHeader columnHeader1;
        
        private ColumnHeader columnHeader2;
        
        private Panel panelMissingFilesButton;
        
        private Button btnViewMissingFiles;
        
        private Panel panelBottomLeft;
        
        private GroupBox groupBoxPlaylists;
        
        private Button btnOpenPlaylistsViewer;
        
        private ListView lvPlaylists;
        
        private ColumnHeader columnHeader3;
        
        private ColumnHeader columnHeader5;
        
        private ColumnHeader columnHeader7;
        
        private Panel panelPlaylistsListView;
        
        private Panel panelOpenPlaylistsViewerButton;
        
        private Panel panelBottom;
        
        private Panel panelBottomRight;
        
        private Button btnAnalyseAgain;
        
        #region Windows Form Designer generated code
        /// <summary>
        /// Nests a top panel and a filling bottom panel, each split into left and right halves; the
        /// sizes set here are only a starting point, since the Resize handler recomputes them. The
        /// playlists list is disabled and not scrollable, so its three fixed rows are display only.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelTopLeft = new System.Windows.Forms.Panel();
            this.groupBoxFoundFiles = new System.Windows.Forms.GroupBox();
            this.btnViewFoundFiles = new System.Windows.Forms.Button();
            this.lvFoundFiles = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.panelFoundFilesButton = new System.Windows.Forms.Panel();
            this.panelFoundFilesListView = new System.Windows.Forms.Panel();
            this.panelTopRight = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lvMissingFiles = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.panelMissingFilesButton = new System.Windows.Forms.Panel();
            this.btnViewMissingFiles = new System.Windows.Forms.Button();
            this.panelBottomLeft = new System.Windows.Forms.Panel();
            this.groupBoxPlaylists = new System.Windows.Forms.GroupBox();
            this.btnOpenPlaylistsViewer = new System.Windows.Forms.Button();
            this.lvPlaylists = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.panelOpenPlaylistsViewerButton = new System.Windows.Forms.Panel();
            this.panelPlaylistsListView = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelBottomRight = new System.Windows.Forms.Panel();
            this.btnAnalyseAgain = new System.Windows.Forms.Button();
            this.panelTop.SuspendLayout();
            this.panelTopLeft.SuspendLayout();
            this.groupBoxFoundFiles.SuspendLayout();
            this.panelFoundFilesButton.SuspendLayout();
            this.panelFoundFilesListView.SuspendLayout();
            this.panelTopRight.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelMissingFilesButton.SuspendLayout();
            this.panelBottomLeft.SuspendLayout();
            this.groupBoxPlaylists.SuspendLayout();
            this.panelOpenPlaylistsViewerButton.SuspendLayout();
            this.panelPlaylistsListView.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelBottomRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.panelTopRight);
            this.panelTop.Controls.Add(this.panelTopLeft);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(580, 248);
            this.panelTop.TabIndex = 0;
            // 
            // panelTopLeft
            // 
            this.panelTopLeft.Controls.Add(this.groupBoxFoundFiles);
            this.panelTopLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTopLeft.Location = new System.Drawing.Point(0, 0);
            this.panelTopLeft.Name = "panelTopLeft";
            this.panelTopLeft.Padding = new System.Windows.Forms.Padding(5);
            this.panelTopLeft.Size = new System.Drawing.Size(239, 248);
            this.panelTopLeft.TabIndex = 0;
            // 
            // groupBoxFoundFiles
            // 
            this.groupBoxFoundFiles.Controls.Add(this.panelFoundFilesListView);
            this.groupBoxFoundFiles.Controls.Add(this.panelFoundFilesButton);
            this.groupBoxFoundFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxFoundFiles.Location = new System.Drawing.Point(5, 5);
            this.groupBoxFoundFiles.Name = "groupBoxFoundFiles";
            this.groupBoxFoundFiles.Size = new System.Drawing.Size(229, 238);
            this.groupBoxFoundFiles.TabIndex = 1;
            this.groupBoxFoundFiles.TabStop = false;
            this.groupBoxFoundFiles.Text = "Found Files";
            // 
            // btnViewFoundFiles
            // 
            this.btnViewFoundFiles.Location = new System.Drawing.Point(31, 0);
            this.btnViewFoundFiles.Name = "btnViewFoundFiles";
            this.btnViewFoundFiles.Size = new System.Drawing.Size(157, 30);
            this.btnViewFoundFiles.TabIndex = 2;
            this.btnViewFoundFiles.Text = "View Files";
            this.btnViewFoundFiles.UseVisualStyleBackColor = true;
            this.btnViewFoundFiles.Click += new System.EventHandler(this.btnViewFoundFiles_Click);
            // 
            // lvFoundFiles
            // 
            this.lvFoundFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader6});
            this.lvFoundFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFoundFiles.FullRowSelect = true;
            this.lvFoundFiles.Location = new System.Drawing.Point(8, 4);
            this.lvFoundFiles.MultiSelect = false;
            this.lvFoundFiles.Name = "lvFoundFiles";
            this.lvFoundFiles.Size = new System.Drawing.Size(207, 167);
            this.lvFoundFiles.TabIndex = 1;
            this.lvFoundFiles.UseCompatibleStateImageBehavior = false;
            this.lvFoundFiles.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "";
            this.columnHeader4.Width = 50;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Files";
            // 
            // panelFoundFilesButton
            // 
            this.panelFoundFilesButton.Controls.Add(this.btnViewFoundFiles);
            this.panelFoundFilesButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFoundFilesButton.Location = new System.Drawing.Point(3, 197);
            this.panelFoundFilesButton.Name = "panelFoundFilesButton";
            this.panelFoundFilesButton.Size = new System.Drawing.Size(223, 38);
            this.panelFoundFilesButton.TabIndex = 3;
            // 
            // panelFoundFilesListView
            // 
            this.panelFoundFilesListView.Controls.Add(this.lvFoundFiles);
            this.panelFoundFilesListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFoundFilesListView.Location = new System.Drawing.Point(3, 16);
            this.panelFoundFilesListView.Name = "panelFoundFilesListView";
            this.panelFoundFilesListView.Padding = new System.Windows.Forms.Padding(8, 4, 8, 10);
            this.panelFoundFilesListView.Size = new System.Drawing.Size(223, 181);
            this.panelFoundFilesListView.TabIndex = 4;
            // 
            // panelTopRight
            // 
            this.panelTopRight.Controls.Add(this.groupBox1);
            this.panelTopRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTopRight.Location = new System.Drawing.Point(239, 0);
            this.panelTopRight.Name = "panelTopRight";
            this.panelTopRight.Padding = new System.Windows.Forms.Padding(5);
            this.panelTopRight.Size = new System.Drawing.Size(341, 248);
            this.panelTopRight.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.panelMissingFilesButton);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(5, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(331, 238);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Missing Files";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lvMissingFiles);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(8, 4, 8, 10);
            this.panel1.Size = new System.Drawing.Size(325, 181);
            this.panel1.TabIndex = 4;
            // 
            // lvMissingFiles
            // 
            this.lvMissingFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvMissingFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvMissingFiles.FullRowSelect = true;
            this.lvMissingFiles.Location = new System.Drawing.Point(8, 4);
            this.lvMissingFiles.MultiSelect = false;
            this.lvMissingFiles.Name = "lvMissingFiles";
            this.lvMissingFiles.Size = new System.Drawing.Size(309, 167);
            this.lvMissingFiles.TabIndex = 1;
            this.lvMissingFiles.UseCompatibleStateImageBehavior = false;
            this.lvMissingFiles.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "";
            this.columnHeader1.Width = 50;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Files";
            // 
            // panelMissingFilesButton
            // 
            this.panelMissingFilesButton.Controls.Add(this.btnViewMissingFiles);
            this.panelMissingFilesButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelMissingFilesButton.Location = new System.Drawing.Point(3, 197);
            this.panelMissingFilesButton.Name = "panelMissingFilesButton";
            this.panelMissingFilesButton.Size = new System.Drawing.Size(325, 38);
            this.panelMissingFilesButton.TabIndex = 3;
            // 
            // btnViewMissingFiles
            // 
            this.btnViewMissingFiles.Location = new System.Drawing.Point(31, 0);
            this.btnViewMissingFiles.Name = "btnViewMissingFiles";
            this.btnViewMissingFiles.Size = new System.Drawing.Size(157, 30);
            this.btnViewMissingFiles.TabIndex = 2;
            this.btnViewMissingFiles.Text = "View Files";
            this.btnViewMissingFiles.UseVisualStyleBackColor = true;
            this.btnViewMissingFiles.Click += new System.EventHandler(this.btnViewMissingFiles_Click);
            // 
            // panelBottomLeft
            // 
            this.panelBottomLeft.Controls.Add(this.groupBoxPlaylists);
            this.panelBottomLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelBottomLeft.Location = new System.Drawing.Point(0, 0);
            this.panelBottomLeft.Name = "panelBottomLeft";
            this.panelBottomLeft.Padding = new System.Windows.Forms.Padding(5);
            this.panelBottomLeft.Size = new System.Drawing.Size(239, 218);
            this.panelBottomLeft.TabIndex = 1;
            // 
            // groupBoxPlaylists
            // 
            this.groupBoxPlaylists.Controls.Add(this.panelPlaylistsListView);
            this.groupBoxPlaylists.Controls.Add(this.panelOpenPlaylistsViewerButton);
            this.groupBoxPlaylists.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxPlaylists.Location = new System.Drawing.Point(5, 5);
            this.groupBoxPlaylists.Name = "groupBoxPlaylists";
            this.groupBoxPlaylists.Size = new System.Drawing.Size(229, 208);
            this.groupBoxPlaylists.TabIndex = 3;
            this.groupBoxPlaylists.TabStop = false;
            this.groupBoxPlaylists.Text = "Playlists";
            // 
            // btnOpenPlaylistsViewer
            // 
            this.btnOpenPlaylistsViewer.Location = new System.Drawing.Point(31, 0);
            this.btnOpenPlaylistsViewer.Name = "btnOpenPlaylistsViewer";
            this.btnOpenPlaylistsViewer.Size = new System.Drawing.Size(157, 30);
            this.btnOpenPlaylistsViewer.TabIndex = 1;
            this.btnOpenPlaylistsViewer.Text = "Open Playlists Viewer";
            this.btnOpenPlaylistsViewer.UseVisualStyleBackColor = true;
            this.btnOpenPlaylistsViewer.Click += new System.EventHandler(this.btnOpenPlaylistsViewer_Click);
            // 
            // lvPlaylists
            // 
            this.lvPlaylists.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader5,
            this.columnHeader7});
            this.lvPlaylists.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvPlaylists.Enabled = false;
            this.lvPlaylists.FullRowSelect = true;
            this.lvPlaylists.Location = new System.Drawing.Point(8, 4);
            this.lvPlaylists.Name = "lvPlaylists";
            this.lvPlaylists.Scrollable = false;
            this.lvPlaylists.Size = new System.Drawing.Size(207, 137);
            this.lvPlaylists.TabIndex = 0;
            this.lvPlaylists.UseCompatibleStateImageBehavior = false;
            this.lvPlaylists.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "";
            this.columnHeader3.Width = 100;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Count";
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Tracks";
            // 
            // panelOpenPlaylistsViewerButton
            // 
            this.panelOpenPlaylistsViewerButton.Controls.Add(this.btnOpenPlaylistsViewer);
            this.panelOpenPlaylistsViewerButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelOpenPlaylistsViewerButton.Location = new System.Drawing.Point(3, 167);
            this.panelOpenPlaylistsViewerButton.Name = "panelOpenPlaylistsViewerButton";
            this.panelOpenPlaylistsViewerButton.Size = new System.Drawing.Size(223, 38);
            this.panelOpenPlaylistsViewerButton.TabIndex = 2;
            // 
            // panelPlaylistsListView
            // 
            this.panelPlaylistsListView.Controls.Add(this.lvPlaylists);
            this.panelPlaylistsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPlaylistsListView.Location = new System.Drawing.Point(3, 16);
            this.panelPlaylistsListView.Name = "panelPlaylistsListView";
            this.panelPlaylistsListView.Padding = new System.Windows.Forms.Padding(8, 4, 8, 10);
            this.panelPlaylistsListView.Size = new System.Drawing.Size(223, 151);
            this.panelPlaylistsListView.TabIndex = 3;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.panelBottomRight);
            this.panelBottom.Controls.Add(this.panelBottomLeft);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBottom.Location = new System.Drawing.Point(0, 248);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(580, 218);
            this.panelBottom.TabIndex = 2;
            // 
            // panelBottomRight
            // 
            this.panelBottomRight.Controls.Add(this.btnAnalyseAgain);
            this.panelBottomRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBottomRight.Location = new System.Drawing.Point(239, 0);
            this.panelBottomRight.Name = "panelBottomRight";
            this.panelBottomRight.Size = new System.Drawing.Size(341, 218);
            this.panelBottomRight.TabIndex = 2;
            // 
            // btnAnalyseAgain
            // 
            this.btnAnalyseAgain.Location = new System.Drawing.Point(92, 94);
            this.btnAnalyseAgain.Name = "btnAnalyseAgain";
            this.btnAnalyseAgain.Size = new System.Drawing.Size(157, 30);
            this.btnAnalyseAgain.TabIndex = 3;
            this.btnAnalyseAgain.Text = "Analyse Again";
            this.btnAnalyseAgain.UseVisualStyleBackColor = true;
            this.btnAnalyseAgain.Click += new System.EventHandler(this.btnAnalyseAgain_Click);
            // 
            // LibraryAnalyserStandardAnalysisPanel
            // 
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.Name = "LibraryAnalyserStandardAnalysisPanel";
            this.Size = new System.Drawing.Size(580, 466);
            this.Resize += new System.EventHandler(this.LibraryAnalyserStandardAnalysisPanel_Resize);
            this.panelTop.ResumeLayout(false);
            this.panelTopLeft.ResumeLayout(false);
            this.groupBoxFoundFiles.ResumeLayout(false);
            this.panelFoundFilesButton.ResumeLayout(false);
            this.panelFoundFilesListView.ResumeLayout(false);
            this.panelTopRight.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panelMissingFilesButton.ResumeLayout(false);
            this.panelBottomLeft.ResumeLayout(false);
            this.groupBoxPlaylists.ResumeLayout(false);
            this.panelOpenPlaylistsViewerButton.ResumeLayout(false);
            this.panelPlaylistsListView.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelBottomRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        

        #region Constructor
        public LibraryAnalyserStandardAnalysisPanel(LibraryAnalyser libraryAnalyserForm, LibraryStatistics stats) 
        {
            // Must run before displayStats, which adds items to the list views created here.
            InitializeComponent();

            this.libraryAnalyserForm = libraryAnalyserForm;
            this.stats = stats;

            displayStats();
        }
        #endregion


        #region displayStats
        /// <summary>
        /// Each playlist row holds a label, the number of playlists and their summed tracks; for
        /// example, two standard playlists of 10 and 5 tracks give "Standard Playlists", "2", "15".
        /// </summary>
        private void displayStats()
        {
            ArrayList standardPlaylists = stats.getStandardPlaylists(null);
            ListViewItem item = new ListViewItem(new string[] { 
                "Standard Playlists", 
                standardPlaylists.Count.ToString(),
                getTrackCount(standardPlaylists).ToString() });
            lvPlaylists.Items.Add(item);

            ArrayList smartPlaylists = stats.getSmartPlaylists(null);
            item = new ListViewItem(new string[] { 
                "Smart Playlists", 
                smartPlaylists.Count.ToString(),
                getTrackCount(smartPlaylists).ToString() });
            lvPlaylists.Items.Add(item);

            ArrayList allPlaylists = stats.getAllPlaylists(null);
            item = new ListViewItem(new string[] { 
                "All Playlists", 
                allPlaylists.Count.ToString(),
                getTrackCount(allPlaylists).ToString() });
            lvPlaylists.Items.Add(item);

            // Hashtable keys come out in no set order, so they are copied into a list and sorted
            // to show the extension rows alphabetically.
            Hashtable foundFilesByExtension = stats.getFoundFilesByExtension();
            ArrayList ext = new ArrayList();
            foreach (string extension in foundFilesByExtension.Keys)
            {
                ext.Add(extension);
            }

            ext.Sort();

            foreach (string extension in ext)
            {
                ArrayList fileArray = (ArrayList)foundFilesByExtension[extension];
                item = new ListViewItem(new string[] { 
                    extension, 
                    fileArray.Count.ToString() });
                // showSelectedPaths casts the Tag back to ArrayList, so every row in this list
                // needs an ArrayList Tag.
                item.Tag = fileArray;
                lvFoundFiles.Items.Add(item);
            }

            // The "All" row comes after the sorted extension rows and takes its count from the
            // full found list rather than summing the rows above.
            ArrayList foundFiles = stats.getFoundFiles();
            item = new ListViewItem(new string[] {
                "All",
                foundFiles.Count.ToString() });
            item.Tag = foundFiles;
            lvFoundFiles.Items.Add(item);

            Hashtable notFoundFilesByExtension = stats.getNotFoundFilesByExtension();
            ext = new ArrayList();
            foreach (string extension in notFoundFilesByExtension.Keys)
            {
                ext.Add(extension);
            }

            ext.Sort();

            foreach (string extension in ext)
            {
                ArrayList fileArray = (ArrayList)notFoundFilesByExtension[extension];
                item = new ListViewItem(new string[] { 
                    extension, 
                    fileArray.Count.ToString() });
                item.Tag = fileArray;
                lvMissingFiles.Items.Add(item);
            }

            // The missing list's "All" row counts getBrokenFiles directly instead of adding up the
            // per-extension lists.
            ArrayList brokenFiles = stats.getBrokenFiles();
            item = new ListViewItem(new string[] {
                "All",
                brokenFiles.Count.ToString() });
            item.Tag = brokenFiles;
            lvMissingFiles.Items.Add(item);
        }

        /// <summary>
        /// Sums getTrackCount over the list, casting each element to iTunesPlaylistSummary; an
        /// empty list gives 0.
        /// </summary>
        private int getTrackCount(ArrayList playlists)
        {
            int trackCount = 0;
            foreach (iTunesPlaylistSummary playlistSummary in playlists)
            {
                trackCount += playlistSummary.getTrackCount();
            }

            return trackCount;
        }
        #endregion


        private void LibraryAnalyserStandardAnalysisPanel_Resize(object sender, System.EventArgs e)
        {
            // Halving the height and the top width splits the control into even quadrants; the
            // bottom-left panel copies the top-left width so both columns line up.
            panelTop.Height = this.Height / 2;
            panelTopLeft.Width = panelTop.Width / 2;
            panelBottomLeft.Width = panelTopLeft.Width;

            // Centres each button by halving the spare width with integer division; a 290-wide
            // panel and a 157-wide button give Left = 133 / 2 = 66.
            btnViewFoundFiles.Left = (panelFoundFilesButton.Width - btnViewFoundFiles.Width) / 2;
            btnViewMissingFiles.Left = (panelMissingFilesButton.Width - btnViewMissingFiles.Width) / 2;
            btnOpenPlaylistsViewer.Left = (panelOpenPlaylistsViewerButton.Width - btnOpenPlaylistsViewer.Width) / 2;
            btnAnalyseAgain.Left = (panelBottomRight.Width - btnAnalyseAgain.Width) / 2;
            btnAnalyseAgain.Top = (panelBottomRight.Height - btnAnalyseAgain.Height) / 2;
        }

        private void btnViewFoundFiles_Click(object sender, System.EventArgs e)
        {
            showSelectedPaths(lvFoundFiles, "Found Files");
        }

        private void btnViewMissingFiles_Click(object sender, System.EventArgs e)
        {
            showSelectedPaths(lvMissingFiles, "Missing Files");
        }

        /// <summary>
        /// MultiSelect is off, so the count is 0 or 1, and 0 shows an error. The caption adds the
        /// row's first column, such as "Found Files (mp3)" or "Missing Files (All)". A row whose
        /// list is empty shows an error instead of opening a viewer, and each click opens a new
        /// non-modal PathsViewer.
        /// </summary>
        private void showSelectedPaths(ListView listView, String captionStart)
        {
            if (listView.SelectedItems.Count == 1)
            {
                ListViewItem item = listView.SelectedItems[0];
                ArrayList paths = (ArrayList)item.Tag;
                if (paths.Count > 0)
                {
                    string caption = captionStart + " (" + item.Text + ")";
                    PathsViewer pathsViewer = new PathsViewer(caption, paths);
                    pathsViewer.Show();
                }
                else
                {
                    MessageBox.Show("No files to show", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("No files selected", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnOpenPlaylistsViewer_Click(object sender, EventArgs e)
        {
            // Each click opens another non-modal viewer over the same statistics object.
            iTunesPlaylistSummaryViewer playlistsWin = new iTunesPlaylistSummaryViewer(stats);
            playlistsWin.Show();
        }

        private void btnAnalyseAgain_Click(object sender, System.EventArgs e)
        {
            if (libraryAnalyserForm == null)
            {
                return;
            }

            libraryAnalyserForm.standardAnalysisAnalyseAgain();
        }
    }
}
