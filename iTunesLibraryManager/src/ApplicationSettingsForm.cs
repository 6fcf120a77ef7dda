/*
 * Settings dialog that copies an ApplicationSettings object into checkboxes, lets the user change
 * them, and writes them back on Save. The constructor loads every value while initializingDisplay
 * is true, so the handler on the master tray checkbox does not run during the load. Toggling that
 * checkbox enables or disables the three tray-dependent options and unchecks them. Save copies all
 * six flags into the settings, calls save(), and shows a restart notice only when the Welratra
 * flag changed. Cancel just closes the form.
 */
using System;
using System.Windows.Forms;

namespace iTunesLibraryManager
{
    public class ApplicationSettingsForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.CheckBox cbMinimizeToSystemTray;
        private System.Windows.Forms.CheckBox cbMinimizeToSystemTrayOnStartup;
        private System.Windows.Forms.Button btnSaveSettings;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox cbMinimizeToSystemTrayOnClose;
        private System.Windows.Forms.CheckBox cbListenForClosureOfITunes;
        private System.Windows.Forms.CheckBox cbSurpressAllSystemTrayNotifications;
        private System.Windows.Forms.CheckBox cbWelratraIndexerEnabled;
        private ApplicationSettings appSettings;
        /// <summary>
        /// True only while the constructor fills the controls;
        /// cbMinimizeToSystemTray_CheckedChanged returns early while it is set.
        /// </summary>
        private bool initializingDisplay;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationSettingsForm));
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.panelBottom = new System.Windows.Forms.Panel();
            this.cbListenForClosureOfITunes = new System.Windows.Forms.CheckBox();
            this.cbSurpressAllSystemTrayNotifications = new System.Windows.Forms.CheckBox();
            this.cbMinimizeToSystemTrayOnClose = new System.Windows.Forms.CheckBox();
            this.cbMinimizeToSystemTrayOnStartup = new System.Windows.Forms.CheckBox();
            this.cbMinimizeToSystemTray = new System.Windows.Forms.CheckBox();
            this.btnSaveSettings = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cbWelratraIndexerEnabled = new System.Windows.Forms.CheckBox();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "iTunesLibraryManager";
            this.notifyIcon.Visible = false;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.cbWelratraIndexerEnabled);
            this.panelBottom.Controls.Add(this.cbListenForClosureOfITunes);
            this.panelBottom.Controls.Add(this.cbSurpressAllSystemTrayNotifications);
            this.panelBottom.Controls.Add(this.cbMinimizeToSystemTrayOnClose);
            this.panelBottom.Controls.Add(this.cbMinimizeToSystemTrayOnStartup);
            this.panelBottom.Controls.Add(this.cbMinimizeToSystemTray);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBottom.Location = new System.Drawing.Point(10, 10);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(293, 114);
            this.panelBottom.TabIndex = 1;
            // 
            // cbListenForClosureOfITunes
            // 
            this.cbListenForClosureOfITunes.AutoSize = true;
            this.cbListenForClosureOfITunes.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbListenForClosureOfITunes.Location = new System.Drawing.Point(0, 68);
            this.cbListenForClosureOfITunes.Name = "cbListenForClosureOfITunes";
            this.cbListenForClosureOfITunes.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.cbListenForClosureOfITunes.Size = new System.Drawing.Size(293, 22);
            this.cbListenForClosureOfITunes.TabIndex = 3;
            this.cbListenForClosureOfITunes.Text = "Listen for closure of iTunes";
            this.cbListenForClosureOfITunes.UseVisualStyleBackColor = true;
            // 
            // cbSurpressAllSystemTrayNotifications
            // 
            this.cbSurpressAllSystemTrayNotifications.AutoSize = true;
            this.cbSurpressAllSystemTrayNotifications.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbSurpressAllSystemTrayNotifications.Location = new System.Drawing.Point(0, 51);
            this.cbSurpressAllSystemTrayNotifications.Name = "cbSurpressAllSystemTrayNotifications";
            this.cbSurpressAllSystemTrayNotifications.Size = new System.Drawing.Size(293, 17);
            this.cbSurpressAllSystemTrayNotifications.TabIndex = 4;
            this.cbSurpressAllSystemTrayNotifications.Text = "Surpress all system tray notifications";
            this.cbSurpressAllSystemTrayNotifications.UseVisualStyleBackColor = true;
            // 
            // cbMinimizeToSystemTrayOnClose
            // 
            this.cbMinimizeToSystemTrayOnClose.AutoSize = true;
            this.cbMinimizeToSystemTrayOnClose.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbMinimizeToSystemTrayOnClose.Location = new System.Drawing.Point(0, 34);
            this.cbMinimizeToSystemTrayOnClose.Name = "cbMinimizeToSystemTrayOnClose";
            this.cbMinimizeToSystemTrayOnClose.Size = new System.Drawing.Size(293, 17);
            this.cbMinimizeToSystemTrayOnClose.TabIndex = 2;
            this.cbMinimizeToSystemTrayOnClose.Text = "Minimize to system tray on close";
            this.cbMinimizeToSystemTrayOnClose.UseVisualStyleBackColor = true;
            // 
            // cbMinimizeToSystemTrayOnStartup
            // 
            this.cbMinimizeToSystemTrayOnStartup.AutoSize = true;
            this.cbMinimizeToSystemTrayOnStartup.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbMinimizeToSystemTrayOnStartup.Location = new System.Drawing.Point(0, 17);
            this.cbMinimizeToSystemTrayOnStartup.Name = "cbMinimizeToSystemTrayOnStartup";
            this.cbMinimizeToSystemTrayOnStartup.Size = new System.Drawing.Size(293, 17);
            this.cbMinimizeToSystemTrayOnStartup.TabIndex = 1;
            this.cbMinimizeToSystemTrayOnStartup.Text = "Minimize to system tray on startup";
            this.cbMinimizeToSystemTrayOnStartup.UseVisualStyleBackColor = true;
            // 
            // cbMinimizeToSystemTray
            // 
            this.cbMinimizeToSystemTray.AutoSize = true;
            this.cbMinimizeToSystemTray.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbMinimizeToSystemTray.Location = new System.Drawing.Point(0, 0);
            this.cbMinimizeToSystemTray.Name = "cbMinimizeToSystemTray";
            this.cbMinimizeToSystemTray.Size = new System.Drawing.Size(293, 17);
            this.cbMinimizeToSystemTray.TabIndex = 0;
            this.cbMinimizeToSystemTray.Text = "Minimize to system tray";
            this.cbMinimizeToSystemTray.UseVisualStyleBackColor = true;
            this.cbMinimizeToSystemTray.CheckedChanged += new System.EventHandler(this.cbMinimizeToSystemTray_CheckedChanged);
            // 
            // btnSaveSettings
            // 
            this.btnSaveSettings.Location = new System.Drawing.Point(162, 130);
            this.btnSaveSettings.Name = "btnSaveSettings";
            this.btnSaveSettings.Size = new System.Drawing.Size(89, 27);
            this.btnSaveSettings.TabIndex = 2;
            this.btnSaveSettings.Text = "Save Settings";
            this.btnSaveSettings.UseVisualStyleBackColor = true;
            this.btnSaveSettings.Click += new System.EventHandler(this.btnSaveSettings_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(70, 130);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(86, 27);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cbWelratraIndexerEnabled
            // 
            this.cbWelratraIndexerEnabled.AutoSize = true;
            this.cbWelratraIndexerEnabled.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbWelratraIndexerEnabled.Location = new System.Drawing.Point(0, 90);
            this.cbWelratraIndexerEnabled.Name = "cbWelratraIndexerEnabled";
            this.cbWelratraIndexerEnabled.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.cbWelratraIndexerEnabled.Size = new System.Drawing.Size(293, 22);
            this.cbWelratraIndexerEnabled.TabIndex = 5;
            this.cbWelratraIndexerEnabled.Text = "Welratra Indexer Enabled";
            this.cbWelratraIndexerEnabled.UseVisualStyleBackColor = true;
            // 
            // ApplicationSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(313, 166);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSaveSettings);
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ApplicationSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(10, 10, 10, 0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public ApplicationSettingsForm(ApplicationSettings appSettings)
        {
            InitializeComponent();

            this.appSettings = appSettings;

            // Setting cbMinimizeToSystemTray.Checked raises CheckedChanged, whose handler unchecks
            // the dependent boxes. The flag stops that, so the load order can change without
            // wiping the loaded values.
            this.initializingDisplay = true;
            this.cbMinimizeToSystemTray.Checked = appSettings.MinimizeToSystemTray;
            // The startup, close and notification options are enabled only when tray minimizing is
            // on. The iTunes-closure and Welratra options stay independent of it.
            this.cbMinimizeToSystemTrayOnStartup.Enabled = appSettings.MinimizeToSystemTray;
            this.cbMinimizeToSystemTrayOnStartup.Checked = appSettings.MinimizeToSystemTrayOnStartup;
            this.cbMinimizeToSystemTrayOnClose.Enabled = appSettings.MinimizeToSystemTray;
            this.cbMinimizeToSystemTrayOnClose.Checked = appSettings.MinimizeToSystemTrayOnClose;
            this.cbListenForClosureOfITunes.Checked = appSettings.ListenForClosureOfITunes;
            this.cbSurpressAllSystemTrayNotifications.Enabled = appSettings.MinimizeToSystemTray;
            this.cbSurpressAllSystemTrayNotifications.Checked = appSettings.SurpressAllSystemTrayNotificationMessages;
            this.cbWelratraIndexerEnabled.Checked = appSettings.WelratraEnabled;
            this.initializingDisplay = false;
        }

        /// <summary>
        /// Runs on every user toggle, in either direction, so turning tray minimizing back on
        /// starts with all three dependent options unchecked.
        /// </summary>
        private void cbMinimizeToSystemTray_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.initializingDisplay) { return; }

            this.cbMinimizeToSystemTrayOnStartup.Enabled = this.cbMinimizeToSystemTray.Checked;
            this.cbMinimizeToSystemTrayOnStartup.Checked = false;
            this.cbMinimizeToSystemTrayOnClose.Enabled = this.cbMinimizeToSystemTray.Checked;
            this.cbMinimizeToSystemTrayOnClose.Checked = false;
            this.cbSurpressAllSystemTrayNotifications.Enabled = this.cbMinimizeToSystemTray.Checked;
            this.cbSurpressAllSystemTrayNotifications.Checked = false;
        }

        private void btnSaveSettings_Click(object sender, System.EventArgs e)
        {
            // Disabled checkboxes are still saved with their Checked state, which the
            // CheckedChanged handler has already set to false.
            this.appSettings.MinimizeToSystemTray = this.cbMinimizeToSystemTray.Checked;
            this.appSettings.MinimizeToSystemTrayOnStartup = this.cbMinimizeToSystemTrayOnStartup.Checked;
            this.appSettings.MinimizeToSystemTrayOnClose = this.cbMinimizeToSystemTrayOnClose.Checked;
            this.appSettings.ListenForClosureOfITunes = this.cbListenForClosureOfITunes.Checked;
            this.appSettings.SurpressAllSystemTrayNotificationMessages = this.cbSurpressAllSystemTrayNotifications.Checked;

            // The old value is captured before it is overwritten, so the two can be compared to
            // pick the restart notice.
            bool previousWelratraIndexerEnabled = this.appSettings.WelratraEnabled;
            this.appSettings.WelratraEnabled = this.cbWelratraIndexerEnabled.Checked;

            // Settings are saved before any message is shown, so dismissing the notice does not
            // affect what was stored.
            this.appSettings.save();

            String savedMessage = null;
            // Shown only when the Welratra setting flips. Saving with it unchanged closes the dialog
            // silently.
            if (previousWelratraIndexerEnabled && !this.appSettings.WelratraEnabled)
            {
                savedMessage = "The Welratra indexer functionality will be disabled when the application is next restarted.";
            }
            else if (this.appSettings.WelratraEnabled && !previousWelratraIndexerEnabled)
            {
                savedMessage = "The Welratra indexer functionality will be enabled when the application is next restarted.";
            }

            if (savedMessage != null)
            {
                MessageBox.Show(savedMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            this.Close();
        }

        /// <summary>
        /// appSettings stays unchanged here because checkbox values are copied into it only in
        /// btnSaveSettings_Click.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

    }
}
