/*
 * Runs a BouncyCastle TLS client that logs the cipher suites it offers and the one the server
 * picks, and passes server certificate checks to ClientTlsAuthentication. The offered suites and
 * the certificate-check settings come from the TlsClientBouncyCastle given at construction.
 * Certificates and chains can be turned into readable text for logging. Every log line goes
 * through Logger, which hands it to whatever handlers are registered at that moment; handlers can
 * be added and removed from any thread.
 */
using System;
using System.Threading;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using System.Collections.Generic;
using Org.BouncyCastle.Crypto.Tls;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Utilities;
using ValreTix.Security;

internal class TlsLoggingClient : DefaultTlsClient
{
    private readonly TlsClientBouncyCastle m_client;
    private string m_hostName;
    private bool ignoreCertDistinguishingName;
    private bool ignoreCertDates;

    internal TlsLoggingClient(TlsClientBouncyCastle clientBouncyCastle, string hostName)
    {
        this.m_client = clientBouncyCastle;
        this.m_hostName = hostName;
    }
    public override TlsAuthentication GetAuthentication()
    {
        // Server certificate checks are handed to ClientTlsAuthentication, which gets the same
        // client settings and the live handshake context.
        return new ClientTlsAuthentication(m_client, mContext);
    }

    internal TlsClientContext GetClientContext()
    {
        return mContext;
    }

    /// <summary>
    /// Builds the offer in the same order as the client's TlsCipherSuite list, casting each entry
    /// to its int code and logging its name. For example, a list of two suites gives a two-element
    /// array. An empty list gives an empty array.
    /// </summary>
    public override int[] GetCipherSuites()
    {
        Logger.Log("Offered Cipher Suites:");
        var suites = new int[m_client.TlsCipherSuite.Count];
        for (int i = 0; i < suites.Length; i++)
        {
            suites[i] = (int)m_client.TlsCipherSuite[i];
            Logger.Log(m_client.TlsCipherSuite[i].ToString());
        }

        return suites;
    }

    public override void NotifySelectedCipherSuite(int selectedCipherSuite)
    {
        // Casting the int back to TlsCipher logs the suite's name; a code that is not in the enum
        // is logged as its number. The base call keeps DefaultTlsClient's own handling of the
        // selection.
        Logger.Log("Selected Cipher Suite=" + (ValreTix.Security.TlsCipher)selectedCipherSuite);
        base.NotifySelectedCipherSuite(selectedCipherSuite);
    }

    public bool GetIgnoreCertDistinguishingName() { return ignoreCertDistinguishingName; }
    public void SetIgnoreCertDistinguishingName(bool value) { ignoreCertDistinguishingName = value; }
    public bool GetIgnoreCertDates() { return ignoreCertDates; }
    public void SetIgnoreCertDates(bool value) { ignoreCertDates = value; }
}

internal static class CertificateDescriber
{
    public static string DescribeCertificate(X509CertificateStructure cert)
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendLine("Certificate:");
        sb.AppendLine("  Subject: " + cert.Subject);
        sb.AppendLine("  Issuer : " + cert.Issuer);
        sb.AppendLine("  Valid : " + cert.StartDate + " to " + cert.EndDate);
        return sb.ToString();
    }

    /// <summary>
    /// Appends one block per certificate, in the order GetCertificateList returns them. An empty
    /// chain gives an empty string.
    /// </summary>
    public static string DescribeChain(Certificate certificate)
    { 
        StringBuilder sb = new StringBuilder();
       
        foreach (var cert in certificate.GetCertificateList())
        {
            sb.Append(DescribeCertificate(cert)); 
        }
        return sb.ToString();
    }

    internal class StoredPasswordFinder : IPasswordFinder
    {
        private readonly char[] password;

        /// <summary>
        /// Cloning here and in GetPassword keeps the stored password separate from the caller's
        /// array, so clearing or changing either copy leaves the other unchanged.
        /// </summary>
        public StoredPasswordFinder(char[] password)
        {
            this.password = (char[])password.Clone();
        }

        public char[] GetPassword()
        {
            return (char[])password.Clone();
        }
    }
}

internal static class Logger
{
    private static LogHandler logEvent;

    /// <summary>
    /// This is a lock-free add. CompareExchange stores the combined delegate only if logEvent still
    /// holds the value that was read. Otherwise it returns the newer value, and the loop combines
    /// again, so a handler added at the same time on another thread is not lost.
    /// </summary>
    public static void AddHandler(LogHandler handler)
    {
        LogHandler current = logEvent;
        LogHandler previous;
        do
        {
            previous = current;
            LogHandler combined = (LogHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref logEvent, combined, previous);
        }
        while (current != previous);
    }

    public static void RemoveHandler(LogHandler handler)
    {
        LogHandler current = logEvent;
        LogHandler previous;
        do
        {
            previous = current;
            // Delegate.Remove returns null once the last handler is gone, which turns off logging
            // in RaiseLogEvent.
            LogHandler remaining = (LogHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref logEvent, remaining, previous);
        }
        while (current != previous);
    }

    internal static void Log(string msg)
    {
        RaiseLogEvent(65536, msg);
    }

    internal static void RaiseLogEvent(int logTraceSeverity, string line)
    {
        // The local copy is tested and invoked, so a handler removed on another thread between the
        // null check and the call cannot cause a null invocation.
        LogHandler handler = logEvent;
        if (handler != null)
        {
            var logArgs = new LogEventArgs();
            logArgs.SetLevel(logTraceSeverity);
            logArgs.SetMessage(line);
            handler(logArgs);
        }
    }

    public delegate void LogHandler(LogEventArgs e);

    public class LogEventArgs
    {
        private int severity;
        private string logData;

        public int GetLevel() { return severity; }
        public void SetLevel(int value) { severity = value; }
        public string GetMessage() { return logData; }
        public void SetMessage(string value) { logData = value; }
    }
}
