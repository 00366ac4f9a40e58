namespace ValreTix.Security
{
    /// <summary>
    /// Cipher suites a client can offer, valued by their IANA (RFC 5246) codes.
    /// </summary>
    public enum TlsCipher
    {
        TLS_RSA_WITH_3DES_EDE_CBC_SHA = 0x000A,
        TLS_DHE_DSS_WITH_3DES_EDE_CBC_SHA = 0x0013,
        TLS_DHE_RSA_WITH_3DES_EDE_CBC_SHA = 0x0016,
        TLS_RSA_WITH_AES_128_CBC_SHA = 0x002F,
        TLS_DHE_DSS_WITH_AES_128_CBC_SHA = 0x0032,
        TLS_DHE_RSA_WITH_AES_128_CBC_SHA = 0x0033,
        TLS_RSA_WITH_AES_256_CBC_SHA = 0x0035,
        TLS_DHE_DSS_WITH_AES_256_CBC_SHA = 0x0038,
        TLS_DHE_RSA_WITH_AES_256_CBC_SHA = 0x0039
    }
}
