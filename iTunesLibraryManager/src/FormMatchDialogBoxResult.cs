/*
 * Lists the outcomes a track-match dialog can report to its caller.
 */
using System.Windows.Forms;
using iTunesLibraryManager;

namespace iTunesLibraryManager
{
    public enum FormMatchDialogBoxResult
    {
        CLOSED,
        MATCH_AND_RENAME,
        MATCH_AND_RENAME_ENTIRE_ALBUM,
        MATCH_BUT_DO_NOT_RENAME,
        NO_MATCH
    }
}
