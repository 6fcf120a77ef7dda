// Stand-in for the outside Welratra zone-player library: a command that a zone player runs by
// fetching its URL from the program's web host.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace Welratra
{
    public class ZoneCommand
    {
        [AttributeUsage(AttributeTargets.Class)]
        public class CommandNameAttribute : Attribute
        {
            public string Name;

            public CommandNameAttribute(string name)
            {
                Name = name;
            }
        }

        public static CommandQueue Queue = new CommandQueue();
        static Hashtable commands = new Hashtable();

        public ZonePlayer Zone;
        public string Message;
        public string Sound;
        public DateTime When;
        public DateTime CreateTime;
        public bool HasExecuted;
        string status;
        string[] arguments;
        int nextIndex;
        string priorPlaying;
        bool responseEnded;
        bool seen;

        public static void RegisterCommands(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                object[] names = type.GetCustomAttributes(typeof(CommandNameAttribute), false);
                if (names.Length > 0 && type.IsSubclassOf(typeof(ZoneCommand)))
                {
                    commands[((CommandNameAttribute)names[0]).Name.ToLower()] = type;
                }
            }
        }

        /// <summary>
        /// "/wake" runs the command registered as "wake", the bare "/" runs "test". Returns once the
        /// queue has run the command, when it is due, or has found it still waiting, so that a
        /// Message set by Execute goes out with the response.
        /// </summary>
        public static ZoneCommand New(ZonePlayer zone, string filePath, string queryString)
        {
            string name = filePath.Replace("/", "").ToLower();
            Type type = (Type)commands[name == "" ? "test" : name];
            if (type == null) throw new ArgumentException("Unknown zone command: " + name);

            ZoneCommand cmd = (ZoneCommand)Activator.CreateInstance(type);
            cmd.Zone = zone;
            cmd.arguments = (queryString ?? "").Split(',');
            cmd.CreateTime = DateTime.Now;
            cmd.When = cmd.CreateTime;
            cmd.priorPlaying = zone.Playing;
            cmd.Load();
            lock (cmd)
            {
                Queue.Add(cmd);
                while (!cmd.seen) Monitor.Wait(cmd);
            }
            return cmd;
        }

        public string Status
        {
            get { return status; }
            set
            {
                status = value;
                Zone.Status = value;
            }
        }

        public virtual void Load() { }
        public virtual void Execute() { }
        public virtual void ResponseEnded() { }
        public virtual void Waiting() { }

        /// <summary>
        /// One pass of the queue over this command.
        /// </summary>
        internal void Pass()
        {
            try
            {
                if (When <= DateTime.Now)
                {
                    Queue.Remove(this);
                    Execute();
                    HasExecuted = true;
                }
                else
                {
                    Waiting();
                }
                // The stand-in can't hear a player finish playing the response.
                if (!responseEnded)
                {
                    responseEnded = true;
                    ResponseEnded();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Zone command " + GetType().Name + " failed: " + e.Message);
            }
            lock (this)
            {
                seen = true;
                Monitor.PulseAll(this);
            }
        }

        protected string nextArgument(string def)
        {
            if (nextIndex >= arguments.Length || arguments[nextIndex] == "") return def;
            return arguments[nextIndex++];
        }

        /// <summary>
        /// "now", "+15" (minutes from CreateTime) or a time of day such as "8:30" or "8:30pm",
        /// which means the next such time.
        /// </summary>
        protected DateTime ParseTime(string text)
        {
            if (text == "now") return CreateTime;
            if (text.StartsWith("+")) return CreateTime.AddMinutes(int.Parse(text.Substring(1)));
            DateTime time = CreateTime.Date + DateTime.Parse(text, CultureInfo.InvariantCulture).TimeOfDay;
            return time > CreateTime ? time : time.AddDays(1);
        }

        protected void Wait(int ms)
        {
            Thread.Sleep(ms);
        }

        protected void FixWait()
        {
            Thread.Sleep(250);
        }

        protected void ResumePriorMusic()
        {
            Zone.Playing = priorPlaying;
            Console.WriteLine(Zone.Name + ": back to " + priorPlaying + " as before the command");
        }
    }
}
