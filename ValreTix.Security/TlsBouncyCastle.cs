/*
 * Holds the BouncyCastle client credentials and trust roots for TLS clients. Either loader fills
 * ClientCertificate and ClientPrivateKey, replacing what an earlier call stored. AddTrustedRoot
 * adds parsed roots to a list, and each read of TrustedAnchors rebuilds a PKIX anchor set from
 * that list. CheckCRL, CheckHostName and RemoteHostName are only stored here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;


namespace ValreTix.Security
{
    public class TlsBouncyCastle : ITlsBase
    {
        public TlsBouncyCastle()
        {
            // Starts empty, so TrustedAnchors yields an empty set until AddTrustedRoot is called.
            TrustedRoots = new List<X509Certificate>();
        }

        bool checkCRL;
        public bool CheckCRL
        {
            get { return checkCRL; }
            set { checkCRL = value; }
        }
        bool checkHostName;
        public bool CheckHostName
        {
            get { return checkHostName; }
            set { checkHostName = value; }
        }
        string remoteHostName;
        public string RemoteHostName
        {
            get { return remoteHostName; }
            set { remoteHostName = value; }
        }

        Certificate clientCertificate;
        internal Certificate ClientCertificate
        {
            get { return clientCertificate; }
            set { clientCertificate = value; }
        }
        AsymmetricKeyParameter clientPrivateKey;
        internal AsymmetricKeyParameter ClientPrivateKey
        {
            get { return clientPrivateKey; }
            set { clientPrivateKey = value; }
        }

        /// <summary>
        /// Loads the X509 certificate and private key from byte arrays. Must invoke before connecting to the server.
        /// </summary>
        /// <param name="ClientCertificateAsArray">X509 certificate</param>
        /// <param name="ClientPrivateKeyAsArray">Unencrypted private key.</param>
        public void SetCertificateFromByteArray(byte[] ClientCertificateAsArray, byte[] ClientPrivateKeyAsArray, string Password)
        {
            IPasswordFinder pw = null;
            // A null or empty password leaves pw null, so the certificate PEM is read without a
            // password finder.
            if (!string.IsNullOrEmpty(Password))
                pw = new CertificateDescriber.StoredPasswordFinder(Password.ToCharArray());

            X509Certificate ClientCer = (X509Certificate)(new PemReader(new StreamReader(new MemoryStream(ClientCertificateAsArray)), pw)).ReadObject();
            // This reader gets no password finder, so the key PEM is read as given, and only its
            // first object is used.
            PemReader PrivateKeyReader = new PemReader(new StreamReader(new MemoryStream(ClientPrivateKeyAsArray)));
            // The first PEM object must be a key pair; any other object type makes this cast
            // throw.
            ClientPrivateKey = ((AsymmetricCipherKeyPair)PrivateKeyReader.ReadObject()).Private;

            // The TLS Certificate takes a chain, so the single certificate becomes a one-element
            // chain.
            X509CertificateStructure[] ClientCertStructure = { ClientCer.CertificateStructure };
            ClientCertificate = new Org.BouncyCastle.Crypto.Tls.Certificate(ClientCertStructure);
        }


        /// <summary>
        /// Loads the X509 certificate and private key from a pfx file. Must invoke before connecting to the server
        /// </summary>
        /// <param name="PfxData">Pfx file containing X509 certificate and private key.</param>
        /// <param name="Password">Pfx file password.</param>
        public void LoadFromPfx(byte[] PfxData, string Password)
        {
            // Password must not be null, because ToCharArray is called on it before the store is
            // opened.
            Pkcs12Store store = new Pkcs12Store(new MemoryStream(PfxData), Password.ToCharArray());
            // The first alias that has a certificate chain supplies both the chain and its key,
            // and the loop stops there.
            foreach (string alias in store.Aliases)
            {
                X509CertificateEntry[] objCert = store.GetCertificateChain(alias);

                if (objCert != null)
                {
                    X509CertificateStructure[] myCertStructures = new X509CertificateStructure[objCert.Count()];
                    int i = 0;
                    for (i = 0; i < objCert.Count(); i++)
                    {
                        // The chain keeps the store's order, so element 0 of the store's chain
                        // becomes element 0 of the TLS Certificate.
                        myCertStructures[i] = objCert[i].Certificate.CertificateStructure;
                    }
                    ClientCertificate = new Org.BouncyCastle.Crypto.Tls.Certificate(myCertStructures);
                    ClientPrivateKey = store.GetKey(alias).Key;

                    return;
                }
            }

            // Reached when no alias has a chain, leaving any earlier certificate and key
            // unchanged.
            return;
        }

        List<X509Certificate> trustedRoots;
        protected List<X509Certificate> TrustedRoots
        {
            get { return trustedRoots; }
            set { trustedRoots = value; }
        }

        /// <summary>
        /// Adds a trusted root. Must add at least one before connecting to server.
        /// </summary>
        public void AddTrustedRoot(byte[] RootCertificate)
        {
            X509CertificateParser parser = new X509CertificateParser();
            X509Certificate root = parser.ReadCertificate(RootCertificate);
            TrustedRoots.Add(root);
        }

        internal Org.BouncyCastle.Utilities.Collections.ISet TrustedAnchors
        {
            get
            {
                Org.BouncyCastle.Utilities.Collections.ISet result =  new Org.BouncyCastle.Utilities.Collections.HashSet();
                foreach (X509Certificate trust in TrustedRoots)
                    result.Add(new Org.BouncyCastle.Pkix.TrustAnchor(trust, null));
                return result;
            }
        }
    }
}
