// Stand-in for the DicomObjects library (Medical Connections), which no package registry serves.
// This file covers DicomImage's data side: its data set, the patient/study/series shortcuts,
// reading a plain or encrypted file, and decoding a frame's pixels (native pixel data, or
// encapsulated data through the codec registered in CodecGlobal for the transfer syntax).
// The view state is in DicomImage.View.cs. Written from the callers; not the vendor's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DicomObjects.DicomCodecs;

namespace DicomObjects
{
    public partial class DicomImage
    {
        DicomDataSet dataSet = new DicomDataSet();
        int cachedFrame = -1;
        double[] cachedValues;

        public DicomImage()
        {
        }

        public DicomDataSet DataSet
        {
            get { return dataSet; }
            set { dataSet = value ?? new DicomDataSet(); ForgetPixels(); }
        }

        public DicomAttribute this[int tag] { get { return dataSet[tag]; } }
        public DicomAttribute this[int group, int element] { get { return dataSet[group, element]; } }

        public string StudyUID
        {
            get { return dataSet.StudyUID; }
            set { dataSet.StudyUID = value; }
        }

        public string SeriesUID
        {
            get { return dataSet.SeriesUID; }
            set { dataSet.SeriesUID = value; }
        }

        public string Name { get { return dataSet.Name; } }
        public string PatientID { get { return dataSet.PatientID; } }
        public string StudyDescription { get { return dataSet.StudyDescription; } }
        public string SOPClass { get { return dataSet.SOPClass; } }

        /// <summary>Number of Frames (0028,0008), or 1.</summary>
        public int FrameCount
        {
            get
            {
                int n;
                return int.TryParse(dataSet[0x00280008].ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) && n > 1 ? n : 1;
            }
        }

        /// <summary>Reads the image file (plain, or encrypted as described in DicomGlobal) into DataSet.</summary>
        public virtual void ReadEncrypted(string path, string password)
        {
            dataSet.ReadEncrypted(path, password);
            ForgetPixels();
        }

        void ForgetPixels()
        {
            lock (this)
            {
                cachedFrame = -1;
                cachedValues = null;
                shown = null;
            }
            width = level = null;
            voiLUT = null;
            frame = 1;
        }

        // ---- pixel decoding ----

        internal int Rows { get { return IntOf(0x00280010, 0); } }
        internal int Columns { get { return IntOf(0x00280011, 0); } }
        internal int SamplesPerPixel { get { return IntOf(0x00280002, 1); } }
        internal bool IsMonochrome { get { return !dataSet[0x00280004].Exists || dataSet[0x00280004].ToString().StartsWith("MONOCHROME"); } }

