namespace iTunesLibraryManager
{
    partial class PathsViewer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvPaths = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lvPaths
            // 
            this.lvPaths.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvPaths.FormattingEnabled = true;
            this.lvPaths.Location = new System.Drawing.Point(10, 10);
            this.lvPaths.Name = "lvPaths";
            this.lvPaths.Size = new System.Drawing.Size(606, 290);
            this.lvPaths.TabIndex = 0;
            // 
            // PathsViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(626, 316);
            this.Controls.Add(this.lvPaths);
            this.Name = "PathsViewer";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Text = "PathsViewer";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox lvPaths;
    }
}
