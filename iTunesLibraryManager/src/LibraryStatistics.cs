/*
 * Sorts library file paths into found and broken lists and groups each set by upper-case
 * extension. It also holds playlist summaries and filters them by smart or standard type and by
 * name text. The getters return the live internal collections, so a caller that changes them
 * changes these statistics.
 */
using System;
using System.Collections;

namespace iTunesLibraryManager
{
    public class LibraryStatistics
    {
        private ArrayList playlists = new ArrayList();
        private ArrayList alBrokenFiles = new ArrayList();
        private ArrayList alFoundFiles = new ArrayList();
        private Hashtable foundFilesByExtension = new Hashtable();
        private Hashtable notFoundFilesByExtension = new Hashtable();

        public void addBrokenFile(string path)
        {
            alBrokenFiles.Add(path);
            registerFileByExtension(path, notFoundFilesByExtension);
        }

        public ArrayList getBrokenFiles()
        {
            return alBrokenFiles;
        }

        public int getBrokenFileCount()
        {
            return alBrokenFiles.Count;
        }

        public void addFoundFile(string path)
        {
            alFoundFiles.Add(path);
            registerFileByExtension(path, foundFilesByExtension);
        }

        public ArrayList getFoundFiles()
        {
            return alFoundFiles;
        }

        public int getFoundFileCount()
        {
            return alFoundFiles.Count;
        }

        public Hashtable getFoundFilesByExtension()
        {
            return foundFilesByExtension;
        }

        public Hashtable getNotFoundFilesByExtension()
        {
            return notFoundFilesByExtension;
        }

        /// <summary>
        /// Both tables get a key for each extension seen, so an extension that occurs only among
        /// found files still appears in the not-found table with an empty list. For example, adding
        /// found "a.mp3" gives found["MP3"] = [a.mp3] and notFound["MP3"] = []. A null extension is
        /// grouped under the empty string.
        /// </summary>
        private void registerFileByExtension(string path, Hashtable ht)
        {
            string ext = FileUtil.getExtension(path);
            // Upper-casing lets different letter cases of one extension share a key.
            string extUp = (ext != null) ? ext.ToUpper() : "";

            if (!foundFilesByExtension.ContainsKey(extUp))
            {
                foundFilesByExtension[extUp] = new ArrayList();
            }

            if (!notFoundFilesByExtension.ContainsKey(extUp))
            {
                notFoundFilesByExtension[extUp] = new ArrayList();
            }

            if (ht.ContainsKey(extUp))
            {
                ArrayList fileList = (ArrayList)ht[extUp];
                fileList.Add(path);
            }
            else
            {
                ArrayList fileList = new ArrayList();
                fileList.Add(path);
                ht[extUp] = fileList;
            }
        }

        public void addPlaylistSummary(iTunesPlaylistSummary plSummary)
        {
            playlists.Add(plSummary);
        }

        /// <summary>
        /// A null filter matches every name. Otherwise the filter matches any part of the name,
        /// ignoring case, so "rock" matches "Classic Rock". The two checks below are exclusive for
        /// each entry, so an entry is added at most once even when both flags are true.
        /// </summary>
        private ArrayList getPlaylists(bool standard, bool smart, string filter)
        {
            ArrayList filteredList = new ArrayList();
            foreach (iTunesPlaylistSummary entry in playlists)
            {
                if (filter == null || entry.getName().ToLower().IndexOf(filter.ToLower()) >= 0)
                {
                    // The entry is typed as the base class here, so the base isSmartPlaylist is
                    // the one called.
                    if (smart && entry.isSmartPlaylist()) filteredList.Add(entry);
                    if (standard && !entry.isSmartPlaylist()) filteredList.Add(entry);
                }
            }
            return filteredList;
        }

        public ArrayList getAllPlaylists(string filter)
        {
            return getPlaylists(true, true, filter);
        }

        public ArrayList getStandardPlaylists(string filter)
        {
            return getPlaylists(true, false, filter);
        }

        public ArrayList getSmartPlaylists(string filter)
        {
            return getPlaylists(false, true, filter);
        }
    }
}
