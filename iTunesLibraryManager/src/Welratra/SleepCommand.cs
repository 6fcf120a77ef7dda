/*
 * The command named "sleep" fades a zone's volume to zero and then stops it at a set time. Each
 * zone has at most one pending sleeper, kept in _Sleeper. A later sleep command for the same zone
 * does not fade on its own: it adds its minutes to the pending sleeper's time.
 */
using System;
using System.Text;
using Welratra;
using System.Collections;

namespace iTunesLibraryManager.Welratra
{
    [ZoneCommand.CommandNameAttribute("sleep")]
    public class SleepCommand : ZoneCommand
    {
        public override void Load()
        {
            // With no argument given, the default "+15" is parsed as the target time.
            Load(ParseTime(nextArgument("+15")));
        }

        public void Load(DateTime dt)
        {
            // The whole span in minutes is used, so a span of 1h15m counts as 75 and picks OK.
            TimeSpan sleep = dt.Subtract(this.CreateTime);
            int min = (int)sleep.TotalMinutes;
            if (min == 5)
            {
                Sound = "Sleep5";
            }
            else if (min == 15)
            {
                Sound = "Sleep15";
            }
            else
            {
                Sound = "OK";
            }
            // If a sleeper is already pending for this zone, only that one is extended. This
            // instance is never registered, so its own Execute returns at once.
            SleepCommand p = (SleepCommand)_Sleeper[this.Zone];
            if (p != null)
            {
                DateTime prior_when = p.AddSleep(min);
                Message = "Sleep @ " + prior_when.ToString("M/dd/yy h:mmtt");
            }
            else
            {
                _Sleeper[this.Zone] = this;
                this.AddSleep(min);
                Message = "Sleep @ " + When.ToString("M/dd/yy h:mmtt");
            }
        }

        public override void ResponseEnded()
        {
            if (!HasExecuted)
            {
                ResumePriorMusic();
            }
        }

        public override void Waiting()
        {
            Status = SleepString(this.When);
        }

        /// <summary>
        /// Shared across all instances, this table maps each zone to its pending SleepCommand.
        /// </summary>
        public static Hashtable _Sleeper = new Hashtable();

        public override void Execute()
        {
            // Only the registered sleeper for the zone fades. The entry is cleared before the
            // fade, so a sleep command arriving during the fade registers as a new sleeper instead
            // of extending this one.
            if (_Sleeper[this.Zone] != this) return;
            _Sleeper[this.Zone] = null;
            int vol = Zone.Volume;
            try
            {
                Status = "Sleeping";
                // The volume drops by one step every 500 ms, so a starting volume of 20 fades out
                // in about 10 seconds.
                for (int v = vol; v > 0; v--)
                {
                    Zone.Volume = v;
                    Wait(500);
                }

                Zone.LeaveGroup();
                Zone.Stop();
            }
            finally
            {
                _Sleeper[this.Zone] = null;
                Status = null;
                // The original volume is restored after the zone is stopped, so it is back to its
                // old level at the next play.
                Zone.Volume = vol;
            }
        }

        /// <summary>
        /// Adds minutes to the current When, refreshes the status, and returns the new time.
        /// </summary>
        public DateTime AddSleep(int min)
        {
            When = When.AddMinutes(min);
            Status = SleepString(When);

            return When;
        }

        public string SleepString(DateTime dt)
        {
            TimeSpan sleeping = dt.Subtract(DateTime.Now);
            return SleepString((int)sleeping.TotalSeconds);
        }

        /// <summary>
        /// Adding 59 rounds the seconds up to whole minutes: 90 s becomes 149, which shows as
        /// "2min". Above 3600 the hours are split off, and minutes under 10 get a leading zero:
        /// 3700 s becomes 3759, which shows as "1h:02min".
        /// </summary>
        public string SleepString(int time)
        {
            time += 59;

            StringBuilder sb = new StringBuilder();

            if (time > 3600)
            {
                int h = (time / 3600);
                time -= h * 3600;
                sb.Append(h.ToString());
                sb.Append("h");
                sb.Append(":");
                if (time < 600)
                {
                    sb.Append("0");
                }
            }
            int m = time / 60;
            sb.Append(m.ToString());
            sb.Append("min");
            return sb.ToString();
        }
    }
}
