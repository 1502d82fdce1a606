// Stand-in for an LXI chassis (see LxiDevice.cs): one client connection.
using System;
using System.Collections.Generic;

namespace Obnotra.LxiStandIn
{
    /// <summary>
    /// A client session: one connection to the RPC port.
    /// </summary>
    public sealed class Session
    {
        internal Session(int id, string address)
        {
            Id = id;
            Address = address;
            Token = Guid.NewGuid().ToString("N");
            ForeignSessions = new HashSet<int>();
        }

        /// <summary>The zero-based id of the session.</summary>
        public int Id { get; private set; }

        /// <summary>The address of the client.</summary>
        public string Address { get; private set; }

        /// <summary>The token another client needs to use this session.</summary>
        public string Token { get; private set; }

        /// <summary>Ids of the foreign sessions this session has opened with their tokens.</summary>
        public HashSet<int> ForeignSessions { get; private set; }
    }
}
