// Stand-in for the DicomObjects library (Medical Connections), which no package registry serves.
// This file covers DicomDataSet (attributes by tag, group/element or position, Add/Remove, the
// patient/study/series shortcuts, the file meta header as Command, the DICOMDIR record tree as
// Children, presentation-state matching, reading plain or encrypted Part 10 files and writing
// them) and DicomDataSetCollection (reading a DICOMDIR, sending to a DICOM node).
// Written from the callers; not the vendor's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DicomObjects.Enums;

namespace DicomObjects
{
    public class DicomDataSet : IEnumerable<DicomAttribute>
    {
        sealed class TagOrder : IComparer<int>
        {
            public int Compare(int a, int b) { return ((uint)a).CompareTo((uint)b); }
        }

        readonly SortedList<int, DicomAttribute> attributes = new SortedList<int, DicomAttribute>(new TagOrder());
        DicomDataSet command;
        DicomDataSetCollection children;

        /// <summary>Byte offset of this data set's item in the file it was read from (DICOMDIR records).</summary>
        internal long FileOffset = -1;

        public DicomDataSet()
        {
        }

        public ValidationTypes ValidationTypes { get; set; }
        public object Tag { get; set; }

        /// <summary>Number of attributes.</summary>
        public int Count { get { return attributes.Count; } }

        /// <summary>By tag, (group &lt;&lt; 16) | element. A number below 0x10000 (group 0000, which a
        /// data set never holds) is taken as a position in tag order instead. A missing attribute
        /// comes back with Exists false.</summary>
        public DicomAttribute this[int tag]
        {
            get
            {
                if (tag >= 0 && tag < 0x10000)
                    return tag < attributes.Count ? attributes.Values[tag] : new DicomAttribute(0);
                return Get(tag);
            }
        }

        public DicomAttribute this[int group, int element]
        {
            get { return Get((group << 16) | (element & 0xFFFF)); }
        }

        DicomAttribute Get(int tag)
        {
            DicomAttribute a;
            return attributes.TryGetValue(tag, out a) ? a : new DicomAttribute(tag);
        }

        internal void Set(DicomAttribute a)
        {
            attributes[a.Tag] = a;
        }

        internal void Clear()
        {
            attributes.Clear();
            command = null;
            children = null;
        }

        /// <summary>Adds or replaces an attribute; the VR comes from the dictionary or the value's type.
        /// The value may also be another DicomAttribute, whose value is copied.</summary>
        public void Add(int tag, object value)
        {
            Set(DicomAttribute.FromValue(tag, null, value));
        }

        public void Add(int group, int element, object value)
        {
            Add((group << 16) | (element & 0xFFFF), value);
        }

        public void Add(int group, int element, string VR, object value)
        {
            Set(DicomAttribute.FromValue((group << 16) | (element & 0xFFFF), string.IsNullOrEmpty(VR) ? null : VR.ToUpperInvariant(), value));
        }

        public void Remove(int tag)
        {
            attributes.Remove(tag);
        }

        public void Remove(int group, int element)
        {
            attributes.Remove((group << 16) | (element & 0xFFFF));
        }

        /// <summary>The lower-level directory records of a DICOMDIR record (or, for a DICOMDIR read
        /// from a file, its root records: the patients).</summary>
        public DicomDataSetCollection Children
        {
            get { return children ?? (children = new DicomDataSetCollection()); }
        }

        /// <summary>The file meta information (group 0002) of a data set read from a file.</summary>
        public DicomDataSet Command
        {
            get { return command ?? (command = new DicomDataSet()); }
        }

        internal string Text(int tag)
        {
            DicomAttribute a = Get(tag);
            return a.Exists ? a.ToString() : "";
        }

        public string StudyUID
        {
            get { return Text(0x0020000D); }
            set { Add(0x0020000D, value); }
        }

        public string SeriesUID
        {
            get { return Text(0x0020000E); }
            set { Add(0x0020000E, value); }
        }

        /// <summary>SOP Class UID (0008,0016), else the media storage SOP class of the meta header.</summary>
        public string SOPClass
        {
            get
            {
                string s = Text(0x00080016);
                return s.Length > 0 || command == null ? s : command.Text(0x00020002);
            }
        }

