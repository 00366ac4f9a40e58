// Stand-in for the DicomObjects library (Medical Connections), which no package registry serves.
// This file covers reading and writing DICOM Part 10 files: 128-byte preamble and "DICM", the
// file meta group in explicit VR little endian, then the data set in implicit or explicit VR
// little endian (deflated explicit VR is inflated first), sequences and items of defined and
// undefined length, and encapsulated pixel data (basic offset table, then fragments).
// Written from the DICOM standard's file format; not the vendor's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace DicomObjects
{
    internal class Part10
    {
        internal const int PixelData = 0x7FE00010;
        const int Item = unchecked((int)0xFFFEE000);
        const int ItemDelimiter = unchecked((int)0xFFFEE00D);
        const int SequenceDelimiter = unchecked((int)0xFFFEE0DD);
        const uint Undefined = 0xFFFFFFFF;
        const string ImplicitLE = "1.2.840.10008.1.2";
        const string ExplicitLE = "1.2.840.10008.1.2.1";
        const string ExplicitBE = "1.2.840.10008.1.2.2";
        const string DeflatedLE = "1.2.840.10008.1.2.1.99";

        readonly byte[] buf;
        int pos;
        bool explicitVR;

        Part10(byte[] buf, int pos, bool explicitVR)
        {
            this.buf = buf;
            this.pos = pos;
            this.explicitVR = explicitVR;
        }

        internal static bool IsLongVR(string vr)
        {
            switch (vr)
            {
                case "OB": case "OD": case "OF": case "OL": case "OV": case "OW": case "SQ":
                case "SV": case "UC": case "UN": case "UR": case "UT": case "UV":
                    return true;
                default:
                    return false;
            }
        }

        internal static bool IsNative(string ts)
        {
            return ts == ImplicitLE || ts == ExplicitLE || ts == DeflatedLE || ts == ExplicitBE || ts == "";
        }

        public static void Read(byte[] bytes, DicomDataSet ds)
        {
            int start = 0;
            if (bytes.Length >= 132 && Encoding.ASCII.GetString(bytes, 128, 4) == "DICM")
                start = 132;
            string ts = ImplicitLE;
            Part10 p = new Part10(bytes, start, true);
            // File meta information: explicit VR little endian, group 0002 only.
            while (p.pos + 8 <= bytes.Length && BitConverter.ToUInt16(bytes, p.pos) == 0x0002)
                p.ReadElement(ds.Command);
            if (ds.Command[0x00020010].Exists)
                ts = ds.Command[0x00020010].ToString();
            else if (bytes.Length >= p.pos + 6 && char.IsUpper((char)bytes[p.pos + 4]) && char.IsUpper((char)bytes[p.pos + 5]))
                ts = ExplicitLE;                                // no meta header: guess from the first element

            if (ts == ExplicitBE)
                throw new DicomException("Explicit VR big endian is not supported", 0x102);
            if (ts == DeflatedLE)
            {
                using (var inflated = new MemoryStream())
                {
                    using (var z = new DeflateStream(new MemoryStream(bytes, p.pos, bytes.Length - p.pos), CompressionMode.Decompress))
                        z.CopyTo(inflated);
                    p = new Part10(inflated.ToArray(), 0, true);
                }
            }
            p.explicitVR = ts != ImplicitLE;
            p.ReadElements(ds, p.buf.Length);
            ds.BuildDirectoryTree();
        }

        ushort U16() { ushort v = BitConverter.ToUInt16(buf, pos); pos += 2; return v; }
        uint U32() { uint v = BitConverter.ToUInt32(buf, pos); pos += 4; return v; }

        byte[] Take(uint length)
        {
            if (length > buf.Length - pos)
                throw new DicomException(string.Format("Element length {0} runs past the end of the data at {1}", length, pos), 0x103);
            byte[] b = new byte[length];
            Buffer.BlockCopy(buf, pos, b, 0, (int)length);
            pos += (int)length;
            return b;
        }

        /// <summary>Reads elements up to end, or up to an item delimiter.</summary>
        void ReadElements(DicomDataSet ds, int end)
        {
            while (pos < end && pos + 8 <= buf.Length)
            {
                if (!ReadElement(ds))
                    return;
            }
        }

        /// <summary>Reads one element into ds; false at an item delimiter.</summary>
        bool ReadElement(DicomDataSet ds)
        {
            int group = U16(), element = U16();
            int tag = (group << 16) | element;
            if (tag == ItemDelimiter)
            {
                pos += 4;
                return false;
            }
            string vr;
            uint length;
            if (explicitVR && group != 0xFFFE)
            {
                vr = Encoding.ASCII.GetString(buf, pos, 2);
                pos += 2;
                if (IsLongVR(vr))
                {
                    pos += 2;
                    length = U32();
                }
                else
                    length = U16();
            }
            else
            {
                length = U32();
                vr = VRTable.VR(tag);
            }

            if (tag == PixelData && length == Undefined)
                ds.Set(new DicomAttribute(tag, vr == "OW" ? "OB" : vr, ReadFragments()));
            else if (vr == "SQ" || length == Undefined)
            {
                // An undefined-length UN is a sequence coded in implicit VR little endian.
                bool saved = explicitVR;
                if (vr == "UN") explicitVR = false;
                ds.Set(new DicomAttribute(tag, ReadSequence(length)));
                explicitVR = saved;
            }
            else
                ds.Set(new DicomAttribute(tag, vr, Take(length)));
            return true;
        }

        DicomDataSetCollection ReadSequence(uint length)
        {
            var items = new DicomDataSetCollection();
            int end = length == Undefined ? buf.Length : pos + (int)length;
            while (pos < end && pos + 8 <= buf.Length)
            {
                int itemStart = pos;
                int tag = (U16() << 16) | U16();
                uint itemLength = U32();
                if (tag == SequenceDelimiter)
                    break;
                if (tag != Item)
                    throw new DicomException(string.Format("Item expected in a sequence at {0}", itemStart), 0x104);
                var item = new DicomDataSet();
                item.FileOffset = itemStart;
                ReadElements(item, itemLength == Undefined ? buf.Length : pos + (int)itemLength);
                items.Add(item);
            }
            return items;
        }

        List<byte[]> ReadFragments()
        {
            var fragments = new List<byte[]>();
            while (pos + 8 <= buf.Length)
            {
                int tag = (U16() << 16) | U16();
                uint length = U32();
                if (tag == SequenceDelimiter)
                    break;
                fragments.Add(Take(length));
            }
            return fragments;
        }

        // ---- writing ----

        public static byte[] Write(DicomDataSet ds)
        {
            DicomDataSet meta = ds.Command;
            if (!meta[0x00020001].Exists) meta.Add(0x00020001, new byte[] { 0, 1 });
            if (!meta[0x00020002].Exists) meta.Add(0x00020002, ds.SOPClass);
            if (!meta[0x00020003].Exists) meta.Add(0x00020003, ds[0x00080018].ToString());
            if (!meta[0x00020010].Exists) meta.Add(0x00020010, ExplicitLE);
            if (!meta[0x00020012].Exists) meta.Add(0x00020012, "1.2.826.0.1.3680043.9.7433.1.1");
            string ts = meta[0x00020010].ToString();
            // Only implicit and explicit VR little endian are written. Deflated output is refused
            // here even though Read can inflate it.
            if (ts == ExplicitBE || ts == DeflatedLE)
                throw new DicomException("Writing " + ts + " is not supported", 0x102);

            var metaBody = new MemoryStream();
            var mw = new BinaryWriter(metaBody);
            foreach (DicomAttribute a in meta)
                if (a.Group == 2 && a.Element != 0)
                    WriteElement(mw, a, true);

            var file = new MemoryStream();
            var w = new BinaryWriter(file);
            w.Write(new byte[128]);
            w.Write(Encoding.ASCII.GetBytes("DICM"));
            WriteElement(w, DicomAttribute.FromValue(0x00020000, "UL", (uint)metaBody.Length), true);
            w.Write(metaBody.ToArray());
            WriteElements(w, ds, ts != ImplicitLE);
            return file.ToArray();
        }

        /// <summary>The data set's elements (without the meta group) as they go over the network.</summary>
        internal static byte[] EncodeDataSet(DicomDataSet ds, bool explicitVR)
        {
            var body = new MemoryStream();
            WriteElements(new BinaryWriter(body), ds, explicitVR);
            return body.ToArray();
        }

        static void WriteElements(BinaryWriter w, DicomDataSet ds, bool explicitVR)
        {
            foreach (DicomAttribute a in ds)
                if (a.Group != 2 && a.Element != 0)
                    WriteElement(w, a, explicitVR);
        }

        static void WriteHeader(BinaryWriter w, int tag, string vr, uint length, bool explicitVR)
        {
            w.Write((ushort)(tag >> 16));
            w.Write((ushort)tag);
            if (!explicitVR)
            {
                w.Write(length);
                return;
            }
            w.Write(Encoding.ASCII.GetBytes(vr));
            if (IsLongVR(vr))
            {
                w.Write((ushort)0);
                w.Write(length);
            }
            else
                w.Write((ushort)length);
        }

        static void WriteElement(BinaryWriter w, DicomAttribute a, bool explicitVR)
        {
            if (a.Items != null)
            {
                WriteHeader(w, a.Tag, "SQ", Undefined, explicitVR);
                foreach (DicomDataSet item in a.Items)
                {
                    WriteHeader(w, Item, null, Undefined, false);
                    WriteElements(w, item, explicitVR);
                    WriteHeader(w, ItemDelimiter, null, 0, false);
                }
                WriteHeader(w, SequenceDelimiter, null, 0, false);
            }
            else if (a.Fragments != null)
            {
                WriteHeader(w, a.Tag, "OB", Undefined, explicitVR);
                foreach (byte[] f in a.Fragments)
                {
                    WriteHeader(w, Item, null, (uint)f.Length, false);
                    w.Write(f);
                }
                WriteHeader(w, SequenceDelimiter, null, 0, false);
            }
            else
            {
                string vr = a.VR;
                byte[] data = a.RawData;
                if (!IsLongVR(vr) && data.Length > 0xFFFF)
                    vr = "UN";
                WriteHeader(w, a.Tag, vr, (uint)data.Length, explicitVR);
                w.Write(data);
            }
        }
    }
}
