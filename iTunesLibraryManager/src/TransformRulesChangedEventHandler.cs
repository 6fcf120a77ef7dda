/*
 * Signature for handlers told that transform rules have changed.
 */
namespace iTunesLibraryManager
{
    public delegate void TransformRulesChangedEventHandler(object sender, TransformRulesChangedEventArgs e);
}
