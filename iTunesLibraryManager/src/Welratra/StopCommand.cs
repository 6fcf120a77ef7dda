using Welratra;

namespace iTunesLibraryManager.Welratra
{
    [ZoneCommand.CommandNameAttribute("stop")]
    public class StopCommand : ZoneCommand
    {
        public override void Execute()
        {
            // Leaves the group first so stopping and clearing affect only this zone.
            Zone.LeaveGroup();
            Zone.ClearQueue();
            Zone.Stop();
        }
    }
}
