using System;
using System.IO;
using System.Net.Sockets;

namespace ValreTix.Security.EventArguments
{
    /// <summary>
    /// An accepted connection: its socket and the secured stream over it.
    /// </summary>
    public class OnConnectArgs : EventArgs
    {
        public Socket Socket { get; set; }
        public Stream Stream { get; set; }
    }
}
