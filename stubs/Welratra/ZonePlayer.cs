// Stand-in for the outside Welratra zone-player library. A player is a device on the network;
// this one keeps its state in memory and writes each action it would take to the console. The
// players come from WelratraZones.txt beside the program: one line a zone, its name, its IP
// address and the durations of the tracks in its queue, separated by commas. A field starting
// "SQ:", such as SQ:Wake, names a saved queue the zone holds, with the tracks the line lists.
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Welratra
{
    public class ZonePlayer
    {
        public delegate void ZoneEventHandler(ZonePlayer zone);
        public static event ZoneEventHandler OnZoneAdded;
        public static event ZoneEventHandler OnZoneRemoved;
        public static ZoneDiscovery Zones = new ZoneDiscovery();

        internal string Name;
        internal string Address;
        internal string Playing = "stopped";
        ArrayList queue = new ArrayList();
        ArrayList savedQueues = new ArrayList();
        ArrayList savedTracks;
        Hashtable commands = new Hashtable();
        string status;
        int volume;
        bool mute;
        bool shuffle;

        /// <summary>
        /// Reads the zones setting; the zones answer at once, but their OnZoneAdded is raised from
        /// a background thread once the program's main window exists, as a reply from the network
        /// would arrive.
        /// </summary>
        public static void WaitForDiscovery()
        {
            ArrayList found = new ArrayList();
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WelratraZones.txt")))
            {
                string[] parts = line.Split(',');
                if (parts.Length < 2 || Zones.FindByAddress(parts[1]) != null) continue;
                ZonePlayer zone = new ZonePlayer();
                zone.Name = parts[0];
                zone.Address = parts[1];
                for (int i = 2; i < parts.Length; i++)
                {
                    if (parts[i].StartsWith("SQ:"))
                    {
                        zone.savedQueues.Add(parts[i]);
                        continue;
                    }
                    Track track = new Track();
                    track.Duration = parts[i];
                    zone.queue.Add(track);
                }
                zone.savedTracks = new ArrayList(zone.queue);
                Zones.Add(zone);
                found.Add(zone);
            }
            Thread thread = new Thread(delegate()
            {
                while (Application.OpenForms.Count == 0 || !Application.OpenForms[0].IsHandleCreated)
                {
                    Thread.Sleep(200);
                }
                foreach (ZonePlayer zone in found)
                {
                    if (OnZoneAdded != null) OnZoneAdded(zone);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        internal static void Removed(ZonePlayer zone)
        {
            if (OnZoneRemoved != null) OnZoneRemoved(zone);
        }

        void Say(string action)
        {
            Console.WriteLine(Name + ": " + action);
        }

        public string Status
        {
            get { return status; }
            set
            {
                if (value != status) Say("status " + (value ?? "cleared"));
                status = value;
            }
        }

        public int Volume
        {
            get { return volume; }
            set { volume = value; Say("volume " + value); }
        }

        public bool Mute
        {
            get { return mute; }
            set { mute = value; Say(value ? "muted" : "unmuted"); }
        }

        public bool Shuffle
        {
            get { return shuffle; }
            set { shuffle = value; Say("shuffle " + (value ? "on" : "off")); }
        }

        public void RefreshShareIndex()
        {
            Say("refreshing the share index");
        }

        public void InstallCommand(string name, string url)
        {
            commands[name] = url;
            Say("command \"" + name + "\" installed: " + url);
        }

        public void Play()
        {
            Playing = "playing";
            Say("play");
        }

        public void Pause()
        {
            Playing = "paused";
            Say("pause");
        }

        public void Stop()
        {
            Playing = "stopped";
            Say("stop");
        }

        public void Next()
        {
            Say("next track");
        }

        public void LeaveGroup()
        {
            Say("left its group");
        }

        public void ClearQueue()
        {
            queue.Clear();
            Say("queue cleared");
        }

        public void Subscribe()
        {
            Say("subscribed to its events");
        }

        /// <summary>
        /// Only the queue, "Q:0", holds tracks here; a count of 0 means all from start.
        /// </summary>
        public ArrayList Browse(string id, int start, int count)
        {
            ArrayList result = new ArrayList();
            if (id != "Q:0" || start >= queue.Count) return result;
            if (count == 0 || start + count > queue.Count) count = queue.Count - start;
            result.AddRange(queue.GetRange(start, count));
            return result;
        }

        public void LoadMetaData(Track track)
        {
            // The stand-in's tracks carry their durations from the zones setting already.
        }

        public Folder FindFolder(string parentId, string title)
        {
            return savedQueues.Contains(parentId + title) ? new Folder(parentId + title) : null;
        }

        public void AddSavedPlaylistToQueue(string id, int position)
        {
            if (savedQueues.Contains(id)) queue.InsertRange(position, savedTracks);
            Say("saved queue " + id + " added to the queue at " + position);
        }
    }
}
