using System.IO;
using System.Net;
using ValreTix.Security.Delegates;

namespace ValreTix.Security
{
    /// <summary>
    /// A server that listens on an address and port and raises OnConnect with each secured stream.
    /// </summary>
    public interface ITlsServerSecurity
    {
        event OnConnectDelegate OnConnect;
        Stream Connect(Stream OuterStream);
        void Listen(IPAddress Address, int Port);
    }
}
