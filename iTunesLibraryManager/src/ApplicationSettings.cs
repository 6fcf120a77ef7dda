using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

namespace iTunesLibraryManager
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class ApplicationSettings
    {
        private static ApplicationSettings instance = null;
        private static XmlSerializer xSerializer;

        private string minimizeToSystemTrayField;
        private string minimizeToSystemTrayOnStartupField;
        private string minimizeToSystemTrayOnCloseField;
        private string listenForClosureOfITunesField;
        private string surpressAllSystemTrayNotificationMessagesField;
        private bool welratraEnabledField;
        private int iTunesListeningIntervalWhenRunningField = 1;
        private int iTunesListeningIntervalWhenNotRunningField = 10;
        private int mainFormWidthField = Constants.MAIN_FORM_DEFAULT_WIDTH;
        private int mainFormHeightField = Constants.MAIN_FORM_DEFAULT_HEIGHT;
        private int mainFormTopField = -1;
        private int mainFormLeftField = -1;

        public static ApplicationSettings getInstance()
        {
            if (instance == null)
            {
                StreamReader reader = new StreamReader("AppSettings.xml");
                try
                {
                    xSerializer = new XmlSerializer(typeof(ApplicationSettings));
                    instance = (ApplicationSettings)xSerializer.Deserialize(reader);
                }
                finally
                {
                    reader.Close();
                }
            }

            return instance;
        }

        public bool save()
        {
            Encoding encoder = Encoding.UTF8;
            XmlTextWriter w = new XmlTextWriter("AppSettings.xml", encoder);
            w.Formatting = Formatting.Indented;
            xSerializer.Serialize(w, this);
            w.Close();
            return true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool MinimizeToSystemTray
        {
            get
            {
                return XMLUtil.stringToBool(this.minimizeToSystemTrayField);
            }
            set
            {
                this.minimizeToSystemTrayField = value.ToString();
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool MinimizeToSystemTrayOnStartup
        {
            get
            {
                return XMLUtil.stringToBool(this.minimizeToSystemTrayOnStartupField);
            }
            set
            {
                this.minimizeToSystemTrayOnStartupField = value.ToString();
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool MinimizeToSystemTrayOnClose
        {
            get
            {
                return XMLUtil.stringToBool(this.minimizeToSystemTrayOnCloseField);
            }
            set
            {
                this.minimizeToSystemTrayOnCloseField = value.ToString();
            }
        }
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ListenForClosureOfITunes
        {
            get
            {
                return XMLUtil.stringToBool(this.listenForClosureOfITunesField);
            }
            set
            {
                this.listenForClosureOfITunesField = value.ToString();
            }
        }

        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ITunesListeningIntervalWhenRunning
        {
            get
            {
                return iTunesListeningIntervalWhenRunningField;
            }
            set
            {
                this.iTunesListeningIntervalWhenRunningField = value;
            }
        }

        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int ITunesListeningIntervalWhenNotRunning
        {
            get
            {
                return iTunesListeningIntervalWhenNotRunningField;
            }
            set
            {
                this.iTunesListeningIntervalWhenNotRunningField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool SurpressAllSystemTrayNotificationMessages
        {
            get
            {
                return XMLUtil.stringToBool(this.surpressAllSystemTrayNotificationMessagesField);
            }
            set
            {
                this.surpressAllSystemTrayNotificationMessagesField = value.ToString();
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool WelratraEnabled
        {
            get
            {
                return this.welratraEnabledField;
            }
            set
            {
                this.welratraEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int MainFormWidth
        {
            get
            {
                return this.mainFormWidthField;
            }
            set
            {
                this.mainFormWidthField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int MainFormHeight
        {
            get
            {
                return this.mainFormHeightField;
            }
            set
            {
                this.mainFormHeightField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int MainFormTop
        {
            get
            {
                return this.mainFormTopField;
            }
            set
            {
                this.mainFormTopField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int MainFormLeft
        {
            get
            {
                return this.mainFormLeftField;
            }
            set
            {
                this.mainFormLeftField = value;
            }
        }

        public override string ToString()
        {
            String s = "";
            if (minimizeToSystemTrayField != null)
            {
                s = minimizeToSystemTrayField;
            }
            return s;
        }
    }
}
