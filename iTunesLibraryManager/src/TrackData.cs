/*
 * Wraps one track's dict element from the library XML and indexes each of its key elements by
 * name. The index maps three things: the key node, the node that follows it as the value, and that
 * value's text. The getters read the value nodes directly. setLocation writes a file URL into the
 * existing Location node, and decodeTrackLocation turns such a URL back into a Windows path.
 * removeAttribute deletes both nodes from the XML and from the node maps. The parameters table
 * keeps the text captured at load time, so ToString shows the original values even after a change.
 */
using System;
using System.Text;
using System.Collections;
using System.Xml;
using System.Web;

namespace iTunesLibraryManager
{
	/// <summary>
	/// Track encapsulates the XML data for an iTunes Track in the iTunes Library XML file.
	/// </summary>
	class TrackData
	{
		private XmlNode dictNode;
		private Hashtable parameters;
		private Hashtable keyNodes;
		private Hashtable valueNodes;

		/// <summary>
		/// Children are read in pairs: nodes before a "key" are skipped, and whatever node follows
		/// a key becomes its value. A repeated key name replaces the earlier entry in all three
		/// tables.
		/// </summary>
		public TrackData(XmlNode dictNode) 
		{
			parameters = new Hashtable();
			keyNodes = new Hashtable();
			valueNodes = new Hashtable();

			string paramKey = null;
			string paramValue = null;
			XmlNode currentKeyNode = null;
			XmlNode currentValueNode = null;
			this.dictNode = dictNode;

			foreach(XmlNode node in dictNode.ChildNodes)
			{
				if(paramKey == null)
				{
					if(node.Name == "key")
					{
						currentKeyNode = node;
						paramKey = node.InnerText;
					}
				}
				else
				{
					currentValueNode = node;
					paramValue = node.InnerText;
					setParameter(paramKey, paramValue);
					setKeyNode(paramKey, currentKeyNode);
					setValueNode(paramKey, currentValueNode);
					paramKey = null;
				}
			}
        
		}

		/// <summary>
		/// Builds empty tables and leaves dictNode unset until setDictNode is called;
		/// removeAttribute needs that node.
		/// </summary>
		public TrackData()
		{
			parameters = new Hashtable();
			keyNodes = new Hashtable();
			valueNodes = new Hashtable();
		}
		
		/// <summary>
		/// Reads the live value node, so it reflects setLocation, while getParameter("Location")
		/// keeps the text from construction.
		/// </summary>
		public string getLocationEncoded()
		{
			XmlNode locationValueNode = this.getValueNode(ITunesAttribute.Location.name);
			if(locationValueNode != null)
			{
				return locationValueNode.InnerText;
			}
			return null;
		}

		public string getGrouping()
		{
			XmlNode groupingValueNode = this.getValueNode(ITunesAttribute.Grouping.name);
			if(groupingValueNode != null)
			{
				return groupingValueNode.InnerText;
			}
			return null;
		}

		public string getKind()
		{
			XmlNode kindValueNode = this.getValueNode(ITunesAttribute.Kind.name);
			if(kindValueNode != null)
			{
				return kindValueNode.InnerText;
			}
			return null;
		}

		public string getArtist()
		{
			XmlNode artistValueNode = this.getValueNode(ITunesAttribute.Artist.name);
			if(artistValueNode != null)
			{
				return artistValueNode.InnerText;
			}
			return null;
		}
		
		public string getAlbumArtist()
		{
			XmlNode albumArtistValueNode = this.getValueNode(ITunesAttribute.AlbumArtist.name);
			if(albumArtistValueNode != null)
			{
				return albumArtistValueNode.InnerText;
			}
			return null;
		}
		
		public string getAlbum()
		{
			XmlNode albumValueNode = this.getValueNode(ITunesAttribute.Album.name);
			if(albumValueNode != null)
			{
				return albumValueNode.InnerText;
			}
			return null;
		}
		
		public string getLocationDecoded()
		{
			string locationFromITunes = this.getLocationEncoded();
		
			if(locationFromITunes != null)
			{
				return this.decodeTrackLocation(locationFromITunes);
			}
			return null;
		}
		
