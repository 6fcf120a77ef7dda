/*
 * Signature for notifying listeners that a saved status has changed.
 */
namespace iTunesLibraryManager
{
    public delegate void SavedStatusChangedEventHandler(object sender);
}
