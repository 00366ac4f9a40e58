/*
 * Adapts native OpenJPEG to the DicomObjects compressor and decompressor interfaces. Decompress
 * copies the frame into an array, picks JP2 or raw codestream from its signature and drives the
 * read pipeline through NativeStream callbacks, then ToPixels interleaves the components into
 * pixel bytes. Compress takes Rows, Columns, SamplesPerPixel, BitsAllocated, BitsStored and
 * PixelRepresentation from the data set, builds a native image, splits the interleaved pixels into
 * it one component at a time and encodes into NativeStream.Output. _lock guards the shared sample
 * buffer and the retained mode flag. Native objects are freed in finally blocks once their
 * pipeline ends.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using DicomObjects;
using DicomObjects.DicomCodecs;

namespace ValdaRix.Dicom.Objects.J2K.Codec
{
    /// <summary>
    /// JPEG 2000 codec on the native OpenJPEG library (libopenjp2.so.7, Debian libopenjp2-7).
    /// Decompress turns one frame's J2K codestream (or JP2 file) into native little endian pixel
    /// bytes; Compress turns one frame's native pixels into a lossless J2K codestream.
    /// </summary>
    public class J2KCodec : IDecompressor, ICompressor
    {
        /// <summary>
        /// DllImport resolves this name on the first native call, so a missing library only shows
        /// up then, as DllNotFoundException.
        /// </summary>
        private const string OpenJpeg = "libopenjp2.so.7";
        /// <summary>
        /// Format codes passed to opj_create_decompress and opj_create_compress; Compress always
        /// writes a raw codestream.
        /// </summary>
        private const int CODEC_J2K = 0, CODEC_JP2 = 2;
        /// <summary>
        /// Colour space given to opj_image_create: sRGB for three samples per pixel, gray for any
        /// other count.
        /// </summary>
        private const int CLRSPC_SRGB = 1, CLRSPC_GRAY = 2;

        // Sizes and field offsets of the OpenJPEG 2.5 structures (LP64) that are reached from here.
        private const int DParametersSize = 8252, CParametersSize = 18720;
        /// <summary>
        /// If these do not match the layout of the loaded library, the writes land in other fields
        /// of the native parameter block.
        /// </summary>
        private const int CP_DISTO_ALLOC = 20, TCP_NUMLAYERS = 4796, TCP_RATES = 4800, NUMRESOLUTION = 5600;
        /// <summary>
        /// IMAGE_COMPS holds a pointer to the component array, whose entries are COMP_SIZE bytes
        /// apart.
        /// </summary>
        private const int IMAGE_NUMCOMPS = 16, IMAGE_COMPS = 24, COMP_SIZE = 64;
        /// <summary>
        /// Offsets inside one component entry, read with Marshal on the address of that entry.
        /// </summary>
        private const int COMP_W = 8, COMP_H = 12, COMP_PREC = 24, COMP_SGND = 32, COMP_DATA = 48;

        /// <summary>
        /// Null until IsLoaded is first read; afterwards the cached answer is returned without
        /// probing again.
        /// </summary>
        private static bool? _isLoaded;
        private static bool _retainMemory;
        /// <summary>
        /// The buffer kept in retained mode; it and _retainMemory are only changed while _lock is
        /// held.
        /// </summary>
        private static int[] _retained;
        private static readonly object _lock = new object();

        public J2KCodec()
        { }

        /// <summary>
        /// True when the native library loads and answers.
        /// </summary>
        public static bool IsLoaded
        {
            get
            {
                if (_isLoaded == null)
                {
                    try
                    {
                        // opj_version is the cheapest native call; a null version pointer counts
                        // as not loaded.
                        _isLoaded = opj_version() != IntPtr.Zero;
                    }
                    catch (DllNotFoundException)
                    {
                        // A missing library and a missing export both count as not loaded instead
                        // of escaping to the caller.
                        _isLoaded = false;
                    }
                    catch (EntryPointNotFoundException)
                    {
                        _isLoaded = false;
                    }
                }
                return _isLoaded.Value;
            }
        }

        /// <summary>
        /// In retained memory mode the sample buffer that carries one component between the
        /// native image and the pixel bytes is kept for the next call instead of being dropped.
        /// </summary>
        public static void SetRetainedMemoryMode(bool retain)
        {
            lock (_lock)
            {
                _retainMemory = retain;
                // Dropping the buffer when leaving retained mode lets it be collected; the next
                // Samples call allocates afresh.
                if (!retain)
                    _retained = null;
            }
        }

        public byte[] Decompress(Stream data, DicomDataSet parent, int frame)
        {
            MemoryStream ms = new MemoryStream();
            // The whole frame is copied into memory because NativeStream reads from a byte array
            // and tells OpenJPEG its total length.
            data.CopyTo(ms);
            byte[] input = ms.ToArray();
            // A JP2 file starts with its signature box ("jP  "), a raw codestream with SOC FF4F.
            bool jp2 = input.Length > 8 && input[4] == 0x6A && input[5] == 0x50 && input[6] == 0x20 && input[7] == 0x20;
            // image starts at IntPtr.Zero so that the finally block can tell whether
            // opj_read_header created one.
            NativeStream ns = new NativeStream(input);
            IntPtr codec = opj_create_decompress(jp2 ? CODEC_JP2 : CODEC_J2K);
            IntPtr parameters = Marshal.AllocHGlobal(DParametersSize);
            IntPtr stream = ns.Create(true);
            IntPtr image = IntPtr.Zero;
            try
            {
                // Defaults must be written into the raw parameter block before opj_setup_decoder
                // reads it.
                opj_set_default_decoder_parameters(parameters);
                // The error handler is installed before any decoding step, so every failure
                // message lands in ns.Errors.
                ns.Listen(codec);
                // Each step returns 0 on failure and short-circuiting stops at the first one;
                // opj_read_header also creates the image that opj_decode then fills.
                if (opj_setup_decoder(codec, parameters) == 0 || opj_read_header(stream, codec, out image) == 0
                    || opj_decode(codec, stream, image) == 0 || opj_end_decompress(codec, stream) == 0)
                    throw new DicomException("JPEG 2000 decoding failed: " + ns.Errors, 0x310);
                // The pixels are copied out here, before the finally block destroys the native
                // image.
                return ToPixels(image, parent);
            }
            finally
            {
                if (image != IntPtr.Zero)
                    opj_image_destroy(image);
                opj_stream_destroy(stream);
                opj_destroy_codec(codec);
                Marshal.FreeHGlobal(parameters);
                // The delegates passed as callbacks live in ns; without this the collector could
                // free them while the native stream could still call them.
                GC.KeepAlive(ns);
            }
        }

        public byte[] Compress(byte[] pixels, DicomDataSet parent)
        {
            // A missing Rows or Columns reads as 0 and is rejected below; other defaults are 1
            // sample, 16 bits allocated, BitsStored equal to BitsAllocated, and unsigned samples.
            int rows = IntOf(parent, 0x0028, 0x0010, 0), cols = IntOf(parent, 0x0028, 0x0011, 0);
            int spp = IntOf(parent, 0x0028, 0x0002, 1), bytes = IntOf(parent, 0x0028, 0x0100, 16) / 8;
            int prec = IntOf(parent, 0x0028, 0x0101, bytes * 8), sgnd = IntOf(parent, 0x0028, 0x0103, 0);
            int count = rows * cols;
            // For example, a 512 by 512 monochrome frame with 2 bytes per sample needs at least
            // 524288 bytes; extra bytes are ignored.
            if (count == 0 || pixels.Length < count * spp * bytes)
                throw new DicomException("JPEG 2000 encoding needs Rows, Columns and a full frame of pixels", 0x311);

            ComponentParameters[] cp = new ComponentParameters[spp];
            // Every component gets the full frame size with no subsampling, and bpp set equal to
            // the precision.
            for (int c = 0; c < spp; c++)
                cp[c] = new ComponentParameters { dx = 1, dy = 1, w = (uint)cols, h = (uint)rows, prec = (uint)prec, bpp = (uint)prec, sgnd = (uint)sgnd };
            IntPtr image = opj_image_create((uint)spp, cp, spp == 3 ? CLRSPC_SRGB : CLRSPC_GRAY);
            if (image == IntPtr.Zero)
                throw new DicomException("JPEG 2000 encoding failed: no image", 0x311);
            // The column and row counts go into the image structure itself as well as into each
            // component's parameters.
            Marshal.WriteInt32(image, 8, cols);
            Marshal.WriteInt32(image, 12, rows);
            IntPtr comps = Marshal.ReadIntPtr(image, IMAGE_COMPS);
            // Keeps only the stored bits: a precision of 12 gives 0xFFF, and 1L avoids overflow at
            // 31; a precision of 32 keeps every bit.
            int mask = prec >= 32 ? -1 : (int)((1L << prec) - 1);
            lock (_lock)
            {
                // In retained mode the buffer may be longer than count; only its first count
                // entries are filled and copied.
                int[] samples = Samples(count);
                for (int c = 0; c < spp; c++)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Sample i of component c starts at byte (i * spp + c) * bytes; with spp 3
                        // and 1 byte, i 2 and c 1 start at byte 7. The bytes are read little
                        // endian, highest first.
                        int at = (i * spp + c) * bytes, v = 0;
                        for (int b = bytes - 1; b >= 0; b--)
                            v = (v << 8) | pixels[at + b];
                        v &= mask;
                        // Sign extension for signed data: with a precision of 12, 0xFFF has bit 11
                        // set and becomes 4095 - 4096 = -1.
                        if (sgnd == 1 && prec < 32 && (v & (1 << (prec - 1))) != 0)
                            v -= 1 << prec;
                        samples[i] = v;
                    }
                    // Copies into the data buffer that opj_image_create allocated for component c.
                    Marshal.Copy(samples, 0, Marshal.ReadIntPtr(comps, c * COMP_SIZE + COMP_DATA), count);
                }
            }

            // No input array, so Skip bounds moves by long.MaxValue and Seek accepts any offset
            // that is not negative.
            NativeStream ns = new NativeStream(null);
            IntPtr codec = opj_create_compress(CODEC_J2K);
            IntPtr parameters = Marshal.AllocHGlobal(CParametersSize);
            IntPtr stream = ns.Create(false);
            try
            {
                opj_set_default_encoder_parameters(parameters);
                // One quality layer at rate 0 with the reversible wavelet (the default): lossless.
                Marshal.WriteInt32(parameters, TCP_NUMLAYERS, 1);
                Marshal.WriteInt32(parameters, TCP_RATES, 0);
                Marshal.WriteInt32(parameters, CP_DISTO_ALLOC, 1);
                // Each decomposition level halves the image; keep the smallest level at one sample.
                int levels = 0;
                // The lowest resolution keeps at least one sample and there are at most 5 levels:
                // a minimum side of 512 gives 5 levels, so 6 resolutions; a side of 3 gives 1
                // level; a side of 1 gives 0 levels.
                while (levels < 5 && (Math.Min(rows, cols) >> (levels + 1)) > 0)
                    levels++;
                Marshal.WriteInt32(parameters, NUMRESOLUTION, levels + 1);
                ns.Listen(codec);
                // opj_setup_encoder needs the image as well as the parameters; each step returns 0
                // on failure, as in Decompress.
                if (opj_setup_encoder(codec, parameters, image) == 0 || opj_start_compress(codec, image, stream) == 0
                    || opj_encode(codec, stream) == 0 || opj_end_compress(codec, stream) == 0)
                    throw new DicomException("JPEG 2000 encoding failed: " + ns.Errors, 0x311);
                // Output holds every byte the Write callback received; opj_end_compress has run by
                // this point.
                return ns.Output.ToArray();
            }
            finally
            {
                opj_stream_destroy(stream);
                opj_destroy_codec(codec);
                opj_image_destroy(image);
                Marshal.FreeHGlobal(parameters);
                GC.KeepAlive(ns);
            }
        }

        /// <summary>
        /// Interleaves the decoded components into little endian samples of BitsAllocated bits
        /// (from the data set, or the smallest that holds the precision).
        /// </summary>
        private static byte[] ToPixels(IntPtr image, DicomDataSet parent)
        {
            // Width, height and precision come from the first component; every other component
            // must match that size.
            int spp = Marshal.ReadInt32(image, IMAGE_NUMCOMPS);
            IntPtr comps = Marshal.ReadIntPtr(image, IMAGE_COMPS);
            int w = Marshal.ReadInt32(comps, COMP_W), h = Marshal.ReadInt32(comps, COMP_H);
            int prec = Marshal.ReadInt32(comps, COMP_PREC);
            // BitsAllocated from the data set wins; without it the smallest of 8, 16 or 32 bits
            // that holds the precision is used, so 12 bits give 2 bytes.
            int bytes = IntOf(parent, 0x0028, 0x0100, prec <= 8 ? 8 : prec <= 16 ? 16 : 32) / 8;
            int count = w * h;
            byte[] result = new byte[count * spp * bytes];
            lock (_lock)
            {
                int[] samples = Samples(count);
                for (int c = 0; c < spp; c++)
                {
                    // Component entries follow one another COMP_SIZE bytes apart in native memory.
                    IntPtr comp = comps + c * COMP_SIZE;
                    if (Marshal.ReadInt32(comp, COMP_W) != w || Marshal.ReadInt32(comp, COMP_H) != h)
                        throw new DicomException("JPEG 2000 components of different sizes are not supported", 0x310);
                    Marshal.Copy(Marshal.ReadIntPtr(comp, COMP_DATA), samples, 0, count);
                    for (int i = 0; i < count; i++)
                    {
                        // Written low byte first; negative samples keep their two's complement low
                        // bytes, so -1 in 2 bytes becomes FF FF.
                        int at = (i * spp + c) * bytes, v = samples[i];
                        for (int b = 0; b < bytes; b++, v >>= 8)
                            result[at + b] = (byte)v;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The component sample buffer; called under _lock.
        /// </summary>
        private static int[] Samples(int count)
        {
            // Any retained buffer at least count long is reused, even when it is larger than
            // needed.
            if (_retained != null && _retained.Length >= count)
                return _retained;
            int[] samples = new int[count];
            // Only kept in retained mode; a larger frame replaces the kept buffer with a new one.
            if (_retainMemory)
                _retained = samples;
            return samples;
        }

        private static int IntOf(DicomDataSet ds, int group, int element, int defaultValue)
        {
            // A null data set, or an attribute that is absent or has no value, gives the default;
            // a multi-valued attribute gives its first value.
            DicomAttribute a = ds == null ? null : ds[group, element];
            if (a == null || !a.Exists || a.Value == null)
                return defaultValue;
            object v = a.Value;
            if (v is Array)
                v = ((Array)v).GetValue(0);
            // Convert.ToInt32 throws on a value that is not numeric.
            return Convert.ToInt32(v);
        }

        /// <summary>
        /// An OpenJPEG stream over a byte array (input) or a MemoryStream (output), with the
        /// codec's error messages collected for the exception text.
        /// </summary>
        private class NativeStream
        {
            private readonly byte[] _input;
            /// <summary>
            /// One position is shared by Read, Write, Skip and Seek, in whichever mode the stream
            /// was created.
            /// </summary>
            private long _position;
            /// <summary>
            /// Held as fields so that the delegates live as long as this object; the caller keeps
            /// the object alive with GC.KeepAlive.
            /// </summary>
            private readonly ReadFn _read;
            private readonly WriteFn _write;
            private readonly SkipFn _skip;
            private readonly SeekFn _seek;
            private readonly MessageFn _error;
            public readonly MemoryStream Output = new MemoryStream();
            public readonly StringBuilder Errors = new StringBuilder();

            public NativeStream(byte[] input)
            {
                _input = input;
                _read = Read;
                _write = Write;
                _skip = Skip;
                _seek = Seek;
                // Messages are appended as they arrive, with nothing added between them.
                _error = (message, user) => Errors.Append(message);
            }

            public IntPtr Create(bool isInput)
            {
                // A 65536-byte native buffer; the second argument is 1 for a read stream and 0 for
                // a write stream.
                IntPtr stream = opj_stream_create((UIntPtr)65536, isInput ? 1 : 0);
                if (isInput)
                {
                    opj_stream_set_read_function(stream, _read);
                    // The total length lets OpenJPEG know where the input ends; this is only set
                    // in input mode, where _input is not null.
                    opj_stream_set_user_data_length(stream, (ulong)_input.Length);
                }
                else
                    opj_stream_set_write_function(stream, _write);
                // Skip and seek are set in both modes; in output mode they move the write
                // position.
                opj_stream_set_skip_function(stream, _skip);
                opj_stream_set_seek_function(stream, _seek);
                return stream;
            }

            public void Listen(IntPtr codec)
            {
                opj_set_error_handler(codec, _error, IntPtr.Zero);
            }

            private UIntPtr Read(IntPtr buffer, UIntPtr size, IntPtr user)
            {
                // At the end of the input the all-ones value is returned, which OpenJPEG reads as
                // end of stream.
                long n = Math.Min((long)size.ToUInt64(), _input.Length - _position);
                if (n <= 0)
                    return new UIntPtr(ulong.MaxValue);
                Marshal.Copy(_input, (int)_position, buffer, (int)n);
                _position += n;
                return new UIntPtr((ulong)n);
            }

            private UIntPtr Write(IntPtr buffer, UIntPtr size, IntPtr user)
            {
                // Writes at the current position, so a seek backwards overwrites bytes already in
                // Output instead of appending; the whole chunk is always reported as written.
                byte[] chunk = new byte[(int)size.ToUInt64()];
                Marshal.Copy(buffer, chunk, 0, chunk.Length);
                Output.Position = _position;
                Output.Write(chunk, 0, chunk.Length);
                _position += chunk.Length;
                return size;
            }

            private long Skip(long count, IntPtr user)
            {
                long length = _input != null ? _input.Length : long.MaxValue;
                // Returns -1 when the move would go before the start or past the input length; a
                // negative count moves backwards.
                if (_position + count < 0 || _position + count > length)
                    return -1;
                _position += count;
                return count;
            }

            private int Seek(long offset, IntPtr user)
            {
                // Returns 1 on success and 0 on failure; an offset equal to the input length is
                // allowed.
                if (offset < 0 || (_input != null && offset > _input.Length))
                    return 0;
                _position = offset;
                return 1;
            }
        }

        /// <summary>
        /// Sequential layout of nine uints, marshalled as the array of component parameters for
        /// opj_image_create; x0 and y0 are left at 0.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct ComponentParameters
        {
            public uint dx, dy, w, h, x0, y0, prec, bpp, sgnd;
        }

        /// <summary>
        /// Cdecl to match the native callbacks, for this delegate and the four below.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate UIntPtr ReadFn(IntPtr buffer, UIntPtr size, IntPtr user);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate UIntPtr WriteFn(IntPtr buffer, UIntPtr size, IntPtr user);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate long SkipFn(long count, IntPtr user);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SeekFn(long offset, IntPtr user);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void MessageFn([MarshalAs(UnmanagedType.LPStr)] string message, IntPtr user);

        /// <summary>
        /// Each import is bound on its first call; this is the first call IsLoaded makes.
        /// </summary>
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr opj_version();
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr opj_create_decompress(int format);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr opj_create_compress(int format);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern void opj_destroy_codec(IntPtr codec);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern void opj_set_default_decoder_parameters(IntPtr parameters);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern void opj_set_default_encoder_parameters(IntPtr parameters);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern int opj_setup_decoder(IntPtr codec, IntPtr parameters);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern int opj_setup_encoder(IntPtr codec, IntPtr parameters, IntPtr image);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern int opj_set_error_handler(IntPtr codec, MessageFn handler, IntPtr user);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr opj_stream_create(UIntPtr bufferSize, int isInput);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern void opj_stream_destroy(IntPtr stream);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern void opj_stream_set_read_function(IntPtr stream, ReadFn read);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern void opj_stream_set_write_function(IntPtr stream, WriteFn write);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern void opj_stream_set_skip_function(IntPtr stream, SkipFn skip);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern void opj_stream_set_seek_function(IntPtr stream, SeekFn seek);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern void opj_stream_set_user_data_length(IntPtr stream, ulong length);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern int opj_read_header(IntPtr stream, IntPtr codec, out IntPtr image);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern int opj_decode(IntPtr codec, IntPtr stream, IntPtr image);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern int opj_end_decompress(IntPtr codec, IntPtr stream);
        /// <summary>
        /// [In] copies the parameter array to native memory only; nothing is copied back.
        /// </summary>
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr opj_image_create(uint count, [In] ComponentParameters[] parameters, int colorSpace);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern void opj_image_destroy(IntPtr image);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern int opj_start_compress(IntPtr codec, IntPtr image, IntPtr stream);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern int opj_encode(IntPtr codec, IntPtr stream);
        [DllImport(OpenJpeg, CallingConvention = CallingConvention.Cdecl)] private static extern int opj_end_compress(IntPtr codec, IntPtr stream);
    }
}
