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
            TlsProtocolHandler TlsProtocolHandler;
            TlsServerHandler TlsServer;
            TlsProtocolHandler = new TlsProtocolHandler(OuterStream);
            TlsServer = new TlsServerHandler(this);
            TlsProtocolHandler.Connect(TlsServer);
            return TlsProtocolHandler.Stream;
        }

        public void Listen(IPAddress Address, int Port)
        {
            TcpListener TcpListener;
            TcpListener = new TcpListener(Address, Port);
            new Thread(Listen) { IsBackground = true }.Start(TcpListener);
        }

        private void Listen(object State)
        {
            OnConnectArgs OnConnectArgs;
            TcpListener TcpListener;
            Socket Socket;
            Stream Stream;
            TcpListener = State as TcpListener;
            TcpListener.Start();
            while (true)
            {
                Socket = TcpListener.AcceptSocket();
                Stream = Connect(new NetworkStream(Socket));
                OnConnectArgs = new OnConnectArgs();
                OnConnectArgs.Socket = Socket;
                OnConnectArgs.Stream = Stream;
                if (OnConnect != null)
                {
                    OnConnect(OnConnectArgs);
                }
            }
        }
    }
}
