/*
 * Opens TLS 1.2 client connections with the Windows SslStream. OpenStream connects an IPv4 TCP
 * socket to the given address and port, wraps it in a NetworkStream that owns the socket, and
 * hands that stream to TlsStream, which runs the client handshake. The certificate held by the
 * object is offered as the client certificate. ValidateServerCertificate judges the server's
 * certificate when it is set; when it is null, the platform's default checks apply. CheckCRL
 * decides whether revocation is checked during the handshake.
 */
using ValreTix.Security.Delegates;
using ValreTix.Security.Enums;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace ValreTix.Security
{
    public class TlsClientWindows : ITlsClientSecurity, ITlsBase
    {
        private bool checkCrl = false;
        private bool checkHostName = false;
        private HttpProvider? httpProvider = null;
        private X509Certificate2 certificate;
        private RemoteCertificateValidationCallback validateServerCertificate;

        public bool CheckCRL { get => checkCrl; set => checkCrl = value; }
        public bool CheckHostName { get => checkHostName; set => checkHostName = value; }
        public HttpProvider? HttpProvider { get => httpProvider; set => httpProvider = value; }
        private System.Collections.Generic.List<SslPolicyErrors> IgnoreSslPolicyErrors = new System.Collections.Generic.List<SslPolicyErrors>(new SslPolicyErrors[]
        {
            SslPolicyErrors.RemoteCertificateNameMismatch
        });

        public TlsClientWindows()
        {
            ValidateServerCertificate = null;
            Certificate = new X509Certificate2();
        }

        public TlsClientWindows(X509Certificate2 Certificate)
        {
            ValidateServerCertificate = null;
            this.Certificate = Certificate;
        }

        public System.Collections.Generic.List<SslPolicyErrors> IgnoredSslPolicyErrors
        {
            get
            {
                return IgnoreSslPolicyErrors;
            }
            set
            {
                IgnoreSslPolicyErrors = value;
            }
        }

        public X509Certificate2 Certificate { get => certificate; set => certificate = value; }
        public RemoteCertificateValidationCallback ValidateServerCertificate { get => validateServerCertificate; set => validateServerCertificate = value; }

        public Stream TlsStream(string Address, Stream OuterStream)
        {
            SslStream SslStream;
            X509Certificate2Collection X509Certificate2Collection;
            // Passing false for leaveInnerStreamOpen means that disposing the SslStream also
            // disposes OuterStream, and when the stream comes from OpenStream this closes the
            // socket as well.
            SslStream = new SslStream(OuterStream, false, ValidateServerCertificate);
            X509Certificate2Collection = new X509Certificate2Collection(Certificate);
            // Address is the target host name that the server certificate is matched against. The
            // handshake is limited to TLS 1.2, and a failure throws out of this method.
            SslStream.AuthenticateAsClient(Address, X509Certificate2Collection, SslProtocols.Tls12, CheckCRL);
            return SslStream;
        }

        public Stream OpenStream(string Address, int Port)
        {
            Socket Socket;
            Stream Stream;
            // InterNetwork limits the socket to IPv4, so Connect only tries the IPv4 addresses
            // that Address resolves to.
            Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                Socket.Connect(Address, Port);
                Stream = new NetworkStream(Socket, true);
                return TlsStream(Address, Stream);
            }
            catch
            {
                // If either the connect or the handshake fails, the socket is closed before the
                // exception is rethrown, so the caller is never left holding an open socket
                // without a stream.
                Socket.Close();
                throw;
            }
        }

        public virtual void ModifyCredentials(EventArguments.ModifyCredentialArgs args)
        {
        }

        public virtual void ModifyBindings(EventArguments.ModifyBindingsArgs args)
        {
        }
    }
}
