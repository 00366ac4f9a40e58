using ValreTix.Security;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.Pkix;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.X509;

internal class TlsServerHandler : DefaultTlsServer, TlsAuthentication
{
    /// <summary>The TLS server.</summary>
    private TlsServerBouncyCastle server;
    
    /// <summary>Initializes a new instance of the TlsServerHandler class.</summary>
    /// <param name="server">The TLS server.</param>
    public TlsServerHandler(TlsServerBouncyCastle server)
    {
        this.server = server;
    }
    
    #region DefaultTlsServer Members

    public override TlsCredentials GetCredentials()
    {
        // RSA key exchange encrypts to the key; the DHE suites sign with it.
        if (TlsUtilities.GetKeyExchangeAlgorithm(mSelectedCipherSuite) == KeyExchangeAlgorithm.RSA)
            return new DefaultTlsEncryptionCredentials(mContext, server.ClientCertificate, server.ClientPrivateKey);
        return GetClientCredentials(null);
    }
    
    public override int GetSelectedCipherSuite()
    {
        return mSelectedCipherSuite = mOfferedCipherSuites[0];
    }
    
    public override byte GetSelectedCompressionMethod()
    {
        return CompressionMethod.cls_null;
    }
    
	#endregion
	
	#region TlsAuthentication Members
    
    public void NotifyServerCertificate(Certificate serverCertificate)
    {
        // The peer's chain is checked against this server's trusted roots, as the client checks the server's.
        new ClientTlsAuthentication(server, null).NotifyServerCertificate(serverCertificate);
    }
    
    
    public TlsCredentials GetClientCredentials(CertificateRequest certificateRequest)
    {
        return new DefaultTlsSignerCredentials(mContext, server.ClientCertificate,server.ClientPrivateKey);
    }

	#endregion
}
