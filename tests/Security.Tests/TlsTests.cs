/*
 * Runs real TLS exchanges over loopback between the library's BouncyCastle, SslStream and plain
 * clients and servers. The certificates come from a shell script that the class fixture runs once
 * for the class. A server test listens on a free port and answers each line with "pong " plus the
 * line. Talk retries the client until the listener is up, and Interrupt checks that a broken
 * connection and a silent one do not stop the listener. Handshake runs one server-side Connect on
 * a listener the test owns, so that a client's failure can be captured. The last tests check the
 * logging of cipher suites, LoggingStream's hex dump and HttpBodyStream's parsing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Org.BouncyCastle.Crypto.Tls;
using ValreTix.Security;
using ValreTix.Security.EventArguments;
using Xunit;

namespace Security.Tests
{
	/// <summary>Certificates from the example's make-certs.sh (openssl): one set, and a second whose root signed nothing here.</summary>
	public class Certificates : IDisposable
	{
		/// <summary>
		/// Make runs once for each field, which gives two independent certificate sets;
		/// OtherFolder's root is used to build a client that must reject the server.
		/// </summary>
		public readonly string Folder = Make(), OtherFolder = Make();

		public void Dispose() { Directory.Delete(Folder, true); Directory.Delete(OtherFolder, true); }

		public byte[] this[string name] { get { return File.ReadAllBytes(Path.Combine(Folder, name)); } }

		static string Make()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			var script = Process.Start(new ProcessStartInfo("bash", "make-certs.sh " + folder) { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
			// The script gets at most 60 s. A timeout or a non-zero exit fails the fixture, and
			// with it every test in the class.
			Assert.True(script.WaitForExit(60000) && script.ExitCode == 0, "make-certs.sh failed");
			return folder;
		}
	}

	public class TlsTests : IClassFixture<Certificates>
	{
		readonly Certificates certs;
		public TlsTests(Certificates certs) { this.certs = certs; }

		/// <summary>
		/// Gives up after 30 s, so a stuck handshake fails the test instead of hanging it; an
		/// exception from work reaches the caller wrapped in the AggregateException that Result
		/// throws.
		/// </summary>
		static T Within<T>(Func<T> work)
		{
			Task<T> task = Task.Run(work);
			if (!task.Wait(TimeSpan.FromSeconds(30)))
				throw new TimeoutException();
			return task.Result;
		}

		static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		/// <summary>Opens through the client (retrying while the server's listener thread starts), sends a line, returns the answer.</summary>
		static string Talk(Func<Stream> open)
		{
			return Within(() =>
			{
				// A SocketException is caught only while tries is below 50: 49 retries 100 ms
				// apart, and the 50th failure propagates out of Within.
				for (int tries = 1; ; tries++)
				{
					Stream stream;
					try { stream = open(); }
					catch (SocketException) when (tries < 50) { Thread.Sleep(100); continue; }
					new StreamWriter(stream) { AutoFlush = true }.WriteLine("ping");
					return new StreamReader(stream).ReadLine();
				}
			});
		}

		/// <summary>A client that sends a few bytes that are no handshake and leaves, and one that sends nothing and stays; the
		/// listener must go on to the next client. The caller disposes the silent one.</summary>
		static TcpClient Interrupt(int port)
		{
			// The 18 bytes are a plain HTTP request and not a TLS record; the using closes this
			// connection right after the write.
			using (var broken = new TcpClient("127.0.0.1", port))
				broken.GetStream().Write(Encoding.ASCII.GetBytes("GET / HTTP/1.0\r\n\r\n"), 0, 18);
			// This client connects and writes nothing, and the caller keeps it open while a
			// further client must still be served.
			return new TcpClient("127.0.0.1", port);
		}

		static void Answer(OnConnectArgs args)
		{
			string line = new StreamReader(args.Stream).ReadLine();
			new StreamWriter(args.Stream) { AutoFlush = true }.WriteLine("pong " + line);
		}

		TlsClientBouncyCastle Client(string rootFolder)
		{
			var client = new TlsClientBouncyCastle() { CheckHostName = true, RemoteHostName = "127.0.0.1" };
			client.AddTrustedRoot(File.ReadAllBytes(Path.Combine(rootFolder, "ca.pem")));
			return client;
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void BouncyCastlePair_ValidatesChainAndHost_RaisesOnConnectWithTlsStream(bool fromPfx)
		{
			var server = new TlsServerBouncyCastle();
			// Both ways of loading the same server identity must behave alike: a
			// password-protected PFX, or a PEM certificate and key with a null password.
			if (fromPfx)
				server.LoadFromPfx(certs["server.pfx"], "example");
			else
				server.SetCertificateFromByteArray(certs["server.pem"], certs["server.key"], null);
			OnConnectArgs raised = null;
			server.OnConnect += args => { raised = args; Answer(args); };
			int port = FreePort();
			server.Listen(IPAddress.Loopback, port);

			TlsClientBouncyCastle client = Client(certs.Folder);
			Assert.Equal("pong ping", Talk(() => client.OpenStream("127.0.0.1", port)));
			// The second exchange happens while the silent client is still connected, after the
			// broken one has left.
			using (Interrupt(port))
				Assert.Equal("pong ping", Talk(() => client.OpenStream("127.0.0.1", port)));
			Assert.Equal("Org.BouncyCastle.Crypto.Tls.TlsStream", raised.Stream.GetType().FullName);
			Assert.Equal(port, ((IPEndPoint)raised.Socket.LocalEndPoint).Port);
		}

		[Fact]
		public void SslStreamPair_ExchangesLines()
		{
			var root = new X509Certificate2(certs["ca.pem"]);
			var server = new TlsServerWindows(new X509Certificate2(certs["server.pfx"], "example"));
			server.OnConnect += Answer;
			int port = FreePort();
			server.Listen(IPAddress.Loopback, port);

			var client = new TlsClientWindows();
			// The test root is not in the machine store. The callback therefore builds the chain
			// itself, with the root as an extra store, an unknown authority allowed and no
			// revocation check. It then requires that the chain's last element is exactly that
			// root.
			client.ValidateServerCertificate = (sender, certificate, chain, errors) =>
			{
				var built = new X509Chain();
				built.ChainPolicy.ExtraStore.Add(root);
				built.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
				built.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
				return built.Build(new X509Certificate2(certificate)) && built.ChainElements[built.ChainElements.Count - 1].Certificate.Thumbprint == root.Thumbprint;
			};
			Stream opened = null;
			Assert.Equal("pong ping", Talk(() => opened = client.OpenStream("127.0.0.1", port)));
			Assert.Equal(SslProtocols.Tls12, ((SslStream)opened).SslProtocol);
			using (Interrupt(port))
				Assert.Equal("pong ping", Talk(() => client.OpenStream("127.0.0.1", port)));
		}

		[Fact]
		public void PlainClient_PassesTheSocketStreamThrough()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// The server side is written out by hand: accept, answer one line, then read again.
			// The second read returns null only once the client closes its end.
			Task<string> afterAnswer = Task.Run(() =>
			{
				var args = new OnConnectArgs() { Socket = listener.AcceptSocket() };
				args.Stream = new NetworkStream(args.Socket);
				Answer(args);
				return new StreamReader(args.Stream).ReadLine();
			});
			Stream opened = null;
			Assert.Equal("pong ping", Talk(() => opened = new TlsClientNone().OpenStream("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port)));
			Assert.IsType<NetworkStream>(opened);
			// Disposing the client's NetworkStream must close the connection, which ends the
			// pending server read with null.
			opened.Dispose();
			Assert.True(afterAnswer.Wait(TimeSpan.FromSeconds(30)), "disposing the stream leaves the socket open");
			Assert.Null(afterAnswer.Result);
			listener.Stop();
		}

		/// <summary>One handshake against a server run through Connect on a test-side listener; returns the client's exception, or null.</summary>
		Exception Handshake(TlsClientBouncyCastle client)
		{
			var server = new TlsServerBouncyCastle();
			server.LoadFromPfx(certs["server.pfx"], "example");
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Task.Run(() => { using (Socket s = listener.AcceptSocket()) server.Connect(new NetworkStream(s)); });
			try
			{
				// A failed handshake comes back as Within's AggregateException, and its
				// InnerException is the client's own exception.
				Within(() => client.OpenStream("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
				return null;
			}
			catch (AggregateException e) { return e.InnerException; }
			finally { listener.Stop(); }
		}

		static IEnumerable<Exception> Chain(Exception e)
		{
			for (; e != null; e = e.InnerException)
				yield return e;
		}

		[Fact]
		public void BouncyCastleClient_RefusesUntrustedChainWrongHostAndNoRoot()
		{
			Exception untrusted = Handshake(Client(certs.OtherFolder));
			Assert.Contains(Chain(untrusted), e => e is Org.BouncyCastle.Pkix.PkixCertPathValidatorException);

			TlsClientBouncyCastle wrongHost = Client(certs.Folder);
			wrongHost.RemoteHostName = "other.example";
			// With a wrong host name and checking on, the failure is a TlsFatalAlert with
			// unrecognized_name; with checking off, the same handshake succeeds.
			Assert.Equal(AlertDescription.unrecognized_name, Assert.IsType<TlsFatalAlert>(Handshake(wrongHost)).AlertDescription);
			wrongHost.CheckHostName = false;
			Assert.Null(Handshake(wrongHost));

			// The certificate's CN is 127.0.0.1; localhost stands only in its subject alternative names, and letter case is not compared.
			TlsClientBouncyCastle otherName = Client(certs.Folder);
			otherName.RemoteHostName = "LocalHost";
			Assert.Null(Handshake(otherName));

			Exception noRoot = Handshake(new TlsClientBouncyCastle());
			Assert.Contains(Chain(noRoot), e => e.Message == "Must have at least one trusted root");
		}

		[Fact]
		public void Logger_ReceivesOfferedAndSelectedCipherSuites()
		{
			var lines = new List<string>();
			// Handshake's server runs on a pool thread, so both sides may log at once; adds to the
			// list are locked for that reason.
			Logger.LogHandler handler = e => { lock (lines) lines.Add(e.GetMessage()); };
			Logger.AddHandler(handler);
			try { Assert.Null(Handshake(Client(certs.Folder))); }
			finally { Logger.RemoveHandler(handler); }

			int offered = lines.IndexOf("Offered Cipher Suites:");
			// Assert.Equal compares whole sequences, so TlsCipherSuite must have exactly these
			// nine entries, in the same order as the lines after the header.
			Assert.Equal(new TlsClientBouncyCastle().TlsCipherSuite.Select(c => c.ToString()), lines.Skip(offered + 1).Take(9));
			Assert.Contains("Selected Cipher Suite=TLS_RSA_WITH_AES_128_CBC_SHA", lines);
		}

		[Fact]
		public void LoggingStream_DumpsOnlyTheBytesRead()
		{
			var lines = new List<string>();
			Logger.LogHandler handler = e => { lock (lines) lines.Add(e.GetMessage()); };
			Logger.AddHandler(handler);
			// The buffer is filled with 'x' and only 3 of its 8 bytes get read, so the single log
			// line must show just 61 62 63 and abc, with no filler.
			byte[] buffer = Enumerable.Repeat((byte)'x', 8).ToArray();
			try { Assert.Equal(3, new LoggingStream(new MemoryStream(Encoding.ASCII.GetBytes("abc"))).Read(buffer, 0, 8)); }
			finally { Logger.RemoveHandler(handler); }
			Assert.EndsWith(") IN : 61 62 63  abc", Assert.Single(lines));
		}

		static string ReadBody(string response, bool includeContentType)
		{
			var body = new HttpBodyStream(new LineReader(new MemoryStream(Encoding.ASCII.GetBytes(response))), includeContentType);
			return Within(() => new StreamReader(body).ReadToEnd());
		}

		[Fact]
		public void HttpBodyStream_ReadsABodyWithoutContentType_FailsOnAShortOne()
		{
			// With includeContentType true, the output begins with the CRLF that ends the headers
			// and is followed by the five body bytes; the lower-case content-length header is
			// still found.
			Assert.Equal("\r\nhello", ReadBody("HTTP/1.1 200 OK\r\ncontent-length: 5\r\n\r\nhello", true));
			// A Content-Length of 9 against a body of 5 bytes must end in an EndOfStreamException,
			// which is found inside Within's AggregateException.
			Assert.Contains(Chain(Assert.Throws<AggregateException>(() => ReadBody("HTTP/1.1 200 OK\r\nContent-Length: 9\r\n\r\nhello", false))), e => e is EndOfStreamException);
		}
	}
}