        internal int IntOf(int tag, int defaultValue)
        {
            DicomAttribute a = dataSet[tag];
            if (!a.ExistsWithValue) return defaultValue;
            object v = a.Value;
            if (v is Array && !(v is byte[])) v = ((Array)v).GetValue(0);
            try
            {
                return Convert.ToInt32(v, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                return defaultValue;
            }
        }

        internal double DoubleOf(DicomDataSet ds, int tag, int index, double defaultValue)
        {
            DicomAttribute a = ds[tag];
            if (!a.ExistsWithValue) return defaultValue;
            object v = a.Value;
            if (v is Array)
            {
                Array arr = (Array)v;
                if (index >= arr.Length) return defaultValue;
                v = arr.GetValue(index);
            }
            else if (index > 0)
                return defaultValue;
            double d;
            return double.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : defaultValue;
        }

        /// <summary>One frame's native pixel bytes, little endian, decompressed when the pixel data is encapsulated.</summary>
        internal byte[] FrameBytes(int frame)
        {
            DicomAttribute px = dataSet[Part10.PixelData];
            if (!px.Exists)
                throw new DicomException("The image has no pixel data", 0x301);
            int bitsAllocated = IntOf(0x00280100, 16);
            int pixels = Rows * Columns * SamplesPerPixel;
            int frameSize = bitsAllocated == 1 ? (pixels + 7) / 8 : pixels * (bitsAllocated / 8);
            if (px.Fragments == null)
            {
                byte[] raw = px.RawData;
                if ((long)(frame + 1) * frameSize > raw.Length)
                    throw new DicomException(string.Format("Frame {0} is beyond the pixel data", frame + 1), 0x302);
                byte[] result = new byte[frameSize];
                Buffer.BlockCopy(raw, frame * frameSize, result, 0, frameSize);
                return result;
            }
            string ts = dataSet.Command[0x00020010].ToString();
            CodecFactory factory = CodecGlobal.Find(ts, CodecOperation.Decompress);
            if (factory == null)
                throw new DicomException("No codec is registered for transfer syntax " + ts, 0x303);
            byte[] data = FrameFragments(px.Fragments, frame, factory, ts);
            using (var stream = new MemoryStream(data))
            {
                IDecompressor decompressor = factory.Decompressor(ts, stream, dataSet, frame);
                byte[] pixelsOut = decompressor.Decompress(stream, dataSet, frame);
                if (pixelsOut == null || pixelsOut.Length < frameSize)
                    throw new DicomException("The codec returned too few pixel bytes", 0x304);
                return pixelsOut;
            }
        }

        /// <summary>The compressed bytes of one frame: through the basic offset table when there is one,
        /// else one fragment per frame, else split where the codec recognises a frame start.</summary>
        byte[] FrameFragments(List<byte[]> fragments, int frame, CodecFactory factory, string ts)
        {
            int frames = FrameCount;
            var parts = new List<byte[]>();
            int count = fragments.Count - 1;
            byte[] table = fragments.Count > 0 ? fragments[0] : new byte[0];
            if (frames == 1)
                parts.AddRange(fragments.GetRange(1, count));
            else if (table.Length >= 4 * frames)
            {
                long start = BitConverter.ToUInt32(table, 4 * frame);
                long end = frame + 1 < frames ? BitConverter.ToUInt32(table, 4 * (frame + 1)) : long.MaxValue;
                long at = 0;
                for (int i = 1; i <= count; i++)
                {
                    if (at >= start && at < end) parts.Add(fragments[i]);
                    at += fragments[i].Length + 8;
                }
            }
            else if (count == frames)
                parts.Add(fragments[frame + 1]);
            else
            {
                int current = -1;
                for (int i = 1; i <= count; i++)
                {
                    byte[] f = fragments[i];
                    if (current < 0 || (f.Length >= 8 && factory.CheckStart(f, ts)))
                        current++;
                    if (current == frame) parts.Add(f);
                }
            }
            if (parts.Count == 0)
                throw new DicomException(string.Format("Frame {0} is not in the pixel data", frame + 1), 0x302);
            var joined = new MemoryStream();
            foreach (byte[] p in parts)
                joined.Write(p, 0, p.Length);
            return joined.ToArray();
        }

        /// <summary>A frame's values, one per sample, after the modality rescale (slope and intercept)
        /// for monochrome images; stored values for colour images.</summary>
        internal double[] FrameValues(int frame)
        {
            lock (this)
            {
                if (frame == cachedFrame && cachedValues != null)
                    return cachedValues;
            }
            byte[] bytes = FrameBytes(frame);
            int bitsAllocated = IntOf(0x00280100, 16);
            int bitsStored = IntOf(0x00280101, bitsAllocated);
            int highBit = IntOf(0x00280102, bitsStored - 1);
            bool signed = IntOf(0x00280103, 0) == 1;
            int n = Rows * Columns * SamplesPerPixel;
            double slope = 1, intercept = 0;
            if (IsMonochrome)
            {
                slope = DoubleOf(dataSet, 0x00281053, 0, 1);
                intercept = DoubleOf(dataSet, 0x00281052, 0, 0);
            }
            int shift = highBit + 1 - bitsStored;
            long mask = bitsStored >= 32 ? 0xFFFFFFFFL : (1L << bitsStored) - 1;
            long signBit = 1L << (bitsStored - 1);
            var values = new double[n];
            for (int i = 0; i < n; i++)
            {
                long v;
                switch (bitsAllocated)
                {
                    case 1: v = (bytes[i >> 3] >> (i & 7)) & 1; break;
                    case 8: v = bytes[i]; break;
                    case 32: v = BitConverter.ToUInt32(bytes, i * 4); break;
                    default: v = BitConverter.ToUInt16(bytes, i * 2); break;
                }
                if (bitsAllocated > 1)
                {
                    v = (v >> shift) & mask;
                    if (signed && (v & signBit) != 0)
                        v -= 1L << bitsStored;
                }
                values[i] = v * slope + intercept;
            }
            lock (this)
            {
                cachedFrame = frame;
                cachedValues = values;
            }
            return values;
        }
    }
}
