/*
 * Accepts TLS 1.2 clients with the Windows SslStream. Listen starts a background accept loop, and
 * each accepted socket gets its own thread that runs Connect. Connect authenticates with
 * Certificate, optionally asks for a client certificate, and passes CheckCRL as the revocation
 * switch. A handshake that fails with an IOException or AuthenticationException closes its socket.
 * Otherwise the socket and the SslStream are passed to the OnConnect handlers.
 */
using ValreTix.Security.Delegates;
using ValreTix.Security.EventArguments;
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace ValreTix.Security
{
    public class TlsServerWindows : ITlsServerSecurity, ITlsBase
    {
        private X509Certificate2 certificate;
        private bool clientAuthentication;
        private RemoteCertificateValidationCallback certificateValidationCallback;
        private OnConnectDelegate onConnect;
        private bool checkCrl;
        private bool checkHostName;

        public TlsServerWindows()
        {
            CertificateValidationCallback = null;
            Certificate = new X509Certificate2();
        }

        public TlsServerWindows(X509Certificate2 Certificate)
        {
            CertificateValidationCallback = null;
            this.Certificate = Certificate;
        }

        public X509Certificate2 Certificate
        {
            get
            {
                return certificate;
            }

            set
            {
                certificate = value;
            }
        }

        public bool ClientAuthentication
        {
            get
            {
                return clientAuthentication;
            }

            set
            {
                clientAuthentication = value;
            }
        }

        public RemoteCertificateValidationCallback CertificateValidationCallback
        {
            get
            {
                return certificateValidationCallback;
            }

            set
            {
                certificateValidationCallback = value;
            }
        }

        public Stream Connect(Stream OuterStream)
        {
            SslStream SslStream;
            // Passing false ties OuterStream to the SslStream, so disposing the returned stream
            // disposes the NetworkStream made in Listen. That NetworkStream does not own the
            // socket, so the socket in OnConnectArgs must be closed on its own.
            SslStream = new SslStream(OuterStream, false, CertificateValidationCallback);
            // When ClientAuthentication is true, the server requests a client certificate.
            // CertificateValidationCallback, when set, then decides whether the client's
            // certificate, or its absence, is accepted.
            SslStream.AuthenticateAsServer(Certificate, ClientAuthentication, SslProtocols.Tls12, CheckCRL);
            return SslStream;
        }

        public event OnConnectDelegate OnConnect
        {
            add
            {
                // Combine and Remove return a new delegate instead of changing the old one, so a
                // client thread that has already read onConnect still invokes the handlers it saw
                // at that moment.
                onConnect = (OnConnectDelegate)Delegate.Combine(onConnect, value);
            }

            remove
            {
                onConnect = (OnConnectDelegate)Delegate.Remove(onConnect, value);
            }
        }

        public void Listen(IPAddress Address, int Port)
        {
            TcpListener TcpListener;
            TcpListener = new TcpListener(Address, Port);
            // The listener is started on the background thread, so Listen returns at once.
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
                    catch (Exception e) when (e is IOException || e is AuthenticationException)
                    {
                        // A failed or broken off handshake closes its socket.
                        Socket.Close();
                        return;
                    }
                    OnConnectArgs = new OnConnectArgs();
                    OnConnectArgs.Socket = Socket;
                    OnConnectArgs.Stream = Stream;
                    onConnect?.Invoke(OnConnectArgs);
                }) { IsBackground = true }.Start();
            }
        }

        public bool CheckCRL
        {
            get
            {
                return checkCrl;
            }
            set
            {
                checkCrl = value;
            }
        }

        public bool CheckHostName
        {
            get
            {
                return checkHostName;
            }
            set
            {
                checkHostName = value;
            }
        }
    }
}
