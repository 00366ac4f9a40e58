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

    public override TlsAuthentication GetAuthentication()
    {
        return this;
    }
    
    public override CipherSuite SelectCipherSuite(CipherSuite[] CipherSuites)
    {
        return CipherSuites[0];
    }
    
    public override CompressionMethod SelectCompressionMethod(CompressionMethod[] CompressionMethods)
    {
        return CompressionMethod.NULL;
    }
    
	#endregion
	
	#region TlsAuthentication Members
    
    public void NotifyServerCertificate(Certificate serverCertificate)
    {
    }
    
    
    public TlsCredentials GetClientCredentials(CertificateRequest certificateRequest)
    {
        return new DefaultTlsSignerCredentials(context, server.ClientCertificate,server.ClientPrivateKey);
    }

	#endregion
}
