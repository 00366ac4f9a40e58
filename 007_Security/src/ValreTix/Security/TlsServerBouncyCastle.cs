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
            TlsProtocolHandler.Accept(TlsServer);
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
