/*
 * Wraps one playlist dict node from an iTunes plist-style XML library and pulls its fields out of
 * alternating key and value elements. For each key, the constructor records its text value, its
 * key node and its value node in three tables. A few keys also fill the inherited summary fields
 * and the playlist ID fields. The stored node references point into the live document, so setName
 * edits that document in place rather than a copy.
 */
using System;
using System.Collections;
using System.Xml;

namespace iTunesLibraryManager
{
    class iTunesPlaylist : iTunesPlaylistSummary
    {
        private XmlNode dictNode;
        private XmlNode nameKeyNode;
        private XmlNode nameValueNode;
        private XmlNode tracksArrayNode;
        private string playlistID;
        private string playlistPersistentID;
        private string playlistParentPersistentID;

        private Hashtable parameters;
        private Hashtable keyNodes;
        private Hashtable valueNodes;

        public iTunesPlaylist(XmlNode dictNode)
        {
            parameters = new Hashtable();
            keyNodes = new Hashtable();
            valueNodes = new Hashtable();

            string currKey = null;
            XmlNode currKeyNode = null;

            string currValue = null;
            XmlNode currValueNode = null;

            this.dictNode = dictNode;
            // A pair starts only at an element named "key"; other children are skipped until one
            // appears. The child right after a key is taken as its value, whatever its element
            // name.
            foreach (XmlNode child in dictNode.ChildNodes)
            {
                if (currKey == null)
                {
                    if (child.Name == "key")
                    {
                        currKeyNode = child;
                        currKey = child.InnerText;
                    }
                }
                else
                {
                    currValueNode = child;
                    currValue = child.InnerText;
                    // This fills the inherited name field, so getName returns the name the dict
                    // held when the object was built.
                    if (currKey.Equals("Name"))
                    {
                        nameKeyNode = currKeyNode;
                        nameValueNode = currValueNode;
                        name = currValue;
                    }
                    if (currKey.Equals("Playlist Persistent ID"))
                    {
                        playlistPersistentID = currValue;
                    }
                    if (currKey.Equals("Parent Persistent ID"))
                    {
                        playlistParentPersistentID = currValue;
                    }
                    if (currKey.Equals("Playlist ID"))
                    {
                        playlistID = currValue;
                    }
                    else if (currKey.Equals("Playlist Items") &&
                        child.Name.Equals("array"))
                    {
                        tracksArrayNode = child;
                    }
                    // A key that appears twice keeps only its last value and nodes. For nested
                    // values such as dict or array, the stored text is InnerText, which joins all
                    // the descendant text.
                    setParameter(currKey, currValue);
                    setKeyNode(currKey, currKeyNode);
                    setValueNode(currKey, currValueNode);
                    currKey = null;
                }
            }
            // Smart and genius status depend only on whether those keys exist, not on their
            // values.
            smartPlayList = getSmartCriteriaKeyNode() != null;
            geniusPlayList = getGeniusTrackIDKeyNode() != null;

            if (tracksArrayNode != null)
            {
                // With no Playlist Items array, trackCount keeps its default of 0.
                trackCount = tracksArrayNode.ChildNodes.Count;
            }
        }

        /// <summary>
        /// This hides the base method and returns the same field, so both give the same answer.
        /// </summary>
        public bool isSmartPlaylist()
        {
            return smartPlayList;
        }

        public string getPlaylistPersistentID()
        {
            return playlistPersistentID;
        }

        public string getPlaylistParentPersistentID()
        {
            return playlistParentPersistentID;
        }

        public string getPlaylistID()
        {
            return playlistID;
        }

        private XmlNode getSmartCriteriaKeyNode()
        {
            return getKeyNode("Smart Criteria");
        }

        private XmlNode getGeniusTrackIDKeyNode()
        {
            return getKeyNode("Genius Track ID");
        }

        public XmlNode getDictNode()
        {
            return dictNode;
        }

        /// <summary>
        /// Changes only the XML value node. The inherited name field and the stored parameter keep
        /// the old text. If the dict had no Name key, nothing changes.
        /// </summary>
        public void setName(string name)
        {
            if (nameValueNode != null)
            {
                nameValueNode.InnerText = name;
            }
        }

        public void setParameter(string strKey, string strValue)
        {
            if (parameters.ContainsKey(strKey))
            {
                parameters[strKey] = strValue;
            }
            else
            {
                parameters.Add(strKey, strValue);
            }
        }

        public string getParameter(string strKey)
        {
            if (parameters.ContainsKey(strKey))
            {
                return (String)parameters[strKey];
            }
            else
            {
                return null;
            }
        }

        public void setKeyNode(string strKey, XmlNode keyNode)
        {
            if (keyNodes.ContainsKey(strKey))
            {
                keyNodes[strKey] = keyNode;
            }
            else
            {
                keyNodes.Add(strKey, keyNode);
            }
        }

        /// <summary>
        /// Returns null when the key was absent from the dict, which is how the smart and genius
        /// checks work.
        /// </summary>
        public XmlNode getKeyNode(string strKey)
        {
            if (keyNodes.ContainsKey(strKey))
            {
                return (XmlNode)keyNodes[strKey];
            }
            else
            {
                return null;
            }
        }

        public void setValueNode(string strKey, XmlNode valueNode)
        {
            if (valueNodes.ContainsKey(strKey))
            {
                valueNodes[strKey] = valueNode;
            }
            else
            {
                valueNodes.Add(strKey, valueNode);
            }
        }

        public XmlNode getValueNode(string strKey)
        {
            if (valueNodes.ContainsKey(strKey))
            {
                return (XmlNode)valueNodes[strKey];
            }
            else
            {
                return null;
            }
        }
    }
}
