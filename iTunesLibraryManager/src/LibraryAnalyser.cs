/*
 * A Windows Forms dialog that checks a chosen library XML path and then runs one of two jobs on a
 * worker thread: a statistics analysis whose results replace the description panel, or a walk of a
 * chosen folder that gathers every file whose full path is not a key of the library's file table.
 * Each worker builds a Library, hands it the two reset events and this form, loads it, then asks
 * for statistics or for the file table. Results and progress reach the form only through the
 * public delegate fields, which wrap private handlers. Those fields and the events are created in
 * the Load handler, so no run can start before the form has loaded.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Text;

namespace iTunesLibraryManager
{
	/// <summary>
	/// Description of LibraryAnalyser.
	/// </summary>
	public class LibraryAnalyser : Form
	{
		/// <summary>
		/// Signatures of the form's progress and result handlers; instances live in the m_Delegate
		/// fields and are created in LibraryAnalyser_Load.
		/// </summary>
		public delegate void DelegateUpdateProgressBar(int progress);
		public delegate void DelegateUpdateProgressMessage(String msg);
		public delegate void DelegateLibraryStatisticsRetreived(LibraryStatistics stats);
		public delegate void DelegateFilesInLibraryRetrieved(Hashtable filesInLibrary);
		
		/// <summary>
		/// Copied from tbLibrary when a run starts and read by the worker thread, so it must be set
		/// before thread.Start.
		/// </summary>
		private string libraryPath;

		/** Default height of form */
		private int DEFAULT_HEIGHT = 190;
		/** Default width of form */
		private int DEFAULT_WIDTH = 540;
		
		/// <summary>
		/// Null while the default view shows; revertToDefaultView uses that null to know there is
		/// nothing to remove.
		/// </summary>
		private LibraryAnalyserStandardAnalysisPanel standardAnalysisPanel = null;

		/// <summary>
		/// Set false once results are shown, so that editing the library path shrinks the form
		/// back.
		/// </summary>
		private bool blnShowingDefaultView = true;

		/// <summary>
		/// Only the latest worker is kept, so stopAnalysing waits on that one run alone.
		/// </summary>
		Thread thread;

		// thread sync events
		private ManualResetEvent m_EventStop;
		/// <summary>
		/// The form sets Stop to ask the worker to end, and stopAnalysing waits for Stopped; both
		/// are passed to Library through setThreadVariables.
		/// </summary>
		private ManualResetEvent m_EventStopped;
		/// <summary>
		/// Public so that code holding a reference to this form can invoke them; assigned in
		/// LibraryAnalyser_Load.
		/// </summary>
		public DelegateUpdateProgressBar m_DelegateUpdateProgressBar;
		public DelegateUpdateProgressMessage m_DelegateUpdateProgressMessage;
		public DelegateLibraryStatisticsRetreived m_DelegateLibraryStatisticsRetreived;
		public DelegateFilesInLibraryRetrieved m_DelegateFilesInLibraryRetrieved;
		
		// files that don't appear in the library
		ArrayList filesNotInLibrary;
		
		/// <summary>
		/// Setting tbLibrary.Text fires TextChanged, but blnShowingDefaultView is still true then,
		/// so the layout is not touched.
		/// </summary>
		public LibraryAnalyser(String libraryPath)
		{
			InitializeComponent();


			this.Width = DEFAULT_WIDTH;
			this.Height = DEFAULT_HEIGHT;

			if(libraryPath!=null)
			{
				tbLibrary.Text = libraryPath;
			}
		}
		
		/** Called from the LibraryAnalyserStandardAnalysisPanel
		  * in response to the button press of the
		  * "Rerun Analysing" button.
		  */
		public void standardAnalysisAnalyseAgain()
		{
			// The old results panel is removed first; Refresh repaints the smaller form before the
			// handler below starts a new thread, and the caption is already "Analyse" because
			// libraryStatisticsRetreived reset it.
			revertToDefaultView();
			this.Refresh();
			btnStandardAnalysisClick();
		}
		
		
		
		/** Event handler for Button Analyse click */
		void btnStandardAnalysis_Click(object sender, System.EventArgs e)
		{
			btnStandardAnalysisClick();
		}
		
		/// <summary>
		/// The button caption acts as the state: "Analyse" starts a run, "Stop Analysing" ends one,
		/// and any other caption does nothing.
		/// </summary>
		void btnStandardAnalysisClick()
		{
			if(btnStandardAnalysis.Text.Equals("Analyse"))
			{
				libraryPath = tbLibrary.Text;
				bool ok = checkLibraryPath(libraryPath);
				if(!ok) { return; }
				
				btnStandardAnalysis.Text = "Stop Analysing";
				btnStandardAnalysis.Refresh();

				progressMessageLabel.Text = "";
				progressMessageLabel.Visible = true;
				progressBar.Visible = true;

				// set event
				m_EventStop.Reset();
				// Both events are cleared so that a signal left over from the last run can't end
				// the new worker at once or let stopAnalysing return early.
				m_EventStopped.Reset();

				// start thread
				thread = new Thread(new ThreadStart(GetLibraryStatisticsThreadFunction));
				thread.Name = "Get Library Statistics Thread";
				thread.Start();

				
			}
			else if(btnStandardAnalysis.Text.Equals("Stop Analysing"))
			{
				stopAnalysing();
				// A stopped run reports no statistics, so the caption and progress are reset here.
				btnStandardAnalysis.Text = "Analyse";
				progressMessageLabel.Visible = false;
				progressBar.Visible = false;
			}
		}
		
		/** Thread code for loading library and getting library statistics. */
		private void GetLibraryStatisticsThreadFunction()
		{
			// Runs on the worker thread; FileInfo turns libraryPath into a full path before
			// Library gets it.
			FileInfo f = new FileInfo(libraryPath);
			
			// Model the XML library file in Library.
			Library lib = new Library(f.FullName);
			// The events and form must reach Library before load so that it can watch for stop
			// requests during loading.
			lib.setThreadVariables(m_EventStop, m_EventStopped,
					this);
			try
			{
				lib.load("Loading library xml file");
			}
			catch(Exception objError)
			{
				// A library that can't be read is reported, and the form is set back for another run.
				MessageBox.Show("Unable to read iTunes xml file." + Environment.NewLine + Environment.NewLine + objError.Message,
					Application.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				// Invoke runs the control updates on the UI thread, because this method runs on
				// the worker.
				this.Invoke(new MethodInvoker(delegate
				{
					btnStandardAnalysis.Text = "Analyse";
					progressMessageLabel.Visible = false;
					progressBar.Visible = false;
				}));
				return;
			}
			
			lib.getLibraryStatistics();
		}
		
		private void stopAnalysing()
		{
			// Returns at once when no run has started or the last one has already ended.
			if((thread != null) && (thread.IsAlive))
			{
				// Stop Indexing BackGround Thread.
				m_EventStop.Set();

				// Wait for IndexThread to finish.
				while(thread.IsAlive)
				{
					// Waits up to 100 ms per pass; DoEvents between passes keeps this UI thread
					// pumping messages, so any Invoke the worker makes on this form can still run.
					// The loop ends when Stopped is signalled or the thread exits.
					if(WaitHandle.WaitAll(new ManualResetEvent[1] { m_EventStopped },100,true))
					{
						break; // thread successfully stopped
					}
					Application.DoEvents();
				}
			}

		}
		
		/** Check the path supplied can be read okay.
		  * @param path path to be checked
		  * @return true if path can be read okay, false otherwise
		  */
		private bool checkLibraryPath(String path)
		{
			// The existence check runs before the extension check; each failure shows its own
			// message and returns false.
			FileInfo f = new FileInfo(path);
			if(!f.Exists)
			{
				MessageBox.Show("An iTunes library XML file does not exist at the specified location.",
					Application.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}
			
			// check if file is XML data file
			String ext = FileUtil.getExtension(path);
			// A null extension becomes empty and is rejected; "Lib.XML" lowercases to "xml" and
			// passes.
			if(ext==null) { ext=""; }
			ext = ext.ToLower();
			if(!ext.Equals("xml"))
			{
				MessageBox.Show("An iTunes library XML file has not been selected.",
					Application.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}
			
			return true;
		}

		/** Event Handler for Button Select Library Click */
		void btnSelectLibrary_Click(object sender, System.EventArgs e)
		{
			selectLibrary(tbLibrary);
		}

		/** Show a file chooser to allow the user to select an
		  * iTunes library XML file. The chosen file path is
		  * set in the text box provided.
		  */
		private void selectLibrary(TextBox tb)
		{
			// The start folder is chosen in this order: the existing file's directory, then the
			// text as a directory, then My Music, then Personal; if none exists it stays null.
			String currentPath = tb.Text;
			String defaultPath = null;
			try
			{
				// Empty text skips to the fallbacks, as does any exception raised by a malformed
				// path.
				if(currentPath.Length>0)
				{
					FileInfo f = new FileInfo(currentPath);
					if(f.Exists)
					{
						DirectoryInfo d = f.Directory;
						if(d.Exists)
						{
							defaultPath = d.FullName;
						}
					}
					else
					{
						// try just the directory path
						DirectoryInfo d = new DirectoryInfo(currentPath);
						if(d.Exists)
						{
							defaultPath = d.FullName;
						}
					}
				}
			}
			catch(Exception ef)
			{
				defaultPath = null;
			}
			if(defaultPath==null)
			{
				String documentPath = Environment.
					GetFolderPath(Environment.SpecialFolder.MyMusic);
				DirectoryInfo d = new DirectoryInfo(documentPath);
				if(d.Exists)
				{
					defaultPath = documentPath;
				}
				else
				{
					documentPath = Environment.
						GetFolderPath(Environment.SpecialFolder.Personal);
					d = new DirectoryInfo(documentPath);
					if(d.Exists)
					{
						defaultPath = documentPath;
					}
				}
			}
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.InitialDirectory = defaultPath;
			openFileDialog.Filter = "XML files (*.xml)|*.xml";
			openFileDialog.Title = "Choose iTunes Library XML File";
			openFileDialog.CheckFileExists = true;
			// Writing the chosen file into tb fires its TextChanged handler, which for tbLibrary
			// reverts any results view.
			if(openFileDialog.ShowDialog()==DialogResult.OK)
			{
				tb.Text = openFileDialog.FileName;
			}
		}
		
		/** Event Handler for library path text box text change. */
		void tbLibrary_TextChanged(object sender, System.EventArgs e)
		{
			// If the library path text box value has changed
			// since 'Analyse' was previously pressed and the
			// library analysis results were shown then call
			// to revert the form back to the original layout.
			if(!blnShowingDefaultView)
			{
				revertToDefaultView();
			}
		}
		
		/** Revert the Library Analyser form back to it's
		  * default layout, namely it will be shown in it's default
		  * small window size and will not contain the ouput
		  * table for 'Standard Analysis'.
		  */
		private void revertToDefaultView()
		{
			// The description panel reappears only when a results panel was present; the size and
			// flag are reset either way.
			if(standardAnalysisPanel != null)
			{
				this.tabPageStandardAnalysis.Controls.Remove(standardAnalysisPanel);
				standardAnalysisPanel = null;
				this.panelStandardAnalysisDefaultView.Visible = true;
			}
			this.Height = DEFAULT_HEIGHT;
			this.Width = DEFAULT_WIDTH;
			blnShowingDefaultView = true;
		}

		/** Update the progress message. */
		void updateProgressMessage(String msg)
		{
			progressMessageLabel.Text = msg;
			// Refresh repaints the strip at once rather than waiting for the next paint cycle.
			statusStrip.Refresh();
		}
		
		/** Update the progress bar. */
		void updateProgressBar(int progress)
		{
			// Clamped to 0–100, so -5 shows as 0 and 130 as 100; the progress bar throws if Value
			// falls outside its Minimum and Maximum, whose defaults are 0 and 100.
			int prog = progress;
			if(prog<0) { prog = 0; }
			if(prog>100) { prog = 100; }
			progressBar.Value = prog;
			statusStrip.Refresh();
		}
		
		/** Process the library statistics call back by showing the analysis panel. */
		void libraryStatisticsRetreived(LibraryStatistics stats)
		{
			// The panel gets this form, which lets its rerun button call
			// standardAnalysisAnalyseAgain.
			standardAnalysisPanel = new LibraryAnalyserStandardAnalysisPanel(this, stats);
			standardAnalysisPanel.Dock = DockStyle.Fill;
			this.panelStandardAnalysisDefaultView.Visible = false;
			
			btnStandardAnalysis.Text = "Analyse";
			btnStandardAnalysis.Refresh();
			progressMessageLabel.Text = "";
			progressMessageLabel.Visible = false;
			progressBar.Visible = false;

			blnShowingDefaultView = false;
			// Grows from 190 to 525 to fit the panel; revertToDefaultView sets it back.
			this.Height = 525;
			this.tabPageStandardAnalysis.Controls.Add(this.standardAnalysisPanel);
		}
		
		/** Event Handler for Load Event.  */
		void LibraryAnalyser_Load(object sender, System.EventArgs e)
		{
			// thread sync events
			m_EventStop = new ManualResetEvent(false);
			// Both events start unsignalled, matching the Reset each run performs before starting
			// its thread.
			m_EventStopped = new ManualResetEvent(false);
			m_DelegateUpdateProgressBar = new DelegateUpdateProgressBar(updateProgressBar);
			m_DelegateUpdateProgressMessage = new DelegateUpdateProgressMessage(updateProgressMessage);
			m_DelegateLibraryStatisticsRetreived = new DelegateLibraryStatisticsRetreived(libraryStatisticsRetreived);
			m_DelegateFilesInLibraryRetrieved = new DelegateFilesInLibraryRetrieved(filesInLibraryRetrieved);
		}
		
		/** Call stopAnalysing when closed to stop thread. */
		void LibraryAnalyser_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing blocks until any running worker has stopped.
			stopAnalysing();
		}

		/** Event Handler for Select Folder to Analyse button click */
		void btnSelectFolderToAnalyse_Click(object sender, EventArgs e)
		{
			// The dialog opens at the typed folder only if it exists; a bad path string leaves the
			// dialog's own default.
			FolderBrowserDialog folderDialog = new FolderBrowserDialog();
			String currentPath = tbFolderToAnalyse.Text;
			try
			{
				DirectoryInfo d = new DirectoryInfo(currentPath);
				if(d.Exists)
				{
					folderDialog.SelectedPath = currentPath;
				}
			}
			catch(Exception e1)
			{
				// Do nothing
			}
			if(folderDialog.ShowDialog()==DialogResult.OK)
			{
				tbFolderToAnalyse.Text = folderDialog.SelectedPath;
			}
		}
		
		/** Event Handler for Find Files Not In The Library... button click. */
		void btnFindFilesNotInLibrary_Click(object sender, EventArgs e)
		{
			// Only the initial caption starts a search; once it reads "Stop", clicks fall through
			// and do nothing.
			if(btnFindFilesNotInLibrary.Text.Equals("Find Files Not In Library"))
			{
				libraryPath = tbLibrary.Text;
				bool ok = checkLibraryPath(libraryPath);
				if(!ok) { return; }
				
				String pathToAnalyse = tbFolderToAnalyse.Text;
				bool okPathToAnalyse = false;
				try
				{
					// A path that throws when parsed counts as missing, just like a folder that
					// doesn't exist.
					DirectoryInfo d = new DirectoryInfo(pathToAnalyse);
					if(d.Exists)
					{
						okPathToAnalyse = true;
					}
				}
				catch(Exception ef)
				{
				}
				if(!okPathToAnalyse)
				{
					MessageBox.Show("The specified directory does not exist.",
						Application.ProductName,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
					return;
				}
				
				btnFindFilesNotInLibrary.Text = "Stop";
				btnFindFilesNotInLibrary.Refresh();

				progressMessageLabel.Text = "";
				progressMessageLabel.Visible = true;
				progressBar.Visible = true;

				// set event
				m_EventStop.Reset();
				// Cleared for the same reason as in btnStandardAnalysisClick, since both jobs
				// share the events and the thread field.
				m_EventStopped.Reset();

				// start thread
				thread = new Thread(new ThreadStart(FindFilesNotInLibraryThreadFunction));
				thread.Name = "Find Files Not In Library Thread";
				thread.Start();
				
			}
		}

		/** Thread code for loading library and getting files not in the library. */
		private void FindFilesNotInLibraryThreadFunction()
		{
			// Uses the same setup as GetLibraryStatisticsThreadFunction, but ends by asking for
			// the file table.
			FileInfo f = new FileInfo(libraryPath);
			
			// Model the XML library file in Library.
			Library lib = new Library(f.FullName);
			lib.setThreadVariables(m_EventStop, m_EventStopped,
					this);
			lib.load("Loading library xml file");
			
			lib.getFilesWithinLibrary();
		}
		
		/** Process the files within library call back by calling findFilesNotInLibrary. */
		void filesInLibraryRetrieved(Hashtable filesInLibrary)
		{
			// The folder is read from the text box when this callback runs, not when the search
			// started.
			findFilesNotInLibrary(tbFolderToAnalyse.Text, filesInLibrary);
		}
		
		/** Wrapper function to fire off getFilesNotInLibrary function.
		  * @param startDirectory the directory where the search should start.
		  * @param filesInLibrary a Hashtable of file paths keyed on the persistent id
		  *  values of the track in the library which is from the same file.
		  */
		private void findFilesNotInLibrary(string startDirectory,
			Hashtable filesInLibrary)
		{
			// A fresh list each time, so an earlier search's results are dropped.
			filesNotInLibrary = new ArrayList();
			DirectoryInfo dir0 = new DirectoryInfo(startDirectory);
			getFilesNotInLibrary(dir0, filesInLibrary);
		}

		/** Recursively traverse file system searching for files in the library. */
		public void getFilesNotInLibrary(DirectoryInfo d, Hashtable filesInLibrary)
		{
			// Depth-first: this folder's files come first, then each subfolder in turn. A file is
			// kept when its exact full path string is not a key of the table, and Hashtable's
			// default key comparison is case-sensitive.
			FileInfo[] fileList = d.GetFiles("*.*");
			foreach(FileInfo fi in fileList)
			{
				string fullName = fi.FullName;
				string ext = FileUtil.getExtension(fullName);
				if(ext==null) { ext=""; }
				ext = ext.ToLower();
				if(!filesInLibrary.ContainsKey(fullName))
				{
					filesNotInLibrary.Add(fullName);
				}
			}
			DirectoryInfo[] dirList = d.GetDirectories("*.*");
			foreach(DirectoryInfo di in dirList)
			{
				getFilesNotInLibrary(di, filesInLibrary);
			}
		}

		protected override void Dispose(bool disposing) {            
			// Releases the designer's component container before the base Form cleanup.
			if (disposing && components != null)
				components.Dispose();
			
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-created controls; panel1 to panel4 and label1 make up the folder row on the
		/// second tab.
		/// </summary>
		IContainer components;
		Panel panelLibrary;
		Panel panelLibraryMiddle;
		TextBox tbLibrary;
		Panel panelLibraryRight;
		Button btnSelectLibrary;
		Panel panelLibraryLeft;
		Label labelLibrayHeading;
		Button btnStandardAnalysis;
		TabControl tabControl;
		TabPage tabPageStandardAnalysis;
		TabPage tabPageFindFilesNotInLibrary;
		Panel panelStandardAnalysisDefaultView;
		Label lblStandardAnalysisDescription;
		Panel panelTop;
		Panel panelTabControl;
		StatusStrip statusStrip;
		ToolStripStatusLabel progressMessageLabel;
		ToolStripProgressBar progressBar;
		Panel panel1;
		Panel panel2;
		TextBox tbFolderToAnalyse;
		Panel panel3;
		Button btnSelectFolderToAnalyse;
		Panel panel4;
		Label label1;
		Button btnFindFilesNotInLibrary;
		
		/// <summary>
		/// Builds the control tree inside SuspendLayout and ResumeLayout and wires the click,
		/// TextChanged, Load and FormClosing handlers; the Load wiring creates the events and
		/// delegates that every run depends on.
		/// </summary>
		private void InitializeComponent() {
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(LibraryAnalyser));
			this.panelLibrary = new System.Windows.Forms.Panel();
			this.panelLibraryMiddle = new System.Windows.Forms.Panel();
			this.tbLibrary = new System.Windows.Forms.TextBox();
			this.panelLibraryRight = new System.Windows.Forms.Panel();
			this.btnSelectLibrary = new System.Windows.Forms.Button();
			this.panelLibraryLeft = new System.Windows.Forms.Panel();
			this.labelLibrayHeading = new System.Windows.Forms.Label();
			this.btnStandardAnalysis = new System.Windows.Forms.Button();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageStandardAnalysis = new System.Windows.Forms.TabPage();
			this.panelStandardAnalysisDefaultView = new System.Windows.Forms.Panel();
			this.lblStandardAnalysisDescription = new System.Windows.Forms.Label();
			this.tabPageFindFilesNotInLibrary = new System.Windows.Forms.TabPage();
			this.btnFindFilesNotInLibrary = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.tbFolderToAnalyse = new System.Windows.Forms.TextBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.btnSelectFolderToAnalyse = new System.Windows.Forms.Button();
			this.panel4 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.panelTop = new System.Windows.Forms.Panel();
			this.panelTabControl = new System.Windows.Forms.Panel();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.progressMessageLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.panelLibrary.SuspendLayout();
			this.panelLibraryMiddle.SuspendLayout();
			this.panelLibraryRight.SuspendLayout();
			this.panelLibraryLeft.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabPageStandardAnalysis.SuspendLayout();
			this.panelStandardAnalysisDefaultView.SuspendLayout();
			this.tabPageFindFilesNotInLibrary.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.panelTabControl.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelLibrary
			// 
			this.panelLibrary.Controls.Add(this.panelLibraryMiddle);
			this.panelLibrary.Controls.Add(this.panelLibraryRight);
			this.panelLibrary.Controls.Add(this.panelLibraryLeft);
			this.panelLibrary.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelLibrary.Location = new System.Drawing.Point(8, 8);
			this.panelLibrary.Name = "panelLibrary";
			this.panelLibrary.Size = new System.Drawing.Size(518, 28);
			this.panelLibrary.TabIndex = 3;
			// 
			// panelLibraryMiddle
			// 
			this.panelLibraryMiddle.Controls.Add(this.tbLibrary);
			this.panelLibraryMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLibraryMiddle.Location = new System.Drawing.Point(115, 0);
			this.panelLibraryMiddle.Name = "panelLibraryMiddle";
			this.panelLibraryMiddle.Size = new System.Drawing.Size(375, 28);
			this.panelLibraryMiddle.TabIndex = 2;
			// 
			// tbLibrary
			// 
			this.tbLibrary.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbLibrary.Location = new System.Drawing.Point(0, 0);
			this.tbLibrary.Name = "tbLibrary";
			this.tbLibrary.Size = new System.Drawing.Size(375, 20);
			this.tbLibrary.TabIndex = 2;
			this.tbLibrary.TextChanged += new System.EventHandler(this.tbLibrary_TextChanged);
			// 
			// panelLibraryRight
			// 
			this.panelLibraryRight.Controls.Add(this.btnSelectLibrary);
			this.panelLibraryRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelLibraryRight.Location = new System.Drawing.Point(490, 0);
			this.panelLibraryRight.Name = "panelLibraryRight";
			this.panelLibraryRight.Size = new System.Drawing.Size(28, 28);
			this.panelLibraryRight.TabIndex = 1;
			// 
			// btnSelectLibrary
			// 
			this.btnSelectLibrary.Location = new System.Drawing.Point(4, 0);
			this.btnSelectLibrary.Name = "btnSelectLibrary";
			this.btnSelectLibrary.Size = new System.Drawing.Size(24, 20);
			this.btnSelectLibrary.TabIndex = 3;
			this.btnSelectLibrary.Text = "...";
			this.btnSelectLibrary.UseVisualStyleBackColor = true;
			this.btnSelectLibrary.Click += new System.EventHandler(this.btnSelectLibrary_Click);
			// 
			// panelLibraryLeft
			// 
			this.panelLibraryLeft.Controls.Add(this.labelLibrayHeading);
			this.panelLibraryLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelLibraryLeft.Location = new System.Drawing.Point(0, 0);
			this.panelLibraryLeft.Name = "panelLibraryLeft";
			this.panelLibraryLeft.Size = new System.Drawing.Size(115, 28);
			this.panelLibraryLeft.TabIndex = 0;
			// 
			// labelLibrayHeading
			// 
			this.labelLibrayHeading.AutoSize = true;
			this.labelLibrayHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelLibrayHeading.Location = new System.Drawing.Point(3, 4);
			this.labelLibrayHeading.Name = "labelLibrayHeading";
			this.labelLibrayHeading.Size = new System.Drawing.Size(112, 13);
			this.labelLibrayHeading.TabIndex = 0;
			this.labelLibrayHeading.Text = "Library to Analyse:";
			// 
			// btnStandardAnalysis
			// 
			this.btnStandardAnalysis.Location = new System.Drawing.Point(371, 18);
			this.btnStandardAnalysis.Name = "btnStandardAnalysis";
			this.btnStandardAnalysis.Size = new System.Drawing.Size(115, 30);
			this.btnStandardAnalysis.TabIndex = 4;
			this.btnStandardAnalysis.Text = "Analyse";
			this.btnStandardAnalysis.UseVisualStyleBackColor = true;
			this.btnStandardAnalysis.Click += new System.EventHandler(this.btnStandardAnalysis_Click);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageStandardAnalysis);
			this.tabControl.Controls.Add(this.tabPageFindFilesNotInLibrary);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(518, 96);
			this.tabControl.TabIndex = 6;
			// 
			// tabPageStandardAnalysis
			// 
			this.tabPageStandardAnalysis.Controls.Add(this.panelStandardAnalysisDefaultView);
			this.tabPageStandardAnalysis.Location = new System.Drawing.Point(4, 22);
			this.tabPageStandardAnalysis.Name = "tabPageStandardAnalysis";
			this.tabPageStandardAnalysis.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageStandardAnalysis.Size = new System.Drawing.Size(510, 70);
			this.tabPageStandardAnalysis.TabIndex = 0;
			this.tabPageStandardAnalysis.Text = "Standard Analysis";
			this.tabPageStandardAnalysis.UseVisualStyleBackColor = true;
			// 
			// panelStandardAnalysisDefaultView
			// 
			this.panelStandardAnalysisDefaultView.Controls.Add(this.lblStandardAnalysisDescription);
			this.panelStandardAnalysisDefaultView.Controls.Add(this.btnStandardAnalysis);
			this.panelStandardAnalysisDefaultView.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelStandardAnalysisDefaultView.Location = new System.Drawing.Point(3, 3);
			this.panelStandardAnalysisDefaultView.Name = "panelStandardAnalysisDefaultView";
			this.panelStandardAnalysisDefaultView.Size = new System.Drawing.Size(504, 66);
			this.panelStandardAnalysisDefaultView.TabIndex = 6;
			// 
			// lblStandardAnalysisDescription
			// 
			this.lblStandardAnalysisDescription.Location = new System.Drawing.Point(15, 16);
			this.lblStandardAnalysisDescription.Name = "lblStandardAnalysisDescription";
			this.lblStandardAnalysisDescription.Size = new System.Drawing.Size(350, 44);
			this.lblStandardAnalysisDescription.TabIndex = 6;
			this.lblStandardAnalysisDescription.Text = resources.GetString("lblStandardAnalysisDescription.Text");
			// 
			// tabPageFindFilesNotInLibrary
			// 
			this.tabPageFindFilesNotInLibrary.Controls.Add(this.btnFindFilesNotInLibrary);
			this.tabPageFindFilesNotInLibrary.Controls.Add(this.panel1);
			this.tabPageFindFilesNotInLibrary.Location = new System.Drawing.Point(4, 22);
			this.tabPageFindFilesNotInLibrary.Name = "tabPageFindFilesNotInLibrary";
			this.tabPageFindFilesNotInLibrary.Padding = new System.Windows.Forms.Padding(6, 6, 6, 3);
			this.tabPageFindFilesNotInLibrary.Size = new System.Drawing.Size(510, 70);
			this.tabPageFindFilesNotInLibrary.TabIndex = 1;
			this.tabPageFindFilesNotInLibrary.Text = "Find Files Not In Library";
			this.tabPageFindFilesNotInLibrary.UseVisualStyleBackColor = true;
			// 
			// btnFindFilesNotInLibrary
			// 
			this.btnFindFilesNotInLibrary.Enabled = false;
			this.btnFindFilesNotInLibrary.Location = new System.Drawing.Point(175, 32);
			this.btnFindFilesNotInLibrary.Name = "btnFindFilesNotInLibrary";
			this.btnFindFilesNotInLibrary.Size = new System.Drawing.Size(157, 30);
			this.btnFindFilesNotInLibrary.TabIndex = 5;
			this.btnFindFilesNotInLibrary.Text = "Find Files Not In Library";
			this.btnFindFilesNotInLibrary.UseVisualStyleBackColor = true;
			this.btnFindFilesNotInLibrary.Click += new System.EventHandler(this.btnFindFilesNotInLibrary_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Controls.Add(this.panel4);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(6, 6);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(498, 28);
			this.panel1.TabIndex = 4;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.tbFolderToAnalyse);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(115, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(355, 28);
			this.panel2.TabIndex = 2;
			// 
			// tbFolderToAnalyse
			// 
			this.tbFolderToAnalyse.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbFolderToAnalyse.Location = new System.Drawing.Point(0, 0);
			this.tbFolderToAnalyse.Name = "tbFolderToAnalyse";
			this.tbFolderToAnalyse.Size = new System.Drawing.Size(355, 20);
			this.tbFolderToAnalyse.TabIndex = 2;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.btnSelectFolderToAnalyse);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel3.Location = new System.Drawing.Point(470, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(28, 28);
			this.panel3.TabIndex = 1;
			// 
			// btnSelectFolderToAnalyse
			// 
			this.btnSelectFolderToAnalyse.Location = new System.Drawing.Point(4, 0);
			this.btnSelectFolderToAnalyse.Name = "btnSelectFolderToAnalyse";
			this.btnSelectFolderToAnalyse.Size = new System.Drawing.Size(24, 20);
			this.btnSelectFolderToAnalyse.TabIndex = 3;
			this.btnSelectFolderToAnalyse.Text = "...";
			this.btnSelectFolderToAnalyse.UseVisualStyleBackColor = true;
			this.btnSelectFolderToAnalyse.Click += new System.EventHandler(this.btnSelectFolderToAnalyse_Click);
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.label1);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel4.Location = new System.Drawing.Point(0, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(115, 28);
			this.panel4.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(3, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(109, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Folder to Analyse:";
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.panelTabControl);
			this.panelTop.Controls.Add(this.panelLibrary);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Padding = new System.Windows.Forms.Padding(8);
			this.panelTop.Size = new System.Drawing.Size(534, 140);
			this.panelTop.TabIndex = 7;
			// 
			// panelTabControl
			// 
			this.panelTabControl.Controls.Add(this.tabControl);
			this.panelTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTabControl.Location = new System.Drawing.Point(8, 36);
			this.panelTabControl.Name = "panelTabControl";
			this.panelTabControl.Size = new System.Drawing.Size(518, 96);
			this.panelTabControl.TabIndex = 7;
			// 
			// statusStrip
			// 
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
						this.progressMessageLabel,
						this.progressBar});
			this.statusStrip.Location = new System.Drawing.Point(0, 140);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(534, 22);
			this.statusStrip.TabIndex = 8;
			this.statusStrip.Text = "statusStrip1";
			// 
			// progressMessageLabel
			// 
			this.progressMessageLabel.Name = "progressMessageLabel";
			this.progressMessageLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.progressMessageLabel.Size = new System.Drawing.Size(67, 17);
			this.progressMessageLabel.Text = "StatusLabel";
			this.progressMessageLabel.Visible = false;
			// 
			// progressBar
			// 
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(100, 16);
			this.progressBar.Visible = false;
			// 
			// LibraryAnalyser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(534, 162);
			this.Controls.Add(this.panelTop);
			this.Controls.Add(this.statusStrip);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "LibraryAnalyser";
			this.Text = "Analyse iTunes Library XML File";
			this.Load += new System.EventHandler(this.LibraryAnalyser_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LibraryAnalyser_FormClosing);
			this.panelLibrary.ResumeLayout(false);
			this.panelLibraryMiddle.ResumeLayout(false);
			this.panelLibraryMiddle.PerformLayout();
			this.panelLibraryRight.ResumeLayout(false);
			this.panelLibraryLeft.ResumeLayout(false);
			this.panelLibraryLeft.PerformLayout();
			this.tabControl.ResumeLayout(false);
			this.tabPageStandardAnalysis.ResumeLayout(false);
			this.panelStandardAnalysisDefaultView.ResumeLayout(false);
			this.tabPageFindFilesNotInLibrary.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.panelTop.ResumeLayout(false);
			this.panelTabControl.ResumeLayout(false);
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
