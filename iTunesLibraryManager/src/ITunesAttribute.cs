/*
 * Defines a fixed set of named track attributes, each pairing a key such as "Bit Rate" with a
 * value-type tag of "string", "integer" or "date". Because the constructor is private, the static
 * fields below are the only instances, so other code passes these shared objects around instead of
 * building its own.
 */
namespace iTunesLibraryManager
{
    class ITunesAttribute
    {
        /// <summary>
        /// Key text, which may hold spaces, such as "Album Rating Computed".
        /// </summary>
        public string name;
        /// <summary>
        /// Value-type tag; the instances below use only "string", "integer" or "date".
        /// </summary>
        public string type;

        /// <summary>
        /// Private, so no instance can exist beyond the static fields declared in this class.
        /// </summary>
        private ITunesAttribute(string name, string type)
        {
            this.name = name;
            this.type = type;
        }

        /// <summary>
        /// Each field is one shared instance; two references to Artist are the same object.
        /// </summary>
        public static ITunesAttribute Artist = new ITunesAttribute("Artist", "string");
        public static ITunesAttribute AlbumArtist = new ITunesAttribute("Album Artist", "string");
        public static ITunesAttribute Album = new ITunesAttribute("Album", "string");
        public static ITunesAttribute Location = new ITunesAttribute("Location", "string");
        public static ITunesAttribute Grouping = new ITunesAttribute("Grouping", "string");
        public static ITunesAttribute Kind = new ITunesAttribute("Kind", "string");
        public static ITunesAttribute BitRate = new ITunesAttribute("Bit Rate", "integer");
        public static ITunesAttribute SampleRate = new ITunesAttribute("Sample Rate", "integer");
        public static ITunesAttribute TotalTime = new ITunesAttribute("Total Time", "integer");
        public static ITunesAttribute ArtworkCount = new ITunesAttribute("Artwork Count", "integer");
        public static ITunesAttribute Size = new ITunesAttribute("Size", "integer");
        public static ITunesAttribute PlayCount = new ITunesAttribute("Play Count", "integer");
        public static ITunesAttribute PlayDate = new ITunesAttribute("Play Date", "integer");
        public static ITunesAttribute PlayDateUTC = new ITunesAttribute("Play Date UTC", "date");
        public static ITunesAttribute SkipCount = new ITunesAttribute("Skip Count", "integer");
        public static ITunesAttribute SkipDate = new ITunesAttribute("Skip Date", "date");
        public static ITunesAttribute Rating = new ITunesAttribute("Rating", "integer");
        public static ITunesAttribute AlbumRating = new ITunesAttribute("Album Rating", "integer");
        public static ITunesAttribute AlbumRatingComputed = new ITunesAttribute("Album Rating Computed", "integer");
    }
}
