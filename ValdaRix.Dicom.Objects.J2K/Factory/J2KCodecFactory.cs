using System.IO;
using ValdaRix.Dicom.Objects.J2K.Codec;
using DicomObjects;
using DicomObjects.DicomCodecs;
using DicomObjects.Enums;

namespace ValdaRix.Dicom.Objects.J2K.Factory
{
    /// <summary>
    /// J2K codec factory class.
    /// </summary>
    public class J2KCodecFactory : CodecFactory
    {
        /// <summary>
        /// Registers the J2K codec.
        /// </summary>
        public static new void RegisterCodec()
        {
            // Defaults to no retained memory.
            RegisterCodec(false);
        }
        /// <summary>
        /// Registers the J2K codec, optionally in retained memory mode.
        /// </summary>
        public static new void RegisterCodec(bool retainMemory)
        {
            // Sets the available TransferSyntaxes
            CodecGlobal.AvailableTransferSyntaxes(false, false);
            // When the native codec is not loaded, nothing is registered and retained memory mode
            // is never set, with no error raised.
            if (J2KCodec.IsLoaded)
            {
                CodecGlobal.RegisterCodec(new J2KCodecFactory());

                // Only reached after the factory has been registered.
                if (retainMemory)
                    J2KCodec.SetRetainedMemoryMode(true);
            }
        }

        /// <summary>
        /// Gets the available TransferSyntaxes for this factory.
        /// </summary>
        public override string[] TransferSyntaxes(CodecOperation Operation)
        {
            switch (Operation)
            {
                case CodecOperation.Compress:
                case CodecOperation.Decompress:
                    // Compression and decompression offer the same lossless and lossy pair.
                    return new string[] { DicomObjects.DicomUIDs.TransferSyntaxes.JPEG2000Lossless, DicomObjects.DicomUIDs.TransferSyntaxes.JPEG2000Lossy };
                default:
                    // Any other operation gets an empty array rather than null.
                    return new string[] { };
            }
        }

        /// <summary>
        /// Gets the codec to be able to decompress
        /// </summary>
        /// <param name="TransferSyntax">TransferSyntax of the stream.</param>
        /// <param name="data">Wrapped stream.</param>
        /// <param name="parent">DataSet to the parent of the stream.</param>
        /// <param name="Frame">FrameIndex of the stream.</param>
        public override IDecompressor Decompressor(string TransferSyntax, Stream data, DicomDataSet parent, int Frame)
        {
            // A new codec is made on every call, and the transfer syntax, stream, parent and frame
            // are not used here.
            return new J2KCodec();
        }
        /// <summary>
        /// Gets the codec to be able to compress.
        /// </summary>
        /// <param name="TransferSyntax">Requested TransferSyntax.</param>
        public override ICompressor Compressor(string TransferSyntax)
        {
            return new J2KCodec();
        }
        /// <summary>
        /// Checks if the first data bytes are compatible with this factory.
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="TransferSyntax">TransferSyntax</param>
        public override bool CheckStart(byte[] data, string TransferSyntax)
        {
            // Matches a raw JPEG 2000 codestream: the SOC marker FF4F, then the SIZ marker FF51,
            // then the high byte of the SIZ length. data must hold at least five bytes, or
            // indexing throws.
            return (data[0] == 0xFF && data[1] == 0x4F && data[2] == 0xFF && data[3] == 0x51 && data[4] == 0x00);
        }
    }
}