		public void setLocation(string path)
		{
			XmlNode locationValueNode = this.getValueNode(ITunesAttribute.Location.name);

			// replace backslashes with forward slashes
			path = path.Replace("\\", "/");
			
			string urlPrefix = null;
			// files with UNC paths have two leading slashes when URL encoded 
			if(path.StartsWith("//"))
			{
				// The path already starts with two slashes, so no extra slash is added and the URL
				// keeps exactly two before the server name.
				urlPrefix = @"file://localhost";
			}
			else
			{
				urlPrefix = @"file://localhost/";
			}

			string urlEncodedLocationValue = urlPrefix + HttpUtility.UrlPathEncode(path);

            // # is not encoded by UrlPathEncode, so replace with proper %23
			urlEncodedLocationValue = urlEncodedLocationValue.Replace("#", "%23");

			locationValueNode.InnerText = urlEncodedLocationValue;
		}
		
		public void setDictNode(XmlNode dictNode)
		{
			this.dictNode = dictNode;
		}

		public XmlNode getDictNode()
		{
			return this.dictNode;
		}

		public void setParameter(string strKey, string strValue)
		{
			if(parameters.ContainsKey(strKey))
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
			if(parameters.ContainsKey(strKey))
			{
				return (string)parameters[strKey];
			}
			return null;
		}

		public void setKeyNode(string strKey, XmlNode keyNode)
		{
			if(keyNodes.ContainsKey(strKey))
			{
				keyNodes[strKey] = keyNode;
			}
			else
			{
				keyNodes.Add(strKey, keyNode);
			}
		}

		public XmlNode getKeyNode(string strKey)
		{
			if(keyNodes.ContainsKey(strKey))
			{
				return (XmlNode)keyNodes[strKey];
			}
			return null;
		}

		public void setValueNode(string strKey, XmlNode valueNode)
		{
			if(valueNodes.ContainsKey(strKey))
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
			if(valueNodes.ContainsKey(strKey))
			{
				return (XmlNode)valueNodes[strKey];
			}
			return null;
		}

		/// <summary>
		/// Built from the parameters captured at load, not from the current XML nodes.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuffer = new StringBuilder();

			if(this.getParameter("Location") != null)
			{
				stringBuffer.Append(this.getParameter("Location") + Environment.NewLine);
				stringBuffer.Append("--------------------------------------------------------------------------------------");
				stringBuffer.Append(Environment.NewLine);
				if(this.getParameter("Play Count") != null)
				{
					stringBuffer.Append("Play Count: " + this.getParameter("Play Count") + Environment.NewLine);
				}
				stringBuffer.Append(Environment.NewLine);
			}
			else
			{
				stringBuffer.Append("No Location Data");
				stringBuffer.Append(Environment.NewLine);
			}
			return stringBuffer.ToString();
		}

		/// <summary>
		/// decodes the iTunes Library XML file Location value
		/// 
		/// Location in the iTunes Library XML file is not compliant with URL encoding
		/// plus chars (+) in the path are NOT converted to %2b, but rather the plus char persists in the file
		/// in turn, this method has to do some hackery to convert the path to properly decoded URL
		/// 
		/// single forward slashes are converted to backslashes at the end
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		private string decodeTrackLocation(string path)
		{
			// convert plus chars to URL encoded versions first
			string convertedPath = path.Replace("+", "%2b");			
			
			convertedPath = HttpUtility.UrlDecode(convertedPath);
			string prefix = "file://localhost";
			if(convertedPath.StartsWith(prefix))
			{
				convertedPath = convertedPath.Substring(prefix.Length);
			}	
			// A single leading slash precedes a drive letter and is dropped; a UNC double slash is
			// kept.
			if(convertedPath.StartsWith("/") && !convertedPath.StartsWith("//"))
			{
				convertedPath = convertedPath.Substring(1);
			}

			convertedPath = FileUtil.replaceSingleForwardSlashesWithBackSlashes(convertedPath);
			return convertedPath;
		}

		/// <summary>
		/// XmlNode.RemoveChild throws if the node is no longer a child of dictNode. The parameters
		/// entry is left in place, so getParameter still returns the old value.
		/// </summary>
		public void removeAttribute(ITunesAttribute attribute)
		{
			XmlNode keyNode = this.getKeyNode(attribute.name);
			XmlNode valueNode = this.getValueNode(attribute.name);
			if(keyNode != null)
			{
				this.dictNode.RemoveChild(keyNode);
				this.keyNodes.Remove(attribute.name);
			}

			if(valueNode != null)
			{
				this.dictNode.RemoveChild(valueNode);
				this.valueNodes.Remove(attribute.name);
			}
		}
	}
}
