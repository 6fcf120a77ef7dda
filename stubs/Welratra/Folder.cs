// Stand-in for the outside Welratra zone-player library: a container on a player, such as a
// saved queue.
namespace Welratra
{
    public class Folder
    {
        string id;

        public Folder(string id)
        {
            this.id = id;
        }

        public string getPlaylistID()
        {
            return id;
        }
    }
}
