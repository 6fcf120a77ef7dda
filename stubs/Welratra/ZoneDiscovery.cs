// Stand-in for the outside Welratra zone-player library: the zones found so far.
using System.Collections;

namespace Welratra
{
    public class ZoneDiscovery
    {
        ArrayList zones = new ArrayList();

        internal void Add(ZonePlayer zone)
        {
            lock (zones) zones.Add(zone);
        }

        public ZonePlayer FindByAddress(string address)
        {
            lock (zones)
            {
                foreach (ZonePlayer zone in zones)
                {
                    if (zone.Address == address) return zone;
                }
            }
            return null;
        }

        public void Clear()
        {
            ArrayList removed;
            lock (zones)
            {
                removed = new ArrayList(zones);
                zones.Clear();
            }
            foreach (ZonePlayer zone in removed) ZonePlayer.Removed(zone);
        }
    }
}
