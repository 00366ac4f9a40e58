using ValreTix.Security.Enums;
using ValreTix.Security.EventArguments;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.X509;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;


namespace ValreTix.Security
{
    public class TlsClientBouncyCastle : TlsBouncyCastle, ITlsClientSecurity
    {
        public TlsClientBouncyCastle() { }

        /// <summary>
        /// Always reports the same provider, whatever is configured, and has no setter.
        /// </summary>
        public HttpProvider? HttpProvider
        {
            get { return Enums.HttpProvider.SolmeRa; }
        }

        #region Add cipher suites
        /// <summary>
        /// The default order is AES-128, then AES-256, then 3DES, each with RSA, DHE-DSS and
        /// DHE-RSA key exchange. Replacing the list through the setter changes what later
        /// connections offer.
        /// </summary>
        List<TlsCipher> tlsCipherSuite = new List<TlsCipher>()
        {
            TlsCipher.TLS_RSA_WITH_AES_128_CBC_SHA,
            TlsCipher.TLS_DHE_DSS_WITH_AES_128_CBC_SHA,
            TlsCipher.TLS_DHE_RSA_WITH_AES_128_CBC_SHA,
            TlsCipher.TLS_RSA_WITH_AES_256_CBC_SHA,
            TlsCipher.TLS_DHE_DSS_WITH_AES_256_CBC_SHA,
            TlsCipher.TLS_DHE_RSA_WITH_AES_256_CBC_SHA,
            TlsCipher.TLS_RSA_WITH_3DES_EDE_CBC_SHA,
            TlsCipher.TLS_DHE_DSS_WITH_3DES_EDE_CBC_SHA,
            TlsCipher.TLS_DHE_RSA_WITH_3DES_EDE_CBC_SHA
        };

        public List<TlsCipher> TlsCipherSuite
        {
            get { return tlsCipherSuite; }
            set { tlsCipherSuite = value; }
        }
        #endregion

        /// <summary>
        /// The handshake runs inside Connect, so certificates, keys and trusted roots must be set
        /// before this call. A failed handshake throws here.
        /// </summary>
        public Stream TlsStream(string Address, Stream OuterStream)
        {
            TlsLoggingClient tlsClient = new TlsLoggingClient(this, Address);

            TlsClientProtocol tlsHandler = new TlsClientProtocol(OuterStream, new Org.BouncyCastle.Security.SecureRandom());
            tlsHandler.Connect(tlsClient);
            return tlsHandler.Stream;
        }

        public Stream OpenStream(string Address, int Port)
        {
            Stream theOuterStream;

            // IPv4 only, as in the plain client; the socket closes with the TLS stream, or when
            // the connect or the handshake fails.
            Socket theSocket = new Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
            try
            {
                theSocket.Connect(Address, Port);

                theOuterStream = new NetworkStream(theSocket, true);

                return TlsStream(Address, theOuterStream);
            }
            catch
            {
                theSocket.Close();
                throw;
            }
        }

        #region ITls members

        public virtual void ModifyCredentials(ModifyCredentialArgs args)
        {
            // do nothing            
        }


        public virtual void ModifyBindings(ModifyBindingsArgs args)
        {
            // do nothing
        }
        #endregion
    }
}
