// Stand-in for the DicomObjects library (Medical Connections), which no package registry serves.
// This file covers DicomAttribute: one data element, its VR, raw bytes and typed Value (string or
// string[] for text, DateTime for DA, ushort/short/uint/int/float/double or arrays for binary
// VRs, DicomDataSetCollection for SQ, byte[] for OB/OW/UN). Written from the callers; not the
// vendor's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DicomObjects
{
    public class DicomAttribute
    {
        internal static readonly Encoding TextEncoding = new UTF8Encoding(false);
        static readonly string[] textVRs = { "AE", "AS", "CS", "DA", "DS", "DT", "IS", "LO", "LT", "PN", "SH", "ST", "TM", "UC", "UI", "UR", "UT" };

        readonly int tag;
        readonly string vr;
        readonly bool exists;
        readonly byte[] data;                       // value bytes (not for SQ or encapsulated data)
        readonly DicomDataSetCollection items;      // SQ items
        internal readonly List<byte[]> Fragments;   // encapsulated pixel data: offset table, then fragments
        object value;
        bool decoded;

        /// <summary>An attribute that is not in the data set.</summary>
        internal DicomAttribute(int tag)
        {
            this.tag = tag;
            vr = VRTable.VR(tag);
        }

        internal DicomAttribute(int tag, string vr, byte[] data)
        {
            this.tag = tag;
            this.vr = vr;
            this.data = data ?? new byte[0];
            exists = true;
        }

        internal DicomAttribute(int tag, DicomDataSetCollection items)
        {
            this.tag = tag;
            vr = "SQ";
            this.items = items;
            exists = true;
        }

        internal DicomAttribute(int tag, string vr, List<byte[]> fragments)
        {
            this.tag = tag;
            this.vr = vr;
            Fragments = fragments;
            exists = true;
        }

        internal int Tag { get { return tag; } }
        internal DicomDataSetCollection Items { get { return items; } }

        public int Group { get { return (tag >> 16) & 0xFFFF; } }
        public int Element { get { return tag & 0xFFFF; } }
        public string VR { get { return vr; } }
        public bool Exists { get { return exists; } }
        public bool IsNull { get { return Value == null; } }
        public bool ExistsWithValue { get { return exists && !IsNull; } }
        public byte[] RawData { get { return data; } }

        /// <summary>True when Value is an array of values (more than one value, or a tag whose
        /// standard multiplicity allows several).</summary>
        public bool IsMultiple
        {
            get { object v = Value; return v is Array && !(v is byte[]); }
        }

        public int VM
        {
            get
            {
                object v = Value;
                if (v == null) return 0;
                if (v is DicomDataSetCollection) return ((DicomDataSetCollection)v).Count;
                if (v is Array && !(v is byte[])) return ((Array)v).Length;
                return 1;
            }
        }

        public object Value
        {
            get
            {
                if (!decoded)
                {
                    value = Decode();
                    decoded = true;
                }
                return value;
            }
        }

        internal static bool IsText(string vr)
        {
            return Array.IndexOf(textVRs, vr) >= 0;
        }

        static int BinarySize(string vr)
        {
            switch (vr)
            {
                case "US": case "SS": return 2;
                case "UL": case "SL": case "FL": case "AT": return 4;
                case "FD": case "SV": case "UV": return 8;
                default: return 0;
            }
        }

        object Decode()
        {
            if (!exists) return null;
            if (items != null) return items.Count > 0 ? items : null;
            if (Fragments != null) return Fragments.ToArray();
            if (data.Length == 0) return null;
            if (IsText(vr))
            {
                string text = TextEncoding.GetString(data).TrimEnd('\0', ' ');
                if (text.Length == 0) return null;
                if (vr == "LT" || vr == "ST" || vr == "UT" || vr == "UR")
                    return text;
                string[] parts = text.Split('\\');
                for (int i = 0; i < parts.Length; i++)
                    parts[i] = parts[i].Trim(' ', '\0');
                bool many = parts.Length > 1 || VRTable.IsMulti(tag);
                if (vr == "DA")
                {
                    DateTime[] dates = new DateTime[parts.Length];
                    for (int i = 0; i < parts.Length; i++)
                        if (!TryDate(parts[i], out dates[i]))
                            return many ? (object)parts : parts[0];
                    return many ? (object)dates : dates[0];
                }
                return many ? (object)parts : parts[0];
            }
            int size = BinarySize(vr);
            if (size == 0)
                return data;
            int n = data.Length / size;
            bool arr = n > 1 || VRTable.IsMulti(tag);
            switch (vr)
            {
                case "US":
                    { var a = new ushort[n]; for (int i = 0; i < n; i++) a[i] = BitConverter.ToUInt16(data, i * 2); return arr ? (object)a : a[0]; }
                case "SS":
                    { var a = new short[n]; for (int i = 0; i < n; i++) a[i] = BitConverter.ToInt16(data, i * 2); return arr ? (object)a : a[0]; }
                case "UL":
                    { var a = new ulong[n]; for (int i = 0; i < n; i++) a[i] = BitConverter.ToUInt32(data, i * 4); return arr ? (object)a : (uint)a[0]; }
                case "SL":
                    { var a = new long[n]; for (int i = 0; i < n; i++) a[i] = BitConverter.ToInt32(data, i * 4); return arr ? (object)a : (int)a[0]; }
                case "FL":
                    { var a = new float[n]; for (int i = 0; i < n; i++) a[i] = BitConverter.ToSingle(data, i * 4); return arr ? (object)a : a[0]; }
                case "FD":
                    { var a = new double[n]; for (int i = 0; i < n; i++) a[i] = BitConverter.ToDouble(data, i * 8); return arr ? (object)a : a[0]; }
                case "AT":
                    {
                        var a = new int[n];
                        for (int i = 0; i < n; i++) a[i] = (BitConverter.ToUInt16(data, i * 4) << 16) | BitConverter.ToUInt16(data, i * 4 + 2);
                        return arr ? (object)a : a[0];
                    }
                case "SV":
                    { var a = new long[n]; for (int i = 0; i < n; i++) a[i] = BitConverter.ToInt64(data, i * 8); return arr ? (object)a : a[0]; }
                default:
                    { var a = new ulong[n]; for (int i = 0; i < n; i++) a[i] = BitConverter.ToUInt64(data, i * 8); return arr ? (object)a : a[0]; }
            }
        }

        static bool TryDate(string s, out DateTime d)
        {
            return DateTime.TryParseExact(s, new[] { "yyyyMMdd", "yyyy.MM.dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
        }

        /// <summary>The value as text; several values are joined with a backslash.</summary>
        public override string ToString()
        {
            object v = Value;
            if (v == null) return "";
            if (v is DicomDataSetCollection) return string.Format("Sequence of {0} item(s)", ((DicomDataSetCollection)v).Count);
            if (v is byte[]) return string.Format("({0} bytes)", ((byte[])v).Length);
            if (v is byte[][]) return string.Format("({0} fragments)", ((byte[][])v).Length);
            if (IsText(vr)) return string.Join("\\", Strings(TextEncoding.GetString(data).TrimEnd('\0', ' ')));
            if (vr == "AT") return Join(v, x => string.Format("({0:X4},{1:X4})", ((int)x >> 16) & 0xFFFF, (int)x & 0xFFFF));
            return Join(v, x => Convert.ToString(x, CultureInfo.InvariantCulture));
        }

        static string[] Strings(string text)
        {
            string[] parts = text.Split('\\');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = parts[i].Trim(' ', '\0');
            return parts;
        }

        /// <summary>The value with a .NET format applied to each number (DS and IS text included)
        /// or date; other values as in ToString().</summary>
        public string ToString(string format)
        {
            object v = Value;
            if (v == null || v is DicomDataSetCollection || v is byte[] || v is byte[][]) return ToString();
            return Join(v, x =>
            {
                double d;
                if (x is string && double.TryParse((string)x, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    return d.ToString(format);
                if (x is IFormattable)
                    return ((IFormattable)x).ToString(format, null);
                return Convert.ToString(x);
            });
        }

        static string Join(object v, Func<object, string> each)
        {
            if (v is Array)
            {
                var parts = new List<string>();
                foreach (object x in (Array)v)
                    parts.Add(each(x));
                return string.Join("\\", parts.ToArray());
            }
            return each(v);
        }

        // ---- building an attribute from a value given to DicomDataSet.Add ----

        internal static DicomAttribute FromValue(int tag, string vr, object value)
        {
            DicomAttribute other = value as DicomAttribute;
            if (other != null)
            {
                if (!other.exists) return new DicomAttribute(tag, vr ?? other.vr, new byte[0]);
                if (vr == null || vr == other.vr)
                {
                    if (other.items != null) return new DicomAttribute(tag, other.items);
                    if (other.Fragments != null) return new DicomAttribute(tag, other.vr, other.Fragments);
                    return new DicomAttribute(tag, other.vr, other.data);
                }
                value = other.Value;
            }
            if (vr == null)
            {
                vr = VRTable.VR(tag);
                if (!VRTable.IsKnown(tag) && vr == "UN")
                    vr = InferVR(value);
            }
            if (vr == "SQ")
            {
                DicomDataSetCollection coll = value as DicomDataSetCollection;
                if (coll == null)
                {
                    coll = new DicomDataSetCollection();
                    if (value is DicomDataSet) coll.Add((DicomDataSet)value);
                }
                return new DicomAttribute(tag, coll);
            }
            return new DicomAttribute(tag, vr, Encode(vr, value));
        }

        static string InferVR(object value)
        {
            object v = value is Array && !(value is byte[]) && ((Array)value).Length > 0 ? ((Array)value).GetValue(0) : value;
            if (v is ushort) return "US";
            if (v is short) return "SS";
            if (v is uint) return "UL";
            if (v is int) return "SL";
            if (v is float) return "FL";
            if (v is double) return "FD";
            if (v is DateTime) return "DA";
            if (v is byte[] || v is byte) return "OB";
            if (v is DicomDataSetCollection || v is DicomDataSet) return "SQ";
            return "LO";
        }

        static byte[] Encode(string vr, object value)
        {
            if (value == null) return new byte[0];
            if (value is byte[])
                return Pad((byte[])value, 0);
            if (value is short[] || value is ushort[])
            {
                Array a = (Array)value;
                byte[] raw = new byte[a.Length * 2];
                Buffer.BlockCopy(a, 0, raw, 0, raw.Length);
                if (BinarySize(vr) == 0) return raw;
            }
            var values = new List<object>();
            if (value is string)
            {
                if (IsText(vr))
                    values.Add(value);
                else
                    values.AddRange(((string)value).Split('\\'));
            }
            else if (value is Array)
                foreach (object o in (Array)value) values.Add(o);
            else
                values.Add(value);

            if (IsText(vr))
            {
                var parts = new List<string>();
                foreach (object o in values)
                {
                    if (o is DateTime)
                    {
                        DateTime d = (DateTime)o;
                        parts.Add(vr == "TM" ? d.ToString("HHmmss.ffffff", CultureInfo.InvariantCulture)
                                 : vr == "DT" ? d.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture)
                                 : d.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
                    }
                    else
                        parts.Add(Convert.ToString(o, CultureInfo.InvariantCulture));
                }
                return Pad(TextEncoding.GetBytes(string.Join("\\", parts.ToArray())), vr == "UI" ? (byte)0 : (byte)' ');
            }

            int size = BinarySize(vr);
            if (size == 0)
                throw new DicomException(string.Format("Cannot store a {0} value as {1}", value.GetType().Name, vr), 0x101);
            byte[] result = new byte[values.Count * size];
            for (int i = 0; i < values.Count; i++)
            {
                object o = values[i];
                if (o is string) o = ((string)o).Trim();
                byte[] b;
                switch (vr)
                {
                    case "US": b = BitConverter.GetBytes(Convert.ToUInt16(o, CultureInfo.InvariantCulture)); break;
                    case "SS": b = BitConverter.GetBytes(Convert.ToInt16(o, CultureInfo.InvariantCulture)); break;
                    case "UL": b = BitConverter.GetBytes(Convert.ToUInt32(o, CultureInfo.InvariantCulture)); break;
                    case "SL": b = BitConverter.GetBytes(Convert.ToInt32(o, CultureInfo.InvariantCulture)); break;
                    case "FL": b = BitConverter.GetBytes(Convert.ToSingle(o, CultureInfo.InvariantCulture)); break;
                    case "FD": b = BitConverter.GetBytes(Convert.ToDouble(o, CultureInfo.InvariantCulture)); break;
                    case "SV": b = BitConverter.GetBytes(Convert.ToInt64(o, CultureInfo.InvariantCulture)); break;
                    case "UV": b = BitConverter.GetBytes(Convert.ToUInt64(o, CultureInfo.InvariantCulture)); break;
                    default:
                        int t = Convert.ToInt32(o, CultureInfo.InvariantCulture);
                        b = new byte[4];
                        BitConverter.GetBytes((ushort)(t >> 16)).CopyTo(b, 0);
                        BitConverter.GetBytes((ushort)t).CopyTo(b, 2);
                        break;
                }
                b.CopyTo(result, i * size);
            }
            return result;
        }

        static byte[] Pad(byte[] b, byte pad)
        {
            if (b.Length % 2 == 0) return b;
            byte[] p = new byte[b.Length + 1];
            b.CopyTo(p, 0);
            p[b.Length] = pad;
            return p;
        }
    }
}
