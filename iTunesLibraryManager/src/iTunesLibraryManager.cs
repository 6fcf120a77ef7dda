/*
 * The main window for editing and running transform configurations for iTunes libraries. It reads
 * config.xml into one tab per editable configuration, saves them, and runs a
 * LibraryTransformEngine on a background thread, either directly or after the user picks playlists
 * in a dialog. A timer polls for an iTunes process; when iTunes disappears, the form finds the
 * first configured library changed since iTunes started and offers to process it. When it is built
 * with a Server, it also starts that server, registers zone commands from this assembly and from
 * each DLL in the local path, and shows the count of discovered zones in the status strip. Each
 * worker is given the form itself and two ManualResetEvents, one to request a stop and one the UI
 * waits on to learn the worker has stopped.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using iTunesLibraryManager.Welratra.WebHost;
using System.Reflection;
using System.Diagnostics;
using iTunesLibraryManager.Welratra;

namespace iTunesLibraryManager {
	/// <summary>
	/// Window size and position, tray behaviour and polling intervals come from the
	/// ApplicationSettings singleton. Size and position are written back when the form closes in
	/// the Normal state.
	/// </summary>
	public class iTunesLibraryManager : System.Windows.Forms.Form {
		/// <summary>
		/// Signatures for the callbacks that run on the UI thread through Invoke. The matching
		/// public fields are filled in the constructor and in Load.
		/// </summary>
		public delegate void DelegateWelratraZonesDetected(int count);
		public delegate void DelegateITunesStateChange(bool iTunesRunning);
		public delegate void DelegateThreadFinished();
		public delegate void DelegateUpdateProgressBar(int progress);
		public delegate void DelegateUpdateProgressMessage(string msg);
		public delegate void DelegateLibraryLoadedAndPlaylistTreeRetrieved(Library lib, TreeNode playlists);
		public delegate void DelegateUpdateSelectedPlaylistsLabel(int count);
        /// <summary>
        /// Windows sends this message when the user session is ending. WndProc turns it into the
        /// blnWindowsShuttingDown flag.
        /// </summary>
        private const int WM_QUERYENDSESSION = 0x0011;

		/// <summary>
		/// True from the constructor until the end of Load. It stops Load from running its start-up
		/// twice, and it makes Resize choose the "is running" balloon text instead of "is
		/// continuing to run".
		/// </summary>
		private bool startingUp;
		/// <summary>
		/// Set while Show() brings the hidden form back: Mono raises Resize still Minimized, which must not hide it again.
		/// </summary>
		private bool restoringFromTray = false;
		/// <summary>
		/// Static because the static Start method reads it, so the constructor must assign it
		/// before calling Start.
		/// </summary>
		private static Server server;
		public iTunesLibraryManager.DelegateWelratraZonesDetected m_DelegateWelratraZonesDetected;

		/// <summary>
		/// Set by WndProc when the session is ending. FormClosing reads it to skip minimizing to
		/// the tray, and clears it once used.
		/// </summary>
		private bool blnWindowsShuttingDown = false;

		ApplicationSettings appSettings;

		/// <summary>
		/// False when config.xml was missing. FormClosing then returns at once without saving
		/// geometry or configurations.
		/// </summary>
		private bool blnConfigFileFound = false;
		/// <summary>
		/// Filled by loadConfig and left null if config.xml is missing.
		/// processFirstLibraryFileChanged uses its tab control to bring a configuration's tab
		/// forward.
		/// </summary>
		LibraryTransformConfigurations configs;

		/// <summary>
		/// Written on the UI thread just before a worker starts, and read by the worker's thread
		/// function.
		/// </summary>
		private LibraryTransformConfiguration configToProcess;
		/// <summary>
		/// Holds whichever worker started last, either processing or playlist-tree retrieval.
		/// Because both kinds share this field and the two events, Stop Process and closing the
		/// form stop either kind.
		/// </summary>
		private System.Threading.Thread m_ProcessLibraryTranformConfigurationThread;
		/// <summary>
		/// The UI sets this to ask the running engine to stop. It must be Reset before each new
		/// worker, because a ManualResetEvent stays signalled after a previous stop.
		/// </summary>
		private System.Threading.ManualResetEvent m_EventStopProcessLibraryTranformConfigurationThread;
		/// <summary>
		/// StopProcessLibraryTranformConfigurationThread waits on this event to learn that the
		/// worker has stopped.
		/// </summary>
		private System.Threading.ManualResetEvent m_EventProcessLibraryTranformConfigurationThreadStopped;

		public iTunesLibraryManager.DelegateITunesStateChange m_DelegateITunesStateChanged;
		public iTunesLibraryManager.DelegateThreadFinished m_DelegateProcessThreadFinished;
		public iTunesLibraryManager.DelegateUpdateProgressBar m_DelegateUpdateProgressBar;
		public iTunesLibraryManager.DelegateUpdateProgressMessage m_DelegateUpdateProgressMessage;
		public iTunesLibraryManager.DelegateLibraryLoadedAndPlaylistTreeRetrieved m_DelegateLibraryLoadedAndPlaylistTreeRetrieved;
		public iTunesLibraryManager.DelegateUpdateSelectedPlaylistsLabel m_DelegateUpdateSelectedPlaylistsLabel;

		/// <summary>
		/// A counter shared across instances. btnFindFilesNotInDestinationLibrary_Click resets it
		/// before a scan, and getDirsFiles increments it.
		/// </summary>
		public static int filesFoundAndInLibrary = 0;

		/// <summary>
		/// The library delivered with the playlist tree. The next process worker passes it to its
		/// engine and then sets it back to null.
		/// </summary>
		private Library loadedLibrary;
		/// <summary>
		/// Copied by choosePlaylists from its process argument. When true, a confirmed playlist
		/// choice starts processing straight away.
		/// </summary>
		private bool blnProcessAfterChoosingPlaylists = false;

		#region Start iTunes State Listener Variables

		/// <summary>
		/// Stops listenForClosureOfITunes from creating a second timer, and selects which tray
		/// balloon text is shown.
		/// </summary>
		private bool listeningForClosureOfITunes = false;
		/// <summary>
		/// The last iTunes state the timer saw. Only a change from this value raises a callback.
		/// </summary>
		private bool iTunesRunning = false;
		/// <summary>
		/// When iTunes was last seen starting. A library modified after this time counts as changed
		/// by that iTunes session.
		/// </summary>
		private DateTime lastITunesStartTime;
		private bool lastITunesStartTimeSet = false;

		/// <summary>
		/// A System.Threading.Timer, so its callback runs on a thread-pool thread and must reach
		/// the form through Invoke.
		/// </summary>
		private System.Threading.Timer timerITunesListener;

		#endregion


		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.TabControl tabConfigurations;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button btnSave;

  		private System.Windows.Forms.Button btnFindFilesNotInDestinationLibrary;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel progressMessageLabel;
		private System.Windows.Forms.ToolStripProgressBar progressBar;
		private System.Windows.Forms.Button btnProcess;
		private System.Windows.Forms.Button btnStopProcess;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem contextMenuSettingsMenuItem;
		private System.Windows.Forms.ToolStripMenuItem contextMenuExitMenuItem;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mainMenuExitMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mainMenuSettingsMenuItem;
		private System.Windows.Forms.ToolStripMenuItem libraryToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mainMenuAddNewITunesLibraryMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mainMenuDeleteITunesLibraryMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem analyseITunesLibraryXMLFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel toolStripWelratraStatus;
        private ToolStripStatusLabel toolStripWelratraStatusLabel;
        private Button btnStartWelratraIndexer;

        /// <summary>
        /// The flag is set before base.WndProc runs, so the FormClosing that the base raises while
        /// handling a session end already sees it.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_QUERYENDSESSION)
            {
                blnWindowsShuttingDown = true;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// menuItemExit clears this after saving, so the FormClosing raised by its Close does not
        /// save a second time.
        /// </summary>
        private bool saveSettingsOnExit = true;

		/// <summary>
		/// Without a server, the zone status items and the indexer button keep the hidden state
		/// that InitializeComponent gives them.
		/// </summary>
		public iTunesLibraryManager() {
			constructor(null);
		}
		public iTunesLibraryManager(Server server)
        {
            constructor(server);
		}

        /// <summary>
        /// InitializeComponent has to run first, because every later step touches controls. Saved
        /// geometry is applied before the window handle exists.
        /// </summary>
        private void constructor(Server serv)
        {
            startingUp = true;
			InitializeComponent();

			appSettings = ApplicationSettings.getInstance();

			Size size = new Size(appSettings.MainFormWidth, appSettings.MainFormHeight);
			this.Size = size;

			// A value of -1 in either coordinate means no position was saved. For example, top 120
			// with left -1 falls back to WindowsDefaultLocation.
			if (appSettings.MainFormTop != -1 && appSettings.MainFormLeft != -1)
			{
				Point p = new Point(appSettings.MainFormLeft, appSettings.MainFormTop);
				this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
				this.Location = p;
			}
			else
			{
				this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultLocation;
			}

            server = serv;
            if (server != null)
            {
                
                // The delegate is created here rather than in Load, because zones can be added
                // before the form is loaded.
                m_DelegateWelratraZonesDetected = new DelegateWelratraZonesDetected(this.welratraZonesDetected);
                this.toolStripWelratraStatus.Visible = true;
                this.toolStripWelratraStatusLabel.Visible = true;
                this.btnStartWelratraIndexer.Visible = true;
                // Start catches any failure and shows it in a message box, so construction
                // continues even when serving fails.
                iTunesLibraryManager.Start();
                global::Welratra.ZonePlayer.OnZoneAdded += new global::Welratra.ZonePlayer.ZoneEventHandler(OnZoneAdded);
                global::Welratra.ZonePlayer.OnZoneRemoved += new global::Welratra.ZonePlayer.ZoneEventHandler(OnZoneRemoved);

                // auto load commands
                DirectoryInfo d = new DirectoryInfo(WebXML.XmlSession.LocalPath);
                // Commands are registered first from the executing assembly, then from each *.dll
                // in the session's local path, in the order GetFiles returns them.
                FileInfo[] files = d.GetFiles("*.dll"); //Getting Dll files
                
                global::Welratra.ZoneCommand.RegisterCommands(Assembly.GetExecutingAssembly());
                Assembly DLL;
                foreach (FileInfo file in files)
                {
                    DLL = Assembly.LoadFile(file.FullName);
                    global::Welratra.ZoneCommand.RegisterCommands(DLL);
                }

                // The install command takes the server's root URL as its address.
                InstallCommand.Address = iTunesLibraryManager.server.RootUrl;

                // Discovery is waited on before the first ZoneCommand is queued.
                global::Welratra.ZonePlayer.WaitForDiscovery();
                global::Welratra.ZoneCommand.Queue.Add(new global::Welratra.ZoneCommand());
                 
            }

			// The listener starts before any window handle exists. listenForClosureOfITunes
			// therefore presets iTunesRunning, so that no state change is raised too early.
			if (appSettings.ListenForClosureOfITunes)
			{
				listenForClosureOfITunes();
			}

			// With tray mode on, the icon is shown and the taskbar entry is removed. Minimizing on
			// start-up also hides the form right away.
			if (appSettings.MinimizeToSystemTray)
			{
				notifyIcon1.Visible = true;
				if (appSettings.MinimizeToSystemTrayOnStartup)
				{
					this.WindowState = FormWindowState.Minimized;
					this.Hide();
				}
				this.ShowInTaskbar = false;
			}
			else
			{
				notifyIcon1.Visible = false;
			}
			
		}

        /// <summary>
        /// A failure of any kind is reported only as a message box naming the root URL, and the
        /// exception itself is dropped.
        /// </summary>
        private static void Start()
        {
            try
            {
                server.Start();
            }
            catch (Exception)
            {
                MessageBox.Show("Error serving " + server.RootUrl + "...");
            }
            
        }

        /// <summary>
        /// The zone list is updated even before the handle exists. Load later shows the count that
        /// has built up by then.
        /// </summary>
        private void OnZoneAdded(global::Welratra.ZonePlayer zone)
        {
            global::iTunesLibraryManager.Welratra.WelratraIndexer.zones.Add(zone);
            // Before the window exists Invoke throws; Load shows the zones found until then.
            if (this.IsHandleCreated)
                this.Invoke(this.m_DelegateWelratraZonesDetected, global::iTunesLibraryManager.Welratra.WelratraIndexer.zones.Count);
        }

        /// <summary>
        /// Only the list changes here. The status label keeps its last count until a zone is added
        /// or the form loads.
        /// </summary>
        void OnZoneRemoved(global::Welratra.ZonePlayer zone)
        {
            global::iTunesLibraryManager.Welratra.WelratraIndexer.zones.Remove(zone);
        }

        /// <summary>
        /// The wording is singular only for exactly one zone. The indexer button is enabled only
        /// when the count is at least 1; for example, 0 gives "0 Welratra zones discovered." and a
        /// disabled button.
        /// </summary>
        private void welratraZonesDetected(int count)
        {
            string str = "";
            if (count == 1)
            {
                str = str + "1 Welratra zone discovered.";
            }
            else
            {
                str = str + count + " Welratra zones discovered.";
            }
            this.toolStripWelratraStatusLabel.Text = str;
            this.btnStartWelratraIndexer.Enabled = count >= 1;
            this.Refresh();
        }

		private void btnLoadSettings_Click(object sender, System.EventArgs e) {
			loadConfig();
		}

		/// <summary>
		/// The file name is relative, so config.xml is looked up in the current working directory.
		/// If it is missing, the method shows an error and calls Application.Exit, and FormClosing
		/// then skips saving because blnConfigFileFound is false.
		/// </summary>
		void loadConfig()
		{
			FileInfo configFileFI = new FileInfo("config.xml");
			if (configFileFI.Exists)
			{
				blnConfigFileFound = true;
				Config config = Config.getInstance();
				config.getMediaTypes();
				configs = config.getLibraryTransformConfigurations();

				// Tabs are built only when there is at least one editable configuration, and the
				// first tab is selected. With none, the user may add a new one.
				if (configs.getEditableConfigurations().Count >= 1)
				{
					// add tabs to the TabControl
					configs.TabControl = tabConfigurations;
					foreach (LibraryTransformConfiguration ltc in configs.getEditableConfigurations())
					{
						addTab(ltc);
					}
					tabConfigurations.SelectedIndex = 0;
				}
				else
				{
					String msg = "There are currently no iTunes libraries defined." + Environment.NewLine + Environment.NewLine;
					msg = msg + "Do you wish to add one?";
					DialogResult result = MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (result == DialogResult.Yes)
					{
						addNewLibrary();
					}
				}
			}
			else
			{
				blnConfigFileFound = false;
				MessageBox.Show("config.xml file not found." + Environment.NewLine + Environment.NewLine + 
					"Please place this file in the application directory and re-run.", 
					Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
				Application.Exit();
			}
		}

		/// <summary>
		/// Links each configuration to its tab and panel in both directions: config.TabPage,
		/// tabPage.Tag, panel.Tag and config.LibraryTransformConfigurationPanel. The lookups on the
		/// displayed tab rely on Tag holding the configuration.
		/// </summary>
		private TabPage addTab(LibraryTransformConfiguration config)
		{
			System.Windows.Forms.TabPage tabPage = new System.Windows.Forms.TabPage();
			tabConfigurations.Controls.Add(tabPage);
			config.TabPage = tabPage;

			tabPage.Location = new System.Drawing.Point(4, 22);
			tabPage.Name = "tabPage";
			tabPage.Padding = new System.Windows.Forms.Padding(3);
			tabPage.Size = new System.Drawing.Size(475, 277);
			tabPage.TabIndex = 0;

			// An unsaved configuration gets " *" after its description; for example, "Home"
			// becomes "Home *".
			if (config.Saved)
			{
				tabPage.Text = config.Description;
			}
			else
			{
				tabPage.Text = config.Description + " *";
			}


			tabPage.UseVisualStyleBackColor = true;
			tabPage.Tag = config;

			tabPage.Padding = new Padding(10);

			LibraryTransformConfigurationPanel panel = new LibraryTransformConfigurationPanel(config, this);
			panel.Dock = DockStyle.Fill;
			tabPage.Controls.Add(panel);
			panel.Tag = tabPage;

			config.LibraryTransformConfigurationPanel = panel;
			// Later changes to the saved state retitle this tab through config_savedStatusChanged.
			config.savedStatusChanged += new SavedStatusChangedEventHandler(this.config_savedStatusChanged);
			
			return tabPage;
		}

		/// <summary>
		/// Builds the title the same way addTab does, and assigns it only when it differs from the
		/// current text. For example, "Home *" becomes "Home" once saved.
		/// </summary>
		private void config_savedStatusChanged(object sender)
		{
			if (sender != null)
			{
				LibraryTransformConfiguration config = (LibraryTransformConfiguration) sender;
				TabPage tabPage = config.TabPage;
				string descriptionToUse = "";
				if (config.Saved)
				{
					descriptionToUse = config.Description;
				}
				else
				{
					descriptionToUse = config.Description + " *";
				}
				if (!tabPage.Text.Equals(descriptionToUse))
				{
					tabPage.Text = descriptionToUse;
				}
				
			}
		}


		/// <summary>
		/// Checks run in a fixed order. A missing config file means nothing is done. Geometry is
		/// stored only from the Normal state, so a minimized size is never saved. A session end
		/// saves and exits. Otherwise, tray-on-close mode cancels the close, and the remaining case
		/// stops the worker and saves.
		/// </summary>
		private void iTunesLibraryManager_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) 
		{

			if (!blnConfigFileFound)
			{
				return;
			}

			// Save the current size of the window unless it is minimized.
			// We do not want to use the minimised size as the next form size!
			if (this.WindowState == FormWindowState.Normal)
			{
				appSettings.MainFormHeight = this.Height;
				appSettings.MainFormWidth = this.Width;
				appSettings.MainFormTop = this.Top;
				appSettings.MainFormLeft = this.Left;
				appSettings.save();
			}

			// On session end, unsaved configurations are saved first, and the close is cancelled
			// if that save fails. The form is disposed and the application exits only when the
			// close was not cancelled.
			if (blnWindowsShuttingDown)
			{
				blnWindowsShuttingDown = false;
				if (Config.getInstance().hasUnsavedChanges())
				{
					bool returnVal = Config.saveAllLibraryTransformConfigurations();
					if (!returnVal)
					{
						e.Cancel = true;
					}
				}
				stopListenningForClosureOfITunes();
				if (!e.Cancel)
				{
					this.Dispose();
					Application.Exit();
				}
				
				return;
			}


			// The close becomes a minimize. Resize then hides the form only if
			// MinimizeToSystemTray is on; otherwise the form stays minimized in the taskbar.
			if (appSettings.MinimizeToSystemTrayOnClose) {
				e.Cancel = true;
				this.WindowState = FormWindowState.Minimized;

				// Unsaved changes always raise a warning balloon. The informational balloons below
				// are shown only when tray messages are not suppressed.
				if (Config.getInstance().hasUnsavedChanges()) 
				{
					this.notifyIcon1.BalloonTipText = Application.ProductName + " has unsaved changes";
					this.notifyIcon1.BalloonTipIcon = ToolTipIcon.Warning;
					this.notifyIcon1.ShowBalloonTip(10);
				}
				else 
				{
					if (listeningForClosureOfITunes)
					{
						String msg = "";
						if (isITunesRunning()) 
						{
							msg = Application.ProductName + " is continuing to run and is listening for the closure of iTunes.  iTunes is currently running.";
						}
						else 
						{
							msg = Application.ProductName + " is continuing to run and is configured to listen for the closure of iTunes.  iTunes is not currently running.";
						}
						this.notifyIcon1.BalloonTipText = msg;
						this.notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
						if (!appSettings.SurpressAllSystemTrayNotificationMessages)
						{
							this.notifyIcon1.ShowBalloonTip(5);
						}
					}
					else
					{
						this.notifyIcon1.BalloonTipText = Application.ProductName + " is continuing to run but is not configured to listen for the closure of iTunes.";
						this.notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
						if (!appSettings.SurpressAllSystemTrayNotificationMessages)
						{
							this.notifyIcon1.ShowBalloonTip(5);
						}
					}
				}
			}
			else 
			{
				// The worker is stopped first; that call blocks while it pumps messages. After
				// that, all configurations are saved, and a false return cancels the close.
				StopProcessLibraryTranformConfigurationThread();
				// False only after menuItemExit has already saved.
				if (!saveSettingsOnExit)
				{
					return;
				}

				bool returnVal = Config.saveAllLibraryTransformConfigurations();
				if (!returnVal)
				{
					e.Cancel = true;
				}

			}
		}

		/// <summary>
		/// Load finishes the set-up that needs a window handle or the configurations: it shows
		/// zones found so far, reads config.xml, and creates the callback delegates and the two
		/// events.
		/// </summary>
		private void iTunesLibraryManager_Load(object sender, System.EventArgs e) 
		{
			// Under Mono a new window handle, as a change of ShowInTaskbar makes, raises Load
			// again; the start-up runs once.
			if (!this.startingUp) { return; }

			this.Text = Application.ProductName;

			// Zones added before the handle existed could not be shown by OnZoneAdded, so they are
			// shown here.
			if (global::iTunesLibraryManager.Welratra.WelratraIndexer.zones.Count > 0)
				this.welratraZonesDetected(global::iTunesLibraryManager.Welratra.WelratraIndexer.zones.Count);

			this.loadConfig();

			//Application Delegate Setup
			this.m_DelegateITunesStateChanged = new DelegateITunesStateChange(this.iTunesStateChanged);

			// Both events start unsignalled. Workers are started only from UI actions that need
			// these events, which therefore must come after Load.
			this.m_EventStopProcessLibraryTranformConfigurationThread = new System.Threading.ManualResetEvent(false);
			this.m_EventProcessLibraryTranformConfigurationThreadStopped = new System.Threading.ManualResetEvent(false);

			this.m_DelegateProcessThreadFinished= new DelegateThreadFinished(this.ProcessThreadFinished);
			this.m_DelegateUpdateProgressBar = new DelegateUpdateProgressBar(this.updateProgressBar);
			this.m_DelegateUpdateProgressMessage = new DelegateUpdateProgressMessage(this.updateProgressMessage);
			this.m_DelegateLibraryLoadedAndPlaylistTreeRetrieved = new DelegateLibraryLoadedAndPlaylistTreeRetrieved(this.libraryLoadedAndPlaylistTreeRetrieved);
			this.m_DelegateUpdateSelectedPlaylistsLabel = new DelegateUpdateSelectedPlaylistsLabel(this.updateSelectedPlaylistsLabel);


			this.startingUp = false;
		}

		/// <summary>
		/// Applies only to the panel on the selected tab. With no tab selected, nothing happens.
		/// </summary>
		void updateSelectedPlaylistsLabel(int count)
		{
			LibraryTransformConfigurationPanel displayedPanel = this.getDisplayedConfigurationPanel();
			if (displayedPanel != null)
			{
				displayedPanel.updateSelectedPlaylistsLabel(count);
			}
		}

		/// <summary>
		/// Returns the configuration stored in the selected tab's Tag by addTab, or null when no
		/// tab is selected.
		/// </summary>
		LibraryTransformConfiguration getDisplayedConfiguration()
		{
			TabPage tabPage = this.tabConfigurations.SelectedTab;
			if (tabPage != null)
			{
				LibraryTransformConfiguration config = (LibraryTransformConfiguration) tabPage.Tag;
				return config;
			}
			return null;
		}

		/// <summary>
		/// Returns the first LibraryTransformConfigurationPanel among the tab's direct children, or
		/// null when there is no tab or no such panel.
		/// </summary>
		LibraryTransformConfigurationPanel getDisplayedConfigurationPanel()
		{
			TabPage tabPage = this.tabConfigurations.SelectedTab;
			if (tabPage != null)
			{
				foreach (object obj in tabPage.Controls)
				{
					if (obj is LibraryTransformConfigurationPanel)
					{
						LibraryTransformConfigurationPanel panel = (LibraryTransformConfigurationPanel)obj;
						return panel;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Works only on an unsaved configuration. prepareForSave can throw ValidationException,
		/// whose message is shown, and in that case the config file is not written.
		/// </summary>
		private void saveDisplayedConfiguration()
		{
			TabPage tabPage = this.tabConfigurations.SelectedTab;
			if (tabPage != null)
			{
				LibraryTransformConfiguration config = (LibraryTransformConfiguration) tabPage.Tag;
				if (!config.Saved)
				{
					try
					{
						config.prepareForSave();
						Config.saveConfigFile();
					}
					catch (ValidationException ve)
					{
						String msg = "This configuration cannot be saved:" + Environment.NewLine + Environment.NewLine;
						msg = msg + ve.Message;
						MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}

				}

			}
		}

		private void btnSave_Click(object sender, System.EventArgs e) 
		{
			this.saveDisplayedConfiguration();
		}

		void updateProgressMessage(string msg)
		{
			this.progressMessageLabel.Text = msg;
		}

		/// <summary>
		/// ProgressBar keeps its default range of 0 to 100, and a value outside that throws. The
		/// input is clamped first: -5 becomes 0 and 130 becomes 100.
		/// </summary>
		void updateProgressBar(int progress)
		{
			int progressToSet = progress;
			if (progressToSet < 0)
			{
				progressToSet = 0;
			}
			if (progressToSet > 100)
			{
				progressToSet = 100;
			}
			this.progressBar.Value = progressToSet;
		}

		/// <summary>
		/// A hidden button. It loads the track mapping file kept beside the executable and scans
		/// for files. If that file is missing, the counter is not reset and the "Done" box still
		/// appears.
		/// </summary>
		private void btnFindFilesNotInDestinationLibrary_Click(object sender, System.EventArgs e) {
			Hashtable excludeFiletypes = new Hashtable();
			excludeFiletypes.Add("jpg", true);
			excludeFiletypes.Add("db", true);
			excludeFiletypes.Add("txt", true);
			excludeFiletypes.Add("lyr", true);
			excludeFiletypes.Add("bmp", true);

			// The file path is built by joining the executable's folder and the file name with a
			// backslash.
			string tmdFilePath = FileUtil.getFolderFromPath(Application.ExecutablePath) + "\\Track Mapping Data (0).tmd";
			
			FileInfo fileInfo = new FileInfo(tmdFilePath);
			TrackMappingData tmd = new TrackMappingData();
			if (fileInfo.Exists)
			{
				tmd.load(tmdFilePath);
				iTunesLibraryManager.filesFoundAndInLibrary = 0;
				findFilesNotInDestinationLibrary(tmd, excludeFiletypes);
			}

			MessageBox.Show("Done" + Environment.NewLine + "Files Found And In Library:" + iTunesLibraryManager.filesFoundAndInLibrary);
		}

		/// <summary>
		/// Scans a fixed share path from its root through getDirsFiles.
		/// </summary>
		void findFilesNotInDestinationLibrary(TrackMappingData tmd, Hashtable excludeFiletypes) {

			DirectoryInfo d = new DirectoryInfo("\\\\media.example\\welratra");
			iTunesLibraryManager.getDirsFiles(d, tmd, excludeFiletypes);
		}

		/// <summary>
		/// Walks the tree depth first, handling each file of a directory before its subdirectories.
		/// Each file is looked up by destination path in the mapping data. Mapped files are
		/// counted, and unmapped files whose lower-cased extension is not in the exclusion table
		/// are written to the console.
		/// </summary>
		public static void getDirsFiles(DirectoryInfo d, TrackMappingData tmd, System.Collections.Hashtable excludeFiletypes) {
			FileInfo[] fis = d.GetFiles("*.*");
			string fileName;
			string fileExt;
			foreach (FileInfo f in fis) { 
				fileName = f.FullName;
				fileExt = FileUtil.getExtension(fileName);
				fileExt = fileExt.ToLower();

				TrackMappingEntry tme = tmd.getTrackMappingEntryFromDestinationPath(fileName);
				if (tme != null) 
				{
					iTunesLibraryManager.filesFoundAndInLibrary ++;
					if (fileExt == null)
					{
						MessageBox.Show("Found file without extension");
					}
					else if (!fileExt.Equals("m4a") && !fileExt.Equals("wma") && !fileExt.Equals("mp3"))
					{
						MessageBox.Show(fileName);
						MessageBox.Show(fileExt);
					}
				}
				
				// The exclusion keys are lower case, so an extension that lowers to "jpg" is
				// skipped whatever its original case.
				if (tme == null && !excludeFiletypes.Contains(fileExt.ToLower()))
				{
					Console.WriteLine( fileName);
				}
				
			}
			DirectoryInfo[] dirs = d.GetDirectories("*.*");
			foreach (DirectoryInfo dd in dirs) {
				getDirsFiles(dd, tmd, excludeFiletypes);
			}
		}

		/// <summary>
		/// A hidden button. It opens FormMatchDialogBox with fixed sample paths and a long album
		/// text, then names the result that came back.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e) {

			string tmFile = @"Z:\Music\Torlalin\Artists\Alanis Morissette\Albums\Jagged Little Pill\01 All I Really Want.mp3";
			string entryFile = @"S:\Music\Torlalin\Artists\Alanis Morissette\Albums\Jagged Little Pill\01.m4a";
			string filenameToUse = "01 All I Really Want.m4a";
			string albumPath = "Alanis Morissette - Jagged Little Pill.  This is a very long album name that " +
								"will need to be wrapped to display correctly.  Let's hope the code can handle this " +
								"correctly.";

			FormMatchDialogBoxResult result = FormMatchDialogBox.ShowBox(tmFile, entryFile, filenameToUse, albumPath);
			if (result == FormMatchDialogBoxResult.CLOSED)
			{
				MessageBox.Show("Closed");
			}
			else if (result == FormMatchDialogBoxResult.MATCH_AND_RENAME)
			{
				MessageBox.Show("Match and Rename");
			}
			else if (result == FormMatchDialogBoxResult.MATCH_AND_RENAME_ENTIRE_ALBUM)
			{
				MessageBox.Show("Match and Rename entire album");
			}
			else if (result == FormMatchDialogBoxResult.MATCH_BUT_DO_NOT_RENAME)
			{
				MessageBox.Show("Match but do not rename");
			}
			else if (result == FormMatchDialogBoxResult.NO_MATCH)
			{
				MessageBox.Show("No Match");
			}
		}

		/// <summary>
		/// Shows the playlist selector as a modal dialog, starting from the displayed
		/// configuration's current selection. Cancel resets the UI. OK stores the selection and
		/// tries to save, and then either starts processing, if that was requested, or resets the
		/// UI.
		/// </summary>
		void libraryLoadedAndPlaylistTreeRetrieved(Library lib, TreeNode playlists)
		{
			this.loadedLibrary = lib;

			LibraryTransformConfiguration config = this.getDisplayedConfiguration();
			SelectedPlaylistsCollection selectedPlaylists = config.SelectedPlaylists;
			SelectedPlaylistsCollection playlistsToUse = new SelectedPlaylistsCollection();

			PlaylistSelector f = new PlaylistSelector(playlists, selectedPlaylists);
			f.ShowDialog();

			if(!f.okClicked)
			{
				//user cancelled - don't do anything
				this.ProcessThreadFinished();
				return;
			}

			int selectedPlaylistCount = f.selectedPlaylistCount;
			playlistsToUse = f.selectedPlaylists;
			config.SelectedPlaylists = playlistsToUse;
			this.Invoke(this.m_DelegateUpdateSelectedPlaylistsLabel, selectedPlaylistCount);
			// The save happens only if the displayed configuration is marked unsaved at this
			// point.
			this.saveDisplayedConfiguration();

			if (blnProcessAfterChoosingPlaylists && f.okClicked){
				blnProcessAfterChoosingPlaylists = false;
				// Both events are reset before the process thread starts, because the
				// playlist-tree thread that ran just before used the same events.
				m_EventStopProcessLibraryTranformConfigurationThread.Reset();
				m_EventProcessLibraryTranformConfigurationThreadStopped.Reset();
				this.m_ProcessLibraryTranformConfigurationThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.ProcessWorkerThreadFunction));
				this.m_ProcessLibraryTranformConfigurationThread.Name = "Library Transform Engine Process Thread";
				this.m_ProcessLibraryTranformConfigurationThread.Start();
			}
			else {
				this.tabConfigurations.Enabled = true;
				ProcessThreadFinished();	
			}
		}

		/// <summary>
		/// Playlists are chosen before processing only when the configuration is in
		/// CHOOSE_PLAYLISTS mode and asks to choose on processing. Every other case goes straight
		/// to processConfig.
		/// </summary>
		private void btnProcess_Click(object sender, System.EventArgs e) {
			LibraryTransformConfiguration config = this.getDisplayedConfiguration();

			bool blnChoosePlaylistsUponProcessing = false;
			// Choosing on process applies only in CHOOSE_PLAYLISTS mode. With no tab there is no
			// configuration, and processConfig ignores it.
			if (config != null && config.PlaylistFilteringModeEnum == Constants.PlaylistFilteringMode.CHOOSE_PLAYLISTS)
			{
				blnChoosePlaylistsUponProcessing = config.ChoosePlaylistsUponProcessing;
			}
			
			if (blnChoosePlaylistsUponProcessing)
			{
				this.currentlyDisplayedConfigurationChoosePlaylists(true);
			}
			else
			{
				this.processConfig(config);
			}
		}

		/// <summary>
		/// Only a saved configuration is processed. The engine gets loadedLibrary as left by the
		/// last playlist retrieval, which is null if none has run since the last process run.
		/// </summary>
		private void processConfig(LibraryTransformConfiguration config)
		{
			if (config != null)
			{
				if (!config.Saved)
				{
					MessageBox.Show("Configuration must be saved before processing can be started", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					return;
				}

				this.configToProcess = config;

				// The controls are locked while the worker runs. ProcessThreadFinished unlocks
				// them, whether the run ends or Stop Process is used.
				this.tabConfigurations.Enabled = false;
				this.btnProcess.Enabled = false;
				this.btnStopProcess.Enabled = true;
				this.progressMessageLabel.Text = "";
				this.progressMessageLabel.Visible = true;
				this.progressBar.Visible = true;
				
				m_EventStopProcessLibraryTranformConfigurationThread.Reset();
				m_EventProcessLibraryTranformConfigurationThreadStopped.Reset();
				this.m_ProcessLibraryTranformConfigurationThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.ProcessWorkerThreadFunction));
				this.m_ProcessLibraryTranformConfigurationThread.Name = "Library Transform Engine Process Thread";
				this.m_ProcessLibraryTranformConfigurationThread.Start();
			}
		}

		/// <summary>
		/// The engine takes the current loadedLibrary before the field is cleared, so a second run
		/// cannot reuse it.
		/// </summary>
		private void ProcessWorkerThreadFunction()
		{
			LibraryTransformEngine engine = new LibraryTransformEngine(this.configToProcess, this.loadedLibrary, m_EventStopProcessLibraryTranformConfigurationThread, m_EventProcessLibraryTranformConfigurationThreadStopped, this);
			// The run changes the loaded library in place, so it serves this run only.
			this.loadedLibrary = null;
			engine.RunTransformation();
		}

		/// <summary>
		/// Runs choosePlaylists on the configuration in the selected tab, or does nothing if there
		/// is none.
		/// </summary>
		public void currentlyDisplayedConfigurationChoosePlaylists(bool process)
		{
			LibraryTransformConfiguration config = this.getDisplayedConfiguration();
			this.choosePlaylists(config, process);
		}

		/// <summary>
		/// The process flag is stored before the checks. An unsaved configuration gets a message
		/// that matches the purpose and starts no thread. A saved one locks the UI, like
		/// processConfig does, and starts the playlist-tree thread.
		/// </summary>
		public void choosePlaylists(LibraryTransformConfiguration config, bool process)
		{
			this.blnProcessAfterChoosingPlaylists = process;
			if (config != null)
			{
				if (!config.Saved)
				{
					if (process)
					{
						MessageBox.Show("Configuration must be saved before processing can be started", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					}
					else
					{
						MessageBox.Show("Configuration must be saved before selecting playlists", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					}
					
					return;
				}
				this.configToProcess = config;

				this.tabConfigurations.Enabled = false;
				this.btnProcess.Enabled = false;
				this.btnStopProcess.Enabled = true;
				this.progressMessageLabel.Text = "";
				this.progressMessageLabel.Visible = true;
				this.progressBar.Visible = true;
				
				m_EventStopProcessLibraryTranformConfigurationThread.Reset();
				m_EventProcessLibraryTranformConfigurationThreadStopped.Reset();
				this.m_ProcessLibraryTranformConfigurationThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.GetPlayListTreeThreadFunction));
				this.m_ProcessLibraryTranformConfigurationThread.Name = "Get Playlist Tree Process Thread";
				this.m_ProcessLibraryTranformConfigurationThread.Start();
			}
		}

		/// <summary>
		/// The engine receives loadedLibrary as it stands, which is null after any process run.
		/// </summary>
		private void GetPlayListTreeThreadFunction()
		{
			LibraryTransformEngine engine = new LibraryTransformEngine(this.configToProcess, this.loadedLibrary, m_EventStopProcessLibraryTranformConfigurationThread, m_EventProcessLibraryTranformConfigurationThreadStopped, this);
			engine.RunGetPlayListTree();
		}

		/// <summary>
		/// Returns the controls to the idle state. The process button is enabled, the stop button
		/// disabled, and the progress message and bar are hidden and cleared.
		/// </summary>
		private void ProcessThreadFinished()
		{
			this.tabConfigurations.Enabled = true;
			this.btnProcess.Enabled = true;
			this.btnStopProcess.Enabled = false;
			this.progressMessageLabel.Text = "";
            this.progressMessageLabel.Visible = false;
			this.progressBar.Visible = false;	
		}

		private void btnStopProcess_Click(object sender, System.EventArgs e)
		{
			StopProcessLibraryTranformConfigurationThread();
		}

		/// <summary>
		/// Sets the stop event, then waits at most 100 ms at a time for the stopped event, calling
		/// DoEvents between waits. Pumping messages lets a worker that is blocked in Invoke on this
		/// UI thread finish, so the wait cannot hang. The loop ends when the event is signalled or
		/// the thread dies. The UI is reset even when no worker was running.
		/// </summary>
		private void StopProcessLibraryTranformConfigurationThread()
		{
			if (this.m_ProcessLibraryTranformConfigurationThread != null)
            {
				if (this.m_ProcessLibraryTranformConfigurationThread.IsAlive)
				{
					m_EventStopProcessLibraryTranformConfigurationThread.Set();
					while (this.m_ProcessLibraryTranformConfigurationThread.IsAlive)
					{
						ManualResetEvent[] rgevents = new ManualResetEvent[1];
						rgevents[0] = m_EventProcessLibraryTranformConfigurationThreadStopped;
						bool blnAllShutDown = ManualResetEvent.WaitAll(rgevents, 100, true);
						if (blnAllShutDown)
						{
							break;
						}
						Application.DoEvents();
					}
				}
            }
			ProcessThreadFinished();
		}

		private void notifyIcon1_Click(object sender, System.EventArgs e) {
		}


		/// <summary>
		/// The restoringFromTray guard keeps a Minimized state seen during Show from hiding the
		/// form again. In tray mode, minimizing hides the form and shows a balloon matching the
		/// listening state. Without tray mode, the form is shown but stays minimized in the
		/// taskbar.
		/// </summary>
		private void iTunesLibraryManager_Resize(object sender, System.EventArgs e) {
			if (this.WindowState == FormWindowState.Minimized && !restoringFromTray) 
			{
				if (appSettings.MinimizeToSystemTray) 
				{
					this.Hide();

					if (this.listeningForClosureOfITunes) 
					{
						if (startingUp)
						{
							String msg = "";
							if (isITunesRunning()) 
							{
								msg = Application.ProductName + " is running and listening for the closure of iTunes.  iTunes is currently running.";
							}
							else 
							{
								msg = Application.ProductName + " is running and is configured to listen for the closure of iTunes.  iTunes is not currently running.";
							}
							this.notifyIcon1.BalloonTipText = msg;
							this.notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
							if (!appSettings.SurpressAllSystemTrayNotificationMessages)
							{
								this.notifyIcon1.ShowBalloonTip(5);
							}
						}
						else
						{
							String msg = "";
							if (isITunesRunning()) 
							{
								msg = Application.ProductName + " is continuing to run and is listening for the closure of iTunes.  iTunes is currently running.";
							}
							else 
							{
								msg = Application.ProductName + " is continuing to run and is configured to listen for the closure of iTunes.  iTunes is not currently running.";
							}
							this.notifyIcon1.BalloonTipText = msg;
							this.notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
							
							if (!appSettings.SurpressAllSystemTrayNotificationMessages)
							{
								this.notifyIcon1.ShowBalloonTip(5);
							}

						}
					}
					else 
					{
						if (startingUp)
						{
							this.notifyIcon1.BalloonTipText = Application.ProductName + " is running.";
							this.notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
						}
						else
						{
							this.notifyIcon1.BalloonTipText = Application.ProductName + " is continuing to run.";
							this.notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
						}
						
						if (!appSettings.SurpressAllSystemTrayNotificationMessages)
						{
							this.notifyIcon1.ShowBalloonTip(5);
						}
					}
				}
				else 
				{
					this.Show();
				}
			}
			else if (this.WindowState == FormWindowState.Normal) 
			{
				// A return to the Normal state repaints the form.
				this.Refresh();
			}
		}





		/// <summary>
		/// Intervals are set in seconds; for example, a setting of 5 gives 5000 ms. A due time of 0
		/// makes the first check run at once on a pool thread. A second call while listening does
		/// nothing.
		/// </summary>
		private void listenForClosureOfITunes()
		{
			if (listeningForClosureOfITunes) { return; }

			int interval = 0;
			if (isITunesRunning()) 
			{
				interval = appSettings.ITunesListeningIntervalWhenRunning * 1000;
				lastITunesStartTime = DateTime.Now;
				lastITunesStartTimeSet = true;
				// Recorded as running, so the first check doesn't report the start again, through
				// Invoke, before the window exists.
				iTunesRunning = true;
			}
			else 
			{
				interval = appSettings.ITunesListeningIntervalWhenNotRunning * 1000;
			}
			timerITunesListener = new System.Threading.Timer(new System.Threading.TimerCallback(this.timerITunesListenerDoWork), null, 0, interval);
			listeningForClosureOfITunes = true;
		} // end listenForClosureOfITunes

		/// <summary>
		/// Matches processes by the name "iTunes". One or more matches count as running.
		/// </summary>
		private bool isITunesRunning() 
		{
			Process[] p = Process.GetProcessesByName("iTunes"); // may contain multiple processes under some circumstance
			if (p.Length >= 1) 
			{
				return true;
			}
			else 
			{
				return false;
			}
		} // end isITunesRunning

		/// <summary>
		/// Clears the listening flag. The tray balloons then report that the form is not listening,
		/// and listenForClosureOfITunes may create a timer again.
		/// </summary>
		private void stopListenningForClosureOfITunes()
		{
			if (!listeningForClosureOfITunes) { return; }
			listeningForClosureOfITunes = false;
		} // end stopListenningForClosureOfITunes

		// This method will be called when the thread is executed
		private void timerITunesListenerDoWork(object stateInfo) 
		{
			Process[] p = Process.GetProcessesByName("iTunes"); // may contain multiple processes under some circumstance
			if (p.Length >= 1) 
			{
				if (iTunesRunning == false) 
				{
					iTunesRunning = true;
					lastITunesStartTimeSet = true;
					lastITunesStartTime = DateTime.Now;
					this.Invoke(this.m_DelegateITunesStateChanged, true);
					int curInterval = 1000 * appSettings.ITunesListeningIntervalWhenRunning;
					timerITunesListener.Change(curInterval, curInterval);
				}
			}
			else 
			{
				if (iTunesRunning == true) 
				{
					iTunesRunning = false;
					this.Invoke(this.m_DelegateITunesStateChanged, false);
					int curInterval = 1000 * appSettings.ITunesListeningIntervalWhenNotRunning;
					timerITunesListener.Change(curInterval, curInterval);
				}
			}
		} // end timerITunesListenerDoWork

		/// <summary>
		/// Only a closure of iTunes is acted on. A live worker means the closure is ignored.
		/// Unsaved changes lead to a prompt to save first; otherwise the changed library is looked
		/// for.
		/// </summary>
		private void iTunesStateChanged(bool iTunesRunning) 
		{
			if (!iTunesRunning) 
			{
				//Handle the situation where iTunes is shut because of a transform therefore the iTunes library file will have changed during the process.
				if (this.m_ProcessLibraryTranformConfigurationThread != null)
				{
					// The worker may be waiting, e.g. in Invoke or a message box, and is still running.
					if (this.m_ProcessLibraryTranformConfigurationThread.IsAlive)
					{
						return;
					}
				}

				// We might still have unsaved changes if we run and process the first one.
				if (Config.getInstance().hasUnsavedChanges()) 
				{
					// restoringFromTray covers both Show and the change to Normal, so the Resize
					// events they raise do not hide the form again.
					restoringFromTray = true;
					this.Show();
					this.WindowState = FormWindowState.Normal;
					restoringFromTray = false;
					MessageBox.Show("iTunes has been closed but there are unsaved changes.  Please save changes and then click process when ready", 
						Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					processFirstLibraryFileChanged();
				}
			} // end if (!iTunesRunning)
		} // end iTunesStateChanged

		private string dateTimeToString(DateTime dt) 
		{
			return dt.ToLongDateString() + " - " + dt.ToLongTimeString();
		} // end dateTimeToString

		/// <summary>
		/// Does nothing until a start time has been recorded. If no library is newer than that
		/// time, it says so and shows the time. Otherwise, it brings the form and the
		/// configuration's tab forward, and asks to process only when the source library file
		/// exists. Yes leads to playlist selection followed by processing.
		/// </summary>
		private void processFirstLibraryFileChanged() 
		{
			if (!lastITunesStartTimeSet) {
				return;
			} 
			else 
			{
				LibraryTransformConfiguration config = Config.findFirstChangedLibrarySinceSpecifiedTime(lastITunesStartTime);
				if (config == null) 
				{
					bool showDates = true;
					string msg = "iTunes has been closed but none of the configured iTunes libraries have a modification date newer than the last iTunes start time.";
					
					if (showDates) 
					{
						msg = msg + Environment.NewLine + Environment.NewLine;
						msg = msg + "Last iTunes Start Time: " + this.dateTimeToString(lastITunesStartTime);
					}
					MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				
				restoringFromTray = true;
				this.Show();
				this.WindowState = FormWindowState.Normal;
				restoringFromTray = false;

				//Need to select the tab with the config in.
				TabPage tabPage = config.TabPage;
				if (configs.tabControl != null)
				{
					if (tabPage != null)
					{
						configs.tabControl.SelectedTab = tabPage;
					}
				}

				//Ask whether to process, showing the configuration name
				FileInfo f = new FileInfo(config.SourceLibrary);
				if (f.Exists)
				{
					String msg = "iTunes has been closed and the following Library has been changed:";
					msg = msg + Environment.NewLine + Environment.NewLine;
					msg = msg + "Library Description: " + config.Description;
					msg = msg + Environment.NewLine;
					msg = msg + "Source Library: " + config.SourceLibrary;
					msg = msg + Environment.NewLine;
					// The modification time is shown as day/month/year with a 24-hour clock.
					msg = msg + "Source Library Modification Time: " + f.LastWriteTime.ToString("dd/MM/yyyy HH:mm:ss");
					msg = msg + Environment.NewLine + Environment.NewLine;
					msg = msg + "Do you wish to process this Library?";

					DialogResult result =
						MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

					if (result == DialogResult.Yes)
					{
						this.choosePlaylists(config, true);
					}
				}

			}
		} // end processFirstLibraryFileChanged

		/// <summary>
		/// Only a left click restores the window. The right button opens the context menu set on
		/// the icon.
		/// </summary>
		private void notifyIcon1_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button == System.Windows.Forms.MouseButtons.Left) {
				restoringFromTray = true;
				this.Show();
				this.WindowState = FormWindowState.Normal;
				restoringFromTray = false;
				this.Refresh();
			}
		}

		private void contextMenuSettingsMenuItem_Click(object sender, System.EventArgs e) {
			menuItemSettings(true);
		}

		private void mainMenuSettingsMenuItem_Click(object sender, System.EventArgs e) {
			menuItemSettings(false);
		}

		/// <summary>
		/// From the tray menu, the dialog is centred on the screen, because the form may be hidden.
		/// Tray settings are applied after the dialog closes, and the taskbar entry is removed
		/// whenever tray mode is on.
		/// </summary>
		private void menuItemSettings(bool fromContextMenu) {
			ApplicationSettingsForm frm = new ApplicationSettingsForm(appSettings);
			if (fromContextMenu) {
				frm.StartPosition = FormStartPosition.CenterScreen;
			}
			else {
				frm.StartPosition = FormStartPosition.CenterParent;
			}
			frm.ShowDialog();

			notifyIcon1.Visible = appSettings.MinimizeToSystemTray;
			this.ShowInTaskbar = !appSettings.MinimizeToSystemTray;
		}

		/// <summary>
		/// Stops any worker, then saves all configurations, and stays open if saving fails. The
		/// tray icon is disposed before closing so that it leaves the tray.
		/// </summary>
		private void menuItemExit() {
			StopProcessLibraryTranformConfigurationThread();
			bool returnVal = Config.saveAllLibraryTransformConfigurations();
			if (!returnVal)
			{
				return;
			}
			
			notifyIcon1.Dispose();
			// The configurations were saved above, so closing doesn't ask again.
			saveSettingsOnExit = false;
			this.Close();
			this.Dispose();
		}

		private void contextMenuExitMenuItem_Click(object sender, System.EventArgs e) {
			menuItemExit();
		}

		private void mainMenuExitMenuItem_Click(object sender, System.EventArgs e) {
			menuItemExit();
		}

		private void mainMenuAddNewITunesLibraryMenuItem_Click(object sender, System.EventArgs e) {
			addNewLibrary();
		}



		private void mainMenuDeleteITunesLibraryMenuItem_Click(object sender, System.EventArgs e) {
			deleteCurrentLibrary();
		}

		/// <summary>
		/// The new configuration comes from the Config singleton's collection. Its tab is added and
		/// selected at once.
		/// </summary>
		private void addNewLibrary() {
			Config config = Config.getInstance();
			LibraryTransformConfigurations configs = config.getLibraryTransformConfigurations();
			LibraryTransformConfiguration ltc = configs.createNew();
			TabPage tabPage = addTab(ltc);
			tabConfigurations.SelectedTab = tabPage;
		}

		/// <summary>
		/// The confirmation defaults to No. On Yes, the configuration is removed from both
		/// collections and the file is written before the tab is removed.
		/// </summary>
		private void deleteCurrentLibrary() {
			TabPage tabPage = tabConfigurations.SelectedTab;
			if (tabPage != null)
			{
				LibraryTransformConfiguration ltc = (LibraryTransformConfiguration) tabPage.Tag;
				String msg = "Are you sure you want to delete configuration '" + ltc.Description + "'?";
				String appTitle = Application.ProductName;
				DialogResult userInput =
					MessageBox.Show(msg, appTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				if (userInput == DialogResult.Yes)
				{
					Config.getInstance().getLibraryTransformConfigurations().delete(ltc);
					configs.delete(ltc);
					Config.saveConfigFile();
					// Under Mono, removing the last tab while a control on it has the focus throws, so
					// the focus is moved to the tab control first.
					tabConfigurations.Focus();
					tabConfigurations.TabPages.Remove(tabPage);
				}
			}
		}

		/// <summary>
		/// Opens the analyser as a modeless window with a null argument.
		/// </summary>
		private void analyseITunesLibraryXMLFileToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			LibraryAnalyser frm = new LibraryAnalyser(null);
			frm.Show();
		}

        /// <summary>
        /// Asks the indexer to update the music index, passing true. The button is enabled only
        /// once a zone has been found.
        /// </summary>
        private void btnStartWelratraIndexer_Click(object sender, EventArgs e)
        {
            global::iTunesLibraryManager.Welratra.WelratraIndexer.updateWelratraMusicIndex(true);
        }

		/// <summary>
		/// The tray icon is disposed on its own here, as well as through the container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
				// Mono's NotifyIcon doesn't join the container it is given, and a tray icon left to
				// its finalizer fails once the window's thread has gone.
				notifyIcon1.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and wires every control, plus the Load, FormClosing and Resize handlers. The zone
		/// status items and the indexer button start hidden until the constructor gets a server,
		/// and button1 and btnFindFilesNotInDestinationLibrary stay hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iTunesLibraryManager));
			this.tabConfigurations = new System.Windows.Forms.TabControl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.btnStartWelratraIndexer = new System.Windows.Forms.Button();
			this.btnStopProcess = new System.Windows.Forms.Button();
			this.btnProcess = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.btnFindFilesNotInDestinationLibrary = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripWelratraStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripWelratraStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.progressMessageLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.contextMenuSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.libraryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuAddNewITunesLibraryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuDeleteITunesLibraryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.analyseITunesLibraryXMLFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.contextMenuStrip.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabConfigurations
			// 
			this.tabConfigurations.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabConfigurations.Location = new System.Drawing.Point(5, 5);
			this.tabConfigurations.Name = "tabConfigurations";
			this.tabConfigurations.SelectedIndex = 0;
			this.tabConfigurations.Size = new System.Drawing.Size(815, 403);
			this.tabConfigurations.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.tabConfigurations);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 24);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(5);
			this.panel1.Size = new System.Drawing.Size(825, 413);
			this.panel1.TabIndex = 2;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.btnStartWelratraIndexer);
			this.panel2.Controls.Add(this.btnStopProcess);
			this.panel2.Controls.Add(this.btnProcess);
			this.panel2.Controls.Add(this.button1);
			this.panel2.Controls.Add(this.btnFindFilesNotInDestinationLibrary);
			this.panel2.Controls.Add(this.btnSave);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(0, 437);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(825, 43);
			this.panel2.TabIndex = 3;
			// 
			// btnStartWelratraIndexer
			// 
			this.btnStartWelratraIndexer.Enabled = false;
			this.btnStartWelratraIndexer.Location = new System.Drawing.Point(264, 6);
			this.btnStartWelratraIndexer.Name = "btnStartWelratraIndexer";
			this.btnStartWelratraIndexer.Size = new System.Drawing.Size(126, 29);
			this.btnStartWelratraIndexer.TabIndex = 29;
			this.btnStartWelratraIndexer.Text = "Start Welratra Indexer";
			this.btnStartWelratraIndexer.UseVisualStyleBackColor = true;
			this.btnStartWelratraIndexer.Visible = false;
			this.btnStartWelratraIndexer.Click += new System.EventHandler(this.btnStartWelratraIndexer_Click);
			// 
			// btnStopProcess
			// 
			this.btnStopProcess.Location = new System.Drawing.Point(164, 6);
			this.btnStopProcess.Name = "btnStopProcess";
			this.btnStopProcess.Size = new System.Drawing.Size(94, 29);
			this.btnStopProcess.TabIndex = 28;
			this.btnStopProcess.Text = "Stop Process";
			this.btnStopProcess.UseVisualStyleBackColor = true;
			this.btnStopProcess.Click += new System.EventHandler(this.btnStopProcess_Click);
			// 
			// btnProcess
			// 
			this.btnProcess.Location = new System.Drawing.Point(83, 6);
			this.btnProcess.Name = "btnProcess";
			this.btnProcess.Size = new System.Drawing.Size(75, 29);
			this.btnProcess.TabIndex = 27;
			this.btnProcess.Text = "Process";
			this.btnProcess.UseVisualStyleBackColor = true;
			this.btnProcess.Click += new System.EventHandler(this.btnProcess_Click);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(407, 6);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(72, 29);
			this.button1.TabIndex = 26;
			this.button1.Text = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Visible = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// btnFindFilesNotInDestinationLibrary
			// 
			this.btnFindFilesNotInDestinationLibrary.Location = new System.Drawing.Point(485, 6);
			this.btnFindFilesNotInDestinationLibrary.Name = "btnFindFilesNotInDestinationLibrary";
			this.btnFindFilesNotInDestinationLibrary.Size = new System.Drawing.Size(67, 29);
			this.btnFindFilesNotInDestinationLibrary.TabIndex = 25;
			this.btnFindFilesNotInDestinationLibrary.Text = "button1";
			this.btnFindFilesNotInDestinationLibrary.UseVisualStyleBackColor = true;
			this.btnFindFilesNotInDestinationLibrary.Visible = false;
			this.btnFindFilesNotInDestinationLibrary.Click += new System.EventHandler(this.btnFindFilesNotInDestinationLibrary_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(12, 6);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(65, 29);
			this.btnSave.TabIndex = 4;
			this.btnSave.Text = "Save";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripWelratraStatus,
				this.toolStripWelratraStatusLabel,
				this.progressMessageLabel,
				this.progressBar});
			this.statusStrip1.Location = new System.Drawing.Point(0, 480);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(825, 22);
			this.statusStrip1.TabIndex = 4;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// toolStripWelratraStatus
			// 
			this.toolStripWelratraStatus.Name = "toolStripWelratraStatus";
			this.toolStripWelratraStatus.Size = new System.Drawing.Size(77, 17);
			this.toolStripWelratraStatus.Text = "Welratra Status:";
			this.toolStripWelratraStatus.Visible = false;
			// 
			// toolStripWelratraStatusLabel
			// 
			this.toolStripWelratraStatusLabel.Name = "toolStripWelratraStatusLabel";
			this.toolStripWelratraStatusLabel.Size = new System.Drawing.Size(141, 17);
			this.toolStripWelratraStatusLabel.Text = "0 Welratra zones discovered";
			this.toolStripWelratraStatusLabel.Visible = false;
			// 
			// progressMessageLabel
			// 
			this.progressMessageLabel.Name = "progressMessageLabel";
			this.progressMessageLabel.Size = new System.Drawing.Size(67, 17);
			this.progressMessageLabel.Text = "StatusLabel";
			this.progressMessageLabel.Visible = false;
			// 
			// progressBar
			// 
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(200, 16);
			this.progressBar.Visible = false;
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "Microsoft® Visual Studio® 2008";
			this.notifyIcon1.Click += new System.EventHandler(this.notifyIcon1_Click);
			this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.contextMenuSettingsMenuItem,
				this.contextMenuExitMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(117, 48);
			// 
			// contextMenuSettingsMenuItem
			// 
			this.contextMenuSettingsMenuItem.Name = "contextMenuSettingsMenuItem";
			this.contextMenuSettingsMenuItem.Size = new System.Drawing.Size(116, 22);
			this.contextMenuSettingsMenuItem.Text = "Settings";
			this.contextMenuSettingsMenuItem.Click += new System.EventHandler(this.contextMenuSettingsMenuItem_Click);
			// 
			// contextMenuExitMenuItem
			// 
			this.contextMenuExitMenuItem.Name = "contextMenuExitMenuItem";
			this.contextMenuExitMenuItem.Size = new System.Drawing.Size(116, 22);
			this.contextMenuExitMenuItem.Text = "Exit";
			this.contextMenuExitMenuItem.Click += new System.EventHandler(this.contextMenuExitMenuItem_Click);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.fileToolStripMenuItem,
				this.editToolStripMenuItem,
				this.libraryToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(825, 24);
			this.menuStrip1.TabIndex = 5;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mainMenuExitMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "File";
			// 
			// mainMenuExitMenuItem
			// 
			this.mainMenuExitMenuItem.Name = "mainMenuExitMenuItem";
			this.mainMenuExitMenuItem.Size = new System.Drawing.Size(92, 22);
			this.mainMenuExitMenuItem.Text = "Exit";
			this.mainMenuExitMenuItem.Click += new System.EventHandler(this.mainMenuExitMenuItem_Click);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mainMenuSettingsMenuItem});
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
			this.editToolStripMenuItem.Text = "Edit";
			// 
			// mainMenuSettingsMenuItem
			// 
			this.mainMenuSettingsMenuItem.Name = "mainMenuSettingsMenuItem";
			this.mainMenuSettingsMenuItem.Size = new System.Drawing.Size(116, 22);
			this.mainMenuSettingsMenuItem.Text = "Settings";
			this.mainMenuSettingsMenuItem.Click += new System.EventHandler(this.mainMenuSettingsMenuItem_Click);
			// 
			// libraryToolStripMenuItem
			// 
			this.libraryToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mainMenuAddNewITunesLibraryMenuItem,
				this.mainMenuDeleteITunesLibraryMenuItem,
				this.toolStripSeparator1,
				this.analyseITunesLibraryXMLFileToolStripMenuItem});
			this.libraryToolStripMenuItem.Name = "libraryToolStripMenuItem";
			this.libraryToolStripMenuItem.Size = new System.Drawing.Size(55, 20);
			this.libraryToolStripMenuItem.Text = "Library";
			// 
			// mainMenuAddNewITunesLibraryMenuItem
			// 
			this.mainMenuAddNewITunesLibraryMenuItem.Name = "mainMenuAddNewITunesLibraryMenuItem";
			this.mainMenuAddNewITunesLibraryMenuItem.Size = new System.Drawing.Size(240, 22);
			this.mainMenuAddNewITunesLibraryMenuItem.Text = "Add New iTunes Library";
			this.mainMenuAddNewITunesLibraryMenuItem.Click += new System.EventHandler(this.mainMenuAddNewITunesLibraryMenuItem_Click);
			// 
			// mainMenuDeleteITunesLibraryMenuItem
			// 
			this.mainMenuDeleteITunesLibraryMenuItem.Name = "mainMenuDeleteITunesLibraryMenuItem";
			this.mainMenuDeleteITunesLibraryMenuItem.Size = new System.Drawing.Size(240, 22);
			this.mainMenuDeleteITunesLibraryMenuItem.Text = "Delete Current iTunes Library";
			this.mainMenuDeleteITunesLibraryMenuItem.Click += new System.EventHandler(this.mainMenuDeleteITunesLibraryMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(237, 6);
			// 
			// analyseITunesLibraryXMLFileToolStripMenuItem
			// 
			this.analyseITunesLibraryXMLFileToolStripMenuItem.Name = "analyseITunesLibraryXMLFileToolStripMenuItem";
			this.analyseITunesLibraryXMLFileToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
			this.analyseITunesLibraryXMLFileToolStripMenuItem.Text = "Analyse iTunes Library XML File";
			this.analyseITunesLibraryXMLFileToolStripMenuItem.Click += new System.EventHandler(this.analyseITunesLibraryXMLFileToolStripMenuItem_Click);
			// 
			// iTunesLibraryManager
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(825, 502);
			this.ContextMenuStrip = this.contextMenuStrip;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.Name = "iTunesLibraryManager";
			this.Load += new System.EventHandler(this.iTunesLibraryManager_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.iTunesLibraryManager_FormClosing);
			this.Resize += new System.EventHandler(this.iTunesLibraryManager_Resize);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.contextMenuStrip.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}

}
