/*
 * The command named "install" registers a set of named commands on its zone. Each command points
 * at a URL built from the static Address prefix.
 */
using System.Collections.Generic;
using Welratra;

namespace iTunesLibraryManager.Welratra
{
    [ZoneCommand.CommandNameAttribute("install")]
    public class InstallCommand : ZoneCommand
    {
        /// <summary>
        /// Address is shared by every instance and must be set before Execute, because each command
        /// URL is built from it.
        /// </summary>
        public static string Address;

        public override void Load()
        {
            base.Message = "Installing";
            base.Sound = "Installed";
        }

        public override void Execute()
        {
            try
            {
                Zone.Status = "Installing";

                // Each path is appended to Address with no separator, so "Setup" goes to Address
                // followed directly by "install".
                Zone.InstallCommand("Test", Address);
                Zone.InstallCommand("Setup", Address + "install");
                Zone.InstallCommand("Wake: now", Address + "wake?now,50");
                Zone.InstallCommand("Wake: 8:30am", Address + "wake?8:30,50");
                Zone.InstallCommand("Sleep: 15 min", Address + "sleep?+15");
                Zone.InstallCommand("Sleep: 5 min", Address + "sleep?+5");
                Zone.InstallCommand("Queue Length", Address + "queuelength");
            }
            finally
            {
                // The status is cleared in finally, so a failed registration does not leave
                // "Installing" on the zone.
                Zone.Status = null;
            }
        }
    }
}
