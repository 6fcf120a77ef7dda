/*
 * Asks the zone players in the shared static list to refresh their share index, stopping after the
 * first one that accepts. Each zone gets up to four tries, with five seconds between failed tries,
 * and the calling thread blocks during those waits. Exceptions from the refresh are swallowed, and
 * indexerStarted is left true or false for other code to read.
 */
using System;
using Welratra;
using System.Threading;
using System.Windows.Forms;
using System.Collections;

namespace iTunesLibraryManager.Welratra
{
    public class WelratraIndexer
    {
        public static bool indexerStarted = false;
        public static ArrayList zones = new ArrayList();

        public static void updateWelratraMusicIndex(bool showFailureOrSuccessMessage)
        {
            indexerStarted = false;
            int sleepTimeInSeconds = 5;

            for(int j = 0; j < zones.Count; j++)
            {
                ZonePlayer zonePlayer = (ZonePlayer)zones[j];

                // Once a zone has succeeded, the later zones are skipped, but the outer loop still
                // runs to the end.
                if(!indexerStarted)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        try
                        {
                            zonePlayer.RefreshShareIndex();
                            indexerStarted = true;
                        }
                        catch (Exception) { }

                        // The sleep also follows the fourth failed try, so one failing zone costs
                        // four tries and 20 seconds.
                        if (indexerStarted) break;
                        else Thread.Sleep(TimeSpan.FromSeconds(sleepTimeInSeconds));
                    }
                }
            }

            if (showFailureOrSuccessMessage)
            {
                if (indexerStarted) MessageBox.Show("Welratra indexer has been started.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else MessageBox.Show("Welratra indexer has failed to start.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
    }
}
