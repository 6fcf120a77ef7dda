namespace iTunesLibraryManager {
    using System;
    using System.Xml.Serialization;
    using System.Collections;
    using System.Windows.Forms;
    

    /// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class LibraryTransformConfigurations {
		
		private ArrayList editableConfigurations;
		
		private LibraryTransformConfiguration[] persistedConfigurationsField;

		private TabControl tabControlField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("LibraryTransformConfiguration", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public LibraryTransformConfiguration[] persistedConfigurations {
			get {
				return this.persistedConfigurationsField;
			}
			set {
				this.persistedConfigurationsField = value;
			}
		}

		public ArrayList getEditableConfigurations() {
            // execute this only on the first invocation of getEditableConfigurations
            if (editableConfigurations == null) {
                editableConfigurations = new ArrayList();
                if (this.persistedConfigurationsField != null) {
                    LibraryTransformConfiguration clone;
                    foreach (LibraryTransformConfiguration ltc in this.persistedConfigurationsField) {
                        clone = (LibraryTransformConfiguration) ltc.Clone();
                        clone.Saved = true;
                        // store reference to the persisted configuration
                        clone.persistedCopy = ltc;
                        editableConfigurations.Add(clone);
                    }
                }
            }
            return editableConfigurations;
        }

        /// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public TabControl tabControl {
			get {
				return this.tabControlField;
			}
			set {
				this.tabControlField = value;
			}
        }

        public int getMaximumNewConfigurationNumber() {
            int newConfigurationNum = -1;
            // The editable configurations include new ones not saved yet.
            if (this.editableConfigurations != null) {
                int pos, start, end;
                string restOfName;
                int num;
                foreach (LibraryTransformConfiguration ltc in this.editableConfigurations) {
                    pos = ltc.Description.IndexOf(Constants.NEW_LIBRARY_TRANSFORM_CONFIGURATION_DESCRIPTION);
                    if (pos == 0) {
                        start = Constants.NEW_LIBRARY_TRANSFORM_CONFIGURATION_DESCRIPTION.Length;
                        end = ltc.Description.Length;
                        if ((end - start) >= 1) {
                            restOfName = ltc.Description.Substring(start, end - start);
                            restOfName = restOfName.Trim();
                            if(Int32.TryParse(restOfName, out num) && num > newConfigurationNum) {
                                newConfigurationNum = num;
                            }
                        }
                    }
                }
            }
            return newConfigurationNum;
        }

        public LibraryTransformConfiguration createNew() {
            int maxNewConfigNum = getMaximumNewConfigurationNumber();
            int newNum = 1;
            if (maxNewConfigNum >= 1) {
                newNum = maxNewConfigNum + 1;
            }
            LibraryTransformConfiguration newConfig = new LibraryTransformConfiguration();
            newConfig.Description = Constants.NEW_LIBRARY_TRANSFORM_CONFIGURATION_DESCRIPTION + " " + newNum;
            newConfig.New = true;
            newConfig.Saved = false;
            editableConfigurations.Add(newConfig);
            return newConfig;
        }

        public void delete(LibraryTransformConfiguration config) {
            this.editableConfigurations.Remove(config);
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public TabControl TabControl {
			get {
				return this.tabControl;
			}
			set {
				this.tabControl = value;
			}
		}
	}
}
