// SHELL ONLY (issue 7 open): the members the program calls, so the build passes.
using System;
using System.Collections;
using System.Reflection;

namespace Welratra
{
    public class Track { public string Duration; }
    public class Folder { public string getPlaylistID() { return null; } }
    public class CommandQueue : ArrayList { }
    public class ZoneDiscovery
    {
        public ZonePlayer FindByAddress(string address) { return null; }
        public void Clear() { }
    }
    public class ZonePlayer
    {
        public delegate void ZoneEventHandler(ZonePlayer zone);
        public static event ZoneEventHandler OnZoneAdded;
        public static event ZoneEventHandler OnZoneRemoved;
        public static ZoneDiscovery Zones = new ZoneDiscovery();
        public static void WaitForDiscovery() { }
        public string Status;
        public int Volume;
        public bool Mute;
        public bool Shuffle;
        public void RefreshShareIndex() { throw new NotImplementedException(); }
        public void InstallCommand(string name, string url) { }
        public void Play() { }
        public void Pause() { }
        public void Stop() { }
        public void Next() { }
        public void LeaveGroup() { }
        public void ClearQueue() { }
        public void Subscribe() { }
        public ArrayList Browse(string id, int start, int count) { return new ArrayList(); }
        public void LoadMetaData(Track track) { }
        public Folder FindFolder(string parentId, string title) { return null; }
        public void AddSavedPlaylistToQueue(string id, int position) { }
    }
    public class ZoneCommand
    {
        [AttributeUsage(AttributeTargets.Class)]
        public class CommandNameAttribute : Attribute
        {
            public string Name;
            public CommandNameAttribute(string name) { Name = name; }
        }
        public static CommandQueue Queue = new CommandQueue();
        public static void RegisterCommands(Assembly assembly) { }
        public static ZoneCommand New(ZonePlayer zone, string filePath, string queryString) { throw new NotImplementedException(); }
        public ZonePlayer Zone;
        public string Message;
        public string Sound;
        public string Status;
        public DateTime When;
        public DateTime CreateTime;
        public bool HasExecuted;
        public virtual void Load() { }
        public virtual void Execute() { }
        public virtual void ResponseEnded() { }
        public virtual void Waiting() { }
        protected string nextArgument(string def) { return def; }
        protected DateTime ParseTime(string text) { return CreateTime; }
        protected void Wait(int ms) { }
        protected void FixWait() { }
        protected void ResumePriorMusic() { }
    }
}
