/*
 * Handles the "test" command: loading sets a greeting message and sound, execution does nothing,
 * and the zone's earlier music resumes once the response ends.
 */
using Welratra;

namespace iTunesLibraryManager.Welratra
{
    [ZoneCommand.CommandNameAttribute("test")]
    public class TestCommand : ZoneCommand
    {
        public override void Load()
        {
            base.Message = "Hello";
            base.Sound = "Hello";
        }

        public override void Execute()
        {
        }

        public override void ResponseEnded()
        {
            // Always resumes what was playing before the greeting sound.
            base.ResumePriorMusic();
        }
    }
}
