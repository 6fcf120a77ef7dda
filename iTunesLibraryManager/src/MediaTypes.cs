using System;
using System.Xml.Serialization;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

namespace iTunesLibraryManager
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class MediaTypes
    {
        private MediaType[] mediaTypeField;

        [XmlIgnore]
        private Hashtable audioKinds = null;

        [XmlIgnore]
        private Hashtable videoKinds = null;

        [XmlIgnore]
        private ArrayList audioTypes = null;
        
        [XmlIgnore]
        private ArrayList videoTypes = null;

        [System.Xml.Serialization.XmlElementAttribute("MediaType", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MediaType[] MediaType
        {
            get
            {
                return this.mediaTypeField;
            }
            set
            {
                this.mediaTypeField = value;
            }
        }

        public MediaType getMediaType(string id)
        {
            if (id == null) return null;
            if(id.Equals(Constants.ANY_AUDIO_FORMAT_ID.ToString())) return Constants.getAnyAudioFormatMediaType();
            if (id.Equals(Constants.ANY_VIDEO_FORMAT_ID.ToString())) return Constants.getAnyVideoFormatMediaType();
            foreach(MediaType mt in mediaTypeField)
            {
                if(mt.id.Equals(id))
                {
                    return mt;
                }
            }
            return null;

        }

        public ComboBox generateSourceCombo()
        {
            ComboBox combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.FormattingEnabled = true;

            combo.Items.AddRange(getSourceComboItems());
            combo.Size = new Size(152, 21);

            return combo;
        }

        public ComboBox generateDestinationCombo()
        {
            ComboBox combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.FormattingEnabled = true;

            combo.Items.AddRange(getDestinationComboItems());
            combo.Size = new Size(152, 21);

            return combo;
        }

        private object[] getSourceComboItems()
        {
            ArrayList a = new ArrayList();
            MediaType anyAudioFormatMt = Constants.getAnyAudioFormatMediaType();
            MediaType anyVideoFormatMt = Constants.getAnyVideoFormatMediaType();
            a.Add(anyAudioFormatMt);
            a.Add(anyVideoFormatMt);
            MediaType separator1 = new MediaType();
            separator1.id = Constants.MEDIA_TYPE_LINE.ToString();
            separator1.Description = "--------------------------------";
            a.Add(separator1);
            a.AddRange(getAudioTypes());
            MediaType separator2 = new MediaType();
            separator2.id = Constants.MEDIA_TYPE_LINE.ToString();
            separator2.Description = "--------------------------------";
            a.Add(separator2);
            a.AddRange(getVideoTypes());
            return a.ToArray();
        }

        private object[] getDestinationComboItems()
        {
            ArrayList a = new ArrayList();
            a.AddRange(getAudioTypes());
            MediaType separator = new MediaType();
            separator.id = Constants.MEDIA_TYPE_LINE.ToString();
            separator.Description = "--------------------------------";
            a.Add(separator);
            a.AddRange(getVideoTypes());
            return a.ToArray();
        }

        private void buildAudioKindsHashtable()
        {
            audioKinds = new Hashtable();
            ArrayList audioTypes = getAudioTypes();
            foreach(MediaType mt in audioTypes)
            {
                if (!audioKinds.ContainsKey(mt.Description.ToLower()))
                {
                    audioKinds.Add(mt.Description.ToLower(), true);
                }
            }
        }
        
        private void buildVideoKindsHashtable()
        {
            videoKinds = new Hashtable();
            ArrayList videoTypes = getVideoTypes();
            foreach (MediaType mt in videoTypes)
            {
                if (!videoKinds.ContainsKey(mt.Description.ToLower()))
                {
                    videoKinds.Add(mt.Description.ToLower(), true);
                }
            }
        }

        public bool kindIsAudio(string kind)
        {
            if (audioKinds == null)
            {
                buildAudioKindsHashtable();
            }
            string kindLower = kind.ToLower();
            return audioKinds.ContainsKey(kindLower);
        }

        public bool kindIsVideo(string kind)
        {
            if (videoKinds == null)
            {
                buildVideoKindsHashtable();
            }
            string kindLower = kind.ToLower();
            return videoKinds.ContainsKey(kindLower);
        }

        private ArrayList getAudioTypes()
        {
            if (audioTypes == null)
            {
                audioTypes = new ArrayList();
                foreach (MediaType mt in mediaTypeField)
                {
                    if (mt.Category.Equals("Audio"))
                    {
                        audioTypes.Add(mt);
                    }
                }
            }
            return audioTypes;
        }
        
        private ArrayList getVideoTypes()
        {
            if (videoTypes == null)
            {
                videoTypes = new ArrayList();
                foreach (MediaType mt in mediaTypeField)
                {
                    if (mt.Category.Equals("Video"))
                    {
                        videoTypes.Add(mt);
                    }
                }
            }
            return videoTypes;
        }
    }
}
