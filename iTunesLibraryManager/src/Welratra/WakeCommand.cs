/*
 * The command named "wake" plays a zone at a set time, fading its volume up to a target level.
 * When a saved queue named "Wake" exists, it first loads that queue into the zone, shuffled.
 */
using System;
using Welratra;

namespace iTunesLibraryManager.Welratra
{
    [ZoneCommand.CommandNameAttribute("wake")]
    public class WakeCommand : ZoneCommand
    {
        public override void Load()
        {
            // The default arguments are "now" for the time and "50" for the level. int.Parse
            // throws if the level argument is not a number.
            Load(ParseTime(nextArgument("now")));
        }

        public void Load(DateTime when)
        {
            Load(when, int.Parse(nextArgument("50")));
        }

        public int Level;

        public void Load(DateTime when, int level)
        {
            this.When = when;
            this.Level = level;

            // A time at or before now means the zone wakes at once, with a silent sound. Otherwise
            // the message reports when the alarm is set.
            if (When <= System.DateTime.Now)
            {
                Message = "Waking";
                base.Sound = "Silence";
            }
            else
            {
                this.Message = "Alarm Set: " + When.ToString("M/dd/yy h:mmtt");
                this.Sound = "Alarm Set";
            }
        }

        public override void ResponseEnded()
        {
            if (!HasExecuted)
            {
                ResumePriorMusic();
            }
        }

        public override void Execute()
        {
            Folder f = Zone.FindFolder("SQ:", "Wake");
            try
            {
                Status = "Waking";

                // Without a "Wake" saved queue, the zone just plays what it already has queued.
                // With one, FixWait runs between each step of the queue setup.
                if(f!=null)
                {
                    Zone.LeaveGroup();
                    FixWait();
                    Zone.ClearQueue();
                    FixWait();
                    Zone.Shuffle = true;
                    FixWait();
                    Zone.AddSavedPlaylistToQueue(f.getPlaylistID(), 0);
                    FixWait();
                    Zone.Next();
                    FixWait();
                }
                Zone.Volume = 0;
                Zone.Mute = false;
                Zone.Play();
                // The volume rises one step every 500 ms from 0 to Level-1, so a level of 50 takes
                // about 25 seconds. The finally block then sets the volume to exactly Level, even
                // if the fade fails.
                for (int v = 0; v < Level; v++)
                {
                    Zone.Volume = v;
                    Wait(500);
                }
            }
            finally
            {
                Zone.Volume = this.Level;
                Status = null;
            }
        }
    }
}
