/*
 * Accepts TLS clients with the Bouncy Castle protocol stack. Listen starts a background accept
 * loop, and each accepted socket runs the server handshake on its own thread through Connect,
 * which builds its TlsServerHandler from this object. A client whose handshake throws an
 * IOException is dropped. Every other client is handed to OnConnect together with its socket and
 * its decrypted stream.
 */
using ValreTix.Security.Delegates;
using ValreTix.Security.EventArguments;
using Org.BouncyCastle.Crypto.Tls;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ValreTix.Security
{
    public class TlsServerBouncyCastle : TlsBouncyCastle, ITlsServerSecurity, ITlsBase
    {
        public event OnConnectDelegate OnConnect;

        public Stream Connect(Stream OuterStream)
        {
            TlsServerProtocol TlsProtocolHandler;
            TlsServerHandler TlsServer;
            TlsProtocolHandler = new TlsServerProtocol(OuterStream, new Org.BouncyCastle.Security.SecureRandom());
            TlsServer = new TlsServerHandler(this);
            // Accept blocks until the handshake finishes and throws if it fails. The returned
            // Stream reads and writes application data in plain form, with encryption carried out
            // over OuterStream.
            TlsProtocolHandler.Accept(TlsServer);
            return TlsProtocolHandler.Stream;
        }

        public void Listen(IPAddress Address, int Port)
        {
            TcpListener TcpListener;
            TcpListener = new TcpListener(Address, Port);
            // The listener is only created here and is started on the background thread, so Listen
            // returns at once and a failure to bind shows up on that thread, not in the caller.
            new Thread(Listen) { IsBackground = true }.Start(TcpListener);
        }

        private void Listen(object State)
        {
            TcpListener TcpListener;
            TcpListener = State as TcpListener;
            TcpListener.Start();
            while (true)
            {
                Socket Socket = TcpListener.AcceptSocket();
                // Each client is served on a thread of its own, so one that is slow to handshake
                // holds up no other.
                new Thread(() =>
                {
                    OnConnectArgs OnConnectArgs;
                    Stream Stream;
                    try
                    {
                        Stream = Connect(new NetworkStream(Socket));
                    }
                    catch (IOException)
                    {
                        // A failed or broken off handshake closes its socket.
                        Socket.Close();
                        return;
                    }
                    OnConnectArgs = new OnConnectArgs();
                    OnConnectArgs.Socket = Socket;
                    OnConnectArgs.Stream = Stream;
                    OnConnect?.Invoke(OnConnectArgs);
                }) { IsBackground = true }.Start();
            }
        }
    }
}
