using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Xml.Schema;

namespace iTunesLibraryManager
{
	[XmlRootAttribute(Namespace="", IsNullable=false)] 
	[Serializable()]
	[DesignerCategoryAttribute("code")]
	[XmlType(AnonymousType=true)]
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]

	public class SelectedPlaylistsCollection 
	{
		private SelectedPlaylistID[] itemsField;

		[XmlIgnore()]
		private ArrayList selectedPlaylists;
		
		[XmlIgnore()]
		private Hashtable selectedPlaylistsHashtable;

		public SelectedPlaylistsCollection()
		{
			// create the list of playlists which are active
			this.selectedPlaylists = new ArrayList();
			this.selectedPlaylistsHashtable = new Hashtable();
		}

		public void addPlaylist(string id)
		{
			if(id != null)
			{
				this.selectedPlaylists.Add(id);
				if(!this.selectedPlaylistsHashtable.ContainsKey(id))
				{
					this.selectedPlaylistsHashtable.Add(id, true);		
				}
			}
		}
		
		public bool contains(string playlistID)
		{
			return this.selectedPlaylistsHashtable.ContainsKey(playlistID);
		}

		public override string ToString()
		{
			string playlistIdListString = "";
			foreach(string playlistID in this.selectedPlaylists)
			{	
				if(playlistIdListString.Length == 0)
				{
					playlistIdListString = playlistID == null ? "" : playlistID;
				}	
				else
				{
					playlistIdListString = playlistIdListString + ", " + playlistID;
				}
			}

			return playlistIdListString;
		}

		public void prepareForSave()
		{
			if (this.selectedPlaylists == null)
			{
				this.selectedPlaylists = new ArrayList ();
			}

			SelectedPlaylistID [] items = this.toArray (this.selectedPlaylists);
			this.itemsField = items;
		}

		private SelectedPlaylistID [] toArray (ArrayList al)
		{
			SelectedPlaylistID [] items = new SelectedPlaylistID [al.Count];
			int index = 0;

			foreach (string id in al)
			{
				SelectedPlaylistID item = new SelectedPlaylistID ();
				item.Value = id;
				items [index] = item;
				index++;
			}

			return items;
		}

		private void fromArray (SelectedPlaylistID [] items)
		{
			this.selectedPlaylists = new ArrayList ();
			this.selectedPlaylistsHashtable = new Hashtable();

			if (items != null)
			{
				for (int i = 0; i < items.Length; i++)
				{
					string playlistID = items[i].Value;
					if(playlistID != null)
					{
						this.selectedPlaylists.Add(playlistID);
						if(!this.selectedPlaylistsHashtable.ContainsKey(playlistID))
						{
							this.selectedPlaylistsHashtable.Add(playlistID, true);		
						}
					}
				}
			}
		}
		
		[XmlElement("id", Form=XmlSchemaForm.Unqualified, IsNullable=true)]
		public SelectedPlaylistID [] Items
		{
			get 
			{
				return this.itemsField;
			}
			set 
			{
				this.itemsField = value;
				this.fromArray (this.itemsField);
			}
		}
	}

	[Serializable()]
	[DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(AnonymousType=true)]
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[DebuggerStepThroughAttribute()]
	public class SelectedPlaylistID  
	{
		private string valueField;

		[XmlText()]
		public string Value 
		{
			get 
			{
				return this.valueField;
			}
			set 
			{
				this.valueField = value;
			}
		}
	}
}
