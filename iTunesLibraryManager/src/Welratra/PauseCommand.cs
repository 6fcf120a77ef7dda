/*
 * The command named "pause" pauses playback in its zone.
 */
using Welratra;

namespace iTunesLibraryManager.Welratra
{
    [ZoneCommand.CommandNameAttribute("pause")]
    public class PauseCommand : ZoneCommand
    {
        public override void Execute()
        {
            Zone.Pause();
        }
    }
}
