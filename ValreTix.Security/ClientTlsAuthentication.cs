using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ValreTix.Security;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.Pkix;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Utilities.Collections;

internal class ClientTlsAuthentication : TlsAuthentication
{
    /// <summary>The TLS client.</summary>
    private TlsBouncyCastle tlsClient;
    /// <summary>The context.</summary>
    private TlsClientContext context;

    /// <summary>Initializes a new instance of the ClientTlsAuthentication class.</summary>
    /// <param name="client">The TLS client.</param>
    /// <param name="context">The client context.</param>
    public ClientTlsAuthentication(TlsBouncyCastle client, TlsClientContext context)
    {
        tlsClient = client;
        this.context = context;
    }

    #region TlsAuthentication Members

    /// <summary>Notifies the server certificate.</summary>
    /// <param name="serverCertificate">The server certificate.</param>
    public void NotifyServerCertificate(Certificate serverCertificate)
    {
        Logger.Log("Certificate Chain received:");
        Logger.Log(CertificateDescriber.DescribeChain(serverCertificate));

        // Store all trusted roots
        ISet trustAnchors = tlsClient.TrustedAnchors;
        if (trustAnchors.Count == 0)
            throw new Exception("Must have at least one trusted root");

        IList rootCerts = new ArrayList();
        IX509Store rootStore = X509StoreFactory.Create(
            "Certificate/Collection",
            new X509CollectionStoreParameters(rootCerts));

        // Store intermediate certificates 
        IList intermediateCerts = new ArrayList();

        // Include intermediate certificates to the list
        X509CertificateStructure[] chain = serverCertificate.GetCertificateList();
        for (int i = 0; i < chain.Length; ++i)
        {
            X509CertificateStructure structure = chain[i];
            // Convert to X509 certificate
            intermediateCerts.Add(new X509Certificate(structure));
        }

        // Create certificate path object
        PkixCertPath certPath = new PkixCertPath(intermediateCerts);

        // Create certification path validator
        PkixCertPathValidator validator = new PkixCertPathValidator();

        // Create parameter
        PkixParameters parameters = new PkixParameters(trustAnchors);
        parameters.AddStore(rootStore);
        parameters.SetAdditionalLocationsEnabled(tlsClient.CheckCRL);
        parameters.IsRevocationEnabled = tlsClient.CheckCRL;

        // Validate certification path
        validator.Validate(certPath, parameters);

        X509Certificate serverCert = new X509Certificate(serverCertificate.GetCertificateList()[0]);
        IList subjectDN = serverCert.SubjectDN.GetValueList(X509Name.CN);
        // The names of the server: the DNS and IP entries of the subject alternative names, or else the first CN
        List<string> names = new List<string>();
        ICollection altNames = serverCert.GetSubjectAlternativeNames();
        if (altNames != null)
            foreach (IList altName in altNames)
                if ((int)altName[0] == GeneralName.DnsName)
                    names.Add((string)altName[1]);
                else if ((int)altName[0] == GeneralName.IPAddress) // "#" and the address bytes in hex
                    names.Add(new System.Net.IPAddress(Org.BouncyCastle.Utilities.Encoders.Hex.Decode(((string)altName[1]).Substring(1))).ToString());

        if (subjectDN.Count == 0 && names.Count == 0)
            throw new TlsFatalAlert(AlertDescription.unrecognized_name);
        if (!tlsClient.CheckHostName)
            return;
        if (names.Count == 0)
            names.Add(subjectDN[0].ToString());
        // Check valid certificate name: letter case aside, and "*." standing for the first label of the host only,
        // in a name of three labels or more
        string host = tlsClient.RemoteHostName ?? "";
        string parent = host.IndexOf('.') > 0 ? host.Substring(host.IndexOf('.')) : null;
        if (!names.Exists(name => string.Equals(name, host, StringComparison.OrdinalIgnoreCase)
                || (name.StartsWith("*.") && name.IndexOf('.', 2) > 0 && string.Equals(name.Substring(1), parent, StringComparison.OrdinalIgnoreCase))))
            throw new TlsFatalAlert(AlertDescription.unrecognized_name);
    }

    /// <summary>Gets the client credentials.</summary>
    /// <param name="certificateRequest">The certificate request.</param>
    /// <returns>Returns client credentials.</returns>
    public TlsCredentials GetClientCredentials(CertificateRequest certificateRequest)
    {
        Certificate certificate = tlsClient.ClientCertificate;
        Logger.Log("Credentials Sent:");
        Logger.Log(CertificateDescriber.DescribeChain(certificate));
        return new DefaultTlsSignerCredentials(this.context, certificate, tlsClient.ClientPrivateKey);
    }
    
	#endregion
}
