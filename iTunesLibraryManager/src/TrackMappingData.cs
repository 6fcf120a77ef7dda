/*
 * Keeps a two-way index of source-to-destination track mappings and reads and writes it as a
 * quoted three-column text file. Each TrackMappingEntry is stored twice, keyed by source path and
 * by destination path, so either path finds the same object. A separate list collects paths that
 * had no equivalent, and it is written to its own file. save reuses the file name from the last
 * load, so load must come before save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace iTunesLibraryManager
{
    /// <summary>
    /// Both tables share the same entry objects, so changing an entry's fields through one lookup
    /// changes what the other returns.
    /// </summary>
    public class TrackMappingData
    {
        private string filename = null;
        private Hashtable mappingEntriesBySource = null;
        private Hashtable mappingEntriesByDestination = null;
        private ArrayList noEquivalentFoundFiles = null;

        public TrackMappingData()
        {
            mappingEntriesBySource = new Hashtable();
            mappingEntriesByDestination = new Hashtable();
            noEquivalentFoundFiles = new ArrayList();
        }

        /// <summary>
        /// Only the two mapping tables are reset here; the no-equivalent list keeps what was added
        /// before.
        /// </summary>
        public void load(string filename)
        {
            mappingEntriesBySource = new Hashtable();
            mappingEntriesByDestination = new Hashtable();

            this.filename = filename;

            TextReader reader = new StreamReader(filename);
            string line = null;
            int i = 0;
            while ((line = reader.ReadLine()) != null)
            {
                i++;
                // For example, "a.mp3","b.m4a","r1" becomes a.mp3|b.m4a|r1 and then splits into
                // three fields.
                line = line.Replace("\",\"", "|");
                line = line.Replace("\"", "");
                string[] elements = line.Split('|');
                // A line with any other number of fields is reported in a message box and skipped,
                // and reading goes on. A later line with the same source or destination replaces
                // the earlier entry under that key.
                if (elements.Length == 3)
                {
                    TrackMappingEntry tme = new TrackMappingEntry();
                    tme.sourcePath = elements[0];
                    tme.destinationPath = elements[1];
                    tme.rule = elements[2];
                    mappingEntriesBySource[elements[0]] = tme;
                    mappingEntriesByDestination[elements[1]] = tme;
                }
                else
                {
                    MessageBox.Show("Error loading track mapping data.  Line " + i + " does not have 3 values", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            reader.Close();
        }

       

        public void save()
        {
            saveAs(filename);
        }
        
        /// <summary>
        /// Writes one line per source path, in sorted order, in the same quoted format that load
        /// reads back. It does not change the file name that save uses.
        /// </summary>
        public void saveAs(string filename)
        {
            TextWriter writer = new StreamWriter(filename);
            ICollection keys = mappingEntriesBySource.Keys;
            string[] arr = new String[keys.Count];
            keys.CopyTo(arr, 0);
            Array.Sort(arr);

            foreach (string sourcePath in arr)
            {
                writer.WriteLine("\"" + sourcePath + "\",\"" + ((TrackMappingEntry)mappingEntriesBySource[sourcePath]).destinationPath + "\",\"" + ((TrackMappingEntry)mappingEntriesBySource[sourcePath]).rule + "\"");
            }
            writer.Close();
        }

        public string[] getSortedSourceFiles()
        {
            ICollection keys = mappingEntriesBySource.Keys;
            string[] arr = new String[keys.Count];
            keys.CopyTo(arr, 0);
            Array.Sort(arr);
            return arr;
        }

        /// <summary>
        /// Sorts the stored list in place before writing each path in quotes on its own line.
        /// </summary>
        public void saveNoEquivalentsFoundFile(string filename)
        {
            TextWriter writer = new StreamWriter(filename);
            noEquivalentFoundFiles.Sort();
            foreach (string s in noEquivalentFoundFiles)
            {
                writer.WriteLine("\"" + s + "\"");
            }
            writer.Close();
        }

        /// <summary>
        /// A Hashtable returns null for a missing key, so an unknown path gives null.
        /// </summary>
        public TrackMappingEntry getTrackMappingEntryFromSourcePath(string sourcePath)
        {
            if (mappingEntriesBySource[sourcePath] == null)
            {
                return null;
            }
            else
            {
                return (TrackMappingEntry)mappingEntriesBySource[sourcePath];
            }
        }

        public TrackMappingEntry getTrackMappingEntryFromDestinationPath(string destinationPath)
        {
            if (mappingEntriesByDestination[destinationPath] == null)
            {
                return null;
            }
            else
            {
                return (TrackMappingEntry)mappingEntriesByDestination[destinationPath];
            }
        }

        /// <summary>
        /// Overwrites any entry already stored under either path. A key that pointed to an earlier
        /// entry under a different path stays in place.
        /// </summary>
        public void addMapping(TrackMappingEntry e)
        {
            mappingEntriesBySource[e.sourcePath] = e;
            mappingEntriesByDestination[e.destinationPath] = e;
        }

        public void addNoEquivalentFoundFile(string path)
        {
            noEquivalentFoundFiles.Add(path);
        }

        /// <summary>
        /// Unlike load, this also empties the no-equivalent list.
        /// </summary>
        public void clear()
        {
            mappingEntriesBySource = new Hashtable();
            mappingEntriesByDestination = new Hashtable();
            noEquivalentFoundFiles = new ArrayList();
        }
    }

    public class TrackMappingEntry
    {
        public string sourcePath = null;
        public string destinationPath = null;
        public string rule = null;
        /// <summary>
        /// Nothing in this file sets or reads this row reference.
        /// </summary>
        public ListViewItem listViewItem = null;
    }
}
