using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections;
using System.Xml.Schema;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml;
using System.ComponentModel;
using System.Text;
using System.Collections.Generic;
using iTunesLibraryManager;
using System.Drawing;
using System.Web;
namespace iTunesLibraryManager
{
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    public class Config {
        private static XmlSerializer xSerializer;

        private MediaTypes mediaTypes;

        private object[] itemsField;

        /// <remarks/>
        [XmlElement("LibraryTransformConfigurations", typeof(LibraryTransformConfigurations), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("ApplicationSettings", typeof(ApplicationSettings), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("MediaTypes", typeof(MediaTypes), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }

        private static Config instance = null;
        private LibraryTransformConfigurations transformConfigurations;

        public static Config getInstance() {
            if (instance == null)
            {
                StreamReader reader = new StreamReader("config.xml");
                try
                {
                    xSerializer = new XmlSerializer(typeof(Config));
                    instance = (Config) xSerializer.Deserialize(reader);
                }
                finally
                {
                    reader.Close();
                }
            }
            instance.getMediaTypes();
            instance.getLibraryTransformConfigurations();
            return instance;
        }

        public bool hasUnsavedChanges() {
            bool someUnsaved = false;

            LibraryTransformConfigurations configs = getLibraryTransformConfigurations();
            foreach (LibraryTransformConfiguration config in configs.getEditableConfigurations())
            {
                if (!config.Saved)
                {
                    someUnsaved = true;
                    break;
                }
            }

            return someUnsaved;
        }

        public static LibraryTransformConfiguration findFirstChangedLibrarySinceSpecifiedTime(DateTime specifiedTime)
        {
            LibraryTransformConfigurations configs = getInstance().getLibraryTransformConfigurations();
            LibraryTransformConfiguration changedConfig = null;

            foreach (LibraryTransformConfiguration config in configs.getEditableConfigurations())
            {
                if (config.Saved)
                {
                    string filePath = config.SourceLibrary;
                    FileInfo fi = new FileInfo(filePath);

                    if (fi.Exists)
                    {
                        DateTime lastWriteTime = fi.LastWriteTime;
                        TimeSpan ts = lastWriteTime.Subtract(specifiedTime);
                        if (ts.TotalSeconds >= 0)
                        {
                            changedConfig = config;
                            break;
                        }
                    }
                }
            }
            return changedConfig;
        }

        public static bool saveAllLibraryTransformConfigurations()
        {
            bool aborting = false;

            LibraryTransformConfigurations transformConfigurations = Config.getInstance().getLibraryTransformConfigurations();

            foreach (LibraryTransformConfiguration config in transformConfigurations.getEditableConfigurations())
            {
                if (!config.Saved)
                {
                    /* Select the offending config tabPage */
                    TabPage configTabPage = config.TabPage;
                    if (transformConfigurations.tabControl != null && configTabPage != null)
                    {
                        transformConfigurations.tabControl.SelectedTab = configTabPage;
                    }
                    string message = "Do you want to save the changes you made to configuration '" + config.Description + "'?";
                    string caption = Application.ProductName;
                    DialogResult result;
                    result = MessageBox.Show(message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);

                    if (result == DialogResult.Yes)
                    {
                        try
                        {
                            config.prepareForSave();
                            Config.saveConfigFile();
                            aborting = false;
                        }
                        catch (ValidationException ve)
                        {
                            message = "Configuration '" + config.Description + "' cannot be saved:" + Environment.NewLine
                                + Environment.NewLine + ve.Message + Environment.NewLine + Environment.NewLine
                                + "Do you wish to abandon changes to this configuration?";
                            result = MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2);

                            if (result == DialogResult.No)
                            {
                                aborting = true;
                                break;
                            }
                        }
                    }
                    else if (result == DialogResult.No)
                    {
                        aborting = false;
                    }
                    else
                    {
                        // Cancel
                        aborting = true;
                        break;
                    }
                }
            }

            return !aborting;
        }

        public static bool saveConfigFile()
        {
            LibraryTransformConfigurations libraryTransformConfigurations = instance.transformConfigurations;
            ArrayList copies = new ArrayList();
            foreach (LibraryTransformConfiguration config in libraryTransformConfigurations.getEditableConfigurations())
            {
                if (config.New)
                {
                    if (config.Saved)
                    {
                        copies.Add(config);
                    }
                }
                else
                {
                    if (config.Saved)
                    {
                        copies.Add(config);
                    }
                    else
                    {
                        copies.Add(config.persistedCopy);
                    }
                }
            }
            LibraryTransformConfiguration[] configurations = new LibraryTransformConfiguration[copies.Count];

            int idx = 0;
            foreach (LibraryTransformConfiguration config in copies)
            {
                configurations[idx] = config;
                idx++;
            }

            libraryTransformConfigurations.persistedConfigurations = configurations;

            Encoding enc = Encoding.UTF8;
            String xmlFilePath = "config.xml";
            XmlTextWriter w = new XmlTextWriter(xmlFilePath, enc);
            w.Formatting = System.Xml.Formatting.Indented;
            xSerializer.Serialize(w, instance);
            w.Close();
            return true;
        }

        public MediaTypes getMediaTypes()
        {
            if (this.mediaTypes == null)
            {
                foreach (Object typeOfItem in this.itemsField)
                {
                    if (typeOfItem is MediaTypes)
                    {
                        this.mediaTypes = (MediaTypes)typeOfItem;
                    }
                }
            }
            return this.mediaTypes;
        }

        public LibraryTransformConfigurations getLibraryTransformConfigurations()
        {
            if (this.transformConfigurations == null)
            {
                foreach (Object typeOfItem in this.itemsField)
                {
                    if (typeOfItem is LibraryTransformConfigurations)
                    {
                        this.transformConfigurations = (LibraryTransformConfigurations)typeOfItem;
                    }
                }
            }
            if (this.transformConfigurations == null)
            {
                this.transformConfigurations = new LibraryTransformConfigurations();
            }
            return this.transformConfigurations;
        }
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true)]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    public class MediaType
    {

        private string idField;

        private string descriptionField;

        private string extensionField;

        private CategoryType categoryField;

        public enum CategoryType
        {
            UNKNOWN,
            AUDIO,
            VIDEO
        }

        public Boolean isAnyAudioFormat()
        {
            return this.idField.Equals(Constants.ANY_AUDIO_FORMAT_ID.ToString());
        }

        public Boolean isAnyVideoFormat()
        {
            return this.idField.Equals(Constants.ANY_VIDEO_FORMAT_ID.ToString());
        }

        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Extension
        {
            get
            {
                return this.extensionField;
            }
            set
            {
                this.extensionField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Category
        {
            get
            {
                if (this.categoryField == CategoryType.AUDIO)
                {
                    return "Audio";
                }
                else if (this.categoryField == CategoryType.VIDEO)
                {
                    return "Video";
                }
                else
                {
                    return "";
                }
            }

            set
            {
                if (value.ToLower().Equals("audio"))
                {
                    this.categoryField = CategoryType.AUDIO;
                }
                else if (value.ToLower().Equals("video"))
                {
                    this.categoryField = CategoryType.VIDEO;
                }
                else
                {
                    this.categoryField = CategoryType.UNKNOWN;
                }
            }
        }

        public override string ToString()
        {
            string s = "";
            if (this.descriptionField != null)
            {
                s = this.descriptionField;
            }
            if (this.extensionField != null)
            {
                s = s + " (" + this.extensionField + ")";
            }
            return s;
        }
    }

    public class XMLUtil
    {
        public static Boolean stringToBool(String s)
        {
            if (s == null)
            {
                return false;
            }
            else
            {
                return s.ToLower().Equals("true");
            }
        }
    }

    public class LibraryTransformConfigurationNotFoundException : Exception
    {
        public LibraryTransformConfigurationNotFoundException(string message) : base(message) { }
    }

    /// <summary>
    /// This class holds references to controls making up a single TransformRule row
    /// </summary>
    public class TransformRuleControls
    {
        public ComboBox sourceMediaTypeCombo;
        public TextBox tbFind;
        public TextBox tbReplace;
        public Button btnRemove;
        public ComboBox destinationMediaTypeCombo;
    }

    /// <summary>
    /// This class houses a set of TransformRuleControls
    /// </summary>
    public class TransformRulePanelArray : System.Collections.CollectionBase
    {
        public readonly Panel HostPanel;
        private SplitContainer leftPanel;
        private Panel rightPanel;
        private Panel findPanel;
        private Panel replacePanel;
        private SplitContainer findSplitPanel;
        private Panel findPanelLeft;
        private Panel findPanelRight;
        private SplitContainer replaceSplitPanel;
        private Panel replacePanelLeft;
        private Panel replacePanelRight;
        private Button btnAdd;

        private bool testing;
        public bool StateChanged;

        private static int HEADER_HEIGHT = 16;
        private static int ROW_PANEL_HEIGHT = 26;

        public TransformRulePanelArray(Panel hostPanel)
        {
            this.HostPanel = hostPanel;

            leftPanel = new SplitContainer();
            leftPanel.IsSplitterFixed = true;
            leftPanel.Dock = DockStyle.Fill;
            leftPanel.TabStop = false;
            findPanel = leftPanel.Panel1;
            findPanel.TabStop = false;
            replacePanel = leftPanel.Panel2;
            replacePanel.TabStop = false;
            findPanel.Name = "findPanel";
            replacePanel.Name = "replacePanel";

            findSplitPanel = new SplitContainer();
            findSplitPanel.IsSplitterFixed = true;
            findSplitPanel.Dock = DockStyle.Fill;
            findPanelLeft = findSplitPanel.Panel1;
            findPanelRight = findSplitPanel.Panel2;
            findPanel.Controls.Add(findSplitPanel);
            findPanelLeft.TabStop = false;
            findPanelRight.TabStop = false;
            findPanel.TabStop = false;

            replaceSplitPanel = new SplitContainer();
            replaceSplitPanel.IsSplitterFixed = true;
            replaceSplitPanel.Dock = DockStyle.Fill;
            replacePanelLeft = replaceSplitPanel.Panel1;
            replacePanelRight = replaceSplitPanel.Panel2;
            replacePanel.Controls.Add(replaceSplitPanel);
            replacePanelLeft.TabStop = false;
            replacePanelRight.TabStop = false;
            replacePanel.TabStop = false;

            if (testing)
            {
                findPanelLeft.BackColor = Color.BurlyWood;
            }

            if (testing)
            {
                findPanelRight.BackColor = Color.Blue;
            }

            if (testing)
            {
                replacePanelLeft.BackColor = Color.Purple;
            }

            if (testing)
            {
                replacePanelRight.BackColor = Color.CornflowerBlue;
            }

            findSplitPanel.SplitterDistance = findSplitPanel.Width / 2;
            replaceSplitPanel.SplitterDistance = replaceSplitPanel.Width / 2;

            Label sourceMediaTypeLabel = new Label();
            sourceMediaTypeLabel.Text = "Source Media Type:";
            sourceMediaTypeLabel.Left = 0;
            sourceMediaTypeLabel.Top = 0;
            sourceMediaTypeLabel.Height = HEADER_HEIGHT;
            sourceMediaTypeLabel.Font = new Font("Microsoft Sans Serif",
                                        8.25F,
                                        FontStyle.Bold,
                                        System.Drawing.GraphicsUnit.Point,
                                        ((byte)(0)));

            findPanelLeft.Controls.Add(sourceMediaTypeLabel);
            sourceMediaTypeLabel.Width = findPanelLeft.Width;

            Label sourcePathFindLabel = new Label();
            sourcePathFindLabel.Text = "Source Path Find:";
            sourcePathFindLabel.Left = 0;
            sourcePathFindLabel.Top = 0;
            sourcePathFindLabel.Height = HEADER_HEIGHT;
            sourcePathFindLabel.Font = new Font("Microsoft Sans Serif",
                                        8.25F,
                                        FontStyle.Bold,
                                        System.Drawing.GraphicsUnit.Point,
                                        ((byte)(0)));

            findPanelRight.Controls.Add(sourcePathFindLabel);

            Label pathReplaceLabel = new Label();
            pathReplaceLabel.Text = "Path Replace:";
            pathReplaceLabel.Left = 0;
            pathReplaceLabel.Top = 0;
            pathReplaceLabel.Height = HEADER_HEIGHT;
            pathReplaceLabel.Font = new Font("Microsoft Sans Serif",
                                        8.25F,
                                        FontStyle.Bold,
                                        System.Drawing.GraphicsUnit.Point,
                                        ((byte)(0)));
            replacePanelLeft.Controls.Add(pathReplaceLabel);

            Label destinationMediaTypeLabel = new Label();
            destinationMediaTypeLabel.Text = "Destination Media Type:";
            destinationMediaTypeLabel.Left = 0;
            destinationMediaTypeLabel.Top = 0;
            destinationMediaTypeLabel.Height = HEADER_HEIGHT;
            destinationMediaTypeLabel.Font = new Font("Microsoft Sans Serif",
                                        8.25F,
                                        FontStyle.Bold,
                                        System.Drawing.GraphicsUnit.Point,
                                        ((byte)(0)));
            replacePanelRight.Controls.Add(destinationMediaTypeLabel);
            destinationMediaTypeLabel.Width = replacePanelRight.Width;

            rightPanel = new Panel();
            rightPanel.Width = 60;
            rightPanel.Dock = DockStyle.Right;
            if (testing)
            {
                rightPanel.BackColor = Color.Yellow;
            }

            btnAdd = new Button();
            btnAdd.Enabled = true;
            btnAdd.Text = "Add";
            btnAdd.Width = 56;
            btnAdd.Height = 20;
            btnAdd.Visible = true;
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += new EventHandler(this.btnAddItem_Click);
            btnAdd.Left = 4;
            btnAdd.Top = 0;

            rightPanel.Controls.Add(btnAdd);

            HostPanel.Controls.Add(leftPanel);
            HostPanel.Controls.Add(rightPanel);

            leftPanel.SplitterDistance = leftPanel.Width / 2;

            findPanelLeft.Resize += new EventHandler(this.panel_Resize);
            findPanelRight.Resize += new EventHandler(this.panel_Resize);
            replacePanelLeft.Resize += new EventHandler(this.panel_Resize);
            replacePanelRight.Resize += new EventHandler(this.panel_Resize);

            alignRows();
        }


        /// <summary>
        /// Returns an array of TransformRule objects representing the objects represented in
        /// the TransformRulePanelArray
        /// </summary>
        public TransformRule[] getTransformRules()
        {
            TransformRule[] rules = new TransformRule[List.Count];
            int i = 0;
            foreach (TransformRuleControls rowControls in List)
            {
                MediaType sourceMediaType = (MediaType) rowControls.sourceMediaTypeCombo.SelectedItem;
                String findValue = rowControls.tbFind.Text;
                String replaceValue = rowControls.tbReplace.Text;
                MediaType destinationMediaType = (MediaType) rowControls.destinationMediaTypeCombo.SelectedItem;

                TransformRule transform = new TransformRule();
                transform.id = (i + 1).ToString();
                transform.SourceAudioType = null;
                if (sourceMediaType != null)
                {
                    transform.SourceAudioType = sourceMediaType.id;
                }
                transform.Find = findValue;
                transform.Replace = replaceValue;
                transform.DestinationAudioType = null;
                if (destinationMediaType != null)
                {
                    transform.DestinationAudioType = destinationMediaType.id;
                }

                rules[i] = transform;
                
                i++;
            }
            return rules;
        }

        /// <summary>
        /// Adds a row with appropriate controls to the leftPanel and rightPanel
        /// </summary>
        public void AddRow(TransformRule rule) 
        {
            TransformRuleControls rowControls = new TransformRuleControls();
            List.Add(rowControls);
            StateChanged = true;

            /* the source MediaType cboice box */
            ComboBox sourceMediaTypeCombo = Config.getInstance().getMediaTypes().generateSourceCombo();
            sourceMediaTypeCombo.Top = HEADER_HEIGHT + (Count - 1) * ROW_PANEL_HEIGHT;
            sourceMediaTypeCombo.Left = 0;
            sourceMediaTypeCombo.Width = findPanelLeft.Width;
            findPanelLeft.Controls.Add(sourceMediaTypeCombo);
            MediaType sourceMediaType = rule.getSourceMediaType();
            sourceMediaTypeCombo.SelectedItem = sourceMediaType;
            sourceMediaTypeCombo.SelectedIndexChanged += new EventHandler(findCombo_SelectedIndexChanged);

            /* the find TextBox */
            TextBox tbFind = new TextBox();
            tbFind.Enabled = true;
            tbFind.Text = rule.Find;
            tbFind.Top = HEADER_HEIGHT + (Count - 1) * ROW_PANEL_HEIGHT;
            tbFind.Left = 0;
            tbFind.Width = findPanelRight.Width;
            findPanelRight.Controls.Add(tbFind);

            tbFind.TextChanged += new EventHandler(this.tbFind_TextChanged);

            /* the replace TextBox */
            TextBox tbReplace = new TextBox();
            tbReplace.Enabled = true;
            tbReplace.Text = rule.Replace;
            tbReplace.Top = HEADER_HEIGHT + (Count - 1) * ROW_PANEL_HEIGHT;
            tbReplace.Left = 0;
            tbReplace.Width = replacePanelLeft.Width;
            replacePanelLeft.Controls.Add(tbReplace);
            tbReplace.TextChanged += new EventHandler(this.tbReplace_TextChanged);

            /* the destination MediaType cboice box */
            ComboBox destinationMediaTypeCombo = Config.getInstance().getMediaTypes().generateDestinationCombo();
            destinationMediaTypeCombo.Top = HEADER_HEIGHT + (Count - 1) * ROW_PANEL_HEIGHT;
            destinationMediaTypeCombo.Left = 0;
            destinationMediaTypeCombo.Width = replacePanelRight.Width;
            replacePanelRight.Controls.Add(destinationMediaTypeCombo);
            destinationMediaTypeCombo.SelectedIndexChanged += new EventHandler(this.replaceCombo_SelectedIndexChanged);

            MediaType destinationMediaType = rule.getDestinationMediaType();
            destinationMediaTypeCombo.SelectedItem = destinationMediaType;

            /* the remove Button */
            Button btnRemove = new Button();
            btnRemove.Enabled = true;
            btnRemove.Text = "Remove";
            btnRemove.Left = 4;
            btnRemove.Width = 56;
            btnRemove.Height = 20;
            btnRemove.Visible = true;
            btnRemove.UseVisualStyleBackColor = true;
            btnRemove.Click += new EventHandler(this.btnRemoveItem_Click);
            btnRemove.Top = HEADER_HEIGHT + (Count - 1) * ROW_PANEL_HEIGHT;
            btnRemove.Tag = rowControls;
            btnAdd.Top = btnRemove.Top + ROW_PANEL_HEIGHT;
            rightPanel.Controls.Add(btnRemove);

            /* Save row controls */
            rowControls.sourceMediaTypeCombo = sourceMediaTypeCombo;
            rowControls.tbFind = tbFind;
            rowControls.tbReplace = tbReplace;
            rowControls.btnRemove = btnRemove;
            rowControls.destinationMediaTypeCombo = destinationMediaTypeCombo;

            alignRows();

            OnTransformRulesChanged(new TransformRulesChangedEventArgs());
        }

        public event TransformRulesChangedEventHandler transformRulesChanged;

        protected virtual void OnTransformRulesChanged(TransformRulesChangedEventArgs e)
        {
            // if any handlers are attached then call delegate
            if (this.transformRulesChanged != null)
                transformRulesChanged(this, e);
        }

        private void hostPanel_Resize(object sender, EventArgs e)
        {
            btnAdd.Left = HostPanel.Width - 88;
        }

        /// <summary>
        /// We manually handle layout of panels to make things look good
        /// </summary>
        /// Controls are generically sized to fit into the panels they appear in, which, by virtue
        /// of our panel structure, are of even sizes.
        private void panel_Resize(object sender, EventArgs e)
        {
            if (sender is Panel)
            {
                Panel panel = (Panel)sender;

                foreach (object obj in panel.Controls)
                {
                    if (obj is TextBox)
                    {
                        TextBox tbo = (TextBox)obj;
                        tbo.Width = panel.Width;
                    }
                    else if (obj is ComboBox)
                    {
                        ComboBox cbo = (ComboBox)obj;
                        cbo.Width = panel.Width;
                    }
                    else if (obj is Label)
                    {
                        Label lbo = (Label)obj;
                        lbo.Width = panel.Width;
                    }
                }
            }
        }

        /// <summary>
        /// Events used to bubble child control events up to other objects in the object hierarchy
        /// </summary>
        // Fired when one of the "source" comboxes has a selection change event
        private void findCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnTransformRulesChanged(new TransformRulesChangedEventArgs());
        }

        // Fired when the text of one of the "find" text boxes changes
        private void tbFind_TextChanged(object sender, EventArgs e)
        {
            OnTransformRulesChanged(new TransformRulesChangedEventArgs());
        }

        // Fired when the text of one of the "replace" text boxes changes
        private void tbReplace_TextChanged(object sender, EventArgs e)
        {
            OnTransformRulesChanged(new TransformRulesChangedEventArgs());
        }

        // Fired when one of the "destination" comboxes has a selection change event
        private void replaceCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnTransformRulesChanged(new TransformRulesChangedEventArgs());
        }

        // Effectively an object indexer
        private TransformRuleControls this[int Index]
        {
            get
            {
                if (Count < 1)
                {
                    return null;
                }
                return ((TransformRuleControls)List[Index]);
            }
        }

        public string getFind(int Index)
        {
            TransformRuleControls rule = this[Index];
            return rule.tbFind.Text;
        }

        public string getReplace(int Index)
        {
            TransformRuleControls rule = this[Index];
            return rule.tbReplace.Text;
        }

        // Event handler for the 'Add' button
        public void btnAddItem_Click(Object sender, EventArgs e)
        {
            int row = List.Count + 1;
            TransformRule transformRule = new TransformRule();
            transformRule.id = row.ToString();
            transformRule.SourceAudioType = "";
            transformRule.Find = "";
            transformRule.Replace = "";
            transformRule.DestinationAudioType = "";
            AddRow(transformRule);
        }

        public void removeAllRules()
        {
            foreach (TransformRuleControls tcr in List)
            {
                clearTransformRuleControlsRow(tcr);
            }
            List.Clear();
            alignRows();
            StateChanged = true;
            OnTransformRulesChanged(new TransformRulesChangedEventArgs());
        }

        // Event handler for the 'Remove' button
        public void btnRemoveItem_Click(Object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            TransformRuleControls tcr = (TransformRuleControls)btn.Tag;
            clearTransformRuleControlsRow(tcr);
            List.Remove(tcr);
            alignRows();
            StateChanged = true;
            OnTransformRulesChanged(new TransformRulesChangedEventArgs());
        }

        private void clearTransformRuleControlsRow(TransformRuleControls row)
        {
            row.tbFind.Parent.Controls.Remove(row.tbFind);
            row.sourceMediaTypeCombo.Parent.Controls.Remove(row.sourceMediaTypeCombo);
            row.destinationMediaTypeCombo.Parent.Controls.Remove(row.destinationMediaTypeCombo);
            row.tbReplace.Parent.Controls.Remove(row.tbReplace);
            row.btnRemove.Parent.Controls.Remove(row.btnRemove);
        }

        /// <summary>
        /// Ensure that objects are stcked one above the other in the panel column each belongs to.
        /// Also ensure all controls are stacked in the proper tab order
        /// </summary>
        private void alignRows()
        {
            int tabIndex = 5;
            int rowIndex = 1;
            foreach (TransformRuleControls row in List)
            {
                int rowTop = HEADER_HEIGHT + (rowIndex - 1) * ROW_PANEL_HEIGHT;
                row.sourceMediaTypeCombo.Top = rowTop;
                row.tbFind.Top = rowTop;
                row.tbReplace.Top = rowTop;
                row.destinationMediaTypeCombo.Top = rowTop;
                row.btnRemove.Top = rowTop;

                row.sourceMediaTypeCombo.TabIndex = tabIndex;
                tabIndex++;
                row.tbFind.TabIndex = tabIndex;
                tabIndex++;
                row.tbReplace.TabIndex = tabIndex;
                tabIndex++;
                row.destinationMediaTypeCombo.TabIndex = tabIndex;
                tabIndex++;
                row.btnRemove.TabIndex = tabIndex;
                tabIndex++;
                rowIndex++;
            }

            // position the Add button below last row
            TransformRuleControls lastRow = this[List.Count - 1];
            if (lastRow == null)
            {
                btnAdd.Top = HEADER_HEIGHT;
            }
            else
            {
                btnAdd.Top = lastRow.btnRemove.Top + ROW_PANEL_HEIGHT;
            }
            HostPanel.Height = btnAdd.Top + btnAdd.Height;
        }
    }

    /// <summary>
    /// The EventArgs object
    /// </summary>
    public class TransformRulesChangedEventArgs : EventArgs
    {
    }
}
