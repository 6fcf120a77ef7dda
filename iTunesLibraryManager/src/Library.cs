/*
 * Loads an iTunes library plist into an XmlDocument, walks it on a worker thread, and either reads
 * data out of it or rewrites it in place so that save can write it out. Each public operation sets
 * trackProcessingMode and playlistProcessingMode and then calls process. process descends from the
 * plist element to the top-level dict, then to the Tracks dict and the Playlists array, and each
 * track dict and the playlist array are dispatched on those modes. Results land in shared fields
 * such as statistics, path tables, the playlist tree and the track mapping data, and are handed to
 * the owning form through Invoke. load must run before process or save, and a stop request is
 * polled between nodes only when setThreadVariables supplied both events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;

namespace iTunesLibraryManager
{
	public class Library
	{
		/// <summary>
		/// Options for a transform run, assigned before process so that the per-track handler and
		/// playlist filtering can read it.
		/// </summary>
		private LibraryTransformConfiguration config;
		/// <summary>
		/// Persistent IDs of the playlists that are kept when the filtering mode is
		/// CHOOSE_PLAYLISTS.
		/// </summary>
		private SelectedPlaylistsCollection selectedPlaylists;
		private String strFileName;

		/// <summary>
		/// Null until load runs, so process and save both need a prior load call.
		/// </summary>
		private XmlDocument document;

		private LibraryStatistics stats;

		/// <summary>
		/// Set by the most recent Tracks or Playlists key in the top-level dict, and read when the
		/// sibling dict or array that follows the key arrives.
		/// </summary>
		private LibrarySection section = LibrarySection.NONE;
		private TrackProcessingMode trackProcessingMode = TrackProcessingMode.NONE;
		private PlaylistProcessingMode playlistProcessingMode = PlaylistProcessingMode.NONE;
		private MediaType newLibraryMediaType;

		/// <summary>
		/// Progress counters for the track pass, reset each time processTracksDict starts.
		/// </summary>
		private int intCurrentTrackNumber;
		private int intTracksToProcess;

		/// <summary>
		/// Album names the user chose to rename as a whole in the match dialog; the table is
		/// recreated for each transform run, so the choice lasts only for that run.
		/// </summary>
		private Hashtable albumsToAutoRename;

		/// <summary>
		/// Mappings read from an earlier run's file and consulted before any rule is tried;
		/// tmdToSave collects this run's mappings and unmapped tracks and is written only after a
		/// run that was not stopped.
		/// </summary>
		private TrackMappingData tmdLoaded;
		private TrackMappingData tmdToSave;

		/// <summary>
		/// Polled with a zero timeout between nodes; when it is signalled, the loop that saw it
		/// sets m_EventThreadStopped and blnProcessingStopped and returns.
		/// </summary>
		private ManualResetEvent m_EventStopThread;
		private ManualResetEvent m_EventThreadStopped;
		/// <summary>
		/// Nothing in this class clears this after the constructor, so after a stop, a later
		/// process call on the same instance returns at its first check.
		/// </summary>
		private bool blnProcessingStopped;

		// Multi-threaded so these delegates can be called to update GUI
		private Form form;

		/// <summary>
		/// Built by the playlist-tree pass; the Tag of each node holds the playlist's persistent
		/// ID.
		/// </summary>
		private TreeNode rootPlaylistsNode;

		public Library(String strFileName)
		{
			this.strFileName = strFileName;
			blnProcessingStopped = false;
		}

		/// <summary>
		/// Both events must be non-null for stop requests to be polled at all, and a null form
		/// turns off every progress update and result callback.
		/// </summary>
		public void setThreadVariables(ManualResetEvent eventStopThread, ManualResetEvent eventThreadStopped, Form form)
		{
			m_EventStopThread = eventStopThread;
			m_EventThreadStopped = eventThreadStopped;
			this.form = form;
		}

		public void load(String statusMessage)
		{
			if (statusMessage != null)
			{
				this.updateProgressMessage(statusMessage);
			}

			// With XmlResolver set to null, the external DTD named by the DOCTYPE is not fetched
			// while the file loads.
			document = new XmlDocument();
			document.XmlResolver = null;
			document.Load(strFileName);
		}

		public Boolean processingStopped()
		{
			return blnProcessingStopped;
		}

		/// <summary>
		/// Control.Invoke runs the form's delegate on its UI thread and blocks until it returns.
		/// Unlike the message and result callbacks, an exception from Invoke here is not caught and
		/// reaches the caller.
		/// </summary>
		private void updateProgressBar(int i)
		{
			if (form != null)
			{
				if (form is iTunesLibraryManager)
				{
					iTunesLibraryManager iLM = (iTunesLibraryManager)form;
										
					iLM.Invoke(iLM.m_DelegateUpdateProgressBar, new object[] { i });
				}
				else if (form is LibraryAnalyser)
				{
					LibraryAnalyser LA = (LibraryAnalyser)form;
					LA.Invoke(LA.m_DelegateUpdateProgressBar, new object[] { i });
				}
			}
		}

		/// <summary>
		/// Any exception from Invoke is swallowed, so the worker carries on without the message.
		/// </summary>
		private void updateProgressMessage(String msg)
		{
			if (form != null)
			{
				if (form is iTunesLibraryManager)
				{
					iTunesLibraryManager iLM = (iTunesLibraryManager)form;
					try
					{
						iLM.Invoke(iLM.m_DelegateUpdateProgressMessage, new object[] { msg });
					}
					catch (Exception e)
					{
					}
				}
				else if (form is LibraryAnalyser)
				{
					LibraryAnalyser LA = (LibraryAnalyser)form;
					try
					{
						LA.Invoke(LA.m_DelegateUpdateProgressMessage, new object[] { msg });
					}
					catch (Exception e)
					{
					}
				}
			}
		}

		/// <summary>
		/// Hands this library and the finished tree to the main form; a LibraryAnalyser form does
		/// not receive it.
		/// </summary>
		private void libraryLoadedAndPlaylistTreeRetrieved()
		{
			if (form != null && form is iTunesLibraryManager)
			{
				iTunesLibraryManager iLM = (iTunesLibraryManager)form;
				try
				{
					iLM.Invoke(iLM.m_DelegateLibraryLoadedAndPlaylistTreeRetrieved, new object[] { this, rootPlaylistsNode });
				}
				catch (Exception e)
				{
				}
			}
		}

		public void save(String strOutputFilename, String statusMessage)
		{
			save(strOutputFilename, true, statusMessage);
		}

		/// <summary>
		/// The writer is closed in the finally block even if WriteTo throws, and the success box
		/// appears only after a write that did not throw.
		/// </summary>
		public void save(String strOutputFilename, bool displaySuccesMsg, String statusMessage)
		{
			this.updateProgressMessage(statusMessage);

			Encoding NewEncoder = Encoding.UTF8;

			XmlTextWriter writer = new XmlTextWriter(strOutputFilename, NewEncoder);
			try
			{
				writer.Formatting = Formatting.Indented;
				document.WriteTo(writer);
			}
			finally
			{
				writer.Close();
			}

			if (displaySuccesMsg)
			{
				string msg = "The following library file has been saved:";
				msg += Environment.NewLine + Environment.NewLine;
				msg += strOutputFilename;

				MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Reads the other library's tracks into a table keyed by a normalised path, then rewrites
		/// play count, play dates and rating in this document from that table. Only the track mode
		/// is set here, so the playlist mode left by an earlier call also applies during this run.
		/// </summary>
		public void importUserDataFromOtherLibrary(Library lib)
		{
			trackProcessingMode = TrackProcessingMode.SET_USER_TRACK_DATA;

			userTrackDataInput = lib.getUserTrackData();

			process();
		}

		/// <summary>
		/// With an empty table every lookup misses, so each track is compared against a new
		/// TrackData, and the four reset attributes follow whatever that empty object reports.
		/// </summary>
		public void clearUserData()
		{
			trackProcessingMode = TrackProcessingMode.SET_USER_TRACK_DATA;

			userTrackDataInput = new Hashtable();

			process();
		}

		private Hashtable userTrackDataOutput;
		private Hashtable userTrackDataInput;

		/// <summary>
		/// Runs a full pass on this instance and overwrites its trackProcessingMode. The returned
		/// table maps each track's normalised path to its TrackData, and Hashtable.Add throws if
		/// two tracks reduce to the same key.
		/// </summary>
		private Hashtable getUserTrackData()
		{
			userTrackDataOutput = new Hashtable();

			trackProcessingMode = TrackProcessingMode.GET_USER_TRACK_DATA;

			process();

			return userTrackDataOutput;
		}

		public void changeMediaType(MediaType mt)
		{
			newLibraryMediaType = mt;

			trackProcessingMode = TrackProcessingMode.CHANGE_MEDIA_TYPE;

			process();
		}

		private Hashtable filesInLibrary;

		/// <summary>
		/// Playlist mode NONE makes the pass skip the Playlists array. The table of existing full
		/// paths is posted to a LibraryAnalyser form even when the run was stopped.
		/// </summary>
		public void getFilesWithinLibrary()
		{
			filesInLibrary = new Hashtable();

			updateProgressBar(0);
			updateProgressMessage("Retrieving tracks in library");

			trackProcessingMode = TrackProcessingMode.GET_TRACK_PATHS_AS_HASHTABLE;
			playlistProcessingMode = PlaylistProcessingMode.NONE;

			process();

			if (form != null && form is LibraryAnalyser)
			{
				LibraryAnalyser LA = (LibraryAnalyser)form;
				try
				{
					LA.Invoke(LA.m_DelegateFilesInLibraryRetrieved, new object[] { filesInLibrary });
				}
				catch (Exception e)
				{
				}
			}
		}

		/// <summary>
		/// Track mode NONE leaves the Tracks dict unvisited; the tree reaches the main form at the
		/// end of the pass through libraryLoadedAndPlaylistTreeRetrieved.
		/// </summary>
		public void getPlayListTree(LibraryTransformConfiguration config)
		{
			updateProgressBar(0);
			updateProgressMessage("Retrieving playlists");
			
			trackProcessingMode = TrackProcessingMode.NONE;
			playlistProcessingMode = PlaylistProcessingMode.GET_PLAYLIST_TREE;

			process();
		}

		/// <summary>
		/// Order matters: mapping data is loaded before process runs, and the mapping files are
		/// saved only after a run that was not stopped, so a cancelled run leaves them as they
		/// were.
		/// </summary>
		public void processLibraryTransformConfiguration(LibraryTransformConfiguration config)
		{
			selectedPlaylists = config.SelectedPlaylists;

			updateProgressBar(0);

			String strTrackMappingDataFile = null;
			String strTracksWithoutEquivalentDataFile = null;

			// Tracks are visited for clearing with or without a transformation.
			trackProcessingMode = TrackProcessingMode.PROCESS_LIBRARY_TRANSFORM_CONFIGURATION;

			if (config.Transformation != null)
			{
				// Setup the files to load and save Track Mappings from and to

				strTrackMappingDataFile = config.Transformation.TrackMappingDataFile;
				strTracksWithoutEquivalentDataFile = config.Transformation.NonMappedTracksDataFile;

				// A missing mapping file is not an error; tmdLoaded then stays empty and every
				// track goes through the rules.
				FileInfo file = new FileInfo(strTrackMappingDataFile);
				tmdLoaded = new TrackMappingData();

				if (file.Exists)
				{
					updateProgressMessage("Loading track mapping data");
					tmdLoaded.load(strTrackMappingDataFile);
				}

				tmdToSave = new TrackMappingData();
			}

			this.config = config;

			// Playlists are filtered in the same pass that rewrites the tracks.
			playlistProcessingMode = PlaylistProcessingMode.FILTER_PLAYLISTS;

			albumsToAutoRename = new Hashtable();

			process();

			if (blnProcessingStopped)
				return;

			if (config.Transformation != null)
			{
				updateProgressMessage("Saving track mapping data");
				tmdToSave.saveAs(strTrackMappingDataFile);
				tmdToSave.saveNoEquivalentsFoundFile(strTracksWithoutEquivalentDataFile);
			}

			updateProgressMessage("Processing completed");
		}

		public void getLibraryStatistics()
		{
			// A new LibraryStatistics is made on each call. The track pass fills it with found or
			// broken files and the playlist pass adds the playlist summaries.
			stats = new LibraryStatistics();

			trackProcessingMode = TrackProcessingMode.GET_STATISTICS;
			playlistProcessingMode = PlaylistProcessingMode.GET_STATISTICS;

			process();

			// Statistics of a stopped run are partial, so they are not reported.
			if (form != null && form is LibraryAnalyser && !blnProcessingStopped)
			{
				LibraryAnalyser LA = (LibraryAnalyser)form;
				try
				{
					LA.Invoke(LA.m_DelegateLibraryStatisticsRetreived, new object[] { stats });
				}
				catch (Exception e)
				{
				}
			}
		}

		/// <summary>
		/// The key and value are appended at the end of the dict, so an attribute that is replaced
		/// moves to the end; the value element's name is taken from attribute.type.
		/// </summary>
		private void addTrackParameter(XmlDocument document, XmlNode dictNodeToChange, ITunesAttribute attribute, string value)
		{			
			XmlElement keyElement = document.CreateElement(null, "key", null);
			keyElement.InnerText = attribute.name;
			dictNodeToChange.AppendChild(keyElement);

			XmlElement valueElement = document.CreateElement(null, attribute.type, null);
			valueElement.InnerText = value;
			dictNodeToChange.AppendChild(valueElement);
		}

		/// <summary>
		/// Only the first plist element is handed on, and the loop ends after it.
		/// </summary>
		private void process()
		{
			foreach (XmlNode node in document.ChildNodes)
			{
				if (blnProcessingStopped)
					return;
				
				// The DOCTYPE node is also named plist; the element holds the top-level dict.
				if (node.Name == "plist" && node.NodeType == XmlNodeType.Element)
				{
					processPlist(document, node);
					break;
				}
			}
		}

		/// <summary>
		/// The top-level dict is looked for among the children of the plist element passed in, and
		/// only the first dict found is processed.
		/// </summary>
		private void processPlist(XmlDocument document, XmlNode plNode)
		{
			// Lets loop through all the child nodes of the plist node
			foreach (XmlNode node in plNode.ChildNodes)
			{
				if (blnProcessingStopped)
					return;
				
				if (node.Name == "dict")
				{
					processDictL1(document, node);
					break;
				}
			}
		}

		/// <summary>
		/// Keys and values alternate in a plist dict, so a key sets section and the next sibling is
		/// handled according to it. A dict or array that arrives while section does not match is
		/// skipped.
		/// </summary>
		private void processDictL1(XmlDocument document, XmlNode dictNode)
		{
			// Lets loop through all the child nodes of the array node
			foreach (XmlNode node in dictNode.ChildNodes)
			{
				// A key element's first child is its text node, so its InnerText is the key name.
				if (node.Name.Equals("key"))
				{
					// They need some tracks
					if (node.FirstChild != null && node.FirstChild.InnerText != null && node.FirstChild.InnerText.Equals("Tracks"))
					{
						section = LibrarySection.TRACKS;
					}
					else if (node.FirstChild != null && node.FirstChild.InnerText != null && node.FirstChild.InnerText.Equals("Playlists"))
					{
						section = LibrarySection.PLAYLISTS;
					}
				}
				else if (node.Name.Equals("dict"))
				{
					if (section == LibrarySection.TRACKS)
					{
						processTracksDict(document, node);
					}
				}
				else if (node.Name.Equals("array"))
				{
					if (section == LibrarySection.PLAYLISTS)
					{
						processPlaylistsArray(document, node);
					}
				}
			}
		}

		/// <summary>
		/// Playlist mode decides the work. NONE, and filtering with INCLUDE_ALL, leave the array
		/// untouched. Filtering and statistics share the two-loop path below, and GET_PLAYLIST_TREE
		/// builds a TreeNode hierarchy.
		/// </summary>
		private void processPlaylistsArray(XmlDocument document, XmlNode arrayNode)
		{
			if (playlistProcessingMode == PlaylistProcessingMode.NONE)
				return;

			if (playlistProcessingMode == PlaylistProcessingMode.FILTER_PLAYLISTS)
			{
				if (config.PlaylistFilteringModeEnum == Constants.PlaylistFilteringMode.INCLUDE_ALL)
				{
					return;
				}
			}

			if (playlistProcessingMode == PlaylistProcessingMode.FILTER_PLAYLISTS
				|| playlistProcessingMode == PlaylistProcessingMode.GET_STATISTICS)
			{
				if (blnProcessingStopped)
					return;

				this.updateProgressMessage("Processing playlists");

				// Playlists are wrapped here and removed only in the second loop, so no child is
				// removed from arrayNode while its ChildNodes are being enumerated.
				ArrayList playlists = new ArrayList();

				// Loop through each playlist gathering together the summaries
				foreach ( XmlNode node in arrayNode.ChildNodes)
				{
					if (m_EventStopThread != null && m_EventThreadStopped != null)
					{
						if (m_EventStopThread.WaitOne(0,true))
						{
							m_EventThreadStopped.Set();
							blnProcessingStopped = true;
							return;
						}
					}

					if (node.Name == "dict")
					{
						iTunesPlaylist playlist = new iTunesPlaylist(node);
						playlists.Add(playlist);
					}
				}

				// With 40 playlists the messages run from Filtering playlist 1 of 40 to 40 of 40;
				// the stop event is not polled in this second loop.
				int intPlaylistNo = 0;
				int totalPlaylists = playlists.Count;

				foreach ( iTunesPlaylist playlist in playlists)
				{
					intPlaylistNo++;

					if (playlistProcessingMode == PlaylistProcessingMode.FILTER_PLAYLISTS)
					{
						this.updateProgressMessage("Filtering playlist " + intPlaylistNo.ToString() + " of " + totalPlaylists.ToString());

						if (config.PlaylistFilteringModeEnum == Constants.PlaylistFilteringMode.EXCLUDE_ALL)
						{
							// Can just remove it
							arrayNode.RemoveChild(playlist.getDictNode());
						}
						else if (config.PlaylistFilteringModeEnum == Constants.PlaylistFilteringMode.CHOOSE_PLAYLISTS)
						{
							// Need to check whether its mentioned in the list first!
							String thisPlaylistPersistentID = playlist.getPlaylistPersistentID();

							// Under CHOOSE_PLAYLISTS a playlist survives only if its persistent ID
							// is among the selected ones.
							if (!selectedPlaylists.contains(thisPlaylistPersistentID))
							{
								arrayNode.RemoveChild(playlist.getDictNode());
							}
						}
					}
					else if (playlistProcessingMode == PlaylistProcessingMode.GET_STATISTICS)
					{
						stats.addPlaylistSummary(playlist);
					}
				}
			}
			else if (playlistProcessingMode == PlaylistProcessingMode.GET_PLAYLIST_TREE)
			{
				if (blnProcessingStopped)
					return;

				// Parents are looked up among the playlists already seen, so a child listed before
				// its parent, or whose parent is absent, is placed at the root.
				rootPlaylistsNode = new TreeNode("Root Playlists Node");
				Hashtable playlistsHashTable = new Hashtable();

				// Lets loop through all the child nodes of the array node
				foreach ( XmlNode node in arrayNode.ChildNodes)
				{
					if (m_EventStopThread != null && m_EventThreadStopped != null)
					{
						if (m_EventStopThread.WaitOne(0,true))
						{
							m_EventThreadStopped.Set();
							blnProcessingStopped = true;
							return;
						}
					}

					if (node.Name == "dict")
					{
						iTunesPlaylist playlist = new iTunesPlaylist(node);

						TreeNode tn = new TreeNode(playlist.getName());
						String persistentID = playlist.getPlaylistPersistentID();
						String parentPersistentID = playlist.getPlaylistParentPersistentID();
						
						tn.Tag = playlist.getPlaylistPersistentID();

						if (playlist.isSmartPlaylist())
						{
							tn.ImageIndex = 2;
							tn.SelectedImageIndex = 2;
						}
						else if (playlist.isGeniusPlaylist())
						{
							tn.ImageIndex = 3;
							tn.SelectedImageIndex = 3;
						}
						else
						{
							tn.ImageIndex = 1;
							tn.SelectedImageIndex = 1;
						}

						// Hashtable.Add throws ArgumentException on a repeated persistent ID and
						// ArgumentNullException on a null one.
						playlistsHashTable.Add(persistentID, tn);

						if (parentPersistentID == null)
						{
							rootPlaylistsNode.Nodes.Add(tn);
						}
						else
						{
							Object o = playlistsHashTable[parentPersistentID];

							if (o != null)
							{
								TreeNode parentTn = (TreeNode)o;
								parentTn.Nodes.Add(tn);
								// A playlist that gains a child switches to image 0, replacing the
								// icon chosen for its own kind.
								parentTn.ImageIndex = 0;
								parentTn.SelectedImageIndex = 0;
							}
							else
							{
								rootPlaylistsNode.Nodes.Add(tn);
							}
						}

						// Writes one quoted line per playlist to the console: name, persistent ID
						// and playlist ID.
						Console.WriteLine("\"" + playlist.getName() + "\",\"" + playlist.getPlaylistPersistentID() + "\",\"" + playlist.getPlaylistID() + "\"");
					}
				}

				this.updateProgressMessage("Playlists retrieved");

				// The form is notified only after the whole array has been walked; a stopped run
				// returns earlier and never makes this call.
				this.libraryLoadedAndPlaylistTreeRetrieved();
			}
		}

		private void processPlayListDict(XmlDocument document, XmlNode dictNode)
		{
			// Lets loop through all the child nodes of the plist node
			foreach ( XmlNode node in dictNode.ChildNodes)
			{
				System.Windows.Forms.MessageBox.Show(node.Name);
			}
		}

		private void processTracksDict(XmlDocument document, XmlNode dictNode)
		{
			// Track mode NONE leaves the Tracks dict unvisited.
			if (trackProcessingMode == TrackProcessingMode.NONE)
				return;

			// Children alternate between a key and a track dict, so half the child count is the
			// track total. For example, 20 children give 10 tracks, and track 3 then reports 30 on
			// the progress bar.
			intCurrentTrackNumber = 0;

			// Each track and then the track definition dict
			intTracksToProcess = (int)(dictNode.ChildNodes.Count / 2.0);
			
			// Lets loop through all the child nodes of the plist node
			foreach ( XmlNode node in dictNode.ChildNodes)
			{
				if (m_EventStopThread != null && m_EventThreadStopped != null)
				{
					if (m_EventStopThread.WaitOne(0,true))
					{
						m_EventThreadStopped.Set();
						blnProcessingStopped = true;
						return;
					}
				}

				if (node.Name == "dict")
				{
					intCurrentTrackNumber++;

					this.updateProgressMessage("Processing track " + intCurrentTrackNumber.ToString() + " of " + intTracksToProcess.ToString());

					processTracksDictL2(document, node);

					int prog = (int)(((double)intCurrentTrackNumber / (double)intTracksToProcess) * 100.0);
					updateProgressBar(prog);
				}
			}
		}

		private void processTracksDictL2(XmlDocument document, XmlNode dictNode)
		{
			// A track without a location is skipped in every mode.
			TrackData thisDocTrackData = new TrackData(dictNode);

			String location = thisDocTrackData.getLocationDecoded();

			if (location == null)
				return;

			if (trackProcessingMode == TrackProcessingMode.GET_TRACK_PATHS_AS_HASHTABLE)
			{
				// Both kinds of failure are ignored: an invalid path that makes FileInfo throw,
				// and a second track with the same full path that makes Add throw.
				try
				{
					FileInfo fi = new FileInfo(thisDocTrackData.getLocationDecoded());
					if (fi.Exists)
					{
						filesInLibrary.Add(fi.FullName, true);
					}
				}
				catch (Exception e)
				{
				}
			}
			else if (trackProcessingMode == TrackProcessingMode.GET_USER_TRACK_DATA)
			{
				// The key is the path without its drive and with the title stripped from the
				// filename. The SET branch applies the same normalisation, so entries from the two
				// libraries meet on equal keys.
				String relativePath = FileUtil.removeDriveFromPath(location);
				String processedPath = stripTrackDescriptionFromPathIfTrackNumberPresent(relativePath);

				Console.WriteLine(processedPath);

				userTrackDataOutput.Add(processedPath, thisDocTrackData);
			}
			else if (trackProcessingMode == TrackProcessingMode.SET_USER_TRACK_DATA)
			{
				String relativePath = FileUtil.removeDriveFromPath(location);
				String processedPath = stripTrackDescriptionFromPathIfTrackNumberPresent(relativePath);

				Object o = userTrackDataInput[processedPath];

				TrackData td = null;

				if (o != null)
				{
					td = (TrackData)o;
				}
				else
				{
					td = new TrackData();
				}

				// Only these four attributes are copied; every other attribute of the track stays
				// as it is.
				ITunesAttribute[] attributesToReset = 
					{
						ITunesAttribute.PlayCount, 
						ITunesAttribute.PlayDate, 
						ITunesAttribute.PlayDateUTC,
						ITunesAttribute.Rating
					};

				foreach (ITunesAttribute attr in attributesToReset)
				{
					/* Not exactly efficient but deal with creating, updating and deleting, istead of just
					   updating */
					XmlNode valueNode = thisDocTrackData.getValueNode(attr.name);
					XmlNode keyNode = thisDocTrackData.getKeyNode(attr.name);

					// When the source has no value, the key/value pair is deleted. Otherwise any
					// existing pair is deleted and a new one is appended holding the source value.
					if (td.getParameter(attr.name) == null)
					{
						if (valueNode != null)
						{
							dictNode.RemoveChild(valueNode);
						}

						if (keyNode != null)
						{
							dictNode.RemoveChild(keyNode);
						}
					}
					else
					{
						if (keyNode == null)
						{
							// Add 2 nodes
							String newValue = td.getParameter(attr.name);

							this.addTrackParameter(document, dictNode, attr, newValue);
						}
						else
						{
							dictNode.RemoveChild(keyNode);

							if (valueNode != null)
							{
								dictNode.RemoveChild(valueNode);
							}

							String newValue = td.getParameter(attr.name);

							addTrackParameter(document, dictNode, attr, newValue);
						}
					}
				}
			}
			else if (trackProcessingMode == TrackProcessingMode.FIX_BROKEN_LINKS)
			{
			}
			else if (trackProcessingMode == TrackProcessingMode.GET_STATISTICS)
			{
				// Sorts the track into found or broken files by whether its location exists now.
				calculateStatisticsHandler(thisDocTrackData);
			}
			else if (trackProcessingMode == TrackProcessingMode.CHANGE_MEDIA_TYPE)
			{
			}
			else if (trackProcessingMode == TrackProcessingMode.PROCESS_LIBRARY_TRANSFORM_CONFIGURATION)
			{
				processLibraryTransformConfigurationHandler(config, thisDocTrackData, dictNode);
			}
		}

		/// <summary>
		/// Only the segment after the last backslash is changed, and the folder part is kept as it
		/// is. A path with no backslash, or whose only backslash is at index 0, is treated as a
		/// bare filename.
		/// </summary>
		private String stripTrackDescriptionFromPathIfTrackNumberPresent(String path)
		{
			int slashLoc = path.LastIndexOf("\\");

			if (slashLoc > 0)
			{
				String folder = path.Substring(0, slashLoc);
				String filename = path.Substring(slashLoc + 1);

				String filenameClean = stripTrackDescriptionFromFilenameIfTrackNumberPresent(filename);

				return folder + "\\" + filenameClean;
			}
			else
			{
				return stripTrackDescriptionFromFilenameIfTrackNumberPresent(path);
			}
		}

		/// <summary>
		/// Accepts digits, or digits-hyphen-digits split at the first hyphen. For example, 05 and
		/// 1-05 pass; -5 fails because the hyphen is at index 0; 1- fails because the second part
		/// is empty; 1-2-3 fails because 2-3 is not numeric.
		/// </summary>
		private Boolean isValidTrackNumberCode(String str)
		{
			int firstPos = str.IndexOf("-");

			if (firstPos == 0)
			{
				return false;
			}
			else if (firstPos >= 1)
			{
				String firstPart = str.Substring(0, firstPos);
				String secondPart = str.Substring(firstPos + 1);

				return isNumeric(firstPart) && isNumeric(secondPart);
			}
			else
			{
				return isNumeric(str);
			}
		}

		/// <summary>
		/// Only ASCII digits 0 to 9 count, and a null or empty string is not numeric.
		/// </summary>
		private Boolean isNumeric(String inputString)
		{
			if (inputString == null || inputString.Equals(""))
			{
				return false;
			}

			Regex objNotNatPattern = new Regex("^[0-9]+$");
			return objNotNatPattern.IsMatch(inputString);
		}

		/// <summary>
		/// If the first space-separated word of the name (extension removed) is a track code, only
		/// that code and the extension are kept; otherwise the filename is returned unchanged.
		/// </summary>
		private String stripTrackDescriptionFromFilenameIfTrackNumberPresent(String filename)
		{
			String filename2 = FileUtil.removeExtension(filename);
			String extension = FileUtil.getExtension(filename);

			String[] split = filename2.Split(" ".ToCharArray());

			if (split.Length >= 1)
			{
				String firstPart = split[0];

				if (isValidTrackNumberCode(firstPart))
				{
					return firstPart + "." + extension;
				}
				else
				{
					return filename;
				}
			}
			else
			{
				return filename;
			}
		}

		/// <summary>
		/// Searches the target folder for files with the same extension and returns the first file
		/// whose name starts with the first space-separated word of the target filename. When that
		/// word is a whole number of 1 or more, a file named in one of the Track N forms, in any
		/// letter case, also matches. Returns null when the folder is missing or nothing matches.
		/// </summary>
		private String findBestMatchFile(String location)
		{
			String filename = FileUtil.getFilenameFromPath(location);
			String folder = FileUtil.getFolderFromPath(location);

			if (filename == null || folder == null)
			{
				return null;
			}

			String extension = FileUtil.getExtension(filename);

			if (extension == null)
			{
				return null;
			}

			String[] split = filename.Split(" ".ToCharArray());

			if (split.Length >= 1)
			{
				String firstPart = split[0];

				DirectoryInfo d = new DirectoryInfo(folder);

				if (d.Exists)
				{
					String findPattern = "*." + extension;

					var files = d.GetFiles(findPattern);

					// Only a word without a hyphen is parsed; a word that Convert.ToInt32 rejects
					// leaves -1, which turns off the Track-name forms.
					int trackNoInt = -1;

					if (firstPart.LastIndexOf("-") < 0)
					{
						try
						{
							trackNoInt = Convert.ToInt32(firstPart);
						}
						catch (Exception e)
						{
							trackNoInt = -1;
						}
					}

					if (files.Length >= 1)
					{
						FileInfo foundFile = null;

						foreach (FileInfo f in files)
						{
							if (f.Name.StartsWith(firstPart))
							{
								foundFile = f;
							}
							// Format Track 12.m4a or Track 05.m4a
							else if (trackNoInt >= 1)
							{
								List<String> trackNames = new List<String>();

								trackNames.Add("Track  " + trackNoInt + "." + extension);
								trackNames.Add("Track " + trackNoInt + "." + extension);

								// For track 7, trackNoStr is 000007, which gives 07 and 007, so
								// the candidates are Track  7, Track 7, Track 07 and Track 007,
								// each with the extension; for 123 the two-digit form becomes 23.
								String trackNoStr = "00000" + trackNoInt;
								String track2Digits = trackNoStr.Substring(trackNoStr.Length - 2);
								String track3Digits = trackNoStr.Substring(trackNoStr.Length - 3);

								trackNames.Add("Track " + track2Digits + "." + extension);
								trackNames.Add("Track " + track3Digits + "." + extension);

								foreach (String trackName in trackNames)
								{
									if (f.Name.ToLower().Equals(trackName.ToLower()))
									{
										foundFile = f;

										break;
									}
								}
							}

							// The first match in GetFiles order is returned at once.
							if (foundFile != null)
							{
								return foundFile.FullName;
							}
						}
					}
				}
			}

			return null;
		}

		private void calculateStatisticsHandler(TrackData trackData)
		{
			String location = trackData.getLocationDecoded();

			FileInfo file = new FileInfo(location);

			if (!file.Exists)
			{
				this.stats.addBrokenFile(location);
			}
			else
			{
				this.stats.addFoundFile(location);
			}
		}

		private Boolean hasAudioExtension(String filename)
		{
			String extension = FileUtil.getExtension(filename);

			if (extension == null)
				return false;

			String extFormatted = extension.ToLower();

			return (extFormatted.Equals("mp3") || extFormatted.Equals("wav") || extFormatted.Equals("m4a") || 
				extFormatted.Equals("m4p") || extFormatted.Equals("aif"));
		}

		/// <summary>
		/// Clears the chosen attributes in place. Then, if a transformation is configured, it gives
		/// the track a new location, taken either from a saved mapping or from the first rule that
		/// yields one.
		/// </summary>
		private void processLibraryTransformConfigurationHandler(LibraryTransformConfiguration config, 
			TrackData thisDocTrackData, XmlNode dictNode)
		{			
			String oldLocationDecoded = thisDocTrackData.getLocationDecoded();

			if (config.ClearTrackPlaycounts || 
				config.ClearTrackLastPlayedDates || 
				config.ClearTrackSkipCounts ||
				config.ClearTrackSkipDates || 
				config.ClearTrackRatings ||
				config.ClearAlbumRatings)
			{
				ArrayList attributesToClear = new ArrayList();

				if (config.ClearTrackPlaycounts)
				{
					attributesToClear.Add(ITunesAttribute.PlayCount);
				}

				if (config.ClearTrackLastPlayedDates)
				{
					attributesToClear.Add(ITunesAttribute.PlayDate);
					attributesToClear.Add(ITunesAttribute.PlayDateUTC);
				}

				if (config.ClearTrackSkipCounts)
				{
					attributesToClear.Add(ITunesAttribute.SkipCount);
				}

				if (config.ClearTrackSkipDates)
				{
					attributesToClear.Add(ITunesAttribute.SkipDate);
				}

				if (config.ClearTrackRatings)
				{
					attributesToClear.Add(ITunesAttribute.Rating);
				}

				if (config.ClearAlbumRatings)
				{
					attributesToClear.Add(ITunesAttribute.AlbumRating);
					attributesToClear.Add(ITunesAttribute.AlbumRatingComputed);
				}

				// Value and key are removed as a pair, and an attribute the track lacks is
				// skipped.
				foreach (ITunesAttribute toClear in attributesToClear)
				{
					XmlNode valueNode = thisDocTrackData.getValueNode(toClear.name);
					XmlNode keyNode = thisDocTrackData.getKeyNode(toClear.name);

					if (valueNode != null)
					{
						dictNode.RemoveChild(valueNode);
					}

					if (keyNode != null)
					{
						dictNode.RemoveChild(keyNode);
					}
				}
			}

			// Without a transformation the location and the file's attributes stay as they are.
			if (config.Transformation == null)
				return;

			// Now transform any tracks
			{
				String newLocation = null;
				TrackMappingEntry entry = null;

				// A mapping saved by an earlier run wins over the rules. It is added to tmdToSave
				// again, so the file written at the end still holds it.
				if (tmdLoaded != null)
				{
					// See if we have already made this mapping stored
					entry = tmdLoaded.getTrackMappingEntryFromSourcePath(oldLocationDecoded);
				}

				if (entry == null)
				{
					// We haven't yet archived this track. See if the Kind of the track is one
					// we can transform
					String kindLower = thisDocTrackData.getKind();

					// A track without a Kind is never tried against a rule and ends up in the
					// no-equivalent list.
					if (kindLower != null)
					{
						kindLower = kindLower.ToLower();

						TransformRule[] transformRulesInArray = new TransformRule[0];

						if (config.Transformation != null)
						{
							transformRulesInArray = config.Transformation.TransformRules;
						}
					
						// Rules are tried in order, and the first non-null location wins.
						foreach (TransformRule rule in transformRulesInArray)
						{
							newLocation = processRule(thisDocTrackData, kindLower, oldLocationDecoded, rule);

							if (newLocation != null)
							{
								entry = new TrackMappingEntry();
								entry.sourcePath = oldLocationDecoded;
								entry.destinationPath = newLocation;
								entry.rule = rule.id;
								break;
							}
						}
					}
				}

				if (entry != null)
				{
					// Every mapped track is recorded for the mapping file written once the pass
					// completes.
					tmdToSave.addMapping(entry);

					thisDocTrackData.setLocation(entry.destinationPath); 

					System.Console.WriteLine("New Path: " + entry.destinationPath);
				}
				else
				{
					tmdToSave.addNoEquivalentFoundFile(oldLocationDecoded);

					// An unmapped track gets this literal text as its location.
					thisDocTrackData.setLocation("No equivalent found"); 
				}
			}

			// These attributes are dropped from every track once a transformation is configured,
			// whether or not a mapping was found.
			thisDocTrackData.removeAttribute(ITunesAttribute.Kind);
			thisDocTrackData.removeAttribute(ITunesAttribute.BitRate);
			thisDocTrackData.removeAttribute(ITunesAttribute.SampleRate);			
			thisDocTrackData.removeAttribute(ITunesAttribute.Size);
			thisDocTrackData.removeAttribute(ITunesAttribute.TotalTime);
			thisDocTrackData.removeAttribute(ITunesAttribute.ArtworkCount);
		}

		/// <summary>
		/// Returns a new location when the track's Kind fits the rule's source media type and
		/// Find/Replace actually changes the path; otherwise it returns null. A changed path is
		/// used directly if that file exists. If not, a near match may be offered to the user and,
		/// depending on the answer, renamed.
		/// </summary>
		private String processRule(TrackData thisDocTrackData, String kindLower, String location, TransformRule rule)
		{
			MediaType sourceMediaType = rule.getSourceMediaType();
			MediaType destMediaType = rule.getDestinationMediaType();

			Boolean blnEqualsFiletype = false;

			/* Does the filetype match the source media type for the rule. 
			 * Note that for the iTunesAudioMF rule it is more flexible */
			if (sourceMediaType.isAnyAudioFormat())
			{
				MediaTypes types = Config.getInstance().getMediaTypes();
				blnEqualsFiletype = types.kindIsAudio(kindLower);
			}
			else if (sourceMediaType.isAnyVideoFormat())
			{
				MediaTypes types = Config.getInstance().getMediaTypes();
				blnEqualsFiletype = types.kindIsVideo(kindLower);
			}
			else
			{
				blnEqualsFiletype = kindLower.Equals(sourceMediaType.Description.ToLower());
			}

			if (blnEqualsFiletype)
			{
				// Lets try the path transforms on a flac
				String basePath = FileUtil.removeExtension(location);
				String pathWithTargetExt = basePath + "." + destMediaType.Extension.ToLower();
				
				// String.Replace changes every ordinal occurrence of Find. For example, with Find
				// \flac\ and Replace \mp3\, D:\flac\a\01 x.mp3 becomes D:\mp3\a\01 x.mp3.
				String newLocation = pathWithTargetExt.Replace(rule.Find, rule.Replace);

				// Nothing has changed no need to go any further with this rule
				if (newLocation.Equals(pathWithTargetExt))
				{
					return null;
				}

				// The new file already exists no rule processing necessary remap and continue
				FileInfo newLocationFile = new FileInfo(newLocation);

				if (newLocationFile.Exists)
				{
					return newLocation;
				}
				else
				{
					// Try to detect a match - either perfect or highly possible for this file
					String albumArtist = thisDocTrackData.getAlbumArtist();
					String artist = thisDocTrackData.getArtist();
					String album = thisDocTrackData.getAlbum();

					String preferedArtistForDisplay = "";

					if (albumArtist == null)
					{
						if (artist != null)
						{
							preferedArtistForDisplay = artist;
						}
						
						if (album != null)
						{
							preferedArtistForDisplay += " - " + album;
						}
					}
					else
					{
						preferedArtistForDisplay = albumArtist;

						if (album != null)
						{
							preferedArtistForDisplay += " - " + album;
						}
					}


					String possibleMatch = findBestMatchFile(newLocation);
					String suggestedFilename = newLocation != null ? newLocation : "";

					if (possibleMatch != null)
					{
						bool blnProcessedMatch = false;

						// An album already answered with rename-entire-album is renamed without
						// asking again.
						if (album != null && albumsToAutoRename.ContainsKey(album))
						{
							blnProcessedMatch = true;
						}
						else
						{
							FormMatchDialogBoxResult result = 
								FormMatchDialogBox.ShowBox(location, possibleMatch, suggestedFilename, album);
						
							// Closing the dialog or rejecting the match means this rule yields
							// nothing, and the next rule is tried.
							if (result == FormMatchDialogBoxResult.CLOSED || 
								result == FormMatchDialogBoxResult.NO_MATCH)
							{
								return null;
							}
							else if (result == FormMatchDialogBoxResult.MATCH_AND_RENAME)
							{
								blnProcessedMatch = true;
							}
							else if (result == FormMatchDialogBoxResult.MATCH_AND_RENAME_ENTIRE_ALBUM)
							{
								/* Add to list of albums that will match and rename from now on (each album name can only appear once in the hashtable
                                 * otherwise it will throw an error */
								if (album != null)
								{
									albumsToAutoRename.Add(album, true);
								}

								blnProcessedMatch = true;
							}
							else if (result == FormMatchDialogBoxResult.MATCH_BUT_DO_NOT_RENAME)
							{
								// The matched file is used where it is, under its current name.
								return possibleMatch;
							}
						}

						// The matched file is moved to the rule's target path. If the move fails,
						// the user is told and the old path becomes the mapping. Any dialog result
						// not handled above leaves blnProcessedMatch false, and the method returns
						// null.
						if (blnProcessedMatch)
						{
							// Lets do the renaming	
							FileInfo actualFile = new FileInfo(possibleMatch);

							try
							{
								actualFile.MoveTo(suggestedFilename);

								return suggestedFilename;
							}
							catch (Exception e1)
							{
								MessageBox.Show("Failed to rename " + possibleMatch + " to " + suggestedFilename,
									"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

								return possibleMatch;
							}
						}
					}
				}
			}

			return null;
		}

		private enum LibrarySection
		{
			NONE,
			TRACKS,
			PLAYLISTS = 1
		}

		/// <summary>
		/// Selects what processPlaylistsArray does with the Playlists array.
		/// </summary>
		private enum PlaylistProcessingMode
		{
			NONE,
			FILTER_PLAYLISTS,
			GET_STATISTICS,
			GET_PLAYLIST_TREE
		}

		/// <summary>
		/// Selects which branch of processTracksDictL2 runs for each track.
		/// </summary>
		private enum TrackProcessingMode
		{
			NONE,
			GET_USER_TRACK_DATA,
			GET_STATISTICS,
			FIX_BROKEN_LINKS,
			SET_USER_TRACK_DATA,
			CHANGE_MEDIA_TYPE,
			PROCESS_LIBRARY_TRANSFORM_CONFIGURATION,
			GET_TRACK_PATHS_AS_HASHTABLE
		}
	}
}