        public string SeriesDescription { get { return Text(0x0008103E); } }
        public string Name { get { return Text(0x00100010); } }
        public string PatientID { get { return Text(0x00100020); } }
        public string AccessionNumber { get { return Text(0x00080050); } }
        public string StudyDescription { get { return Text(0x00081030); } }

        /// <summary>True when this grayscale presentation state's Referenced Series Sequence names the
        /// image's series and, if it lists images, the image's SOP instance.</summary>
        public bool IsPresentationStateFor(DicomImage image)
        {
            if (image == null) return false;
            DicomDataSetCollection series = Get(0x00081115).Value as DicomDataSetCollection;
            if (series == null) return false;
            string seriesUID = image.DataSet.SeriesUID;
            string instanceUID = image.DataSet.Text(0x00080018);
            foreach (DicomDataSet s in series)
            {
                if (s.SeriesUID != seriesUID) continue;
                DicomDataSetCollection refs = s[0x00081140].Value as DicomDataSetCollection;
                if (refs == null) return true;
                foreach (DicomDataSet r in refs)
                    if (r.Text(0x00081155) == instanceUID)
                        return true;
            }
            return false;
        }

        /// <summary>Reads a Part 10 file into this data set, replacing its attributes. An encrypted file
        /// (see DicomGlobal) is decrypted with the password; a plain one is read as it is.</summary>
        public void ReadEncrypted(string path, string password)
        {
            byte[] bytes = DicomGlobal.ReadFileBytes(path, password);
            Clear();
            Part10.Read(bytes, this);
            DicomGlobal.Log(3, "Read " + path);
        }

        /// <summary>Writes this data set as a Part 10 file, in the transfer syntax of its meta header
        /// (explicit VR little endian when none is set).</summary>
        public void Write(string path)
        {
            System.IO.File.WriteAllBytes(path, Part10.Write(this));
        }

        /// <summary>Links the DICOMDIR's directory records into their tree through the record offsets.</summary>
        internal void BuildDirectoryTree()
        {
            DicomDataSetCollection records = Get(0x00041220).Value as DicomDataSetCollection;
            if (records == null) return;
            var byOffset = new Dictionary<long, DicomDataSet>();
            foreach (DicomDataSet r in records)
                if (r.FileOffset >= 0) byOffset[r.FileOffset] = r;
            var linked = new HashSet<DicomDataSet>();
            Link(Children, Offset(this, 0x00041200), byOffset, linked);
            foreach (DicomDataSet r in records)
                Link(r.Children, Offset(r, 0x00041420), byOffset, linked);
        }

        static long Offset(DicomDataSet ds, int tag)
        {
            DicomAttribute a = ds[tag];
            return a.ExistsWithValue ? Convert.ToInt64(a.Value) : 0;
        }

        static void Link(DicomDataSetCollection into, long offset, Dictionary<long, DicomDataSet> byOffset, HashSet<DicomDataSet> linked)
        {
            DicomDataSet r;
            while (offset != 0 && byOffset.TryGetValue(offset, out r) && linked.Add(r))
            {
                into.Add(r);
                offset = Offset(r, 0x00041400);
            }
        }

        public IEnumerator<DicomAttribute> GetEnumerator()
        {
            return attributes.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class DicomDataSetCollection : Collection<DicomDataSet>
    {
        /// <summary>Reads a DICOMDIR (plain or encrypted), adds it to this collection and returns it;
        /// its Children are the patient records, each with its study > series > image records.</summary>
        public DicomDataSet ReadEncrypted(string path, string password)
        {
            DicomDataSet dir = new DicomDataSet();
            dir.ReadEncrypted(path, password);
            Add(dir);
            return dir;
        }

        /// <summary>Sends every data set to a DICOM node (C-STORE over one association).</summary>
        public void Send(string host, int port, string callingAE, string calledAE)
        {
            StoreScu.Send(this, host, port, callingAE, calledAE);
        }
    }

    public class DicomException : Exception
    {
        public DicomException(string message, int code) : base(message)
        {
            Code = code;
        }

        public int Code { get; private set; }
    }
}
