/*
 * Holds a playlist's name, smart and genius flags and track count, for listing without keeping its
 * XML.
 */
namespace iTunesLibraryManager
{
    /// <summary>
    /// Holds the playlist fields needed for listing and filtering. The three-argument constructor
    /// does not set geniusPlayList, so it stays false; subclasses set the protected fields
    /// themselves.
    /// </summary>
    public class iTunesPlaylistSummary
    {
        protected string name;
        protected bool smartPlayList;
        protected bool geniusPlayList;
        protected int trackCount;

        public iTunesPlaylistSummary() { }

        public iTunesPlaylistSummary(string name, bool smartPlayList, int trackCount)
        {
            this.name = name;
            this.smartPlayList = smartPlayList;
            this.trackCount = trackCount;
        }

        public string getName() { return name; }
        public bool isSmartPlaylist() { return smartPlayList; }
        public bool isGeniusPlaylist() { return geniusPlayList; }
        public int getTrackCount() { return trackCount; }
    }
}
