/*
 * The command named "queuelength" adds up the durations of all tracks in the zone's queue and
 * reports the total.
 */
using System;
using Welratra;

namespace iTunesLibraryManager.Welratra
{
    [ZoneCommand.CommandNameAttribute("queuelength")]
    public class QueueLengthCommand : ZoneCommand
    {
        public override void Execute()
        {
            TimeSpan t = new TimeSpan();
            System.Collections.ArrayList a = Zone.Browse("Q:0", 0, 0);
            foreach (Track track in a)
            {
                // Metadata is loaded first because Duration is read from it. Duration must be in a
                // form TimeSpan.Parse accepts, or the parse throws.
                Zone.LoadMetaData(track);
                TimeSpan dt = TimeSpan.Parse(track.Duration);
                t = t.Add(dt);
            }
            Message = t.ToString();
        }
    }
}
