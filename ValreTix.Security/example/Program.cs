using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using ValreTix.Security;
using ValreTix.Security.EventArguments;

/// <summary>
/// ValreTix.Security example: on 127.0.0.1, one line each way through a BouncyCastle server and
/// client, an SslStream server and client, and the plain client against a plain listener. The
/// certificates are those make-certs.sh writes into the folder named by the first argument.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : "certs";
        byte[] root = File.ReadAllBytes(Path.Combine(folder, "ca.pem"));
        byte[] pfx = File.ReadAllBytes(Path.Combine(folder, "server.pfx"));

        TlsServerBouncyCastle bcServer = new TlsServerBouncyCastle();
        bcServer.LoadFromPfx(pfx, "example");
        bcServer.OnConnect += Answer;
        int port = FreePort();
        bcServer.Listen(IPAddress.Loopback, port);
        TlsClientBouncyCastle bcClient = new TlsClientBouncyCastle() { CheckHostName = true, RemoteHostName = "127.0.0.1" };
        bcClient.AddTrustedRoot(root);
        Talk("BouncyCastle", () => bcClient.OpenStream("127.0.0.1", port));

        TlsServerWindows sslServer = new TlsServerWindows(new X509Certificate2(pfx, "example"));
        sslServer.OnConnect += Answer;
        int sslPort = FreePort();
        sslServer.Listen(IPAddress.Loopback, sslPort);
        TlsClientWindows sslClient = new TlsClientWindows();
        sslClient.ValidateServerCertificate = (sender, certificate, chain, errors) => IssuedBy(certificate, new X509Certificate2(root));
        Talk("SslStream", () => sslClient.OpenStream("127.0.0.1", sslPort));

        TcpListener plain = new TcpListener(IPAddress.Loopback, 0);
        plain.Start();
        new Thread(() => { Socket s = plain.AcceptSocket(); Answer(new OnConnectArgs() { Socket = s, Stream = new NetworkStream(s) }); }) { IsBackground = true }.Start();
        Talk("plain", () => new TlsClientNone().OpenStream("127.0.0.1", ((IPEndPoint)plain.LocalEndpoint).Port));
    }

    /// <summary>Server side: reads one line and answers with one line.</summary>
    static void Answer(OnConnectArgs args)
    {
        string line = new StreamReader(args.Stream).ReadLine();
        StreamWriter writer = new StreamWriter(args.Stream) { AutoFlush = true };
        writer.WriteLine("server read: " + line);
    }

    /// <summary>Client side: opens (retrying while the listener thread starts), sends a line, prints the answer.</summary>
    static void Talk(string name, Func<Stream> open)
    {
        Stream stream = null;
        for (int tries = 1; stream == null; tries++)
        {
            try { stream = open(); }
            catch (SocketException) when (tries < 50) { Thread.Sleep(100); }
        }
        new StreamWriter(stream) { AutoFlush = true }.WriteLine("hello from the " + name + " client");
        Console.WriteLine(name + ": " + new StreamReader(stream).ReadLine());
    }

    /// <summary>The server chain ends in the given root (a root no system store holds).</summary>
    static bool IssuedBy(X509Certificate certificate, X509Certificate2 root)
    {
        X509Chain chain = new X509Chain();
        chain.ChainPolicy.ExtraStore.Add(root);
        chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
        chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
        return chain.Build(new X509Certificate2(certificate))
            && chain.ChainElements[chain.ChainElements.Count - 1].Certificate.Thumbprint == root.Thumbprint;
    }

    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
