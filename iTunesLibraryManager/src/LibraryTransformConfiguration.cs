using System;
using System.Windows.Forms;

namespace iTunesLibraryManager
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TransformRule
    {

        private string idField;
        
        private string sourceAudioTypeField;

        private string findField;

        private string replaceField;

        private string destinationAudioTypeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SourceAudioType
        {
            get
            {
                return this.sourceAudioTypeField;
            }
            set
            {
                this.sourceAudioTypeField = value;
            }
        }

        public MediaType getSourceMediaType()
        {
            return Config.getInstance().getMediaTypes().getMediaType(sourceAudioTypeField);
        }

        public MediaType getDestinationMediaType()
        {
            return Config.getInstance().getMediaTypes().getMediaType(destinationAudioTypeField);
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Find
        {
            get
            {
                return this.findField;
            }
            set
            {
                this.findField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Replace
        {
            get
            {
                return this.replaceField;
            }
            set
            {
                this.replaceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DestinationAudioType
        {
            get
            {
                return this.destinationAudioTypeField;
            }
            set
            {
                this.destinationAudioTypeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Transformation : ICloneable
    {
        private string trackMappingDataFileField;

        private string nonMappedTracksDataFileField;

        private TransformRule[] transformRulesField;

        public object Clone()
        {
            Transformation copy = new Transformation();

            if (this.trackMappingDataFileField == null)
                copy.TrackMappingDataFile = null;
            else
                copy.TrackMappingDataFile = this.trackMappingDataFileField.Clone() as string;

            if (this.nonMappedTracksDataFileField == null)
                copy.NonMappedTracksDataFile = null;
            else
                copy.NonMappedTracksDataFile = this.nonMappedTracksDataFileField.Clone() as string;

            if (this.TransformRules == null)
                copy.TransformRules = null;
            else
            {
                copy.TransformRules = (TransformRule[]) this.TransformRules.Clone();
            }

            return copy;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TrackMappingDataFile
        {
            get
            {
                return this.trackMappingDataFileField;
            }
            set
            {
                this.trackMappingDataFileField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NonMappedTracksDataFile
        {
            get
            {
                return this.nonMappedTracksDataFileField;
            }
            set
            {
                this.nonMappedTracksDataFileField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("TransformRule")]
        public TransformRule[] TransformRules
        {
            get
            {
                if (transformRulesField == null)
                {
                    return new TransformRule[0];
                }
                else
                {
                    return this.transformRulesField;
                }
            }
            set
            {
                this.transformRulesField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LibraryTransformConfiguration : ICloneable
    {
        private string idField;

        private string descriptionField;

        private string sourceLibraryField;

        private string destinationLibraryField;

        private Transformation transformationField;

        private bool clearTrackPlaycountsField;

        private bool clearTrackLastPlayedDatesField;

        private bool clearTrackSkipCountsField;

        private bool clearTrackSkipDatesField;

        private bool clearTrackRatingsField;

        private bool clearAlbumRatingsField;

        private string playlistFilteringModeField;

        private bool choosePlaylistsUponProcessingField;

        private SelectedPlaylistsCollection selectedPlaylistsField;

        private string STR_INCLUDE_ALL_PLAYLISTS = "IncludeAllPlaylists";


        private string STR_CHOOSE_PLAYLISTS = "ChoosePlaylists";

        private string STR_EXCLUDE_ALL_PLAYLISTS = "ExcludeAllPlaylists";

        private bool autoStartWelratraIndexerField;

        [field: System.NonSerialized()]
        public event SavedStatusChangedEventHandler savedStatusChanged;

        public object Clone()
        {
            LibraryTransformConfiguration copy = this.MemberwiseClone() as LibraryTransformConfiguration;

            if (this.Transformation == null)
                copy.Transformation = null;
            else
                copy.Transformation = this.Transformation.Clone() as Transformation;

            return copy;
        }

        [System.NonSerialized()]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool blnNew = false;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool New
        {
            get
            {
                return this.blnNew;
            }
            set
            {
                this.blnNew = value;
            }
        }

        [System.NonSerialized()]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private bool blnSaved = true; // default is true because no record has been created so there is nothing to save

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Saved
        {
            get
            {
                return this.blnSaved;
            }
            set
            {
                this.blnSaved = value;
                this.OnSavedStatusChanged();
            }
        }

        [System.NonSerialized()]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private LibraryTransformConfiguration persistedCopyField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LibraryTransformConfiguration persistedCopy
        {
            get
            {
                return persistedCopyField;
            }
            set
            {
                persistedCopyField = value;
            }
        }



        private bool isValid()
        {

            /////////
            // description required
			
            string strDescription = this.descriptionField ?? "";

            if (strDescription.Length != strDescription.Trim().Length)
                throw new ValidationException("Configuration description must not begin or end with spaces.");

            if (strDescription.Length < 1)
                throw new ValidationException("Configuration description is not populated.");

            /////////
            // source library path required
            System.IO.FileInfo sourceFile = null;
            try
            {
                sourceFile = new System.IO.FileInfo(this.sourceLibraryField);

                // also check file exists
                if (!sourceFile.Exists)
                    throw new ValidationException("The source library cannot be found at the path specified.");
            }
            catch (ValidationException)
            {
                throw;
            }
            catch (System.Exception)
            {
                throw new ValidationException("The source library path is not valid.");
            }

            /////////
            // destination library path required
            System.IO.FileInfo destFile = null;

            // and the file must be an xml file
            string destExt = System.IO.Path.GetExtension(this.destinationLibraryField);

            if (destExt == null)
                destExt = "";

            destExt = destExt.ToLower();

            if (!destExt.Equals(".xml"))
                throw new ValidationException("The destination library path is not an xml file.");

            try
            {
                destFile = new System.IO.FileInfo(this.destinationLibraryField);
                System.IO.DirectoryInfo directory = destFile.Directory;
            }
            catch (System.Exception)
            {
                throw new ValidationException("The destination library path is not valid.");
            }
        

            ////////
            // transformation rules (if required)
            if (this.transformationField != null)
            {
                if (!FileUtil.IsValidAbsoluteFilePath(@"\\nas\test"))
                    throw new ValidationException("Dummy Invalid Path");

                if (this.transformationField.TransformRules.Length < 1)
                    throw new ValidationException("At least one transformation rule should be defined when the option 'Define Transformation Rules' is ticked.  If you do not want to define any transformation rules, untick the 'Define Transformation Rules' option.");
                

                // check all transform rules
                foreach (TransformRule transformRule in this.transformationField.TransformRules)
                {
                    // source media type
                    MediaType srcMediaType = transformRule.getSourceMediaType();
                    if (srcMediaType == null || srcMediaType.id == null)
                        throw new ValidationException("An invalid source audio type has been selected.");

                    if (srcMediaType.id.Equals(Constants.MEDIA_TYPE_LINE.ToString()))
                        throw new ValidationException("An invalid source audio type has been selected.");

                    // find path
                    string strFind = transformRule.Find ?? "";

                    if (strFind.Length < 1 || strFind.Trim().Length < 1)
                        throw new ValidationException("All find paths must be populated.");

                    if (strFind.Trim().Length != strFind.Length)
                        throw new ValidationException("All find paths must be populated and must not begin or end with spaces.");


                    // replace path
                    string strReplace = transformRule.Replace ?? "";

                    if (strReplace.Length < 1 || strReplace.Trim().Length < 1)
                        throw new ValidationException("All replace paths must be populated.");

                    if (strReplace.Trim().Length != strReplace.Length)
                        throw new ValidationException("All replace paths must be populated and must not begin or end with spaces.");


                    // destination media type
                    MediaType destMediaType = transformRule.getDestinationMediaType();
                    if (destMediaType == null || destMediaType.id == null)
                        throw new ValidationException("An invalid destination audio type has been selected.");

                    if (destMediaType.id.Equals(Constants.MEDIA_TYPE_LINE.ToString()))
                        throw new ValidationException("An invalid destination audio type has been selected.");

                }
            }



            return true;
        }

        private Array ResizeArray(Array oldArray, int newSize)
        {
            // From http://msdn.microsoft.com/msdnmag/issues/05/10/C20
            // Note, this method works fine for single dimensional arrays only
            int oldSize = oldArray.Length;
            System.Type elementType = oldArray.GetType().GetElementType();
            Array newArray = Array.CreateInstance(elementType, newSize);
            int preserveLength = System.Math.Min(oldSize, newSize);
            if (preserveLength > 0)
                System.Array.Copy(oldArray, newArray, preserveLength);
            return newArray;
        }

        public void prepareForSave()
        {

            // ensure any selected playlists are saved
            if (this.selectedPlaylistsField != null)
            {
                // saves any new playlist entries
                this.selectedPlaylistsField.prepareForSave();
            }

            if (this.Saved == true)
            {
                // no action required
                return;
            }

            bool valid = this.isValid();

            // if we reach here, the configuration is valid and contains valid data
            if (!valid)
                return;

            this.Saved = true;
            this.blnNew = false;
            // The saved state is what config.xml keeps for this configuration until its next save.
            this.persistedCopy = (LibraryTransformConfiguration) this.Clone();

            this.OnSavedStatusChanged();
        }

        [System.NonSerialized()]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private System.Windows.Forms.TabPage tabPage;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Windows.Forms.TabPage TabPage {
            get {
                return tabPage;
            }
            set {
                this.tabPage = value;
            }
        }

        [System.NonSerialized()]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        private LibraryTransformConfigurationPanel panel;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public LibraryTransformConfigurationPanel LibraryTransformConfigurationPanel {
            get {
                return panel;
            }
            set {
                this.panel = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                if (this.descriptionField == null)
                {

                    this.descriptionField = value;

                    if (descriptionField != null)
                        this.Saved = false;
                }
                else
                {

                    if (!this.descriptionField.Equals(value))
                    {
                        this.descriptionField = value;
                        this.Saved = false;
                    }
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SourceLibrary
        {
            get
            {
                return this.sourceLibraryField;
            }
            set
            {
                if (this.sourceLibraryField == null)
                {
                    this.sourceLibraryField = value;

                    if (this.sourceLibraryField != null)
                        this.Saved = false;
                }
                else
                {

                    if (!this.sourceLibraryField.Equals(value))
                    {
                        this.sourceLibraryField = value;
                        this.Saved = false;
                    }
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DestinationLibrary
        {
            get
            {
                return this.destinationLibraryField;
            }
            set
            {
                if (this.destinationLibraryField == null)
                {
                    this.destinationLibraryField = value;

                    if (this.destinationLibraryField != null)
                        this.Saved = false;
                }
                else
                {

                    if (!this.destinationLibraryField.Equals(value))
                    {
                        this.destinationLibraryField = value;
                        this.Saved = false;
                    }
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Transformation Transformation
        {
            get
            {
                return this.transformationField;
            }
            set
            {
                this.transformationField = value;
                this.Saved = false;
            }
        }


        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PlaylistFilteringMode
        {
            get
            {
                return this.playlistFilteringModeField;
            }
            set
            {
                this.playlistFilteringModeField = value;
                this.Saved = false;
            }
        }

        public Constants.PlaylistFilteringMode PlaylistFilteringModeEnum
        {
            get
            {
                if (this.playlistFilteringModeField == null)
                    return Constants.PlaylistFilteringMode.INCLUDE_ALL;

                if (this.playlistFilteringModeField.ToLower().Equals(STR_INCLUDE_ALL_PLAYLISTS.ToLower()))
                    return Constants.PlaylistFilteringMode.INCLUDE_ALL;

                if (this.playlistFilteringModeField.ToLower().Equals(STR_CHOOSE_PLAYLISTS.ToLower()))
                    return Constants.PlaylistFilteringMode.CHOOSE_PLAYLISTS;

                if (this.playlistFilteringModeField.ToLower().Equals(STR_EXCLUDE_ALL_PLAYLISTS.ToLower()))
                    return Constants.PlaylistFilteringMode.EXCLUDE_ALL;
            

                return Constants.PlaylistFilteringMode.INCLUDE_ALL;
            }
            set
            {
                if (value == Constants.PlaylistFilteringMode.INCLUDE_ALL)
                    this.playlistFilteringModeField = this.STR_INCLUDE_ALL_PLAYLISTS;
                else if (value == Constants.PlaylistFilteringMode.CHOOSE_PLAYLISTS)
                    this.playlistFilteringModeField = this.STR_CHOOSE_PLAYLISTS;
                else if (value == Constants.PlaylistFilteringMode.EXCLUDE_ALL)
                    this.playlistFilteringModeField = this.STR_EXCLUDE_ALL_PLAYLISTS;
                else
                    this.playlistFilteringModeField = this.STR_INCLUDE_ALL_PLAYLISTS;

                this.Saved = false;
            }
        }
 

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ChoosePlaylistsUponProcessing
        {
            get
            {
                return this.choosePlaylistsUponProcessingField;
            }
            set
            {
                this.choosePlaylistsUponProcessingField = value;
                this.Saved = false;
            }
        }

        public void setSelectedPlaylists(System.Collections.ArrayList playlists)
        {
            SelectedPlaylistsCollection selList = new SelectedPlaylistsCollection();
            SelectedPlaylistID[] ids = new SelectedPlaylistID[playlists.Count];
            int count = 0;
            foreach(string playlist in playlists)
            {
                SelectedPlaylistID id = new SelectedPlaylistID();
                id.Value = playlist;
                ids[count] = id;
                count++;
            }
            selList.Items = ids;
            this.SelectedPlaylists = selList;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SelectedPlaylists", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SelectedPlaylistsCollection SelectedPlaylists
        {
            get
            {
                if (this.selectedPlaylistsField == null)
                    this.selectedPlaylistsField = new SelectedPlaylistsCollection();

                return this.selectedPlaylistsField;
            }
            set
            {
                this.selectedPlaylistsField = value;
                this.Saved = false;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ClearTrackPlaycounts
        {
            get
            {
                return this.clearTrackPlaycountsField;
            }
            set
            {
                this.clearTrackPlaycountsField = value;
                this.Saved = false;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ClearTrackLastPlayedDates
        {
            get
            {
                return this.clearTrackLastPlayedDatesField;
            }
            set
            {
                this.clearTrackLastPlayedDatesField = value;
                this.Saved = false;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ClearTrackSkipCounts
        {
            get
            {
                return this.clearTrackSkipCountsField;
            }
            set
            {
                this.clearTrackSkipCountsField = value;
                this.Saved = false;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ClearTrackSkipDates
        {
            get
            {
                return this.clearTrackSkipDatesField;
            }
            set
            {
                this.clearTrackSkipDatesField = value;
                this.Saved = false;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ClearTrackRatings
        {
            get
            {
                return this.clearTrackRatingsField;
            }
            set
            {
                this.clearTrackRatingsField = value;
                this.Saved = false;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ClearAlbumRatings
        {
            get
            {
                return this.clearAlbumRatingsField;
            }
            set
            {
                this.clearAlbumRatingsField = value;
                this.Saved = false;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool AutoStartWelratraIndexer
        {
            get
            {
                return this.autoStartWelratraIndexerField;
            }
            set
            {
                this.autoStartWelratraIndexerField = value;
                this.Saved = false;
            }
        }

        protected virtual void OnSavedStatusChanged()
        {
            if (this.savedStatusChanged != null)
            {
                this.savedStatusChanged(this);
            }
        }
    }
}
