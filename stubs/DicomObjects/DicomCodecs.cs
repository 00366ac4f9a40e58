// Stand-in for the DicomObjects library (Medical Connections), which no package registry serves.
// This file covers the codec plug-in interface (CodecFactory, IDecompressor, ICompressor,
// CodecOperation) and CodecGlobal, the registry that pixel decoding uses for compressed transfer
// syntaxes. Written from the callers (004's J2KCodecFactory); not the vendor's code.
using System.Collections.Generic;
using System.IO;

namespace DicomObjects.DicomCodecs
{
    public enum CodecOperation
    {
        Compress,
        Decompress
    }

    /// <summary>Decodes one frame. data holds that frame's compressed bytes (its fragments joined);
    /// the result is the frame's native pixel bytes, little endian,
    /// Rows * Columns * SamplesPerPixel * (BitsAllocated / 8).</summary>
    public interface IDecompressor
    {
        byte[] Decompress(Stream data, DicomDataSet parent, int frame);
    }

    /// <summary>Encodes one frame's native pixel bytes into a codestream.</summary>
    public interface ICompressor
    {
        byte[] Compress(byte[] pixels, DicomDataSet parent);
    }

    public abstract class CodecFactory
    {
        public abstract string[] TransferSyntaxes(CodecOperation Operation);
        public abstract IDecompressor Decompressor(string TransferSyntax, Stream data, DicomDataSet parent, int Frame);
        public abstract ICompressor Compressor(string TransferSyntax);
        public abstract bool CheckStart(byte[] data, string TransferSyntax);
    }

    public static class CodecGlobal
    {
        static readonly List<CodecFactory> factories = new List<CodecFactory>();

        /// <summary>Transfer syntaxes the registered codecs handle for the operation, plus the
        /// native (uncompressed) ones when includeNative.</summary>
        public static string[] AvailableTransferSyntaxes(bool compress, bool includeNative)
        {
            var result = new List<string>();
            if (includeNative)
            {
                result.Add(DicomUIDs.TransferSyntaxes.ImplicitVRLittleEndian);
                result.Add(DicomUIDs.TransferSyntaxes.ExplicitVRLittleEndian);
            }
            lock (factories)
                foreach (CodecFactory f in factories)
                    foreach (string ts in f.TransferSyntaxes(compress ? CodecOperation.Compress : CodecOperation.Decompress))
                        if (!result.Contains(ts))
                            result.Add(ts);
            return result.ToArray();
        }

        public static void RegisterCodec(CodecFactory factory)
        {
            lock (factories)
                if (!factories.Contains(factory))
                    factories.Add(factory);
        }

        /// <summary>The last registered factory that handles the transfer syntax for the operation, or null.</summary>
        internal static CodecFactory Find(string transferSyntax, CodecOperation operation)
        {
            lock (factories)
                for (int i = factories.Count - 1; i >= 0; i--)
                    if (System.Array.IndexOf(factories[i].TransferSyntaxes(operation), transferSyntax) >= 0)
                        return factories[i];
            return null;
        }
    }
}
