/*
 * Shows a modal prompt with four strings (a source file, a candidate destination file, its
 * proposed new name and an album) and returns the button the user picked as a
 * FormMatchDialogBoxResult. ShowBox builds the form, pushes the strings through properties whose
 * setters fill and re-wrap the labels, then runs ShowDialog. The form's rows are Top-docked
 * panels, so when FormMatchDialogBox_Resize re-measures the labels, the rows below shift and
 * panelButtonsHolder_LocationChanged pins the window height to the content. The button handlers
 * write the shared static result and close the form, and ShowBox reads that value after disposing
 * the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace iTunesLibraryManager
{
    /// <summary>
    /// Modal dialog that shows a near match and returns which of the four choices the user made, or
    /// CLOSED if the window is closed without a choice.
    /// </summary>
    public class FormMatchDialogBox : Form
    {
        /// <summary>
        /// Static so the button handlers and ShowBox share one instance; only one dialog can be
        /// open at a time.
        /// </summary>
        private static FormMatchDialogBox newDialogBox;
        /// <summary>
        /// Outlives the closed form, so ShowBox can still read it after ShowDialog returns.
        /// </summary>
        private static FormMatchDialogBoxResult result;

        public FormMatchDialogBox()
        {
            // Must run before any control is touched, since it creates every control this
            // constructor and the property setters use.
            InitializeComponent();

            // The question icon is supplied from the system icon set at run time; the designer
            // leaves the PictureBox empty.
            questionMark.Image = SystemIcons.Question.ToBitmap();

            // Reset on every construction so a window closed with the title-bar button reports
            // CLOSED rather than the previous dialog's answer.
            result = FormMatchDialogBoxResult.CLOSED;
        }

        /// <summary>
        /// The getter returns this stored string, not the label's current text.
        /// </summary>
        string strSourceFile;
        public string sourceFile
        {
            get
            {
                return this.strSourceFile;
            }
            set
            {
                strSourceFile = value;
                labelSourceFile.Text = strSourceFile;

                // Re-wraps the label to the new text; its panel height follows the wrapped text
                // height.
                resizeSourceFile();
            }
        }

        /// <summary>
        /// Backing value for the candidate destination row; its setter follows the same
        /// fill-then-re-wrap pattern as sourceFile.
        /// </summary>
        string strCandidateDestinationFile;
        public string candidateDestinationFile
        {
            get
            {
                return this.strCandidateDestinationFile;
            }
            set
            {
                strCandidateDestinationFile = value;
                labelCandidateDestinationFile.Text = strCandidateDestinationFile;

                resizeCandidateDestinationFile();
            }
        }

        /// <summary>
        /// Backing value for the row showing the destination's name after a rename.
        /// </summary>
        string strCandidateDestinationNewName;
        public string candidateDestinationNewName
        {
            get
            {
                return this.strCandidateDestinationNewName;
            }
            set
            {
                strCandidateDestinationNewName = value;
                labelCandidateDestinationFileNewName.Text = strCandidateDestinationNewName;

                resizeCandidateDestinationFileNewName();
            }
        }

        /// <summary>
        /// Backing value for the album row.
        /// </summary>
        string strAlbum;
        public string album
        {
            get
            {
                return this.strAlbum;
            }
            set
            {
                strAlbum = value;
                labelAlbum.Text = strAlbum;

                resizeAlbumDetails();
            }
        }

        /// <summary>
        /// Blocks until the user picks a button or closes the window.
        /// </summary>
        public static FormMatchDialogBoxResult ShowBox(
                                                string sourceFile,
                                                string candidateDestinationFile,
                                                string candidateDestinationNewName,
                                                string album
                                                        )
        {
            // Each call replaces the static reference, so the button handlers close the dialog
            // created by this call.
            newDialogBox = new FormMatchDialogBox();

            // These setters measure against the designer widths (390 for the detail columns); the
            // Resize raised below measures them again at the real width.
            newDialogBox.sourceFile = sourceFile;
            newDialogBox.candidateDestinationFile = candidateDestinationFile;
            newDialogBox.candidateDestinationNewName = candidateDestinationNewName;
            newDialogBox.album = album;

            // Only the width can change by dragging, from 400 to 1600; the height is later pinned
            // to the content by panelButtonsHolder_LocationChanged.
            Size minSize = new Size(400, 350);
            // Until panelButtonsHolder_LocationChanged runs, the height is fixed at 350, because
            // the minimum and maximum heights are equal.
            Size maxSize = new Size(1600, 350);

            newDialogBox.MinimumSize = minSize;
            newDialogBox.MaximumSize = maxSize;

            // Setting Size raises Resize, which lays out every label for the text just assigned.
            newDialogBox.Size = minSize;

            // The return value is ignored; the user's choice comes back only through the static
            // result.
            newDialogBox.ShowDialog();
            // A closed modal form is only hidden, so it is disposed here whichever way it closed.
            newDialogBox.Dispose();

            return result;
        }

        /// <summary>
        /// Called only from the Resize handler, since the header text comes from resources and
        /// nothing shown here changes it.
        /// </summary>
        private void resizeHeader()
        {
            // The label wraps at the panel width; height is capped at 800 here and at 300 for the
            // file and album labels.
            Size maxSize = new Size(panelDescription.Width, 800);

            // Constraining the width makes the label report its wrapped height; the Padding of 10
            // above and below is included in that height.
            Size preferredSize = labelHeader.GetPreferredSize(maxSize);

            labelHeader.Size = preferredSize;
            // The 10 pixels are a bottom gap so the next Top-docked panel does not touch the text.
            panelForLabelHeader.Height = preferredSize.Height + 10;
        }

        /// <summary>
        /// Wraps at the width of the Fill-docked details panel, which is the row width minus the
        /// 166-pixel caption column; for example, a 556-pixel row leaves 390.
        /// </summary>
        private void resizeSourceFile()
        {
            Size maxSize = new Size(panelForSourceFileDetails.Width, 300);

            Size preferredSize = labelSourceFile.GetPreferredSize(maxSize);

            labelSourceFile.Size = preferredSize;
            // A taller row pushes every Top-docked row beneath it downward.
            panelSourceFile.Height = preferredSize.Height + 10;
        }

        private void resizeCandidateDestinationFile()
        {
            Size maxSize = new Size(panelForDestinationFileDetails.Width, 300);

            Size preferredSize = labelCandidateDestinationFile.GetPreferredSize(maxSize);

            labelCandidateDestinationFile.Size = preferredSize;
            panelDestinationFile.Height = preferredSize.Height + 10;
        }

        private void resizeCandidateDestinationFileNewName()
        {
            Size maxSize = new Size(panelForRenameProposalDetails.Width, 300);

            Size preferredSize = labelCandidateDestinationFileNewName.GetPreferredSize(maxSize);

            labelCandidateDestinationFileNewName.Size = preferredSize;
            // Uses a 20-pixel gap, not 10, as its caption label5 is 29 pixels tall and needs the
            // extra room.
            panelRenameProposal.Height = preferredSize.Height + 20;
        }

        private void resizeAlbumDetails()
        {
            Size maxSize = new Size(panelForAlbumDetailsLabel.Width, 300);

            Size preferredSize = labelAlbum.GetPreferredSize(maxSize);

            labelAlbum.Size = preferredSize;
            // The album row is the last one above panelButtonsHolder, so a change here moves the
            // buttons directly.
            panelAlbum.Height = preferredSize.Height + 10;
        }

        /// <summary>
        /// Each height change moves the Top-docked panels below it, which moves panelButtonsHolder
        /// and raises its LocationChanged.
        /// </summary>
        private void FormMatchDialogBox_Resize(object sender, EventArgs e)
        {
            resizeHeader();
            resizeSourceFile();
            resizeCandidateDestinationFile();
            resizeCandidateDestinationFileNewName();
            resizeAlbumDetails();

            // Center the buttons:
            panelButtons.Left = (panelButtonsHolder.Width - panelButtons.Width) / 2;
        }

        // So panelButtonsHolder is ALWAYS the lowest panel:
        private void panelButtonsHolder_LocationChanged(object sender, EventArgs e)
        {
            // Grab the border
            int borderHeight = this.Height - ClientSize.Height;

            // Get the proper Height:
            int height = borderHeight + panelButtonsHolder.Top + panelButtonsHolder.Height;

            // Set the bounds [min, max, ]
            Size prevMax = this.MaximumSize;
            // The window height is the border plus the bottom of the buttons panel. For example a
            // border of 30, Top 201 and Height 135 give 366.
            Size prevMin = this.MinimumSize;

            // Minimum and maximum get the same height, so the user can resize width only and the
            // buttons stay at the bottom edge.
            this.MaximumSize = new Size(prevMax.Width, height);
            this.MinimumSize = new Size(prevMin.Width, height);
            // Changing Height raises Resize, which re-measures at the same width; the row heights
            // then stay the same, the buttons do not move again, and the chain stops.
            this.Height = height;
        }

        #region Button Handlers

        // Button for Match and Rename
        private void btnMatchRename_Click(object sender, EventArgs e)
        {
            result = FormMatchDialogBoxResult.MATCH_AND_RENAME;
            // Closing ends the modal loop, so ShowDialog returns and ShowBox reads the result
            // set just above.
            newDialogBox.Close();
        }

        // Button for Match and Rename Entire Album
        private void btnMatchRenameAlbum_Click(object sender, EventArgs e)
        {
            // The result is written before Close, so ShowBox reads this choice and not CLOSED once
            // ShowDialog returns.
            result = FormMatchDialogBoxResult.MATCH_AND_RENAME_ENTIRE_ALBUM;
            newDialogBox.Close();
        }

        // Button for Match but Do Not Rename
        private void btnMatchNoRename_Click(object sender, EventArgs e)
        {
            // Same pattern as the other handlers: record the choice, then end the modal loop.
            result = FormMatchDialogBoxResult.MATCH_BUT_DO_NOT_RENAME;
            newDialogBox.Close();
        }

        // Button for No Match
        private void btnNoMatch_Click(object sender, EventArgs e)
        {
            // Picking this button returns NO_MATCH, which differs from CLOSED, the value returned
            // when the window is shut without a choice.
            result = FormMatchDialogBoxResult.NO_MATCH;
            newDialogBox.Close();
        }
        #endregion

        /// <summary>
        /// InitializeComponent never assigns this field, so it stays null and Dispose skips it.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// ShowBox calls Dispose() once the dialog closes; the base call also disposes the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on every container before any properties are set and resumed at the
        /// end, so docking is worked out once. The six rows are added to the form in reverse order
        /// because the last Top-docked control added sits highest, which is why panelForLabelHeader
        /// ends up at the top and panelButtonsHolder at the bottom. The header text is loaded from
        /// the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormMatchDialogBox));
            this.label1 = new Label();
            this.label2 = new Label();
            this.labelSourceFile = new Label();
            this.panelForLabelHeader = new Panel();
            this.panelDescription = new Panel();
            this.labelHeader = new Label();
            this.panelQuestionMarkHolder = new Panel();
            this.questionMark = new PictureBox();
            this.panelSourceFile = new Panel();
            this.panelForSourceFileDetails = new Panel();
            this.panelForSourceFileLabel = new Panel();
            this.panelDestinationFile = new Panel();
            this.panelForDestinationFileDetails = new Panel();
            this.labelCandidateDestinationFile = new Label();
            this.panelForDestinationFileLabel = new Panel();
            this.panelRenameProposal = new Panel();
            this.panelForRenameProposalDetails = new Panel();
            this.labelCandidateDestinationFileNewName = new Label();
            this.panelForRenameProposalLabel = new Panel();
            this.label5 = new Label();
            this.panelAlbum = new Panel();
            this.panelForAlbumDetailsLabel = new Panel();
            this.labelAlbum = new Label();
            this.panelForAlbumLabel = new Panel();
            this.label3 = new Label();
            this.panelButtonsHolder = new Panel();
            this.panelButtons = new Panel();
            this.btnMatchRename = new Button();
            this.btnNoMatch = new Button();
            this.btnMatchNoRename = new Button();
            this.btnMatchRenameAlbum = new Button();
            this.panelForLabelHeader.SuspendLayout();
            this.panelDescription.SuspendLayout();
            this.panelQuestionMarkHolder.SuspendLayout();
            ((ISupportInitialize)(this.questionMark)).BeginInit();
            this.panelSourceFile.SuspendLayout();
            this.panelForSourceFileDetails.SuspendLayout();
            this.panelForSourceFileLabel.SuspendLayout();
            this.panelDestinationFile.SuspendLayout();
            this.panelForDestinationFileDetails.SuspendLayout();
            this.panelForDestinationFileLabel.SuspendLayout();
            this.panelRenameProposal.SuspendLayout();
            this.panelForRenameProposalDetails.SuspendLayout();
            this.panelForRenameProposalLabel.SuspendLayout();
            this.panelAlbum.SuspendLayout();
            this.panelForAlbumDetailsLabel.SuspendLayout();
            this.panelForAlbumLabel.SuspendLayout();
            this.panelButtonsHolder.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(91, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(75, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Source File:";
            this.label1.TextAlign = ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(160, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Candidate Destination File:";
            this.label2.TextAlign = ContentAlignment.TopRight;
            // 
            // labelSourceFile
            // 
            this.labelSourceFile.Dock = DockStyle.Fill;
            this.labelSourceFile.Location = new Point(0, 0);
            this.labelSourceFile.Name = "labelSourceFile";
            this.labelSourceFile.Size = new Size(390, 32);
            this.labelSourceFile.TabIndex = 6;
            this.labelSourceFile.Text = "source";
            // 
            // panelForLabelHeader
            // 
            this.panelForLabelHeader.Controls.Add(this.panelDescription);
            this.panelForLabelHeader.Controls.Add(this.panelQuestionMarkHolder);
            this.panelForLabelHeader.Dock = DockStyle.Top;
            this.panelForLabelHeader.Location = new Point(0, 0);
            this.panelForLabelHeader.Name = "panelForLabelHeader";
            this.panelForLabelHeader.Size = new Size(556, 73);
            this.panelForLabelHeader.TabIndex = 7;
            // 
            // panelDescription
            // 
            this.panelDescription.Controls.Add(this.labelHeader);
            this.panelDescription.Dock = DockStyle.Fill;
            this.panelDescription.Location = new Point(62, 0);
            this.panelDescription.Name = "panelDescription";
            this.panelDescription.Size = new Size(494, 73);
            this.panelDescription.TabIndex = 3;
            // 
            // labelHeader
            // 
            this.labelHeader.Dock = DockStyle.Fill;
            this.labelHeader.Location = new Point(0, 0);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Padding = new Padding(0, 10, 10, 10);
            this.labelHeader.Size = new Size(494, 73);
            this.labelHeader.TabIndex = 0;
            this.labelHeader.Text = resources.GetString("labelHeader.Text");
            // 
            // panelQuestionMarkHolder
            // 
            this.panelQuestionMarkHolder.Controls.Add(this.questionMark);
            this.panelQuestionMarkHolder.Dock = DockStyle.Left;
            this.panelQuestionMarkHolder.Location = new Point(0, 0);
            this.panelQuestionMarkHolder.Name = "panelQuestionMarkHolder";
            this.panelQuestionMarkHolder.Size = new Size(62, 73);
            this.panelQuestionMarkHolder.TabIndex = 2;
            // 
            // questionMark
            // 
            this.questionMark.Location = new Point(15, 15);
            this.questionMark.Name = "questionMark";
            this.questionMark.Size = new Size(32, 32);
            this.questionMark.TabIndex = 0;
            this.questionMark.TabStop = false;
            // 
            // panelSourceFile
            // 
            this.panelSourceFile.Controls.Add(this.panelForSourceFileDetails);
            this.panelSourceFile.Controls.Add(this.panelForSourceFileLabel);
            this.panelSourceFile.Dock = DockStyle.Top;
            this.panelSourceFile.Location = new Point(0, 73);
            this.panelSourceFile.Name = "panelSourceFile";
            this.panelSourceFile.Size = new Size(556, 32);
            this.panelSourceFile.TabIndex = 8;
            // 
            // panelForSourceFileDetails
            // 
            this.panelForSourceFileDetails.Controls.Add(this.labelSourceFile);
            this.panelForSourceFileDetails.Dock = DockStyle.Fill;
            this.panelForSourceFileDetails.Location = new Point(166, 0);
            this.panelForSourceFileDetails.Name = "panelForSourceFileDetails";
            this.panelForSourceFileDetails.Size = new Size(390, 32);
            this.panelForSourceFileDetails.TabIndex = 1;
            // 
            // panelForSourceFileLabel
            // 
            this.panelForSourceFileLabel.Controls.Add(this.label1);
            this.panelForSourceFileLabel.Dock = DockStyle.Left;
            this.panelForSourceFileLabel.Location = new Point(0, 0);
            this.panelForSourceFileLabel.Name = "panelForSourceFileLabel";
            this.panelForSourceFileLabel.Size = new Size(166, 32);
            this.panelForSourceFileLabel.TabIndex = 0;
            // 
            // panelDestinationFile
            // 
            this.panelDestinationFile.Controls.Add(this.panelForDestinationFileDetails);
            this.panelDestinationFile.Controls.Add(this.panelForDestinationFileLabel);
            this.panelDestinationFile.Dock = DockStyle.Top;
            this.panelDestinationFile.Location = new Point(0, 105);
            this.panelDestinationFile.Name = "panelDestinationFile";
            this.panelDestinationFile.Size = new Size(556, 32);
            this.panelDestinationFile.TabIndex = 9;
            // 
            // panelForDestinationFileDetails
            // 
            this.panelForDestinationFileDetails.Controls.Add(this.labelCandidateDestinationFile);
            this.panelForDestinationFileDetails.Dock = DockStyle.Fill;
            this.panelForDestinationFileDetails.Location = new Point(166, 0);
            this.panelForDestinationFileDetails.Name = "panelForDestinationFileDetails";
            this.panelForDestinationFileDetails.Size = new Size(390, 32);
            this.panelForDestinationFileDetails.TabIndex = 1;
            // 
            // labelCandidateDestinationFile
            // 
            this.labelCandidateDestinationFile.Dock = DockStyle.Fill;
            this.labelCandidateDestinationFile.Location = new Point(0, 0);
            this.labelCandidateDestinationFile.Name = "labelCandidateDestinationFile";
            this.labelCandidateDestinationFile.Size = new Size(390, 32);
            this.labelCandidateDestinationFile.TabIndex = 0;
            this.labelCandidateDestinationFile.Text = "dest";
            // 
            // panelForDestinationFileLabel
            // 
            this.panelForDestinationFileLabel.Controls.Add(this.label2);
            this.panelForDestinationFileLabel.Dock = DockStyle.Left;
            this.panelForDestinationFileLabel.Location = new Point(0, 0);
            this.panelForDestinationFileLabel.Name = "panelForDestinationFileLabel";
            this.panelForDestinationFileLabel.Size = new Size(166, 32);
            this.panelForDestinationFileLabel.TabIndex = 0;
            // 
            // panelRenameProposal
            // 
            this.panelRenameProposal.Controls.Add(this.panelForRenameProposalDetails);
            this.panelRenameProposal.Controls.Add(this.panelForRenameProposalLabel);
            this.panelRenameProposal.Dock = DockStyle.Top;
            this.panelRenameProposal.Location = new Point(0, 137);
            this.panelRenameProposal.Name = "panelRenameProposal";
            this.panelRenameProposal.Size = new Size(556, 32);
            this.panelRenameProposal.TabIndex = 12;
            // 
            // panelForRenameProposalDetails
            // 
            this.panelForRenameProposalDetails.Controls.Add(this.labelCandidateDestinationFileNewName);
            this.panelForRenameProposalDetails.Dock = DockStyle.Fill;
            this.panelForRenameProposalDetails.Location = new Point(166, 0);
            this.panelForRenameProposalDetails.Name = "panelForRenameProposalDetails";
            this.panelForRenameProposalDetails.Size = new Size(390, 32);
            this.panelForRenameProposalDetails.TabIndex = 1;
            // 
            // labelCandidateDestinationFileNewName
            // 
            this.labelCandidateDestinationFileNewName.Dock = DockStyle.Fill;
            this.labelCandidateDestinationFileNewName.Location = new Point(0, 0);
            this.labelCandidateDestinationFileNewName.Name = "labelCandidateDestinationFileNewName";
            this.labelCandidateDestinationFileNewName.Size = new Size(390, 32);
            this.labelCandidateDestinationFileNewName.TabIndex = 1;
            this.labelCandidateDestinationFileNewName.Text = "dest";
            // 
            // panelForRenameProposalLabel
            // 
            this.panelForRenameProposalLabel.Controls.Add(this.label5);
            this.panelForRenameProposalLabel.Dock = DockStyle.Left;
            this.panelForRenameProposalLabel.Location = new Point(0, 0);
            this.panelForRenameProposalLabel.Name = "panelForRenameProposalLabel";
            this.panelForRenameProposalLabel.Size = new Size(166, 32);
            this.panelForRenameProposalLabel.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new Point(6, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(160, 29);
            this.label5.TabIndex = 6;
            this.label5.Text = "Candidate Destination File After Rename:";
            this.label5.TextAlign = ContentAlignment.TopRight;
            // 
            // panelAlbum
            // 
            this.panelAlbum.Controls.Add(this.panelForAlbumDetailsLabel);
            this.panelAlbum.Controls.Add(this.panelForAlbumLabel);
            this.panelAlbum.Dock = DockStyle.Top;
            this.panelAlbum.Location = new Point(0, 169);
            this.panelAlbum.Name = "panelAlbum";
            this.panelAlbum.Size = new Size(556, 32);
            this.panelAlbum.TabIndex = 14;
            // 
            // panelForAlbumDetailsLabel
            // 
            this.panelForAlbumDetailsLabel.Controls.Add(this.labelAlbum);
            this.panelForAlbumDetailsLabel.Dock = DockStyle.Fill;
            this.panelForAlbumDetailsLabel.Location = new Point(166, 0);
            this.panelForAlbumDetailsLabel.Name = "panelForAlbumDetailsLabel";
            this.panelForAlbumDetailsLabel.Size = new Size(390, 32);
            this.panelForAlbumDetailsLabel.TabIndex = 1;
            // 
            // labelAlbum
            // 
            this.labelAlbum.Dock = DockStyle.Fill;
            this.labelAlbum.Location = new Point(0, 0);
            this.labelAlbum.Name = "labelAlbum";
            this.labelAlbum.Size = new Size(390, 32);
            this.labelAlbum.TabIndex = 0;
            this.labelAlbum.Text = "album";
            // 
            // panelForAlbumLabel
            // 
            this.panelForAlbumLabel.Controls.Add(this.label3);
            this.panelForAlbumLabel.Dock = DockStyle.Left;
            this.panelForAlbumLabel.Location = new Point(0, 0);
            this.panelForAlbumLabel.Name = "panelForAlbumLabel";
            this.panelForAlbumLabel.Size = new Size(166, 32);
            this.panelForAlbumLabel.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(121, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(45, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Album:";
            this.label3.TextAlign = ContentAlignment.TopRight;
            // 
            // panelButtonsHolder
            // 
            this.panelButtonsHolder.Controls.Add(this.panelButtons);
            this.panelButtonsHolder.Dock = DockStyle.Top;
            this.panelButtonsHolder.Location = new Point(0, 201);
            this.panelButtonsHolder.Name = "panelButtonsHolder";
            this.panelButtonsHolder.Size = new Size(556, 135);
            this.panelButtonsHolder.TabIndex = 15;
            this.panelButtonsHolder.LocationChanged += new System.EventHandler(this.panelButtonsHolder_LocationChanged);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnMatchRename);
            this.panelButtons.Controls.Add(this.btnNoMatch);
            this.panelButtons.Controls.Add(this.btnMatchNoRename);
            this.panelButtons.Controls.Add(this.btnMatchRenameAlbum);
            this.panelButtons.Location = new Point(137, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new Size(335, 134);
            this.panelButtons.TabIndex = 4;
            // 
            // btnMatchRename
            // 
            this.btnMatchRename.Location = new Point(0, 0);
            this.btnMatchRename.Name = "btnMatchRename";
            this.btnMatchRename.Size = new Size(335, 27);
            this.btnMatchRename.TabIndex = 0;
            this.btnMatchRename.Text = "Correct Match. Rename Destination File";
            this.btnMatchRename.UseVisualStyleBackColor = true;
            this.btnMatchRename.Click += new System.EventHandler(this.btnMatchRename_Click);
            // 
            // btnNoMatch
            // 
            this.btnNoMatch.Location = new Point(0, 99);
            this.btnNoMatch.Name = "btnNoMatch";
            this.btnNoMatch.Size = new Size(335, 27);
            this.btnNoMatch.TabIndex = 3;
            this.btnNoMatch.Text = "This Is Not A Match";
            this.btnNoMatch.UseVisualStyleBackColor = true;
            this.btnNoMatch.Click += new System.EventHandler(this.btnNoMatch_Click);
            // 
            // btnMatchNoRename
            // 
            this.btnMatchNoRename.Location = new Point(0, 66);
            this.btnMatchNoRename.Name = "btnMatchNoRename";
            this.btnMatchNoRename.Size = new Size(335, 27);
            this.btnMatchNoRename.TabIndex = 1;
            this.btnMatchNoRename.Text = "Correct Match, DO NOT Rename Destination File";
            this.btnMatchNoRename.UseVisualStyleBackColor = true;
            this.btnMatchNoRename.Click += new System.EventHandler(this.btnMatchNoRename_Click);
            // 
            // btnMatchRenameAlbum
            // 
            this.btnMatchRenameAlbum.Location = new Point(0, 33);
            this.btnMatchRenameAlbum.Name = "btnMatchRenameAlbum";
            this.btnMatchRenameAlbum.Size = new Size(335, 26);
            this.btnMatchRenameAlbum.TabIndex = 2;
            this.btnMatchRenameAlbum.Text = "Correct Match, Rename Destination File And All Files For Album";
            this.btnMatchRenameAlbum.UseVisualStyleBackColor = true;
            this.btnMatchRenameAlbum.Click += new System.EventHandler(this.btnMatchRenameAlbum_Click);
            // 
            // FormMatchDialogBox
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(556, 398);
            this.Controls.Add(this.panelButtonsHolder);
            this.Controls.Add(this.panelAlbum);
            this.Controls.Add(this.panelRenameProposal);
            this.Controls.Add(this.panelDestinationFile);
            this.Controls.Add(this.panelSourceFile);
            this.Controls.Add(this.panelForLabelHeader);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMatchDialogBox";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Non Exact Match Found";
            this.Resize += new System.EventHandler(this.FormMatchDialogBox_Resize);
            this.panelForLabelHeader.ResumeLayout(false);
            this.panelDescription.ResumeLayout(false);
            this.panelQuestionMarkHolder.ResumeLayout(false);
            ((ISupportInitialize)(this.questionMark)).EndInit();
            this.panelSourceFile.ResumeLayout(false);
            this.panelForSourceFileDetails.ResumeLayout(false);
            this.panelForSourceFileLabel.ResumeLayout(false);
            this.panelForSourceFileLabel.PerformLayout();
            this.panelDestinationFile.ResumeLayout(false);
            this.panelForDestinationFileDetails.ResumeLayout(false);
            this.panelForDestinationFileLabel.ResumeLayout(false);
            this.panelForDestinationFileLabel.PerformLayout();
            this.panelRenameProposal.ResumeLayout(false);
            this.panelForRenameProposalDetails.ResumeLayout(false);
            this.panelForRenameProposalLabel.ResumeLayout(false);
            this.panelAlbum.ResumeLayout(false);
            this.panelForAlbumDetailsLabel.ResumeLayout(false);
            this.panelForAlbumLabel.ResumeLayout(false);
            this.panelForAlbumLabel.PerformLayout();
            this.panelButtonsHolder.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private Label label1;
        private Label label2;
        /// <summary>
        /// Holds the sourceFile text; resizeSourceFile sizes its row from this label's wrapped
        /// height.
        /// </summary>
        private Label labelSourceFile;
        private Panel panelForLabelHeader;
        private Panel panelSourceFile;
        private Panel panelForSourceFileDetails;
        private Panel panelForSourceFileLabel;
        private Panel panelDestinationFile;
        private Panel panelForDestinationFileLabel;
        private Panel panelForDestinationFileDetails;
        private Label labelCandidateDestinationFile;
        private Label labelHeader;
        private Panel panelQuestionMarkHolder;
        private PictureBox questionMark;
        private Panel panelDescription;
        private Panel panelRenameProposal;
        private Panel panelForRenameProposalLabel;
        private Panel panelAlbum;
        private Panel panelForAlbumDetailsLabel;
        private Label labelAlbum;
        private Panel panelForAlbumLabel;
        private Label label3;
        /// <summary>
        /// Last Top-docked row; its LocationChanged handler sets the window height.
        /// </summary>
        private Panel panelButtonsHolder;
        /// <summary>
        /// Not docked and fixed at 335 pixels wide, so the Resize handler centers it by hand inside
        /// panelButtonsHolder.
        /// </summary>
        private Panel panelButtons;
        private Button btnMatchRename;
        private Button btnNoMatch;
        private Button btnMatchNoRename;
        private Button btnMatchRenameAlbum;
        private Panel panelForRenameProposalDetails;
        private Label labelCandidateDestinationFileNewName;
        /// <summary>
        /// AutoSize is off and the label is 160 by 29 pixels, so its long caption wraps onto two
        /// lines.
        /// </summary>
        private Label label5;
    }
}
