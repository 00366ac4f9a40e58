/*
 * Sends data with no encryption: OpenStream connects a TCP socket and TlsStream hands the network
 * stream back unchanged. The credential and binding hooks do nothing, and the other properties
 * only store values.
 */
using System.IO;
using System.Net.Sockets;
using ValreTix.Security.EventArguments;
using ValreTix.Security.Enums;

namespace ValreTix.Security
{
    public class TlsClientNone : ITlsClientSecurity
    {
        bool checkCRL;
        public bool CheckCRL
        {
            get { return checkCRL; }
            set { checkCRL = value; }
        }

        /// <summary>
        /// Null until set, because this class gives no provider of its own.
        /// </summary>
        HttpProvider? httpProvider;
        public HttpProvider? HttpProvider
        {
            get { return httpProvider; }
            set { httpProvider = value; }
        }

        bool checkHostName;
        public bool CheckHostName
        {
            get { return checkHostName; }
            set { checkHostName = value; }
        }

        public Stream TlsStream(string Address, Stream OuterStream)
        {
            // No TLS layer is added, so the caller reads and writes plain bytes.
            return OuterStream;
        }

        #region ITls members

        public Stream OpenStream(string Address, int Port)
        {
            Stream theOuterStream;

            // InterNetwork limits the connection to IPv4.
            Socket theSocket = new Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
            try
            {
                theSocket.Connect(Address, Port);
            }
            catch
            {
                // The socket is closed here because no stream owns it yet; the original exception
                // is rethrown.
                theSocket.Close();
                throw;
            }

            // The network stream owns the socket, so disposing it closes the socket.
            theOuterStream = new NetworkStream(theSocket, true);

            return TlsStream(Address, theOuterStream);
        }

        public void ModifyCredentials(ModifyCredentialArgs args)
        {
            // do nothing
        }

        public void ModifyBindings(ModifyBindingsArgs args)
        {
            // do nothing
        }
        #endregion

    }
}
