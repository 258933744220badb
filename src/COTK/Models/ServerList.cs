/*
 * Stores a protobuf-serialized list of game servers as four parallel lists: address, port, name
 * and a busy flag. AddServer appends to all four, so one index addresses one server. IsBusy and
 * GetServer read by that index and fall back to defaults when it is out of range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace COTK.Models
{
    [ProtoContract]
    public class ServerList
    {
        public ServerList()
        {

        }

        [ProtoMember(1)]
        private List<string> addresses = new List<string>();

        [ProtoMember(2)]
        private List<int> ports = new List<int>();

        [ProtoMember(3)]
        private List<string> serverNames = new List<string>();

        [ProtoMember(4)]
        private List<bool> status = new List<bool>();


        public void AddServer(string name , string address, int port, bool isBusy)
        {
            addresses.Add(address);
            ports.Add(port);
            serverNames.Add(name);
            status.Add(isBusy);
        }


        public bool IsBusy(int index)
        {
            if (index >= 0 && index < status.Count)
            {
                return status[index];
            }
            return false;
        }

        /// <summary>
        /// Out values start as empty strings and 0, so an out-of-range index yields those rather
        /// than throwing.
        /// </summary>
        public void GetServer(int index, out string address, out int port,out string name)
        {
            address = string.Empty;
            port = 0;
            name = string.Empty;
            if (index >= 0 && index < addresses.Count && index < ports.Count)
            {
                address = addresses[index];
                port = ports[index];
                name = serverNames[index];
            }
        }


        public int Count
        {
            get
            {
                return addresses.Count;
            }
        }
    }
}
