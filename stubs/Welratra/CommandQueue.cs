// Stand-in for the outside Welratra zone-player library: the commands waiting to run, run on a
// background thread once their time has come.
using System.Collections;
using System.Threading;

namespace Welratra
{
    public class CommandQueue : ArrayList
    {
        Thread thread;
        bool added;

        public override int Add(object value)
        {
            lock (this)
            {
                if (thread == null)
                {
                    thread = new Thread(Run);
                    thread.IsBackground = true;
                    thread.Start();
                }
                int index = base.Add(value);
                added = true;
                Monitor.Pulse(this);
                return index;
            }
        }

        public override void Remove(object obj)
        {
            lock (this) base.Remove(obj);
        }

        void Run()
        {
            while (true)
            {
                ZoneCommand[] commands;
                lock (this)
                {
                    commands = (ZoneCommand[])ToArray(typeof(ZoneCommand));
                }
                foreach (ZoneCommand cmd in commands)
                {
                    cmd.Pass();
                }
                lock (this)
                {
                    if (!added) Monitor.Wait(this, 1000);
                    added = false;
                }
            }
        }
    }
}
