/*
 * Value type bundling a server's name, description and busy flag, filled through its
 * three-argument constructor.
 */
using COTK.Utils;
namespace CYMEZO.Utils
{
    public struct GameServerStatus
    {
        public string name;
        public string desc;
        public bool isBusy;

        public GameServerStatus(string name, string desc, bool isBusy)
        {
            this.name = name;
            this.desc = desc;
            this.isBusy = isBusy;
        }
    }



}
