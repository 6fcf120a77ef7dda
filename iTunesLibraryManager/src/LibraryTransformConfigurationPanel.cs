/*
 * Lets the user edit one library transform configuration. displayConfiguration copies the
 * configuration into the controls while initializingDisplay is set, so the change handlers skip
 * those loads. After that, each handler writes its control's value straight back to the
 * configuration. The transformation settings live on a nested Transformation object that exists
 * only while the define-rules box is ticked, and its handlers set Saved to false themselves. Rule
 * rows are held by a TransformRulePanelArray inside panelTransformRules, and its change event
 * replaces the whole rule list.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace iTunesLibraryManager
{
    /// <summary>
    /// Edits one library transform configuration on its tab. Every edit is written to the
    /// configuration at once, whose setters mark it unsaved.
    /// </summary>
    public class LibraryTransformConfigurationPanel : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Every handler writes into this object; it is set in the constructor before
        /// displayConfiguration reads it.
        /// </summary>
        private LibraryTransformConfiguration config;

        /// <summary>
        /// Used only by btnChoosePlaylists_Click to hand playlist choosing to the main form.
        /// </summary>
        private iTunesLibraryManager mainForm;

        /// <summary>
        /// Created in displayConfiguration with one row per rule of the loaded Transformation.
        /// </summary>
        private TransformRulePanelArray transformRulePanelArray;

        /// <summary>
        /// True only while displayConfiguration fills the controls; without it every loaded value
        /// would be written back and the configuration marked unsaved.
        /// </summary>
        private bool initializingDisplay;

        private GroupBox groupBoxLibrary;

        private Label labelDescription;

        private TextBox tbDescription;

        private Label labelSourceLibrary;

        private TextBox tbSourceLibrary;

        private Button btnBrowseSourceLibrary;

        private Label labelDestinationLibrary;

        private TextBox tbDestinationLibrary;

        private Button btnBrowseDestinationLibrary;

        private Panel panelOptions;

        private Panel panelClearOptions;

        private GroupBox groupBoxClearOptions;

        private CheckBox cbClearTrackPlaycounts;

        private CheckBox cbClearTrackLastPlayedDates;

        private CheckBox cbClearTrackSkipCounts;

        private CheckBox cbClearTrackSkipDates;

        private CheckBox cbClearTrackRatings;

        private CheckBox cbClearAlbumRatings;

        private GroupBox groupBoxPlaylists;

        private RadioButton rbIncludeAllPlaylists;

        private RadioButton rbChoosePlaylists;

        private RadioButton rbExcludeAllPlaylists;

        private CheckBox cbChoosePlaylistsUponProcessing;

        private Button btnChoosePlaylists;

        private Label labelSelectedPlaylists;

        private Panel panelTransformation;

        private CheckBox cbDefineTransformationRules;

        private Label labelTrackMappingDataFile;

        private TextBox tbTrackMappingDataFile;

        private Button btnBrowseTrackMappingDataFile;

        private Button btnViewTrackMappingData;

        private Label labelNonMappedTracksDataFile;

        private TextBox tbNonMappedTracksDataFile;

        private Button btnBrowseNonMappedTracksDataFile;

        private Panel panelTransformRules;

        private Panel panelWelratra;

        private CheckBox cbAutoStartWelratraIndexer;

        private OpenFileDialog openFileDialog;

        private SaveFileDialog saveFileDialog;

        #region Windows Form Designer generated code
        /// <summary>
        /// The five Top-docked strips are added to Controls bottom-first, because WinForms docks
        /// the last-added control first; that puts groupBoxLibrary at the top, matching its
        /// Location of (0, 0).
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxLibrary = new System.Windows.Forms.GroupBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.labelSourceLibrary = new System.Windows.Forms.Label();
            this.tbSourceLibrary = new System.Windows.Forms.TextBox();
            this.btnBrowseSourceLibrary = new System.Windows.Forms.Button();
            this.labelDestinationLibrary = new System.Windows.Forms.Label();
            this.tbDestinationLibrary = new System.Windows.Forms.TextBox();
            this.btnBrowseDestinationLibrary = new System.Windows.Forms.Button();
            this.panelOptions = new System.Windows.Forms.Panel();
            this.panelClearOptions = new System.Windows.Forms.Panel();
            this.groupBoxClearOptions = new System.Windows.Forms.GroupBox();
            this.cbClearTrackPlaycounts = new System.Windows.Forms.CheckBox();
            this.cbClearTrackLastPlayedDates = new System.Windows.Forms.CheckBox();
            this.cbClearTrackSkipCounts = new System.Windows.Forms.CheckBox();
            this.cbClearTrackSkipDates = new System.Windows.Forms.CheckBox();
            this.cbClearTrackRatings = new System.Windows.Forms.CheckBox();
            this.cbClearAlbumRatings = new System.Windows.Forms.CheckBox();
            this.groupBoxPlaylists = new System.Windows.Forms.GroupBox();
            this.rbIncludeAllPlaylists = new System.Windows.Forms.RadioButton();
            this.rbChoosePlaylists = new System.Windows.Forms.RadioButton();
            this.rbExcludeAllPlaylists = new System.Windows.Forms.RadioButton();
            this.cbChoosePlaylistsUponProcessing = new System.Windows.Forms.CheckBox();
            this.btnChoosePlaylists = new System.Windows.Forms.Button();
            this.labelSelectedPlaylists = new System.Windows.Forms.Label();
            this.panelTransformation = new System.Windows.Forms.Panel();
            this.cbDefineTransformationRules = new System.Windows.Forms.CheckBox();
            this.labelTrackMappingDataFile = new System.Windows.Forms.Label();
            this.tbTrackMappingDataFile = new System.Windows.Forms.TextBox();
            this.btnBrowseTrackMappingDataFile = new System.Windows.Forms.Button();
            this.btnViewTrackMappingData = new System.Windows.Forms.Button();
            this.labelNonMappedTracksDataFile = new System.Windows.Forms.Label();
            this.tbNonMappedTracksDataFile = new System.Windows.Forms.TextBox();
            this.btnBrowseNonMappedTracksDataFile = new System.Windows.Forms.Button();
            this.panelTransformRules = new System.Windows.Forms.Panel();
            this.panelWelratra = new System.Windows.Forms.Panel();
            this.cbAutoStartWelratraIndexer = new System.Windows.Forms.CheckBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.groupBoxLibrary.SuspendLayout();
            this.panelOptions.SuspendLayout();
            this.panelClearOptions.SuspendLayout();
            this.groupBoxClearOptions.SuspendLayout();
            this.groupBoxPlaylists.SuspendLayout();
            this.panelTransformation.SuspendLayout();
            this.panelWelratra.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxLibrary
            // 
            this.groupBoxLibrary.Controls.Add(this.labelDescription);
            this.groupBoxLibrary.Controls.Add(this.tbDescription);
            this.groupBoxLibrary.Controls.Add(this.labelSourceLibrary);
            this.groupBoxLibrary.Controls.Add(this.tbSourceLibrary);
            this.groupBoxLibrary.Controls.Add(this.btnBrowseSourceLibrary);
            this.groupBoxLibrary.Controls.Add(this.labelDestinationLibrary);
            this.groupBoxLibrary.Controls.Add(this.tbDestinationLibrary);
            this.groupBoxLibrary.Controls.Add(this.btnBrowseDestinationLibrary);
            this.groupBoxLibrary.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxLibrary.Location = new System.Drawing.Point(0, 0);
            this.groupBoxLibrary.Name = "groupBoxLibrary";
            this.groupBoxLibrary.Size = new System.Drawing.Size(740, 104);
            this.groupBoxLibrary.TabIndex = 0;
            this.groupBoxLibrary.TabStop = false;
            this.groupBoxLibrary.Text = "iTunes Library";
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Location = new System.Drawing.Point(9, 22);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(63, 13);
            this.labelDescription.TabIndex = 0;
            this.labelDescription.Text = "Description:";
            // 
            // tbDescription
            // 
            this.tbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDescription.Location = new System.Drawing.Point(185, 19);
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(545, 20);
            this.tbDescription.TabIndex = 1;
            this.tbDescription.TextChanged += new System.EventHandler(this.tbDescription_TextChanged);
            // 
            // labelSourceLibrary
            // 
            this.labelSourceLibrary.AutoSize = true;
            this.labelSourceLibrary.Location = new System.Drawing.Point(9, 48);
            this.labelSourceLibrary.Name = "labelSourceLibrary";
            this.labelSourceLibrary.Size = new System.Drawing.Size(78, 13);
            this.labelSourceLibrary.TabIndex = 2;
            this.labelSourceLibrary.Text = "Source Library:";
            // 
            // tbSourceLibrary
            // 
            this.tbSourceLibrary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSourceLibrary.Location = new System.Drawing.Point(185, 45);
            this.tbSourceLibrary.Name = "tbSourceLibrary";
            this.tbSourceLibrary.Size = new System.Drawing.Size(507, 20);
            this.tbSourceLibrary.TabIndex = 3;
            this.tbSourceLibrary.TextChanged += new System.EventHandler(this.tbSourceLibrary_TextChanged);
            // 
            // btnBrowseSourceLibrary
            // 
            this.btnBrowseSourceLibrary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseSourceLibrary.Location = new System.Drawing.Point(698, 43);
            this.btnBrowseSourceLibrary.Name = "btnBrowseSourceLibrary";
            this.btnBrowseSourceLibrary.Size = new System.Drawing.Size(32, 23);
            this.btnBrowseSourceLibrary.TabIndex = 4;
            this.btnBrowseSourceLibrary.Text = "...";
            this.btnBrowseSourceLibrary.UseVisualStyleBackColor = true;
            this.btnBrowseSourceLibrary.Click += new System.EventHandler(this.btnBrowseSourceLibrary_Click);
            // 
            // labelDestinationLibrary
            // 
            this.labelDestinationLibrary.AutoSize = true;
            this.labelDestinationLibrary.Location = new System.Drawing.Point(9, 74);
            this.labelDestinationLibrary.Name = "labelDestinationLibrary";
            this.labelDestinationLibrary.Size = new System.Drawing.Size(97, 13);
            this.labelDestinationLibrary.TabIndex = 5;
            this.labelDestinationLibrary.Text = "Destination Library:";
            // 
            // tbDestinationLibrary
            // 
            this.tbDestinationLibrary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDestinationLibrary.Location = new System.Drawing.Point(185, 71);
            this.tbDestinationLibrary.Name = "tbDestinationLibrary";
            this.tbDestinationLibrary.Size = new System.Drawing.Size(507, 20);
            this.tbDestinationLibrary.TabIndex = 6;
            this.tbDestinationLibrary.TextChanged += new System.EventHandler(this.tbDestinationLibrary_TextChanged);
            // 
            // btnBrowseDestinationLibrary
            // 
            this.btnBrowseDestinationLibrary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseDestinationLibrary.Location = new System.Drawing.Point(698, 69);
            this.btnBrowseDestinationLibrary.Name = "btnBrowseDestinationLibrary";
            this.btnBrowseDestinationLibrary.Size = new System.Drawing.Size(32, 23);
            this.btnBrowseDestinationLibrary.TabIndex = 7;
            this.btnBrowseDestinationLibrary.Text = "...";
            this.btnBrowseDestinationLibrary.UseVisualStyleBackColor = true;
            this.btnBrowseDestinationLibrary.Click += new System.EventHandler(this.btnBrowseDestinationLibrary_Click);
            // 
            // panelOptions
            // 
            this.panelOptions.Controls.Add(this.groupBoxPlaylists);
            this.panelOptions.Controls.Add(this.panelClearOptions);
            this.panelOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelOptions.Location = new System.Drawing.Point(0, 104);
            this.panelOptions.Name = "panelOptions";
            this.panelOptions.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.panelOptions.Size = new System.Drawing.Size(740, 105);
            this.panelOptions.TabIndex = 1;
            // 
            // panelClearOptions
            // 
            this.panelClearOptions.Controls.Add(this.groupBoxClearOptions);
            this.panelClearOptions.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelClearOptions.Location = new System.Drawing.Point(0, 5);
            this.panelClearOptions.Name = "panelClearOptions";
            this.panelClearOptions.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.panelClearOptions.Size = new System.Drawing.Size(370, 100);
            this.panelClearOptions.TabIndex = 0;
            // 
            // groupBoxClearOptions
            // 
            this.groupBoxClearOptions.Controls.Add(this.cbClearTrackPlaycounts);
            this.groupBoxClearOptions.Controls.Add(this.cbClearTrackLastPlayedDates);
            this.groupBoxClearOptions.Controls.Add(this.cbClearTrackSkipCounts);
            this.groupBoxClearOptions.Controls.Add(this.cbClearTrackSkipDates);
            this.groupBoxClearOptions.Controls.Add(this.cbClearTrackRatings);
            this.groupBoxClearOptions.Controls.Add(this.cbClearAlbumRatings);
            this.groupBoxClearOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxClearOptions.Location = new System.Drawing.Point(0, 0);
            this.groupBoxClearOptions.Name = "groupBoxClearOptions";
            this.groupBoxClearOptions.Size = new System.Drawing.Size(365, 100);
            this.groupBoxClearOptions.TabIndex = 0;
            this.groupBoxClearOptions.TabStop = false;
            this.groupBoxClearOptions.Text = "Play Data";
            // 
            // cbClearTrackPlaycounts
            // 
            this.cbClearTrackPlaycounts.AutoSize = true;
            this.cbClearTrackPlaycounts.Location = new System.Drawing.Point(12, 22);
            this.cbClearTrackPlaycounts.Name = "cbClearTrackPlaycounts";
            this.cbClearTrackPlaycounts.Size = new System.Drawing.Size(136, 17);
            this.cbClearTrackPlaycounts.TabIndex = 0;
            this.cbClearTrackPlaycounts.Text = "Clear track play counts";
            this.cbClearTrackPlaycounts.UseVisualStyleBackColor = true;
            this.cbClearTrackPlaycounts.CheckedChanged += new System.EventHandler(this.clearOption_CheckedChanged);
            // 
            // cbClearTrackLastPlayedDates
            // 
            this.cbClearTrackLastPlayedDates.AutoSize = true;
            this.cbClearTrackLastPlayedDates.Location = new System.Drawing.Point(12, 46);
            this.cbClearTrackLastPlayedDates.Name = "cbClearTrackLastPlayedDates";
            this.cbClearTrackLastPlayedDates.Size = new System.Drawing.Size(166, 17);
            this.cbClearTrackLastPlayedDates.TabIndex = 1;
            this.cbClearTrackLastPlayedDates.Text = "Clear track last played dates";
            this.cbClearTrackLastPlayedDates.UseVisualStyleBackColor = true;
            this.cbClearTrackLastPlayedDates.CheckedChanged += new System.EventHandler(this.clearOption_CheckedChanged);
            // 
            // cbClearTrackSkipCounts
            // 
            this.cbClearTrackSkipCounts.AutoSize = true;
            this.cbClearTrackSkipCounts.Location = new System.Drawing.Point(12, 70);
            this.cbClearTrackSkipCounts.Name = "cbClearTrackSkipCounts";
            this.cbClearTrackSkipCounts.Size = new System.Drawing.Size(137, 17);
            this.cbClearTrackSkipCounts.TabIndex = 2;
            this.cbClearTrackSkipCounts.Text = "Clear track skip counts";
            this.cbClearTrackSkipCounts.UseVisualStyleBackColor = true;
            this.cbClearTrackSkipCounts.CheckedChanged += new System.EventHandler(this.clearOption_CheckedChanged);
            // 
            // cbClearTrackSkipDates
            // 
            this.cbClearTrackSkipDates.AutoSize = true;
            this.cbClearTrackSkipDates.Location = new System.Drawing.Point(205, 22);
            this.cbClearTrackSkipDates.Name = "cbClearTrackSkipDates";
            this.cbClearTrackSkipDates.Size = new System.Drawing.Size(131, 17);
            this.cbClearTrackSkipDates.TabIndex = 3;
            this.cbClearTrackSkipDates.Text = "Clear track skip dates";
            this.cbClearTrackSkipDates.UseVisualStyleBackColor = true;
            this.cbClearTrackSkipDates.CheckedChanged += new System.EventHandler(this.clearOption_CheckedChanged);
            // 
            // cbClearTrackRatings
            // 
            this.cbClearTrackRatings.AutoSize = true;
            this.cbClearTrackRatings.Location = new System.Drawing.Point(205, 46);
            this.cbClearTrackRatings.Name = "cbClearTrackRatings";
            this.cbClearTrackRatings.Size = new System.Drawing.Size(116, 17);
            this.cbClearTrackRatings.TabIndex = 4;
            this.cbClearTrackRatings.Text = "Clear track ratings";
            this.cbClearTrackRatings.UseVisualStyleBackColor = true;
            this.cbClearTrackRatings.CheckedChanged += new System.EventHandler(this.clearOption_CheckedChanged);
            // 
            // cbClearAlbumRatings
            // 
            this.cbClearAlbumRatings.AutoSize = true;
            this.cbClearAlbumRatings.Location = new System.Drawing.Point(205, 70);
            this.cbClearAlbumRatings.Name = "cbClearAlbumRatings";
            this.cbClearAlbumRatings.Size = new System.Drawing.Size(118, 17);
            this.cbClearAlbumRatings.TabIndex = 5;
            this.cbClearAlbumRatings.Text = "Clear album ratings";
            this.cbClearAlbumRatings.UseVisualStyleBackColor = true;
            this.cbClearAlbumRatings.CheckedChanged += new System.EventHandler(this.clearOption_CheckedChanged);
            // 
            // groupBoxPlaylists
            // 
            this.groupBoxPlaylists.Controls.Add(this.rbIncludeAllPlaylists);
            this.groupBoxPlaylists.Controls.Add(this.rbChoosePlaylists);
            this.groupBoxPlaylists.Controls.Add(this.rbExcludeAllPlaylists);
            this.groupBoxPlaylists.Controls.Add(this.cbChoosePlaylistsUponProcessing);
            this.groupBoxPlaylists.Controls.Add(this.btnChoosePlaylists);
            this.groupBoxPlaylists.Controls.Add(this.labelSelectedPlaylists);
            this.groupBoxPlaylists.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxPlaylists.Location = new System.Drawing.Point(370, 5);
            this.groupBoxPlaylists.Name = "groupBoxPlaylists";
            this.groupBoxPlaylists.Size = new System.Drawing.Size(370, 100);
            this.groupBoxPlaylists.TabIndex = 1;
            this.groupBoxPlaylists.TabStop = false;
            this.groupBoxPlaylists.Text = "Playlists";
            // 
            // rbIncludeAllPlaylists
            // 
            this.rbIncludeAllPlaylists.AutoSize = true;
            this.rbIncludeAllPlaylists.Location = new System.Drawing.Point(12, 22);
            this.rbIncludeAllPlaylists.Name = "rbIncludeAllPlaylists";
            this.rbIncludeAllPlaylists.Size = new System.Drawing.Size(114, 17);
            this.rbIncludeAllPlaylists.TabIndex = 0;
            this.rbIncludeAllPlaylists.Text = "Include all playlists";
            this.rbIncludeAllPlaylists.UseVisualStyleBackColor = true;
            this.rbIncludeAllPlaylists.CheckedChanged += new System.EventHandler(this.playlistFilteringMode_CheckedChanged);
            // 
            // rbChoosePlaylists
            // 
            this.rbChoosePlaylists.AutoSize = true;
            this.rbChoosePlaylists.Location = new System.Drawing.Point(12, 46);
            this.rbChoosePlaylists.Name = "rbChoosePlaylists";
            this.rbChoosePlaylists.Size = new System.Drawing.Size(102, 17);
            this.rbChoosePlaylists.TabIndex = 1;
            this.rbChoosePlaylists.Text = "Choose playlists";
            this.rbChoosePlaylists.UseVisualStyleBackColor = true;
            this.rbChoosePlaylists.CheckedChanged += new System.EventHandler(this.playlistFilteringMode_CheckedChanged);
            // 
            // rbExcludeAllPlaylists
            // 
            this.rbExcludeAllPlaylists.AutoSize = true;
            this.rbExcludeAllPlaylists.Location = new System.Drawing.Point(12, 70);
            this.rbExcludeAllPlaylists.Name = "rbExcludeAllPlaylists";
            this.rbExcludeAllPlaylists.Size = new System.Drawing.Size(117, 17);
            this.rbExcludeAllPlaylists.TabIndex = 2;
            this.rbExcludeAllPlaylists.Text = "Exclude all playlists";
            this.rbExcludeAllPlaylists.UseVisualStyleBackColor = true;
            this.rbExcludeAllPlaylists.CheckedChanged += new System.EventHandler(this.playlistFilteringMode_CheckedChanged);
            // 
            // cbChoosePlaylistsUponProcessing
            // 
            this.cbChoosePlaylistsUponProcessing.AutoSize = true;
            this.cbChoosePlaylistsUponProcessing.Location = new System.Drawing.Point(160, 22);
            this.cbChoosePlaylistsUponProcessing.Name = "cbChoosePlaylistsUponProcessing";
            this.cbChoosePlaylistsUponProcessing.Size = new System.Drawing.Size(187, 17);
            this.cbChoosePlaylistsUponProcessing.TabIndex = 3;
            this.cbChoosePlaylistsUponProcessing.Text = "Choose playlists upon processing";
            this.cbChoosePlaylistsUponProcessing.UseVisualStyleBackColor = true;
            this.cbChoosePlaylistsUponProcessing.CheckedChanged += new System.EventHandler(this.cbChoosePlaylistsUponProcessing_CheckedChanged);
            // 
            // btnChoosePlaylists
            // 
            this.btnChoosePlaylists.Location = new System.Drawing.Point(160, 43);
            this.btnChoosePlaylists.Name = "btnChoosePlaylists";
            this.btnChoosePlaylists.Size = new System.Drawing.Size(110, 23);
            this.btnChoosePlaylists.TabIndex = 4;
            this.btnChoosePlaylists.Text = "Choose Playlists";
            this.btnChoosePlaylists.UseVisualStyleBackColor = true;
            this.btnChoosePlaylists.Click += new System.EventHandler(this.btnChoosePlaylists_Click);
            // 
            // labelSelectedPlaylists
            // 
            this.labelSelectedPlaylists.AutoSize = true;
            this.labelSelectedPlaylists.Location = new System.Drawing.Point(160, 72);
            this.labelSelectedPlaylists.Name = "labelSelectedPlaylists";
            this.labelSelectedPlaylists.Size = new System.Drawing.Size(103, 13);
            this.labelSelectedPlaylists.TabIndex = 5;
            this.labelSelectedPlaylists.Text = "Selected Playlists: 0";
            // 
            // panelTransformation
            // 
            this.panelTransformation.Controls.Add(this.cbDefineTransformationRules);
            this.panelTransformation.Controls.Add(this.labelTrackMappingDataFile);
            this.panelTransformation.Controls.Add(this.tbTrackMappingDataFile);
            this.panelTransformation.Controls.Add(this.btnBrowseTrackMappingDataFile);
            this.panelTransformation.Controls.Add(this.btnViewTrackMappingData);
            this.panelTransformation.Controls.Add(this.labelNonMappedTracksDataFile);
            this.panelTransformation.Controls.Add(this.tbNonMappedTracksDataFile);
            this.panelTransformation.Controls.Add(this.btnBrowseNonMappedTracksDataFile);
            this.panelTransformation.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTransformation.Location = new System.Drawing.Point(0, 209);
            this.panelTransformation.Name = "panelTransformation";
            this.panelTransformation.Size = new System.Drawing.Size(740, 86);
            this.panelTransformation.TabIndex = 2;
            // 
            // cbDefineTransformationRules
            // 
            this.cbDefineTransformationRules.AutoSize = true;
            this.cbDefineTransformationRules.Location = new System.Drawing.Point(9, 8);
            this.cbDefineTransformationRules.Name = "cbDefineTransformationRules";
            this.cbDefineTransformationRules.Size = new System.Drawing.Size(161, 17);
            this.cbDefineTransformationRules.TabIndex = 0;
            this.cbDefineTransformationRules.Text = "Define Transformation Rules";
            this.cbDefineTransformationRules.UseVisualStyleBackColor = true;
            this.cbDefineTransformationRules.CheckedChanged += new System.EventHandler(this.cbDefineTransformationRules_CheckedChanged);
            // 
            // labelTrackMappingDataFile
            // 
            this.labelTrackMappingDataFile.AutoSize = true;
            this.labelTrackMappingDataFile.Location = new System.Drawing.Point(9, 36);
            this.labelTrackMappingDataFile.Name = "labelTrackMappingDataFile";
            this.labelTrackMappingDataFile.Size = new System.Drawing.Size(125, 13);
            this.labelTrackMappingDataFile.TabIndex = 1;
            this.labelTrackMappingDataFile.Text = "Track Mapping Data File:";
            // 
            // tbTrackMappingDataFile
            // 
            this.tbTrackMappingDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTrackMappingDataFile.Location = new System.Drawing.Point(185, 33);
            this.tbTrackMappingDataFile.Name = "tbTrackMappingDataFile";
            this.tbTrackMappingDataFile.Size = new System.Drawing.Size(427, 20);
            this.tbTrackMappingDataFile.TabIndex = 2;
            this.tbTrackMappingDataFile.TextChanged += new System.EventHandler(this.tbTrackMappingDataFile_TextChanged);
            // 
            // btnBrowseTrackMappingDataFile
            // 
            this.btnBrowseTrackMappingDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseTrackMappingDataFile.Location = new System.Drawing.Point(618, 31);
            this.btnBrowseTrackMappingDataFile.Name = "btnBrowseTrackMappingDataFile";
            this.btnBrowseTrackMappingDataFile.Size = new System.Drawing.Size(32, 23);
            this.btnBrowseTrackMappingDataFile.TabIndex = 3;
            this.btnBrowseTrackMappingDataFile.Text = "...";
            this.btnBrowseTrackMappingDataFile.UseVisualStyleBackColor = true;
            this.btnBrowseTrackMappingDataFile.Click += new System.EventHandler(this.btnBrowseTrackMappingDataFile_Click);
            // 
            // btnViewTrackMappingData
            // 
            this.btnViewTrackMappingData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewTrackMappingData.Location = new System.Drawing.Point(656, 31);
            this.btnViewTrackMappingData.Name = "btnViewTrackMappingData";
            this.btnViewTrackMappingData.Size = new System.Drawing.Size(74, 23);
            this.btnViewTrackMappingData.TabIndex = 4;
            this.btnViewTrackMappingData.Text = "View Data";
            this.btnViewTrackMappingData.UseVisualStyleBackColor = true;
            this.btnViewTrackMappingData.Click += new System.EventHandler(this.btnViewTrackMappingData_Click);
            // 
            // labelNonMappedTracksDataFile
            // 
            this.labelNonMappedTracksDataFile.AutoSize = true;
            this.labelNonMappedTracksDataFile.Location = new System.Drawing.Point(9, 62);
            this.labelNonMappedTracksDataFile.Name = "labelNonMappedTracksDataFile";
            this.labelNonMappedTracksDataFile.Size = new System.Drawing.Size(148, 13);
            this.labelNonMappedTracksDataFile.TabIndex = 5;
            this.labelNonMappedTracksDataFile.Text = "Non-Mapped Tracks Data File:";
            // 
            // tbNonMappedTracksDataFile
            // 
            this.tbNonMappedTracksDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbNonMappedTracksDataFile.Location = new System.Drawing.Point(185, 59);
            this.tbNonMappedTracksDataFile.Name = "tbNonMappedTracksDataFile";
            this.tbNonMappedTracksDataFile.Size = new System.Drawing.Size(427, 20);
            this.tbNonMappedTracksDataFile.TabIndex = 6;
            this.tbNonMappedTracksDataFile.TextChanged += new System.EventHandler(this.tbNonMappedTracksDataFile_TextChanged);
            // 
            // btnBrowseNonMappedTracksDataFile
            // 
            this.btnBrowseNonMappedTracksDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseNonMappedTracksDataFile.Location = new System.Drawing.Point(618, 57);
            this.btnBrowseNonMappedTracksDataFile.Name = "btnBrowseNonMappedTracksDataFile";
            this.btnBrowseNonMappedTracksDataFile.Size = new System.Drawing.Size(32, 23);
            this.btnBrowseNonMappedTracksDataFile.TabIndex = 7;
            this.btnBrowseNonMappedTracksDataFile.Text = "...";
            this.btnBrowseNonMappedTracksDataFile.UseVisualStyleBackColor = true;
            this.btnBrowseNonMappedTracksDataFile.Click += new System.EventHandler(this.btnBrowseNonMappedTracksDataFile_Click);
            // 
            // panelTransformRules
            // 
            this.panelTransformRules.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTransformRules.Location = new System.Drawing.Point(0, 295);
            this.panelTransformRules.Name = "panelTransformRules";
            this.panelTransformRules.Padding = new System.Windows.Forms.Padding(9, 0, 6, 0);
            this.panelTransformRules.Size = new System.Drawing.Size(740, 36);
            this.panelTransformRules.TabIndex = 3;
            // 
            // panelWelratra
            // 
            this.panelWelratra.Controls.Add(this.cbAutoStartWelratraIndexer);
            this.panelWelratra.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelWelratra.Location = new System.Drawing.Point(0, 331);
            this.panelWelratra.Name = "panelWelratra";
            this.panelWelratra.Size = new System.Drawing.Size(740, 30);
            this.panelWelratra.TabIndex = 4;
            // 
            // cbAutoStartWelratraIndexer
            // 
            this.cbAutoStartWelratraIndexer.AutoSize = true;
            this.cbAutoStartWelratraIndexer.Location = new System.Drawing.Point(9, 8);
            this.cbAutoStartWelratraIndexer.Name = "cbAutoStartWelratraIndexer";
            this.cbAutoStartWelratraIndexer.Size = new System.Drawing.Size(262, 17);
            this.cbAutoStartWelratraIndexer.TabIndex = 0;
            this.cbAutoStartWelratraIndexer.Text = "Start the Welratra indexer after processing";
            this.cbAutoStartWelratraIndexer.UseVisualStyleBackColor = true;
            this.cbAutoStartWelratraIndexer.CheckedChanged += new System.EventHandler(this.cbAutoStartWelratraIndexer_CheckedChanged);
            // 
            // LibraryTransformConfigurationPanel
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.panelWelratra);
            this.Controls.Add(this.panelTransformRules);
            this.Controls.Add(this.panelTransformation);
            this.Controls.Add(this.panelOptions);
            this.Controls.Add(this.groupBoxLibrary);
            this.Name = "LibraryTransformConfigurationPanel";
            this.Size = new System.Drawing.Size(740, 380);
            this.groupBoxLibrary.ResumeLayout(false);
            this.groupBoxLibrary.PerformLayout();
            this.panelOptions.ResumeLayout(false);
            this.panelClearOptions.ResumeLayout(false);
            this.groupBoxClearOptions.ResumeLayout(false);
            this.groupBoxClearOptions.PerformLayout();
            this.groupBoxPlaylists.ResumeLayout(false);
            this.groupBoxPlaylists.PerformLayout();
            this.panelTransformation.ResumeLayout(false);
            this.panelTransformation.PerformLayout();
            this.panelWelratra.ResumeLayout(false);
            this.panelWelratra.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion


        #region Constructor
        public LibraryTransformConfigurationPanel(LibraryTransformConfiguration config, iTunesLibraryManager mainForm)
        {
            // Creates the controls and hooks their handlers, so everything after this point relies
            // on initializingDisplay to keep those handlers quiet.
            InitializeComponent();

            this.config = config;
            this.mainForm = mainForm;

            // Needs config set first, since it reads every property from it.
            displayConfiguration();
        }
        #endregion


        #region displayConfiguration
        private void displayConfiguration()
        {
            this.initializingDisplay = true;

            // Each of these assignments raises TextChanged, which returns early because the flag
            // is set.
            tbDescription.Text = config.Description;
            tbSourceLibrary.Text = config.SourceLibrary;
            tbDestinationLibrary.Text = config.DestinationLibrary;

            cbClearTrackPlaycounts.Checked = config.ClearTrackPlaycounts;
            cbClearTrackLastPlayedDates.Checked = config.ClearTrackLastPlayedDates;
            cbClearTrackSkipCounts.Checked = config.ClearTrackSkipCounts;
            cbClearTrackSkipDates.Checked = config.ClearTrackSkipDates;
            cbClearTrackRatings.Checked = config.ClearTrackRatings;
            cbClearAlbumRatings.Checked = config.ClearAlbumRatings;

            // Setting the matching button true unchecks the other two in the group; for example,
            // EXCLUDE_ALL leaves only rbExcludeAllPlaylists checked.
            rbIncludeAllPlaylists.Checked = config.PlaylistFilteringModeEnum == Constants.PlaylistFilteringMode.INCLUDE_ALL;
            rbChoosePlaylists.Checked = config.PlaylistFilteringModeEnum == Constants.PlaylistFilteringMode.CHOOSE_PLAYLISTS;
            rbExcludeAllPlaylists.Checked = config.PlaylistFilteringModeEnum == Constants.PlaylistFilteringMode.EXCLUDE_ALL;
            cbChoosePlaylistsUponProcessing.Checked = config.ChoosePlaylistsUponProcessing;
            // Items may be null, and the label then shows 0.
            SelectedPlaylistID[] selectedPlaylistIDs = config.SelectedPlaylists.Items;
            updateSelectedPlaylistsLabel(selectedPlaylistIDs == null ? 0 : selectedPlaylistIDs.Length);

            // The rules are added before the change event is hooked, as AddRow raises it.
            transformRulePanelArray = new TransformRulePanelArray(panelTransformRules);
            // This raises CheckedChanged, but the flag stops it from replacing the Transformation
            // with one built from controls that are still empty.
            cbDefineTransformationRules.Checked = config.Transformation != null;
            if (config.Transformation != null)
            {
                tbTrackMappingDataFile.Text = config.Transformation.TrackMappingDataFile;
                tbNonMappedTracksDataFile.Text = config.Transformation.NonMappedTracksDataFile;
                foreach (TransformRule rule in config.Transformation.TransformRules)
                {
                    transformRulePanelArray.AddRow(rule);
                }
            }
            transformRulePanelArray.transformRulesChanged += new TransformRulesChangedEventHandler(this.transformRulePanelArray_transformRulesChanged);
            // Called directly, because the CheckedChanged handler that would normally do this
            // returned early.
            enableTransformationControls();

            cbAutoStartWelratraIndexer.Checked = config.AutoStartWelratraIndexer;

            // Cleared last, so edits made after construction reach the configuration.
            this.initializingDisplay = false;
        }

        private void enableTransformationControls()
        {
            // The view button stays enabled even when unticked, since it only reads a file.
            bool enabled = cbDefineTransformationRules.Checked;
            tbTrackMappingDataFile.Enabled = enabled;
            btnBrowseTrackMappingDataFile.Enabled = enabled;
            tbNonMappedTracksDataFile.Enabled = enabled;
            btnBrowseNonMappedTracksDataFile.Enabled = enabled;
            panelTransformRules.Enabled = enabled;
        }
        #endregion


        /// <summary>
        /// Replaces the label text with the count; displayConfiguration passes the number of
        /// selected playlist IDs.
        /// </summary>
        public void updateSelectedPlaylistsLabel(int count)
        {
            labelSelectedPlaylists.Text = "Selected Playlists: " + count;
        }

        private void tbDescription_TextChanged(object sender, EventArgs e)
        {
            if (this.initializingDisplay) { return; }
            config.Description = tbDescription.Text;
        }

        private void tbSourceLibrary_TextChanged(object sender, EventArgs e)
        {
            if (this.initializingDisplay) { return; }
            config.SourceLibrary = tbSourceLibrary.Text;
        }

        private void tbDestinationLibrary_TextChanged(object sender, EventArgs e)
        {
            if (this.initializingDisplay) { return; }
            config.DestinationLibrary = tbDestinationLibrary.Text;
        }

        private void btnBrowseSourceLibrary_Click(object sender, EventArgs e)
        {
            // The source is picked with the open dialog; the other browse buttons use the save
            // dialog, so a file that does not exist yet can be named.
            browse(openFileDialog, "iTunes Library XML files (*.xml)|*.xml", tbSourceLibrary);
        }

        private void btnBrowseDestinationLibrary_Click(object sender, EventArgs e)
        {
            browse(saveFileDialog, "iTunes Library XML files (*.xml)|*.xml", tbDestinationLibrary);
        }

        private void btnBrowseTrackMappingDataFile_Click(object sender, EventArgs e)
        {
            browse(saveFileDialog, "Track Mapping Data files (*.tmd)|*.tmd|All files (*.*)|*.*", tbTrackMappingDataFile);
        }

        private void btnBrowseNonMappedTracksDataFile_Click(object sender, EventArgs e)
        {
            browse(saveFileDialog, "All files (*.*)|*.*", tbNonMappedTracksDataFile);
        }

        /// <summary>
        /// The chosen file goes into the text box, whose TextChanged writes it to the configuration.
        /// </summary>
        private void browse(FileDialog dialog, string filter, TextBox textBox)
        {
            // One saveFileDialog serves three buttons, so the filter is set again on every call.
            dialog.Filter = filter;
            // On Cancel, neither the text box nor the configuration changes.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                textBox.Text = dialog.FileName;
            }
        }

        private void clearOption_CheckedChanged(object sender, EventArgs e)
        {
            if (this.initializingDisplay) { return; }
            // One handler serves all six boxes, so all six flags are rewritten whichever box
            // changed.
            config.ClearTrackPlaycounts = cbClearTrackPlaycounts.Checked;
            config.ClearTrackLastPlayedDates = cbClearTrackLastPlayedDates.Checked;
            config.ClearTrackSkipCounts = cbClearTrackSkipCounts.Checked;
            config.ClearTrackSkipDates = cbClearTrackSkipDates.Checked;
            config.ClearTrackRatings = cbClearTrackRatings.Checked;
            config.ClearAlbumRatings = cbClearAlbumRatings.Checked;
        }

        private void playlistFilteringMode_CheckedChanged(object sender, EventArgs e)
        {
            // Only the button being checked writes the mode; the one being unchecked is ignored.
            if (this.initializingDisplay || !((RadioButton)sender).Checked) { return; }
            // Unchecking raises this handler too, so the mode is read from whichever button is now
            // checked rather than from the sender.
            if (rbChoosePlaylists.Checked)
            {
                config.PlaylistFilteringModeEnum = Constants.PlaylistFilteringMode.CHOOSE_PLAYLISTS;
            }
            else if (rbExcludeAllPlaylists.Checked)
            {
                config.PlaylistFilteringModeEnum = Constants.PlaylistFilteringMode.EXCLUDE_ALL;
            }
            else
            {
                config.PlaylistFilteringModeEnum = Constants.PlaylistFilteringMode.INCLUDE_ALL;
            }
        }

        private void cbChoosePlaylistsUponProcessing_CheckedChanged(object sender, EventArgs e)
        {
            if (this.initializingDisplay) { return; }
            config.ChoosePlaylistsUponProcessing = cbChoosePlaylistsUponProcessing.Checked;
        }

        private void btnChoosePlaylists_Click(object sender, EventArgs e)
        {
            // Passes false to the main form, which shows the playlist chooser for the
            // configuration on display.
            mainForm.currentlyDisplayedConfigurationChoosePlaylists(false);
        }

        /// <summary>
        /// Ticking builds the Transformation from what the controls hold, so rules entered before
        /// an untick come back with it.
        /// </summary>
        private void cbDefineTransformationRules_CheckedChanged(object sender, EventArgs e)
        {
            if (this.initializingDisplay) { return; }
            if (cbDefineTransformationRules.Checked)
            {
                // A new object on every tick, filled with the current text boxes and rule rows.
                Transformation transformation = new Transformation();
                transformation.TrackMappingDataFile = tbTrackMappingDataFile.Text;
                transformation.NonMappedTracksDataFile = tbNonMappedTracksDataFile.Text;
                transformation.TransformRules = transformRulePanelArray.getTransformRules();
                config.Transformation = transformation;
            }
            else
            {
                // The text boxes and rule rows keep their values after this, so ticking again
                // rebuilds the Transformation from them.
                config.Transformation = null;
            }
            enableTransformationControls();
        }

        // Transformation's setters do not mark the configuration unsaved, so these handlers do.
        private void tbTrackMappingDataFile_TextChanged(object sender, EventArgs e)
        {
            // While no Transformation exists, the edit stays only in the text box until the next
            // tick copies it in.
            if (this.initializingDisplay || config.Transformation == null) { return; }
            config.Transformation.TrackMappingDataFile = tbTrackMappingDataFile.Text;
            config.Saved = false;
        }

        private void tbNonMappedTracksDataFile_TextChanged(object sender, EventArgs e)
        {
            // Same rule as the track mapping file: ignored while the rules box is unticked.
            if (this.initializingDisplay || config.Transformation == null) { return; }
            config.Transformation.NonMappedTracksDataFile = tbNonMappedTracksDataFile.Text;
            config.Saved = false;
        }

        private void transformRulePanelArray_transformRulesChanged(object sender, TransformRulesChangedEventArgs e)
        {
            // Needs no initializingDisplay check, since this handler is hooked only after the
            // loaded rows were added; rows edited while unticked are picked up on the next tick.
            if (config.Transformation == null) { return; }
            // The whole list is rebuilt from the rows, not patched in place.
            config.Transformation.TransformRules = transformRulePanelArray.getTransformRules();
            config.Saved = false;
        }

        private void btnViewTrackMappingData_Click(object sender, EventArgs e)
        {
            string path = tbTrackMappingDataFile.Text;
            // An empty or missing path shows an error instead of trying to load the file.
            if (!File.Exists(path))
            {
                MessageBox.Show("Track mapping data file not found", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Loads the file the text box names, even when that path differs from the one saved in
            // the configuration.
            TrackMappingData tmd = new TrackMappingData();
            tmd.load(path);
            TrackMappingDataViewer.show(tmd);
        }

        private void cbAutoStartWelratraIndexer_CheckedChanged(object sender, EventArgs e)
        {
            if (this.initializingDisplay) { return; }
            // Written through the configuration's setter, like the other top-level options.
            config.AutoStartWelratraIndexer = cbAutoStartWelratraIndexer.Checked;
        }
    }
}
