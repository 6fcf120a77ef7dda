/*
 * The command named "play" starts playback in its zone.
 */
using Welratra;

namespace iTunesLibraryManager.Welratra
{
    [ZoneCommand.CommandNameAttribute("play")]
    public class PlayCommand : ZoneCommand
    {
        public override void Execute()
        {
            Zone.Play();
        }
    }
}
