/*
 * Handles the "resub" command by calling Zone.Subscribe alone; it sets no message, sound or
 * status.
 */
using System;
using Welratra;

namespace iTunesLibraryManager.Welratra
{
    [ZoneCommand.CommandNameAttribute("resub")]
    public class ResubscribeCommand : ZoneCommand
    {
        public override void Execute()
        {
            // Renews the zone's event subscription.
            Zone.Subscribe();
        }
    }
}
