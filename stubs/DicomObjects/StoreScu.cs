// Stand-in for the DicomObjects library (Medical Connections), which no package registry serves.
// This file covers sending data sets to a DICOM node: one association (DICOM PS3.8 upper layer:
// A-ASSOCIATE, P-DATA, A-RELEASE over TCP) with a presentation context per SOP class, and a
// C-STORE request (PS3.7) per data set. Written from the DICOM standard; not the vendor's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace DicomObjects
{
    internal class StoreScu
    {
        const string ApplicationContext = "1.2.840.10008.3.1.1.1";
        const string ImplementationClass = "1.2.826.0.1.3680043.9.7433.1.1";
        const string ImplicitLE = "1.2.840.10008.1.2";
        const string ExplicitLE = "1.2.840.10008.1.2.1";
        const int OwnMaxPdu = 65536;

        readonly Stream stream;
        int peerMaxPdu = 16384;
        int[] results;  // the A-ASSOCIATE-AC result of each presentation context

        StoreScu(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>Stores every data set; throws DicomException when the association is refused or
        /// a store does not succeed.</summary>
        public static void Send(IList<DicomDataSet> dataSets, string host, int port, string callingAE, string calledAE)
        {
            // One presentation context per SOP class and kind of encoding: native data sets offer
            // explicit and implicit VR little endian; encapsulated ones only their own syntax.
            var contexts = new List<KeyValuePair<string, string[]>>();
            var contextOf = new int[dataSets.Count];
            for (int i = 0; i < dataSets.Count; i++)
            {
                DicomDataSet ds = dataSets[i];
                string ts = ds.Command[0x00020010].ToString();
                string[] offered = Part10.IsNative(ts) ? new[] { ExplicitLE, ImplicitLE } : new[] { ts };
                int found = contexts.FindIndex(c => c.Key == ds.SOPClass && c.Value[0] == offered[0]);
                if (found < 0)
                {
                    contexts.Add(new KeyValuePair<string, string[]>(ds.SOPClass, offered));
                    found = contexts.Count - 1;
                }
                contextOf[i] = found;
            }
            if (contexts.Count > 128)
                throw new DicomException("More than 128 kinds of object in one association", 0x401);

            using (var client = new TcpClient())
            {
                client.ReceiveTimeout = client.SendTimeout = 30000;
                client.Connect(host, port);
                var scu = new StoreScu(client.GetStream());
                string[] accepted = scu.Associate(callingAE, calledAE, contexts);
                for (int i = 0; i < dataSets.Count; i++)
                {
                    string ts = accepted[contextOf[i]];
                    if (ts == null && scu.results[contextOf[i]] == 4) // 4: transfer syntaxes not supported
                        throw new DicomException(string.Format("{0} refused transfer syntax {1} for SOP class {2}", calledAE, string.Join(", ", contexts[contextOf[i]].Value), dataSets[i].SOPClass), 0x402);
                    if (ts == null)
                        throw new DicomException(string.Format("{0} refused SOP class {1}", calledAE, dataSets[i].SOPClass), 0x402);
                    scu.Store(dataSets[i], 2 * contextOf[i] + 1, ts, i + 1);
                }
                scu.WritePdu(5, new byte[4]);                       // A-RELEASE-RQ
                byte[] body;
                scu.ReadPdu(out body);
            }
        }

        static byte[] Ascii(string s) { return Encoding.ASCII.GetBytes(s); }

        static void BigEndian(Stream s, int value, int bytes)
        {
            for (int i = bytes - 1; i >= 0; i--)
                s.WriteByte((byte)(value >> (8 * i)));
        }

        static void Item(Stream s, int type, byte[] content)
        {
            s.WriteByte((byte)type);
            s.WriteByte(0);
            BigEndian(s, content.Length, 2);
            s.Write(content, 0, content.Length);
        }

        void WritePdu(int type, byte[] body)
        {
            var pdu = new MemoryStream();
            pdu.WriteByte((byte)type);
            pdu.WriteByte(0);
            BigEndian(pdu, body.Length, 4);
            pdu.Write(body, 0, body.Length);
            pdu.WriteTo(stream);
        }

        int ReadPdu(out byte[] body)
        {
            byte[] head = ReadExactly(6);
            int length = (head[2] << 24) | (head[3] << 16) | (head[4] << 8) | head[5];
            body = ReadExactly(length);
            if (head[0] == 7)
                throw new DicomException("The association was aborted by the peer", 0x403);
            return head[0];
        }

        byte[] ReadExactly(int n)
        {
            byte[] b = new byte[n];
            for (int got = 0; got < n;)
            {
                int r = stream.Read(b, got, n - got);
                if (r <= 0) throw new DicomException("The connection closed", 0x404);
                got += r;
            }
            return b;
        }

        static string AE(string ae)
        {
            ae = (ae ?? "").Trim();
            return ae.Length > 16 ? ae.Substring(0, 16) : ae.PadRight(16);
        }

        /// <summary>A-ASSOCIATE-RQ; returns the accepted transfer syntax per context (null if refused).</summary>
        string[] Associate(string callingAE, string calledAE, List<KeyValuePair<string, string[]>> contexts)
        {
            var body = new MemoryStream();
            BigEndian(body, 1, 2);
            BigEndian(body, 0, 2);
            body.Write(Ascii(AE(calledAE)), 0, 16);
            body.Write(Ascii(AE(callingAE)), 0, 16);
            body.Write(new byte[32], 0, 32);
            Item(body, 0x10, Ascii(ApplicationContext));
            for (int i = 0; i < contexts.Count; i++)
            {
                var pc = new MemoryStream();
                pc.WriteByte((byte)(2 * i + 1));
                pc.Write(new byte[3], 0, 3);
                Item(pc, 0x30, Ascii(contexts[i].Key));
                foreach (string ts in contexts[i].Value)
                    Item(pc, 0x40, Ascii(ts));
                Item(body, 0x20, pc.ToArray());
            }
            var user = new MemoryStream();
            var max = new MemoryStream();
            BigEndian(max, OwnMaxPdu, 4);
            Item(user, 0x51, max.ToArray());
            Item(user, 0x52, Ascii(ImplementationClass));
            Item(user, 0x55, Ascii("DOSTANDIN"));
            Item(body, 0x50, user.ToArray());
            WritePdu(1, body.ToArray());

            byte[] reply;
            int type = ReadPdu(out reply);
            if (type == 3)
                throw new DicomException(string.Format("{0} rejected the association (result {1}, source {2}, reason {3})", calledAE, reply[1], reply[2], reply[3]), 0x405);
            if (type != 2)
                throw new DicomException("Unexpected reply to the association request", 0x406);
            var accepted = new string[contexts.Count];
            results = new int[contexts.Count];
            for (int at = 68; at + 4 <= reply.Length;)
            {
                int itemType = reply[at], length = (reply[at + 2] << 8) | reply[at + 3];
                int start = at + 4;
                int index = itemType == 0x21 ? (reply[start] - 1) / 2 : -1;
                if (index >= 0 && index < results.Length)
                    results[index] = reply[start + 2];
                if (itemType == 0x21 && reply[start + 2] == 0)
                {
                    for (int sub = start + 4; sub + 4 <= start + length;)
                    {
                        int subLength = (reply[sub + 2] << 8) | reply[sub + 3];
                        if (reply[sub] == 0x40 && index < accepted.Length)
                            accepted[index] = Encoding.ASCII.GetString(reply, sub + 4, subLength).TrimEnd('\0', ' ');
                        sub += 4 + subLength;
                    }
                }
                else if (itemType == 0x50)
                {
                    for (int sub = start; sub + 4 <= start + length;)
                    {
                        int subLength = (reply[sub + 2] << 8) | reply[sub + 3];
                        if (reply[sub] == 0x51 && subLength == 4)
                        {
                            int peer = (reply[sub + 4] << 24) | (reply[sub + 5] << 16) | (reply[sub + 6] << 8) | reply[sub + 7];
                            if (peer > 0) peerMaxPdu = peer;
                        }
                        sub += 4 + subLength;
                    }
                }
                at = start + length;
            }
            return accepted;
        }

        static void Element(BinaryWriter w, int element, byte[] value)
        {
            w.Write((ushort)0);
            w.Write((ushort)element);
            w.Write(value.Length);
            w.Write(value);
        }

        static byte[] Uid(string uid)
        {
            byte[] b = Ascii(uid);
            if (b.Length % 2 == 1) Array.Resize(ref b, b.Length + 1);
            return b;
        }

        /// <summary>C-STORE-RQ for one data set, then waits for the C-STORE-RSP and checks its status.</summary>
        void Store(DicomDataSet ds, int contextId, string ts, int messageId)
        {
            string instance = ds[0x00080018].ToString();
            var fields = new MemoryStream();
            var w = new BinaryWriter(fields);
            Element(w, 0x0002, Uid(ds.SOPClass));
            Element(w, 0x0100, BitConverter.GetBytes((ushort)0x0001));
            Element(w, 0x0110, BitConverter.GetBytes((ushort)messageId));
            Element(w, 0x0700, BitConverter.GetBytes((ushort)0));
            Element(w, 0x0800, BitConverter.GetBytes((ushort)0x0000));
            Element(w, 0x1000, Uid(instance));
            var command = new MemoryStream();
            var cw = new BinaryWriter(command);
            Element(cw, 0x0000, BitConverter.GetBytes((uint)fields.Length));
            cw.Write(fields.ToArray());

            SendPdvs(contextId, true, command.ToArray());
            SendPdvs(contextId, false, Part10.EncodeDataSet(ds, ts != ImplicitLE));

            var reply = new MemoryStream();
            while (true)
            {
                byte[] body;
                if (ReadPdu(out body) != 4)
                    throw new DicomException("Unexpected reply to C-STORE", 0x407);
                bool last = false;
                for (int at = 0; at + 6 <= body.Length;)
                {
                    int length = (body[at] << 24) | (body[at + 1] << 16) | (body[at + 2] << 8) | body[at + 3];
                    reply.Write(body, at + 6, length - 2);
                    last = (body[at + 5] & 3) == 3;
                    at += 4 + length;
                }
                if (last) break;
            }
            DicomDataSet response = new DicomDataSet();
            Part10.Read(reply.ToArray(), response);
            int status = Convert.ToInt32(response[0x0000, 0x0900].Value ?? 0xFFFF);
            if (status != 0 && status != 0xB000 && status != 0xB006 && status != 0xB007)
                throw new DicomException(string.Format("Storing {0} failed with status {1:X4}", instance, status), status);
        }

        void SendPdvs(int contextId, bool command, byte[] data)
        {
            int chunk = Math.Max(256, Math.Min(peerMaxPdu, OwnMaxPdu) - 6);
            int at = 0;
            do
            {
                int n = Math.Min(chunk, data.Length - at);
                bool last = at + n >= data.Length;
                var body = new MemoryStream();
                BigEndian(body, n + 2, 4);
                body.WriteByte((byte)contextId);
                body.WriteByte((byte)((command ? 1 : 0) | (last ? 2 : 0)));
                body.Write(data, at, n);
                WritePdu(4, body.ToArray());
                at += n;
            }
            while (at < data.Length);
        }
    }
}
