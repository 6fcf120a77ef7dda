// Stand-in for the outside Welratra zone-player library: an entry of a player's queue.
namespace Welratra
{
    public class Track
    {
        public string Duration;
    }
}
