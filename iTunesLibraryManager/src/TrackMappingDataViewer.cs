/*
 * A modal dialog lists track mapping entries as source path, destination path and rule rows, lets
 * the user select entries whose files are missing, remove the selected entries and save the
 * result. Load fills the list from the track mapping data and keeps a working copy in
 * entriesInList, with each entry and its ListViewItem linked both ways. The missing-file search
 * runs on a worker thread that walks that copy and sends selections and progress back to the UI
 * thread through Invoke, while two ManualResetEvents coordinate stopping. Removals change only the
 * list and the working copy, and the track mapping data is rewritten only when saveChanges runs.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace iTunesLibraryManager
{
    public class TrackMappingDataViewer : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Button btnFindMissingDestinationFiles;
        private System.Windows.Forms.Button btnFindMissingSourceFiles;
        private System.Windows.Forms.Button btnFindAllMissingFiles;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Panel panelProgress;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Panel panelCurrentAction;
        private System.Windows.Forms.Button btnStopAction;
        private System.Windows.Forms.Label labelCurrentAction;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader chSource;
        private System.Windows.Forms.ColumnHeader chDestination;
        /// <summary>
        /// Runs WorkerThreadFunction; null until the first search starts.
        /// </summary>
        private Thread m_WorkerThread;
        /// <summary>
        /// Set by StopThread; the worker checks it before each entry.
        /// </summary>
        private ManualResetEvent m_EventStopThread;
        /// <summary>
        /// Set by the worker when it exits early, which ends the wait in StopThread.
        /// </summary>
        private ManualResetEvent m_EventThreadStopped;
        public DelegateUpdateProgressBar	m_DelegateUpdateProgressBar;
        private DelegateThreadFinished		m_DelegateThreadFinished;
        private System.Windows.Forms.ColumnHeader chRule;
        private TrackMappingData tmd;
        /// <summary>
        /// Working copy of the entries shown in the list; saveChanges writes exactly these entries
        /// back.
        /// </summary>
        private ArrayList entriesInList;
        /// <summary>
        /// Set by a removal, cleared by saveChanges, and checked when the form closes.
        /// </summary>
        private bool blnUnsavedChanges;
        /// <summary>
        /// These two flags are set before the worker starts and tell it which paths to check.
        /// </summary>
        private bool findMissingSourceFiles;
        private bool findMissingDestinationFiles;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Display the Track Mapping Data form
        /// </summary>
        /// <param name="tmd">The track mapping data that the form should use</param>
        public static void show(TrackMappingData tmd)
        {
            // ShowDialog blocks the caller until the dialog closes.
            TrackMappingDataViewer tmdv = new TrackMappingDataViewer(tmd);
            tmdv.ShowDialog();
        }

		public TrackMappingDataViewer(TrackMappingData tmd)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.tmd = tmd;
            blnUnsavedChanges = false;

            // delegates for updating progress bar, and handling threads finishing
            m_DelegateUpdateProgressBar = new DelegateUpdateProgressBar(this.delegateUpdateProgressBarMethod);
            m_DelegateThreadFinished = new DelegateThreadFinished(this.delegateThreadFinishedMethod);

            // Sized from the buttons, which the form's font scaling may have moved.
            panelButtons.Width = btnSave.Right + btnSave.Margin.Right;
            panelButtons.Visible = true;

            // the thread event objects
            m_EventStopThread = new ManualResetEvent(false);
            m_EventThreadStopped = new ManualResetEvent(false);
        }

        private delegate void SelectListViewItemDelegate(ListViewItem lvItem);

        /// <summary>
        /// Select an item in the lisview, from a secondary thread
        /// </summary>
        /// <param name="lvItem">The item in the listview that should be selected</param>
        private void DoSelectListViewItem(ListViewItem lvItem)
        {
            // When the worker thread calls this, Invoke runs the same method again on the UI
            // thread and blocks the worker until the item is selected.
            if (this.InvokeRequired)
            {
                SelectListViewItemDelegate d = new SelectListViewItemDelegate(DoSelectListViewItem);
                object[] args = new object[] { lvItem };
                this.Invoke(d, args);
                return;
            }

            lvItem.Selected = true;
        }

        private void clearList()
        {
            listView.Items.Clear();
        }

        private void populateList()
        {
            // add each of the items from the track mapping data to the list view
            this.entriesInList = new ArrayList();
            // Rows follow the order of the sorted source paths, and each entry is looked up by its
            // source path.
            string[] sourceFiles = this.tmd.getSortedSourceFiles();
            for (int i = 0; i < sourceFiles.Length; i++)
            {
                TrackMappingEntry tme = tmd.getTrackMappingEntryFromSourcePath(sourceFiles[i]);
                ListViewItem lvi = this.listView.Items.Add(tme.sourcePath);
                lvi.SubItems.Add(tme.destinationPath);
                lvi.SubItems.Add(tme.rule);
                // The two-way link lets btnRemove_Click find the entry through Tag and the worker
                // find the row through listViewItem.
                tme.listViewItem = lvi;
                lvi.Tag = tme;
                this.entriesInList.Add(tme);
            }
            updateStatusLabel();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrackMappingDataViewer));
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelProgress = new System.Windows.Forms.Panel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.panelCurrentAction = new System.Windows.Forms.Panel();
            this.btnStopAction = new System.Windows.Forms.Button();
            this.labelCurrentAction = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnFindMissingSourceFiles = new System.Windows.Forms.Button();
            this.btnFindAllMissingFiles = new System.Windows.Forms.Button();
            this.btnFindMissingDestinationFiles = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.listView = new System.Windows.Forms.ListView();
            this.chSource = new System.Windows.Forms.ColumnHeader();
            this.chDestination = new System.Windows.Forms.ColumnHeader();
            this.chRule = new System.Windows.Forms.ColumnHeader();
            this.panelTop.SuspendLayout();
            this.panelProgress.SuspendLayout();
            this.panelCurrentAction.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.panelProgress);
            this.panelTop.Controls.Add(this.panelCurrentAction);
            this.panelTop.Controls.Add(this.panelButtons);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(882, 34);
            this.panelTop.TabIndex = 1;
            // 
            // panelProgress
            // 
            this.panelProgress.Controls.Add(this.progressBar);
            this.panelProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelProgress.Location = new System.Drawing.Point(374, 0);
            this.panelProgress.Name = "panelProgress";
            this.panelProgress.Padding = new System.Windows.Forms.Padding(0, 13, 10, 7);
            this.panelProgress.Size = new System.Drawing.Size(508, 34);
            this.panelProgress.TabIndex = 5;
            this.panelProgress.Visible = false;
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar.Location = new System.Drawing.Point(0, 13);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(498, 14);
            this.progressBar.TabIndex = 0;
            // 
            // panelCurrentAction
            // 
            this.panelCurrentAction.BackColor = System.Drawing.SystemColors.Control;
            this.panelCurrentAction.Controls.Add(this.btnStopAction);
            this.panelCurrentAction.Controls.Add(this.labelCurrentAction);
            this.panelCurrentAction.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelCurrentAction.Location = new System.Drawing.Point(160, 0);
            this.panelCurrentAction.Name = "panelCurrentAction";
            this.panelCurrentAction.Size = new System.Drawing.Size(214, 34);
            this.panelCurrentAction.TabIndex = 4;
            this.panelCurrentAction.Visible = false;
            // 
            // btnStopAction
            // 
            this.btnStopAction.Location = new System.Drawing.Point(156, 9);
            this.btnStopAction.Name = "btnStopAction";
            this.btnStopAction.Size = new System.Drawing.Size(48, 21);
            this.btnStopAction.TabIndex = 1;
            this.btnStopAction.Text = "Stop";
            this.btnStopAction.UseVisualStyleBackColor = true;
            this.btnStopAction.Click += new System.EventHandler(this.btnStopAction_Click);
            // 
            // labelCurrentAction
            // 
            this.labelCurrentAction.AutoSize = true;
            this.labelCurrentAction.Location = new System.Drawing.Point(6, 13);
            this.labelCurrentAction.Name = "labelCurrentAction";
            this.labelCurrentAction.Size = new System.Drawing.Size(144, 13);
            this.labelCurrentAction.TabIndex = 0;
            this.labelCurrentAction.Text = "Selecting missing source files";
            // 
            // panelButtons
            // 
            this.panelButtons.BackColor = System.Drawing.SystemColors.Control;
            this.panelButtons.Controls.Add(this.btnSave);
            this.panelButtons.Controls.Add(this.btnRemove);
            this.panelButtons.Controls.Add(this.btnFindMissingSourceFiles);
            this.panelButtons.Controls.Add(this.btnFindAllMissingFiles);
            this.panelButtons.Controls.Add(this.btnFindMissingDestinationFiles);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelButtons.Location = new System.Drawing.Point(0, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(160, 34);
            this.panelButtons.TabIndex = 3;
            this.panelButtons.Visible = false;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(730, 9);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(56, 25);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(663, 9);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(61, 25);
            this.btnRemove.TabIndex = 3;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnFindMissingSourceFiles
            // 
            this.btnFindMissingSourceFiles.Location = new System.Drawing.Point(10, 9);
            this.btnFindMissingSourceFiles.Name = "btnFindMissingSourceFiles";
            this.btnFindMissingSourceFiles.Size = new System.Drawing.Size(208, 25);
            this.btnFindMissingSourceFiles.TabIndex = 0;
            this.btnFindMissingSourceFiles.Text = "Select Entries With Missing Source Files";
            this.btnFindMissingSourceFiles.UseVisualStyleBackColor = true;
            this.btnFindMissingSourceFiles.Click += new System.EventHandler(this.btnFindMissingSourceFiles_Click);
            // 
            // btnFindAllMissingFiles
            // 
            this.btnFindAllMissingFiles.Location = new System.Drawing.Point(458, 9);
            this.btnFindAllMissingFiles.Name = "btnFindAllMissingFiles";
            this.btnFindAllMissingFiles.Size = new System.Drawing.Size(199, 25);
            this.btnFindAllMissingFiles.TabIndex = 2;
            this.btnFindAllMissingFiles.Text = "Select Entries With Either Path Missing";
            this.btnFindAllMissingFiles.UseVisualStyleBackColor = true;
            this.btnFindAllMissingFiles.Click += new System.EventHandler(this.btnFindAllMissingFiles_Click);
            // 
            // btnFindMissingDestinationFiles
            // 
            this.btnFindMissingDestinationFiles.Location = new System.Drawing.Point(224, 9);
            this.btnFindMissingDestinationFiles.Name = "btnFindMissingDestinationFiles";
            this.btnFindMissingDestinationFiles.Size = new System.Drawing.Size(228, 25);
            this.btnFindMissingDestinationFiles.TabIndex = 1;
            this.btnFindMissingDestinationFiles.Text = "Select Entries With Missing Destination Files";
            this.btnFindMissingDestinationFiles.UseVisualStyleBackColor = true;
            this.btnFindMissingDestinationFiles.Click += new System.EventHandler(this.btnFindMissingDestinationFiles_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 511);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(882, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(128, 17);
            this.statusLabel.Text = "1450 Entries, 0 Selected";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.listView);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 34);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(10);
            this.panel1.Size = new System.Drawing.Size(882, 477);
            this.panel1.TabIndex = 4;
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chSource,
            this.chDestination,
            this.chRule});
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(10, 10);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(862, 457);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.Resize += new System.EventHandler(this.listView_Resize);
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            // 
            // chSource
            // 
            this.chSource.Text = "Source File";
            // 
            // chDestination
            // 
            this.chDestination.Text = "Destination File";
            // 
            // chRule
            // 
            this.chRule.Text = "Rule";
            // 
            // TrackMappingDataViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(882, 533);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.panelTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "TrackMappingDataViewer";
            this.Text = "Track Mapping Data";
            this.Load += new System.EventHandler(this.TrackMappingDataViewer_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TrackMappingDataViewer_FormClosing);
            this.panelTop.ResumeLayout(false);
            this.panelProgress.ResumeLayout(false);
            this.panelCurrentAction.ResumeLayout(false);
            this.panelCurrentAction.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        private void listView_Resize(object sender, System.EventArgs e)
        {
            int width = this.listView.Width;
            // The rule column gets 40 pixels and 25 more are left over; with a width of 862 each
            // path column gets (862 - 65) / 2 = 398, since integer division drops the .5.
            int sourceDestWidth = (width - 40 - 25)/2;
            this.listView.Columns[0].Width = sourceDestWidth;
            this.listView.Columns[1].Width = sourceDestWidth;
            this.listView.Columns[2].Width = 40;
        }

        private void btnFindMissingSourceFiles_Click(object sender, System.EventArgs e)
        {
            selectMissingFiles(true, false);
        }

        private void btnFindMissingDestinationFiles_Click(object sender, System.EventArgs e)
        {
            selectMissingFiles(false, true);
        }
        
        private void btnFindAllMissingFiles_Click(object sender, System.EventArgs e)
        {
            selectMissingFiles(true, true);
        }

        /// <summary>
        /// Hides the buttons, shows progress and the current action, clears the selection and then
        /// starts the worker; delegateThreadFinishedMethod brings the buttons back.
        /// </summary>
        private void selectMissingFiles(bool findMissingSourceFiles, bool findMissingDestinationFiles)
        {
            this.panelButtons.Visible = false;
            this.panelProgress.Visible = true;
            if (findMissingSourceFiles && findMissingDestinationFiles)
            {
                this.labelCurrentAction.Text = "Selecting entries with missing source file or destination file";
            }
            else if (findMissingSourceFiles)
            {
                this.labelCurrentAction.Text = "Selecting missing source files";
            }
            else if (findMissingDestinationFiles)
            {
                this.labelCurrentAction.Text = "Selecting missing destination files";
            }
            // The label sizes itself to its text, so the Stop button and the panel are placed
            // after it is set.
            this.btnStopAction.Left = this.labelCurrentAction.Left + this.labelCurrentAction.Width + 5;
            this.panelCurrentAction.Width = this.btnStopAction.Left + this.btnStopAction.Width + 5;
            this.panelCurrentAction.Visible = true;
            listView.Focus();

            // deselect all the selected items
            ListView.SelectedListViewItemCollection selectedItems = listView.SelectedItems;
            // Clearing the selection first means that when the run ends, only entries found
            // missing are selected.
            foreach (ListViewItem lvItem in selectedItems)
            {
                lvItem.Selected = false;
            }

            this.findMissingSourceFiles = findMissingSourceFiles;
            this.findMissingDestinationFiles = findMissingDestinationFiles;

            //setup the progressBar
            progressBar.Maximum = listView.Items.Count;
            progressBar.Minimum = 0;
            progressBar.Value = 0;

            // reset the objects
            m_EventStopThread.Reset();
            m_EventThreadStopped.Reset();

            // start the thread
            m_WorkerThread = new Thread(new ThreadStart(WorkerThreadFunction));
            m_WorkerThread.Name = "Find Missing Files Thread";
            m_WorkerThread.Start();
        }

        private void WorkerThreadFunction()
        {
            updateProgressBar(0);

            int totalFilesProcessed = 0;
            int missingFilesFound = 0;

            foreach (TrackMappingEntry tme in this.entriesInList)
            {
                // Polls the stop event without waiting; on a stop it signals the stopped event and
                // returns without a summary or threadFinished, because StopThread calls
                // threadFinished itself.
                if (m_EventStopThread.WaitOne(0, true))
                {
                    m_EventThreadStopped.Set();
                    return;
                }
                totalFilesProcessed++;
                if (findMissingSourceFiles)
                {
                    string sourcePath = tme.sourcePath;

                    // check to see if this file exists.  if it doesn't then select the entry in the listview
                    System.IO.FileInfo fi = new FileInfo(sourcePath);
                    // A missing source skips the destination check, so an entry with both files
                    // missing counts once when both flags are set.
                    if (fi.Exists == false)
                    {
                        DoSelectListViewItem(tme.listViewItem);
                        missingFilesFound++;
                        updateProgressBar(totalFilesProcessed);
                        continue;
                    }
                }
                if (findMissingDestinationFiles)
                {
                    string destinationPath = tme.destinationPath;

                    // check to see if this file exists.  if it doesn't then select the entry in the listview
                    System.IO.FileInfo fi = new FileInfo(destinationPath);
                    if (fi.Exists == false)
                    {
                        DoSelectListViewItem(tme.listViewItem);
                        missingFilesFound++;
                        updateProgressBar(totalFilesProcessed);
                        continue;
                    }
                }
                // Progress is updated once per entry on every path, so a run over 10 entries ends
                // at 10.
                updateProgressBar(totalFilesProcessed);
            }

            // tell the user what happened
            if (findMissingSourceFiles && findMissingDestinationFiles)
            {
                // The summary appears only when the loop finishes, not when the search was
                // stopped.
                string s = missingFilesFound + " rows were selected as a result of either the" + Environment.NewLine + "source file or destination file not existing.";
                MessageBox.Show(s, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (findMissingSourceFiles)
            {
                string s = missingFilesFound + " rows were selected as a result of the source file not existing.";
                MessageBox.Show(s, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (findMissingDestinationFiles)
            {
                string s = missingFilesFound + " rows were selected as a result of the destination file not existing.";
                MessageBox.Show(s, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            // Restores the buttons through Invoke on the UI thread.
            threadFinished();

        }

        private void TrackMappingDataViewer_Load(object sender, System.EventArgs e)
        {
            this.clearList();
            this.populateList();
        }             

        #region Progressbar stuff
        /// <summary>
        /// Used with Invoke so the worker can move the bar on the UI thread.
        /// </summary>
        public delegate void DelegateUpdateProgressBar(Int32 progress);

		/// <summary>
		///  Callback updates progress bar
		/// </summary>
		private void delegateUpdateProgressBarMethod(Int32 value)
		{
			this.progressBar.Value = value;
		}

        private void updateProgressBar(int i)
        {
            // Invoke blocks the worker until the UI thread has run the update.
            this.Invoke(this.m_DelegateUpdateProgressBar, new object[] { i });
        }

       
        private void threadFinished()
        {
            // Invoke with no arguments; if the caller is already on the UI thread it runs
            // directly.
            this.Invoke(this.m_DelegateThreadFinished, new object[] { });
        }

        public delegate void DelegateThreadFinished();

		private void delegateThreadFinishedMethod()
		{
            // Brings the form back to its idle state: progress reset, the progress and action
            // panels hidden, the buttons shown.
            this.progressBar.Value = 0;
            this.panelProgress.Visible = false;
            this.panelCurrentAction.Visible = false;
            this.panelButtons.Visible = true;
        }
        #endregion

        private void btnStopAction_Click(object sender, System.EventArgs e)
        {
            this.StopThread();
        }

        private void TrackMappingDataViewer_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Stops any running search before asking about unsaved changes. Cancel keeps the form
            // open, Yes saves and then closes, No closes without saving.
            StopThread();
            if (this.blnUnsavedChanges)
            {
                string s = "There are unsaved changes to the track mapping data." + Environment.NewLine + "Do you wish to save these changes?";
                DialogResult dialogResult = MessageBox.Show(s, Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                if (dialogResult == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                else if (dialogResult == DialogResult.Yes)
                {
                    saveChanges();
                }
                else if (dialogResult == DialogResult.No)
                {
                    e.Cancel = false;
                }
            }
        }

        /// <summary>
        /// Sets the stop event and waits in 100 ms slices for the worker, then always calls
        /// threadFinished, even when no thread was running.
        /// </summary>
        private void StopThread()
        {
            // check the worker thread is still running, and set the stop event to make it shut down
            if (m_WorkerThread != null && m_WorkerThread.IsAlive)
            {
                m_EventStopThread.Set();
                // The worker may be blocked in Invoke waiting for this UI thread, so between waits
                // Application.DoEvents runs pending messages to let it reach its stop check.
                while (m_WorkerThread.IsAlive)
                {
                    // wait for the child thread to fire the thread stopped event
                    ManualResetEvent[] waitHandles = new ManualResetEvent[] {m_EventThreadStopped};
                    // Waits up to 100 ms for the stopped event; true ends the loop at once.
                    if (WaitHandle.WaitAll(waitHandles, 100, true)) 
                    {
                        break;
                    }
                    // the thread hasn't finished yet, peek around in the message pump to see if something needs doing
                    Application.DoEvents();
                }
            }
            threadFinished();
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            // With nothing selected, a message is shown and nothing is marked as changed.
            if (listView.SelectedItems.Count < 1)
            {
                MessageBox.Show("There are no selected entries to remove.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // remove each of the items from the listview
            foreach (ListViewItem lvItem in listView.SelectedItems)
            {
                // Clearing listViewItem unlinks the entry from the row being removed.
                TrackMappingEntry tme = (TrackMappingEntry)lvItem.Tag;
                this.entriesInList.Remove(tme);
                tme.listViewItem = null;
                listView.Items.Remove(lvItem);
            }
            // The track mapping data is unchanged until saveChanges runs.
            this.blnUnsavedChanges = true;
            updateStatusLabel();
        }


        private void btnSave_Click(object sender, System.EventArgs e)
        {
            saveChanges();
        }

        /// <summary>
        /// Clears the stored data and re-adds every entry still in entriesInList, so removed
        /// entries drop out; an empty list saves empty data.
        /// </summary>
        private void saveChanges()
        {
            // clear the old data, and apply the new data
            tmd.clear();
            foreach (TrackMappingEntry tme in entriesInList)
            {
                tmd.addMapping(tme);
            }
            tmd.save();
            this.blnUnsavedChanges = false;
            MessageBox.Show("Track Mapping Data Saved", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void updateStatusLabel()
        {
            // Gives text such as "1450 Entries, 0 Selected".
            this.statusLabel.Text = this.listView.Items.Count + " Entries, " + this.listView.SelectedItems.Count + " Selected";
        }

        private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Keeps the selected count current as the user or the worker changes the selection.
            updateStatusLabel();
        }
    }
}
